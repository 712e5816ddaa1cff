/*
 * Stores the app's settings as key/value pairs in one private Android SharedPreferences file and
 * exposes them through IPreference. The assembly attribute registers the class with the
 * Xamarin.Forms DependencyService. Every instance reads through the static context given to
 * setContext, so that call must come before any getter or setter, including GetVersionCode.
 * Getters return a fixed default for each key that was never written, and each Put or Set method
 * opens its own editor and commits one key at once. A few methods touch more than one key:
 * clearing the ticket also clears the service URL, a version-code mismatch in GetAgreeState clears
 * the ticket, and the trace targets are stored as a single Gson JSON string.
 */
using System.Collections.Generic;
using Android.Content;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using GoogleGson;
using Java.Lang;
using Java.Util;
using LogUtil = DriveWizard.Utils.LogUtil;


[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.PreferenceUtil))]
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// Preferenceアクセスクラス
    /// </summary>
    public class PreferenceUtil : IPreference
    {
        /// <summary>
        /// ログ出力用のタグ名
        /// </summary>
        private const string LogTag = "PreferenceUtil(Android)";

        /// <summary>
        /// Preference名
        /// </summary>
        private const string Name = "sigma_touch_preference";

        /// <summary>
        /// trace用Preference名
        /// </summary>
        private const string NameTrace = "preference_trace";

        /// <summary>
        /// 同意バージョンに対応するPreferenceキー
        /// </summary>
        private const string KeyAgreeVersion = "AgreeVersion";

        /// <summary>
        /// サービスから取得したチケットに対応するPreferenceキー
        /// </summary>
        private const string KeyTicket = "Ticket";

        /// <summary>
        /// サービスのURLに対応するPreferenceキー
        /// </summary>
        private const string KeyServiceUrl = "ServiceUrl";

        /// <summary>
        /// 自動ログアウトに対応するPreferenceキー
        /// </summary>
        private const string KeyAutoLogout = "AutoLogout";

        /// <summary>
        /// アカウント情報の有り無しに対応するPreferenceキー
        /// </summary>
        private const string KeySaveAccount = "SaveAccount";

        /// <summary>
        /// アカウントに対応するPreferenceキー
        /// </summary>
        private const string KeyAccount = "LoginAccount";

        /// <summary>
        /// パスワードに対応するPreferenceキー
        /// </summary>
        private const string KeyPassword = "MemberPass";

        /// <summary>
        /// 初回起動したか
        /// </summary>
        private const string KeyFirstLogin = "FirstLogin";

        /// <summary>
        /// ディスクビュー更新の通知
        /// </summary>
        private const string KeyUpdateNotifyHome = "UpdateNotifyHome";

        /// <summary>
        /// 通知
        /// </summary>
        private const string KeyUpdateNotify = "UpdateNotify";

        /// <summary>
        /// Int key read by GetAccessPoint, which returns 0 when nothing was ever stored under it.
        /// </summary>
        private const string KeyAccessPoint = "AccessPoint";

        /// <summary>
        /// ホームの順序
        /// </summary>
        private const string HomeIconOrder = "HomeIconOrder";

        /// <summary>
        /// インバータのIPアドレス(Wi-Fi通信)
        /// </summary>
        private const string InverterIpAddress = "InverterIPAddress";

        /// <summary>
        /// 管理アドミンOPEN状態先
        /// </summary>
        private const string ActiveParamKey = "ActiveParamKey";

        /// <summary>
        /// Debug switch keys; their getters pick their own defaults: the stub service and test URL
        /// switches read false when unset, while the dummy web key and the Bluetooth ID switch read
        /// true.
        /// </summary>
        private const string DebugStubServiceKey = "DebugStubServiceKey";

        private const string DebugDummyWebKey = "DebugDummyWebKey";

        /// <summary>
        /// GetDebugDisableCheckBluetoothId reports true while this key is absent.
        /// </summary>
        private const string DebugDisableCheckBluetoothId = "DebugDisableCheckBluetoothIdKey";

        /// <summary>
        /// GetDebugCheckInverterId reads true while this key is absent.
        /// </summary>
        private const string DebugCheckInverterId = "DebugCheckInverterId";

        private const string DebugModeKey = "DebugModeKey";

        /// <summary>
        /// GetDebugTestUrlKey reads false while this key is absent.
        /// </summary>
        private const string DebugTestUrlKey = "DebugTestUrlKey";

        /// <summary>
        /// Int key whose getter falls back to 1 when unset.
        /// </summary>
        private const string BackUpInternalKey = "backUpInternalKey";

        /// <summary>
        /// Bool key written by SetFistDbRegistration and read by GetFistDbRegistration; it reads
        /// false until first written.
        /// </summary>
        private const string FirstDbRegistration = "FirstDbRegistration";

        /// <summary>
        /// コミュニティへの入退室機能の状態
        /// </summary>
        private const string CommunityEnterFunction = "CommunityEnterFunction";

        /// <summary>
        /// パラメータ設定選択入退室機能情報
        /// </summary>
        private const string ParameterSettingEnterFunction = "ParameterSettingEnterFunction";

        /// <summary>
        /// 設定済みのパーミッションの項目
        /// </summary>
        private const string KeyAskPermissionCamera = "AskPermissionCamera";

        /// <summary>
        /// Like the camera flag, each of these reads false until its Put method stores true.
        /// </summary>
        private const string KeyAskPermissionRecordAudio = "AskRecordAudio";
        private const string KeyAskPermissionAccessCoarseLocation = "AskAccessCoarseLocation";

        /// <summary>
        /// Storage counterpart of the permission flags above, also false until
        /// PutAskPermissionStorage(true).
        /// </summary>
        private const string KeyAskPermissionStorage = "KeyAskPermissionStorage";

        /// <summary>
        /// チュートリアルバージョン
        /// </summary>
        private const string KeyTutorialViewVersion = "TUTORIAL_VIEW_VERSION";

        /// <summary>
        /// トラブルシューティングベースURL
        /// </summary>
        private const string KeyTroubleshootBaseUrl = "TROUBLESHOOT_BASE_URL";

        /// <summary>
        /// 書き込みモード
        /// </summary>
        private const string KeyFlashWriteMode = "FLASH_WRITE_MODE";

        /// <summary>
        /// trace表示調整
        /// </summary>
        private const string KeyTraceGraphAdjust = "KEY_TRACE_GRAPH_ADJUST";

        /// <summary>
        /// traceサンプリング間隔
        /// </summary>
        private const string KeyTraceInterval = "KEY_TRACE_INTERVAL";

        /// <summary>
        /// trace表示対象パラメータ
        /// </summary>
        private const string KeyTraceTargets = "KEY_TRACE_TARGETS";

        /// <summary>
        /// インバータ一覧の通知
        /// </summary>
        private const string KeyUpdateInverterList = "KEY_UPDATE_INVERTER_LIST";

        /// <summary>
        /// ローカルデータベースバージョン
        /// </summary>
        private const string DatabaseVersion = "DATABASE_VERSION";

        /// <summary>
        /// 運転周波数設定　端末Serial番号
        /// </summary>
        private const string FreqRunOperationSerial = "FREQ_RUN_OPERATION_SERIAL";

        /// <summary>
        /// 運転周波数設定　周波数
        /// </summary>
        private const string FreqOperation = "FREQ_OPERATION";

        /// <summary>
        /// 運転周波数設定　運転
        /// </summary>
        private const string RunOperation = "RUN_OPERATION";

        /// <summary>
        /// Bool key read by GetAdminMode, false when unset.
        /// </summary>
        private const string AdminModeKey = "AdminModeKey";

        /// <summary>
        /// Reads true when unset, so automatic product-information updates are on until
        /// PutAutoUpdateProductInformation(false) is called.
        /// </summary>
        private const string AutoUpdateProductInformationKey = "AutoUpdateProductInformationKey";

        /// <summary>
        /// Bool key read by GetDisplayNewIcon, false when unset.
        /// </summary>
        private const string DisplayNewIconKey = "DisplayNewIconKey";

        /// <summary>
        /// Int key whose getter falls back to 2 when unset.
        /// </summary>
        private const string InverterConnectTypeSelectKey = "InverterConnectTypeSelectKey";

        /// <summary>
        /// Context
        /// </summary>
        private static Context mContext = null;

        /// <summary>
        /// PreferenceでアクセスするContextをセット
        /// </summary>
        /// <param name="context">Context</param>
        public static void setContext(Context context)
        {
            // The field is static, so every instance, including the one DependencyService creates,
            // uses the last context set here.
            mContext = context;
        }

        /// <summary>
        /// SharedPreferencesを取得
        /// </summary>
        /// <returns></returns>
        private static ISharedPreferences GetSharedPreferences()
        {
            ISharedPreferences preferences = null;
            // Returns null while no context is set; every caller dereferences the result directly,
            // so any access before setContext throws NullReferenceException.
            if (null != mContext)
            {
                // Private mode keeps the file to this app; Android hands back the same cached
                // instance for the same name, so calling this on every access does not reopen the
                // file.
                preferences = mContext.GetSharedPreferences(Name, FileCreationMode.Private);
            }
            return preferences;
        }

        /// <summary>
        /// 自動ログアウトのキーを持っていますか？
        /// </summary>
        /// <returns></returns>
        public bool ContainsAutoLogout()
        {
            // Lets callers tell a stored value apart from the true default that GetAutoLogout
            // reports for a missing key.
            return GetSharedPreferences().Contains(KeyAutoLogout);
        }

        /// <summary>
        /// 自動ログアウト
        /// </summary>
        public void DoAutoLogout()
        {
            // A missing key counts as on, because GetAutoLogout defaults to true.
            bool isAutoLogout = GetAutoLogout();
            
            if (isAutoLogout)
            {
                //自動ログアウトがオンの場合はチケットを削除
                PutTicket(null);
            }
        }

        /// <summary>
        /// アクセスポイントセキュリティポリシー許可状態
        /// </summary>
        /// <returns></returns>
        public int GetAccessPoint()
        {
            int onoff = GetSharedPreferences().GetInt(KeyAccessPoint, 0);
            return onoff;
        }

        /// <summary>
        /// アカウントを取得
        /// </summary>
        /// <returns>アカウント</returns>
        public string GetAccount()
        {
            // null when never saved; after PutAccount with SaveAccount off it is an empty string
            // instead.
            string account = GetSharedPreferences().GetString(KeyAccount, null);
            return account;
        }

        public string GetActiveParamKey()
        {
            // null until PutActiveParamKey stores a value.
            string strActiveParamKey = GetSharedPreferences().GetString(ActiveParamKey, null);
            return strActiveParamKey;
        }

        /// <summary>
        /// アプリケーションの同意状態を取得
        /// </summary>
        /// <returns>アプリケーションが同意されたか</returns>
        public bool GetAgreeState()
        {
            bool isAgree = false;

            // Agreement is tied to the installed version code, so an update that changes the code
            // makes this return false until PutAgreeState(true) runs again.
            int versionCode = GetVersionCode();
            // -1 means no agreement was ever stored; for example, version code 12 against a stored
            // 11 or -1 gives false, while a stored 12 gives true.
            int agreeVersion = GetSharedPreferences().GetInt(KeyAgreeVersion, -1);

            LogUtil.d(LogTag, "GetAgreeState() version:" + versionCode + " agreeVersion:" + agreeVersion);

            if (versionCode == agreeVersion)
            {
                isAgree = true;
            }
            else
            {
                // A mismatch also calls PutTicket(null), which removes both the ticket and the
                // service URL, so the user must log in again after agreeing.
                isAgree = false;
                //同意バージョンが異なる場合はチケットを破棄(念のため)
                PutTicket(null);
            }

            return isAgree;
        }

        public bool GetAskPermissionAccessCoarseLocation()
        {
            bool flg = GetSharedPreferences().GetBoolean(KeyAskPermissionAccessCoarseLocation, false);
            return flg;
        }

        /// <summary>
        /// Reads false until PutAskPermissionCamera(true) has been called.
        /// </summary>
        public bool GetAskPermissionCamera()
        {
            bool flg = GetSharedPreferences().GetBoolean(KeyAskPermissionCamera, false);
            return flg;
        }

        public bool GetAskPermissionRecordAudio()
        {
            bool flg = GetSharedPreferences().GetBoolean(KeyAskPermissionRecordAudio, false);
            return flg;
        }

        public bool GetAskPermissionStorage()
        {
            bool flg = GetSharedPreferences().GetBoolean(KeyAskPermissionStorage, false);
            return flg;
        }

        /// <summary>
        /// 自動ログアウトを取得
        /// </summary>
        /// <returns>true:自動ログアウトする false:自動ログアウトしない</returns>
        public bool GetAutoLogout()
        {
            // Defaults to true, so on a fresh install DoAutoLogout clears the ticket.
            bool isAutoLogout = GetSharedPreferences().GetBoolean(KeyAutoLogout, true);
            return isAutoLogout;
        }

        public int GetBackUpInternalKey()
        {
            // Returns 1 when PutBackUpInternalKey was never called.
            int nkey = GetSharedPreferences().GetInt(BackUpInternalKey, 1);
            return nkey;
        }


        /// <summary>
        /// コミュニティへの入退室機能の状態を取得
        /// </summary>
        /// <returns></returns>
        public bool GetCommunityEnterFunctionState()
        {
            // false until SetCommunityEnterFunctionState(true) is stored.
            bool result = GetSharedPreferences().GetBoolean(CommunityEnterFunction, false);

            return result;
        }

        public bool GetParameterSettingEnterFunctionState()
        {
            // Unlike the community flag, this one defaults to true.
            bool result = GetSharedPreferences().GetBoolean(ParameterSettingEnterFunction, true);

            return result;
        }


        public bool GetDebugDisableCheckBluetoothId()
        {
            // true when the key is absent, as set out for the debug keys above.
            bool isDisableCheckBluetoothId = GetSharedPreferences().GetBoolean(DebugDisableCheckBluetoothId, true);
            return isDisableCheckBluetoothId;
        }

        public bool GetDebugDummyWebKey()
        {
            bool isDebugDummyWebKey = GetSharedPreferences().GetBoolean(DebugDummyWebKey, true);
            return isDebugDummyWebKey;
        }

        public bool GetDebugModeKey()
        {
            // false until PutDebugModeKey(true) is stored.
            bool isDebugModeKey = GetSharedPreferences().GetBoolean(DebugModeKey, false);
            return isDebugModeKey;
        }

        public bool GetDebugStubServiceKey()
        {
            bool isDebugStubServiceKey = GetSharedPreferences().GetBoolean(DebugStubServiceKey, false);
            return isDebugStubServiceKey;
        }

        public bool GetDebugTestUrlKey()
        {
            bool isTestUrlKey = GetSharedPreferences().GetBoolean(DebugTestUrlKey, false);
            return isTestUrlKey;
        }

        /// <summary>
        /// 　初回ログイン情報取得
        /// </summary>
        public bool GetFirstLogin()
        {
            // Set to true by PutTicket whenever a non-empty ticket is stored; reads false before
            // any such call.
            bool isLogin = GetSharedPreferences().GetBoolean(KeyFirstLogin, false);
            return isLogin;
        }

        public bool GetFistDbRegistration()
        {
            bool status = GetSharedPreferences().GetBoolean(FirstDbRegistration, false);
            return status;
        }

        public bool GetFlashWriteMode()
        {
            bool mode = GetSharedPreferences().GetBoolean(KeyFlashWriteMode, false);
            return mode;
        }

        /// <summary>
        /// ホームのアイコンの順序を取得
        /// </summary>
        public string GetHomeIconOrderStr()
        {
            // Raw string exactly as PutHomeIconOrderStr stored it; this class does not parse it
            // and returns null when unset.
            string homeIconOrderStr = GetSharedPreferences().GetString(HomeIconOrder, null);
            return homeIconOrderStr;
        }

        public string GetInverterIPAddress()
        {
            // null until PutInverterIPAddress stores an address.
            string ipAddress = GetSharedPreferences().GetString(InverterIpAddress, null);
            return ipAddress;
        }

        /// <summary>
        /// パスワードを取得
        /// </summary>
        /// <returns>パスワード</returns>
        public string GetPassword()
        {
            // Returns the string exactly as PutAccount stored it: empty when SaveAccount was off
            // at that time, null if never written.
            string password = GetSharedPreferences().GetString(KeyPassword, null);
            return password;
        }

        /// <summary>
        /// アカウント情報の有り無し
        /// </summary>
        /// <returns></returns>
        public bool GetSaveAccount()
        {
            // Defaults to true, so PutAccount keeps the credentials unless PutSaveAccount(false)
            // was called beforehand.
            bool isSaveAccount = GetSharedPreferences().GetBoolean(KeySaveAccount, true);
            return isSaveAccount;
        }

        /// <summary>
        /// ServiceURLを取得
        /// </summary>
        public string GetServiceUrl()
        {
            // null when never stored, and again after PutTicket(null) removes it.
            string serviceUrl = GetSharedPreferences().GetString(KeyServiceUrl, null);
            return serviceUrl;
        }

        /// <summary>
        /// チケットを取得
        /// </summary>
        /// <returns>チケット</returns>
        public string GetTicket()
        {
            // null when no ticket is stored; PutTicket(null), a version mismatch in GetAgreeState,
            // and DoAutoLogout with auto logout on all lead here.
            string ticket = GetSharedPreferences().GetString(KeyTicket, null);
            return ticket;
        }

        public bool GetTraceGraphAdjustMode()
        {
            // Reads true when unset.
            bool mode = GetSharedPreferences().GetBoolean(KeyTraceGraphAdjust, true);
            return mode;
        }

        public int GetTraceInterval()
        {
            // Reads -1 when unset, so callers can tell that no interval was ever chosen.
            int interval = GetSharedPreferences().GetInt(KeyTraceInterval, -1);
            return interval;
        }

        /// <summary>
        /// チュートリアルバージョンを取得
        /// </summary>
        /// <returns></returns>
        public bool GetTutorialViewAlready()
        {
            bool isViewed = false;

            // Same version-code comparison as GetAgreeState, but a mismatch only returns false and
            // leaves the ticket alone.
            int versionCode = GetVersionCode();
            // For example, version code 12 with a stored 12 returns true; after an update to 13 it
            // returns false until PutTutorialViewAlready stores 13.
            int viewVersion = GetSharedPreferences().GetInt(KeyTutorialViewVersion, -1);

            LogUtil.d(LogTag, "GetTutorialViewAlready() versionCode:" + versionCode + " viewVersion:" + viewVersion);

            if (versionCode == viewVersion)
            {
                //現バージョンと同じなら起動しない
                isViewed = true;
            }
            else
            {
                isViewed = false;
            }

            return isViewed;
        }

        public bool GetUpdateNotify()
        {
            bool onoff = GetSharedPreferences().GetBoolean(KeyUpdateNotify, false);
            return onoff;
        }

        /// <summary>
        /// ディスク更新した時に表示する「ディスク表示情報更新完了」のマーク
        /// </summary>
        /// <returns></returns>
        public bool GetUpdateNotifyHome()
        {
            // Read-once flag: the stored value is returned and then reset to false, so a second
            // call returns false until SetUpdateNotifyHome(true) runs again.
            bool onoff = GetSharedPreferences().GetBoolean(KeyUpdateNotifyHome, false);
            //表示を終わらせる場合は、falseを入れる。
            SetUpdateNotifyHome(false);
            return onoff;
        }

        /// <summary>
        /// バージョンコードを取得
        /// </summary>
        /// <returns>バージョンコード</returns>
        public int GetVersionCode()
        {
            // Uses mContext directly rather than GetSharedPreferences, so it also needs setContext
            // first; flags 0 asks the package manager for no extra package data.
            Context context = mContext;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }

        public string GetVersionName()
        {
            Context context = mContext;
            // Returns the display version string; the integer from GetVersionCode is the one used
            // by the agreement and tutorial checks.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// PCツール通信会話チェック
        /// </summary>
        /// <returns></returns>
        public bool GetDebugCheckInverterId()
        {
            // Reads true when the key is absent.
            bool isCheckInverterId = GetSharedPreferences().GetBoolean(DebugCheckInverterId, true);
            //表示を終わらせる場合は、falseを入れる。
            SetUpdateNotifyHome(true);
            return isCheckInverterId;
        }


        /// <summary>
        /// ローカルデータベースのバージョン　を取得
        /// </summary>
        public int GetDatabaseVersion()
        {
            // Reads -1 when no database version was stored.
            int versionTable = GetSharedPreferences().GetInt(DatabaseVersion, -1);
            //表示を終わらせる場合は、falseを入れる。
            SetUpdateNotifyHome(true);
            return versionTable;
        }

        /// <summary>
        /// アクセスポイントセキュリティポリシー許可状態
        /// </summary>
        /// <returns></returns>
        public void PutAccessPoint(int accessPoint)
        {
            // Every setter follows this pattern: a fresh editor, one put, then Commit, which
            // writes to storage synchronously before returning.
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutInt(KeyAccessPoint, accessPoint);
            edit.Commit();
        }

        /// <summary>
        /// アカウントを保存
        /// </summary>
        /// <param name="userAccount">アカウントの文字列</param>
        public void PutAccount(string userAccount, string userPass)
        {
            // With SaveAccount off, the account and password are overwritten with empty strings,
            // so credentials saved earlier are cleared rather than kept.
            bool isSaveAccount = GetSaveAccount();
            string account = "";
            string pass = "";
            if (isSaveAccount)
            {
                account = userAccount;
                pass = userPass;
            }

            // Both values share one editor and one Commit, so account and password are always
            // written together.
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();

            edit.PutString(KeyAccount, account);
            edit.PutString(KeyPassword, pass);
            edit.Commit();
        }

        public void PutActiveParamKey(string activeParamKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutString(ActiveParamKey, activeParamKey);
            edit.Commit();
        }

        /// <summary>
        /// アプリケーションの同意状態を保存
        /// </summary>
        /// <param name="agreesState">アプリケーションが同意されたか</param>
        public void PutAgreeState(bool agreesState)
        {
            // Passing false stores nothing, so an agreement already recorded for the current
            // version stays valid.
            if (agreesState)
            {
                // Stores the current version code, which GetAgreeState later compares against.
                int versionCode = GetVersionCode();

                ISharedPreferencesEditor edit = GetSharedPreferences().Edit();

                edit.PutInt(KeyAgreeVersion, versionCode);

                edit.Commit();
            }
        }

        public void PutAskPermissionAccessCoarseLocation(bool flg)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyAskPermissionAccessCoarseLocation, flg);
            edit.Commit();
        }

        public void PutAskPermissionCamera(bool flg)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyAskPermissionCamera, flg);
            edit.Commit();
        }

        public void PutAskPermissionRecordAudio(bool flg)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyAskPermissionRecordAudio, flg);
            edit.Commit();
        }

        public void PutAskPermissionStorage(bool flg)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyAskPermissionStorage, flg);
            edit.Commit();
        }

        /// <summary>
        /// 自動ログアウトを保存
        /// </summary>
        /// <param name="autoLogout">true:自動ログアウトする false:自動ログアウトしない</param>
        public void PutAutoLogout(bool autoLogout)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyAutoLogout, autoLogout);
            edit.Commit();
        }

        /// <summary>
        /// バックアップXMLURLにサブフォルダを入れる
        /// </summary>
        /// <param name="backUpInternalKey"></param>
        public void PutBackUpInternalKey(int backUpInternalKey)
        {
            // Overwrites the value GetBackUpInternalKey reads, whose unset default is 1.
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutInt(BackUpInternalKey, backUpInternalKey);
            edit.Commit();
        }

        public void PutDebugDisableCheckBluetoothId(bool isCheck)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugDisableCheckBluetoothId, isCheck);
            edit.Commit();
        }

        public void PutDebugDummyWebKey(bool dummyWebKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugDummyWebKey, dummyWebKey);
            edit.Commit();
        }

        /// <summary>
        /// DriveWizardEasyMode/デバッグモードON/OFF
        /// </summary>
        /// <param name="debugModeKey"></param>
        public void PutDebugModeKey(bool debugModeKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugModeKey, debugModeKey);
            edit.Commit();
        }

        public void PutDebugStubServiceKey(bool stubKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugStubServiceKey, stubKey);
            edit.Commit();
        }

        public void PutDebugTestUrlKey(bool testUrlKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugTestUrlKey, testUrlKey);
            edit.Commit();
        }

        /// <summary>
        /// 初回ログイン情報を保存
        /// </summary>
        /// <param name="isLogin"></param>
        public void PutFirstLogin(bool isLogin)
        {
            // Besides direct calls, PutTicket calls this with true whenever a non-empty ticket is
            // saved.
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyFirstLogin, isLogin);
            edit.Commit();
        }

        public void PutFlashWriteMode(bool mode)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyFlashWriteMode, mode);
            edit.Commit();
        }

        /// <summary>
        /// ホームアイコンの表示順を保存
        /// </summary>
        /// <param name="orderStr"></param>
        public void PutHomeIconOrderStr(string orderStr)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutString(HomeIconOrder, orderStr);
            edit.Commit();
        }

        public void PutInverterIPAddress(string ipAddress)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutString(InverterIpAddress, ipAddress);
            edit.Commit();
        }

        /// <summary>
        /// アカウント情報の有り無しを保存
        /// </summary>
        /// <param name="saveAccount"></param>
        public void PutSaveAccount(bool saveAccount)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeySaveAccount, saveAccount);
            edit.Commit();
        }

        /// <summary>
        /// ServiceURLを保存
        /// </summary>
        /// <param name="serviceUrl">serviceUrl</param>
        public void PutServiceUrl(string serviceUrl)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutString(KeyServiceUrl, serviceUrl);
            edit.Commit();
        }


        /// <summary>
        /// チケットを保存
        /// </summary>
        /// <param name="ticket">チケットの文字列</param>
        public void PutTicket(string ticket)
        {
            // A null ticket means logout, so the service URL is cleared too, in its own commit
            // before the ticket itself.
            if (null == ticket)
            {
                //サービスのURLも削除
                PutServiceUrl(null);
                LogUtil.d(LogTag, "PutTicket() remove ticket");
            }

            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            // Android treats putString with a null value as removing the key, so GetTicket then
            // falls back to its null default.
            edit.PutString(KeyTicket, ticket);
            edit.Commit();

            // Only a non-empty ticket marks first login; an empty string is still stored but
            // leaves FirstLogin unchanged.
            if (!string.IsNullOrEmpty(ticket))
            {
                //チケット保存ができる時だけ初回ログインを"true"に
                PutFirstLogin(true);
            }


        }

        public void PutTraceGraphAdjustMode(bool mode)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyTraceGraphAdjust, mode);
            edit.Commit();
        }

        public void PutTraceInterval(int interval)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutInt(KeyTraceInterval, interval);
            edit.Commit();
        }

        /// <summary>
        /// チュートリアルバージョンを保存
        /// </summary>
        public void PutTutorialViewAlready()
        {
            // Marks the tutorial as seen for the current version code only, so the next version
            // change makes GetTutorialViewAlready false again.
            int versionCode = GetVersionCode();

            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();

            edit.PutInt(KeyTutorialViewVersion, versionCode);

            edit.Commit();
        }


        /// <summary>
        /// Set the status of the enter-and-leave function to the community.
        /// </summary>
        /// <param name="status"></param>
        public void SetCommunityEnterFunctionState(bool status)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(CommunityEnterFunction, status);
            edit.Commit();
        }

        public void SetParameterSettingEnterFunctionState(bool status)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(ParameterSettingEnterFunction, status);
            edit.Commit();
        }

        /// <summary>
        /// ローカルデータベースの初回登録
        /// </summary>
        /// <param name="status"></param>
        public void SetFistDbRegistration(bool status)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(FirstDbRegistration, status);
            edit.Commit();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="status"></param>
        public void SetUpdateNotify(bool status)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyUpdateNotify, status);
            edit.Commit();
        }

        /// <summary>
        /// ディスクビュー更新の場合にTrueを入れる
        /// </summary>
        /// <param name="status"></param>
        public void SetUpdateNotifyHome(bool status)
        {
            // Stores the flag that GetUpdateNotifyHome returns once and then resets.
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyUpdateNotifyHome, status);
            edit.Commit();
        }

        /// <summary>
        /// PCツール通信会話チェック
        /// </summary>
        /// <param name="status"></param>
        public void PutDebugCheckInverterId(bool status)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DebugCheckInverterId, status);
            edit.Commit();
        }

        /// <summary>
        /// ローカルデータベースのバージョン
        /// </summary>
        /// <param name="version"></param>
        public void PutDatabaseVersion(int version)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutInt(DatabaseVersion, version);
            edit.Commit();
        }

        /// <summary>
        /// インバータ一覧最新化ステータスを保存
        /// </summary>
        /// <param name="isUpdate"></param>
        public void PutNotifyUpdateInverterList(bool isUpdate)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(KeyUpdateInverterList, isUpdate);
            edit.Commit();
        }

        /// <summary>
        /// インバータ一覧最新化ステータスを取得
        /// </summary>
        /// <returns></returns>
        public bool GetNotifyUpdateInverterList()
        {
            // Reads false when unset.
            bool result = GetSharedPreferences().GetBoolean(KeyUpdateInverterList, false);

            return result;
        }

        /// <summary>
        /// チェック済みのtraceパラメータを保存
        /// </summary>
        /// <param name="traceData"></param>
        /// <returns></returns>
        public bool PutTraceTargets(Dictionary<string, Dictionary<string, string>> traceData)
        {
            // Outer and inner dictionaries become Java LinkedHashMaps so Gson can serialize them
            // while keeping the order in which the dictionaries enumerate.
            ISharedPreferencesEditor editor = GetSharedPreferences().Edit();

            LinkedHashMap linkedHashMap = new LinkedHashMap();

            // Copying into a list throws ArgumentNullException when traceData is null, before
            // anything is written.
            List<KeyValuePair<string, Dictionary<string, string>>> dictionaryList =
                new List<KeyValuePair<string, Dictionary<string, string>>>(traceData);

            for (int i = 0; i < dictionaryList.Count; i++)
            {
                KeyValuePair<string, Dictionary<string, string>> dic = dictionaryList[i];

                var key = dic.Key;
                List<KeyValuePair<string, string>> dictionary = new List<KeyValuePair<string, string>>(dic.Value);

                LinkedHashMap hashDictionary = new LinkedHashMap();
                for (int j = 0; j < dictionary.Count; j++)
                {
                    var item = dictionary[j];
                    var fixedKey = item.Key;
                    var fixedValue = item.Value;

                    // Inner keys and values are put as strings, the types GetTraceTargets later
                    // casts back to.
                    hashDictionary.Put(fixedKey, fixedValue);
                }

                // For example, a dictionary {"A": {"x": "1"}} ends up stored as the JSON string
                // {"A":{"x":"1"}}.
                linkedHashMap.Put(key, hashDictionary);
            }

            Gson gson = new Gson();

            // The whole selection is one string under KeyTraceTargets and replaces any earlier
            // value.
            editor.PutString(KeyTraceTargets, gson.ToJson(linkedHashMap));
            editor.Commit();
            // Returns true on every path that reaches this line.
            return true;
        }

        /// <summary>
        /// チェック済みのtraceパラメータを取得
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetTraceTargets()
        {
            Gson gson = new Gson();
            ISharedPreferences pref = GetSharedPreferences();
            // Deserializing into a raw LinkedHashMap lets Gson choose its own map type for the
            // nested objects.
            var jsonType = Java.Lang.Class.FromType(typeof(LinkedHashMap));

            // With nothing stored the input is an empty string, Gson returns null, and the method
            // then returns null rather than an empty dictionary.
            LinkedHashMap tmpDict = (LinkedHashMap) gson.FromJson(pref.GetString(KeyTraceTargets, ""), jsonType);

            Dictionary<string, Dictionary<string, string>> dict = null;
            if (null != tmpDict)
            {
                dict = new Dictionary<string, Dictionary<string, string>>();

                foreach (string k1 in (System.Collections.IEnumerable) tmpDict.KeySet())
                {
                    // Inner maps are read through AbstractMap because Gson's nested map does not
                    // have to be a LinkedHashMap.
                    var v1 = (AbstractMap) (tmpDict.Get(k1));
                    var newDict = new Dictionary<string, string>();

                    foreach (string k2 in (System.Collections.IEnumerable) v1.KeySet())
                    {
                        // Values are cast to string, which matches what PutTraceTargets writes; a
                        // JSON value of another type would make the cast fail.
                        var v2 = (string) v1.Get(k2);
                        newDict.Add(k2, v2);
                    }

                    // Keys come from a JSON object written from a map, so data stored by
                    // PutTraceTargets gives Add no duplicates.
                    dict.Add(k1, newDict);
                }
            }

            return dict;
        }

        /// <summary>
        /// 運転周波数設定　端末Serial番号
        /// </summary>
        /// <param name="serialNo"></param>
        public bool PutFreqRunOperationSerialNo(string serialNo)
        {
            ISharedPreferencesEditor editor = GetSharedPreferences().Edit();

            // Returns true after the commit, as the other frequency setters do.
            editor.PutString(FreqRunOperationSerial, serialNo);
            editor.Commit();
            return true;
        }

        /// <summary>
        /// Get Serial番号
        /// </summary>
        /// <returns>Serial番号</returns>
        public string GetFreqRunOperationSerialNo()
        {
            // Defaults to an empty string, not null, when no serial was stored.
            string value = GetSharedPreferences().GetString(FreqRunOperationSerial, string.Empty);

            return value;
        }

        /// <summary>
        /// 運転周波数設定　周波数
        /// </summary>
        /// <param name="value"></param>
        public bool PutFreqOperation(int value)
        {
            ISharedPreferencesEditor editor = GetSharedPreferences().Edit();

            editor.PutInt(FreqOperation, value);
            editor.Commit();
            return true;
        }

        /// <summary>
        ///  周波数(運転周波数設定)
        /// </summary>
        /// <returns>周波数</returns>
        public int GetFreqOperation()
        {
            // Reads 0 when never stored; GetRunOperation uses the same default.
            int nFreqOperation = GetSharedPreferences().GetInt(FreqOperation, 0);
            return nFreqOperation;
        }

        /// <summary>
        /// 運転周波数設定　運転
        /// </summary>
        /// <param name="value"></param>
        public bool PutRunOperation(int value)
        {
            ISharedPreferencesEditor editor = GetSharedPreferences().Edit();

            editor.PutInt(RunOperation, value);
            editor.Commit();
            return true;
        }

        /// <summary>
        ///  運転要求(運転周波数設定)
        /// </summary>
        /// <returns>運転要求</returns>
        public int GetRunOperation()
        {
            int nRunOperation = GetSharedPreferences().GetInt(RunOperation, 0);
            return nRunOperation;
        }

        public void InitPreference()
        {
            ISharedPreferencesEditor editor = GetSharedPreferences().Edit();
            // Clear removes every key in this preference file, including ticket, agreement
            // version, credentials, permissions and debug switches, so every getter falls back to
            // its default afterwards.
            editor.Clear();
            editor.Commit();
        }

        public bool GetAdminMode()
        {
            bool isAdminMode = GetSharedPreferences().GetBoolean(AdminModeKey, false);
            return isAdminMode;
        }

        public void PutAdminMode(bool adminModeKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(AdminModeKey, adminModeKey);
            edit.Commit();
        }

        public bool GetAutoUpdateProductInformation()
        {
            // Reads true when the key is absent.
            bool isAutoUpdate = GetSharedPreferences().GetBoolean(AutoUpdateProductInformationKey, true);
            return isAutoUpdate;
        }

        public void PutAutoUpdateProductInformation(bool autoUpdateProductInformationKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(AutoUpdateProductInformationKey, autoUpdateProductInformationKey);
            edit.Commit();
        }

        public bool GetDisplayNewIcon()
        {
            bool displayNewIcon = GetSharedPreferences().GetBoolean(DisplayNewIconKey, false);
            return displayNewIcon;
        }

        public void PutDisplayNewIcon(bool displayNewIconKey)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutBoolean(DisplayNewIconKey, displayNewIconKey);
            edit.Commit();
        }

        public int GetInverterConnectTypeSelect()
        {
            // Returns 2 when no connection type was ever stored.
            int inverterConnectTypeSelect = GetSharedPreferences().GetInt(InverterConnectTypeSelectKey, 2);
            return inverterConnectTypeSelect;
        }

        public void PutInverterConnectTypeSelect(int inverterConnectTypeSelect)
        {
            ISharedPreferencesEditor edit = GetSharedPreferences().Edit();
            edit.PutInt(InverterConnectTypeSelectKey, inverterConnectTypeSelect);
            edit.Commit();
        }
    }

}
