/*
 * Keeps process-wide application state in one lazily created singleton. It holds the database and
 * inverter connection manager, the connection and window size values, and the current screen's
 * view model. It also holds the product list loaded from the database, the busy flags for import
 * and Dwfw work, the flash write step and other shared values. Callers reach it only through
 * GetInstance and then read or replace each value with its get and set methods. Getters hand out
 * the shared objects themselves, not copies. UpdateInverterList is the one method with logic: it
 * reloads the product list and, depending on the screen and notification settings, prompts for an
 * update.
 */
using System.Collections.Generic;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Model.Basic;
using DriveWizard.Utils;

namespace DriveWizard.Application
{
    /// <summary>
    /// ApplicationInformation
    /// XamarinアプリでPCLライブラリの静的プロパティを組み合わせて使おうとしたときに、異常終了する件の対処
    /// PCLライブラリ側で object GetExternalData() {return ApplicationInformation.mExternalData;}
    /// XamarinアプリのFragmentViewModelBase で object mExternalData; を作成して、こちらはただのプロパティにする。
    /// ※mExternalDataを使用している箇所は、アプリごとに設定する必要がある。
    /// ただし、何かPCLライブラリの処理の中でFragmentViewModelBaseに対する処理が入る必要がある時は、PCLライブラリ内部でPCLライブラリの中で継承したFragmentViewModelBaseを使用すように。
    /// </summary>
    public class ApplicationInformation
    {
        public static readonly string LogTag = typeof(ApplicationInformation).Name;


        /// <summary>
        /// Created on the first GetInstance call. The constructor is private, so no other instance
        /// can exist.
        /// </summary>
        private static ApplicationInformation mInstance = null;

        private SQLiteDB mDatabase = null;
        private InverterConnectionManager mInverterConnectionManager = null;

        /// <summary>
        /// A flag callers set through SetIsInverterConnected. It is not read from
        /// mInverterConnectionManager, so the two can disagree if one is updated without the other.
        /// </summary>
        private bool isInverterConnected = false;

        // 外部データをActivity間で共有するためのoperating
        private object mExternalData = null;

        /// <summary>
        /// Both sizes are 0 until SetWindowSizeX and SetWindowSizeY are called, so a reader that
        /// comes earlier gets 0.
        /// </summary>
        private int windowSizeX = 0;
        private int windowSizeY = 0;

        /// <summary>
        /// Null until the first UpdateInverterList call, so GetInverterList returns null before
        /// then.
        /// </summary>
        private InverterListData mDbInverterList = null;

        private FragmentViewModelBase NowFragmentViewModel = null;

        /// <summary>
        /// Read together with RunningDwfwProcess by IsImportPossible.
        /// </summary>
        private bool RunningImportData = false;

        private bool RunningDwfwProcess = false;

        /// <summary>
        /// Starts at IDLE; only SetFlashWriteState changes it.
        /// </summary>
        private ApplicationEnum.FlashWriteStatus FlashWriteState = ApplicationEnum.FlashWriteStatus.IDLE;

        // QR-Read同士の遷移時にスタックしないための変数
        private string temporaryQrCode = null;

        /// <summary>
        /// -1 until SetFixedIdSplit stores a value.
        /// </summary>
        private int FixedIdSplit = -1;

        /// <summary>
        /// 分割点ごとのデータ
        /// Key1 : 接続機器No
        /// Key2 : No
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> mParameterDivisionValueMap = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Starts as an empty string, not null, so GetNativeErrorMsgId returns a usable string
        /// before any ID is set.
        /// </summary>
        private string NativeErrorMessageID = string.Empty;

        private ApplicationInformation()
        {
        }

