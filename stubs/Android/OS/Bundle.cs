// Stands for android.os.Bundle (Mono.Android): the saved state handed to OnCreate. Nothing is saved here:
// an activity is created once per start, so it gets none (null), as on a first start.
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }
}
