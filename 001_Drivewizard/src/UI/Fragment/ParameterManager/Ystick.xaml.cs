/*
 * On Android only, each size allocation sets the background grid's requested height to the view's
 * allocated width before the base layout runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ystick : ContentBase
    {
        public Ystick()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (Device.RuntimePlatform == "Android")
            {
                // A 300-wide allocation requests a 300-high grid.
                this.BgGrid.HeightRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
