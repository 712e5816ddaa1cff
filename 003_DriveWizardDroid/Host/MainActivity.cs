// Stands for src/MainActivity.cs on this machine. That file stays out of the build: it derives from
// FormsAppCompatActivity of Xamarin.Forms.Platform.Android (the Android renderer layer, not served here) and
// starts the app itself. The compiled 003 files reach the activity through MainActivity.Instance; this class
// carries what they call, with the bodies of src/MainActivity.cs where they apply. The start creates it once
// (new MainActivity()) after AndroidHost.Setup, where Android would create the launcher activity.
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Preferences;

namespace DriveWizard.Droid
{
    public class MainActivity : Activity
    {
        public static readonly string LogTag = typeof(MainActivity).Name;

        // -+-+-+-+-+-+-+-+-+-+-+-+
        // プロパティ

        internal static MainActivity Instance { get; private set; }

        public event EventHandler<PreferenceManager.ActivityResultEventArgs> ActivityResult =
            (object sender, PreferenceManager.ActivityResultEventArgs e) =>
            {
                // PreferenceFragmentのギャラリーなどの結果を共通処理に通知
                // ※イベントハンドラを登録しないとnullエラーになる
                return;
            };

        public MainActivity()
        {
            // インスタンスを保存
            Instance = this;
        }

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // パブリックメソッド

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // PreferenceFragmentのギャラリーなどの結果を共通処理に通知
            var args = new PreferenceManager.ActivityResultEventArgs(true, requestCode, resultCode, data);
            ActivityResult?.Invoke(this, args);
        }

        /// <summary>
        /// 権限付与リクエストの結果
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Permission_Android.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// 起動情報からドキュメントの拡張子の種別を返す
        /// No other app hands a file to this one here, so there is never a waiting intent.
        /// </summary>
        public string GetWatiingIntentFileExtension()
        {
            return string.Empty;
        }

        /// <summary>
        /// 起動情報保持を削除
        /// </summary>
        public void DeleteWatingIntent()
        {
        }

        /// <summary>
        /// 起動情報からファイルを取得
        /// </summary>
        public bool WatingIntentProcess()
        {
            return false;
        }

        /// <summary>
        /// 画面回転モード有効化/無効化実装
        /// </summary>
        /// <param name="isRotate"></param>
        public void SetScreenRotate(bool isRotate)
        {
            if(isRotate)
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            else
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }
    }
}
