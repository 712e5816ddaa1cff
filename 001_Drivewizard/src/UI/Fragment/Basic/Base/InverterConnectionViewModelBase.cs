/*
 * Shares inverter connection, status, alarm and parameter-monitoring behaviour among fragment view
 * models. Initialize builds an InverterModel whose NotifyCallback receives connect results,
 * disconnect results and status frames. Status frames are written into the InverterInformation
 * singleton and then copied into the bindable status and alarm properties. Operation-panel buttons
 * and alarm-banner taps open dialogs, send drive or write requests through the model, and navigate
 * to detail fragments. The monitoring, parameter, verify and auto-tuning loops each read through
 * the model, wait on a model-owned cancel token and then await their next pass. Initialize and the
 * matching Initialize*Data method must run before any loop starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Drivewizard.Application;
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.IO.InverterControl.Data;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Extension;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic.Base
{
    /// <summary>
    /// Base for screens that need a live inverter link. Several hooks are virtual and empty here:
    /// RestartScanDevice, ChangeCategoryPage, TappedParameterListView, UpdateMonitorData,
    /// ExecuteEmptyMonitorData, StartFirstFavoriteData and UpdateFavoriteForMultiData. Unless a
    /// subclass overrides one of them, the event that calls it has no visible effect.
    /// </summary>
    public class InverterConnectionViewModelBase : FragmentViewModelBase
    {
        private readonly string logTag = typeof(InverterConnectionViewModelBase).Name;
        /// <summary>
        /// Number-display-format value that marks a monitor as bit data.
        /// CreateMonitorDetailParameter builds per-bit entries only when the line's format equals
        /// this value and the database holds bit info for the parameter.
        /// </summary>
        private readonly int NumberFormat2 = 2;

        /// <summary>
        /// Static, so every instance shares it. AddInverterStatusCommand clears it and the first
        /// PanelUpDown call sets it. UpdateStatusUI changes operation-panel enable states only
        /// while it is true. Until the panel is first moved after a status command is added, the
        /// button states stay as they were.
        /// </summary>
        private static bool alreadyFirstPanelOperation = false;

        /// <summary>
        /// When set, a disconnect result from the model runs DisconnectInverterAsync, closes the
        /// dialog and then invokes this action. This replaces the timeout dialogs and home
        /// navigation that the error path otherwise shows.
        /// </summary>
        protected Action disconnectInverterAction;

        /// <summary>
        /// Upper bound used in three places. It is the favorite count at which FavoriteClickCommand
        /// refuses another star. It is the number of placeholder lines made per subcategory, with
        /// suffixes 00 to 99. It also caps how many entries are scanned for favorite lines.
        /// </summary>
        private const int ShowHidesAttributeDataNum = 100;
        /// <summary>
        /// Milliseconds that each monitoring, parameter and auto-tuning pass waits on its cancel
        /// token before the next pass.
        /// </summary>
        private const int Interval = 500;

        /// <summary>
        /// Favorite (star) mode flag, set by InitializeMonitorData and InitializeParameterData. It
        /// chooses which maps and lists are used. It also makes the monitor and parameter loops
        /// take turns instead of each repeating itself.
        /// </summary>
        private bool isStarParameter;

        /// <summary>
        /// Last results handed to SetMonitoringMonitorData and SetMonitoringParameterData. In this
        /// class they are only stored and cleared.
        /// </summary>
        private ResultMonitoringData mResultMonitoringMonitorData;
        private ResultMonitoringData mResultMonitoringParameterData;

        /// <summary>
        /// Page (category index) that the loops read on each recursion. MonitorDataRepeat and
        /// ParameterDataRepeat pass mPageNo to their next pass, so a change takes effect on the
        /// following cycle. It stays -1 until a Start method sets it.
        /// </summary>
        public int mPageNo = -1;
        /// <summary>
        /// Group index recorded by StartMonitoringParameterData. ParameterDataRepeat keeps passing
        /// its own groupPosition argument and does not re-read this field.
        /// </summary>
        public int mGroupPosition = -1;

        private String mFilterMonitorKeyword = string.Empty;
        private String mFilterParameterKeyword = string.Empty;

        /// <summary>
        /// In star mode this stays false until ParameterDataRepeat completes its first successful
        /// pass. Until then MonitorDataRepeat treats results as non-empty, holds back
        /// UpdateMonitorData and hands over to StartFirstFavoriteData. Initialize resets it when
        /// star mode is on.
        /// </summary>
        public bool mIsFirstFavoriteDataUpdated = false;

        /// <summary>
        /// Per-page lists of the lines sent with the next monitoring request. The outer index is
        /// the page, with one entry per category.
        /// </summary>
        private IList<List<ParameterLineData>> mNowUpdatingMonitorDataLists;

        /// <summary>
        /// Snapshot of the now-updating lists, taken after each pass by SetMonitoringMonitorData.
        /// It is passed to MonitoringDataAsync as the previous state for the same page.
        /// </summary>
        private IList<List<ParameterLineData>> mPageMonitorDataLists;

        /// <summary>
        /// Maps category id, then subcategory id, to the lines for that subcategory.
        /// CreateNowUpdatingMonitorDataList copies lines from here into the page lists.
        /// </summary>
        private Dictionary<string,
                Dictionary<string, List<ParameterLineData>>> mShowHideMonitorDataLists;

        /// <summary>
        /// Page-indexed categories. CreateNowUpdatingMonitorDataList reads
        /// CategoryMonitorList[pageNo] to find a page's top subcategory. This class assigns it only
        /// in star mode.
        /// </summary>
        protected IList<DbPagerCategoryModel.Item> CategoryMonitorList;

        private IList<List<ParameterLineData>> mNowUpdatingParameterDataLists;

        private IList<List<ParameterLineData>> mPageParameterDataLists;

        private Dictionary<string,
                Dictionary<string, List<ParameterLineData>>> mShowHideParameterDataLists;

        /// <summary>
        /// Tuning parameter list, loaded only on the first InitializeAutoTuningParameterData call.
        /// Later calls keep that first list even when they pass another subcategory.
        /// </summary>
        private DbPagerParameterModel mTuningParameterAllList;

        protected IList<DbPagerCategoryModel.Item> CategoryParameterList;

        /// <summary>
        /// Outer index is the page and inner index the group. Each entry is the subcategory id that
        /// CreateNowUpdatingParameterDataList loads for that page and group.
        /// </summary>
        private List<List<string>> mCategorytoSubCategoryLists;
        /// <summary>
        /// Maps an item's address text, from address.ToString(), to its database item.
        /// CreateAddressParamMap builds it once, and it is passed to every monitor-type read.
        /// </summary>
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> mAddressParamMap;
        /// <summary>
        /// Parameter-to-subcategory map, refreshed from the database by InitializeParameterData.
        /// </summary>
        protected Dictionary<string, string> SubParameterMap;

        /// <summary>
        /// Milliseconds between verify passes, twice the monitoring interval.
        /// </summary>
        private const int IntervalForVerify = 1000;

        /// <summary>
        /// Latest verify read. VerifyDataRepeat takes its list as the previous state before
        /// replacing it, and GetCcurrentParamList serves that list.
        /// </summary>
        public ReadVerifyListData mReadVerifyListData = null;

        /// <summary>
        /// Sort order shared by SortVerifyDataList and SortHistoryDataList.
        /// </summary>
        private ItemSort mSortState = ItemSort.No;

        private DbOperationParameterSettingModel mOperationHistoryModel;

        protected string CategoryId { get; set; }

        protected string ShowDialogParameterNo { get; set; }

        /// <summary>
        /// When false, SetAlarmInfo hides the alarm area and the reset button whatever the alarm
        /// state is.
        /// </summary>
        public bool IsEnabledAlarmArea = true;

        /// <summary>
        /// Banner background for faults. SetAlarmInfo uses MinorFaultBackgroundColor for every
        /// other state that is not "none".
        /// </summary>
        protected const string AlarmBackgroundColor = "#FF0000";

        protected const string MinorFaultBackgroundColor = "#FFCC33";

        private bool isVisibleAlarmArea;

        /// <summary>
        /// Bound visibility of the alarm banner. In this class only SetAlarmInfo sets it.
        /// </summary>
        public bool IsVisibleAlarmArea
        {
            get
            {
                return isVisibleAlarmArea;
            }
            set
            {
                SetProperty(ref isVisibleAlarmArea, value);
            }
        }

        private string alarmInfo;

        public string AlarmInfo
        {
            get
            {
                return alarmInfo;
            }
            set
            {
                SetProperty(ref alarmInfo, value);
            }
        }

        private string alarmAreaBackgroundColor;

        public string AlarmAreaBackgroundColor
        {
            get
            {
                return alarmAreaBackgroundColor;
            }
            set
            {
                SetProperty(ref alarmAreaBackgroundColor, value);
            }
        }

        private bool isVisibleAlarmReset;

        /// <summary>
        /// Visibility of the reset button. SetAlarmInfo makes it true only in the fault state.
        /// </summary>
        public bool IsVisibleAlarmReset
        {
            get
            {
                return isVisibleAlarmReset;
            }
            set
            {
                SetProperty(ref isVisibleAlarmReset, value);
            }
        }

        private InverterConnectType statusMonitorConnectType = InverterConnectType.Default;

        /// <summary>
        /// The status-bar properties below are refreshed by Initialize and UpdateStatusUI. Their
        /// values come from the connection manager and from the shared inverter status data.
        /// </summary>
        public InverterConnectType StatusMonitorConnectType
        {
            get
            {
                return statusMonitorConnectType;
            }
            set
            {
                SetProperty(ref statusMonitorConnectType, value);
            }
        }

        private bool statusMonitorRunReady;

        public bool StatusMonitorRunReady
        {
            get
            {
                return statusMonitorRunReady;
            }
            set
            {
                SetProperty(ref statusMonitorRunReady, value);
            }
        }

        private SelectOperation statusMonitorRunOperation;

        /// <summary>
        /// Run and frequency source selections, converted from raw integers with Enum.ToObject. An
        /// integer with no matching SelectOperation member is still stored as that number.
        /// </summary>
        public SelectOperation StatusMonitorRunOperation
        {
            get
            {
                return statusMonitorRunOperation;
            }
            set
            {
                SetProperty(ref statusMonitorRunOperation, value);
            }
        }

        private SelectOperation statusMonitorFrequencyOperation;

        public SelectOperation StatusMonitorFrequencyOperation
        {
            get
            {
                return statusMonitorFrequencyOperation;
            }
            set
            {
                SetProperty(ref statusMonitorFrequencyOperation, value);
            }
        }

        private RunState statusMonitorRunStatus = RunState.None;

        public RunState StatusMonitorRunStatus
        {
            get
            {
                return statusMonitorRunStatus;
            }
            set
            {
                SetProperty(ref statusMonitorRunStatus, value);
            }
        }

        private RotateDirection statusMonitorRotateStatus = RotateDirection.None;

        public RotateDirection StatusMonitorRotateStatus
        {
            get
            {
                return statusMonitorRotateStatus;
            }
            set
            {
                SetProperty(ref statusMonitorRotateStatus, value);
            }
        }

        /// <summary>
        /// Created in Initialize, or on demand by DisconnectInverterAsync, and disposed in Dispose.
        /// Every inverter read, write and repeat cancel token in this class goes through it.
        /// </summary>
        protected InverterModel InverterModel { get; set; }

        /// <summary>
        /// Row commands handed to every ParameterMonitorData built here. ClearParameterDatas
        /// detaches them again.
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public DelegateCommand<object> ItemLongTappedCommand { get; set; }

        public DelegateCommand<object> FavoriteClickCommand { get; set; }

        /// <summary>
        /// Alarm banner commands. A tap opens an action sheet, a long tap goes to details after a
        /// confirmation, and reset writes the reset register.
        /// </summary>
        public DelegateCommand AlarmTappedCommand { get; set; }
        public DelegateCommand AlarmLongTappedCommand { get; set; }
        public DelegateCommand AlarmResetCommand { get; set; }

        /// <summary>
        /// Sets the alarm defaults directly on the backing fields and wires the commands to the
        /// virtual handlers. It also builds the five-button operation panel, whose actions call the
        /// drive methods further down.
        /// </summary>
        public InverterConnectionViewModelBase()
        {
            mSortState = ItemSort.No;
            IsEnabledAlarmArea = true;
            this.alarmInfo = string.Empty;
            this.alarmAreaBackgroundColor = AlarmBackgroundColor;

            ItemTappedCommand = new DelegateCommand<object>((e) =>
            {
                // The as-cast yields null for any argument that is not a ParameterMonitorData.
                // LongTappedParameterListView ignores null, and TappedParameterListView is empty
                // in this class.
                TappedParameterListView(e as ParameterMonitorData);
            });

            ItemLongTappedCommand = new DelegateCommand<object>((e) =>
            {
                LongTappedParameterListView(e as ParameterMonitorData);
            });

            FavoriteClickCommand = new DelegateCommand<object>((p) =>
            {
                ParameterMonitorData data = p as ParameterMonitorData;
                if (data != null)
                {
                    // The limit applies only when turning a star on; removing a star is always
                    // allowed. With 100 favorites already stored, clicking an unstarred row shows
                    // the limit toast and changes nothing.
                    if (!data.IsFavorite && DbPagerParameterCommonProcessing.GetFavoriteParameterCount() >= ShowHidesAttributeDataNum)
                    {
                        ToastUtil.ShowToast(Strings.toast_error_star_limit);
                        return;
                    }
                    // The row is toggled first, so UpdateFavoriteParameter receives the new state
                    // to persist and to copy into the cached lists.
                    data.IsFavorite = !data.IsFavorite;
                    UpdateFavoriteParameter(data.IsFavorite, data.ParameterNo, data.ParameterTitle);
                    // In star mode the new state is also passed to UpdateFavoriteForMultiData,
                    // which is empty in this class.
                    if (IsStarParameter())
                    {
                        UpdateFavoriteForMultiData(data.IsFavorite, data.ParameterNo);
                    }
                }
            });

            // AlarmTap is virtual and awaited here, so a subclass can replace the action-sheet
            // flow.
            AlarmTappedCommand = new DelegateCommand(async () =>
            {
                await AlarmTap();
            });

            AlarmLongTappedCommand = new DelegateCommand(() =>
            {
                AlarmLongTap();
            });

            AlarmResetCommand = new DelegateCommand(() =>
            {
                // ResetAlarmAsync is async void, so the command returns before the confirmation
                // dialog is answered.
                ResetAlarmAsync();
            });

            // Buttons 1 to 4 (stop, forward, reverse, frequency reference) are enabled or disabled
            // by UpdateStatusUI according to the operation right. UpdateStatusUI never touches
            // button 5, which acquires or releases operation.
            PanelStyle = new OperationPanelStyle
            {
                IsExpandOperationPanel = true,

                Function1NormalIcon = "btn_action_panel_stop.png",
                Function1HighlightIcon = "btn_action_panel_stop_press.png",
                Function1DisabledIcon = "btn_action_panel_stop_disable.png",
                Function1Name = ResourceUtil.GetString(Strings.action_panel_monitor_stop),
                Function1Action = () =>
                {
                    StopMonitorAction();
                },

                Function2NormalIcon = "btn_action_panel_fwd.png",
                Function2HighlightIcon = "btn_action_panel_fwd_press.png",
                Function2DisabledIcon = "btn_action_panel_fwd_disable.png",
                Function2Name = ResourceUtil.GetString(Strings.action_panel_monitor_fwd),
                Function2Action = () =>
                {
                    RotateForwardAction();
                },

                Function3NormalIcon = "btn_action_panel_rev.png",
                Function3HighlightIcon = "btn_action_panel_rev_press.png",
                Function3DisabledIcon = "btn_action_panel_rev_disable.png",
                Function3Name = ResourceUtil.GetString(Strings.action_panel_monitor_rev),
                Function3Action = () =>
                {
                    RotateReverseAction();
                },

                Function4NormalIcon = "btn_action_panel_frequency_reference.png",
                Function4HighlightIcon = "btn_action_panel_frequency_reference_press.png",
                Function4DisabledIcon = "btn_action_panel_frequency_reference_disable.png",
                Function4Name = ResourceUtil.GetString(Strings.action_panel_frequency_reference),
                Function4Action = () =>
                {
                    FrequencyReferenceAction();
                },

                Function5NormalIcon = "btn_action_panel_ready.png",
                Function5HighlightIcon = "btn_action_panel_ready_press.png",
                Function5DisabledIcon = "btn_action_panel_ready_disable.png",
                Function5Name = ResourceUtil.GetString(Strings.action_panel_operation),
                Function5Action = () =>
                {
                    OparationAction();
                },

            };
        }

        public override void Initialize(Dictionary<string, Object> param)
        {
            // The navigation keys ConnectDeviceType and ConnectType, when present, override the
            // device and connection types from the base getters. A null dictionary or a missing
            // key falls back to the getter. A value of the wrong type under either key throws
            // InvalidCastException.
            InverterEnum.ConnectionDeviceType deviceType = ((param != null) && param.ContainsKey("ConnectDeviceType"))
                ? (InverterEnum.ConnectionDeviceType)param["ConnectDeviceType"] : GetConnectDeviceType();
            InverterEnum.InverterConnectType connectType = ((param != null) && param.ContainsKey("ConnectType"))
                ? (InverterEnum.InverterConnectType)param["ConnectType"] : GetInverterConnectType();

            // The model keeps NotifyCallback as its event sink, so this view model's connect,
            // disconnect and status events arrive there.
            InverterModel = new InverterModel(deviceType, connectType, NotifyCallback);

            InverterInformation invInfo = InverterInformation.GetInstance();

            // The status properties are set here and again in UpdateStatusUI just below. That
            // second call also updates the panel once the panel gate is open.
            StatusMonitorConnectType = ApplicationInformation.GetInstance().GetInverterConnectionManager().GetConnectType();
            StatusMonitorRunReady = invInfo.GetInverterStatusData().GetRunReady();
            StatusMonitorRunStatus = invInfo.GetInverterStatusData().GetRunState();
            StatusMonitorRotateStatus = invInfo.GetInverterStatusData().GetRotateDirection();
            StatusMonitorRunOperation = (SelectOperation)Enum.ToObject(typeof(SelectOperation), invInfo.GetInverterStatusData().GetSelRunOperation());
            StatusMonitorFrequencyOperation = (SelectOperation)Enum.ToObject(typeof(SelectOperation), invInfo.GetInverterStatusData().GetSelFrequencyOperation());
            UpdateStatusUI();

            // Shows or hides the alarm banner from the alarm state already held in
            // InverterInformation.
            UpdateAlarmInfo();

            // A favorites screen restarts the first-pass handover between the monitor loop and the
            // parameter loop.
            if (IsStarParameter()){
                mIsFirstFavoriteDataUpdated = false;
            }
        }

        /// <summary>
        /// Points the model's events back at this view model's NotifyCallback. Active does the same
        /// and also refreshes the status UI.
        /// </summary>
        public void UpdateNotifyCallback()
        {
            InverterModel.UpdateNotifyCallback(NotifyCallback);
        }

        public override void Active(object responce)
        {
            InverterModel.UpdateNotifyCallback(NotifyCallback);
            UpdateStatusUI();
        }

        /// <summary>
        /// Only the first call after AddInverterStatusCommand has any effect. It opens the gate for
        /// panel updates and applies them at once.
        /// </summary>
        public override void PanelUpDown(bool isUp)
        {
            if (!alreadyFirstPanelOperation)
            {
                alreadyFirstPanelOperation = true;
                UpdateStatusUI();
            }
        }

        /// <summary>
        /// Handles three event ids from the model and ignores any other. The param type depends on
        /// the id: an int result for connect and disconnect, and a MemobusCommandInfo for status
        /// updates. The method is async void, so the model's call returns at the first await.
        /// </summary>
        private async void NotifyCallback(int evendId, Object param)
        {
            switch (evendId)
            {
                // Result of a connection attempt. Closing the dialog is posted to the main thread
                // before the result is examined, so it happens in every case, including an unknown
                // result.
                case ConnectDeviceRequest.CONNECT_DEVICE_RESULT_REQUEST_CODE:
                    int result1 = (int)param;
                    // The result is logged as four lower-case hex digits; for example 1 prints as
                    // 0x0001.
                    LogUtil.e(logTag, "NotifyCallback: evendId:" + evendId + " result:0x" + result1.ToString("x4"));
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CloseDialog(true);
                    });
                    // Success only marks the application as connected; nothing else happens on
                    // this screen here.
                    if (result1 == Result.RESULT_SUCCESS)
                    {
                        ApplicationInformation.GetInstance().SetIsInverterConnected(true);

                    }
                    else if (result1 == Result.RESULT_ERROR)
                    {
                        // A connection the user cancelled ends silently. Otherwise the manager
                        // status picks a detail message and a strategy message. Timeout, USB
                        // disconnect and physical-layer error each have their own pair, and any
                        // other status reuses the timeout pair.
                        if (!ApplicationInformation.GetInstance().GetInverterConnectionManager().IsCancel())
                        {
                            int errorStatus = ApplicationInformation.GetInstance().GetInverterConnectionManager().GetStatus();
                            LogUtil.e(logTag, "NotifyCallback: errorStatus:" + errorStatus);
                            string detail;
                            switch (errorStatus)
                            {
                                case InverterConnectionManager.STATUS_CONNECT_TIMEOUT:
                                    detail = Strings.dialog_message_failed_connect_timeout;
                                    break;
                                case InverterConnectionManager.STATUS_USB_DISCONNECT:
                                    detail = Strings.dialog_message_failed_usb_disconnected;
                                    break;
                                case InverterConnectionManager.STATUS_PHYSICAL_LAYER_ERROR:
                                    detail = Strings.dialog_message_failed_bluetooth_issues;
                                    break;
                                default:
                                    detail = Strings.dialog_message_failed_connect_timeout;
                                    break;
                            }
                            string strategy;
                            switch (errorStatus)
                            {
                                case InverterConnectionManager.STATUS_CONNECT_TIMEOUT:
                                    strategy = Strings.dialog_message_strategy_connect_timeout;
                                    break;
                                case InverterConnectionManager.STATUS_USB_DISCONNECT:
                                    strategy = Strings.dialog_message_strategy_usb_disconnected;
                                    break;
                                case InverterConnectionManager.STATUS_PHYSICAL_LAYER_ERROR:
                                    strategy = Strings.dialog_message_strategy_bluetooth_issues;
                                    break;
                                default:
                                    strategy = Strings.dialog_message_strategy_connect_timeout;
                                    break;
                            }
                            // The dialog and the navigation after it run on the main thread. The
                            // title depends on whether a keypad or an inverter was being
                            // connected.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (GetConnectDeviceType() == InverterEnum.ConnectionDeviceType.Keypad)
                                {
                                    await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_keypad_connection), ResourceUtil.GetString(detail), ResourceUtil.GetString(strategy));
                                }
                                else
                                {
                                    await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_inverter_connection), ResourceUtil.GetString(detail), ResourceUtil.GetString(strategy));
                                }

                                // If a flash write is waiting for a reconnect, the user goes back
                                // to the app home. Otherwise RestartScanDevice runs, and it is
                                // empty in this class.
                                if (ApplicationInformation.GetInstance().GetFlashWriteState() == ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT)
                                {
                                    GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.None);
                                }
                                else
                                {
                                    RestartScanDevice();
                                }
                            });
                        }
                    }
                    else
                    {
                        LogUtil.e(logTag, "NotifyCallback: Unknown Result Error");
                    }
                    break;
                // Result of a disconnect. The application is marked disconnected before the result
                // is checked, whatever the result is.
                case Component.IO.InverterControl.InverterEvent.DisconnectDeviceRequest.DISCONNECT_DEVICE_RESULT_REQUEST_CODE:
                    int result2 = (int)param;
                    LogUtil.e(logTag, "NotifyCallback: evendId:" + evendId + " result:0x" + result2.ToString("x4"));
                    ApplicationInformation.GetInstance().SetIsInverterConnected(false);

                    // On success something happens here only when disconnectInverterAction is set.
                    // Without it, a successful disconnect ends at the connected flag.
                    if (result2 == Result.RESULT_SUCCESS)
                    {
                        if (disconnectInverterAction != null)
                        {
                            LogUtil.d(logTag, "NotifyCallback disconnectInverterAction");
                            await DisconnectInverterAsync();
                            CloseDialog(null);
                            disconnectInverterAction();
                        }
                    }
                    else if (result2 == Result.RESULT_ERROR)
                    {
                        // The device type is read before the teardown below. The dialog lambda
                        // later uses this captured value.
                        InverterEnum.ConnectionDeviceType deviceType = GetConnectDeviceType();
                        if (this.InverterModel != null)
                        {
                            // Cancels outstanding work on the model before the link is torn down.
                            this.InverterModel.Cancel();
                        }

                        if (disconnectInverterAction != null)
                        {
                            await DisconnectInverterAsync();
                            CloseDialog(null);
                            disconnectInverterAction();
                        }
                        else
                        {
                            // With no pending action, the panel is closed, the link torn down and
                            // the dialog closed. The user is then told that a command timed out
                            // and is sent home with the Irregular response.
                            CloseOperationPanel();
                            await DisconnectInverterAsync();
                            CloseDialog(null);
                            // DisconnectInverterAsync creates a model if none exists, so
                            // ConnectType can be read here. USB and any unlisted type show the USB
                            // strategy text; Bluetooth and BluetoothLE show the command-timeout
                            // strategy. Only the USB branch changes title and message for a
                            // keypad.
                            InverterConnectType ict = this.InverterModel.ConnectType;
                            if (ict == InverterConnectType.Usb)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (deviceType == InverterEnum.ConnectionDeviceType.Keypad)
                                    {
                                        await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_keypad_connection), ResourceUtil.GetString(Strings.dialog_message_time_out_command_keypad), ResourceUtil.GetString(Strings.dialog_message_strategy_usb_disconnected));
                                        GoBackHome(ApplicationEnum.GoBackHomeResponse.Irregular);
                                    }
                                    else
                                    {
                                        await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_inverter_connection), ResourceUtil.GetString(Strings.dialog_message_time_out_command), ResourceUtil.GetString(Strings.dialog_message_strategy_usb_disconnected));
                                        GoBackHome(ApplicationEnum.GoBackHomeResponse.Irregular);
                                    }

                                });
                            }
                            else if (ict == InverterConnectType.Bluetooth || ict == InverterConnectType.BluetoothLE)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_inverter_connection), ResourceUtil.GetString(Strings.dialog_message_time_out_command), ResourceUtil.GetString(Strings.dialog_message_strategy_time_out_command));
                                    GoBackHome(ApplicationEnum.GoBackHomeResponse.Irregular);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ShowDisconnectInverterDialogAsync(ResourceUtil.GetString(Strings.dialog_error_inverter_connection), ResourceUtil.GetString(Strings.dialog_message_time_out_command), ResourceUtil.GetString(Strings.dialog_message_strategy_usb_disconnected));
                                    GoBackHome(ApplicationEnum.GoBackHomeResponse.Irregular);
                                });
                            }
                        }

                    }
                    else
                    {
                        LogUtil.e(logTag, "NotifyCallback: Unknown Result Error");
                    }
                    break;
                // Periodic status frame. UpdateInverterInfoStatus decodes it and refreshes the
                // status and alarm UI.
                case InverterManageRequest.UPDATE_MONITORING_DATE_REQUEST_CODE:
                    MemobusCommandInfo commandInfo = (MemobusCommandInfo)param;
                    UpdateInverterInfoStatus(commandInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the alarm state string held by InverterInformation. "none" or any other
        /// value does nothing.
        /// </summary>
        public virtual async Task AlarmTap()
        {
            string alarmStatus = InverterInformation.GetInstance().GetCurrentAlarmStatus();
            LogUtil.d(logTag, "AlarmTap() state:" + alarmStatus);

            if ("fault".Equals(alarmStatus))
            {
                await FaultTap();
            }
            else if ("ope".Equals(alarmStatus))
            {
                await OpeErrorTap();
            }
            else if ("alarm".Equals(alarmStatus))
            {
                await MinorFailureTap();
            }
        }

        /// <summary>
        /// Offers up to two choices for a fault. One shows the monitor parameter named by the
        /// abnormal-data fixed id. The other shows alarm details for the current failure code.
        /// </summary>
        private async Task FaultTap()
        {
            InverterInformation inverterInfo = InverterInformation.GetInstance();
            Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap = inverterInfo.GetInverterDbData().GetMonitorParameterMap();

            // The monitor map is tried with a lower-case key, then an upper-case one. If neither
            // matches, transParamName stays empty and only the detail choice is offered.
            string abnormalNo = inverterInfo.GetFixedId().GetAbnormalData();
            string transParamName = string.Empty;

            if (parameterMap.ContainsKey(abnormalNo.ToLower()))
            {
                string paramName = parameterMap[abnormalNo.ToLower()].parameterName;
                transParamName = ResourceUtil.GetString(Strings.dialog_show, paramName);
            }
            else if (parameterMap.ContainsKey(abnormalNo.ToUpper()))
            {
                string paramName = parameterMap[abnormalNo.ToUpper()].parameterName;
                transParamName = ResourceUtil.GetString(Strings.dialog_show, paramName);
            }

            string title = ResourceUtil.GetString(Strings.dialog_title_fault);
            string cancelButton = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string transAlarmDetail = ResourceUtil.GetString(Strings.dialog_show_alarm_detail);

            List<string> items = new List<string>();
            if (!string.IsNullOrWhiteSpace(transParamName))
            {
                items.Add(transParamName);
            }
            items.Add(transAlarmDetail);

            string result = await base.ShowSelectActionSheetAsync(title, cancelButton, items.ToArray());

            // When the parameter is chosen, its subcategory is looked up with the lower-case key
            // only. The id stays empty if it is absent, and that empty id is still passed on.
            if (transParamName.Equals(result))
            {
                Dictionary<string, string> parameterSubCategoryMap = inverterInfo.GetInverterDbData().GetMonitorParameterSubCategoryMap();
                string subCategoryId = string.Empty;

                if (parameterSubCategoryMap.ContainsKey(abnormalNo.ToLower()))
                {
                    subCategoryId = parameterSubCategoryMap[abnormalNo.ToLower()];
                }
                //ツリーデータを作り直しているため画面遷移処理はオーバーライド     
                if (this.GetType() != typeof(OperationMonitorViewModel))
                {
                    Dictionary<string, Object> param = new Dictionary<string, object>();
                    param.Add("Category", subCategoryId);
                    ChangeNext(ApplicationDefine.FragmentId.SmartOperatorMonitor, param);
                }
                else
                {
                    ChangeCategoryPage(subCategoryId);
                }

            }
            else if (transAlarmDetail.Equals(result))
            {
                // Detail choice: ShowAlarmDetailList turns the numeric failure code into alarm
                // text before looking up details.
                int alarmCode = inverterInfo.GetFailureCode();

                string type = "fault";

                ShowAlarmDetailList(type, alarmCode);
            }
        }

        /// <summary>
        /// Only operation error codes 0x02 and 0x08 offer the parameter choice; other codes show
        /// the detail choice alone. When the parameter is chosen, the parameter number is passed
        /// along with the category.
        /// </summary>
        private async Task OpeErrorTap()
        {
            InverterInformation inverterInfo = InverterInformation.GetInstance();
            string opeErrorNo = inverterInfo.GetFixedId().GetOpeError();
            int opeErrorCode = inverterInfo.GetOperationErrorCode();

            string transParamName = string.Empty;

            if (opeErrorCode == 0x02 || opeErrorCode == 0x08)
            {
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap = inverterInfo.GetInverterDbData().GetMonitorParameterMap();

                if (parameterMap.ContainsKey(opeErrorNo.ToLower()))
                {
                    string paramName = parameterMap[opeErrorNo.ToLower()].parameterName;
                    transParamName = ResourceUtil.GetString(Strings.dialog_show, paramName);
                }
                else if (parameterMap.ContainsKey(opeErrorNo.ToUpper()))
                {
                    string paramName = parameterMap[opeErrorNo.ToUpper()].parameterName;
                    transParamName = ResourceUtil.GetString(Strings.dialog_show, paramName);
                }
            }

            string title = ResourceUtil.GetString(Strings.dialog_title_ope_error);
            string cancelButton = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string transAlarmDetail = ResourceUtil.GetString(Strings.dialog_show_alarm_detail);

            List<string> items = new List<string>();

            if (!string.IsNullOrWhiteSpace(transParamName))
            {
                items.Add(transParamName);
            }
            items.Add(transAlarmDetail);

            string result = await ShowSelectActionSheetAsync(title, cancelButton, items.ToArray());

            if (transParamName.Equals(result))
            {
                string subCategoryId = string.Empty;
                Dictionary<string, string> parameterSubCategoryMap = inverterInfo.GetInverterDbData().GetMonitorParameterSubCategoryMap();

                if (parameterSubCategoryMap.ContainsKey(opeErrorNo.ToLower()))
                {
                    subCategoryId = parameterSubCategoryMap[opeErrorNo.ToLower()];
                }

                //ツリーデータを作り直しているため画面遷移処理はオーバーライド               
                if (this.GetType() != typeof(OperationMonitorViewModel))
                {
                    Dictionary<string, Object> param = new Dictionary<string, object>();
                    param.Add("Category", subCategoryId);
                    param.Add("ParameterNo", opeErrorNo);
                    ChangeNext(ApplicationDefine.FragmentId.SmartOperatorMonitor, param);
                }
                else
                {
                    ChangeCategoryPage(subCategoryId, opeErrorNo);
                }

            }
            else if (transAlarmDetail.Equals(result))
            {
                int alarmCode = inverterInfo.GetOperationErrorCode();

                string type = "ope";

                ShowAlarmDetailList(type, alarmCode);
            }

        }

        /// <summary>
        /// Minor faults offer only the detail choice, using the minor failure code.
        /// </summary>
        private async Task MinorFailureTap()
        {
            InverterInformation inverterInfo = InverterInformation.GetInstance();

            string title = ResourceUtil.GetString(Strings.dialog_title_minor_fault);
            string cancelButton = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string transAlarmDetail = ResourceUtil.GetString(Strings.dialog_show_alarm_detail);

            List<string> items = new List<string>();
            items.Add(transAlarmDetail);

            string result = await ShowSelectActionSheetAsync(title, cancelButton, items.ToArray());

            if (transAlarmDetail.Equals(result))
            {
                int alarmCode = inverterInfo.GetMinorFailureCode();

                string type = "alarm";

                ShowAlarmDetailList(type, alarmCode);
            }

        }

        /// <summary>
        /// A long tap skips the action sheet and opens alarm details after OK on a confirmation.
        /// Cancel, or the state "none", leaves type null, so nothing opens. The fault confirmation
        /// uses a different message resource from the alarm and oPE ones.
        /// </summary>
        public virtual async void AlarmLongTap()
        {
            LogUtil.d(logTag, "AlarmLongTap() ");
            InverterInformation inverterInfo = InverterInformation.GetInstance();

            string state = inverterInfo.GetCurrentAlarmStatus();
            int alarmCode = -1;
            string type = null;

            if ("fault".Equals(state))
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_confirm_show_alarm_detail), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    alarmCode = inverterInfo.GetFailureCode();
                    type = "fault";
                }
            }
            else if ("alarm".Equals(state))
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    alarmCode = inverterInfo.GetMinorFailureCode();
                    type = "alarm";
                }
            }
            else if ("ope".Equals(state))
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    alarmCode = inverterInfo.GetOperationErrorCode();
                    type = "ope";
                }
            }

            if (type != null)
            {
                ShowAlarmDetailList(type, alarmCode);
            }
        }

        /// <summary>
        /// String overload for callers that already hold the alarm code text, such as the long-tap
        /// alarm menu. A blank code does nothing.
        /// </summary>
        public void ShowAlarmDetailList(string alarmType, string alarmCode)
        {
            LogUtil.d(logTag, "ShowAlarmDetailList() ");

            InverterInformation inverterInfo = InverterInformation.GetInstance();

            if (!string.IsNullOrWhiteSpace(alarmCode))
            {
                // Looks up the detail record by the inverter's srg key, the alarm type and the
                // code. Navigation happens only when the record has at least one detail entry.
                DbAlarmDetailModel alarmInfo = DbAlarmInfo.GetTargetAlarmInfo(inverterInfo.GetInverterInfo().GetSrgKey(), alarmType, alarmCode);

                if (alarmInfo.alarmDetailList.Count > 0)
                {
                    // The current header title is passed on as the Title argument, and the
                    // operation panel is hidden before navigating.
                    string old_title = string.Empty;
                    if (HeaderStyle != null)
                    {
                        old_title = HeaderStyle.Title;
                    }
                    HideOperationPanel();

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("AlarmData", alarmInfo);
                    param.Add("Title", old_title);
                    GoNext(ApplicationDefine.FragmentId.AlarmDetailListForSmartOperator, param);
                }
            }
        }

        /// <summary>
        /// Integer overload: converts the numeric code to code text, then acts like the string
        /// overload. Fault and alarm codes go through the database alarm map for that type. A
        /// missing map or code leaves the text empty, so nothing opens.
        /// </summary>
        protected virtual void ShowAlarmDetailList(string alarmType, int alarmCode)
        {
            LogUtil.d(logTag, "ShowAlarmDetailList() ");

            InverterInformation inverterInfo = InverterInformation.GetInstance();
            string alarmCodeText = string.Empty;

            if ("fault".Equals(alarmType) || "alarm".Equals(alarmType))
            {
                Dictionary<int, string> alarmList = inverterInfo.GetInverterDbData().GetAlarmInfoMap(alarmType);

                if (alarmList != null && alarmList.ContainsKey(alarmCode))
                {
                    alarmCodeText = alarmList[alarmCode];
                }
            }
            else if ("ope".Equals(alarmType))
            {
                char padding = '0';
                // oPE codes are formatted directly. 3 becomes "oPE03" and 12 becomes "oPE12". 123
                // keeps three digits as "oPE123", because PadLeft only adds characters.
                alarmCodeText = "oPE" + alarmCode.ToString().PadLeft(2, padding);
            }

            if (!string.IsNullOrWhiteSpace(alarmCodeText))
            {
                DbAlarmDetailModel alarmInfo = DbAlarmInfo.GetTargetAlarmInfo(inverterInfo.GetInverterInfo().GetSrgKey(), alarmType, alarmCodeText);

                if (alarmInfo.alarmDetailList.Count > 0)
                {
                    string old_title = string.Empty;
                    if (HeaderStyle != null)
                    {
                        old_title = HeaderStyle.Title;
                    }
                    HideOperationPanel();

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("AlarmData", alarmInfo);
                    param.Add("Title", old_title);
                    GoNext(ApplicationDefine.FragmentId.AlarmDetailListForSmartOperator, param);
                }
            }
        }

        /// <summary>
        /// After confirmation, writes the value 8 to the register given by fixed id
        /// RNC_REG_ADDR_NUM. Only if that write succeeds does it clear the alarm flag through the
        /// model.
        /// </summary>
        public async void ResetAlarmAsync()
        {
            LogUtil.d(logTag, "ResetAlarmAsync() Start");

            if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm_alarm_reset_title), ResourceUtil.GetString(Strings.dialog_confirm_alarm_reset_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
            {
                string progress_message = ResourceUtil.GetString(Strings.dialog_progress_alarm_reset);
                ShowProgressDialogNoneCancel(progress_message);

                // Parsing binary "1000" in base 2 gives 8, a value with only bit 3 set.
                int forceWriteParamVal = Convert.ToInt32("1000", 2);
                int rncRegAddrValue = (InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(FixedIdCollection.RNC_REG_ADDR_NUM));
                int ret = await InverterModel.WriteRegAddressAsync(rncRegAddrValue, forceWriteParamVal);
                if (ret == Result.RESULT_SUCCESS)
                {
                    // The flag-off result replaces the write result, so the error check below
                    // reflects the last step that ran.
                    ret = await InverterModel.ResetAlarmFlagOffAsync();
                    DebugUtil.SetAlarm(false);
                }

                CloseDialog(null);

                // RESULT_RESEND_OVER is treated like success and shows no dialog, the same rule
                // the drive commands follow.
                switch (ret)
                {
                    case Result.RESULT_SUCCESS:
                    case Result.RESULT_RESEND_OVER:
                        break;
                    default:
                        await ShowErrorDialogAsync(Strings.dialog_error_reset_alarm);
                        break;
                }
            }

            LogUtil.d(logTag, "ResetAlarmAsync() End");
        }

        /// <summary>
        /// Called after a failed connection when no flash write is waiting for a reconnect.
        /// </summary>
        protected virtual void RestartScanDevice()
        {
        }

        /// <summary>
        /// Returns true for every connectType value.
        /// </summary>
        protected bool CheckBluetoothRequestFunction(int connectType)
        {
            return true;
        }

        /// <summary>
        /// Clears the static panel gate, so panel enable states wait for the next PanelUpDown. It
        /// then builds a status command from the monitoring register numbers and registers it with
        /// the connection manager.
        /// </summary>
        public void AddInverterStatusCommand()
        {
            LogUtil.d(logTag, "ReadInverterStatus() Start");

            alreadyFirstPanelOperation = false;
            InverterInformation invInfo = InverterInformation.GetInstance();
            InverterConnectionManager icm = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            MemobusCommandInfo statusCommand = MemobusCommandCreator.CreateGetStatusCommandInfo(invInfo.GetMonitoringRegNo());

            icm.AddStatusCommand(statusCommand);

            LogUtil.d(logTag, "ReadInverterStatus() End");
        }

        /// <summary>
        /// Removes the status command from the connection manager.
        /// </summary>
        public void DeleteInverterStatusCommand()
        {
            LogUtil.d(logTag, "DeleteInverterStatusCommand() Start");

            ApplicationInformation.GetInstance().GetInverterConnectionManager().DeleteStatusCommand();

            LogUtil.d(logTag, "DeleteInverterStatusCommand() End");
        }

        /// <summary>
        /// Decodes one status frame into InverterInformation and refreshes only what changed.
        /// Nothing happens for a null frame, missing database data or a missing alarm text map.
        /// Frames whose receive result is not success are ignored.
        /// </summary>
        public void UpdateInverterInfoStatus(MemobusCommandInfo recvInfo)
        {
            InverterInformation invInfo = InverterInformation.GetInstance();
            InverterDbData dbData = invInfo.GetInverterDbData();
            if ((recvInfo != null) && (dbData != null) && (dbData.GetAlarmTextMap() != null))
            {
                try
                {
                    if (recvInfo.GetReceiveResult() == Result.RESULT_SUCCESS)
                    {
                        int[] readData = recvInfo.GetCommand().GetReadData();
                        // Each value sits at the index returned by GetMonitorFixedIdIndex, so the
                        // read data must cover every listed fixed id. A shorter array throws
                        // IndexOutOfRangeException, which the catch below logs.
                        int opStatus = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.OP_STATUS)];
                        // The four flags are used only in the log line. For example, opStatus 0x15
                        // (binary 10101) gives run 1, reverse 0, ready 1 and oPE 1.
                        int opRunFlag = opStatus & 0x00000001;
                        int opReverseFlag = (opStatus & 0x00000002) >> 1;
                        int opReadyFlag = (opStatus & 0x00000004) >> 2;
                        int opoPEFlag = (opStatus & 0x00000010) >> 4;
                        int opFrequency = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.OUTPUT_FREQUENCY)];
                        int failureCode = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.FAILURE_CODE)];
                        int minorFailureCode = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.MINOR_FAILURE_CODE)];
                        int operationErrorCode = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.OPERATION_ERROR_CODE)];
                        int opRunOperation = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.RUN_OPERATION)];
                        int ratedCurrent = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.RATED_CURRENT)];
                        int opSelFreqOperation = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.SEL_FREQ_OPERATION)];
                        int opSelRunOperation = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.SEL_RUN_OPERATION)];
                        int memobusRunOperation = readData[invInfo.GetMonitorFixedIdIndex(FixedIdCollection.MEMOBUS_RUN_OPERATION)];

                        // The status data is copied before any setter runs, so the comparison
                        // further down sees the old values.
                        InverterStatusData invStatusData = new InverterStatusData(invInfo.GetInverterStatusData());
                        // The alarm state string is read before the codes are updated, so
                        // comparing it afterwards detects a state change. The three stored codes
                        // are compared as well. A switch from one fault code to another therefore
                        // counts even when the state string stays the same.
                        string currentAlarmStatus = invInfo.GetCurrentAlarmStatus();
                        invInfo.SetCurFrequency(opFrequency);
                        invInfo.SetInverterStatus(opStatus);
                        invInfo.SetRunOperation(opRunOperation);

                        int tmpFailureCode = invInfo.GetFailureCode();
                        int tmpMinorFailureCode = invInfo.GetMinorFailureCode();
                        int tmpOperationErrorCode = invInfo.GetOperationErrorCode();
                        invInfo.SetFailureCode(failureCode);
                        invInfo.SetMinorFailureCode(minorFailureCode);
                        invInfo.SetOperationErrorCode(operationErrorCode);
                        bool isChangedAlarmStatus = false;
                        if (!invInfo.GetCurrentAlarmStatus().Equals(currentAlarmStatus))
                        {
                            isChangedAlarmStatus = true;
                        }
                        else if (!tmpFailureCode.Equals(failureCode))
                        {
                            isChangedAlarmStatus = true;
                        }
                        else if (!tmpMinorFailureCode.Equals(minorFailureCode))
                        {
                            isChangedAlarmStatus = true;
                        }
                        else if (!tmpOperationErrorCode.Equals(operationErrorCode))
                        {
                            isChangedAlarmStatus = true;
                        }


                        invInfo.SetRatedCurrent(ratedCurrent);
                        invInfo.GetInverterStatusData().SetSelFrequencyOperation(opSelFreqOperation);
                        invInfo.GetInverterStatusData().SetSelRunOperation(opSelRunOperation);
                        invInfo.SetMemobusRunOperation(memobusRunOperation);

                        // Compares the whole status data with the copy taken before the update,
                        // using its Equals.
                        bool isChanged = !invInfo.GetInverterStatusData().Equals(invStatusData);
                        if((isChanged || isChangedAlarmStatus) && LogUtil.IsLogEnable)
                        {
                            LogUtil.d(logTag, "UpdateInverterInfoStatus()  [Run]:" + opRunFlag + " [Reverse]:" + opReverseFlag + " [Ready]:" + opReadyFlag + " [oPE]:" + opoPEFlag + " [Frequency]:" + opFrequency + " [Abnormality]:" + failureCode + " [MinorFailure No]:" + minorFailureCode + " [oPEE No]:" + operationErrorCode + " [freqOpe]:" + opSelFreqOperation + " [runOpe]:" + opSelRunOperation);
                        }
                        if (isChanged)
                        {
                            UpdateStatusUI();
                        }
                        // When the alarm changes, the banner is refreshed. Non-blank alarm text is
                        // also written to the operation history file under the ALM division.
                        if (isChangedAlarmStatus)
                        {
                            string alarmInfo = this.UpdateAlarmInfo();
                            if (!string.IsNullOrWhiteSpace(alarmInfo))
                            {
                                OperationHistoryLogUtil.OutputOperationHistoryFile("ALM", alarmInfo);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.e(logTag, "UpdateInverterInfoStatus() Exception", ex);
                }
            }
        }

        /// <summary>
        /// FaultTap and OpeErrorTap call these when the instance is an OperationMonitorViewModel,
        /// in place of navigating. Both overloads are empty here.
        /// </summary>
        protected virtual void ChangeCategoryPage(string categoryId)
        {

        }

        protected virtual void ChangeCategoryPage(string categoryId, string parameterNo)
        {

        }

        /// <summary>
        /// Placeholder row shown while data is being fetched.
        /// </summary>
        protected ParameterMonitorData CreateMonitoringRowData()
        {
            ParameterMonitorData data = new ParameterMonitorData
            {
                DataType = ParameterMonitorData.MonitorDataType.Monitoring,
                ParameterTitle = ResourceUtil.GetString(Strings.text_getting_data),
            };
            return data;
        }

        /// <summary>
        /// Placeholder row shown while a verify is running; same row type as the fetching
        /// placeholder.
        /// </summary>
        protected ParameterMonitorData CreateVerifyingRowData()
        {
            ParameterMonitorData data = new ParameterMonitorData
            {
                DataType = ParameterMonitorData.MonitorDataType.Monitoring,
                ParameterTitle = ResourceUtil.GetString(Strings.text_verify_during),
            };
            return data;
        }

        /// <summary>
        /// Builds a bound row from a line, starting with the default title and value colors. Its
        /// value text comes from ConvertParameterDisplayValue, and its star state from
        /// SettingIsFavoriteParameter.
        /// </summary>
        protected ParameterMonitorData CreateParameterRowData(ParameterLineData data)
        {
            ParameterMonitorData parameterData = new ParameterMonitorData()
            {
                DataType = ParameterMonitorData.MonitorDataType.MonitorData,
                IsAlarmData = data.IsAlarmData(),
                LineData = data,
                ParameterNo = data.GetParameterNo(),
                ParameterTitle = data.GetParameterName(),
                ParameterTitleTextColor = "#000000",
                ParameterBaseValue = data.GetParameterDisplayValue(),
                ParameterValue = ConvertParameterDisplayValue(data),
                ParameterValueTextColor = "#008CC8",
                IsFavorite = SettingIsFavoriteParameter(data),
                ItemTappedCommand = ItemTappedCommand,
                ItemLongTappedCommand = ItemLongTappedCommand,
                FavoriteClickCommand = FavoriteClickCommand,
            };
            // Numbers starting with "U" keep the default colors. For other rows, a non-editable
            // line gets #5A5A5A for both title and value. An editable but mismatched line changes
            // only the value color, to #FF5305.
            if (parameterData.ParameterNo.StartsWith("U"))
            {
                return parameterData;
            }
            if (!data.IsEdit())
            {
                parameterData.ParameterTitleTextColor = "#5A5A5A";
                parameterData.ParameterValueTextColor = "#5A5A5A";
            }
            else if (data.IsMismatch())
            {
                parameterData.ParameterValueTextColor = "#FF5305";
            }
            return parameterData;
        }

        /// <summary>
        /// A name of eight asterisks is the placeholder that UpdateFavoriteParameter stores for
        /// numbers missing from a map. For such rows the favorite lists for indexes 0 and 1 are
        /// searched, ignoring case. Other rows use the line's own favorite flag.
        /// </summary>
        private bool SettingIsFavoriteParameter(ParameterLineData data)
        {
            bool isFavorite = false;
            if (data.GetParameterName() != null && data.GetParameterName().Equals(StringUtils.Repeat("*", 8)))
            {
                for (int i = 0; i < 2; i++)
                {
                    foreach (string paramNo in InverterInformation.GetInstance().GetInverterDbData().GetFavoriteAll(i))
                    {
                        if (paramNo.EqualsIgnoreCase(data.GetParameterNo().ToLower()))
                        {
                            isFavorite = true;
                            break;
                        }
                    }
                    if (isFavorite)
                    {
                        break;
                    }
                }
            }
            else
            {
                isFavorite = data.IsFavoriteParameter();
            }
            return isFavorite;
        }

        /// <summary>
        /// Builds display text from the raw display value. When the decimal point is not -1 and the
        /// value is non-empty, MemobusUtils.CorrectDigitValue adjusts the digits. The value "----"
        /// is passed through unchanged.
        /// </summary>
        public string ConvertParameterDisplayValue(ParameterLineData data)
        {
            string parameterValue;
            string value = data.GetParameterDisplayValue();
            if (data.GetDecimalPoint() != -1 && StringUtils.IsNotEmpty(value))
            {
                int decimalPoint = data.GetDecimalPoint();
                if ("----".Equals(value))
                {
                    decimalPoint = 0;
                    parameterValue = value;
                }
                else 
                {
                    parameterValue = MemobusUtils.CorrectDigitValue(value, decimalPoint);

                }
            }
            else
            {
                parameterValue = value;
            }


            string transMagnification = string.Empty;
            if (data.IsTenHour())
            {
                transMagnification = ResourceUtil.GetString(Strings.space) + ResourceUtil.GetString(Strings.magnification_10);
            }

            // For non-alarm rows, an empty unit appends only the magnification text, which is set
            // when IsTenHour. A non-empty unit appends GetValueText(magnification, unit), but only
            // to a non-empty value. Any other unit appends just the magnification. Alarm rows
            // other than "----" become their alarm message.
            if (!data.IsAlarmData())
            {
                if (string.Empty.Equals(data.GetValueUnit()))
                {
                    parameterValue = parameterValue + transMagnification;
                }
                else if (StringUtils.IsNotEmpty(data.GetValueUnit()))
                {
                    if (!"".Equals(parameterValue))
                    {
                        parameterValue = parameterValue + MemobusUtils.GetValueText(transMagnification, data.GetValueUnit());
                    }

                }
                else
                {
                    parameterValue = parameterValue + transMagnification;
                }
            }
            else
            {
                if (!"----".Equals(parameterValue))
                {
                    parameterValue = MessageAlarmInfoUtil.GetAlarmMessage(parameterValue);
                }
            }
            return parameterValue;
        }

        /// <summary>
        /// Sets both colors on every call using the rules of CreateParameterRowData, so a row can
        /// move between states. Unlike that method, it has no exception for numbers starting with
        /// "U".
        /// </summary>
        public void UpdateParameterTextColor(ParameterLineData data, ParameterMonitorData monData)
        {
            if (!data.IsEdit())
            {
                monData.ParameterTitleTextColor = "#5A5A5A";
                monData.ParameterValueTextColor = "#5A5A5A";
                return;
            }
            else if (data.IsMismatch())
            {
                monData.ParameterTitleTextColor = "#000000";
                monData.ParameterValueTextColor = "#FF5305";
                return;
            }
            monData.ParameterTitleTextColor = "#000000";
            monData.ParameterValueTextColor = "#008CC8";
        }

        /// <summary>
        /// History values get the decimal correction only when a decimal point other than -1 is set
        /// and the value is non-empty. The unit text is appended in both cases.
        /// </summary>
        public string ConvertHistoryValue(OperationHistoryData data, string value)
        {
            string parameterValue = string.Empty;

            if (data.GetDecimalPoint() != -1 && StringUtils.IsNotEmpty(value))
            {
                parameterValue = MemobusUtils.GetValueText(MemobusUtils.CorrectDigitValue(value, data.GetDecimalPoint()), data.GetValueUnit());
            }
            else
            {
                parameterValue = MemobusUtils.GetValueText(value, data.GetValueUnit());
            }

            return parameterValue;
        }

        /// <summary>
        /// Row shown when a page has no parameters.
        /// </summary>
        protected ParameterMonitorData CreateEmptyRowData()
        {
            ParameterMonitorData data = new ParameterMonitorData
            {
                DataType = ParameterMonitorData.MonitorDataType.Empty,
                ParameterTitle = ResourceUtil.GetString(Strings.empty_parameter_text),
            };

            return data;
        }

        /// <summary>
        /// Spacer row whose only content is its height.
        /// </summary>
        protected ParameterMonitorData CreateSpaceRowData(double rowHeight)
        {
            ParameterMonitorData data = new ParameterMonitorData
            {
                DataType = ParameterMonitorData.MonitorDataType.SpaceRow,
                RowHeight = rowHeight,
            };

            return data;
        }

        /// <summary>
        /// Detaches this view model's commands from each row before removing the rows from the
        /// list.
        /// </summary>
        protected void ClearParameterDatas(IList<ParameterMonitorData> parameterDatas)
        {
            foreach (ParameterMonitorData data in parameterDatas)
            {
                data.ItemTappedCommand = null;
                data.ItemLongTappedCommand = null;
                data.FavoriteClickCommand = null;
            }
            parameterDatas.Clear();
        }

        protected virtual void TappedParameterListView(ParameterMonitorData data)
        {

        }

        /// <summary>
        /// Rows whose line data is not registered in the XML only show a toast. Otherwise the sheet
        /// always offers parameter details. It also offers alarm details for "U" rows that are
        /// flagged as alarm data and whose value is not void.
        /// </summary>
        protected virtual async void LongTappedParameterListView(ParameterMonitorData data)
        {
            if (data != null)
            {
                if (data.LineData.IsUnregistXml())
                {
                    ToastUtil.ShowToast(Strings.toast_error_parameter_detail_not_view);
                    return;
                }

                string option_parameterDetail = ResourceUtil.GetString(Strings.dialog_menu_selector);
                //[UI-5]Cancel追加対応
                string transCancel_short = ResourceUtil.GetString(Strings.dialog_button_cancel);
                string detailMenu = ResourceUtil.GetString(Strings.menu_long_tap_parameter_detail);
                string alarmMenu = ResourceUtil.GetString(Strings.menu_long_tap_alarm_detail);

                // Numbers starting with "U" open monitor documents and all others open parameter
                // documents. The alarm choice is only ever added for monitor documents.
                int docType = data.ParameterNo.StartsWith("U") ? ApplicationDefine.DocumentType.Monitor : ApplicationDefine.DocumentType.Parameter;
                List<string> items = new List<string>(new string[] { detailMenu });

                if (docType == ApplicationDefine.DocumentType.Monitor && data.IsAlarmData && !ParameterUtils.IsVoidData(data.ParameterValue))
                {
                    items.Add(alarmMenu);
                }

                string result = await ShowSelectActionSheetAsync(option_parameterDetail, transCancel_short, items.ToArray());

                if (result == detailMenu)
                {
                    HideOperationPanel();

                    // DocumentModel is disposed after the detail data is read and navigation is
                    // requested. Monitor rows read monitor details and other rows read setting
                    // details. A non-empty detail list leads to ParameterDetailA1, otherwise to
                    // ParameterDetailB.
                    using (DocumentModel docModel = new DocumentModel())
                    {
                        ParameterDetailData parameterDetailData;

                        int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

                        if (docType == ApplicationDefine.DocumentType.Monitor)
                        {
                            parameterDetailData = docModel.GetMonitorParameterDetailInfo(srgKey, data.ParameterNo);
                        }
                        else
                        {
                            parameterDetailData = docModel.GetParameterSettingDetailList(srgKey, data.ParameterNo);
                        }

                        InverterItem inverter = new InverterItem
                        {
                            Title = HeaderStyle.Title,
                        };

                        string destPage = parameterDetailData.ParameterDetailList != null && parameterDetailData.ParameterDetailList.Any() ? ApplicationDefine.FragmentId.ParameterDetailA1 : ApplicationDefine.FragmentId.ParameterDetailB;

                        GoNext(destPage, new Dictionary<string, object>
                        {
                            {Constants.DocumentArgumentKeys.DocumentType, docType},
                            {Constants.BasicArgumentKeys.InverterItem, inverter },
                            {Constants.DocumentArgumentKeys.ParameterDetailData, parameterDetailData },
                            {Constants.DocumentArgumentKeys.IsSearchIcon, false }
                        });
                    }
                }
                //alarm detail
                else if (result == alarmMenu)
                {
                    HideOperationPanel();
                    // The alarm code is parsed from the raw base value. If that yields nothing,
                    // the minor-failure parser is tried. The type passed on is always "fault".
                    string alarmCode = MessageAlarmInfoUtil.GetAlarmCode(data.ParameterBaseValue);
                    if (StringUtils.IsEmpty(alarmCode))
                    {
                        alarmCode = MessageAlarmInfoUtil.GetAlarmCodeForMinorFailure(data.ParameterBaseValue);
                    }

                    ShowAlarmDetailList("fault", alarmCode);
                }

            }

        }

        /// <summary>
        /// Builds the arguments for a monitor detail screen: the title "No : Title", the value and
        /// IsBitData. For bit data it adds an IsBitN and BitDescriptionN pair for each described
        /// bit from 0 to 7.
        /// </summary>
        protected Dictionary<string, Object> CreateMonitorDetailParameter(ParameterMonitorData data)
        {
            Dictionary<string, Object> param = new Dictionary<string, Object>();

            param.Add("Title", string.Format(data.ParameterNo + " : " + data.ParameterTitle));
            param.Add("ParameterValue", data.ParameterValue);

            bool isBitData = false;
            List<DbPagerParameterModel.Category.SubCategory.Item.BitInfo> bitInfoList = DbPagerMonitorParameter.GetMonitorParameterBitInfo(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), data.ParameterNo);
            // Bit data needs both bit info and number format 2. The value is then read as an
            // eight-character string with bit 7 first. For "00000101", bit 0 reads index 7 and bit
            // 2 reads index 5, so both are true and the rest false. A shorter value makes
            // Substring throw ArgumentOutOfRangeException.
            if (bitInfoList.Any() && data.LineData.GetNumberDisplayFormat() == NumberFormat2)
            {
                isBitData = true;

                foreach (DbPagerParameterModel.Category.SubCategory.Item.BitInfo bitInfo in bitInfoList)
                {
                    switch (bitInfo.bitPosition)
                    {
                        case "0":
                            // If a bit position appears twice in the bit info list, only its first
                            // description is kept.
                            if (param.ContainsKey("IsBit0"))
                            {
                                break;
                            }
                            param.Add("IsBit0", data.ParameterValue.Substring(7, 1) == "1" ? true : false);
                            param.Add("BitDescription0", bitInfo.bitDesc);
                            break;
                        case "1":
                            if (param.ContainsKey("IsBit1"))
                            {
                                break;
                            }
                            param.Add("IsBit1", data.ParameterValue.Substring(6, 1) == "1" ? true : false);
                            param.Add("BitDescription1", bitInfo.bitDesc);
                            break;
                        case "2":
                            if (param.ContainsKey("IsBit2"))
                            {
                                break;
                            }
                            param.Add("IsBit2", data.ParameterValue.Substring(5, 1) == "1" ? true : false);
                            param.Add("BitDescription2", bitInfo.bitDesc);
                            break;
                        case "3":
                            if (param.ContainsKey("IsBit3"))
                            {
                                break;
                            }
                            param.Add("IsBit3", data.ParameterValue.Substring(4, 1) == "1" ? true : false);
                            param.Add("BitDescription3", bitInfo.bitDesc);
                            break;
                        case "4":
                            if (param.ContainsKey("IsBit4"))
                            {
                                break;
                            }
                            param.Add("IsBit4", data.ParameterValue.Substring(3, 1) == "1" ? true : false);
                            param.Add("BitDescription4", bitInfo.bitDesc);
                            break;
                        case "5":
                            if (param.ContainsKey("IsBit5"))
                            {
                                break;
                            }
                            param.Add("IsBit5", data.ParameterValue.Substring(2, 1) == "1" ? true : false);
                            param.Add("BitDescription5", bitInfo.bitDesc);
                            break;
                        case "6":
                            if (param.ContainsKey("IsBit6"))
                            {
                                break;
                            }
                            param.Add("IsBit6", data.ParameterValue.Substring(1, 1) == "1" ? true : false);
                            param.Add("BitDescription6", bitInfo.bitDesc);
                            break;
                        case "7":
                            if (param.ContainsKey("IsBit7"))
                            {
                                break;
                            }
                            param.Add("IsBit7", data.ParameterValue.Substring(0, 1) == "1" ? true : false);
                            param.Add("BitDescription7", bitInfo.bitDesc);
                            break;
                        default:
                            break;
                    }
                }
            }


            param.Add("IsBitData", isBitData);

            return param;
        }

        /// <summary>
        /// Persists a star change and copies it into the cached database lists. Numbers starting
        /// with "u" in any case are handled as monitor parameters; all others as setting
        /// parameters.
        /// </summary>
        private void UpdateFavoriteParameter(bool isFavorite, string parameterNo, string parameterName)
        {
            LogUtil.d(logTag, "UpdateFavoriteParameter() Start");

            string paramNoLower = parameterNo.ToLower();
            Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> monitorParameterMap = InverterInformation.GetInstance().GetInverterDbData().GetMonitorParameterMap();
            bool isMonitorParameter = false;
            if (paramNoLower.StartsWith("u"))
            {
                isMonitorParameter = true;
            }

            if (isMonitorParameter)
            {
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> paramMap = monitorParameterMap;
                // A number missing from the map gets a placeholder item named with eight
                // asterisks, keyed in lower case. SettingIsFavoriteParameter recognises that name.
                if (!paramMap.ContainsKey(paramNoLower))
                {
                    DbPagerParameterModel.Category.SubCategory.Item item = new DbPagerParameterModel.Category.SubCategory.Item();
                    item.isFavoriteParameter = isFavorite;
                    item.parameterName = StringUtils.Repeat("*", 8);
                    item.parameterNo = parameterNo;
                    paramMap.Add(paramNoLower, item);
                }

                if (isFavorite)
                {
                    DbPagerParameterCommonProcessing.InsertFavoriteParameter(parameterNo, DbConstantInfo.ParameterType.MonitorParameter.ToString());
                    InverterModel.SetMonitorParameterEditMap(parameterNo, true);
                }
                else
                {
                    DbPagerParameterCommonProcessing.DeleteFavoriteParameter(parameterNo, DbConstantInfo.ParameterType.MonitorParameter.ToString());
                    InverterModel.SetMonitorParameterEditMap(parameterNo, false);
                }

                // After the database insert or delete, the cached monitor favorites are reloaded
                // from the database.
                DbPagerParameterModel monitorAllList = InverterInformation.GetInstance().GetInverterDbData().GetMonitorAllList();
                List<string> favoriteAll = DbPagerMonitorParameter.GetFavoriteAll();
                InverterInformation.GetInstance().GetInverterDbData().SetFavoriteAll(DbConstantInfo.ParameterType.MonitorParameter, favoriteAll);

                bool isChange = false;
                // Subcategory U0 in the first category gathers starred monitors. The first match
                // outside U0 is updated, added to U0 unless U0 already holds it, and the search
                // stops. Matches inside U0 are updated without stopping. Unstarring leaves the
                // item in U0 with its flag cleared, and CreateShowHidesAttributeFavoriteData
                // filters on that flag.
                var subCategory = monitorAllList.categoryList[0].subCategoryList.FirstOrDefault((DbPagerParameterModel.Category.SubCategory x) => x.subCategoryId.Equals("U0"));
                var item2 = subCategory.parameterList.FirstOrDefault((DbPagerParameterModel.Category.SubCategory.Item x) => x.parameterNo.Equals(parameterNo));

                foreach (DbPagerParameterModel.Category pagerCategory in monitorAllList.categoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory pagerSubCategory in pagerCategory.subCategoryList)
                    {
                        foreach (DbPagerParameterModel.Category.SubCategory.Item pagerItem in pagerSubCategory.parameterList)
                        {
                            if (pagerItem.parameterNo.Equals(parameterNo))
                            {
                                pagerItem.isFavoriteParameter = isFavorite;
                                pagerItem.parameterName = parameterName;
                                if (!pagerSubCategory.subCategoryId.Equals("U0"))
                                {
                                    if (item2 == null)
                                    {
                                        subCategory.parameterList.Add(pagerItem);
                                    }
                                    isChange = true;
                                    break;
                                }

                            }
                        }
                        if (isChange)
                        {
                            break;
                        }
                    }
                    if (isChange)
                    {
                        break;
                    }
                }
            }
            else
            {
                InverterDbData inverterDbData = InverterInformation.GetInstance().GetInverterDbData();

                // The star-only map is used in star mode and the full map otherwise. Any
                // placeholder is added to whichever map is chosen.
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> paramMap = IsStarParameter() ? inverterDbData.GetParameterParameterMapStarOnly() : inverterDbData.GetParameterParameterMap();
                if (!paramMap.ContainsKey(paramNoLower))
                {
                    DbPagerParameterModel.Category.SubCategory.Item item = new DbPagerParameterModel.Category.SubCategory.Item();
                    item.isFavoriteParameter = isFavorite;
                    item.parameterName = StringUtils.Repeat("*", 8);
                    item.parameterNo = parameterNo;
                    paramMap.Add(paramNoLower, item);
                }

                if (isFavorite)
                {
                    DbPagerParameterCommonProcessing.InsertFavoriteParameter(parameterNo, DbConstantInfo.ParameterType.Parameter.ToString());
                    InverterModel.SetParameterParameterEditMap(parameterNo, true);
                }
                else
                {
                    DbPagerParameterCommonProcessing.DeleteFavoriteParameter(parameterNo, DbConstantInfo.ParameterType.Parameter.ToString());
                    InverterModel.SetParameterParameterEditMap(parameterNo, false);
                }

                var parameterParameterMap = InverterInformation.GetInstance().GetInverterDbData();
                // The full list is searched in both modes. The first match gets the new flag. If
                // the show/hide list has its category and subcategory, the matching line there is
                // updated too, and then the search stops.
                var parameterAllListWithStar = GetParameterAllListWithStar(false);

                bool isChange = false;
                foreach (DbPagerParameterModel.Category pagerCategory in parameterAllListWithStar.categoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory pagerSubCategory in pagerCategory.subCategoryList)
                    {
                        foreach (DbPagerParameterModel.Category.SubCategory.Item pagerItem in pagerSubCategory.parameterList)
                        {
                            if (pagerItem.parameterNo.Equals(parameterNo))
                            {
                                pagerItem.isFavoriteParameter = isFavorite;
                                var shows = InverterInformation.GetInstance().GetInverterDbData().GetParameterShowHideList();
                                if (shows.ContainsKey(pagerCategory.categoryId) && shows[pagerCategory.categoryId].ContainsKey(pagerSubCategory.subCategoryId))                               
                                {
                                    shows[pagerCategory.categoryId][pagerSubCategory.subCategoryId].FirstOrDefault((ParameterLineData x) => x.GetParameterNo().ToLower().Equals(parameterNo.ToLower())).SetIsFavoriteParameter(isFavorite);
                                }
                                isChange = true;
                                break;
                            }
                        }
                        if (isChange)
                        {
                            break;
                        }
                    }
                    if (isChange)
                    {
                        break;
                    }
                }
                // Cached setting-parameter favorites are reloaded from the database after the
                // change.
                List<string> FavoriteAll = DbPagerParameterSetting.GetFavoriteAll();
                inverterDbData.SetFavoriteAll(DbConstantInfo.ParameterType.Parameter, FavoriteAll);

            }
            LogUtil.d(logTag, "UpdateFavoriteParameter() End");
        }

        protected virtual void UpdateFavoriteForMultiData(bool isFavorite, string parameterNo)
        {

        }

        /// <summary>
        /// Disconnects before closing the panel and going back to the app home.
        /// </summary>
        protected async void ExecuteHomeBack()
        {
            await DisconnectInverterAsync();

            CloseOperationPanel();
            GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.None);
        }

        protected void StopMonitorAction()
        {
            StopDrive();
        }

        protected void RotateForwardAction()
        {
            StartDriveFwd();
        }

        protected void RotateReverseAction()
        {
            StartDriveRev();
        }

        protected void FrequencyReferenceAction()
        {
            ChangeFrequency();
        }

        protected void OparationAction()
        {
            AquireOperation();
        }

        /// <summary>
        /// Builds the banner text for the current alarm state, applies it with SetAlarmInfo and
        /// returns it. The result is empty for "none", for unknown states and when database data is
        /// missing. Unknown states leave the banner untouched.
        /// </summary>
        protected string UpdateAlarmInfo()
        {
            string alarmInfo = string.Empty;

            InverterInformation inverterInfo = InverterInformation.GetInstance();
            if (inverterInfo.GetInverterDbData() != null)
            {
                string alarmCode = string.Empty;
                string alarmStatus = inverterInfo.GetCurrentAlarmStatus();

                switch (alarmStatus)
                {
                    case "none":
                        SetAlarmInfo(alarmStatus, alarmInfo);
                        break;
                    case "fault":
                        {
                            // Fault: the failure code maps to a code string, then to "code text"
                            // if the text map has an entry. A failure code with no mapping uses
                            // the alarm_bar_fault_title resource with the code in hex; for example
                            // failure code 26 is formatted as "1A".
                            Dictionary<int, string> alarmList = inverterInfo.GetInverterDbData().GetAlarmInfoMap(alarmStatus);
                            if (alarmList.ContainsKey(inverterInfo.GetFailureCode()))
                            {
                                alarmCode = alarmList[inverterInfo.GetFailureCode()];
                            }

                            if (!string.IsNullOrWhiteSpace(alarmCode))
                            {
                                Dictionary<string, string> alarmTextList = inverterInfo.GetInverterDbData().GetAlarmTextMap()[alarmStatus];

                                alarmInfo = alarmCode;
                                if (alarmTextList.ContainsKey(alarmCode))
                                {
                                    alarmInfo = alarmCode + " " + alarmTextList[alarmCode];
                                }

                                if (!string.IsNullOrWhiteSpace(alarmInfo))
                                {
                                    SetAlarmInfo(alarmStatus, alarmInfo);
                                }
                            }
                            else
                            {
                                alarmInfo = ResourceUtil.GetString(Strings.alarm_bar_fault_title, inverterInfo.GetFailureCode().ToString("X"));
                                SetAlarmInfo(alarmStatus, alarmInfo);
                            }
                        }
                        break;
                    case "alarm":
                        {
                            // Minor fault: same steps as for a fault, but using the minor failure
                            // code and the minor-fault title resource.
                            Dictionary<int, string> alarmList = inverterInfo.GetInverterDbData().GetAlarmInfoMap(alarmStatus);
                            if (alarmList.ContainsKey(inverterInfo.GetMinorFailureCode()))
                            {
                                alarmCode = alarmList[inverterInfo.GetMinorFailureCode()];
                            }

                            if (!string.IsNullOrWhiteSpace(alarmCode))
                            {
                                Dictionary<string, string> alarmTextList = inverterInfo.GetInverterDbData().GetAlarmTextMap()[alarmStatus];

                                alarmInfo = alarmCode;
                                if (alarmTextList.ContainsKey(alarmCode))
                                {
                                    alarmInfo = alarmCode + " " + alarmTextList[alarmCode];
                                }

                                if (!string.IsNullOrWhiteSpace(alarmInfo))
                                {
                                    SetAlarmInfo(alarmStatus, alarmInfo);
                                }
                            }
                            else
                            {
                                alarmInfo = ResourceUtil.GetString(Strings.alarm_bar_minor_fault_title, inverterInfo.GetMinorFailureCode().ToString("X"));
                                SetAlarmInfo(alarmStatus, alarmInfo);
                            }
                        }
                        break;
                    case "ope":
                        {
                            char padding = '0';
                            // oPE: the operation error code is padded with zeros to two digits and
                            // followed by the generic oPE message; 5 gives "oPE05".
                            alarmCode = "oPE" + inverterInfo.GetOperationErrorCode().ToString().PadLeft(2, padding);

                            alarmInfo = alarmCode + " " + ResourceUtil.GetString(Strings.alarm_show_ope_error);
                            SetAlarmInfo(alarmStatus, alarmInfo);
                        }
                        break;
                    default:
                        break;
                }
            }
            return alarmInfo;
        }

        /// <summary>
        /// Hiding leaves AlarmInfo and the background as they were. Only the fault state shows the
        /// reset button.
        /// </summary>
        private void SetAlarmInfo(string type, string value)
        {
            if (!IsEnabledAlarmArea || "none".Equals(type))
            {
                IsVisibleAlarmArea = false;
                IsVisibleAlarmReset = false;
            }
            else if ("fault".Equals(type))
            {
                IsVisibleAlarmArea = true;
                IsVisibleAlarmReset = true;
                AlarmAreaBackgroundColor = AlarmBackgroundColor;
                AlarmInfo = value;
            }
            else
            {
                IsVisibleAlarmArea = true;
                IsVisibleAlarmReset = false;
                AlarmAreaBackgroundColor = MinorFaultBackgroundColor;
                AlarmInfo = value;
            }
        }

        /// <summary>
        /// Copies the shared status into the bound properties. Once the panel gate is open, it
        /// enables buttons 1 to 4 only when both the frequency and the run selection equal
        /// SelectOperation.MemobusComm, the same test as IsOperationMode.
        /// </summary>
        private void UpdateStatusUI()
        {
            LogUtil.d(logTag, "UpdateStatusUI() Start");

            InverterInformation invInfo = InverterInformation.GetInstance();

            StatusMonitorConnectType = ApplicationInformation.GetInstance().GetInverterConnectionManager().GetConnectType();
            StatusMonitorRunReady = invInfo.GetInverterStatusData().GetRunReady();
            StatusMonitorRunStatus = invInfo.GetInverterStatusData().GetRunState();
            StatusMonitorRotateStatus = invInfo.GetInverterStatusData().GetRotateDirection();
            int opSelFreqOperation = invInfo.GetInverterStatusData().GetSelFrequencyOperation();
            int opSelRunOperation = invInfo.GetInverterStatusData().GetSelRunOperation();
            StatusMonitorFrequencyOperation = (SelectOperation)Enum.ToObject(typeof(SelectOperation), opSelFreqOperation);
            StatusMonitorRunOperation = (SelectOperation)Enum.ToObject(typeof(SelectOperation), opSelRunOperation);
            if (alreadyFirstPanelOperation)
            {
                LogUtil.d(logTag, "UpdateStatusUI() Panel");
                if (PanelStyle != null)
                {
                    if ((opSelFreqOperation == (int)SelectOperation.MemobusComm) && (opSelRunOperation == (int)SelectOperation.MemobusComm))
                    {
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction1 = true;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction2 = true;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction3 = true;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction4 = true;
                    }
                    else
                    {
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction1 = false;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction2 = false;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction3 = false;
                        (PanelStyle as OperationPanelStyle).IsEnabledFunction4 = false;
                    }
                    RefreshPanelStyle();
                }
            }

            LogUtil.d(logTag, "UpdateStatusUI() End");
        }

        /// <summary>
        /// If the user has not yet agreed to inverter control, a warning dialog is shown, and only
        /// an explicit false result cancels; a null result continues. Stopping needs the operation
        /// right but not the ready flag.
        /// </summary>
        public async void StopDrive()
        {
            InverterInformation invInfo = InverterInformation.GetInstance();

            if (!invInfo.IsAgreeInverterControl())
            {
                object dialogResult = await ShowDialogAsync(ApplicationDefine.DialogId.WarningDrive, null);
                if (dialogResult != null && (bool)dialogResult == false)
                {
                    return;
                }
            }

            InverterStatusData statusData = invInfo.GetInverterStatusData();

            if ((int)SelectOperation.MemobusComm != statusData.GetSelFrequencyOperation() || (int)SelectOperation.MemobusComm != statusData.GetSelRunOperation())
            {
                await ShowErrorDialogAsync(Strings.dialog_error_no_right_operation);
                return;
            }

            string progress_message = ResourceUtil.GetString(Strings.dialog_progress_inverter_stop);
            ShowProgressDialogNoneCancel(progress_message);

            int result = await InverterModel.StopDriveAsync();

            CloseDialog(null);

            switch (result)
            {
                case Result.RESULT_SUCCESS:
                case Result.RESULT_RESEND_OVER:
                    break;
                default:
                    await ShowErrorDialogAsync(Strings.dialog_error_inverter_stop);
                    break;
            }

            // The debug run flag and the operation history entry are written even when the stop
            // request failed.
            DebugUtil.SetRun(false);

            OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe,
                    Component.Memobus.Constants.OpeHistDivOpeStop);


        }

        /// <summary>
        /// Checks run in order: agreement, ready flag, operation right, and a Stop run state
        /// whenever the Mbus run state is Stop. A running inverter is asked to change direction. A
        /// stopped one is asked to start forward after a confirmation.
        /// </summary>
        public async void StartDriveFwd()
        {
            InverterInformation invInfo = InverterInformation.GetInstance();
            string operation = Component.Memobus.Constants.OpeHistDivOpeRun;

            if (!invInfo.IsAgreeInverterControl())
            {
                object result = await ShowDialogAsync(ApplicationDefine.DialogId.WarningDrive, null);
                if (result != null && (bool)result == false)
                {
                    return;
                }
            }


            InverterStatusData statusData = invInfo.GetInverterStatusData();

            if (!statusData.GetRunReady())
            {
                await ShowErrorDialogAsync(Strings.dialog_error_not_ready);
                return;
            }

            if ((int)SelectOperation.MemobusComm != statusData.GetSelFrequencyOperation() || (int)SelectOperation.MemobusComm != statusData.GetSelRunOperation())
            {
                await ShowErrorDialogAsync(Strings.dialog_error_no_right_operation);
                return;
            }

            // If the Mbus run state says Stop while the run state does not, the command is blocked
            // with the switch-rotate error.
            if (RunState.Stop.Equals(statusData.GetMbusRunState()))
            {
                if (!RunState.Stop.Equals(statusData.GetRunState()))
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_switch_rotate);
                    return;
                }
            }

            if (RunState.Run.Equals(statusData.GetRunState()))
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_confirm_inverter_direction_change_forward_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    // The direction change sends ChangeDriveRunRotate(true) with no progress
                    // dialog. RESULT_RESEND_OVER shows no error.
                    switch (await InverterModel.ChangeDriveRunRotate(true))
                    {
                        case Result.RESULT_SUCCESS:
                        case Result.RESULT_RESEND_OVER:
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_switch_rotate);
                            break;
                    }

                    // Once the user confirms, the debug flags and history entry are written
                    // whatever the request returned.
                    DebugUtil.SetRun(true);
                    DebugUtil.SetForward(true);

                    OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe
                            ,operation 
                            );
                }
            }
            else
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm_inverter_run_title), ResourceUtil.GetString(Strings.dialog_confirm_inverter_run_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    string progress_message = ResourceUtil.GetString(Strings.dialog_progress_inverter_connect);
                    ShowProgressDialogNoneCancel(progress_message);

                    int result = await InverterModel.StartDriveAsync(true);

                    CloseDialog(null);
                    switch (result)
                    {
                        case Result.RESULT_SUCCESS:
                        case Result.RESULT_RESEND_OVER:
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_inverter_run);
                            break;
                    }

                    DebugUtil.SetRun(true);
                    DebugUtil.SetForward(true);

                    OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe
                            ,operation
                            );
                }
            }
        }

        /// <summary>
        /// Same flow as StartDriveFwd, using false for the direction argument and the reverse
        /// history division.
        /// </summary>
        public async void StartDriveRev()
        {
            InverterInformation invInfo = InverterInformation.GetInstance();
            string operation = Component.Memobus.Constants.OpeHistDivOpeRev;

            if (!invInfo.IsAgreeInverterControl())
            {
                object result = await ShowDialogAsync(ApplicationDefine.DialogId.WarningDrive, null);
                if (result != null && (bool)result == false)
                {
                    return;
                }
            }


            InverterStatusData statusData = invInfo.GetInverterStatusData();

            if (!statusData.GetRunReady())
            {
                await ShowErrorDialogAsync(Strings.dialog_error_not_ready);
                return;
            }

            if ((int)SelectOperation.MemobusComm != statusData.GetSelFrequencyOperation() || (int)SelectOperation.MemobusComm != statusData.GetSelRunOperation())
            {
                await ShowErrorDialogAsync(Strings.dialog_error_no_right_operation);
                return;
            }

            if (RunState.Stop.Equals(statusData.GetMbusRunState()))
            {
                if (!RunState.Stop.Equals(statusData.GetRunState()))
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_switch_rotate);
                    return;
                }
            }


            if (RunState.Run.Equals(statusData.GetRunState()))
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_confirm_inverter_direction_change_reverse_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    switch (await InverterModel.ChangeDriveRunRotate(false))
                    {
                        case Result.RESULT_SUCCESS:
                        case Result.RESULT_RESEND_OVER:
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_switch_rotate);
                            break;
                    }

                    DebugUtil.SetRun(true);
                    DebugUtil.SetForward(false);

                    OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe
                            ,operation 
                            );
                }
            }
            else
            {
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm_inverter_run_title), ResourceUtil.GetString(Strings.dialog_confirm_inverter_run_message), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    string progress_message = ResourceUtil.GetString(Strings.dialog_progress_inverter_connect);
                    ShowProgressDialogNoneCancel(progress_message);

                    int result = await InverterModel.StartDriveAsync(false);

                    CloseDialog(null);
                    switch (result)
                    {
                        case Result.RESULT_SUCCESS:
                        case Result.RESULT_RESEND_OVER:
                            break;
                        default:
                            await ShowErrorDialogAsync(Strings.dialog_error_inverter_run);
                            break;
                    }

                    DebugUtil.SetRun(true);
                    DebugUtil.SetForward(false);

                    OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe
                            ,operation 
                            );
                }
            }
        }

        /// <summary>
        /// Reads the current frequency reference with its limits and attributes and opens an editor
        /// dialog on a copy. It writes the edited value when the dialog returns one.
        /// </summary>
        public async void ChangeFrequency()
        {
            if (!InverterInformation.GetInstance().IsAgreeInverterControl())
            {
                object result = await ShowDialogAsync(ApplicationDefine.DialogId.WarningDrive, null);
                if (result != null && (bool)result == false)
                {
                    return;
                }
            }

            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty, null);

            FrequencyData frequencyData = await InverterModel.ReadFrequencyAsync();

            CloseDialog(null);

            switch (frequencyData.GetResult())
            {
                case Result.RESULT_SUCCESS:
                    // The base display attribute is stored as the number display format and also
                    // picks the dialog: 0 opens "D01062", any other value "D01063".
                    int input_type = frequencyData.GetNewAttributeData().GetDisplayAttributeDetailValue(NewAttributeData.ParameterDisplayAttributeEnum.Base);
                    int curValue = frequencyData.GetCurValue();
                    int minValue = frequencyData.GetMinValue();
                    int maxValue = frequencyData.GetMaxValue();
                    int initValue = frequencyData.GetDefValue();
                    int decimalPoint = frequencyData.GetNewAttributeData().GetDisplayAttributeDetailValue(NewAttributeData.ParameterDisplayAttributeEnum.DecimalPoint);
                    int unitId = frequencyData.GetNewAttributeData().GetUnitId();
                    ParameterLineData data0 = new ParameterLineData();
                    data0.SetParameterName(ResourceUtil.GetString(Strings.action_panel_frequency_reference));
                    data0.SetParameterValue(curValue);
                    data0.SetValueMin(minValue);
                    data0.SetValueMax(maxValue);
                    data0.SetValueInit(initValue);
                    data0.SetDecimalPoint(decimalPoint);
                    data0.SetNumberDisplayFormat(input_type);
                    data0.SetUnitId(unitId);
                    
                    // The dialog receives the result of Clone, not data0.
                    ParameterLineData paramData = data0.Clone();


                    Dictionary<string, Object> param = new Dictionary<string, Object>
                    {
                        { "key_data_order", paramData },
                        { UI.Dialog.ParameterEditorDialogViewModel.KeyShoildValueChange, true }
                    };

                    string key = input_type == 0 ? "D01062" : "D01063";
                    // The callback runs when the dialog returns. Only a dictionary holding a
                    // ParameterLineData under KeyRetParameterData leads to a write; any other
                    // result writes nothing.
                    ShowDialog(key, param, async (res) =>
                    {
                        if (res is Dictionary<string, object> result)
                        {
                            if (result.ContainsKey(UI.Dialog.ParameterEditorDialogViewModel.KeyRetParameterData))
                            {
                                if (result[UI.Dialog.ParameterEditorDialogViewModel.KeyRetParameterData] is ParameterLineData retData)
                                {
                                    int val = retData.GetParameterValue();

                                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_parameter_settings), string.Empty, null);

                                    int writeResult = await InverterModel.WriteFrequencyAsync(val);

                                    CloseDialog(null);
                                    // Only a successful write is logged to history. RESULT_ERROR
                                    // shows an error; RESULT_RESEND_OVER and other codes are
                                    // silent.
                                    switch (writeResult)
                                    {
                                        case Result.RESULT_SUCCESS:
                                            OperationHistoryLogUtil.OutputOperationHistoryFile(Component.Memobus.Constants.OpeHistDivOpe
                                                    , Component.Memobus.Constants.OpeHistDivOpeFreq
                                                    );
                                            break;
                                        case Result.RESULT_ERROR:
                                            await ShowErrorDialogAsync(Strings.dialog_error_frequency_setting);
                                            break;
                                        case Result.RESULT_RESEND_OVER:
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    });
                    // Clearing the local variable does not affect the dialog, which already
                    // received the object.
                    paramData = null;
                    break;
                // A read that ends in resend-over is silent. Any other failure shows the
                // setting-dialog error.
                case Result.RESULT_RESEND_OVER:
                    break;
                default:
                    await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                    break;
            }
        }

        /// <summary>
        /// Toggles the operation right. It reads the current frequency and run selections. If both
        /// are already MemobusComm it offers to release them by rollback; otherwise it offers to
        /// request them.
        /// </summary>
        public async void AquireOperation()
        {
            InverterInformation invInfo = InverterInformation.GetInstance();

            if (!invInfo.IsAgreeInverterControl())
            {
                object result = await ShowDialogAsync(ApplicationDefine.DialogId.WarningDrive, null);
                if (result != null && (bool)result == false)
                {
                    return;
                }
            }

            string progress_message = ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data);
            ShowProgressDialogNoneCancel(progress_message);

            ResultReadFreqRunOperationData readData = await InverterModel.ReadFreqRunOperationAsync();

            int readResult = readData.result;
            // A failed read shows an error only for RESULT_ERROR, then closes the progress dialog
            // and stops.
            if (readResult != Result.RESULT_SUCCESS)
            {
                if (readResult == Result.RESULT_ERROR)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_data);
                }

                CloseDialog(null);
                return;
            }

            int nowFreqOpe = readData.freqOperation;
            int nowRunOpe;
            nowRunOpe = readData.runOperation;
            int rollbackFreqOpe = -1;
            int rollbackRunOpe = -1;

            // True when both current selections equal MemobusComm, the state that StopDrive and
            // the start commands require.
            bool isRelease = ((int)SelectOperation.MemobusComm == nowFreqOpe) && ((int)SelectOperation.MemobusComm == nowRunOpe);

            // Release path: the default values of the two selection parameters become the rollback
            // targets, read while the progress dialog is still open. A failed read stops the flow.
            if (isRelease)
            {
                string[] values = {
                    InverterInformation.GetInstance().GetFixedId().GetSelectFreqOperation(),
                    InverterInformation.GetInstance().GetFixedId().GetSelectRunOperation()
                };
                ValueData getResult = await InverterModel.GetParamDefaultValueAsync(values);

                CloseDialog(null);
                if (getResult.GetResult() != Result.RESULT_SUCCESS)
                {
                    if (getResult.GetResult() == Result.RESULT_ERROR)
                    {
                        await ShowErrorDialogAsync(Strings.dialog_error_data);
                    }
                    return;
                }
                rollbackFreqOpe = getResult.GetValues()[0];
                rollbackRunOpe = getResult.GetValues()[1];
            }
            else
            {
                CloseDialog(null);
            }

            if (!isRelease)
            {
                // Request path: after confirmation, the current selections are sent with
                // RequestOperationAsync. WROTE_REQUEST_OPERATION shows a toast and
                // WROTE_ERROR_REQUEST_OPERATION an error dialog; any other event shows nothing.
                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), ResourceUtil.GetString(Strings.dialog_confirm_acquire_operation), ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    progress_message = ResourceUtil.GetString(Strings.dialog_progress_operation_request);
                    ShowProgressDialogNoneCancel(progress_message);

                    InverterEvent.Event evt = await InverterModel.RequestOperationAsync(nowFreqOpe, nowRunOpe);

                    CloseDialog(null);
                    if (evt == InverterEvent.Event.WROTE_REQUEST_OPERATION)
                    {
                        ToastUtil.ShowToast(Strings.toast_success_operation_request);
                        DebugUtil.SetOpe(true);
                    }
                    else if (evt == InverterEvent.Event.WROTE_ERROR_REQUEST_OPERATION)
                    {
                        await ShowErrorDialogAsync(Strings.dialog_error_request_operation_message);
                    }

                }
            }
            else
            {
                // A saved preference replaces the defaults only when its serial number equals the
                // connected inverter's serial number.
                FreqRunOperationData data = PreferenceUtil.GetFreqRunOperation();

                string serialNo = data.serialNo;

                if (invInfo.GetInverterInfo().GetSerialNo().Equals(serialNo))
                {
                    rollbackFreqOpe = data.freqOperation;
                    rollbackRunOpe = data.runOperation;
                }

                // Names for the rollback values come from the frequency/run operation maps, keyed
                // by the selection fixed ids. A value with no entry leaves its name null.
                Dictionary<string, Dictionary<int, string>> paramList = invInfo.GetFreqRunOperationMap();
                Dictionary<int, string> map = new Dictionary<int, string>();
                paramList.TryGetValue(InverterInformation.GetInstance().GetFixedId().GetSelectFreqOperation(), out map);
                Dictionary<int, string> map2 = new Dictionary<int, string>();
                paramList.TryGetValue(InverterInformation.GetInstance().GetFixedId().GetSelectRunOperation(), out map2);
                string frequencyOperation = string.Empty;
                string runOperation = string.Empty;

                map.TryGetValue(rollbackFreqOpe, out frequencyOperation);
                map2.TryGetValue(rollbackRunOpe, out runOperation);

                // The confirmation lists each rollback value with its name: the frequency value
                // and name, then the run value and name.
                string message = ResourceUtil.GetString(Strings.dialog_confirm_release_operation, rollbackFreqOpe, frequencyOperation, rollbackRunOpe, runOperation);

                if (await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm), message, ResourceUtil.GetString(Strings.dialog_button_ok), ResourceUtil.GetString(Strings.dialog_button_cancel)))
                {
                    progress_message = ResourceUtil.GetString(Strings.dialog_progress_operation_rollback);
                    ShowProgressDialogNoneCancel(progress_message);

                    // Rollback writes from the current values to the target values. On success the
                    // saved preference is deleted, so the next release falls back to the defaults.
                    int returnValue = await InverterModel.RollbackOperationAsync(nowFreqOpe, nowRunOpe, rollbackFreqOpe, rollbackRunOpe);

                    CloseDialog(null);
                    if (Result.RESULT_SUCCESS == returnValue)
                    {
                        PreferenceUtil.DeleteFreqRunOperation();

                        ToastUtil.ShowToast(Strings.toast_success_operation_release);

                        DebugUtil.SetOpe(false);
                    }
                    else if (Result.RESULT_ERROR == returnValue)
                    {
                        ToastUtil.ShowToast(Strings.toast_success_operation_release);

                    }
                }
            }
        }

        /// <summary>
        /// True when both selections equal MemobusComm, the same condition used by the drive
        /// commands and UpdateStatusUI.
        /// </summary>
        private bool IsOperationMode()
        {
            bool isOpeMode = false;

            InverterInformation invInfo = InverterInformation.GetInstance();
            InverterStatusData statusData = invInfo.GetInverterStatusData();

            if ((int)SelectOperation.MemobusComm == statusData.GetSelFrequencyOperation() && (int)SelectOperation.MemobusComm == statusData.GetSelRunOperation())
            {
                isOpeMode = true;
            }

            return isOpeMode;
        }

        /// <summary>
        /// Called when a loop pass reports new, first or changed data; redrawing belongs here.
        /// </summary>
        protected virtual void UpdateMonitorData()
        {

        }

        /// <summary>
        /// Sets the star flag and picks the categories: one favorites category built from resources
        /// in star mode, the database list otherwise. It sizes the per-page lists to that count,
        /// then builds the show/hide lists and the address map. It must run before
        /// StartMonitoringMonitorData, which indexes those lists by page.
        /// </summary>
        protected void InitializeMonitorData(bool isStar)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();
            Dictionary<string, int> parameterTypeCountMap = new Dictionary<string, int>();

            SetIsStarParameter(isStar);
            DbPagerCategoryModel pagerCategoryList = new DbPagerCategoryModel();
            if (isStar)
            {
                pagerCategoryList.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                DbPagerCategoryModel.Item item = new DbPagerCategoryModel.Item();
                item.categoryId = ResourceUtil.GetString(Strings.favorite_monitor_parameter_subcategory_id);
                item.categoryName = ResourceUtil.GetString(Strings.with_star_monitor_parameter);
                pagerCategoryList.categoryList.Add(item);
                CategoryMonitorList = pagerCategoryList.categoryList;
            }
            else
            {
                pagerCategoryList = invDbData.GetPagerCategoryList();
            }

            int categoryNum = pagerCategoryList.categoryList.Count;

            InitializePageMonitorDataLists(categoryNum);
            InitializeNowUpdatingMonitorDataLists(categoryNum);
            CreateShowHideMonitorDataLists(InverterModel.TYPE.Monitor, isStar);
            CreateAddressParamMap();
        }

        /// <summary>
        /// Fills the page's now-updating list from the keyword filter when a keyword is given,
        /// otherwise from the page's subcategory. It records the page and keyword, then runs the
        /// loop until it stops.
        /// </summary>
        protected async void StartMonitoringMonitorData(int pageNo, string filterKeyword = null)
        {

            if (StringUtils.IsNotEmpty(filterKeyword))
            {
                CreateFilterNowUpdatingMonitorDataList(pageNo, filterKeyword);
            }
            else
            {
                CreateNowUpdatingMonitorDataList(pageNo);
            }
            mPageNo = pageNo;
            mFilterMonitorKeyword = filterKeyword;

            await MonitorDataRepeat(pageNo, true);
        }

        /// <summary>
        /// One-off read of any list using the Trace type, with an empty previous list. It recreates
        /// the monitor cancel token first and stores the result nowhere.
        /// </summary>
        protected async Task<ResultMonitoringData> MonitorDataOneShotAsync(List<ParameterLineData> paramList, int pageNo = 0, bool isFirst = true)
        {

            if (InverterModel != null)
            {
                await InverterModel.CreateMonitorDataRepeatCancelToken();
            }

            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            ResultMonitoringData result = await InverterModel.MonitoringDataAsync(
                InverterModel.TYPE.Trace, 
                pageNo,
                0,
                isFirst,
                paramList,
                new List<ParameterLineData>(),
                invDbData.GetMonitorParameterMap(),
                mAddressParamMap);

            return result;
        }

        /// <summary>
        /// One monitoring pass. On success with data it waits 500 ms and then awaits the next pass;
        /// an error, resend-over or empty data ends the loop. Because each pass awaits the next,
        /// the outer call completes only when the loop stops.
        /// </summary>
        private async Task MonitorDataRepeat(int pageNo, bool isFirst)
        {
            if (InverterModel != null)
            {
                await InverterModel.CreateMonitorDataRepeatCancelToken();
            }

            try
            {
                InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

                bool isDataChanged = false;

                // The page's current lines go with the snapshot from the previous pass.
                // SetMonitoringMonitorData then replaces that snapshot with a copy of the current
                // lines.
                ResultMonitoringData result = await InverterModel.MonitoringDataAsync(
                    InverterModel.TYPE.Monitor,
                    pageNo,
                    0,
                    isFirst,
                    mNowUpdatingMonitorDataLists[pageNo],
                    mPageMonitorDataLists[pageNo],
                    invDbData.GetMonitorParameterMap(),
                    mAddressParamMap);


                SetMonitoringMonitorData(result);

                switch (result.GetResult())
                {
                    case Result.RESULT_SUCCESS:
                        // Star mode forces the result to count as non-empty before the first
                        // favorite pass. It does the same whenever parameter page 0 has lines, so
                        // an empty monitor page does not end the favorites loop.
                        if (IsStarParameter())
                        {
                            if (!mIsFirstFavoriteDataUpdated)
                            {
                                result.SetIsEmpty(false);
                            }

                            if (GetParameterDataLists(0) != null && GetParameterDataLists(0).Count > 0)
                            {
                                result.SetIsEmpty(false);
                            }
                        }

                        if (result.IsEmpty())
                        {
                            LogUtil.d(logTag, "MonitorDataRepeat(Success) result: empty");
                            ExecuteEmptyMonitorData();
                        }
                        else if (result.IsShowHideDataChanged() || result.IsFirst())
                        {
                            if (result.IsShowHideDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed show hide data");
                            }
                            if (result.IsFirst())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: is first");
                            }
                            isDataChanged = true;
                        }
                        else if (result.IsAttributeDataChanged() || result.IsMonitorDataChanged())
                        {
                            if (result.IsAttributeDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed attribute data");
                            }
                            if (result.IsMonitorDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed monitor data");
                            }
                            isDataChanged = true;
                        }
                        else
                        {
                            LogUtil.d(logTag, "MonitorDataRepeat(Success) result: not changed");
                        }
                        break;
                    // An error clears the view, shows a dialog and ends the loop, because the code
                    // below continues only after success.
                    case Result.RESULT_ERROR:
                        LogUtil.d(logTag, "MonitorDataRepeat(Failer)");
                        ExecuteEmptyMonitorData();
                        await ShowErrorDialogAsync(Strings.dialog_error_monitoring);
                        break;
                    case Result.RESULT_RESEND_OVER:
                        LogUtil.d(logTag, "MonitorDataRepeat(Cancel)");
                        break;
                    default:
                        LogUtil.d(logTag, "MonitorDataRepeat(default)");
                        break;
                }

                if (result.GetResult() == Result.RESULT_SUCCESS && !result.IsEmpty())
                {
                    if (isDataChanged)
                    {
                        // In star mode redraws wait for mIsFirstFavoriteDataUpdated.
                        // ParameterDataRepeat forces its own redraw on its first pass when monitor
                        // lines exist.
                        if (!IsStarParameter() || mIsFirstFavoriteDataUpdated)
                        {
                            UpdateMonitorData();
                        }
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsMonitorDataRepeatCancel();
                    }

                    try
                    {
                        // Cancelling during the wait makes Task.Delay throw; the exception is
                        // swallowed here, and the checks below decide whether to continue.
                        await Task.Delay(Interval, InverterModel.getMonitorDataRepeatCancelToken());
                    }
                    catch (Exception ex)
                    {
                         
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsMonitorDataRepeatCancel();
                        InverterModel.DiscardMonitorDataRepeatCancelToken();
                        // Next pass: normal mode repeats with the current mPageNo. Star mode calls
                        // StartFirstFavoriteData once, without awaiting it, and afterwards
                        // alternates with ParameterDataRepeat on page 0, group 0.
                        if (!IsStarParameter())
                        {
                            await MonitorDataRepeat(mPageNo, false);
                        }
                        else if (!mIsFirstFavoriteDataUpdated)
                        {
                            StartFirstFavoriteData();
                        }
                        else
                        {
                            await ParameterDataRepeat(0, 0, false);
                        }
                    }
                }
                else
                {
                    // Any result other than success with data discards the model's general cancel
                    // token and ends the loop.
                    if (InverterModel != null)
                    {
                        InverterModel.DiscardCancelToken();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                LogUtil.e(logTag, "MonitorDataRepeat() Cancel");
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "MonitorDataRepeat() Exception" + ex);
            }

            LogUtil.d(logTag, "MonitorDataRepeat() End  isFirst:" + isFirst);
            // The monitor token is discarded on every exit, including after the recursive pass
            // returns.
            if (InverterModel != null)
            {
                InverterModel.DiscardMonitorDataRepeatCancelToken();
            }
        }

        /// <summary>
        /// Parameter counterpart of InitializeMonitorData. In normal mode the database category
        /// name list sets the page count, and SubParameterMap is refreshed in both modes.
        /// </summary>
        protected void InitializeParameterData(bool isStar)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            SetIsStarParameter(isStar);
            DbPagerCategoryModel pagerCategoryList = new DbPagerCategoryModel();
            if (isStar)
            {
                pagerCategoryList.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                DbPagerCategoryModel.Item item = new DbPagerCategoryModel.Item();
                item.categoryId = ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id);
                item.categoryName = ResourceUtil.GetString(Strings.with_star_parameter);
                pagerCategoryList.categoryList.Add(item);
                CategoryParameterList = pagerCategoryList.categoryList;
            }
            else
            {
                pagerCategoryList = invDbData.GetCategoryNameList();
            }

            int categoryNum = pagerCategoryList.categoryList.Count;

            SubParameterMap = InverterInformation.GetInstance().GetInverterDbData().GetParameterSubCategoryMap();
            InitializePageParameterDataLists(categoryNum);
            InitializeNowUpdatingParameterDataLists(categoryNum);
            CreateShowHideParameterDataLists(InverterModel.TYPE.Parameter, isStar);
        }

        /// <summary>
        /// Parameter counterpart of StartMonitoringMonitorData; it also records the group index.
        /// </summary>
        public async void StartMonitoringParameterData(int pageNo, int groupPosition, string filterKeyword = null)
        {
            if (StringUtils.IsNotEmpty(filterKeyword))
            {
                CreateFilterNowUpdatingParameterDataList(pageNo, filterKeyword);
            }
            else
            {
                this.CreateNowUpdatingParameterDataList(pageNo, groupPosition);
            }
            mPageNo = pageNo;
            mGroupPosition = groupPosition;
            mFilterParameterKeyword = filterKeyword;

            await ParameterDataRepeat(pageNo, groupPosition, true);
        }

        private async Task ParameterDataRepeat(int pageNo, int groupPosition, bool isFirst)
        {
            if (InverterModel != null)
            {
                await InverterModel.CreateParameterDataRepeatCancelToken();
            }

            try
            {
                InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

                bool isDataChanged = false;

                // Star mode reads against the star-only parameter map. No address map is passed
                // for parameter reads.
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterParameterMap = IsStarParameter() ? invDbData.GetParameterParameterMapStarOnly() : invDbData.GetParameterParameterMap();

                ResultMonitoringData result = await InverterModel.MonitoringDataAsync(
                    InverterModel.TYPE.Parameter,
                    pageNo,
                    groupPosition,
                    isFirst,
                    mNowUpdatingParameterDataLists[pageNo],
                    mPageParameterDataLists[pageNo],
                    parameterParameterMap);

                SetMonitoringParameterData(result);

                switch (result.GetResult())
                {
                    case Result.RESULT_SUCCESS:
                        // In star mode, monitor lines on page 0 make the result count as
                        // non-empty, and on the first pass they also force a redraw. The first
                        // successful pass then sets mIsFirstFavoriteDataUpdated, which lets
                        // MonitorDataRepeat redraw by itself.
                        if (IsStarParameter())
                        {
                            if (GetMonitorDataLists(0) != null && GetMonitorDataLists(0).Count > 0)
                            {
                                if (!mIsFirstFavoriteDataUpdated)
                                {
                                    isDataChanged = true;
                                }
                                result.SetIsEmpty(false);
                            }
                            if (!mIsFirstFavoriteDataUpdated)
                            {
                                mIsFirstFavoriteDataUpdated = true;
                            }
                        }

                        if (result.IsEmpty())
                        {
                            LogUtil.d(logTag, "MonitorDataRepeat(Success) result: empty");
                            ExecuteEmptyMonitorData();
                        }
                        else if (result.IsShowHideDataChanged() || result.IsFirst())
                        {
                            if (result.IsShowHideDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed show hide data");
                            }
                            if (result.IsFirst())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: is first");
                            }
                            isDataChanged = true;
                        }
                        else if (result.IsAttributeDataChanged() || result.IsMonitorDataChanged())
                        {
                            if (result.IsAttributeDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed attribute data");
                            }
                            if (result.IsMonitorDataChanged())
                            {
                                LogUtil.d(logTag, "MonitorDataRepeat(Success) result: changed monitor data");
                            }
                            isDataChanged = true;
                        }
                        else
                        {
                            LogUtil.d(logTag, "MonitorDataRepeat(Success) result: not changed");
                        }
                        break;
                    case Result.RESULT_ERROR:
                        LogUtil.d(logTag, "MonitorDataRepeat(Failer)");
                        ExecuteEmptyMonitorData();
                        await ShowErrorDialogAsync(Strings.dialog_error_monitoring);
                        break;
                    case Result.RESULT_RESEND_OVER:
                        LogUtil.d(logTag, "MonitorDataRepeat(Cancel)");
                        break;
                    default:
                        LogUtil.d(logTag, "MonitorDataRepeat(default)");
                        break;
                }

                if (result.GetResult() == Result.RESULT_SUCCESS && !result.IsEmpty())
                {
                    if (isDataChanged)
                    {
                        UpdateMonitorData();
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsParameterDataRepeatCancel();
                    }

                    try
                    {
                        await Task.Delay(Interval, InverterModel.getParameterDataRepeatCancelToken());
                    }
                    catch (Exception ex)
                    {
                       
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsParameterDataRepeatCancel();
                        InverterModel.DiscardParameterDataRepeatCancelToken();
                        // Normal mode repeats with the current mPageNo but the original
                        // groupPosition. Star mode hands over to MonitorDataRepeat on page 0.
                        if (!IsStarParameter())
                        {
                            await ParameterDataRepeat(mPageNo, groupPosition, false);
                        }
                        else
                        {
                            await MonitorDataRepeat(0, false);
                        }
                    }
                }
                else
                {
                    if (InverterModel != null)
                    {
                        InverterModel.DiscardCancelToken();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                LogUtil.e(logTag, "ParameterDataRepeat() Cancel");
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "PrametrDataRepeat() Exception" + ex);
            }

            if (InverterModel != null)
            {
                InverterModel.DiscardParameterDataRepeatCancelToken();
            }
        }

        /// <summary>
        /// Called once in star mode by MonitorDataRepeat, before the first parameter pass has
        /// completed.
        /// </summary>
        protected virtual void StartFirstFavoriteData()
        {

        }

        /// <summary>
        /// Called when a pass returns empty data or an error.
        /// </summary>
        protected virtual void ExecuteEmptyMonitorData()
        {

        }

        /// <summary>
        /// Replaces the page lists with categoryNum new empty lists, one for each page index from 0
        /// to categoryNum - 1. A count of zero leaves no valid page index.
        /// </summary>
        public void InitializeNowUpdatingMonitorDataLists(int categoryNum)
        {
            mNowUpdatingMonitorDataLists = null;

            if (mNowUpdatingMonitorDataLists == null)
            {
                mNowUpdatingMonitorDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mNowUpdatingMonitorDataLists.Add(new List<ParameterLineData>());
                }
            }
        }

        /// <summary>
        /// Same as InitializeNowUpdatingMonitorDataLists, for the now-updating parameter lists.
        /// </summary>
        public void InitializeNowUpdatingParameterDataLists(int categoryNum)
        {
            mNowUpdatingParameterDataLists = null;

            if (mNowUpdatingParameterDataLists == null)
            {
                mNowUpdatingParameterDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mNowUpdatingParameterDataLists.Add(new List<ParameterLineData>());
                }
            }
        }

        /// <summary>
        /// Same as InitializeNowUpdatingMonitorDataLists, for the monitor snapshot lists.
        /// </summary>
        public void InitializePageMonitorDataLists(int categoryNum)
        {
            mPageMonitorDataLists = null;

            if (mPageMonitorDataLists == null)
            {
                mPageMonitorDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mPageMonitorDataLists.Add(new List<ParameterLineData>());
                }
            }
        }

        /// <summary>
        /// Same as InitializeNowUpdatingMonitorDataLists, for the parameter snapshot lists.
        /// </summary>
        public void InitializePageParameterDataLists(int categoryNum)
        {
            mPageParameterDataLists = null;

            if (mPageParameterDataLists == null)
            {
                mPageParameterDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mPageParameterDataLists.Add(new List<ParameterLineData>());
                }
            }
        }

        /// <summary>
        /// Stores the result and replaces the snapshot for all pages with new lists holding Clone()
        /// of every current line.
        /// </summary>
        public void SetMonitoringMonitorData(ResultMonitoringData resultData)
        {
            mResultMonitoringMonitorData = resultData;
            if (mNowUpdatingMonitorDataLists != null)
            {
                mPageMonitorDataLists = CloneArrayArrayParameterLineData(mNowUpdatingMonitorDataLists);
            }
        }

        /// <summary>
        /// Parameter counterpart of SetMonitoringMonitorData.
        /// </summary>
        public void SetMonitoringParameterData(ResultMonitoringData resultData)
        {
            mResultMonitoringParameterData = resultData;
            if (mNowUpdatingParameterDataLists != null)
            {
                mPageParameterDataLists = CloneArrayArrayParameterLineData(mNowUpdatingParameterDataLists);
            }
        }

        /// <summary>
        /// Star mode stores the favorite monitor lines under the first monitor category and the
        /// favorites subcategory id. Normal mode gives every subcategory except U0 its 100
        /// placeholder lines; a subcategory id S gives S-00 through S-99.
        /// </summary>
        public void CreateShowHideMonitorDataLists(InverterModel.TYPE type, bool isStar)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            mShowHideMonitorDataLists = null;
            if (mShowHideMonitorDataLists == null)
            {
                mShowHideMonitorDataLists = new Dictionary<string, Dictionary<string, List<ParameterLineData>>>();

                if (isStar)
                {
                    Dictionary<string, List<ParameterLineData>> subMap = new Dictionary<string, List<ParameterLineData>>();
                    string subCategory = ResourceUtil.GetString(Strings.favorite_monitor_parameter_subcategory_id);

                    subMap[subCategory] = CreateShowHidesAttributeFavoriteData(type);
                    mShowHideMonitorDataLists[invDbData.GetMonitorAllList().categoryList[0].categoryId] = subMap;
                }
                else
                {
                    foreach (DbPagerParameterModel.Category category in invDbData.GetMonitorAllList().categoryList)
                    {
                        Dictionary<string, List<ParameterLineData>> subMap = new Dictionary<string, List<ParameterLineData>>();

                        foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                        {
                            if (!IsStarParameter() && string.CompareOrdinal(subCategory.subCategoryId, "U0") == 0)
                            {
                                // A通信時は、Uパラメータに通信エラーになる物がある為、
                                // Uパラメータ遅延表示を格納しているマップにU0パラメータを登録しない。
                                continue;
                            }
                            List<ParameterLineData> list = CreateShowHidesAttributeData(subCategory.subCategoryId);
                            subMap[subCategory.subCategoryId] = list;
                        }

                        mShowHideMonitorDataLists[category.categoryId] = subMap;
                    }
                }

            }
        }

        /// <summary>
        /// Star mode stores one favorites entry under the first category of the star-only list,
        /// skipped when that list is empty. It also appends that subcategory list to
        /// mCategorytoSubCategoryLists, which is never cleared here, so page 0 keeps the first list
        /// added. Normal mode takes both structures straight from the database data object.
        /// </summary>
        public void CreateShowHideParameterDataLists(InverterModel.TYPE type, bool isStar)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            mShowHideParameterDataLists = null;
            if (mShowHideParameterDataLists == null)
            {
                mShowHideParameterDataLists = new Dictionary<string, Dictionary<string, List<ParameterLineData>>>();

                if (mCategorytoSubCategoryLists == null)
                {
                    mCategorytoSubCategoryLists = new List<List<string>>();
                }

                if (isStar)
                {
                    Dictionary<string, List<ParameterLineData>> subMap = new Dictionary<string, List<ParameterLineData>>();
                    List<string> subMapList = new List<string>();
                    var subCategory = ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id);

                    subMap[subCategory] = CreateShowHidesAttributeFavoriteData(type);
                    subMapList.Add(subCategory);

                    var pList = GetParameterAllListWithStar(IsStarParameter());
                    if (GetParameterAllListWithStar(IsStarParameter()).categoryList.Count > 0)
                    {
                        mShowHideParameterDataLists[pList.categoryList[0].categoryId] = subMap;
                    }
                    mCategorytoSubCategoryLists.Add(subMapList);
                }
                else
                {
                    mShowHideParameterDataLists = invDbData.GetParameterShowHideList();
                    mCategorytoSubCategoryLists = invDbData.GetParameterCategorySubCategoryList();
                }
            }
        }

        /// <summary>
        /// Tuning variant: each page starts with the visible tuning placeholder lines instead of an
        /// empty list.
        /// </summary>
        public void InitializePageTuningParameterDataLists(int categoryNum, string subCategory)
        {
            mPageParameterDataLists = null;

            if (mPageParameterDataLists == null)
            {
                mPageParameterDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mPageParameterDataLists.Add(CreateShowHidesAttributeTuningData(subCategory));
                }
            }
        }

        /// <summary>
        /// Same as InitializePageTuningParameterDataLists for the now-updating lists. Each set gets
        /// its own separately built placeholder lines.
        /// </summary>
        public void InitializeNowUpdatingTuningParameterDataLists(int categoryNum, string subCategory)
        {
            mNowUpdatingParameterDataLists = null;

            if (mNowUpdatingParameterDataLists == null)
            {
                mNowUpdatingParameterDataLists = new List<List<ParameterLineData>>();

                for (int i = 0; i < categoryNum; i++)
                {
                    mNowUpdatingParameterDataLists.Add(CreateShowHidesAttributeTuningData(subCategory));
                }
            }
        }

        /// <summary>
        /// Tuning screens always use the single favorites-style entry, keyed by the first category
        /// of the list that the star flag selects.
        /// </summary>
        public void CreateShowHideTuningParameterDataLists(InverterModel.TYPE type)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            mShowHideParameterDataLists = null;
            if (mShowHideParameterDataLists == null)
            {
                mShowHideParameterDataLists = new Dictionary<string, Dictionary<string, List<ParameterLineData>>>();

                if (mCategorytoSubCategoryLists == null)
                {
                    mCategorytoSubCategoryLists = new List<List<string>>();
                }

                Dictionary<string, List<ParameterLineData>> subMap = new Dictionary<string, List<ParameterLineData>>();
                List<string> subMapList = new List<string>();
                var subCategory = ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id);

                subMap[subCategory] = CreateShowHidesAttributeFavoriteData(type);
                subMapList.Add(subCategory);

                DbPagerParameterModel pList = GetParameterAllListWithStar(IsStarParameter());
                if (GetParameterAllListWithStar(IsStarParameter()).categoryList.Count > 0)
                {
                    mShowHideParameterDataLists[pList.categoryList[0].categoryId] = subMap;
                }
                mCategorytoSubCategoryLists.Add(subMapList);
            }
        }

        /// <summary>
        /// Reads the first subcategory of the first category: the whole monitor list for monitors,
        /// the star-only list for parameters. It keeps the starred items among the first 100
        /// entries. Empty category or subcategory lists give an empty result. Each line is tagged
        /// with the favorite_monitor_parameter_subcategory_id resource.
        /// </summary>
        private List<ParameterLineData> CreateShowHidesAttributeFavoriteData(InverterModel.TYPE type)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();
            DbPagerParameterModel favoriteList;//すべてのお気に入りが表示されるように修正
            if (type == InverterModel.TYPE.Monitor)
            {
                favoriteList = invDbData.GetMonitorAllList();
            }
            else
            {
                favoriteList = invDbData.GetParameterAllListStarOnly();
            }
            List<ParameterLineData> list = new List<ParameterLineData>();
            ParameterLineData data;
            for (int i = 0; i < ShowHidesAttributeDataNum; i++)
            {
                if (favoriteList.categoryList.Count == 0 || favoriteList.categoryList[0].subCategoryList.Count == 0 || i == favoriteList.categoryList[0].subCategoryList[0].parameterList.Count)
                {
                    break;
                }
                data = new ParameterLineData();
                data.SetParameterNo(favoriteList.categoryList[0].subCategoryList[0].parameterList[i].parameterNo);
                data.SetFavoriteSubCategory(ResourceUtil.GetString(Strings.favorite_monitor_parameter_subcategory_id));
                if (favoriteList.categoryList[0].subCategoryList[0].parameterList[i].isFavoriteParameter)
                {
                    list.Add(data);
                }
            }
            return list;
        }

        /// <summary>
        /// Placeholder lines: subcategory S yields S-00 to S-99, with the D2 format giving
        /// two-digit suffixes. Each line is built from that string for both constructor arguments.
        /// </summary>
        private List<ParameterLineData> CreateShowHidesAttributeData(string subCategory)
        {
            List<ParameterLineData> list = new List<ParameterLineData>();
            ParameterLineData data;
            string noBase = subCategory + "-";

            for (int i = 0; i < ShowHidesAttributeDataNum; i++)
            {
                string no = noBase + i.ToString("D2");
                data = new ParameterLineData(no, no);
                list.Add(data);
            }

            return list;
        }

        /// <summary>
        /// Like CreateShowHidesAttributeData, but drops numbers that the fixed-id hide map marks
        /// true. It sets ConvertUx when the monitor item for the lower-cased number has convertUx
        /// equal to 1.
        /// </summary>
        private List<ParameterLineData> CreateShowHidesAttributeTuningData(string subCategory)
        {
            List<ParameterLineData> list = new List<ParameterLineData>();
            ParameterLineData data;
            string noBase = subCategory + "-";
            string no;
            for (int i = 0; i < ShowHidesAttributeDataNum; i++)
            {
                no = noBase + i.ToString("D2");
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> monitorParameterMap = InverterInformation.GetInstance().GetInverterDbData().GetMonitorParameterAllList();
                if (!InverterInformation.GetInstance().GetFixedId().GetHideParameterMap().ContainsKey(no) || !InverterInformation.GetInstance().GetFixedId().GetHideParameterMap()[no])
                {
                    data = new ParameterLineData(no, no);
                    if (monitorParameterMap.ContainsKey(no.ToLower()))
                    {
                        bool b = monitorParameterMap[no.ToLower()].convertUx == 1 ? true : false;
                        data.SetConvertUx(b);
                    }
                    list.Add(data);
                }
            }
            return list;
        }

        /// <summary>
        /// Maps a lower-cased category id to its top subcategory id. An unknown id throws
        /// KeyNotFoundException.
        /// </summary>
        protected internal virtual string GetCategory2TopSubCategory(string str)
        {
            return InverterInformation.GetInstance().GetInverterDbData().GetCategorySubCategoryMap()[str.ToLower()];
        }

        /// <summary>
        /// Rebuilds one monitor page. Page 0 rebuilds the show/hide lists and copies the lines
        /// stored under the first monitor category and the upper-cased top subcategory of
        /// CategoryMonitorList[0]. Other pages use the private overload. The added lines are the
        /// same objects as those in the show/hide map.
        /// </summary>
        protected internal virtual void CreateNowUpdatingMonitorDataList(int pageNo)
        {
            string category = InverterInformation.GetInstance().GetInverterDbData().GetMonitorAllList().categoryList[0].categoryId;
            mNowUpdatingMonitorDataLists[pageNo].Clear();
            mPageMonitorDataLists[pageNo].Clear();

            if (mNowUpdatingMonitorDataLists[pageNo].Count == 0)
            {
                String subCategory = GetCategory2TopSubCategory(CategoryMonitorList[pageNo].categoryId);

                if (pageNo == 0)
                {
                    CreateShowHideMonitorDataLists(InverterModel.TYPE.Monitor, IsStarParameter());
                    foreach (ParameterLineData data in mShowHideMonitorDataLists[category][subCategory.ToUpper()])
                    {
                        mNowUpdatingMonitorDataLists[pageNo].Add(data);
                    }
                }
                else
                {
                    CreateNowUpdatingMonitorDataList(pageNo, category, subCategory);
                }
            }
        }

        /// <summary>
        /// Rebuilds one parameter page from the subcategory at
        /// mCategorytoSubCategoryLists[pageNo][group]. The category id stays empty when the chosen
        /// list has no categories. Star mode rebuilds the favorites entry and copies it when the
        /// category is present; normal mode uses the private overload.
        /// </summary>
        protected internal virtual void CreateNowUpdatingParameterDataList(int pageNo, int group)
        {
            InverterInformation.GetInstance().GetInverterDbData();

            string category = "";
            var parameterAllListWithStar = GetParameterAllListWithStar(IsStarParameter());
            if (parameterAllListWithStar.categoryList.Count > 0)
            {
                category = parameterAllListWithStar.categoryList[pageNo].categoryId;
            }
            string subCategory = mCategorytoSubCategoryLists[pageNo][group];
            mNowUpdatingParameterDataLists[pageNo].Clear();
            mPageParameterDataLists[pageNo].Clear();
            {
                if (IsStarParameter())
                {
                    CreateShowHideParameterDataLists(InverterModel.TYPE.Parameter, IsStarParameter());
                    if (mShowHideParameterDataLists.ContainsKey(category))
                    {
                        foreach (ParameterLineData data in mShowHideParameterDataLists[category][subCategory.ToUpper()])
                        {
                            mNowUpdatingParameterDataLists[pageNo].Add(data);
                        }
                    }
                }
                else
                {
                    CreateNowUpdatingParameterDataList(pageNo, category, subCategory);
                }
            }
        }

        /// <summary>
        /// Uses the stored lines under the lower-cased subcategory when they exist. Otherwise it
        /// adds fresh placeholders named from the upper-cased id.
        /// </summary>
        private void CreateNowUpdatingMonitorDataList(int page, String category, String subCategory)
        {
            if (mShowHideMonitorDataLists[category].ContainsKey(subCategory.ToLower()))
            {
                foreach (ParameterLineData data in mShowHideMonitorDataLists[category][subCategory.ToLower()])
                {
                    mNowUpdatingMonitorDataLists[page].Add(data);
                }
            }
            else
            {
                foreach (ParameterLineData data in CreateShowHidesAttributeData(subCategory.ToUpper()))
                {
                    mNowUpdatingMonitorDataLists[page].Add(data);
                }
            }

        }

        /// <summary>
        /// Adds the stored lines for the subcategory when GetData finds them; otherwise the page
        /// stays empty.
        /// </summary>
        private void CreateNowUpdatingParameterDataList(int page, string category, string subCategory)
        {
            var list = mShowHideParameterDataLists[category].GetData(subCategory);
            if (list != null)
            {
                foreach (ParameterLineData data in list)
                {
                    mNowUpdatingParameterDataLists[page].Add(data);
                }
            }
        }

        /// <summary>
        /// Fills a page with new lines for every monitor whose name contains the keyword, ignoring
        /// case; "freq" matches "Output Frequency". Normal mode skips U0, while star mode searches
        /// only U0 and keeps only starred items.
        /// </summary>
        public void CreateFilterNowUpdatingMonitorDataList(int pageNo, string filterKeyword)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            mNowUpdatingMonitorDataLists[pageNo].Clear();
            mPageMonitorDataLists[pageNo].Clear();

            foreach (DbPagerParameterModel.Category category in invDbData.GetMonitorAllList().categoryList)
            {
                foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                {
                    if (!IsStarParameter() && string.CompareOrdinal(subCategory.subCategoryId, "U0") == 0)
                    {
                        // A通信時は、Uパラメータに通信エラーになる物がある為表示させない
                        continue;
                    }
                    if (IsStarParameter() && string.CompareOrdinal(subCategory.subCategoryId, "U0") != 0)
                    {
                        continue;
                    }
                    foreach (DbPagerParameterModel.Category.SubCategory.Item item in subCategory.parameterList)
                    {
                        if (item.parameterName.ToLower().Contains(filterKeyword.ToLower()))
                        {
                            if (IsStarParameter())
                            {
                                if (item.isFavoriteParameter)
                                {
                                    ParameterLineData data = new ParameterLineData(
                                        3,
                                        subCategory.subCategoryId,
                                        item.parameterNo,
                                        item.parameterSrgKey,
                                        item.parameterName,
                                        BitUtils.CreateParameterBitInfo(ref item.bitInfoList),
                                        item.address,
                                        ParameterUtils.ConvertInt2Boolean(item.alarmDisplayFlg));

                                    mNowUpdatingMonitorDataLists[pageNo].Add(data);
                                }
                            }
                            else
                            {
                                ParameterLineData data = new ParameterLineData(
                                    3,
                                    subCategory.subCategoryId,
                                    item.parameterNo,
                                    item.parameterSrgKey,
                                    item.parameterName,
                                    BitUtils.CreateParameterBitInfo(ref item.bitInfoList),
                                    item.address,
                                    ParameterUtils.ConvertInt2Boolean(item.alarmDisplayFlg));

                                mNowUpdatingMonitorDataLists[pageNo].Add(data);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parameter filter over the list that star mode selects. Unlike the monitor filter, it
        /// passes the category id as the line's second argument and makes no favorite check.
        /// </summary>
        private void CreateFilterNowUpdatingParameterDataList(int pageNo, string filterKeyword)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            mNowUpdatingParameterDataLists[pageNo].Clear();
            mPageParameterDataLists[pageNo].Clear();

            foreach (DbPagerParameterModel.Category category in GetParameterAllListWithStar(IsStarParameter()).categoryList)
            {
                foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory.Item item in subCategory.parameterList)
                    {
                        if (item.parameterName.ToLower().Contains(filterKeyword.ToLower()))
                        {
                            ParameterLineData data = new ParameterLineData(
                                3,
                                category.categoryId,
                                item.parameterNo,
                                item.parameterSrgKey,
                                item.parameterName,
                                BitUtils.CreateParameterBitInfo(ref item.bitInfoList),
                                item.address,
                                ParameterUtils.ConvertInt2Boolean(item.alarmDisplayFlg));

                            mNowUpdatingParameterDataLists[pageNo].Add(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Star mode returns the star-only parameter list, otherwise the full list.
        /// </summary>
        private DbPagerParameterModel GetParameterAllListWithStar(bool isStar)
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();
            DbPagerParameterModel paramList;
            if (isStar)
            {
                paramList = invDbData.GetParameterAllListStarOnly();
            }
            else
            {
                paramList = invDbData.GetParameterAllList();
            }
            return paramList;
        }

        /// <summary>
        /// Built only while the field is null, so later calls keep the first map even if star mode
        /// changes. Monitor items go in first, with U0 skipped outside star mode, then every item
        /// of the parameter map. An address that appears twice keeps the later item.
        /// </summary>
        public void CreateAddressParamMap()
        {
            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

            if (mAddressParamMap == null)
            {
                mAddressParamMap = new Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item>();

                foreach (DbPagerParameterModel.Category category in invDbData.GetMonitorAllList().categoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                    {
                        if (!IsStarParameter() && string.CompareOrdinal(subCategory.subCategoryId, "U0") == 0)
                        {
                            // A通信時は、Uパラメータに通信エラーになる物がある為、
                            // Uパラメータ遅延表示を格納しているマップにU0パラメータを登録しない。
                            continue;
                        }
                        foreach (DbPagerParameterModel.Category.SubCategory.Item item in subCategory.parameterList)
                        {
                            // Keys are the address's ToString() text, so lookups must use that
                            // same text.
                            mAddressParamMap[item.address.ToString()] = item;
                        }
                    }
                }
                foreach (KeyValuePair<string, DbPagerParameterModel.Category.SubCategory.Item> mapItem in invDbData.GetParameterParameterMap())
                {
                    DbPagerParameterModel.Category.SubCategory.Item item = mapItem.Value;
                    mAddressParamMap[item.address.ToString()] = item;
                }

            }

            return;
        }

        /// <summary>
        /// Returns a new list of the page's enabled lines, or an empty list before initialization.
        /// </summary>
        public virtual List<ParameterLineData> GetEnableMonitorDataLists(int pageNo)
        {
            List<ParameterLineData> list = new List<ParameterLineData>();
            if (mNowUpdatingMonitorDataLists != null)
            {
                foreach (ParameterLineData lineData in mNowUpdatingMonitorDataLists[pageNo])
                {
                    if (lineData.IsEnabled())
                    {
                        list.Add(lineData);
                    }
                }
            }
            return list;
        }

        public virtual List<ParameterLineData> GetEnableParameterDataLists(int pageNo)
        {
            List<ParameterLineData> list = new List<ParameterLineData>();
            if (mNowUpdatingParameterDataLists != null)
            {
                foreach (ParameterLineData lineData in mNowUpdatingParameterDataLists[pageNo])
                {
                    if (lineData.IsEnabled())
                    {
                        list.Add(lineData);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the live page list itself, or null before initialization, so callers see later
        /// changes.
        /// </summary>
        public virtual List<ParameterLineData> GetMonitorDataLists(int pageNo)
        {
            if (mNowUpdatingMonitorDataLists == null)
            {
                return null;
            }
            return mNowUpdatingMonitorDataLists[pageNo];
        }

        public virtual List<ParameterLineData> GetParameterDataLists(int pageNo)
        {
            if (mNowUpdatingParameterDataLists == null)
            {
                return null;
            }
            return mNowUpdatingParameterDataLists[pageNo];
        }

        /// <summary>
        /// Copies the two-level structure, putting each line's Clone() into new lists.
        /// </summary>
        public virtual List<List<ParameterLineData>> CloneArrayArrayParameterLineData(IList<List<ParameterLineData>> arrayArrayData)
        {
            List<List<ParameterLineData>> clonArrayArrayData = new List<List<ParameterLineData>>();

            foreach (List<ParameterLineData> row in arrayArrayData)
            {
                List<ParameterLineData> clonListData = new List<ParameterLineData>();

                foreach (ParameterLineData data in row)
                {
                    clonListData.Add(data.Clone());
                }
                clonArrayArrayData.Add(clonListData);
            }
            return clonArrayArrayData;
        }

        /// <summary>
        /// Every star-mode check in this class goes through this virtual getter.
        /// </summary>
        public virtual bool IsStarParameter()
        {
            return isStarParameter;
        }

        public virtual void SetIsStarParameter(bool isStarParameter)
        {
            this.isStarParameter = isStarParameter;
        }

        // Verify機能 Start
        protected async void StartMonitoringVerifyData()
        {
            // With the last read cleared, the first pass has no previous list, so it always counts
            // as changed and redraws.
            mReadVerifyListData = null;
            await VerifyDataRepeat();
        }

        /// <summary>
        /// Reads verify data every second while reads succeed. It redraws only when the list
        /// differs from the previous read.
        /// </summary>
        private async Task VerifyDataRepeat()
        {
            if (InverterModel != null)
            {
                await InverterModel.CreateVerifyDataRepeatCancelToken();
            }

            try
            {
               InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();


                ReadVerifyListData result = await InverterModel.ReadVerifyParameterAsync();
                // The previous list is taken before mReadVerifyListData is replaced below.
                // Swapping the two steps would compare the new list with itself.
                IList<DbOperationParameterSettingModel.Item> paramList = GetCcurrentParamList();

                mReadVerifyListData = result;
                switch (result.GetResult())
                {
                    case Result.RESULT_SUCCESS:
                        mReadVerifyListData.SetOldParamList(paramList);
                        // The previous list is also attached to the new read through
                        // SetOldParamList.
                        if (IsDiffVerifyListData(paramList, result.GetParamList()))
                        {
                            UpdateMonitorData();
                        }

                        if (InverterModel != null)
                        {
                            InverterModel.IsVerifyDataRepeatCancel();
                        }

                        try
                        {
                            await Task.Delay(IntervalForVerify, InverterModel.getVerifyDataRepeatCancelToken());
                        }
                        catch (Exception ex)
                        {
                            
                        }

                        if (InverterModel != null)
                        {
                            InverterModel.IsVerifyDataRepeatCancel();
                            InverterModel.DiscardVerifyDataRepeatCancelToken();
                            await VerifyDataRepeat();
                        }
                        break;
                    // An error clears the view, shows the verify-failed dialog and ends the loop;
                    // resend-over ends it silently.
                    case Result.RESULT_ERROR:
                        LogUtil.d(logTag, "MonitorVerifyRepeat(Failer)");
                        ExecuteEmptyMonitorData();
                        await ShowErrorDialogAsync(Strings.dialog_error_verify_failed);
                        break;
                    case Result.RESULT_RESEND_OVER:
                        LogUtil.d(logTag, "MonitorVerifyRepeat(Cancel)");
                        break;
                    default:
                        LogUtil.d(logTag, "MonitorVerifyRepeat(default)");
                        break;
                }

                if (result.GetResult() != Result.RESULT_SUCCESS)
                {
                    if (InverterModel != null)
                    {
                        InverterModel.DiscardCancelToken();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                LogUtil.e(logTag, "VerifyDataRepeat() Cancel");
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "VerifyDataRepeat() Exception" + ex);
            }

            if (InverterModel != null)
            {
                InverterModel.DiscardVerifyDataRepeatCancelToken();
            }
        }

        /// <summary>
        /// Returns null when there is no read, no list or an empty list. An empty read therefore
        /// compares as different on the next pass.
        /// </summary>
        public virtual IList<DbOperationParameterSettingModel.Item> GetCcurrentParamList()
        {
            if (mReadVerifyListData == null)
            {
                return null;
            }
            if (mReadVerifyListData.GetParamList() == null)
            {
                return null;
            }
            if (mReadVerifyListData.GetParamList().Count == 0)
            {
                return null;
            }
            return mReadVerifyListData.GetParamList();
        }

        /// <summary>
        /// Any change counts: a null old list, a different count, or any position whose items are
        /// not Equal. Order matters, so the same items in a new order count as a difference.
        /// </summary>
        private bool IsDiffVerifyListData(IList<DbOperationParameterSettingModel.Item> oldData, IList<DbOperationParameterSettingModel.Item> newData)
        {
            if (oldData == null)
            {
                return true;
            }

            int oldCount = oldData.Count;
            int newCount = newData.Count;

            if (oldCount != newCount)
            {
                return true;
            }

            for (int i = 0; i < oldCount; i++)
            {
                if (!oldData[i].Equals(newData[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Verify rows show the current value as the main value and the first value as the old
        /// value, each with its own title resource.
        /// </summary>
        protected ParameterMonitorData
                CreateVerifyParameterRowData(ParameterFirstAndNowReferenceData data)
        {
            ParameterLineData lineData = CreateVerifyLineData(data);

            ParameterMonitorData parameterData = new ParameterMonitorData()
            {
                DataType = ParameterMonitorData.MonitorDataType.VerifyData,
                ParameterNo = data.GetParameterNo(),
                ParameterTitle = data.GetParameterTitle(),
                ParameterTitleTextColor = "#000000",
                ParameterValueTitle = ResourceUtil.GetString(Strings.item_title_now_setting),
                ParameterValue = data.GetNowValue(),
                ParameterOldValueTitle = ResourceUtil.GetString(Strings.item_title_first_setting),
                ParameterOldValue = data.GetFirstValue(),
                ParameterValueTextColor = "#FF5305",
                ParameterOldValueTextColor = "#008CC8",
                IsFavorite = SettingIsFavoriteParameterForVerify(data),
                ItemTappedCommand = ItemTappedCommand,
                ItemLongTappedCommand = ItemLongTappedCommand,
                FavoriteClickCommand = FavoriteClickCommand,
                LineData = lineData,
            };
            return parameterData;
        }

        /// <summary>
        /// Verifyパラメータ表示
        /// </summary>
        /// <param name="data">通信データ保持</param>
        /// <returns>Verifyパラメータ表示用クラス</returns>
        protected ParameterLineData CreateVerifyLineData(ParameterFirstAndNowReferenceData data)
        {
            ParameterLineData lineData = new ParameterLineData();
            lineData.SetParameterNo(data.GetParameterNo());
            lineData.SetParameterName(data.GetItemData().parameterName);
            lineData.SetParameterSrgKey(data.GetItemData().parameterSrgKey);
            lineData.SetParameterValue(data.GetNowLiteralValue());
            lineData.SetParameterDisplayValue(data.GetNowValue());
            lineData.SetParameterAttribute(data.GetItemData().attribute, data.GetParameterNo());
            lineData.SetConvertUx(data.IsConvertUx());
            return lineData;
        }

        /// <summary>
        /// Searches only the setting-parameter favorites, ignoring case.
        /// </summary>
        private bool SettingIsFavoriteParameterForVerify(ParameterFirstAndNowReferenceData data)
        {
            bool isFavorite = false;
            foreach (string paramNo in InverterInformation.GetInstance().GetInverterDbData().GetFavoriteAll(DbConstantInfo.ParameterType.Parameter))
            {
                if (paramNo.EqualsIgnoreCase(data.GetParameterNo().ToLower()))
                {
                    isFavorite = true;
                    break;
                }
            }
            return isFavorite;
        }

        // dataList はDbPagerParameterSettingのget..AllListで返されるItemのListである必要がある
        private List<ParameterFirstAndNowReferenceData> ConvertVerifyDataList(IList<DbOperationParameterSettingModel.Item> dataList)
        {
            List<ParameterFirstAndNowReferenceData> list = new List<ParameterFirstAndNowReferenceData>();
            if (dataList != null)
            {
                foreach (DbOperationParameterSettingModel.Item data in dataList)
                {
                    // Items without a name are skipped.
                    if (data.parameterName != null)
                    {
                        list.Add(new ParameterFirstAndNowReferenceData(
                                data.parameterNo,
                                data.parameterName,
                                data.displayNewValue,
                                data.displayDefaultValue,
                                Convert.ToInt32(data.nowValue),
                                data.dialogType,
                                data.numberFormat,
                                data.isFavoriteParameter,
                                data.isPrefixA2,
                                data.isConvertUx,
                                data));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Sorts by parameter number, or by title for ItemSort.Name; any other state uses number
        /// order. String.CompareTo is culture-sensitive, and List.Sort does not keep the order of
        /// equal items.
        /// </summary>
        public List<ParameterFirstAndNowReferenceData> SortVerifyDataList()
        {
            // 通信データ取得
            IList<DbOperationParameterSettingModel.Item> commData = GetCcurrentParamList();
            // DB情報のパラメータにする
            List<ParameterFirstAndNowReferenceData> viewData = ConvertVerifyDataList(commData);

            switch (GetSortState())
            {
                case ItemSort.No:
                    viewData.Sort((ParameterFirstAndNowReferenceData a, ParameterFirstAndNowReferenceData b) =>
                    {
                        return a.GetParameterNo().CompareTo(b.GetParameterNo());
                    });
                    break;
                case ItemSort.Name:
                    viewData.Sort((ParameterFirstAndNowReferenceData a, ParameterFirstAndNowReferenceData b) =>
                    {
                        return a.GetParameterTitle().CompareTo(b.GetParameterTitle());
                    });
                    break;
                default:
                    viewData.Sort((ParameterFirstAndNowReferenceData a, ParameterFirstAndNowReferenceData b) =>
                    {
                        return a.GetParameterNo().CompareTo(b.GetParameterNo());
                    });
                    break;
            }
            return viewData;
        }

        // Verify機能 End

        // Verifyメモリ操作履歴機能 Start
        /**
        * 通信要求
        */
        public async void CreateOperationData()
        {
            // Because this is async void, callers cannot await it. GetOperationHistoryModel may
            // still return the old model right after the call.
            SetOperationHistoryModel(await InverterModel.ReadOperationHistoryDataAsync());
        }

        /**
         * 通信要求（Async向け）
         */
        public async Task CreateOperationDataAsync()
        {
            // Awaitable form: the model is replaced only after the read completes.
            SetOperationHistoryModel(await InverterModel.ReadOperationHistoryDataAsync());
        }

        public virtual DbOperationParameterSettingModel GetOperationHistoryModel()
        {
            return mOperationHistoryModel;
        }

        public virtual void SetOperationHistoryModel(DbOperationParameterSettingModel operationHistoryModel)
        {
            mOperationHistoryModel = operationHistoryModel;
        }

        /// <summary>
        /// History rows carry line data holding the formatting fields. Their displayed values go
        /// through ConvertHistoryValue.
        /// </summary>
        protected ParameterMonitorData CreateHistoryRowData(OperationHistoryData data)
        {
            ParameterLineData lineData = new ParameterLineData();
            lineData.SetParameterNo(data.GetParameterNo());
            lineData.SetParameterSrgKey(data.GetParameterSrgKey());
            lineData.SetDialogType(data.GetDialogType());
            lineData.SetUnitId(data.GetUnitsId());
            lineData.SetDecimalPoint(data.GetDecimalPoint());
            lineData.SetNumberDisplayFormat(data.GetNumberFormat());

            ParameterMonitorData parameterData = new ParameterMonitorData()
            {
                HistoryId = data.GetId(),
                DataType = ParameterMonitorData.MonitorDataType.HistoryData,
                HistoryTimeStamp = data.GetTitle(),
                InverterName = data.GetModelNo(),
                ParameterNo = data.GetParameterNo(),
                ParameterTitle = data.GetParameterTitle(),
                ParameterTitleTextColor = "#000000",
                ParameterValueTitle = ResourceUtil.GetString(Strings.item_title_after_setting),
                ParameterValue = ConvertHistoryValue(data, data.GetNowValue()),
                ParameterOldValueTitle = ResourceUtil.GetString(Strings.item_title_before_setting),
                ParameterOldValue = ConvertHistoryValue(data, data.GetFirstValue()),
                ParameterValueTextColor = "#FF5305",
                ParameterOldValueTextColor = "#008CC8",
                historyValueOld = data.GetReverseValue(),
                historyValueNew = data.GetValue(),
                historyDigitOld = data.GetReverseDigitValue(),
                historyDigitValueNew = data.GetNowDigitValue(),
                ItemTappedCommand = ItemTappedCommand,
                ItemLongTappedCommand = ItemLongTappedCommand,
                FavoriteClickCommand = FavoriteClickCommand,
                LineData = lineData,
            };

            return parameterData;
        }

        /// <summary>
        /// Skips items without a name. The index given to each OperationHistoryData counts only
        /// kept items, so kept rows are numbered 0, 1, 2 without gaps.
        /// </summary>
        private List<OperationHistoryData> ConvertHistoryDataList(
                IList<DbOperationParameterSettingModel.Item> dataList)
        {
            List<OperationHistoryData> list = new List<OperationHistoryData>();
            if (dataList != null)
            {
                int i = 0;
                foreach (DbOperationParameterSettingModel.Item data in dataList)
                {
                    if (data.parameterName != null)
                    {
                        list.Add(new OperationHistoryData(
                        data.historyId,
                        data.historyTimeStamp,
                        data.inverterName,
                        data.parameterNo,
                        data.parameterSrgKey,
                        data.parameterName,
                        data.displayNewValue,
                        data.newDigitValue,
                        data.displayOldValue,
                        i++,
                        string.Format(data.oldValue),
                        data.oldDigitValue,
                        string.Format(data.nowValue),
                        data.dialogType,
                        data.units,
                        data.decimalPoint,
                        data.numberFormat
                        ));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Sorts by number, title or model number, each then by GetTitle descending. ItemSort.Date
        /// and other states sort by GetTitle descending only. Returns an empty list when no history
        /// model is loaded. OrderBy is stable, so ties keep their input order.
        /// </summary>
        public List<OperationHistoryData> SortHistoryDataList()
        {
            List<OperationHistoryData> viewData = new List<OperationHistoryData>();
            DbOperationParameterSettingModel operationHistoryModel = GetOperationHistoryModel();
            if (operationHistoryModel != null)
            {
                List<OperationHistoryData> commHistoryData = ConvertHistoryDataList(operationHistoryModel.parameterOperationList);
                switch (GetSortState())
                {
                    case ItemSort.No:
                        viewData = commHistoryData.OrderBy(x => x.GetParameterNo())
                                                      .ThenByDescending(x => x.GetTitle()).ToList(); //降順指定
                        break;
                    case ItemSort.Name:
                        viewData = commHistoryData.OrderBy(x => x.GetParameterTitle())
                                                      .ThenByDescending(x => x.GetTitle()).ToList(); //降順指定
                        break;
                    case ItemSort.ModelNo:
                        viewData = commHistoryData.OrderBy(x => x.GetModelNo())
                                                      .ThenByDescending(x => x.GetTitle()).ToList(); //降順指定
                        break;
                    case ItemSort.Date:
                        viewData = commHistoryData.OrderByDescending(x => x.GetTitle()).ToList(); //降順指定
                        break;
                    default:
                        viewData = commHistoryData.OrderByDescending(x => x.GetTitle()).ToList(); //降順指定
                        break;
                }
            }

            return viewData;
        }

        /// <summary>
        /// The new order applies on the next SortVerifyDataList or SortHistoryDataList call.
        /// </summary>
        public void SetSortState(ItemSort sortState)
        {
            mSortState = sortState;
        }

        // Verifyメモリ操作履歴機能 End
        public ItemSort GetSortState()
        {
            return mSortState;
        }


        /// <summary>
        /// A null or empty keyword returns the input list itself, not a copy. Otherwise an item is
        /// kept when its lower-cased ToString() contains the lower-cased keyword, so what is
        /// searchable depends on that type's ToString.
        /// </summary>
        public virtual List<ParameterFirstAndNowReferenceData> CollectFilterResultVerify(string keyword, List<ParameterFirstAndNowReferenceData> data)
        {
            List<ParameterFirstAndNowReferenceData> collectData = new List<ParameterFirstAndNowReferenceData>();
            collectData = data;

            if (keyword == null || keyword.Length == 0)
            {
                var emptyData = new List<ParameterFirstAndNowReferenceData>();
                return collectData;
            }

            String keywordLower = keyword.ToLower();

            var filteredData = new List<ParameterFirstAndNowReferenceData>();

            List<ParameterFirstAndNowReferenceData> tmpData = collectData;

            int size = tmpData.Count;

            var resultByTitle = new List<ParameterFirstAndNowReferenceData>();

            for (int index = 0; index < size; index++)
            {
                ParameterFirstAndNowReferenceData item = tmpData[index];
                String tmpStr = item.ToString().ToLower();

                if (tmpStr.Contains(keywordLower))
                {
                    resultByTitle.Add(item);
                }
                else
                {
                    String[] arrayTitle = tmpStr.Split(' ');

                    foreach (String str in arrayTitle)
                    {
                        if (0 < str.IndexOf(keywordLower))
                        {
                            resultByTitle.Add(item);
                            break;
                        }
                    }
                }
            }
            return resultByTitle;
        }

        /// <summary>
        /// Same rules as CollectFilterResultVerify, applied to history items.
        /// </summary>
        public virtual List<OperationHistoryData> CollectFilterResultHistory(string keyword, List<OperationHistoryData> data)
        {
            List<OperationHistoryData> collectData = new List<OperationHistoryData>();
            collectData = data;

            if (keyword == null || keyword.Length == 0)
            {
                var emptyData = new List<OperationHistoryData>();
                return collectData;
            }

            String keywordLower = keyword.ToLower();

            var filteredData = new List<OperationHistoryData>();

            List<OperationHistoryData> tmpData = collectData;

            int size = tmpData.Count;

            var resultByTitle = new List<OperationHistoryData>();

            for (int index = 0; index < size; index++)
            {
                OperationHistoryData item = tmpData[index];
                String tmpStr = item.ToString().ToLower();

                if (tmpStr.Contains(keywordLower))
                {
                    resultByTitle.Add(item);
                }
                else
                {
                    String[] arrayTitle = tmpStr.Split(' ');

                    foreach (String str in arrayTitle)
                    {
                        if (0 < str.IndexOf(keywordLower))
                        {
                            resultByTitle.Add(item);
                            break;
                        }
                    }
                }
            }
            return resultByTitle;
        }

        public async Task<TargetParameterSettingValueData> ReadSettingValueDetail(string parameterNo)
        {
            return await InverterModel.ReadTargetParameterSettingValueDetailAsync(parameterNo);
        }

        public async Task<TargetParameterSettingValueData> ReadParameterSelectableValue(string parameterNo)
        {
            return await InverterModel.ReadTargetParameterListSelectableValueAsync(parameterNo);
        }

        /// <summary>
        /// Turns each raw value into an entry with the value, its text formatted by numberFormat,
        /// and a display string. It makes one entry per value, in input order.
        /// </summary>
        public List<EditParameterData> GetSelectableValueName(ParameterLineData lineData, List<int> valueList)
        {
            List<EditParameterData> list = new List<EditParameterData>();
            String paramNo = lineData.GetParameterNo();
            int numberFormat = lineData.GetNumberDisplayFormat();

            Dictionary<string, Dictionary<string, string>> parameterDivisionValueMap = ApplicationInformation.GetInstance().GetParameterDivisionValueMap();

            foreach (int value in valueList)
            {
                var editParameterData = new EditParameterData();

                string formattedValue = NumericalUtils.GetParameterValueFormat(numberFormat, value);
                // ConvertUx lines show text from NumericalUtils.ConvertUparam. Other lines look up
                // the lower-cased parameter number in the division map. A listed value shows its
                // formatted text plus the colon resource and its name. An unlisted value falls
                // back to NoSelectionData with padding and digits, and a parameter with no map
                // uses plain NoSelectionData.
                if (lineData.IsConvertUx())
                {
                    string converted = NumericalUtils.ConvertUparam(formattedValue);
                    editParameterData.SetValue(value);
                    editParameterData.SetStrValue(formattedValue);
                    editParameterData.SetDisplayValue(converted);
                    list.Add(editParameterData);
                }
                else
                {
                    string display = "";

                    Dictionary<string, string> selectableValueList = parameterDivisionValueMap.ContainsKey(paramNo.ToLower()) ? parameterDivisionValueMap[paramNo.ToLower()] : null;

                    if (selectableValueList != null)
                    {
                        if (selectableValueList.ContainsKey(formattedValue))
                        {
                            display = lineData.CreateParameterDisplayValue(formattedValue, ResourceUtil.GetString(Strings.colon) + selectableValueList[formattedValue]);
                        }
                        else
                        {
                            display = ParameterUtils.NoSelectionData(formattedValue, lineData.IsZeroPadding(), lineData.GetNumberOfDigits());
                        }
                        editParameterData.SetValue(value);
                        editParameterData.SetStrValue(formattedValue);
                        editParameterData.SetDisplayValue(display);
                        list.Add(editParameterData);
                    }
                    else
                    {
                        display = ParameterUtils.NoSelectionData(formattedValue);
                        editParameterData.SetValue(value);
                        editParameterData.SetStrValue(formattedValue);
                        editParameterData.SetDisplayValue(display);
                        list.Add(editParameterData);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the model's result code for writing the value to the given parameter number.
        /// </summary>
        public async Task<int> WriteParameter(string parameterNo, int value)
        {
            return await InverterModel.WriteParameterValueAsync(parameterNo, value);
        }

        /// <summary>
        /// Formats both raw values with numberFormat. When zero padding is on, it builds padded
        /// digit strings of numberOfDigits; otherwise the digit strings equal the formatted ones.
        /// int.Parse throws FormatException for values that are not integers.
        /// </summary>
        public async void RegistWriteParamHistory(int paramSrgKey, string oldValue, string newValue, int dialogType, int unitId, int decPoint, int numberFormat, bool isZeroPadding, int numberOfDigits)
        {
            var transOldValue = oldValue;
            var transNewValue = newValue;

            transOldValue = NumericalUtils.GetParameterValueFormat(numberFormat, int.Parse(oldValue));
            transNewValue = NumericalUtils.GetParameterValueFormat(numberFormat, int.Parse(newValue));

            string transOldDigitValue = transOldValue;
            string transNewDigitValue = transNewValue;

            if (isZeroPadding)
            {
                transOldDigitValue = NumericalUtils.GetParameterDisplayValue(transOldValue, isZeroPadding, numberOfDigits);
                transNewDigitValue = NumericalUtils.GetParameterDisplayValue(transNewValue, isZeroPadding, numberOfDigits);
            }

            // Stores the format type, not the raw number format. A failed insert shows an error
            // dialog.
            if (!DbPagerParameterSetting.InsertParameterInfoManagerHistory(
                    paramSrgKey,
                    transOldValue,
                    transNewValue,
                    transOldDigitValue,
                    transNewDigitValue,
                    dialogType,
                    unitId,
                    decPoint,
                    NumericalUtils.GetParameterValueFormatType(numberFormat)))
            {
                await ShowErrorDialogAsync(Strings.dialog_error_insert_parameter_history);
            }
        }
        /// <summary>
        /// Stores values that are already formatted exactly as given, including numberFormat
        /// without conversion.
        /// </summary>
        public async void RegistWriteParamHistoryForHistory(int srgKey, string oldValue, string newValue, string oldDigitValue, string newDigitValue, int dialogType, int unitId, int decPoint, int numberFormat)
        {
            if (!DbPagerParameterSetting.InsertParameterInfoManagerHistory(
                        srgKey,
                        oldValue,
                        newValue,
                        oldDigitValue,
                        newDigitValue,
                        dialogType,
                        unitId,
                        decPoint,
                        numberFormat))
            {
                await ShowErrorDialogAsync(Strings.dialog_error_insert_parameter_history);
            }
        }


        /// <summary>
        /// Drops list references and commands, disposing the model before clearing it. Only the
        /// disposing path clears anything.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mNowUpdatingMonitorDataLists = null;
                mPageMonitorDataLists = null;
                mShowHideMonitorDataLists = null;
                CategoryMonitorList = null;

                mNowUpdatingParameterDataLists = null;
                mPageParameterDataLists = null;
                mShowHideParameterDataLists = null;
                CategoryParameterList = null;

                mCategorytoSubCategoryLists = null;

                mResultMonitoringMonitorData = null;
                mResultMonitoringParameterData = null;

                mReadVerifyListData = null;

                InverterModel?.Dispose();
                AlarmResetCommand = null;
                InverterModel = null;
                ItemTappedCommand = null;
                ItemLongTappedCommand = null;
                FavoriteClickCommand = null;
                AlarmTappedCommand = null;
                AlarmLongTappedCommand = null;
                AlarmResetCommand = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The forced disconnect runs on a pool thread while this thread waits on the countdown.
        /// base.Destroy therefore runs only after the disconnect has finished.
        /// </summary>
        public override void Destroy()
        {
            System.Threading.CountdownEvent countDown = new System.Threading.CountdownEvent(1);

            System.Threading.Tasks.Task.Run(async () =>
            {
                await DisconnectInverterAsync(true);
                countDown.Signal();

            });
            countDown.Wait();

            base.Destroy();
        }

        /// <summary>
        /// When imports are possible and a backup, document, setup or firmware temporary file or
        /// intent is waiting, the inverter is disconnected and the panel closed before the base
        /// resume. A waiting document intent counts only while no import is already running.
        /// </summary>
        public async override void OnResume()
        {
            if (ApplicationInformation.GetInstance().IsImportPossible())
            {
                bool isBackupImport = FileControlUtil.IsBackupTmpFile() || FileControlUtil.IsWatingDwbkpIntent();
                bool isDocImport = FileControlUtil.IsDocTmpFile() || (FileControlUtil.IsWatingDwdocIntent() && !ApplicationInformation.GetInstance().IsRunningImportData());
                bool isSetupImport = FileControlUtil.IsSetupTmpFile() || FileControlUtil.IsWatingDwswIntent();
                bool isFirmwareImport = FileControlUtil.IsDwfwTmpFile() || FileControlUtil.IsWatingDwfwIntent();

                if (isBackupImport || isDocImport || isSetupImport || isFirmwareImport)
                {
                    await DisconnectInverterAsync();
                    CloseOperationPanel();
                }
            }

            base.OnResume();
        }

        public override void OnSleep()
        {
            base.OnSleep();
        }

        /// <summary>
        /// Hook run before every disconnect; the default only yields for 1 ms.
        /// </summary>
        protected virtual async Task PreviewDisconnectInverterAsync()
        {
            await Task.Delay(1);
        }

        /// <summary>
        /// Creates a model if none exists and runs the preview hook. If the call is compulsory or
        /// the model is listening for inverter state, it forces a disconnect with no dialog.
        /// Otherwise, if connected, it wraps a normal disconnect in a keypad or inverter progress
        /// dialog; if neither, nothing more happens.
        /// </summary>
        protected async Task DisconnectInverterAsync(bool isCompulsory = false)
        {
            LogUtil.d(logTag, "DisconnectInverterAsync() isCompulsory:" + isCompulsory);

            if (InverterModel == null)
            {
                InverterModel = new InverterModel(GetConnectDeviceType(), GetInverterConnectType(), NotifyCallback);
            }

            InverterEnum.ConnectionDeviceType deviceType = GetConnectDeviceType();

            LogUtil.d(logTag, "DisconnectInverterAsync() PreviewDisconnectInverterAsync");
            await PreviewDisconnectInverterAsync();

            // Compulsory disconnects, such as the one from Destroy, skip the progress dialog.
            if (isCompulsory || InverterModel.IsInverterStateListen())
            {
                LogUtil.d(logTag, "DisconnectInverterAsync() DisconnectInverterAsync(true)");
                await InverterModel.DisconnectInverterAsync(true);
            }
            else if (InverterModel.IsConnectedInverter())
            {
                if (deviceType == InverterEnum.ConnectionDeviceType.Keypad)
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_keypad_disconnect));
                }
                else
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_inverter_disconnect));
                }

                LogUtil.d(logTag, "DisconnectInverterAsync() DisconnectInverterAsync()");

                await InverterModel.DisconnectInverterAsync();
                CloseDialog(null);
            }
        }

        /// <summary>
        /// Auto-tuning uses a single page. The tuning list is loaded only on the first call.
        /// </summary>
        protected void InitializeAutoTuningParameterData(string subCategory)
        {
            int categoryNum = 1;

            InitializePageTuningParameterDataLists(categoryNum, subCategory);
            InitializeNowUpdatingTuningParameterDataLists(categoryNum, subCategory);

            if (mTuningParameterAllList == null)
            {
                mTuningParameterAllList = DbOperationParameterSetting.GetTuningParameterList(subCategory);
            }
            CreateShowHideTuningParameterDataLists(InverterModel.TYPE.Parameter);
        }

        /// <summary>
        /// Starts the auto-tuning loop with a first pass for the subcategory.
        /// </summary>
        public async void StartMonitoringAutoTuningParameterData(string filterKeyword, string subCategory)
        {
            await AutoTuningDataRepeat(true, subCategory);
        }

        /// <summary>
        /// Same loop shape as ParameterDataRepeat, on page 0, reading against the auto-tuning
        /// parameter map for the subcategory. The recursion passes the same subcategory each time.
        /// </summary>
        private async Task AutoTuningDataRepeat(bool isFirst, string subCategory)
        {
            if (InverterModel != null)
            {
                await InverterModel.CreateAutoTuningDataRepeatCancelToken();
            }

            try
            {
                InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();

                bool isDataChanged = false;

                // The model is null after Dispose; in that case the pass ends before touching it.
                if (InverterModel == null)
                {
                    return;
                }

                ResultMonitoringData result = await InverterModel.MonitoringDataAsync(
                   InverterModel.TYPE.Parameter,
                   0,
                   0,
                   isFirst,
                   mNowUpdatingParameterDataLists[0],
                   mPageParameterDataLists[0],
                   DbOperationParameterSetting.GetAutoTuningParameterMap(subCategory));

                SetMonitoringParameterData(result);

                switch (result.GetResult())
                {
                    case Result.RESULT_SUCCESS:
                        if (result.IsEmpty())
                        {
                            ExecuteEmptyMonitorData();
                        }
                        else if (result.IsShowHideDataChanged() || result.IsFirst())
                        {
                            if (result.IsShowHideDataChanged())
                            {
                                LogUtil.d(logTag, "AutoTuningDataRepeat(Success) result: changed show hide data");
                            }
                            if (result.IsFirst())
                            {
                                LogUtil.d(logTag, "AutoTuningDataRepeat(Success) result: is first");
                            }
                            isDataChanged = true;
                        }
                        else if (result.IsAttributeDataChanged() || result.IsMonitorDataChanged())
                        {
                            if (result.IsAttributeDataChanged())
                            {
                                LogUtil.d(logTag, "AutoTuningDataRepeat(Success) result: changed attribute data");
                            }
                            if (result.IsMonitorDataChanged())
                            {
                                LogUtil.d(logTag, "AutoTuningDataRepeat(Success) result: changed monitor data");
                            }
                            isDataChanged = true;
                        }
                        else
                        {
                            LogUtil.d(logTag, "AutoTuningDataRepeat(Success) result: not changed");
                        }
                        break;
                    case Result.RESULT_ERROR:
                        LogUtil.d(logTag, "AutoTuningDataRepeat(Failer)");
                        ExecuteEmptyMonitorData();
                        await ShowErrorDialogAsync(Strings.dialog_error_monitoring);
                        break;
                    case Result.RESULT_RESEND_OVER:
                        LogUtil.d(logTag, "AutoTuningDataRepeat(Cancel)");
                        break;
                    default:
                        LogUtil.d(logTag, "AutoTuningDataRepeat(default)");
                        break;
                }

                if (result.GetResult() == Result.RESULT_SUCCESS && !result.IsEmpty())
                {
                    if (isDataChanged)
                    {
                        UpdateMonitorData();
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsAutoTuningDataRepeatCancel();
                    }

                    try
                    {
                        var cancelToken = InverterModel.getAutoTuningDataRepeatCancelToken();

                        await Task.Delay(Interval,
                                          cancelToken
                                          );
                    }
                    catch (Exception ex)
                    {
                        
                    }

                    if (InverterModel != null)
                    {
                        InverterModel.IsAutoTuningDataRepeatCancel();
                        InverterModel.DiscardAutoTuningDataRepeatCancelToken();
                        await AutoTuningDataRepeat(false, subCategory);
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                LogUtil.e(logTag, "ParameterDataRepeat() Cancel");
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "PrametrDataRepeat() Exception" + ex);
            }

            if (InverterModel != null)
            {
                InverterModel.DiscardAutoTuningDataRepeatCancelToken();
            }

        }

        /// <summary>
        /// True when the units-data software version stored in the database differs from the
        /// inverter's. A missing stored version counts as -1. For example, a stored "105" with
        /// inverter version 106 requires reading. A non-numeric stored value makes int.Parse throw.
        /// </summary>
        protected bool IsRequiredReadUnitsData()
        {
            bool isRequired = false;
            int dbSoftVersion = -1;
            int inverterVersion = InverterInformation.GetInstance().GetInverterInfo().GetSoftVersion();

            string softVersion = DbUtil.GetReadUnitsSoftVersion();
            if (softVersion != null)
            {
                dbSoftVersion = int.Parse(softVersion);
            }

            if (dbSoftVersion != inverterVersion)
            {
                isRequired = true;
            }
            return isRequired;
        }

        /// <summary>
        /// Reads U8-11 and U8-12 in one Monitor-type request, using the same list for the current
        /// and previous lines. It joins their display values in that order, so "12" and "34" give
        /// "1234". A value missing from the result adds an empty string.
        /// </summary>
        public async Task<string> ReadEzBackupPasswordData()
        {
            string ezBackupPassword = string.Empty;

            InverterDbData invDbData = InverterInformation.GetInstance().GetInverterDbData();
            List<ParameterLineData> paramList = new List<ParameterLineData>();
            ParameterLineData data = new ParameterLineData("U8-11", string.Empty);
            paramList.Add(data);
            data = new ParameterLineData("U8-12", string.Empty);
            paramList.Add(data);
            ResultMonitoringData result = await InverterModel.MonitoringDataAsync(
                                                                  InverterModel.TYPE.Monitor,
                                                                               0,
                                                                               0,
                                                                               true,
                                                                               paramList,
                                                                               paramList,
                                                                               invDbData.GetMonitorParameterMap(),
                                                                               mAddressParamMap);
            string U8_11 = string.Empty;
            string U8_12 = string.Empty;
            if (result.GetData() != null)
            {
                foreach (ParameterLineData ld in result.GetData())
                {
                    if ("U8-11".Equals(ld.GetParameterNo()))
                    {
                        U8_11 = ld.GetParameterDisplayValue();
                    }
                    else if ("U8-12".Equals(ld.GetParameterNo()))
                    {
                        U8_12 = ld.GetParameterDisplayValue();
                    }
                }
            }
            ezBackupPassword = U8_11 + U8_12;
            return ezBackupPassword;
        }
    }
}
