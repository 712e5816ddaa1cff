// Stands for android.view.Window (Mono.Android): the activity's window. Nothing draws here: it keeps the
// features asked for before the content is set.
namespace Android.Views
{
    [System.Flags]
    public enum WindowFeatures
    {
        ActionBar = 8,
    }

    public class Window : Java.Lang.Object
    {
        public WindowFeatures Features { get; private set; }

        public bool RequestFeature(WindowFeatures featureId)
        {
            Features |= featureId;
            return true;
        }
    }
}
