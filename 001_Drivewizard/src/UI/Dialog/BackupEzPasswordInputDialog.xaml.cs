/*
 * Code-behind for a dialog whose layout is compiled from its XAML markup at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupEzPasswordInputDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
    {
        public BackupEzPasswordInputDialog()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
