// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts the Forms app.
// LoadApplication does what Android's platform does with the main page: the renderers registered for that page
// and the pages in it are made with this activity as their context (Platform.cs), the page is shown (by the
// Forms platform stand-in, stubs/FormsPlatform, which the app is handed to), and a page whose renderer is then
// attached to the window appears. The activity's lifecycle reaches the app as on Android: the first OnStart
// sends Start, OnPause Sleep, OnResume after a pause Resume. TabLayoutResource and ToolbarResource name the
// layouts of the tab bar and toolbar: nothing draws them here.
using System.Linq;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application mApplication;
        private bool mStarted;
        private bool mPaused;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            mApplication = application;
            var renderers = Platform.CreateRenderers(application.MainPage, this);
            FormsPlatform.LoadApplication(application);
            foreach (var renderer in renderers.OfType<PageRenderer>())
                renderer.OnAttachedToWindow();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (mApplication != null && !mStarted)
            {
                mStarted = true;
                mApplication.SendStart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            mPaused = true;
            mApplication?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (mPaused)
            {
                mPaused = false;
                mApplication?.SendResume();
            }
        }
    }
}
