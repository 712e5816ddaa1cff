/*
 * Code-behind for a compiled XAML page that builds its layout, then calls its view model's Loaded
 * on layout changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyParameterList : ContentBase
    {
        #region Constructor
        public VerifyParameterList()
        {
            InitializeComponent();
            // LayoutChanged can fire repeatedly, so Loaded may run more than once.
            this.LayoutChanged += (sender, e) => (this.GetViewModel() as VerifyParameterListViewModel).Loaded();
        }
        #endregion
    }
}
