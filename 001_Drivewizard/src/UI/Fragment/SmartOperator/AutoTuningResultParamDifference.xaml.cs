/*
 * Code-behind for a build-time compiled XAML view; its only logic loads the markup on
 * construction.
 */
using DriveWizard.UI.Fragment.SmartOperator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator {
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class AutoTuningResultParamDiffrence : ContentBase {
        public AutoTuningResultParamDiffrence() {
            // Builds the controls declared in the paired XAML; named elements are unset before
            // this call.
            InitializeComponent();
        }
    }
}
