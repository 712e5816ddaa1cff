// Stands for the appcompat (Android.Support.V7.Widget) layout that 003 names for the linker: a frame layout
// that would fit itself to the system windows; nothing lays out here.
using Android.Content;

namespace Android.Support.V7.Widget
{
    public class FitWindowsFrameLayout : Android.Widget.FrameLayout
    {
        public FitWindowsFrameLayout(Context context) : base(context)
        {
        }
    }
}
