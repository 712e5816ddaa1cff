/*
 * Provides the shared base for fragment screen view models. Each instance registers itself, or the
 * view model being activated, as the current fragment view model in ApplicationInformation. Login
 * runs from AutoLoginAsync through AutoLoginMainAsync into LoginAsync, and falls back to the D0112
 * login dialog, which reopens itself after each failed attempt. ConnectInverter and ConnectKeypad
 * pick a connection type and navigate to G4701 with a parameter dictionary; when a flash write is
 * waiting to reconnect, they take that type from the last session data instead. Most other helpers
 * either turn string resource IDs into dialogs or send SendNotify messages with string keys and
 * dictionary payloads to drive headers, bars, panels and help.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DriveWizard.Application;
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Activity;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Base
{
    /// <summary>
    /// Subclasses get login, connection, dialog and header helpers, plus overridable hooks:
    /// InverterConnectCancelAction, ShowContextMenu and OnBackgroundProductInfoUpdate.
    /// </summary>
    public class FragmentViewModelBase : ContentViewModelBase
    {
        /// <summary>
        /// Set to 0 by ConnectInverter and to 1 by ConnectKeypad; only ConnectKeypad puts it into
        /// the navigation parameters, under "ConnectDeviceType".
        /// </summary>
        protected int ConnectionDevice;
        /// <summary>
        /// Holds an InverterConnectType cast to int. It comes from the last session data during a
        /// reconnect, from the D0101 dialog result, or is forced to BluetoothLE or Usb.
        /// </summary>
        protected int ConnectionType;

        /// <summary>
        /// Set while an action sheet is open so a second call on Android returns at once instead of
        /// stacking another sheet.
        /// </summary>
        private bool IsShowActionSheet = false;

        // ログインダイアログの操作結果
        private const int LoginDialogResultLogin = 1;
        /// <summary>
        /// Values of the "OperationResule" entry returned by the D0112 login dialog;
        /// ShowLoginDialogAsync switches on them.
        /// </summary>
        private const int LoginDialogResultCancel = 2;
        private const int LoginDialogResultRegistration = 3;
        private const int LoginDialogResultForgotPassword = 4;

        // デバッグモード切替用アカウント
        private const string DebugModeOnAccount = "DEBUG_MODE_ACCOUNT_PLACEHOLDER";
        /// <summary>
        /// Account names that, entered in the login dialog, switch the debug setting on or off
        /// instead of logging in; neither path calls the caller's action.
        /// </summary>
        private const string DebugModeOffAccount = "debug_off";

        // 位置情報権限の状態
        private const int PermissionCanAsk = 2;
        /// <summary>
        /// Values compared against the result of IPermission.CheckLocationPermission and
        /// AcquireLocationPermission; any value other than these two is handled as "cannot ask" and
        /// ends the connection attempt with a toast.
        /// </summary>
        private const int PermissionGranted = 3;

        /// <summary>
        /// Each new instance becomes the current fragment view model right away, so
        /// ApplicationInformation always points at the most recently created one until another is
        /// activated.
        /// </summary>
        public FragmentViewModelBase()
        {
            ApplicationInformation.GetInstance().SetFragmentViewModel(this);
        }

        /// <summary>
        /// Re-registers when a view model is activated; the `as` cast passes null if the activated
        /// view model is not a FragmentViewModelBase.
        /// </summary>
        protected override void ActiveViewModel(ContentViewModelBase vm)
        {
            ApplicationInformation.GetInstance().SetFragmentViewModel(vm as FragmentViewModelBase);
        }

        /// <summary>
        /// 通知領域がタップされた場合
        /// </summary>
        public async void TappedNotification(bool isConfirm)
        {
            // Defaults to true, so without confirmation the tap goes straight to the home document
            // response.
            bool isNext = true;
            if (isConfirm)
            {
                isNext = await ShowConfirmDialogAsync(Strings.notification_item_update);
            }
            // The notification is dismissed whatever the answer, so cancelling the confirm dialog
            // still removes it.
            NotificationUtil.Dismiss();

            if (isNext)
            {
                GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.Document);
            }
        }
        /// <summary>
        /// 製品情報の更新の有無を確認するダイアログを起動する
        /// </summary>
        public async void ShowUpdateProductInfoConfirmDialog()
        {
            // Same confirm-then-home path as a confirmed notification tap, but the notification is
            // left in place.
            if (await ShowConfirmDialogAsync(Strings.notification_item_update))
            {
                GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.Document);
            }
        }

        /// <summary>
        /// インターネット経由で認証を行う。
        /// 認証がされていない場合はログインを促すダイアログを起動する。
        /// </summary>
        /// <param name="action">認証後実行されるメソッド</param>
        /// <returns>成功でtrueを返却</returns>
        protected async Task<bool> AutoLoginAsync(Action action = null)
        {
            bool ret = false;

            // This model is only used for the connectivity check; it stays undisposed while
            // AutoLoginMainAsync creates and uses its own model.
            using (AuthenticationModel model = new AuthenticationModel())
            {
                // 回線状態確認
                if (!model.IsConnected())
                {
                    //回線接続なし
                    await ShowErrorDialogAsync(Strings.dialog_error_no_network_login);
                    // No network means the action never runs and the caller gets false without any
                    // login dialog.
                    return false;
                }
                ret = await AutoLoginMainAsync(action);
            }

            return ret;
        }

        /// <summary>
        /// インターネット経由で認証を行う。
        /// 認証がされていない場合はログインを促すダイアログを起動する。
        /// </summary>
        /// <param name="action">認証後実行されるメソッド</param>
        /// <returns></returns>
        private async Task<bool> AutoLoginMainAsync(Action action)
        {
            // Captured by the lambdas passed to ShowLoginDialogAsync. Those lambdas run before the
            // awaited dialog call completes, so the value returned at the end reflects the dialog
            // outcome.
            bool ret = false;
            // Set only when a silent login with stored credentials fails; both the expired-session
            // branch and the stored-account branch then reopen the login dialog below.
            bool reShowLogin = false;

            string account = string.Empty;
            string password = string.Empty;
            // Starts as LoginFailed and, after a silent login, holds its result; when the dialog
            // is reopened it is passed as the guide ID, so the dialog receives the failure status.
            ApplicationEnum.LoginStatus status = ApplicationEnum.LoginStatus.LoginFailed;

            using (AuthenticationModel model = new AuthenticationModel())
            {
                // Three cases are handled. A stored login whose session is checked online, no
                // stored account at all (ask in the dialog), and a stored account that is not
                // logged in (try it silently).
                if (model.IsLogined())
                {
                    //ログイン情報あり
                    if (await model.CheckLoginSessionAsync())
                    {
                        //ログイン有効
                        if (action != null)
                        {
                            action();
                        }
                        ret = true;
                    }
                    else
                    {
                        //ログイン無効 -> サイレントログイン
                        account = PreferenceUtil.GetAccount();
                        password = PreferenceUtil.GetPassword();

                        status = await LoginAsync(account, password);

                        if (ApplicationEnum.LoginStatus.LoginOK == status)
                        {
                            //ログイン成功
                            if (action != null)
                            {
                                action();
                            }
                            ret = true;
                        }
                        else
                        {
                            //ログイン失敗
                            reShowLogin = true;
                        }
                    }
                }
                else if (!model.IsAccount())
                {
                    //認証情報がない場合
                    await ShowLoginDialogAsync(
                        new Action<bool>(
                        p =>
                        {
                            // The callback gets true only after LoginOK and false after cancel or
                            // EventImpossible. For the registration and forgot-password choices,
                            // or a null dialog result, it is never called, so ret stays false.
                            if (p)
                            {
                                if (action != null)
                                {
                                    action();
                                }
                                ret = true;
                            }
                        }
                    ));
                }
                else
                {
                    //認証情報がある
                    account = PreferenceUtil.GetAccount();
                    password = PreferenceUtil.GetPassword();

                    status = await LoginAsync(account, password);

                    if (ApplicationEnum.LoginStatus.LoginOK == status)
                    {
                        //ログイン成功
                        if (action != null)
                        {
                            action();
                        }
                        ret = true;
                    }
                    else
                    {
                        //ログイン失敗
                        reShowLogin = true;
                    }
                }

                // Reached only after a failed silent login; the dialog is prefilled with the
                // stored credentials that just failed.
                if (reShowLogin)
                {
                    //認証エラーのためログイン画面を再起動
                    await ShowLoginDialogAsync(account, password, (int)status, 
                        new Action<bool>(
                        p =>
                        {
                            if (p)
                            {
                                if (action != null)
                                {
                                    action();
                                }
                                ret = true;
                            }
                            else
                            {
                                //処理中断やログイン失敗（LogoutStatus）
                                ret = false;
                            }
                        }
                    ));
                }
            }
            return ret;
        }

        /// <summary>
        /// 認証を行う
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <returns>ログインステータス</returns>
        protected async Task<ApplicationEnum.LoginStatus> LoginAsync(string account, string password)
        {
            using (AuthenticationModel model = new AuthenticationModel())
            {
                // isFirst is the negation of the stored first-login flag and is handed to
                // UpdateInverterList after a successful login.
                IPreference preference = DependencyService.Get<IPreference>();
                bool isFirst = !preference.GetFirstLogin();
                // CheckLogin runs first; any status other than LoginOK is returned at once, with
                // no progress dialog and no network login.
                ApplicationEnum.LoginStatus status = model.CheckLogin(account, password);

                if (status == ApplicationEnum.LoginStatus.LoginOK)
                {
                    string dialogTitle = ResourceUtil.GetString(Strings.dialog_login_title);
                    string dialogMessage = ResourceUtil.GetString(Strings.dialog_login_statustext);

                    // The progress dialog has a cancel button. A non-null result of false asks the
                    // model to cancel, and the status from model.LoginAsync is still what gets
                    // returned.
                    ShowProgressDialog(dialogTitle, dialogMessage, res =>
                    {
                        if ((res != null) && (!(bool)res))
                        {
                            //処理キャンセル
                            model.CancelLogin();
                        }
                    });
                    status = await model.LoginAsync(account, password);
                    // The progress dialog is closed whatever status the network login returned.
                    CloseDialog(null);
                    if (status == ApplicationEnum.LoginStatus.LoginOK)
                    {
                        // Only a successful login refreshes the inverter list and calls the
                        // OnBackgroundProductInfoUpdate hook, which does nothing unless a subclass
                        // overrides it.
                        ApplicationInformation.GetInstance().UpdateInverterList(true, isFirst);
                        OnBackgroundProductInfoUpdate();
                    }
                }
                return status;
            }
        }

        /// <summary>
        /// ログインダイアログを表示
        /// </summary>
        /// <param name="action">ダイアログクローズ後の処理</param>
        protected async Task ShowLoginDialogAsync(Action<bool> action)
        {
            string account = PreferenceUtil.GetAccount();
            string password = PreferenceUtil.GetPassword();
            // The first display passes guide ID 0, whereas retries pass the failed LoginStatus as
            // the guide ID.
            int guide = 0;
            await ShowLoginDialogAsync(account, password, guide, action);
        }

        /// <summary>
        /// ログインダイアログを表示
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <param name="guideId">ガイド表示ID</param>
        /// <param name="action">ダイアログクローズ後の処理</param>
        protected async Task ShowLoginDialogAsync(string account, string password, int guideId, Action<bool> action)
        {
            Dictionary<string, object> dialogParam = new Dictionary<string, object>()
            {
                { "Account", account },
                { "Password", password },
                { "Guide", guideId }
            };
            // A null or non-dictionary dialog result returns without calling the action.
            Dictionary<string, object> dialogResult = await this.ShowDialogAsync("D0112", dialogParam) as Dictionary<string, object>;
            if (dialogResult == null)
            {
                return;
            }

            // The key "OperationResule" must match the key the D0112 dialog writes; the cast
            // requires an int to be stored there.
            int operationResult = (int)dialogResult["OperationResule"];
            switch (operationResult)
            {
                case LoginDialogResultLogin:
                    string loginAccount = dialogResult["Account"]?.ToString();
                    string loginPassword = dialogResult["Password"]?.ToString();

                    // デバッグモード切替
                    if (DebugModeOnAccount.Equals(loginAccount))
                    {
                        DebugUtil.SetDebugSetting(true);
                        ToastUtil.ShowMessageToast("DebugMode On.");
                        return;
                    }
                    if (DebugModeOffAccount.Equals(loginAccount))
                    {
                        DebugUtil.SetDebugSetting(false);
                        return;
                    }

                    // Credentials typed into the dialog go through the same CheckLogin, progress
                    // and refresh steps as a silent login.
                    ApplicationEnum.LoginStatus status = await LoginAsync(loginAccount, loginPassword);
                    switch (status)
                    {
                        case ApplicationEnum.LoginStatus.LoginOK:
                            if (action != null)
                            {
                                action(true);
                            }
                            break;

                        case ApplicationEnum.LoginStatus.EventImpossible:
                            if (action != null)
                            {
                                action(false);
                            }
                            break;

                        // Every other status reopens the dialog with the typed credentials and the
                        // status as guide. The recursion ends only on LoginOK, EventImpossible,
                        // cancel or another dialog result, and the action is called at most once,
                        // by the innermost call.
                        default:
                            // 上記以外はログインエラーの為、再度ログインダイアログ表示
                            await ShowLoginDialogAsync(loginAccount, loginPassword, (int)status, action);
                            break;
                    }
                    break;

                // キャンセルを選んだ場合
                case LoginDialogResultCancel:
                    if (action != null)
                    {
                        action(false);
                    }
                    break;
                // Registration and forgot password open the browser screen G0601 and end the login
                // without calling the action.
                case LoginDialogResultRegistration:
                    ShowWebBrowser(ApplicationEnum.WebAccessKind.MemberRegist);
                    break;
                case LoginDialogResultForgotPassword:
                    ShowWebBrowser(ApplicationEnum.WebAccessKind.ForgetPassword);
                    break;
            }
        }

        /// <summary>
        /// インバータとの通信を確立する
        /// </summary>
        protected async void ConnectInverter()
        {
            LogUtil.d("FragmentViewModelBase", "ConnectInverter");

            InverterLastSessionData lastSessionData = null;
            // A flash write waiting to reconnect reuses the last session's connection type. The
            // resulting non-null lastSessionData skips the type selection below and adds the saved
            // address later.
            if (ApplicationInformation.GetInstance().GetFlashWriteState() ==
                ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT
                )
            {
                //SREC書き込み時のインバータ再接続
                // 再接続保存データの取得
                lastSessionData = Drivewizard.Application.InverterInformation.GetInstance().GetLastSessionData();
                // 再接続保存データから取得
                ConnectionType = (int)lastSessionData.ConnectType;
            }

            if (lastSessionData == null)
            {
                // A fresh connection turns stub mode off and defaults to BluetoothLE on device 0
                // before the user may choose.
                DebugUtil.SetStubMode(false);

                // 通信方式（通常）
                ConnectionType = (int)InverterEnum.InverterConnectType.BluetoothLE;
                ConnectionDevice = 0;

                // 通信タイプ選択ダイアログ起動
                bool isShowBleDialog = true;
                // iOSではデバッグモード時のみ選択ダイアログを起動する
                if (Device.RuntimePlatform == Device.iOS)
                {
                    isShowBleDialog = DebugUtil.IsDebugMode();
                    if (!isShowBleDialog)
                    {
                        PreferenceUtil.PutInverterConnectTypeSelect((int)InverterEnum.InverterConnectType.BluetoothLE);
                    }
                }
                if(isShowBleDialog)
                {
                    // The D0101 dialog result is cast straight to int and used as the connection
                    // type; an unknown value reaches the default case below.
                    var resultDialog = await this.ShowDialogAsync("D0101", null);
                    this.ConnectionType = (int)resultDialog;
                }
            }
            else
            {
                // 通知エリアに進捗を表示
                this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_reconnect_inverter),
                    string.Empty, null);
                // 3秒待ち
                await Task.Delay(3000);
                CloseDialog(null);
            }

            // 接続先の画面遷移を指定し画面遷移を行う
            Dictionary<string, object> connectParam = new Dictionary<string, object>();
            // Usb, BluetoothLE and WiFi all navigate to G4701 with "ConnectType"; the Bluetooth
            // case only shows an error dialog; any other value calls InverterConnectCancelAction.
            switch (this.ConnectionType)
            {
                case (int)InverterEnum.InverterConnectType.Usb:
                    //インバータへのスタブ無線接続
                    if (DebugUtil.GetStubSetting())
                    {
                        // ON 設定
                        DebugUtil.SetStubMode(true);

                        // MACアドレス テスト用
                        if (ApplicationInformation.GetInstance().GetFlashWriteState() ==
                            ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT
                            )
                        {
                            // インバータへの無線接続＆SREC書き込み時のインバータ再接続
                            // 再接続MACアドレス
                            connectParam.Add("ReConnectAddress", "01:23:45:67:89:10");
                        }
                    }
                    connectParam.Add("ConnectType", this.ConnectionType);
                    this.GoNext("G4701", connectParam);
                    break;
                case (int)InverterEnum.InverterConnectType.Bluetooth:
                    await base.ShowErrorDialogAsync("Bluetooth接続", "工事中！", "OK");
                    break;
                case (int)InverterEnum.InverterConnectType.BluetoothLE:
                    //インバータへのBluetooth無線
                    if (!BluetoothUtil.IsBluetoothEnable())
                    {
                        await BluetoothUtil.SetBluetoothEnable();
                        return;
                    }
                    else
                    {
                        // 位置情報設定確認
                        if (!LocaleUtil.IsLocationSettingEnable())
                        {
                            // 位置情報ダイアログ起動
                            if ((bool)await this.ShowDialogAsync("D0132", null))
                            {
                                await LocaleUtil.SetLocationEnable();
                            }
                            return;
                        }
                        int result = DependencyService.Get<IPermission>().CheckLocationPermission();
                        if (result != PermissionGranted)
                        {
                            // When permission can still be requested, D0131 must return true
                            // before the system request is made; a null or false result, or a
                            // refused request, ends the attempt silently.
                            if (result == PermissionCanAsk)
                            {
                                // 位置情報許可ダイアログ起動
                                var dialogResult = await this.ShowDialogAsync("D0131", null);
                                if ((dialogResult == null) || !(bool)dialogResult)
                                {
                                    return;
                                }
                                result = await DependencyService.Get<IPermission>().AcquireLocationPermission();
                                if (result != PermissionGranted)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // Toastで通知
                                string permissionFunction = ResourceUtil.GetString(Strings.toast_permission_function_locatin_info);
                                ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), permissionFunction));
                                return;
                            }
                        }
                        // A reconnect passes the saved device address so the connection screen can
                        // target the same device.
                        if (lastSessionData != null)
                        {
                            //SREC書き込み時のインバータ再接続
                            // 再接続MACアドレス
                            connectParam.Add("ReConnectAddress", lastSessionData.DeviceAddress);
                        }
                        connectParam.Add("ConnectType", this.ConnectionType);
                        this.GoNext("G4701", connectParam);
                    }
                    break;
                case (int)InverterEnum.InverterConnectType.WiFi:
                    //インバータへのWifi無線（新規）
                    connectParam.Add("ConnectType", this.ConnectionType);
                    this.GoNext("G4701", connectParam);
                    break;

                // Any unrecognised type calls the hook, which does nothing by default.
                default:
                    // 異常な通信タイプの場合、ダイアログを表示させ終了する
                    this.InverterConnectCancelAction();
                    break;
            }
        }

        /// <summary>
        /// インバータの接続状態を取得する
        /// </summary>
        /// <returns>接続状態</returns>
        protected bool IsInverterConnected()
        {
            return ApplicationInformation.GetInstance().IsInverterConnected();
        }

        /// <summary>
        /// 接続機器の種別を取得する
        /// </summary>
        /// <returns>接続機器の種別</returns>
        protected ConnectionDeviceType GetConnectDeviceType()
        {
            // With no connection manager registered, the device type reported is Inverter.
            InverterConnectionManager manager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (manager != null)
            {
                return manager.GetConnectDeviceType();
            }
            return ConnectionDeviceType.Inverter;
        }

        /// <summary>
        /// インバータの接続方式を取得する
        /// </summary>
        /// <returns>接続方式</returns>
        protected InverterConnectType GetInverterConnectType()
        {
            // With no connection manager, the type reported is Default.
            InverterConnectionManager manager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (manager != null)
            {
                return manager.GetConnectType();
            }
            return InverterConnectType.Default;
        }

        /// <summary>
        /// Called when ConnectInverter meets an unknown connection type; subclasses override it to
        /// react.
        /// </summary>
        protected virtual void InverterConnectCancelAction()
        {
        }

        /// <summary>
        /// キーパッドとの通信を確立する
        /// </summary>
        protected async void ConnectKeypad()
        {
            LogUtil.d("FragmentViewModelBase", "ConnectKeypad");

            // USB接続済みか
            if (!UsbUtil.IsConnectUsbDevices(ConnectionDeviceType.Keypad))
            {
                //未接続の場合、ダイアログを表示させ、OKを押した後にホーム画面に戻る
                await this.ShowErrorDialogAsync(Strings.dialog_message_strategy_usb_disconnected);
                if (ApplicationInformation.GetInstance().GetFlashWriteState() ==
                    ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT)
                {
                    // キーパッド復帰後SREC書き込み時のキーパッド用
                    GoBackAppHome();
                }
                return;
            }

            DebugUtil.SetStubMode(false);
            // The keypad path always uses Usb and device 1. connectParam is filled here, so a
            // later overwrite of ConnectionType from the session data does not change the
            // "ConnectType" value sent.
            this.ConnectionType = (int)InverterEnum.InverterConnectType.Usb;
            this.ConnectionDevice = 1;

            Dictionary<string, object> connectParam = new Dictionary<string, object>();
            connectParam.Add("ConnectDeviceType", this.ConnectionDevice);
            connectParam.Add("ConnectType", this.ConnectionType);

            // Stub接続判定
            if (DebugUtil.GetStubSetting())
            {
                // ON 設定
                DebugUtil.SetStubMode(true);
            }

            // 接続先の画面遷移を指定し画面遷移を行う
            InverterLastSessionData lastSessionData = null;
            // Here the session data only triggers the 3000 ms reconnect progress below; no
            // reconnect address is added for the keypad.
            if (ApplicationInformation.GetInstance().GetFlashWriteState() ==
                ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT
                )
            {
                //SREC書き込み時のインバータ再接続
                // 再接続保存データの取得
                lastSessionData = Drivewizard.Application.InverterInformation.GetInstance().GetLastSessionData();
                // 再接続保存データから取得
                ConnectionType = (int)lastSessionData.ConnectType;
            }
            if (lastSessionData != null)
            {
                // 通知エリアに進捗を表示
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_reconnect_keypad),
                    string.Empty, null);
                // 3秒待ち
                await Task.Delay(3000);
                CloseDialog(null);
            }
            this.GoNext("G4701", connectParam);
        }

        /// <summary>
        /// HOME画面へ遷移する
        /// </summary>
        protected void GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse response = ApplicationEnum.GoBackAppHomeResponse.None)
        {
            // Targets fragment G0401; the response value tells that screen what to do on arrival,
            // such as starting an import.
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "FragmentId", "G0401" },
                { "Response", response }
            };
            this.SendNotify("BackToTargetFragment", data);
        }

        /// <summary>
        /// ホーム画面へ遷移する
        /// </summary>
        protected void GoBackHome(ApplicationEnum.GoBackHomeResponse response = ApplicationEnum.GoBackHomeResponse.Normal)
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "Response", response }
            };
            // Sends a "HomeBack" message carrying the response value, which defaults to Normal.
            this.SendNotify("HomeBack", data);
        }

        /// <summary>
        /// ブラウザ画面へ遷移する
        /// </summary>
        protected void ShowWebBrowser(ApplicationEnum.WebAccessKind kind)
        {
            // The WebAccessKind passed under "Kind" selects which page the browser screen opens.
            this.GoNext("G0601", new Dictionary<string, object>()
                {
                    { "Kind", kind }
                });
        }

        /// <summary>
        /// 情報ダイアログを表示
        /// </summary>
        /// <param name="messageId">メッセージ文字列ID</param>
        protected async Task ShowInformationDialogAsync(string messageId)
        {
            string title = ResourceUtil.GetString(Strings.dialog_title_infomation);
            // messageId is resolved through ResourceUtil, so callers pass a resource key rather
            // than display text.
            string message = ResourceUtil.GetString(messageId);
            string ok = ResourceUtil.GetString(Strings.dialog_button_ok);

            await base.ShowInformationDialogAsync(title, message, ok);
        }

        /// <summary>
        /// エラーダイアログを表示
        /// </summary>
        /// <param name="messageId">メッセージ文字列ID</param>
        protected async Task ShowErrorDialogAsync(string messageId)
        {
            string title = ResourceUtil.GetString(Strings.dialog_error);
            string message = ResourceUtil.GetString(messageId);
            string ok = ResourceUtil.GetString(Strings.dialog_button_ok);

            await base.ShowErrorDialogAsync(title, message, ok);
        }

        /// <summary>
        /// エラーダイアログを表示
        /// </summary>
        /// <param name="message">メッセージ</param>
        protected async Task ShowErrorMessageDialogAsync(string message)
        {
            // Unlike ShowErrorDialogAsync, the message is used as given, with no resource lookup.
            string title = ResourceUtil.GetString(Strings.dialog_error);
            string ok = ResourceUtil.GetString(Strings.dialog_button_ok);

            await base.ShowErrorDialogAsync(title, message, ok);
        }

        /// <summary>
        /// Before each navigation, the G3602 search bar and the G4602 filter bar are asked to
        /// close, except when the current fragment is that very screen.
        /// </summary>
        public override void GoNext(string fragmentId, object param = null)
        {
            // ファームウェア変更履歴画面以外
            if (FragmentId != "G3602")
            {
                // ファームウェア変更履歴画面の検索バーが表示中かチェック
                CloseSearchBar("G3602");
            }

            // 設定値一覧以外
            if (FragmentId != "G4602")
            {
                // 設定値一覧画面の絞込バーが表示中かチェック
                CloseFilterBar("G4602");
            }

            base.GoNext(fragmentId, param);
        }

        /// <summary>
        /// 確認ダイアログを表示
        /// </summary>
        /// <param name="messageId">メッセージ文字列ID</param>
        /// <returns>OKの場合はtrue</returns>
        protected async Task<bool> ShowConfirmDialogAsync(string messageId)
        {
            string title = ResourceUtil.GetString(Strings.dialog_confirm);
            string message = ResourceUtil.GetString(messageId);
            string ok = ResourceUtil.GetString(Strings.dialog_button_ok);
            string cancel = ResourceUtil.GetString(Strings.dialog_button_cancel);

            // The result is true when OK is chosen; callers such as TappedNotification use it to
            // decide whether to return home.
            return await base.ShowConfirmDialogAsync(title, message, ok, cancel);
        }

        /// <summary>
        /// インバータとの切断ダイアログを表示
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="detail">（あれば）ダイアログの詳細</param>
        /// <param name="strategy">（あれば）ダイアログの対処法</param>
        protected async Task ShowDisconnectInverterDialogAsync(string message, string detail, string strategy)
        {
            // The message is built as message, then newline and detail, then a blank line, the
            // strategy heading, a newline and the strategy; blank or whitespace-only parts are
            // skipped. For example, ("A", "B", " ") gives "A\nB".
            String title = ResourceUtil.GetString(Strings.dialog_error);
            string ok = ResourceUtil.GetString(Strings.dialog_button_ok);
            StringBuilder buf = new StringBuilder();
            buf.Append(message);
            if (!string.IsNullOrWhiteSpace(detail))
            {
                buf.Append("\n");
                buf.Append(detail);
            }
            if (!string.IsNullOrWhiteSpace(strategy))
            {
                buf.Append("\n\n");
                buf.Append(ResourceUtil.GetString(Strings.dialog_message_strategy));
                buf.Append("\n");
                buf.Append(strategy);
            }
            string dialogMessage = buf.ToString();

            await base.ShowErrorDialogAsync(title, dialogMessage, ok);
        }

        /// <summary>
        /// 処理中ダイアログを表示(キャンセルあり)
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="message">本文</param>
        /// <param name="completedAction">結果通知</param>
        protected void ShowProgressDialog(string title, string message, Action<object> completedAction)
        {
            // Both progress variants use dialog D0401 and differ only in "Cancel". completedAction
            // receives the dialog result, which LoginAsync reads as a bool for cancellation.
            Dictionary<string, object> dialogParam = new Dictionary<string, object>
            {
                { "Title", title },
                { "Message", message },
                { "Cancel", true }
            };
            base.ShowProgressDialog("D0401", dialogParam, completedAction);
        }

        /// <summary>
        /// 処理中ダイアログを表示(キャンセルなし)
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="message">本文</param>
        /// <param name="completedAction">結果通知</param>
        protected void ShowProgressDialogNoneCancel(string title, string message = "", Action<object> completedAction = null)
        {
            Dictionary<string, object> dialogParam = new Dictionary<string, object>
            {
                { "Title", title },
                { "Message", message },
                { "Cancel", false }
            };
            base.ShowProgressDialog("D0401", dialogParam, completedAction);
        }

        /// <summary>
        /// 検索バーの表示
        /// </summary>
        protected void ChangeSearchBar(InverterItem interterItem)
        {
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "InverterItem", interterItem }
            };
            // The inverter item is passed under "InverterItem" so the receiver can show a search
            // bar for it.
            this.SendNotify("SearchBarShow", data);
        }

        /// <summary>
        /// 検索バーを閉じる
        /// </summary>
        protected void CloseSearchBar(string fragmentId)
        {
            // 引数のフラグメントIDの画面が表示中かチェック
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "FragmentId", fragmentId }
            };
            this.SendNotify("SearchBarClose", data);
        }

        /// <summary>
        /// 絞込バーの表示
        /// </summary>
        protected void ChangeFilterBar(ApplicationEnum.FilterType monitorType, string title, bool isEnabledAlarmArea = true)
        {
            // Shortcut that starts with the Init sort state and no parameter data.
            this.ChangeFilterBar(monitorType, ApplicationEnum.ItemSort.Init, null, title, isEnabledAlarmArea);
        }
        /// <summary>
        /// 絞込バーの表示(パラメーターリストに遷移時のみ使用)
        /// </summary>
        protected void ChangeFilterBar(ApplicationEnum.FilterType monitorType, ApplicationEnum.ItemSort sortState, object data, string title, bool isEnabledAlarmArea = true)
        {
            // Each key in this message is read by whatever handles "FilterBarShow"; data is stored
            // as given and may be null.
            Dictionary<string, object> message = new Dictionary<string, object>();
            message.Add("MonitorType", monitorType);
            message.Add("SortState", sortState);
            message.Add("ParameterData", data);
            message.Add("HeaderTitle", title);
            message.Add("IsEnabledAlarmArea", isEnabledAlarmArea);

            this.SendNotify("FilterBarShow", message);
        }

        /// <summary>
        /// 絞込バーを閉じる
        /// </summary>
        protected void CloseFilterBar(string fragmentId)
        {
            // 引数のフラグメントIDの画面が表示中かチェック
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "FragmentId", fragmentId }
            };
            this.SendNotify("FilterBarClose", data);
        }

        /// <summary>
        /// バー表示変更
        /// </summary>
        protected void ChangeFavoriteFilterBar(FavoriteFilterBarStyle style)
        {
            // バー表示変更
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "HeaderStyle", style }
                ,{ "ContextMenuStyle", this.ContextMenuStyle }
            };
            this.SendNotify("HeaderChange", data);
        }
        /// <summary>
        /// バー非表示にする
        /// </summary>
        protected void CloseFavoriteFilterBar()
        {
            // バー表示変更
            this.SendNotify("HeaderClose", null);
        }

        /// <summary>
        /// インバータ機能保存・復元画面のヘッダーのスタイルを変更する
        /// </summary>
        protected void ChangeBackupFilterBar()
        {
            // バー表示変更
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "HeaderStyle", new BackupFilterBarStyle() }
                ,{ "ContextMenuStyle", this.ContextMenuStyle }
            };
            this.SendNotify("HeaderChange", data);
        }

        /// <summary>
        /// 置換画面のヘッダーのスタイルを変更する
        /// </summary>
        protected void ChangeReplaceFilterBar()
        {
            // バー表示変更
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "HeaderStyle", new ReplaceFilterBarStyle() }
                ,{ "ContextMenuStyle", this.ContextMenuStyle }
            };
            this.SendNotify("HeaderChange", data);
        }

        /// <summary>
        /// コンテキストメニューの表示
        /// </summary>
        protected virtual void ShowContextMenu()
        {
            this.SendNotify("ContextMenuShow", null);
        }

        /// <summary>
        /// ヘルプ画面の表示
        /// </summary>
        protected void ShowHelp()
        {
            // Kind 0 is the value the parameterless overload sends.
            this.ShowHelp(0);
        }

        /// <summary>
        /// ヘルプ画面に対応した通知を送る
        /// </summary>
        /// <param name="kind">ヘルプ種別</param>
        protected void ShowHelp(int kind)
        {
            this.SendNotify("HelpShow", kind);
        }

        /// <summary>
        /// ヘルプ画面に対応した通知を送る
        /// </summary>
        /// <param name="helpFileName">ヘルプファイル名</param>
        protected void ShowHelp(string helpFileName)
        {
            this.SendNotify("HelpFileShow", helpFileName);
        }

        /// <summary>
        /// 機能メニュー展開パネルの終了
        /// </summary>
        protected void CloseOperationPanel()
        {
            this.SendNotify("ExpandPanelClose", null);
        }

        /// <summary>
        /// 機能メニュー展開パネルの表示なしにする
        /// </summary>
        protected void HideOperationPanel()
        {
            this.SendNotify("OperationPanelHide", null);
        }

        /// <summary>
        /// 機能メニュー展開パネルの表示する
        /// </summary>
        protected void RedisplayOperationPanel()
        {
            this.SendNotify("OperationPanelRedisplay", null);
        }

        /// <summary>
        /// 画面が再開する
        /// </summary>
        public override void OnResume()
        {
            // Started without awaiting, so the import checks below do not wait for the native
            // error dialog.
            this.ShowNativeError();

            // 取込可能状態の場合
            if (ApplicationInformation.GetInstance().IsImportPossible())
            {
                // ダウンロードのみを他のアプリで行ったなど、
                // 何かしらの原因でコールドスタートしても、Intentから取り込める状態であれば
                // 自動でホーム画面の「取込機能」を実行させる
                bool isBackupTmpFile = FileControlUtil.IsBackupTmpFile() || FileControlUtil.IsWatingDwbkpIntent();
                // A waiting document intent counts only when no import is already running; an
                // existing document temp file counts regardless.
                bool isDocumentTmpFile = FileControlUtil.IsDocTmpFile() || (FileControlUtil.IsWatingDwdocIntent() && !ApplicationInformation.GetInstance().IsRunningImportData());
                bool isSetupTmpFile = FileControlUtil.IsSetupTmpFile() || FileControlUtil.IsWatingDwswIntent();
                bool isDwfwTmpFile = FileControlUtil.IsDwfwTmpFile() || FileControlUtil.IsWatingDwfwIntent();
                if (isBackupTmpFile)
                {
                    // 機能保存・復元ファイルがある場合
                    this.GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.BackupImport);
                }
                else if (isDocumentTmpFile)
                {
                    // ドキュメントファイルがある場合
                    this.GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.DocImport);
                }
                else if (isSetupTmpFile)
                {
                    // ストラテジーファイルがある場合
                    this.GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.SetupImport);

                }
                else if (isDwfwTmpFile)
                {
                    // S3ファイルがある場合
                    this.GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.SrecFlashWrite);
                }
            }
        }

        /// <summary>
        /// 画面が停止する
        /// </summary>
        public override void OnSleep()
        {

        }

        /// <summary>
        /// ActionSheetの表示
        /// </summary>
        /// <param name="title">タイトル文言</param>
        /// <param name="cancel">キャンセル文言</param>
        /// <param name="sheets">選択対象リスト</param>
        /// <returns>選択文言（Androidで表示中に再度呼ばれた場合は空文字を返却する）</returns>
        public async Task<string> ShowSelectActionSheetAsync(string title, string cancel, string[] sheets)
        {
            // 連続で呼ばれた場合にダイアログが再表示されないようにする
            if (Device.RuntimePlatform == Device.Android && IsShowActionSheet)
            {
                return string.Empty;
            }

            IsShowActionSheet = true;

            string result = await base.ShowSelectDialogAsync(title, cancel, sheets);
            // The flag is cleared only after the dialog returns, so an exception from the dialog
            // would leave later Android calls returning empty.
            IsShowActionSheet = false;
            return result;
        }

        /// <summary>
        /// S3書き込みエラーチェック
        /// </summary>
        /// <returns>終了</returns>
        public async Task ShowFlashWriteError()
        {
            // The stored flash-write mode flag is taken to mean that the previous firmware write
            // did not complete, so the error is reported here.
            if (PreferenceUtil.GetFlashWriteMode())
            {
                // メインスレッドで行う処理の完了を通知する
                CountdownEvent countDownEvent = new CountdownEvent(1);
                // メインスレッドで行う処理
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialogAsync(Strings.dialog_error_previous_firmware_written_failed);
                    // 完了を通知
                    countDownEvent.Signal();
                });
                // 処理を待つ
                await Task.Run(() =>
                {
                    // 完了を待つ
                    countDownEvent.Wait();
                    // The stored flag is cleared only after the user dismissed the error, so it is
                    // shown once per failed write.
                    PreferenceUtil.PutFlashWriteMode(false);
                });
            }
            // The state returns to IDLE whether or not an error was shown.
            ApplicationInformation.GetInstance().SetFlashWriteState(ApplicationEnum.FlashWriteStatus.IDLE);
        }

        /// <summary>
        /// Native層エラーチェック
        /// </summary>
        /// <returns>終了</returns>
        public async Task ShowNativeError()
        {
            string errorMsgId = ApplicationInformation.GetInstance().GetNativeErrorMsgId();
            if (!string.IsNullOrWhiteSpace(errorMsgId))
            {
                // メインスレッドで行う処理の完了を通知する
                CountdownEvent countDownEvent = new CountdownEvent(1);
                // メインスレッドで行う処理
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.ShowErrorDialogAsync(errorMsgId);
                    // 完了を通知
                    countDownEvent.Signal();
                });
                // 処理を待つ
                await Task.Run(() =>
                {
                    // 完了を待つ
                    countDownEvent.Wait();
                });
            }
            // The message ID is cleared afterwards, so a given native error is shown at most once.
            ApplicationInformation.GetInstance().SetNativeErrorMsgId(string.Empty);
        }


        /// <summary>
        /// 製品情報のバックグラウンド更新を行う。
        /// オーバーライドしたクラスで更新処理を行う。
        /// </summary>
        public virtual void OnBackgroundProductInfoUpdate()
        {
        }
    }
}
