/*
 * Sends the app's debug and error log calls to Android's logcat; the class is registered as the
 * Xamarin.Forms dependency for ILog, and tag and message pass through unchanged.
 */
using Android.Util;
using DriveWizard.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Log_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// ログ出力(Android用)
    /// </summary>
    class Log_Android : ILog
    {
        public void d(string tag, string msg)
        {
            Log.Debug(tag, msg);
        }

        public void e(string tag, string msg)
        {
            Log.Error(tag, msg);
        }
    }
}
