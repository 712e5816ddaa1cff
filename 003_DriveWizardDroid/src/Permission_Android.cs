/*
 * Answers the shared code's permission questions on Android and reports camera hardware,
 * registered as the IPermission dependency. Each Acquire method checks the grant and asks
 * ShouldShowRequestPermissionRational whether a dialog may be shown. If so it calls
 * RequestPermissions, which records the request code in static state, opens the system dialog and
 * polls WaitResult until MainActivity forwards the answer to the static
 * OnRequestPermissionsResult. That callback stores the first grant result and resets the code to
 * -1, which ends the wait. Because the pending code and result are single static fields, only one
 * request at a time is tracked.
 */
using System;
using System.Threading.Tasks;

using Android.Content.PM;
using Android.OS;

using DriveWizard.Application;
using DriveWizard.DependencyServices;
using DriveWizard.Droid.Utils;
using DriveWizard.Utils;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Permission_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// 権限付与
    /// </summary>
    class Permission_Android : IPermission
    {
        // Log出力Tag
        private static readonly string logTag = typeof(Permission_Android).Name;

        /// <summary>
        /// Codes passed to the system dialog and echoed back in OnRequestPermissionsResult, where
        /// they are matched against requestingCode.
        /// </summary>
        private const int RequestCodeCamera = 1;
        private const int RequestCodeLocation = 2;
        private const int RequestCodeReadExternalStorage = 3;
        private const int RequestCodeWriteExternalStorage = 4;

        /// <summary>
        /// Result of the latest matched callback; read by RequestPermissions after WaitResult
        /// returns.
        /// </summary>
        private static Permission requestResult = Permission.Denied;
        /// <summary>
        /// -1 means no request is pending. RequestPermissions sets it and the callback resets it,
        /// which is what WaitResult polls for.
        /// </summary>
        private static int requestingCode = -1;

        public async Task<int> AcquireCameraPermission()
        {
            ApplicationEnum.PermissionStatus ret = ApplicationEnum.PermissionStatus.Authorized;
            string permissionString = Android.Manifest.Permission.Camera;

            // Already granted, or Android below 6.0, yields Authorized without any
            // dialog.
            if (!this.CheckPermission(permissionString))
            {
                // The gate is true on the first request, before the asked flag is stored, and
                // afterwards only while Android still allows the rationale, so a permission the
                // user blocked is not asked for again.
                if(ShouldShowRequestPermissionRational(permissionString))
                {
                    // 権限付与モーダル無効→有効でモーダル画面表示
                    string[] permissions = new[] { permissionString };

                    // RequestPermissions awaits the system dialog through WaitResult, so this
                    // await lasts until the user answers.
                    if (await RequestPermissions(permissions, RequestCodeCamera))
                    {
                        // 権限OKの場合
                    }
                    else
                    {
                        // 権限NGの場合
                        ret = ApplicationEnum.PermissionStatus.Denied;
                    }
                }
                else
                {
                    // DeniedCanNotAsk means no dialog was shown because the rationale check said not
                    // to.
                    ret = ApplicationEnum.PermissionStatus.DeniedCanNotAsk;
                }
            }

            return (int)ret;
        }

        /// <summary>
        /// Only reports status and never shows a dialog; a missing permission is Denied or
        /// DeniedCanNotAsk.
        /// </summary>
        public int CheckLocationPermission()
        {
            ApplicationEnum.PermissionStatus ret = ApplicationEnum.PermissionStatus.Authorized;
            string permissionString = Android.Manifest.Permission.AccessCoarseLocation;

            // Same gate as the Acquire methods, but its true result maps to Denied instead of
            // opening a dialog. Example: before any request the gate is true and this reports
            // Denied; after a request answered with "don't ask again", the OS rationale is false
            // and it reports DeniedCanNotAsk.
            if (!this.CheckPermission(permissionString))
            {
                if (ShouldShowRequestPermissionRational(permissionString))
                {
                    ret = ApplicationEnum.PermissionStatus.Denied;
                }
                else
                {
                    ret = ApplicationEnum.PermissionStatus.DeniedCanNotAsk;
                }
            }

            return (int)ret;
        }

        /// <summary>
        /// Follows the same flow as AcquireCameraPermission for coarse location, while
        /// CheckLocationPermission gives the status without asking.
        /// </summary>
        public async Task<int> AcquireLocationPermission()
        {
            ApplicationEnum.PermissionStatus ret = ApplicationEnum.PermissionStatus.Authorized;
            string permissionString = Android.Manifest.Permission.AccessCoarseLocation;

            if (!this.CheckPermission(permissionString))
            {
                if(ShouldShowRequestPermissionRational(permissionString))
                {
                    // 権限付与モーダル無効→有効でモーダル画面表示
                    string[] permissions = new[] { permissionString };

                    if (await RequestPermissions(permissions, RequestCodeCamera))
                    {
                        // 権限OKの場合
                    }
                    else
                    {
                        // 権限NGの場合
                        ret = ApplicationEnum.PermissionStatus.Denied;
                    }
                }
                else
                {
                    ret = ApplicationEnum.PermissionStatus.DeniedCanNotAsk;
                }
            }
            return (int)ret;
        }

        /// <summary>
        /// Read and write storage share one asked flag in preferences, so requesting either one
        /// changes the gate for the other.
        /// </summary>
        public async Task<int> AcquireReadExternalStoragePermission()
        {
            ApplicationEnum.PermissionStatus ret = ApplicationEnum.PermissionStatus.Authorized;
            string permissionString = Android.Manifest.Permission.ReadExternalStorage;

            if (!this.CheckPermission(permissionString))
            {
                if (ShouldShowRequestPermissionRational(permissionString))
                {
                    // 権限付与モーダル無効→有効でモーダル画面表示
                    string[] permissions = new[] { permissionString };

                    if (await RequestPermissions(permissions, RequestCodeReadExternalStorage))
                    {
                        // 権限OKの場合
                    }
                    else
                    {
                        // 権限NGの場合
                        ret = ApplicationEnum.PermissionStatus.Denied;
                    }
                }
                else
                {
                    ret = ApplicationEnum.PermissionStatus.DeniedCanNotAsk;
                }
            }
            return (int)ret;
        }

        /// <summary>
        /// Same flow as the read variant, with its own request code but the shared storage flag.
        /// </summary>
        public async Task<int> AcquireWriteExternalStoragePermission()
        {
            ApplicationEnum.PermissionStatus ret = ApplicationEnum.PermissionStatus.Authorized;
            string permissionString = Android.Manifest.Permission.WriteExternalStorage;

            if (!this.CheckPermission(permissionString))
            {
                if(ShouldShowRequestPermissionRational(permissionString))
                {
                    // 権限付与モーダル無効→有効でモーダル画面表示
                    string[] permissions = new[] { permissionString };

                    if (await RequestPermissions(permissions, RequestCodeWriteExternalStorage))
                    {
                        // 権限OKの場合
                    }
                    else
                    {
                        // 権限NGの場合
                        ret = ApplicationEnum.PermissionStatus.Denied;
                    }
                }
                else
                {
                    ret = ApplicationEnum.PermissionStatus.DeniedCanNotAsk;
                }
            }
            return (int)ret;
        }

        /// <summary>
        /// Above KitKat the Camera2 manager counts camera ids; on KitKat and below the legacy
        /// Camera count is used.
        /// </summary>
        public bool hasCameraDevice()
        {
            bool ret = false;

            if (BuildVersionCodes.Kitkat < Android.OS.Build.VERSION.SdkInt)
            {
                // The service name camera yields the CameraManager. MainActivity.Instance must
                // already be set by OnCreate, as every helper here relies on it.
                ret = hasCameraNew((Android.Hardware.Camera2.CameraManager)MainActivity.Instance.GetSystemService("camera"));
            }
            else
            {
                ret = hasCameraOld();
            }

            return ret;
        }

        private static bool hasCameraOld()
        {
            bool ret;

            if(0 == Android.Hardware.Camera.NumberOfCameras)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// True when at least one camera id is listed; a CameraAccessException is logged and leaves
        /// false.
        /// </summary>
        private static bool hasCameraNew(Android.Hardware.Camera2.CameraManager manager)
        {
            bool ret = false;

            if(Android.OS.Build.VERSION.SdkInt <= BuildVersionCodes.Kitkat)
            {
                // カメラ検出処理は未来仕様のため、当面は直ぐに返す。
                // カメラ搭載分のギアアイコンが表示される事が目的となっている。
                return ret;
            }

            try
            {
                if (0 != manager.GetCameraIdList().Length)
                {
                    ret = true;
                }
            }
            catch (Android.Hardware.Camera2.CameraAccessException ex)
            {
                LogUtil.e(logTag, "hasCameraNew() Exception:", ex);
            }

            return ret;
        }

        /// <summary>
        /// Always reports Authorized without checking anything.
        /// </summary>
        public int CheckPhotosPermission()
        {
            return (int)ApplicationEnum.PermissionStatus.Authorized;
        }

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+
        // プライベートメソッド

        /// <summary>
        /// 権限チェック
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        private bool CheckPermission(string permission)
        {
            Boolean ret = false;

            // Runtime permissions start at Android 6.0 (M), so older versions report every
            // permission as granted; from M on, only Granted yields true.
            if (BuildVersionCodes.M > Android.OS.Build.VERSION.SdkInt)
            {
                return true;
            }

            MainActivity mainActivity = MainActivity.Instance;
            Android.Content.Context appContext = mainActivity.ApplicationContext;

            // CheckSelfPermission answers Granted or Denied, and the switch maps them to true and
            // false.
            Permission result = mainActivity.CheckSelfPermission(permission);
            switch(result)
            {
                case Permission.Granted:
                    ret =  true;
                    break;

                case Permission.Denied:
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// 権限を付与するかを確認するダイアログ表示の有無
        /// </summary>
        /// <param name="permission"></param>
        /// <returns>true : 確認ダイアログを表示する、false:しない</returns>
        private bool ShouldShowRequestPermissionRational(string permission)
        {
            // Starts true, so a permission outside the list always gets its dialog. For listed
            // ones, the OS rationale answer is used only once the asked flag reads true; until
            // then the result stays true and the dialog is offered.
            bool ret = true;

            MainActivity mainActivity = MainActivity.Instance;
            Android.Content.Context appContext = mainActivity.ApplicationContext;
            PreferenceUtil util = new PreferenceUtil();

            // Camera, coarse location, audio and both storage permissions each have a preference
            // flag, with read and write storage sharing one.
            if (Android.Manifest.Permission.Camera.Equals(permission))
            {
                if (util.GetAskPermissionCamera())
                {
                    // 「今後は確認しない」チェックなしの場合、確認ダイアログを表示
                    ret = mainActivity.ShouldShowRequestPermissionRationale(permission);
                }
            }
            else if (Android.Manifest.Permission.AccessCoarseLocation.Equals(permission))
            {
                if (util.GetAskPermissionAccessCoarseLocation())
                {
                    // 「今後は確認しない」チェックなしの場合、確認ダイアログを表示
                    ret = mainActivity.ShouldShowRequestPermissionRationale(permission);
                }

            }
            else if (Android.Manifest.Permission.RecordAudio.Equals(permission))
            {
                if (util.GetAskPermissionRecordAudio())
                {
                    // 「今後は確認しない」チェックなしの場合、確認ダイアログを表示
                    ret = mainActivity.ShouldShowRequestPermissionRationale(permission);
                }
            }
            else if (Android.Manifest.Permission.ReadExternalStorage.Equals(permission))
            {
                if (util.GetAskPermissionStorage())
                {
                    // 「今後は確認しない」チェックなしの場合、確認ダイアログを表示
                    ret = mainActivity.ShouldShowRequestPermissionRationale(permission);
                }
            }
            else if (Android.Manifest.Permission.WriteExternalStorage.Equals(permission))
            {
                if(util.GetAskPermissionStorage())
                {
                    // 「今後は確認しない」チェックなしの場合、確認ダイアログを表示
                    ret = mainActivity.ShouldShowRequestPermissionRationale(permission);
                }
            }

            return ret;
        }

        /// <summary>
        /// 権限付与を求める
        /// </summary>
        /// <param name="permissions"></param>
        /// <param name="requestCode"></param>
        /// <returns></returns>
        private async Task<bool> RequestPermissions(string[] permissions, int requestCode)
        {
            // Becomes true only when the first returned grant is Granted.
            bool ret = false;

            // The system dialog is requested from MainActivity.Instance, and the answer comes back
            // through MainActivity.OnRequestPermissionsResult.
            MainActivity mainActivity = MainActivity.Instance;
            Android.Content.Context appContext = mainActivity.ApplicationContext;

            // OnRequestPermissionsResultから権限付与結果を取得出来るようにする
            requestingCode = requestCode;

            // 権限の付与を要求するモーダルを表示
            mainActivity.RequestPermissions(permissions, requestCode);

            // 上記の処理にて別スレッドでタスクが実行される（シリアル動作）のを待たせる。
            // 別スレッド側ではOnRequestPermissionsResult()にて権限付与結果が返ってくるのを待たせる。
            // ※null参照エラーの場合は、MainActivity.OnRequestPermissionsResultの
            //   override処理が呼び出し元に伝播される設定になっているか確認すること。
            await WaitResult();

            // 権限の付与に成功したことをユーザーに確認した場合はtrueを返す
            if (Permission.Granted == requestResult)
            {
                ret = true;
            }

            // ダイアログ表示有無の確認のために設定値を保存
            PreferenceUtil preference = new PreferenceUtil();
            // Every requested permission gets its asked flag set whatever the answer, which
            // switches later gate checks to the OS rationale result.
            foreach (String permissionString in permissions)
            {
                if (Android.Manifest.Permission.Camera.Equals(permissionString))
                {
                    preference.PutAskPermissionCamera(true);
                }
                else if (Android.Manifest.Permission.AccessCoarseLocation.Equals(permissionString))
                {
                    preference.PutAskPermissionAccessCoarseLocation(true);
                }
                else if (Android.Manifest.Permission.RecordAudio.Equals(permissionString))
                {
                    preference.PutAskPermissionRecordAudio(true);
                }
                else if (Android.Manifest.Permission.ReadExternalStorage.Equals(permissionString))
                {
                    preference.PutAskPermissionStorage(true);
                }
                else if (Android.Manifest.Permission.WriteExternalStorage.Equals(permissionString))
                {
                    preference.PutAskPermissionStorage(true);
                }
            }
            
            return ret;
        }

        // -+-+-+-+-+-+-+-+-+-+-+-+-
        // パブリックメソッド

        /// <summary>
        /// 権限付与の要求結果不ローカル変数に代入
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="permissions"></param>
        /// <param name="grantResults"></param>
        public static void OnRequestPermissionsResult(
            int requestCode, string[] permissions, [global::Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            // Callbacks for other request codes are ignored, leaving the pending request in place.
            if(requestingCode == requestCode)
            {
                // Only the first grant result is kept, since each request here asks for a single
                // permission.
                if (grantResults != null && 0 < grantResults.Length)
                {
                    requestResult = grantResults[0];
                }
                else
                {
                    // 要求が中断された場合は拒否として扱う
                    requestResult = Permission.Denied;
                }

                // Resetting to -1 is what releases WaitResult.
                requestingCode = -1;
            }
        }

        /// <summary>
        /// 「権限付与の要求」の結果を待つ
        /// この関数が返る前に、OnRequestPermissionsResult()にてフィールド変数に権限付与結果が返される
        /// </summary>
        /// <returns></returns>
        public async Task WaitResult()
        {
            // Polls every 10 ms with no timeout and returns only once the callback has reset
            // requestingCode; it returns at once if nothing is pending.
            while (true)
            {
                if (-1 == requestingCode)
                {
                    break;
                }
                else
                {
                    await Task.Delay(10);
                }
            }
        }
    }
}
