/*
 * Android build of the notification service. Show and Dismiss are empty, so only a static flag
 * remains; it records whether the app should move to the model selection screen.
 */
using DriveWizard.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.NotificationUtil))]
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// 通知(Android用)
    /// Androidでは製品情報の更新をダイアログで促す(ApplicationInformation)ため、通知は出さない
    /// </summary>
    class NotificationUtil : INotification
    {
        /// <summary>
        /// 機種選択画面へ遷移するか(通知からの起動)
        /// </summary>
        private static bool mIsTransModelSelectIndex = false;

        public void Show(string title, string message)
        {
        }

        public void Dismiss()
        {
        }

        public void SetTransModelSelectIndex(bool isTrans)
        {
            // The field is static, so every instance the dependency service hands out reads and
            // writes the same flag.
            mIsTransModelSelectIndex = isTrans;
        }

        public bool IsTransModelSelectIndex()
        {
            return mIsTransModelSelectIndex;
        }
    }
}
