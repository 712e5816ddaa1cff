/*
 * Code-behind for a compiled-XAML dialog deriving from DialogBase; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningDriveDialog : DialogBase
    {
        public WarningDriveDialog()
        {
            // Builds the controls declared in the paired XAML; without it the dialog stays empty.
            InitializeComponent();
        }
    }
}
