/*
 * Keeps FitWindowsFrameLayout in linked builds by constructing it in the static constructor of a
 * class the linker is told to preserve.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using ZXing.Net.Mobile.Forms.Android;

namespace DriveWizard.Droid
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class LinkerPleaseInclude
    {
        public LinkerPleaseInclude()
        {
        }
        static LinkerPleaseInclude()
        {
            new FitWindowsFrameLayout(MainActivity.Instance);
        }
    }
}
