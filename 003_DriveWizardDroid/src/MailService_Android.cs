/*
 * Opens an email composer in another app through a send intent carrying the subject, body,
 * recipient lists and an optional attachment, started from the application context. It returns
 * true when an app was started, and false with the exception message in err when no app accepts
 * the intent.
 */
using DriveWizard.DependencyServices;
using Xamarin.Forms;

using Android.Content;
using Android.Provider;
using DriveWizard.Droid;

[assembly: Dependency(typeof(MailService_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// メール機能を取扱うクラス(Android版)
    /// </summary>
    class MailService_Android : IMailService
    {
        /// <summary>
        /// メールを起動します。
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="body">本文</param>
        /// <param name="to">宛先</param>
        /// <param name="cc">CC</param>
        /// <param name="bcc">BCC</param>
        /// <param name="filePath">添付ファイルパス</param>
        /// <param name="err">エラー文</param>
        /// <returns>メール起動結果</returns>
        public bool StartMailer(string title, string body, string[] to, string[] cc, string[] bcc, string filePath, ref string err)
        {
            Intent intent = new Intent(Intent.ActionSend);
            intent.SetType("plain/text");
            intent.PutExtra(Intent.ExtraSubject, title);
            intent.PutExtra(Intent.ExtraText, body);
            // To, CC and BCC are passed as string arrays, the form these email extras take.
            intent.PutExtra(Intent.ExtraEmail, to);
            intent.PutExtra(Intent.ExtraCc, cc);
            intent.PutExtra(Intent.ExtraBcc, bcc);
            if (!string.IsNullOrEmpty(filePath))
            {
                // The attachment is sent as a file URI built from the path, and is skipped when
                // the path is null or empty.
                intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(filePath)));
            }
            // Required because the intent is started from the application context rather than from
            // an activity, and Android then needs a new task.
            intent.SetFlags(ActivityFlags.NewTask);
            // If no app accepts the intent, the error is returned through err.
            try
            {
                MainActivity.Instance.ApplicationContext.StartActivity(intent);
            }
            catch (ActivityNotFoundException ex)
            {
                err = ex.Message;
                return false;
            }
            return true;
        }
    }
}
