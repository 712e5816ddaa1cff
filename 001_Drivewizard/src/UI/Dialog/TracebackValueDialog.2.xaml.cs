using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.ViewModels;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackValueDialog : DialogBase
    {
        public TracebackValueDialog()
        {
            // Builds the keypad from compiled XAML; all button actions bind to the binding
            // context's commands.
            InitializeComponent();
        }
    }
}
