// Stand-in for OxyPlot.Xamarin.Forms.Platform.Android's PlotViewRenderer.Init, which the app's Application calls
// once per process so that PlotView has its Android renderer. Nothing draws here: Init records that it ran.
namespace OxyPlot.Xamarin.Forms.Platform.Android
{
    public static class PlotViewRenderer
    {
        public static void Init()
        {
            PlotView.IsRendererInitialized = true;
        }
    }
}
