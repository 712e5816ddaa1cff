using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDecimalEditorDialog : DialogBase
    {
        public ParameterDecimalEditorDialog()
        {
            // InitializeComponent must run first so the XAML-declared controls exist before use.
            InitializeComponent();
        }
    }
}
