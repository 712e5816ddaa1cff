/*
 * Shows short toast messages through the platform's IToast service. Both methods post the work to
 * the main thread, so they can be called from any thread.
 */
using Ixbeza.Xamarin.Framework.DependencyServices;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    public class ToastUtil
    {
        public static readonly string LogTag = typeof(ToastUtil).Name;

        /// <summary>
        /// Show toast processing
        /// </summary>
        /// <param name="messageId">Message resource ID</param>
        /// <returns></returns>
        public static void ShowToast(string messageId)
        {
            // The resource lookup runs inside the posted action. An unknown messageId therefore
            // throws later on the main thread, not in the caller, and this method returns before
            // the toast appears.
            Device.BeginInvokeOnMainThread(() =>
            {
                var message = ResourceUtil.GetString(messageId);
                DependencyService.Get<IToast>().Show(message);
            });
        }

        /// <summary>
        /// Show toast processing
        /// </summary>
        /// <param name="message">Message text</param>
        /// <returns></returns>
        public static void ShowMessageToast(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The text is shown exactly as given, with no resource lookup.
                DependencyService.Get<IToast>().Show(message);
            });
        }
    }
}