        /// <summary>
        /// GetInstance
        /// </summary>
        /// <returns></returns>
        public static ApplicationInformation GetInstance()
        {
            // The lock makes the null check and the creation one step, so two threads calling for
            // the first time at once still get the same instance.
            lock (typeof(ApplicationInformation))
            {
                if (null == mInstance)
                {
                    mInstance = new ApplicationInformation();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// GetDatabase
        /// </summary>
        /// <returns></returns>
        public virtual SQLiteDB GetDatabase()
        {
            return mDatabase;
        }

        /// <summary>
        /// SetDatabase
        /// </summary>
        /// <param name="database"></param>
        public virtual void SetDatabase(SQLiteDB database)
        {
            this.mDatabase = database;
        }

        /// <summary>
        /// GetAccessPoint
        /// </summary>
        /// <returns></returns>
        public virtual ApplicationEnum.AccessPoint GetAccessPoint()
        {
            // Returns Local in this class whatever was passed to SetAccessPoint, whose body here
            // stores nothing. Both are virtual, so a subclass can override them together.
            return ApplicationEnum.AccessPoint.Local;
        }

        /// <summary>
        /// SetAccessPoint
        /// </summary>
        /// <param name="accessPoint"></param>
        public virtual void SetAccessPoint(ApplicationEnum.AccessPoint accessPoint)
        {
        }

        /// <summary>
        /// SetInverterComunicationManager
        /// </summary>
        /// <param name="manager">InverterComunicationManager</param>
        public void SetInverterConnectionManager(InverterConnectionManager manager)
        {
            this.mInverterConnectionManager = manager;
        }

        /// <summary>
        /// GetInverterComunicationManager
        /// </summary>
        /// <returns>InverterComunicationManager</returns>
        public InverterConnectionManager GetInverterConnectionManager()
        {
            return this.mInverterConnectionManager;
        }

        /// <summary>
        /// IsInverterConnected
        /// </summary>
        /// <returns>InverterComunicationManager</returns>
        public virtual bool IsInverterConnected()
        {
            return this.isInverterConnected;
        }

        /// <summary>
        /// SetIsInverterConnected
        /// </summary>
        /// <param name="isConnect"></param>
        public virtual void SetIsInverterConnected(bool isConnect)
        {
            this.isInverterConnected = isConnect;
        }

        /// <summary>
        /// GetWindowSizeX
        /// </summary>
        /// <returns></returns>
        public virtual int GetWindowSizeX()
        {
            return this.windowSizeX;
        }

        /// <summary>
        /// SetWindowSizeX
        /// </summary>
        /// <param name="windowSizeX"></param>
        public virtual void SetWindowSizeX(int windowSizeX)
        {
            this.windowSizeX = windowSizeX;
        }

        /// <summary>
        /// GetWindowSizeY
        /// </summary>
        public virtual int GetWindowSizeY()
        {
            return this.windowSizeY;
        }

        /// <summary>
        /// SetWindowSizeY
        /// </summary>
        /// <param name="windowSizeY"></param>
        public virtual void SetWindowSizeY(int windowSizeY)
        {
            this.windowSizeY = windowSizeY;
        }

        /// <summary>
        /// Property
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetParameterDivisionValueMap()
        {
            // Returns the live dictionary, not a copy, so a caller's edits change what every other
            // reader sees. It starts empty, so the result is non-null unless null was given to
            // SetParameterDivisionValueMap.
            return this.mParameterDivisionValueMap;
        }

        /// <summary>
        /// SetParameterDivisionValueMap
        /// </summary>
        public virtual void SetParameterDivisionValueMap(Dictionary<string, Dictionary<string, string>> mParameterDivisionValueMap)
        {
            this.mParameterDivisionValueMap = mParameterDivisionValueMap;
        }

        /// <summary>
        /// setExternalData
        /// </summary>
        /// <param name="intent"></param>
        public virtual void SetExternalData(object intent)
        {
            // Stores any object, replacing the previous one. Readers must cast GetExternalData's
            // result to whatever type the writer stored.
            this.mExternalData = intent;
        }

        /// <summary>
        /// GetExternalData
        /// </summary>
        /// <returns></returns>
        public virtual object GetExternalData()
        {
            return this.mExternalData;
        }

        /// <summary>
        /// GetTemporaryQrCode
        /// </summary>
        public string TemporaryQrCode
        {
            get
            {
                return temporaryQrCode;
            }
            set
            {
                temporaryQrCode = value;
            }
        }

        /// <summary>
        /// UpdateInverterList
        /// </summary>
        public void UpdateInverterList()
        {
            // Same as UpdateInverterList(false, false): the list is reloaded but no notice is
            // given.
            UpdateInverterList(false);
        }

        /// <summary>
        /// UpdateInverterList
        /// </summary>
        /// <param name="isNotify">true:Notify Enable, false: Notify Disable</param>
        public void UpdateInverterList(bool isNotify)
        {
            // Passes forceNotify as false, so a notice also needs the stored preference to be
            // enabled.
            UpdateInverterList(isNotify, false);
        }

        /// <summary>
        /// UpdateInverterList
        /// </summary>
        /// <param name="isNotify">true:Notify Enable, false: Notify Disable</param>
        /// <param name="forceNotify">true:Notification, false: Not notification</param>
        public void UpdateInverterList(bool isNotify, bool forceNotify)
        {
            // The list is reloaded and stored before the screen check, so GetInverterList sees
            // fresh data even when no notice follows.
            InverterListData dbData = DbInverterList.GetProductList();
            mDbInverterList = dbData;
            // Requires SetFragmentViewModel to have been called first. With no view model stored,
            // reading FragmentId throws NullReferenceException.
            FragmentViewModelBase fragment = GetFragmentViewModel();
            string fragmentId = fragment.FragmentId;
            if (fragmentId == ApplicationDefine.FragmentId.QrCodeInfo || fragmentId == ApplicationDefine.FragmentId.InverterModelSelectIndex)
            {
                // 製品情報検索では無視
                return;
            }
            // SharedPreferencesから通知が有効かを取得
            bool isNotification = PreferenceUtil.GetNotifyUpdateInverterList();
            // forceNotify alone is enough; otherwise both isNotify and the stored preference must
            // be true. For example, with isNotify true and the preference false, nothing is shown
            // unless forceNotify is true.
            if ((isNotify && isNotification) || forceNotify)
            {
                string title = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_update);
                string body = ResourceUtil.GetString(ResourceDefine.Strings.notification_item_update);

                //iOSはLocalNotificationで
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    NotificationUtil.Show(title, body);
                }
                else
                {
                    // 端末内の製品情報の更新を促すDialogを表示
                    fragment.ShowUpdateProductInfoConfirmDialog();
                }

                // SharedPreferencesから通知を無効に変更
                PreferenceUtil.PutNotifyUpdateInverterList(false);
            }
        }

        /// <summary>
        /// GetInverterList
        /// </summary>
        public InverterListData GetInverterList()
        {
            return mDbInverterList;
        }

        /// <summary>
        /// SetFragmentViewModel
        /// </summary>
        /// <param name="viewModel"></param>
        public void SetFragmentViewModel(FragmentViewModelBase viewModel)
        {
            // UpdateInverterList reads the view model stored here, both for its FragmentId and to
            // show the update dialog.
            NowFragmentViewModel = viewModel;
        }

        /// <summary>
        /// GetFragmentViewModel
        /// </summary>
        public FragmentViewModelBase GetFragmentViewModel()
        {
            return NowFragmentViewModel;
        }

        /// <summary>
        /// IsRunningImportData
        /// </summary>
        public bool IsRunningImportData()
        {
            return RunningImportData;
        }

        /// <summary>
        /// SetRunningImportData
        /// </summary>
        /// <param name="isRunning"></param>
        public void SetRunningImportData(bool isRunning)
        {
            RunningImportData = isRunning;
        }



        /// <summary>
        /// IsRunningDwfwProcess
        /// </summary>
        /// <returns></returns>
        public bool IsRunningDwfwProcess()
        {
            return RunningDwfwProcess;
        }

        /// <summary>
        /// SetRunningDwfwProcess
        /// </summary>
        /// <param name="isRunning"></param>
        public void SetRunningDwfwProcess(bool isRunning)
        {
            RunningDwfwProcess = isRunning;
        }

        public bool IsImportPossible()
        {
            // True only when neither import nor Dwfw work is running. Both flags false gives true;
            // one or both true gives false.
            return !(RunningImportData || RunningDwfwProcess);
        }

        /// <summary>
        /// SetFlashWriteState
        /// </summary>
        /// <param name="state">FlashWrite状態</param>
        public void SetFlashWriteState(ApplicationEnum.FlashWriteStatus state)
        {
            // Logs the state's name before storing it, for example "SetStatus:WAIT_DISCONNECT".
            LogUtil.d(LogTag, string.Format("SetStatus:{0}", System.Enum.GetName(typeof(ApplicationEnum.FlashWriteStatus), state)));
            FlashWriteState = state;
        }

        /// <summary>
        /// GetFlashWriteState
        /// </summary>
        /// <returns>FlashWrite状態</returns>
        public ApplicationEnum.FlashWriteStatus GetFlashWriteState()
        {
            return FlashWriteState;
        }

        /// <summary>
        /// SetNativeErrorMsgId
        /// </summary>
        /// <param name="msgID">msgID</param>
        public void SetNativeErrorMsgId(string msgID)
        {
            NativeErrorMessageID = msgID;
        }

        /// <summary>
        /// GetNativeErrorMsgId
        /// </summary>
        /// <returns></returns>
        public string GetNativeErrorMsgId()
        {
            return NativeErrorMessageID;
        }

        /// <summary>
        /// SetFixedIdSplit
        /// </summary>
        public void SetFixedIdSplit(int splitNum)
        {
            FixedIdSplit = splitNum;
        }

        /// <summary>
        /// GetFixedIdSplit
        /// </summary>
        public int GetFixedIdSplit()
        {
            return FixedIdSplit;
        }

    }
}
