// Stands for android.preference.PreferenceManager.ActivityResultEventArgs (Mono.Android).
using Android.App;
using Android.Content;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        public class ActivityResultEventArgs : System.EventArgs
        {
            public ActivityResultEventArgs(bool handled, int requestCode, Result resultCode, Intent data)
            {
                Handled = handled;
                RequestCode = requestCode;
                ResultCode = resultCode;
                Data = data;
            }

            public bool Handled { get; set; }

            public int RequestCode { get; }

            public Result ResultCode { get; }

            public Intent Data { get; }
        }
    }
}
