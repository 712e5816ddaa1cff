/*
 * Runs the inverter selection screen: it scans for Bluetooth LE devices, or for USB and WiFi
 * connection types connects straight away, and then walks the user through a connection sequence.
 * Every detected device goes into allDeviceList, and Devices holds the subset the view shows;
 * DetectionCallback and ScanFilter both change these lists under the static scanLockObj.
 * Initialize must run first, because it sets the title and reConnectAddress, and a non-empty
 * reConnectAddress makes the scan connect by itself to that address. Loaded and OnResume start
 * scanning, and tapping an item calls ConnectInverterAsync. That method stops the scan, connects,
 * reads fixed IDs, inverter information and model information, checks the troubleshooting database
 * and asks for confirmations. It ends with GoBack(Succeed), or it disconnects and usually restarts
 * the scan.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DriveWizard.Application;
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.DependencyServices;
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic.Base;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Drivewizard.Application;
using Prism.Commands;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// Members such as InverterModel, StatusMonitorConnectType, ItemTappedCommand, the dialog
    /// helpers and GoBack are used here without being declared, so they come from
    /// InverterConnectionViewModelBase. This class adds the scan lists, the filter switch and the
    /// connection sequence.
    /// </summary>
    public class BluetoothLeSelectionViewModel : InverterConnectionViewModelBase
    {
        // Log tag
        private static readonly string logTag = typeof(BluetoothLeSelectionViewModel).Name;
        // Invalid rssi value
        private const int mInvalidRssi = 127;
        // Lock object for scanning
        private static object scanLockObj = new object();

        /// <summary>
        /// Whether or not to display the filter.
        /// true:display, false:not display
        /// </summary>
        public bool IsFilterVisible { get; set; }

        /// <summary>
        /// Sub title.
        /// </summary>
        public string SubTitle { get; set; }

        /// <summary>
        /// True shows every scanned device. False shows only devices whose name starts with an
        /// inverter title followed by an underscore; see DetectionCallback and ScanFilter.
        /// </summary>
        private bool isSwitch;
        /// <summary>
        /// Whether the switch is on.
        /// true:on, false:off
        /// </summary>
        public bool IsSwitch
        {
            get { return isSwitch; }
            set
            {
                // The icon line below runs on every set, whether or not the value changed. So the
                // constructor's IsSwitch = false still gives SwitchIcon its first value, even
                // though the field is already false.
                SetProperty(ref isSwitch, value);

                // Update switch-icon according to switch state.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        private string switchIcon;
        /// <summary>
        /// Switch icon.
        /// </summary>
        public string SwitchIcon
        {
            get { return switchIcon; }
            set { SetProperty(ref switchIcon, value); }
        }

        /// <summary>
        /// Switch button command.
        /// </summary>
        public DelegateCommand SwitchButtonCommand { get; set; }

        /// <summary>
        /// Set true by ScanStartedCallback. Set false by StopScanDevice, RestartScanDevice and
        /// ScanEndCallback. StartScanDevice reads it to avoid starting a second scan.
        /// </summary>
        private bool isScanning;
        /// <summary>
        /// Whether or not scanning devices.
        /// true:scanning, false:not scanning
        /// </summary>
        public bool IsScanning
        {
            get { return isScanning; }
            set
            {
                // Setting this also updates two dependent flags, so the progress indicator and
                // pull-to-refresh always follow the scan state.
                SetProperty(ref isScanning, value);

                IsVisibleIndicator = value;
                // Pull-to-refresh is disabled while a scan runs, so a refresh cannot restart a
                // scan that is still in progress.
                IsEnabledPullToRefresh = !value;
            }
        }

        private bool isVisibleIndicator;
        /// <summary>
        /// Whether or not to display the indicator.
        /// true:display, false:not display
        /// </summary>
        public bool IsVisibleIndicator
        {
            get { return isVisibleIndicator; }
            set { SetProperty(ref isVisibleIndicator, value); }
        }

        /// <summary>
        /// Starts as true, so pull-to-refresh works before the first scan has reported that it
        /// started.
        /// </summary>
        private bool isEnabledPullToRefresh = true;
        /// <summary>
        /// Whether or not to enable the pull to refresh.
        /// true:enable, false:disable
        /// </summary>
        public bool IsEnabledPullToRefresh
        {
            get { return isEnabledPullToRefresh; }
            set { SetProperty(ref isEnabledPullToRefresh, value); }
        }

        /// <summary>
        /// In this class, PullToRefreshCommand is the only code that writes it, and it sets the
        /// backing field after asking for a rescan.
        /// </summary>
        private bool isScanRunning;
        /// <summary>
        /// Whether or not scan is running.
        /// true:running, false:not running
        /// </summary>
        public bool IsScanRunning
        {
            get { return isScanRunning; }
            set { SetProperty(ref isScanRunning, value); }
        }

        /// <summary>
        /// Save scanned devices.
        /// </summary>
        private List<BluetoothItem> allDeviceList = new List<BluetoothItem>();

        /// <summary>
        /// Scanned devices Observable collection.
        /// </summary>
        public ObservableCollection<BluetoothItem> Devices { get; set; }

        /// <summary>
        /// Pull to refresh command.
        /// </summary>
        public DelegateCommand PullToRefreshCommand { get; set; }

        /// <summary>
        /// Holds the address during reconnection.
        /// </summary>
        private string reConnectAddress = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BluetoothLeSelectionViewModel()
        {
            // Created here and set to null in Disposing. DetectionCallback and RestartScanDevice
            // check for null, so a callback that arrives late after disposal does nothing.
            Devices = new ObservableCollection<BluetoothItem>();
            // The command receives the raw tap event arguments. In stub mode the tapped row is
            // ignored, and the connection is made with a null item.
            ItemTappedCommand = new DelegateCommand<object>(async p =>
            {
                LogUtil.d(logTag, "ItemTappedCommand start");

                if (DebugUtil.IsStubMode())
                {
                    // In STABMODE ignore the listitem.
                    await ConnectInverterAsync(null);
                }
                else
                {
                    // Expects the parameter to be ItemTappedEventArgs whose Item is a
                    // BluetoothItem. The as casts give null for any other type.
                    ItemTappedEventArgs e = p as ItemTappedEventArgs;
                    BluetoothItem item = e.Item as BluetoothItem;

                    // A null item reaches InverterModel.ConnectInverterAsync as a null device
                    // through item?.Device.
                    await ConnectInverterAsync(item);
                }

                LogUtil.d(logTag, "ItemTappedCommand end");
            });

            // RestartScanDevice clears Devices but keeps allDeviceList. Devices found before the
            // refresh therefore come back through DetectionCallback as soon as they are seen
            // again, keeping their stored name and RSSI.
            PullToRefreshCommand = new DelegateCommand(() =>
            {
                RestartScanDevice();
                isScanRunning = false;
            });

            // The back action disconnects with true, stops scanning and only then navigates. This
            // way no scan or connection from this screen outlives it.
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                NavigationAction = new Action(async () =>
                {
                    await DisconnectInverterAsync(true);
                    StopScanDevice();
                    GoBack();
                }),
            };
            // This screen has no panel.
            PanelStyle = null;
            SubTitle = ResourceUtil.GetString(Strings.sub_title_bluetooth_filter);
            // Sets the unfiltered switch to off, so the list starts out filtered by inverter name.
            // Setting it here also sets the initial SwitchIcon.
            IsSwitch = false;
            SwitchButtonCommand = new DelegateCommand(() =>
            {
                // Toggling rebuilds Devices from allDeviceList right away, so no new scan is
                // needed.
                OnSwitch();
            });
        }

        /// <summary>
        /// Reads the optional ReConnectAddress parameter and picks the header title from the
        /// connection type. Stub mode uses the Bluetooth LE title and shows the filter. For any
        /// other connection type the title stays empty and IsFilterVisible keeps its current value.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);

            // A missing key gives an empty string, which means an ordinary scan. Any non-blank
            // value turns on automatic reconnection in DetectionCallback and StartScanDevice.
            reConnectAddress = param.ContainsKey("ReConnectAddress") ? param["ReConnectAddress"].ToString() : string.Empty;

            string title = string.Empty;
            if ((StatusMonitorConnectType == InverterConnectType.BluetoothLE) || DebugUtil.IsStubMode())
            {
                // The title and the select-device subtitle are joined with a line break, so they
                // show as two lines in the header.
                title = string.Format(ResourceUtil.GetString(Strings.title_bluetoothle) + "\n" + ResourceUtil.GetString(Strings.sub_title_select_device));
                IsFilterVisible = true;
            }
            else if (StatusMonitorConnectType == InverterConnectType.Usb)
            {
                title = string.Format(ResourceUtil.GetString(Strings.dialog_inverter_connection_usb));
                IsFilterVisible = false;
            }
            else if (StatusMonitorConnectType == InverterConnectType.WiFi)
            {
                title = string.Format(ResourceUtil.GetString(Strings.dialog_inverter_connection_WiFi));
                IsFilterVisible = false;
            }
            // HeaderStyle is created in the constructor, so it is not null here. Only the title is
            // replaced.
            HeaderStyle.Title = title;
        }

        /// <summary>
        /// Resume.
        /// </summary>
        public async override void OnResume()
        {
            // Disconnects before clearing both lists and scanning again, so the screen always
            // returns with a fresh scan. Because StartScanDevice is called without isFirst, USB
            // and WiFi types go back to the previous screen here instead of reconnecting.
            base.OnResume();
            await DisconnectInverterAsync();
            allDeviceList.Clear();
            Devices.Clear();
            StartScanDevice();
        }

        /// <summary>
        /// Sleep.
        /// </summary>
        public override void OnSleep()
        {
            // The scan is stopped before the lists are cleared, so detection callbacks stop adding
            // to the lists that are being emptied.
            base.OnSleep();
            StopScanDevice();
            allDeviceList.Clear();
            Devices.Clear();
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Disposing()
        {
            // Devices is set to null after clearing. DetectionCallback and RestartScanDevice test
            // for null, so a late callback returns instead of adding to a disposed screen.
            allDeviceList.Clear();
            Devices.Clear();
            Devices = null;
            base.Disposing();
        }

        /// <summary>
        /// Switch on/off process.
        /// </summary>
        private void OnSwitch()
        {
            // The switch state is flipped first, because ScanFilter reads IsSwitch to decide
            // between showing everything and filtering by name.
            IsSwitch = !IsSwitch;

            ScanFilter();
        }

        /// <summary>
        /// Start scanning devices.
        /// </summary>
        /// <param name="isFirst">If this is the first time, set it to true.</param>
        private async void StartScanDevice(bool isFirst = false)
        {
            // isFirst is true only when called from Loaded. On every later call (resume, refresh,
            // restart after a failure), USB and WiFi types leave the screen instead of connecting
            // again.
            if (!isFirst)
            {
                if ((StatusMonitorConnectType == InverterConnectType.Usb) ||
                    (StatusMonitorConnectType == InverterConnectType.WiFi))
                {
                    GoBack();
                    return;
                }
            }
            LogUtil.d(logTag, "StartScanDevice start");

            // [For Debug]
            if (DebugUtil.IsStubMode())
            {
                // In STABMODE Display dummy data once since tablet etc. does not have BLE.
                await Task.Delay(300);
                // In stub mode no scan runs. The connection state is initialized, one dummy item
                // is added after 300 ms, and with a reconnect address set, the connection starts
                // at once with no item.
                InverterModel.InitializeInverterConnection();
                Devices.Add(
                    new BluetoothItem()
                    {
                        DeviceName = "StubDevice",
                        MacAddress = "01:23:45:67:89:10",
                        RssiIcon = "rssi_2.png",
                    });
                if (!string.IsNullOrWhiteSpace(reConnectAddress))
                {
                    await ConnectInverterAsync(null);
                }
                return;
            }

            // Reached only on the first call, because later calls for these types already went
            // back. USB and WiFi need no device list, so the connection is made directly with a
            // null item.
            if (StatusMonitorConnectType == InverterConnectType.Usb)
            {
                await ConnectInverterAsync(null);
                return;
            }
            else if (StatusMonitorConnectType == InverterConnectType.WiFi)
            {
                await ConnectInverterAsync(null);
                return;
            }

            DependencyService.Get<IPermission>();
            // Bluetooth must be on before scanning. If it is off, the user is asked to turn it on,
            // and any result other than Ok ends the method without scanning, so IsScanning stays
            // false.
            bool isBtEnable = BluetoothUtil.IsBluetoothEnable();
            if (!isBtEnable)
            {
                if (await BluetoothUtil.SetBluetoothEnable() != BluetoothUtil.SetBluetoothEnableResult.Ok)
                {
                    LogUtil.d(logTag, "StartScanDevice end  isBtEnable:" + isBtEnable);
                    return;
                }
            }
            // Location settings must also be turned on. Dialog D0132 asks first, and if the user
            // declines, the method returns quietly with no scan and no error.
            bool isLocationEnable = LocaleUtil.IsLocationSettingEnable();
            if (!isLocationEnable)
            {
                // The dialog result is cast to bool, so the dialog has to return a non-null
                // boolean.
                bool dialogResult = (bool)await ShowDialogAsync("D0132");
                if (dialogResult)
                {
                    if (await LocaleUtil.SetLocationEnable() != LocaleUtil.SetLocationEnableResult.Ok)
                    {
                        LogUtil.d(logTag, "StartScanDevice end  isLocationEnable:" + isLocationEnable);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // IsScanning is set true only when ScanStartedCallback fires. A second call made
            // before that callback can therefore still pass this check.
            if (IsScanning)
            {
                LogUtil.d(logTag, "StartScanDevice end  IsScanning=true");
                return;
            }

            try
            {
                // During a reconnect, a progress dialog the user cannot cancel covers the scan.
                // DetectionCallback closes it when the target address appears, just before it
                // connects.
                if (!string.IsNullOrWhiteSpace(reConnectAddress))
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_inverter_connection), string.Empty, null);
                }

                // Registers the start, detection and end callbacks. A false return means the scan
                // could not start, so the scan state is reset and an error dialog is shown.
                if (!InverterModel.StartScanBluetoothLeDevice(
                    new Action(ScanStartedCallback),
                    new Action<IDevice>(DetectionCallback),
                    new Action(ScanEndCallback)))
                {
                    LogUtil.e(logTag, "StartScanDevice stop");

                    StopScanDevice();

                    await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_scan_bluetooth_device));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown. The method is async void, so a caller
                // would not observe them anyway.
                LogUtil.e(logTag, "StartScanDevice", e);
            }

            LogUtil.d(logTag, "StartScanDevice end");
        }

        /// <summary>
        /// Stop scanning devices.
        /// </summary>
        private void StopScanDevice()
        {
            LogUtil.d(logTag, "StopScanDevice start");
            // IsScanning is cleared before the platform scan is stopped. This turns the indicator
            // off and turns pull-to-refresh back on right away.
            IsScanning = false;
            InverterModel.StopScanBluetoothLeDevice();
            LogUtil.d(logTag, "StopScanDevice end");
        }

        /// <summary>
        /// Restart to search for devices.
        /// </summary>
        protected override void RestartScanDevice()
        {
            // Clears only the visible list; allDeviceList keeps earlier results. IsScanning is
            // reset so the guard in StartScanDevice lets the new scan through. Because isFirst is
            // false, USB and WiFi types go back instead of scanning.
            LogUtil.d(logTag, "RestartScanDevice start!");
            if (Devices != null)
            {
                Devices.Clear();
            }
            IsScanning = false;
            StartScanDevice();
        }

        /// <summary>
        /// Connect inverter.
        /// </summary>
        /// <param name="item">the bluetooth device item</param>
        private async Task ConnectInverterAsync(BluetoothItem item)
        {
            // Sends the call to one of three paths. A keypad connection comes first, then the
            // flash-write reconnect state, and otherwise the full inverter sequence below runs.
            if (InverterModel.ConnectionDevice == ConnectionDeviceType.Keypad)
            {
                await ConnectKeypadAsync();
                return;
            }
            if (ApplicationInformation.GetInstance().GetFlashWriteState() == ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT)
            {
                await ConnectInverterAsyncInFlashMode(item);
                return;
            }

            LogUtil.d(logTag, "ConnectInverterAsync start");

            LogUtil.d(logTag, "ConnectInverterAsync StopScanDevice");
            // Scanning stops before connecting, so detection callbacks do not change the list
            // while the connection is set up.
            StopScanDevice();

            bool isCancel = false;
            // The user can cancel only an ordinary connection. The callback treats a non-null
            // false result as a cancel, records it and aborts the pending connection. Reconnects
            // use a dialog without cancel.
            if (string.IsNullOrWhiteSpace(reConnectAddress))
            {
                ShowProgressDialog(ResourceUtil.GetString(Strings.dialog_progress_inverter_connection), string.Empty, (res) =>
                {
                    if ((res != null) && !(bool)res)
                    {
                        isCancel = true;
                        InverterModel.CancelConnectInverter();
                    }
                });
            }
            else
            {
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_inverter_connection), string.Empty, null);
            }

            LogUtil.d(logTag, "ConnectInverterAsync ConnectInverter start");
            bool result = await InverterModel.ConnectInverterAsync(item?.Device);

            // The non-short-circuit | evaluates both flags. A failure or a cancel disconnects with
            // true, but the scan restarts only after a cancel. A plain failure returns with
            // scanning stopped.
            if (!result | isCancel)
            {
                await DisconnectInverterAsync(true);
                if (isCancel)
                {
                    RestartScanDevice();
                }
                LogUtil.d(logTag, "ConnectInverterAsync ConnectInverterAsync end  result:" + result + " canacel:" + isCancel);
                return;
            }
            LogUtil.d(logTag, "ConnectInverterAsync ConnectInverter end");

            // Save last session data.
            InverterLastSessionData data = InverterInformation.GetInstance().GetLastSessionData();
            // The connection type is always recorded in the last-session data. The device address
            // is stored only when a scanned item was tapped, so USB, WiFi and stub connections
            // leave it unchanged.
            data.ConnectType = StatusMonitorConnectType;
            if (item != null)
            {
                data.DeviceAddress = item.MacAddress;
            }

            /* *إ---PART ONE---إ* */
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty, null);

            InverterInformation appInfo = InverterInformation.GetInstance();
            // Clears the inverter control agreement flag before any data is read for the new
            // connection.
            appInfo.SetAgreeInverterControl(false);

            /* *إ---PART TWO---إ* */
            LogUtil.d(logTag, "GetFixedIdListAsync start");
            // The fixed ID list must be read before the inverter information. RESULT_RETRY closes
            // the dialog and returns with no message, no disconnect and no rescan. Any other
            // failure disconnects, shows the error and starts scanning again.
            int retVal = await InverterModel.GetFixedIdListAsync(FixedIdInfoData.BaseFixedIdList, 20);
            LogUtil.d(logTag, "GetFixedIdListAsync end");
            switch (retVal)
            {
                case InverterModbusReadResultCode.RESULT_SUCCESS:
                    break;
                default:
                    CloseDialog();
                    switch (retVal)
                    {
                        case InverterModbusReadResultCode.RESULT_RETRY:
                            // not need error popup
                            break;
                        default:
                            await DisconnectInverterAsync();
                            await ShowDisconnectInverterDialogAsync(
                                ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                                ResourceUtil.GetString(Strings.dialog_message_get_failed_inverter_info),
                                ResourceUtil.GetString(Strings.dialog_message_strategy_get_failed_info)
                                );
                            RestartScanDevice();
                            break;
                    }
                    return;
            }

            /* *إ---PART THREE---إ* */
            LogUtil.d(logTag, "ReadInverterInfoAsync start");
            // Uses the same result handling as the fixed ID read: success goes on, RESULT_RETRY
            // stops silently, and any other code disconnects, reports the error and rescans.
            retVal = await InverterModel.ReadInverterInfoAsync();
            LogUtil.d(logTag, "ReadInverterInfoAsync end");
            switch (retVal)
            {
                case InverterModbusReadResultCode.RESULT_SUCCESS:
                    break;
                default:
                    CloseDialog();
                    switch (retVal)
                    {
                        case InverterModbusReadResultCode.RESULT_RETRY:
                            // not need error popup
                            break;
                        default:
                            await DisconnectInverterAsync();
                            await ShowDisconnectInverterDialogAsync(
                                ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                                ResourceUtil.GetString(Strings.dialog_message_get_failed_inverter_info),
                                ResourceUtil.GetString(Strings.dialog_message_strategy_get_failed_info)
                                );
                            RestartScanDevice();
                            break;
                    }
                    return;
            }


            /* *إ---PART FOUR---إ* */
            int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();
            // Looks up the troubleshooting download status for the inverter's SRG key. DOWNLOADED,
            // UPDATE, a declined language change and any status not listed continue to the model
            // read. NOT_DOWNLOADED and NOT_MODEL always end the connection.
            int troubleshootRecord = DbApi.GetTroubleshootDownloadStatus(-1, srgKey);
            switch (troubleshootRecord)
            {
                case DbConstantInfo.DownloadStatusInfo.DOWNLOADED:                 //DOWNLOADED
                    LogUtil.d(logTag, "DOWNLOADED");
                    break;
                case DbConstantInfo.DownloadStatusInfo.UPDATE:                     //UPDATE
                    LogUtil.d(logTag, "UPDATE");
                    break;
                case DbConstantInfo.DownloadStatusInfo.ANOTHERLANGUAGE_DOWNLOADED: //ANOTHERLANGUAGE_DOWNLOADED
                    LogUtil.d(logTag, "ANOTHERLANGUAGE_DOWNLOADED");
                    bool anotherLangResult = await ShowConfirmDialogAsync(
                        ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_title),
                        ResourceUtil.GetString(Strings.dialog_change_troubleshoot_locale_message),
                        ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                        ResourceUtil.GetString(Strings.dialog_button_cancel));
                    LogUtil.d(logTag, "ANOTHERLANGUAGE_DOWNLOADED anotherLangResult:" + anotherLangResult);
                    // When the user accepts, the connection is dropped before the download, and
                    // the scan restarts only after the download finishes inside the AutoLoginAsync
                    // callback.
                    if (anotherLangResult)
                    {
                        await DisconnectInverterAsync();
                        await AutoLoginAsync(async () =>
                        {
                            await DownloadTroubleshootAsync(srgKey);
                            RestartScanDevice();
                        });
                        return;
                    }
                    break;
                case DbConstantInfo.DownloadStatusInfo.NOT_DOWNLOADED:             //NOT_DOWNLOADED
                    {
                        LogUtil.d(logTag, "NOT_DOWNLOADED");
                        // Disconnects before asking, so this status ends the connection whatever
                        // the user answers. Both answers end in a rescan, and accepting downloads
                        // first.
                        await DisconnectInverterAsync();
                        bool downloadResult = await ShowConfirmDialogAsync(
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_message),
                            ResourceUtil.GetString(Strings.dialog_download_troubleshoot_positive),
                            ResourceUtil.GetString(Strings.dialog_button_cancel));
                        if (downloadResult)
                        {
                            await AutoLoginAsync(async () =>
                            {
                                await DownloadTroubleshootAsync(srgKey);
                                RestartScanDevice();
                            });
                        }
                        else
                        {
                            RestartScanDevice();
                        }
                    }
                    return;
                case DbConstantInfo.DownloadStatusInfo.NOT_MODEL:                  //NOT_MODEL
                    LogUtil.d(logTag, "NOT_MODEL");
                    // The model cannot be used, so the connection is dropped, the error is shown
                    // and scanning starts again.
                    await DisconnectInverterAsync();
                    await ShowDisconnectInverterDialogAsync(
                        ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                        ResourceUtil.GetString(Strings.dialog_error_not_use_model_info),
                        null);
                    RestartScanDevice();
                    return;
            }


            /* *إ---PART FIVE---إ* */
            LogUtil.d(logTag, "ReadModelInfoAsync start");
            // RESULT_RETRY leaves the switch and the method with no further step. Success runs the
            // rest of the connection. Any other code disconnects, reports an error and rescans.
            retVal = await InverterModel.ReadModelInfoAsync();
            LogUtil.d(logTag, "ReadModelInfoAsync end readModelInfo:" + retVal);
            switch (retVal)
            {
                case InverterModbusReadResultCode.RESULT_RETRY:
                    break;
                case InverterModbusReadResultCode.RESULT_SUCCESS:
                    //Led on.
                    LogUtil.d(logTag, "LedOn start");
                    // If the LED command returns RESULT_RETRY, the method returns before the
                    // alarms are cleared or the status command is added.
                    retVal = await InverterModel.LedOnAsync(true);
                    LogUtil.d(logTag, "LedOn end");
                    if (retVal == InverterModbusReadResultCode.RESULT_RETRY)
                    {
                        return;
                    }

                    // Stored alarms are cleared before the status command is added, so monitoring
                    // of this inverter starts with no old alarms.
                    InverterInformation.GetInstance().ClearAlarmAll();

                    AddInverterStatusCommand();

                    CloseDialog();                      // 進捗ダイアログを閉じる。

                    // インバーター情報を表示する。
                    bool? inverterInformationResult = null;

                    LogUtil.d(logTag, "InverterInformationDialog Show");
                    // ShowDialog reports its result only through the callback. The nullable flag
                    // starts as null, and the callback's cast expects a non-null boolean result.
                    ShowDialog("D0128", null, (ret) =>
                    {
                        inverterInformationResult = (bool)ret;
                    });
                    // Polls every millisecond until the dialog callback has stored a value. This
                    // turns the callback-based dialog into an awaitable step.
                    while (!inverterInformationResult.HasValue)
                    {
                        await Task.Delay(1);
                    }

                    // 情報表示処理がOKであればIDを取得する処理へ
                    if (!inverterInformationResult.Value)
                    {
                        // If the user rejects the inverter information, the connection is dropped
                        // with false and scanning starts again.
                        await DisconnectInverterAsync(false);
                        RestartScanDevice();
                        return;
                    }

                    // Method for scanning DB
                    InverterModel.ReadSmartOperatorDb();

                    // Any event other than READ_BLIETOOTH_ID shows the failure dialog and returns.
                    // This path neither disconnects nor restarts the scan itself.
                    var readIdResult = await InverterModel.ReadBluetoothIdAsync();

                    if (readIdResult != Event.READ_BLIETOOTH_ID)
                    {
                        await ShowDisconnectInverterDialogAsync(
                                ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                                ResourceUtil.GetString(Strings.dialog_message_get_failed_bluetooth_id),
                                ResourceUtil.GetString(Strings.dialog_message_strategy_get_failed_info)
                                );
                        return;
                    }

                    {
                        // The default is Success, so USB and WiFi connections skip the ID check.
                        // Bluetooth connections also skip it when the inverter's ID matches the
                        // stored one.
                        BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult bluetoothIdInputResult = BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.Success;
                        if ((StatusMonitorConnectType == InverterConnectType.Bluetooth)
                            || (StatusMonitorConnectType == InverterConnectType.BluetoothLE))
                        {
                            string inverterBluetoothId = InverterInformation.GetInstance().GetInverterInfo().GetInverterBluetoothId();
                            string dbBluetoothId = InverterInformation.GetInstance().GetInverterInfo().GetDbBluetoothId();
                            // When the IDs differ, dialog D0129 receives the inverter's ID under
                            // the key Pass. None marks the answer as pending, a null result counts
                            // as Error, and other results are cast to the enum.
                            if (!inverterBluetoothId.Equals(dbBluetoothId))
                            {
                                var id = new Dictionary<string, object> { { "Pass", inverterBluetoothId } };

                                bluetoothIdInputResult = BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.None;
                                ShowDialog("D0129", id, (res) =>
                                {
                                    if (res == null)
                                    {
                                        bluetoothIdInputResult = BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.Error;
                                    }
                                    else
                                    {
                                        bluetoothIdInputResult = (BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult)res;
                                    }
                                });
                                // Polls until the dialog callback replaces the None marker.
                                while (bluetoothIdInputResult == BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.None)
                                {
                                    await Task.Delay(1);
                                }
                            }
                        }
                        if (bluetoothIdInputResult == BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.Success)
                        {
                            bool enableCommunityEnter = false;
                            // The communication enter-function check runs only in debug mode and
                            // only when the stored preference turns it on. Otherwise the result is
                            // always false, and the plain success path below is taken.
                            if (DebugUtil.IsDebugMode())
                            {
                                enableCommunityEnter = DependencyService.Get<IPreference>().GetCommunityEnterFunctionState();
                            }
                            if (enableCommunityEnter)
                            {
                                // Three outcomes. FUNCTION_0 informs the user and writes the
                                // setting. FUNCTION_1 succeeds directly. Any other event returns,
                                // and only READ_COMMUNICATION_ERROR also disconnects, shows an
                                // error and rescans.
                                Event retVal2 = await InverterModel.ReadEnterFunctionSelectionAsync();
                                if (retVal2 == Event.READ_COMMUNICATION_ENTER_FUNCTION_0)
                                {
                                    await ShowInformationDialogAsync(
                                        ResourceUtil.GetString(Strings.dialog_title_infomation),
                                        ResourceUtil.GetString(Strings.dialog_infomation_target_parameter_setting, InverterInformation.GetInstance().GetFixedId().GetCommunicationEnterFunction().ToUpper()),
                                        ResourceUtil.GetString(Strings.dialog_button_ok));
                                    // WROTE_PARAMETER loads units and finishes with success.
                                    // WROTE_PARAMETER_ERROR disconnects, reports the error and
                                    // rescans. Any other write result returns with no further
                                    // action.
                                    Event writeRetVal = await InverterModel.WriteEnterFunctionSelectionAsync();
                                    if (writeRetVal == Event.WROTE_PARAMETER)
                                    {
                                        // Units must be loaded before GoBack, because the caller
                                        // receives Succeed and expects the unit map to be set.
                                        await ReadUnitsData();
                                        GoBack(ApplicationEnum.InverterConnectedResult.Succeed);
                                    }
                                    else
                                    {
                                        if (writeRetVal == Event.WROTE_PARAMETER_ERROR)
                                        {
                                            await DisconnectInverterAsync(false);
                                            await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_parameter_write_inverter));
                                            RestartScanDevice();
                                        }
                                        return;
                                    }
                                }
                                else if (retVal2 == Event.READ_COMMUNICATION_ENTER_FUNCTION_1)
                                {
                                    await ReadUnitsData();
                                    GoBack(ApplicationEnum.InverterConnectedResult.Succeed);
                                }
                                else
                                {
                                    if (retVal2 == Event.READ_COMMUNICATION_ERROR)
                                    {
                                        await DisconnectInverterAsync(false);
                                        await ShowDisconnectInverterDialogAsync(
                                            ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                                            ResourceUtil.GetString(Strings.dialog_message_get_failed_inverter_info),
                                            ResourceUtil.GetString(Strings.dialog_message_strategy_get_failed_info)
                                            );
                                        RestartScanDevice();
                                    }
                                    return;
                                }
                            }
                            else
                            {
                                // The usual success path: load the unit names, then return Succeed
                                // to the previous screen.
                                await ReadUnitsData();
                                GoBack(ApplicationEnum.InverterConnectedResult.Succeed);
                            }
                        }
                        else
                        {

                            try
                            {
                                // Any result other than Success, meaning Error or another answer
                                // from the dialog, disconnects. The wrong-password toast appears
                                // only for Error, and scanning always restarts. Exceptions here
                                // are logged and swallowed.
                                await DisconnectInverterAsync(false);
                                if (bluetoothIdInputResult == BluetoothIdInputDialogViewModel.EnumBluetoothIdInputResult.Error)
                                {
                                    ToastUtil.ShowToast(Strings.dialog_mistake_password);
                                }
                                RestartScanDevice();
                            }
                            catch (Exception e)
                            {
                                LogUtil.d("BluetoothIdInput", "Exception:" + e.StackTrace);
                            }

                        }
                    }

                    LogUtil.d(logTag, "ConnectInverterAsync end");
                    return;
                default:
                    // Model read failures other than RESULT_RETRY disconnect, show the failure
                    // dialog and start scanning again.
                    await DisconnectInverterAsync();
                    await ShowDisconnectInverterDialogAsync(
                        ResourceUtil.GetString(Strings.dialog_error_inverter_connection),
                        ResourceUtil.GetString(Strings.dialog_message_get_failed_inverter_info),
                        ResourceUtil.GetString(Strings.dialog_message_strategy_get_failed_info)
                        );
                    RestartScanDevice();
                    break;
            }
        }

        /// <summary>
        /// Connect inverter in flash mode.
        /// </summary>
        /// <param name="item">the bluetooth device item</param>
        private async Task ConnectInverterAsyncInFlashMode(BluetoothItem item)
        {
            // In the flash-write reconnect state, only the link is restored. No inverter data is
            // read, and a successful connection closes the dialog and returns Succeed.
            LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode start");
            // The status command is removed before connecting.
            DeleteInverterStatusCommand();
            LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode StopScanDevice");
            StopScanDevice();

            bool isCancel = false;
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_inverter_connection), string.Empty, (res) =>
            {
                if ((res != null) && !(bool)res)
                {
                    isCancel = true;
                    InverterModel.CancelConnectInverter();
                }
            });

            LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode ConnectInverter start");
            bool result = await InverterModel.ConnectInverterAsync(item?.Device);

            // The same failure and cancel handling as the ordinary path: disconnect with true, and
            // rescan only when the user cancelled.
            if (!result | isCancel)
            {
                await DisconnectInverterAsync(true);
                if (isCancel)
                {
                    RestartScanDevice();
                }
                LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode ConnectInverterAsync end  result:" + result + " canacel:" + isCancel);
                return;
            }
            LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode ConnectInverter end");

            CloseDialog();
            GoBack(ApplicationEnum.InverterConnectedResult.Succeed);
        }

        /// <summary>
        /// Connect keypad.
        /// </summary>
        private async Task ConnectKeypadAsync()
        {
            // Connects to the keypad with a null device whatever row was tapped. Success returns
            // Succeed, with no data read here.
            LogUtil.d(logTag, "ConnectKeypadAsync start");
            DeleteInverterStatusCommand();

            LogUtil.d(logTag, "ConnectKeypadAsync StopScanDevice");
            StopScanDevice();

            bool isCancel = false;
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_keypad_connection), string.Empty, (res) =>
            {
                if ((res != null) && !(bool)res)
                {
                    isCancel = true;
                    InverterModel.CancelConnectInverter();
                }
            });

            LogUtil.d(logTag, "ConnectKeypadAsync ConnectInverter start");
            // The keypad connection always passes a null device, so the tapped item is not used.
            bool result = await InverterModel.ConnectInverterAsync(null);

            if (!result | isCancel)
            {
                await DisconnectInverterAsync(true);
                if (isCancel)
                {
                    RestartScanDevice();
                }
                LogUtil.d(logTag, "ConnectInverterAsyncInFlashMode ConnectInverterAsync end  result:" + result + " canacel:" + isCancel);
                return;
            }

            GoBack(ApplicationEnum.InverterConnectedResult.Succeed);
        }

        /// <summary>
        /// Passes the device scan start notification to the callback.
        /// </summary>
        private void ScanStartedCallback()
        {
            // Called by the scan when it starts. The IsScanning setter also shows the indicator
            // and disables pull-to-refresh.
            LogUtil.d(logTag, "ScanStartedCallback Scanning");
            IsScanning = true;
        }

        /// <summary>
        /// Pass the scanned device to the callback.
        /// </summary>
        /// <param name="device">the bluetooth device</param>
        private void DetectionCallback(IDevice device)
        {
            // Both lists are changed only under scanLockObj, so a detection cannot interleave with
            // ScanFilter rebuilding Devices. After Disposing, Devices is null and the report is
            // ignored.
            lock (scanLockObj)
            {
                if (Devices == null)
                {
                    return;
                }

                // A blank reconnect address means an ordinary scan. Otherwise only a device whose
                // Id equals the address is handled, and all other reports are dropped.
                if (string.IsNullOrWhiteSpace(reConnectAddress))
                {
                    // Ordinary scan
                    var findDevice = allDeviceList.FirstOrDefault(x => x.MacAddress == device.Id && x.Channel == device.Channel);
                    // Entries are keyed by both address and channel. Reports with the same Id on
                    // channel 1 and on channel 2 therefore create two separate BluetoothItem
                    // entries.
                    if (findDevice == null)
                    {
                        findDevice = new BluetoothItem(device);
                        allDeviceList.Add(findDevice);
                    }
                    else
                    {
                        // An item already known takes the new name and RSSI only when the report's
                        // RSSI is not mInvalidRssi.
                        if (device.Rssi != mInvalidRssi)
                        {
                            LogUtil.d(logTag, string.Format(@"DetectionCallback[UPDATE] ID:{0}, Channel:{1}, Name:{2}, RSSI:{3}", device.Id, device.Channel, device.Name, device.Rssi));
                            findDevice.DeviceName = device.Name;
                            findDevice.Rssi = device.Rssi;
                        }
                    }

                    // Filter by scan.
                    if (IsSwitch)
                    {
                        // The same BluetoothItem instance is put into Devices and allDeviceList.
                        // The duplicate check uses address and channel, so each entry appears once
                        // in the unfiltered list.
                        var target = Devices.FirstOrDefault(x => x.MacAddress == device.Id && x.Channel == device.Channel);
                        if (target == null)
                        {
                            LogUtil.d(logTag, string.Format(@"Add ScanList[ADD]  ID:{0}, Channel:{1}, Name:{2}, RSSI:{3}", device.Id, device.Channel, device.Name, device.Rssi));
                            Devices.Add(findDevice);
                        }
                    }
                    else
                    {
                        // Filter by device-name.
                        if (!string.IsNullOrWhiteSpace(findDevice.DeviceName))
                        {
                            // A named device is shown when its name starts with an inverter title
                            // plus an underscore. For the title ABC, ABC_01 matches, but ABC01 and
                            // ABCD_01 do not. The duplicate check stops a second add when several
                            // titles match.
                            foreach (InverterItem inverterItem in ApplicationInformation.GetInstance().GetInverterList().InverterList)
                            {
                                string filterValue = inverterItem.Title + "_";
                                if (findDevice.DeviceName.StartsWith(filterValue))
                                {
                                    var target = Devices.FirstOrDefault(x => x.MacAddress == device.Id && x.Channel == device.Channel);
                                    if (target == null)
                                    {
                                        LogUtil.d(logTag, string.Format(@"Add Filter ScanList[ADD]  ID:{0}, Channel:{1}, Name:{2}, RSSI:{3}", device.Id, device.Channel, device.Name, device.Rssi));
                                        Devices.Add(findDevice);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (reConnectAddress.Equals(device.Id))
                {
                    // Reconnect
                    // The reconnect destination is handled only once per scan.
                    if (Devices.Any(x => x.MacAddress == device.Id))
                    {
                        // The reconnect target is matched by address only, and the channel is
                        // ignored. Once added, later reports for it are dropped, so the connection
                        // starts once per scan.
                        return;
                    }
                    // Found the reconnect destination.
                    BluetoothItem findDevice = new BluetoothItem(device);
                    // The item is shown in the list before the connection starts.
                    Devices.Add(findDevice);
#pragma warning disable CS4014 // The posted action is not awaited, so the execution flow does not wait.
                    // The connect is posted to the main thread and is not awaited, so the
                    // lock on the scan list is released before the connection starts; the progress
                    // dialog shown by StartScanDevice for the reconnect is closed first so
                    // ConnectInverterAsync can open its own.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        CloseDialog();
                        await ConnectInverterAsync(findDevice);
                    });
#pragma warning restore CS4014 // The posted action is not awaited, so the execution flow does not wait.
                }
            }
        }

        /// <summary>
        /// Pass the device scan end notification to the callback.
        /// </summary>
        private void ScanEndCallback()
        {
            // Cleared first, so the indicator goes off and pull-to-refresh comes back however the
            // scan ended.
            IsScanning = false;
            // Only when waiting to reconnect after a flash write, and only if the scan found no
            // device, does the screen give up. It shows a connection error and goes to the app
            // home.
            if ((ApplicationInformation.GetInstance().GetFlashWriteState() == ApplicationEnum.FlashWriteStatus.WAIT_RECONNNECT) && (Devices.Count == 0))
            {
                CloseDialog();
                // The error dialog and the navigation are posted to the main thread, because this
                // callback is called by the scan.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_inverter_connection);
                    GoBackAppHome();
                    return;
                });
            }
        }

        /// <summary>
        /// Filter by power-converter name.
        /// </summary>
        private void ScanFilter()
        {
            // Rebuilds Devices from allDeviceList under the same lock as DetectionCallback, so a
            // detection cannot add items halfway through the rebuild.
            lock (scanLockObj)
            {
                Devices.Clear();

                // by scan
                if (IsSwitch)
                {
                    // With the switch on, every stored device is shown in the order it was first
                    // detected.
                    foreach (var deviceItem in allDeviceList)
                    {
                        Devices.Add(deviceItem);
                    }
                    return;
                }

                // by filter
                foreach (InverterItem inverterItem in ApplicationInformation.GetInstance().GetInverterList().InverterList)
                {
                    // With the switch off, the outer loop runs over inverter titles. The list is
                    // therefore grouped by title in inverter-list order, not in detection order,
                    // and devices without a name are skipped.
                    string filterValue = inverterItem.Title + "_";
                    foreach (var deviceItem in allDeviceList)
                    {
                        if (!string.IsNullOrWhiteSpace(deviceItem.DeviceName))
                        {
                            if (deviceItem.DeviceName.StartsWith(filterValue))
                            {
                                Devices.Add(deviceItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Download the fault diagnosis in the server.
        /// </summary>
        /// <param name="srgKey">SRG key</param>
        private async Task DownloadTroubleshootAsync(int srgKey)
        {
            // The using block disposes the model after the download and its result handling. The
            // cancellable progress callback calls CancelDownloadTroubleshoot on this same model.
            using (DocumentModel model = new DocumentModel())
            {
                string title = ResourceUtil.GetString(Strings.dialog_download_troubleshoot_title);
                string message = ResourceUtil.GetString(Strings.dialog_progress_download_message);
                ShowProgressDialog(title, message, (res) =>
                {
                    if ((res != null) && (!(bool)res))
                    {
                        model.CancelDownloadTroubleshoot();
                    }
                });

                // Fault diagnosis download process
                int result = await model.DownloadTroubleshootInfoAsync(srgKey);
                // The progress dialog closes before any result message, so the toast or error
                // dialog does not appear underneath it.
                CloseDialog();
                // Success shows a toast. Timeout, QR error and unused model each show their own
                // error. Unregistered, parameter error and any code not listed show a general
                // error. RESULT_INTERRUPTION shows nothing.
                switch (result)
                {
                    case DownloadResult.RESULT_SUCCSESS: //DownloadResult.RESULT_SUCCSESS
                        // mistake : TOAST
                        ToastUtil.ShowToast(Strings.dialog_information_success_troubleshoot);
                        break;
                    case DownloadResult.RESULT_TIME_OUT: //DownloadResult.RESULT_TIME_OUT
                        // mistake : ERROR
                        await ShowErrorDialogAsync(Strings.dialog_error_timeout);
                        break;
                    case DownloadResult.RESULT_QR_ERROR: //DownloadResult.RESULT_QR_ERROR
                        // mistake : ERROR
                        await ShowErrorDialogAsync(Strings.dialog_error_qr_troubleshoot_failed);
                        break;
                    case DownloadResult.RESULT_NOT_USED_MODEL: //DownloadResult.RESULT_NOT_USED_MODEL
                        // mistake : ERROR
                        await ShowErrorDialogAsync(Strings.dialog_error_not_use_model_info);
                        break;
                    case DownloadResult.RESULT_UNREGISTERED: //DownloadResult.RESULT_UNREGISTERED
                    case DownloadResult.RESULT_PARAM_ERROR: //DownloadResult.RESULT_PARAM_ERROR
                    default:
                        await ShowErrorDialogAsync(Strings.dialog_error_get_troubleshoot);
                        break;
                    case DownloadResult.RESULT_INTERRUPTION: //DownloadResult.RESULT_INTERRUPTION
                        // mistake : none
                        break;
                }
            }
        }

        /// <summary>
        /// Loaded
        /// </summary>
        public void Loaded()
        {
            // Passes isFirst as true, so USB and WiFi connect at once instead of going back.
            // StartScanDevice is async void, so this method goes on once it first awaits, and then
            // the WiFi data progress dialog is shown.
            StartScanDevice(true);
            if (StatusMonitorConnectType == InverterConnectType.WiFi)
            {
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty, null);
            }
        }

        /// <summary>
        /// Fills the unit map of the inverter database data before the connection reports success.
        /// When units must be read, they come from the inverter. Otherwise the Memobus unit names
        /// are used.
        /// </summary>
        private async Task ReadUnitsData()
        {
            LogUtil.d(logTag, "ReadUnitsData() start");
            var appInfo = InverterInformation.GetInstance();
            InverterDbData dbData = appInfo.GetInverterDbData();
            if (IsRequiredReadUnitsData())
            {
                string message = ResourceUtil.GetString(Strings.dialog_progress_read_units_name);
                ShowProgressDialogNoneCancel(message, string.Empty, null);
                ResultReadUnitNameData retUnitsData = await InverterModel.ReadUnitNameAsync();
                LogUtil.d(logTag, "ReadUnitsData() ReadUnitNameAsync:" + retUnitsData.result);
                // Success stores the map and writes it to the database. Failure or a Memobus error
                // uses the default unit names. Any other result code leaves the map as it was.
                switch (retUnitsData.result)
                {
                    case InverterModbusReadResultCode.RESULT_SUCCESS: // 0x9000 / 0x9000
                        dbData.SetUnitsMap(retUnitsData.map);
                        DbUtil.UpdateUnits(retUnitsData.map);
                        break;
                    case Component.Memobus.Constants.Result.Failure: // 0x9000 / 0x9001
                    case InverterModbusReadResultCode.RESULT_MEMOBUS_ERROR: // 0x9000 / 0x9003
                        dbData.SetUnitsMap(DbUtil.GetDefaultUnitsName());
                        break;
                }
                CloseDialog();
            } else
            {
                dbData.SetUnitsMap(DbUtil.GetMemobusUnitsName());
            }
            LogUtil.d(logTag, "ReadUnitsData() end");
        }


    }
}
