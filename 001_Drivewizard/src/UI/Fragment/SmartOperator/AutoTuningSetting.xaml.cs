/*
 * Code-behind for a Xamarin.Forms view that builds its compiled XAML, then has its view model load
 * whenever the layout changes.
 */
using DriveWizard.UI.Fragment.SmartOperator.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoTuningSetting : ContentBase
    {
        public AutoTuningSetting() : base()
        {
            InitializeComponent();
            // Fires on every layout change, not just the first, so Loaded may run many times.
            LayoutChanged += (sender, e) => (GetViewModel() as AutoTuningViewModelBase).Loaded();
        }
    }
}
