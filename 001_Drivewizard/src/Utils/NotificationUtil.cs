/*
 * Forwards notification show and dismiss calls, plus a stored flag, to the platform's
 * INotification implementation, which is fetched from DependencyService on each call.
 */
using DriveWizard.DependencyServices;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    internal class NotificationUtil
    {
        public static void Show(string title, string message)
        {
            DependencyService.Get<INotification>().Show(title, message);
        }

        public static void Dismiss()
        {
            DependencyService.Get<INotification>().Dismiss();
        }

        /// <summary>
        /// The flag is stored by the platform implementation, and IsTransModelSelectIndex reads it
        /// back from there.
        /// </summary>
        public static void SetTransModelSelectIndex(bool isTrans)
        {
            DependencyService.Get<INotification>().SetTransModelSelectIndex(isTrans);
        }

        public static bool IsTransModelSelectIndex()
        {
            return DependencyService.Get<INotification>().IsTransModelSelectIndex();
        }
    }
}
