/*
 * Shows a short Android toast with the given text for shared code, using the application context
 * so that no activity reference is needed.
 */
using Android.App;
using Android.Widget;
using Ixbeza.Xamarin.Framework.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Toast_Droid))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// Androidデバイス用：Toast処理
    /// </summary>
    public class Toast_Droid : IToast
    {
        public void Show(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }
    }
}
