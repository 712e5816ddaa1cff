/*
 * Shares files with other apps and lets the user pick a file, as the Android implementation of
 * IAppCollaboration. SendFile and ViewFile both empty the app's Share folder and copy the source
 * file into it. They then make the copy readable and expose it through a FileProvider content URI,
 * and either open a share chooser or send a view intent. ShowDocumentPicker opens the system
 * picker from MainActivity and waits on a flag that OnActivityResult clears. It then copies the
 * chosen content into the FilePickTmp folder and returns CopyFile's result.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.Preferences;
using Android.Provider;
using Android.Support.V4.App;
using Android.Webkit;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using System;
using System.IO;
using System.Threading.Tasks;

using JServFile = Java.IO.File;
using SupFileProvider = Android.Support.V4.Content.FileProvider;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.AppCollaborationUtil))]
namespace DriveWizard.Droid.Utils {
  internal class AppCollaborationUtil : IAppCollaboration {
    private const string LogTag = "AppCollaborationUtil(Android)";

    private const string MimeTypeUnknown = "unknown/unknown";
    /// <summary>
    /// This is appended to the package name to form the FileProvider authority, so it has to match
    /// the provider declared in the manifest.
    /// </summary>
    private const string UriAuthorityName = ".fileprovider";

    /// <summary>
    /// アプリ間共有ファイルを送信する
    /// </summary>
    /// <param name="file">送信するファイルのファイルパス(フルパス)</param>
    /// <returns>成功時：true、失敗時：false</returns>
    public bool SendFile(String file) {
      bool result = false;

      MainActivity instanceActivity = MainActivity.Instance;

      //送信ファイル生成
      string sendFileFilename = Path.GetFileName(file);

      FileUtil fileUtil = new FileUtil();
      // アプリ間共有用フォルダパスの取得してコピー先とする
      string distFileDir = Path.Combine(fileUtil.GetAppFileDirPath(), "Share");
      try {
        // 古いファイルを削除、存在しない場合は処理に影響ないのでそのまま実行して削除する
        fileUtil.DeleteDirectory(distFileDir);
        // コピーに成功したらローカルファイルを指すパスを作成して渡す
        if (fileUtil.CopyFile(file, distFileDir, sendFileFilename) != null) {
          // MIMEタイプの取得
          string mimeType = "";
          // The extension is the lower-cased text after the last dot, so "/sdcard/Report.PDF"
          // gives "pdf", which MimeTypeMap maps to "application/pdf". A path with no dot leaves an
          // empty string to look up.
          int mimeExtDelDotPos = file.LastIndexOf(".");
          if (mimeExtDelDotPos != -1) {
            mimeType = file.Substring(mimeExtDelDotPos + 1).ToLower();
          }
          // MimeTypeの取得
          mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(mimeType);
          // The lookup returns null for an unmapped extension, so the share still goes ahead with
          // the generic unknown/unknown type.
          if (string.IsNullOrWhiteSpace(mimeType)) {
            mimeType = MimeTypeUnknown;
          }

          // Javaファイルクラス取得
          JServFile sendFile = new JServFile(Path.Combine(distFileDir, sendFileFilename));
          // Javaファイル所有者以外のパーミッション付与
          sendFile.SetReadable(true, false);

          // マニフェストのfile_pathsで指定したディレクトリ先のファイルに対してアクセス権を与えるURIを作成
          Uri contentUri = SupFileProvider.GetUriForFile(instanceActivity, instanceActivity.ApplicationContext.PackageName + UriAuthorityName, sendFile);
          // 共有アプリのリスト表示を自前で行えるクラス所得の為のBuilder取得
          ShareCompat.IntentBuilder sharecompatIntentBuilder = ShareCompat.IntentBuilder.From(instanceActivity);

          // Streamの登録
          sharecompatIntentBuilder.SetStream(contentUri);
          // MimeTypeの設定
          sharecompatIntentBuilder.SetType(mimeType);

          // アプリ選択ダイアログ表示
          sharecompatIntentBuilder.StartChooser();

          // True only means the chooser was started; whether the user actually sent the file is
          // not reported back.
          result = true;
        }
      } catch (Exception exception) {
        // Any failure while deleting, copying or building the URI is logged and returned as false
        // rather than thrown.
        LogUtil.e(LogTag, "SendFile() Exception:", exception);
      }

      return result;
    }

    /// <summary>
    /// アプリ間共有ファイルを表示する
    /// </summary>
    /// <param name="file">表示するファイルのファイルパス(フルパス)</param>
    /// <returns>成功時：true、失敗時：false</returns>
    public bool ViewFile(String file) {
      bool result = false;

      MainActivity instanceActivity = MainActivity.Instance;

      //送信ファイル生成
      string sendFileFilename = Path.GetFileName(file);

      FileUtil fileUtil = new FileUtil();
      // アプリ間共有用フォルダパスの取得してコピー先とする
      string distFileDir = Path.Combine(fileUtil.GetAppFileDirPath(), "Share");
      try {
        // 古いファイルを削除、存在しない場合は処理に影響ないのでそのまま実行して削除する
        fileUtil.DeleteDirectory(distFileDir);
        // コピーに成功したらローカルファイルを指すパスを作成して渡す
        if (fileUtil.CopyFile(file, distFileDir, sendFileFilename) != null) {
          // Javaファイルクラス取得
          JServFile sendFile = new JServFile(Path.Combine(distFileDir, sendFileFilename));
          // Javaファイル所有者以外のパーミッション付与
          sendFile.SetReadable(true, false);

          // マニフェストのfile_pathsで指定したディレクトリ先のファイルに対してアクセス権を与えるURIを作成
          Uri contentUri = SupFileProvider.GetUriForFile(instanceActivity, instanceActivity.ApplicationContext.PackageName + UriAuthorityName, sendFile);

          var intent = new Intent(Intent.ActionView);
          // Unlike SendFile, this takes the MIME type from the content resolver for the
          // FileProvider URI, not from the extension map.
          intent.SetDataAndType(contentUri, instanceActivity.ContentResolver.GetType(contentUri));
          // The receiving app can open the content URI only through the read grant carried on this
          // intent.
          intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantPersistableUriPermission);
          instanceActivity.StartActivity(intent);

          result = true;
        }
      } catch (Exception exception) {
        LogUtil.e(LogTag, "ViewFile() Exception:", exception);
      }

      return result;
    }

    /// <summary>
    /// ShowDocumentPicker and OnActivityResult share these two fields: the handler stores the
    /// result intent and clears the flag that the picker loop polls.
    /// </summary>
    private Intent activityResultData;
    private bool waitingActivityResult = false;

    /// <summary>
    /// ファイル選択ダイアログを表示する
    /// </summary>
    /// <returns>選択したファイルのファイルパス</returns>
    public async Task<string> ShowDocumentPicker() {
      string selectedFile = string.Empty;

      MainActivity act = MainActivity.Instance;
      Context context = act.ApplicationContext;
      // The handler is attached before the picker starts, so the result cannot arrive before
      // anyone is listening.
      act.ActivityResult += OnActivityResult;

      FileUtil fileUtil = new FileUtil();
      fileUtil.DeleteFilePickTempDir();

      Intent intent = new Intent(Intent.ActionGetContent);
      intent.AddCategory(Intent.CategoryOpenable);
      intent.SetType("*/*");	// すべての種類のファイルを対象とする
      waitingActivityResult = true;
      act.StartActivityForResult(intent, (int)Results.DocumentPicker);
      // This polls every 10 ms. OnActivityResult does not check the request code, so whichever
      // activity result comes first ends the wait.
      while (waitingActivityResult) {
        await Task.Delay(10);
      }
      act.ActivityResult -= OnActivityResult;

      // When the result intent is null, as on cancel, selectedFile stays empty.
      if (!(activityResultData is null)) {
        Uri uri = activityResultData.Data;
        ContentResolver cr = act.ContentResolver;
        string displayName = string.Empty;

        // コンテンツのスキーマを取得
        String scheme = uri.Scheme;
        // A content URI takes its name from the provider's DisplayName column and a file URI from
        // the last part of its path. Any other scheme leaves the name empty, so nothing is copied.
        if ("content".Equals(scheme)) {
          // コンテンツプロバイダで取得するパターン
          ICursor c = cr.Query(uri, null, null, null, null);
          if (!(c is null)) {
            c.MoveToFirst();
            int fileName = c.GetColumnIndex(OpenableColumns.DisplayName);
            displayName = c.GetString(fileName);
            c.Close();
          }
        } else if ("file".Equals(scheme)) {
          // URI上のファイルパスではなく、Uri#Pathで取得する
          displayName = new JServFile(uri.Path).Name;
        } else {
          LogUtil.e(LogTag, "ShowDocumentPicker() Unknown scheme error");
        }

        // The content is copied under its display name, and the caller gets CopyFile's result
        // rather than the original URI.
        if (!(string.IsNullOrWhiteSpace(displayName))) {
          string distDir = Path.Combine(fileUtil.GetAppFileDirPath(), "FilePickTmp");
          selectedFile = fileUtil.CopyFile(uri, distDir, displayName);
        }
      }
      return selectedFile;
    }

    /// <summary>
    /// Each format-specific picker forwards to ShowDocumentPicker, which accepts every type, so no
    /// filtering by format happens here.
    /// </summary>
    public async Task<string> ShowDocumentPickerDwbkp() {
      return await ShowDocumentPicker();
    }

    public async Task<string> ShowDocumentPickerDwdoc() {
      return await ShowDocumentPicker();
    }

    public async Task<string> ShowDocumentPickerDwsw() {
      return await ShowDocumentPicker();
    }

    public async Task<string> ShowDocumentPickerZip() {
      return await ShowDocumentPicker();
    }

    public async Task<string> ShowDocumentPickerDwfw() {
      return await ShowDocumentPicker();
    }

    public bool CanShowDocumentPicker() {
      return true;
    }

    private void OnActivityResult(object sender, PreferenceManager.ActivityResultEventArgs args) {
      activityResultData = args.Data;
      waitingActivityResult = false;
    }
  }
}
