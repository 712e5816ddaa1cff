/*
 * Hosts the Xamarin.Forms app as the Android launcher activity and also receives backup, data
 * board, software and firmware package files opened from other apps. OnCreate swaps the splash
 * theme for the main theme, starts Forms with Prism, clears the temporary folders and hands the
 * launch intent to NewIntentProcess. Later view intents reach the same method through OnNewIntent.
 * Content URIs are copied into a temporary directory at once, while file URIs are parked in
 * WaitingIntent until shared code calls WatingIntentProcess. Permission and activity results are
 * relayed to the permission helper and to ActivityResult subscribers.
 */
using System;
using System.Diagnostics;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using DriveWizard.Application;
using DriveWizard.Droid.Utils;
using DriveWizard.Utils;

using Java.Util;

using Plugin.CurrentActivity;

using Prism.Unity;

using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    /// <summary>
    /// SingleInstance keeps one running instance, so a file opened while the app is up arrives
    /// through OnNewIntent. Listing ScreenSize and Orientation as handled changes stops rotation
    /// from recreating the activity and the Forms app. The filter accepts view intents with any
    /// application MIME type whose path ends in one of the four extensions.
    /// </summary>
    [Activity(Label = "DriveWizard"
        , Icon = "@mipmap/ic_launcher"
        , RoundIcon = "@mipmap/ic_launcher_round"
        , Theme = "@style/splashscreen"
        , MainLauncher = true
        , ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation
        , ScreenOrientation = ScreenOrientation.Portrait
        , LaunchMode = LaunchMode.SingleInstance)]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault },
        DataMimeType = "application/*",
        DataPathPattern = @".*\.dwbkp|.*\.dwdoc|.*\.dwsw|.*\.dwfw"
    )]
    public class MainActivity : FormsAppCompatActivity
    {
        public static readonly string LogTag = typeof(MainActivity).Name;

        // Stored without the leading dot and matched with EndsWith, so a name such as report.dwdoc
        // maps to dwdoc.
        private const string ExtensionDWBKP = "dwbkp";
        private const string ExtensionDWDOC = "dwdoc";
        private const string ExtensionDWSW = "dwsw";
        private const string ExtensionDWFW = "dwfw";

        // -+-+-+-+-+-+-+-+-+-+-+-+
        // プロパティ

        internal static MainActivity Instance { get; private set; }
        // Only OnKeyDown reads it here; if it is null or not a MainPageBase, the back key is still
        // consumed.
        internal Xamarin.Forms.Page MainPage { get; set; }

        // Raised for every activity result with the first argument true and no filtering, so each
        // subscriber has to check requestCode itself.
        public event EventHandler<PreferenceManager.ActivityResultEventArgs> ActivityResult =
            (object sender, PreferenceManager.ActivityResultEventArgs e) =>
            {
                // PreferenceFragmentのギャラリーなどの結果を共通処理に通知
                // ※イベントハンドラを登録しないとnullエラーになる
                return;
            };

        // Holds a file-scheme view intent between NewIntentProcess and WatingIntentProcess; it is
        // cleared when the file type is refused or through DeleteWatingIntent.
        private Intent WaitingIntent;

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // パブリックメソッド

        /// <summary>
        /// Android.OS.Bundleの引数付きのOnCreate
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            // The window feature has to be requested before base.OnCreate installs content.
            // SetTheme replaces the splash theme named in the attribute, so the splash only shows
            // during start-up.
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MainTheme);
            // FormsAppCompatActivity reads both layout resources inside base.OnCreate, so they
            // must be set beforehand.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);

            // インスタンスを保存
            Instance = this;

            // カレントアクティビティを共通モジュール側から利用できるように設定
            CrossCurrentActivity.Current.Init(this, bundle);

            // Forms must be initialised before App is built; AndroidInitializer adds no platform
            // registrations to the Prism container.
            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App(new AndroidInitializer()));

            // Leftover copies from an earlier session are cleared before the launch intent may
            // copy a new file into the same folders.
            FileControlUtil.DeleteTmpDwbkp();
            FileControlUtil.DeleteCommonTmp();
            new FileUtil().DeleteFilePickTempDir();

            // A plain launcher start carries neither handled action, so NewIntentProcess only logs
            // it.
            NewIntentProcess(Intent);
        }

        // With SingleInstance, a file opened while the activity exists is delivered here rather
        // than to OnCreate.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            NewIntentProcess(intent);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // PreferenceFragmentのギャラリーなどの結果を共通処理に通知
            var args = new PreferenceManager.ActivityResultEventArgs(true, requestCode, resultCode, data);
            ActivityResult?.Invoke(this, args);
        }

        /// <summary>
        /// 権限付与リクエストの結果
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="permissions"></param>
        /// <param name="grantResults"></param>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Both handlers are needed. The second one resets the pending request code that
            // Permission_Android.WaitResult polls, so without it an awaited permission dialog
            // would never complete.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Permission_Android.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// 物理キーボード入力が可能
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            switch (keyCode)
            {
                // Back always returns true, so the system never finishes the activity on back; the
                // key only goes to OnBackKey when the page is a MainPageBase. Other keys fall
                // through to the base handler.
                case Keycode.Back:
                    (MainPage as Ixbeza.Xamarin.Framework.Base.MainPageBase)?.OnBackKey();
                    return true;
                default:
                    return base.OnKeyDown(keyCode, e);
            }
        }

        /// <summary>
        /// 起動情報からドキュメントの拡張子の種別を返す
        /// </summary>
        public string GetWatiingIntentFileExtension()
        {
            string extension = string.Empty;

            if(WaitingIntent != null)
            {
                Android.Net.Uri uri = WaitingIntent.Data;

                string scheme = uri.Scheme;
                if ("file".Equals(scheme))
                {
                    string fileName = new Java.IO.File(uri.Path).Name;

                    if (fileName.EndsWith(ExtensionDWBKP))
                    {
                        extension = MainActivity.ExtensionDWBKP;
                    }
                    else if (fileName.EndsWith(MainActivity.ExtensionDWDOC))
                    {
                        extension = MainActivity.ExtensionDWDOC;
                    }
                    else if (fileName.EndsWith(MainActivity.ExtensionDWSW))
                    {
                        extension = MainActivity.ExtensionDWSW;
                    }
                    else if (fileName.EndsWith(MainActivity.ExtensionDWFW))
                    {
                        extension = MainActivity.ExtensionDWFW;
                    }
                }
            }

            return extension;
        }

        /// <summary>
        /// 起動情報からファイルを取得
        /// </summary>
        /// <param name="intent"></param>
        public void NewIntentProcess(Intent intent)
        {
            ApplicationInformation appInfo = ApplicationInformation.GetInstance();

            string action = null;
            if (null != intent)
            {
                action = intent.Action;
            }

            LogUtil.d(LogTag, "NewIntentProcess() Action:" + action);

            // When import is not possible the intent is dropped before any cleanup, so
            // WaitingIntent and the temporary folders stay as they were.
            if(!appInfo.IsImportPossible())
            {
                LogUtil.d(LogTag, "NewIntentProcess() IsImportPossible:" + false.ToString());
                return;
            }

            // This literal action only sets a selection flag through NotificationUtil; no file is
            // read.
            if ("ActionRequestDocument".Equals(action))
            {
                new NotificationUtil().SetTransModelSelectIndex(true);
            }
            else if (Intent.ActionView.Equals(action))
            {
                // 一時フォルダーを削除
                FileControlUtil.DeleteTmpDwbkp();
                // Cleaning before the copy leaves only the newly opened file in the temporary
                // folders.
                FileControlUtil.DeleteCommonTmp();
                new FileUtil().DeleteFilePickTempDir();

                Android.Net.Uri uri = intent.Data;

                string scheme = uri.Scheme;
                string tmpDir = string.Empty;
                string fileName = string.Empty;
                bool copyFlag = true;

                // A file URI is kept as WaitingIntent and not copied here, because the copy below
                // handles content URIs only; WatingIntentProcess copies it later.
                if("file".Equals(scheme))
                {
                    fileName = new Java.IO.File(uri.Path).Name;
                    WaitingIntent = intent;
                }
                else if("content".Equals(scheme))
                {
                    // A content URI path need not contain the file name, so the provider's display
                    // name column is queried for the extension check.
                    ICursor cursor = ContentResolver.Query(uri, null, null, null, null);
                    if (cursor != null)
                    {
                        // The first row is read only when present; if the cursor, row, column or
                        // name is missing the name stays empty and the file is refused as unsupported.
                        int indexDisplayName = cursor.MoveToFirst() ? cursor.GetColumnIndex(IOpenableColumns.DisplayName) : -1;
                        fileName = indexDisplayName >= 0 ? (cursor.GetString(indexDisplayName) ?? string.Empty) : string.Empty;
                        cursor.Close();
                    }
                }

                // Routing: dwbkp goes to the backup temp folder and dwdoc to the common folder
                // unless a data import is running. dwsw goes to the common folder, and dwfw goes
                // there only in admin mode with no inverter connected. Anything else is refused
                // with a toast.
                if (fileName.EndsWith(ExtensionDWBKP))
                {
                    // バックアップファイル(.dwbkp)
                    tmpDir = FileControlUtil.GetBackupTmpDir();
                }
                else if (fileName.EndsWith(ExtensionDWDOC))
                {
                    // データボード(.dwdoc)
                    if(appInfo.IsRunningImportData())
                    {
                        // データボードの取り込み実行中は、FileManagerからの起動を受け付けない。
                        copyFlag = false;
                        WaitingIntent = null;
                    }
                    else
                    {
                        tmpDir = FileControlUtil.GetCommonTmpDir();
                    }
                }
                else if (fileName.EndsWith(ExtensionDWSW))
                {
                    // SWドキュメント機能一式データ(.dwsw)
                    tmpDir = FileControlUtil.GetCommonTmpDir();
                }
                else if (fileName.EndsWith(ExtensionDWFW))
                {
                    // ファームウェア書込み用機能一式データ(.dwfw)
                    if(new PreferenceUtil().GetAdminMode())
                    {
                        // The connected case stores a message id on ApplicationInformation for
                        // shared code to show; no toast is raised here.
                        if (!appInfo.IsInverterConnected())
                        {
                            tmpDir = FileControlUtil.GetCommonTmpDir();
                        }
                        else
                        {
                            // インバータ通信確立中は、FileManagerからの起動を受け付けない。
                            appInfo.SetNativeErrorMsgId(ResourceDefine.Strings.dialog_message_firmware_write_cannot_connecting);
                        }
                    }
                    else
                    {
                        appInfo.SetNativeErrorMsgId(ResourceDefine.Strings.dialog_please_execute_admin_mode);
                        copyFlag = false;
                        WaitingIntent = null;
                    }
                }
                else
                {
                    // An empty name from the content query also ends here.
                    copyFlag = false;
                    WaitingIntent = null;
                    ToastUtil.ShowToast(ResourceDefine.Strings.dialog_message_data_format_not_support);
                }

                // File URIs were already parked in WaitingIntent, so only content URIs are copied
                // now.
                if(copyFlag)
                {
                    if ("content".Equals(scheme))
                    {
                        new FileUtil().CopyFile(uri, tmpDir);
                    }
                }
            }
        }

        /// <summary>
        /// 起動情報保持を削除
        /// </summary>
        public void DeleteWatingIntent()
        {
            WaitingIntent = null;
        }

        /// <summary>
        /// 起動情報からファイルを取得
        /// </summary>
        public bool WatingIntentProcess()
        {
            // Returns true only when the copy finishes without throwing; any exception, including
            // one from a null WaitingIntent, is logged and gives false.
            bool ret = false;

            try
            {
                new Permission_Android().AcquireReadExternalStoragePermission();

                Android.Net.Uri uri = WaitingIntent.Data;

                string scheme = uri.Scheme;
                string tmpDir = string.Empty;
                string fileName = string.Empty;

                if ("file".Equals(scheme))
                {
                    string path = uri.Path;

                    Java.IO.File file = new Java.IO.File(path);
                    fileName = file.Name;
                }
                else if ("content".Equals(scheme))
                {
                    ICursor cursor = ContentResolver.Query(uri, null, null, null, null);
                    if (cursor != null)
                    {
                        cursor.MoveToFirst();
                        int indexDisplayName = cursor.GetColumnIndex(IOpenableColumns.DisplayName);
                        fileName = cursor.GetString(indexDisplayName);
                        cursor.Close();
                    }
                }

                // Every recognised suffix except dwbkp maps to the common folder, with none of the
                // admin, import or inverter checks made in NewIntentProcess.
                if (fileName.EndsWith(ExtensionDWBKP))
                {
                    // バックアップファイル(.dwbkp)
                    tmpDir = FileControlUtil.GetBackupTmpDir();
                }
                else if (fileName.EndsWith(ExtensionDWDOC))
                {
                    // データボード(.dwdoc)
                    tmpDir = FileControlUtil.GetCommonTmpDir();
                }
                else if (fileName.EndsWith(ExtensionDWSW))
                {
                    // SWドキュメント機能一式データ(.dwsw)
                    tmpDir = FileControlUtil.GetCommonTmpDir();
                }
                else if (fileName.EndsWith(ExtensionDWFW))
                {
                    // ファームウェア書込み用機能一式データ(.dwfw)
                    tmpDir = FileControlUtil.GetCommonTmpDir();
                }

                // 呼出し元のFileManagerからキャッシュディレクトリへファイルコピー
                new FileUtil().CopyFile(uri, tmpDir);
                ret = true;
            }
            catch(Exception ex)
            {
                LogUtil.e(LogTag, "WatingIntentProcess Exception", ex);
            }

            return ret;
        }

        /// <summary>
        /// 画面回転モード有効化/無効化実装
        /// </summary>
        /// <param name="isRotate"></param>
        public void SetScreenRotate(bool isRotate)
        {
            // Unspecified lets the system follow the device orientation, which the declared
            // configuration changes allow without recreating the activity; false restores the
            // portrait lock from the attribute.
            if(isRotate)
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            else
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }

        /// <summary>
        /// Prism
        /// </summary>
        public class AndroidInitializer : IPlatformInitializer
        {
            /// <summary>
            /// Leaves the Prism container without Android-specific registrations.
            /// </summary>
            public void RegisterTypes(Unity.IUnityContainer container)
            {

            }
        }
    }
}
