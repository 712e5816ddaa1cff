/*
 * Xamarin.Forms view that tells its view model Loaded on layout changes and, on Android, lays its
 * carousel out inset from both sides.
 */
using DriveWizard.UI.Fragment.SmartOperator;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackSelectTarget : ContentBase
    {

        public TracebackSelectTarget()
        {
            this.InitializeComponent();
            // LayoutChanged can fire on every layout pass, so Loaded may run more than once.
            this.LayoutChanged += (sender, e) => (this.GetViewModel() as TracebackSelectTargetViewModel).Loaded();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Width above 180 keeps the carousel width positive; for example, width 400 gives x 90
            // and width 220.
            if (Device.RuntimePlatform == "Android" && width > 180)
            {
                myCarouselView.Layout(new Rectangle(90, 0, width - 180, 55));
            }

            base.OnSizeAllocated(width, height);
        }

    }
}
