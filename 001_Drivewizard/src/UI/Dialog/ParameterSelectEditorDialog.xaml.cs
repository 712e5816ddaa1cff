/*
 * Code-behind for a XAML-defined dialog; its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterSelectEditorDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
    {
        public ParameterSelectEditorDialog()
        {
            // Builds the elements declared in XAML, which do not exist until this runs.
            this.InitializeComponent();
        }
    }
}
