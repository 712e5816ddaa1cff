/*
 * Code-behind for the progress step dialog; its constructor loads the compiled XAML layout through
 * InitializeComponent.
 */
namespace DriveWizard.UI.Dialog
{
    using Xamarin.Forms;

    using Ixbeza.Xamarin.Framework.Base;

    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressStepDialog : DialogBase
    {
        public ProgressStepDialog()
        {
            InitializeComponent();
        }
    }
}
