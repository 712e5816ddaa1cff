/*
 * Code-behind for a XAML-defined dialog whose markup is compiled at build time and loaded on
 * construction.
 */
using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoTuningStepDialog : DialogBase
    {
        public AutoTuningStepDialog()
        {
            // Builds the XAML-declared content; without this call the dialog would have no visual
            // elements.
            InitializeComponent();
        }
    }
}
