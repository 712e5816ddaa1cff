/*
 * Declares two log calls, d and e, and each one takes a tag and a message string.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// ログ出力(プラットフォーム実装)
    /// </summary>
    public interface ILog
    {
        void d(string tag, string msg);
        void e(string tag, string msg);
    }
}
