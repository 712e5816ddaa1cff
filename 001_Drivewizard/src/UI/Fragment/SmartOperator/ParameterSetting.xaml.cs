/*
 * Code-behind that asks its view model to load whenever the layout changes, and on Android places
 * the carousel 90 units in from each side.
 */
using DriveWizard.UI.Control;
using DriveWizard.UI.Effect;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterSetting : Ixbeza.Xamarin.Framework.Base.ContentBase
    {
        public ParameterSetting()
        {
            InitializeComponent();

            // Runs on every layout change, not once; the view model must be a
            // ParameterSettingViewModel or the cast yields null.
            LayoutChanged += (sender, e) =>
            {
                (GetViewModel() as ParameterSettingViewModel).Loaded();
            };
        }

        /// <summary>
		/// SizeAllocated
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		protected override void OnSizeAllocated(double width, double height)
        {
            if ((Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android) && (width > 180))
            {
                // Width 500 gives a 320-wide band starting at x=90; the width check keeps that
                // positive.
                myCarouselView.Layout(new Rectangle(90, 0, width - 180, 55));
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
