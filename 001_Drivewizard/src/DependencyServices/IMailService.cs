/*
 * Declares StartMailer, which takes a title, a body, the to, cc and bcc lists and a file path,
 * returns a bool, and can write back through the ref err string.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// メール機能(プラットフォーム実装)
    /// </summary>
    public interface IMailService
    {
        bool StartMailer(string title, string body, string[] to, string[] cc, string[] bcc, string filePath, ref string err);
    }
}
