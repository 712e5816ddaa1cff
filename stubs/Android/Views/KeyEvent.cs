// Stands for android.view's KeyEvent and Keycode (Mono.Android): a key pressed on the phone, as the activity's
// OnKeyDown gets it.
namespace Android.Views
{
    public enum Keycode
    {
        Back = 4,
        Enter = 66,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }
}
