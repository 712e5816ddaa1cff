/*
 * Code-behind for a dialog whose XAML is compiled at build time.
 */
namespace DriveWizard.UI.Dialog
{
    using Xamarin.Forms.Xaml;
    using Ixbeza.Xamarin.Framework.Base;

    /// <summary>
    /// SwitchInformationDialog
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchInformationDialog : DialogBase
    {
        public SwitchInformationDialog()
        {
            // Builds the controls declared in the XAML; without this call the dialog has no
            // content.
            this.InitializeComponent();
        }
    }
}
