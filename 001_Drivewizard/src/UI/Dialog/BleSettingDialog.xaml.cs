/*
 * Code-behind for a dialog built on DialogBase, whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackSettingDialog : DialogBase {

        public TracebackSettingDialog() {
            // Builds the controls declared in XAML, so they exist before the dialog is used.
            InitializeComponent();
        }
    }
}
