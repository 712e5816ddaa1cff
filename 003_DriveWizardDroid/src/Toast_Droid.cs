using Android.App;
using Android.Widget;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.Droid
{
    /// <summary>
    /// Androidデバイス用：Toast処理
    /// </summary>
    public class Toast_Droid : IToast
    {
        public void Show(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }
    }
}
