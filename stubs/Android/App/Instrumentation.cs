// Stands for android.app.Instrumentation (Mono.Android): the calls through which Android drives the app's
// Application and Activity through their lifecycle. Whoever plays Android's part here (the start, the tests)
// calls them in Android's order: CallApplicationOnCreate, then for the activity CallActivityOnCreate and
// CallActivityOnStart; a file opened with the running app: CallActivityOnPause, CallActivityOnNewIntent,
// CallActivityOnResume.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Instrumentation : Java.Lang.Object
    {
        public virtual void CallApplicationOnCreate(Application app) => app.OnCreate();

        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);

        public virtual void CallActivityOnStart(Activity activity) => activity.OnStart();

        public virtual void CallActivityOnResume(Activity activity) => activity.OnResume();

        public virtual void CallActivityOnPause(Activity activity) => activity.OnPause();

        public virtual void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.OnNewIntent(intent);
    }
}
