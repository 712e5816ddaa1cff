using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    /// <summary>
    /// G5204: backup comparison result. The layout binds only what
    /// BackupParameterDifferenceViewModel offers.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupParameterDifference : ContentBase
    {
        public BackupParameterDifference()
        {
            InitializeComponent();
        }
    }
}
