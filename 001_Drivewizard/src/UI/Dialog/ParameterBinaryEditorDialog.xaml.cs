/*
 * Code-behind for a dialog whose layout comes from compiled XAML, loaded when the dialog is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterBinaryEditorDialog : DialogBase
    {
        public ParameterBinaryEditorDialog()
        {
            // Builds the XAML-declared controls; they are unavailable until this runs.
            InitializeComponent();
        }
    }
}
