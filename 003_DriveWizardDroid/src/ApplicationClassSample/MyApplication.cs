/*
 * Runs once when the Android process starts. It gives PreferenceUtil this application as its
 * context and initializes the OxyPlot plot renderer before any page is shown.
 */
using Android.App;
using Android.Runtime;
using DriveWizard.Droid.Utils;
using OxyPlot.Xamarin.Forms.Platform.Android;

namespace ApplicationClassSample
{
    [Application]
    public class MyApplication : Application
    {
        public MyApplication(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }


        public override void OnCreate()
        {
            base.OnCreate();
            PreferenceUtil.setContext(this);
            PlotViewRenderer.Init();
        }
    }
}
