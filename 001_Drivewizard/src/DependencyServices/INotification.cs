/*
 * Declares showing and dismissing a notification with a title and a message, plus a setter and a
 * getter for one bool flag, TransModelSelectIndex.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// 通知(プラットフォーム実装)
    /// </summary>
    public interface INotification
    {
        void Show(string title, string message);
        void Dismiss();
        void SetTransModelSelectIndex(bool isTrans);
        bool IsTransModelSelectIndex();
    }
}
