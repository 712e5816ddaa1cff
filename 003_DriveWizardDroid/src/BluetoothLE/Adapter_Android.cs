/*
 * Scans for Bluetooth LE devices, connects to one over GATT and exposes its custom service through
 * the shared IDevice, IService and ICharacteristic wrappers. Most state lives in static fields, so
 * every instance and native callback reads and replaces the same scanner, device list and
 * connection. StartScanningForDevices fills mDeviceList and raises DeviceDiscovered per sighting;
 * ConnectToDevice then finds the device by address in that list. BleGattCallback enables
 * notifications and raises DeviceConnected once the notify and write characteristics are wrapped.
 * A scan ends when its 30 second wait passes or StopScanningForDevices cancels that wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Runtime;
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.DependencyServices.BluetoothLE.Events;
using DriveWizard.Utils;
using Java.Util;
using Prism.Unity;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.BluetoothLE.Adapter_Android))]
namespace DriveWizard.Droid.BluetoothLE
{
    class Adapter_Android : IAdapter
    {
        private static readonly string logTag = typeof(Adapter_Android).Name;

        /// <summary>扫描周期</summary>
        private readonly static double ScanWaitTimeOut = 30;
        /// <summary>间隔周期ms </summary>
        private static readonly int ScanIntervalMs = 1500;

        /// <summary>同一设备扫描结果通知间隔次数</summary>
        private static readonly int ScanCallbackCountForOneDevice = 10;

        /// <summary>自定义蓝牙服务UUID</summary>
        private static readonly string CustomServiceUUID = "0003CDD0-0000-1000-8000-00805F9B0131";

        /// <summary>自定义蓝牙characteristic UUID</summary>
        private static readonly string CustomCharacteristicNotify = "0003CDD1-0000-1000-8000-00805F9B0131";

        /// <summary>自定义蓝牙characteristic UUID</summary>
        private static readonly string CustomCharacteristicWrite = "0003CDD2-0000-1000-8000-00805F9B0131";

        /// <summary>系统中keyData的UUID</summary>
        private static readonly string CharacteristicConfigUUID = "00002902-0000-1000-8000-00805F9B34FB";

        /// <summary>蓝牙上下文</summary>
        private static Context mContext          = null;

        /// <summary>当前Android上下文</summary>
        private static MainActivity mAct                = null;

        /// <summary>蓝牙上下文管理</summary>
        private static BluetoothManager mBtManager     = null;

        /// <summary>蓝牙设备Adapter</summary>
        private static BluetoothAdapter mBtAdapter      = null;

        /// <summary>
        /// Holds the scanner only while a scan runs; StopScanNew uses a null value to know there is
        /// nothing to stop and to leave ScanEndTime as it was.
        /// </summary>
        private static BluetoothLeScanner mBleScanner = null;

        /// <summary>
        /// Rebuilt for every scan; StopScan must pass this same instance for Android to stop that
        /// scan.
        /// </summary>
        private static ScanCallback mScanCallback = null;

        /// <summary>连接上的蓝牙服务</summary>
        private static BluetoothGatt mBtGatt            = null;

        /// <summary>连接服务</summary>
        private static BluetoothGattService mBtGattService;

        private static BluetoothGattDescriptor mBluetoothGattDescriptor;

        private static BluetoothGattCharacteristic mBluetoothGattCharacteristicNotify;

        private static BluetoothGattCharacteristic mBluetoothGattCharacteristicWrite;

        /// <summary>蓝牙设备列表</summary>
        private static List<BluetoothDevice> mDeviceList = null;

        /// <summary>上次扫描结束时间</summary>
        private static DateTime? ScanEndTime = null;

        #region ScanCallback
        /// <summary>蓝牙扫描回调</summary>
        private class BleScanCallback : ScanCallback
        {
            private Action<Device_Android> callback;

            /// <summary>
            /// Counts scan results per device address since that address was last forwarded.
            /// </summary>
            private Dictionary<string, int> mScanCallbackCounter;

            public BleScanCallback(Action<Device_Android> action)
            {
                this.callback = action;
                mScanCallbackCounter = new Dictionary<string, int>();
            }

            public override void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result)
            {
                base.OnScanResult(callbackType, result);
                var device = result.Device;
                var address = device.Address;
                // A result is forwarded when its address is new or has counted
                // ScanCallbackCountForOneDevice results. For one address, result 1 is forwarded
                // and its count becomes 1, results 2 to 10 raise it to 10, and result 11 is
                // forwarded and resets it to 0 then 1, so results 1, 11, 21 and so on reach the
                // callback.
                if (!mScanCallbackCounter.ContainsKey(address) || mScanCallbackCounter[address] == ScanCallbackCountForOneDevice)
                {
                    var target = new Device_Android(device.Address, device.Name, result.Rssi);
                    this.callback(target);
                    if (mScanCallbackCounter.ContainsKey(address))
                    {
                        mScanCallbackCounter[address] = 0;
                    }
                    else
                    {
                        mScanCallbackCounter.Add(address, 0);

                        // Only the first sighting of an address is added, so the list holds each
                        // device once; it stays null until StartScanNew creates it, and
                        // ConnectBluetooth searches it.
                        mDeviceList?.Add(device);
                    }
                }
                // Runs for every result, including one just forwarded, which is why a forwarded
                // address restarts at 1.
                mScanCallbackCounter[address] += 1;
            }

            public override void OnScanFailed([GeneratedEnum] ScanFailure OnScanFailed)
            {
                base.OnScanFailed(OnScanFailed);
            }
        }
        #endregion

        #region BluetoothGattCallback 服务发现 状态变更等事件
        /// <summary> 连接回调</summary>
        private class BleGattCallback : BluetoothGattCallback
        {
            /// <summary>
            /// The device given to ConnectBluetooth; its Services list is replaced once discovery
            /// succeeds.
            /// </summary>
            private IDevice mDevice;
            private Action<IDevice> callback;

            /// <summary>
            /// Incoming notifications are routed through writeCharacteristic, not through this
            /// wrapper.
            /// </summary>
            private Characteristic_Android notifyCharacteristic;
            private Characteristic_Android writeCharacteristic;

            public BleGattCallback(IDevice device, Action<IDevice> action)
            {
                this.mDevice = device;
                this.callback = action;
            }

            /// <summary>
            /// Reacts only to Connected and Disconnected; other states are logged and ignored.
            /// </summary>
            public override void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newStatus)
            {
                LogUtil.d(logTag, $"BleGattCallback OnConnectionStateChange()  status:{status}  newStatus:{newStatus}");
                if (newStatus == ProfileState.Connected)
                {
                    gatt.DiscoverServices();
                }
                else if (newStatus == ProfileState.Disconnected)
                {
                    // 如果设备断开，已经连接的BluetoothGatt需要继续关闭
                    gatt.Close();
                    // The static connection is cleared only when it is the one that dropped: a
                    // connection started since (the drive tapped again) has replaced it.
                    if (mBtGatt == gatt)
                    {
                        mBtGatt = null;
                    }
                }
            }

            /// <summary>
            /// Raises the connected callback only when discovery succeeded, the custom service and
            /// its notify characteristic exist and notification registration returns true; in any
            /// other case it logs and returns, and DeviceConnected is not raised.
            /// </summary>
            public override void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
            {
                LogUtil.d(logTag, $"BleGattCallback OnServicesDiscovered() start");
                if (GattStatus.Success == status)
                {
                    mBtGattService = gatt.GetService(UUID.FromString(CustomServiceUUID));
                    if (mBtGattService != null)
                    {
                        var Target = new Service_Android(mBtGattService);
                        mBluetoothGattCharacteristicNotify = mBtGattService.GetCharacteristic(UUID.FromString(CustomCharacteristicNotify));
                        mBluetoothGattCharacteristicWrite = mBtGattService.GetCharacteristic(UUID.FromString(CustomCharacteristicWrite));

                        if (mBluetoothGattCharacteristicNotify != null)
                        {
                            // The connection is stored again here, so the connection that finished
                            // discovery is the one DisconnectDevice drops and the write wrapper
                            // sends through.
                            mBtGatt = gatt;
                            bool registered = mBtGatt.SetCharacteristicNotification(mBluetoothGattCharacteristicNotify, true);

                            LogUtil.d(logTag, "BleGattCallback onServicesDiscovered()   registered:" + registered.ToString());

                            if (registered)
                            {
                                mBluetoothGattDescriptor = mBluetoothGattCharacteristicNotify.GetDescriptor(UUID.FromString(CharacteristicConfigUUID));
                                // SetCharacteristicNotification only enables delivery on the
                                // phone; writing EnableNotificationValue to this descriptor asks
                                // the device itself to send notifications.
                                mBluetoothGattDescriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                                mBtGatt.WriteDescriptor(mBluetoothGattDescriptor);

                                notifyCharacteristic = new Characteristic_Android(mBluetoothGattCharacteristicNotify);
                                // Only the write wrapper receives the connection, because its
                                // Write calls WriteCharacteristic; the notify wrapper gets none.
                                writeCharacteristic = new Characteristic_Android(mBluetoothGattCharacteristicWrite, mBtGatt);

                                Target.Characteristics.Add(notifyCharacteristic);
                                Target.Characteristics.Add(writeCharacteristic);

                                // A device connected again keeps only this connection's service.
                                mDevice.Services.Clear();
                                mDevice.Services.Add(Target);

                                // Raises DeviceConnected with this device; Android completes
                                // descriptor writes asynchronously, so this runs before the
                                // descriptor write started above is confirmed.
                                this.callback(mDevice);
                            }
                        }
                    }
                }

                LogUtil.d(logTag, $"BleGattCallback OnServicesDiscovered() end");
            }

            /// <summary> Device返却信息处理 </summary>
            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                // Java UUID strings are lowercase, so the value is upper-cased before comparing it
                // with the upper-case constant.
                var characteristicValue = characteristic.Uuid.ToString().ToUpper();

                if (CustomCharacteristicNotify.Equals(characteristicValue))
                {
                    // Notifications reach listeners through the write wrapper's
                    // ValueUpdatedCallback, each wrapped in a new Characteristic_Android over the
                    // changed characteristic.
                    this.writeCharacteristic.OnValueUpdated(characteristic);
                }
            }

            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
            {
                // Only a successful write releases the pending Write; a failed one is not confirmed
                // and Write throws when its wait ends.
                if (status == GattStatus.Success)
                {
                    this.writeCharacteristic.OnWrited();
                }
            }
        }
        #endregion

        public TimeSpan ScanTimeout { get; set; }

        public TimeSpan ConnectionTimeout { get; set; }

        /// <summary>
        /// Cancels the 30 second wait in StartScanningForDevices; StopScanningForDevices triggers
        /// it and the cancellation path stops the scan.
        /// </summary>
        private System.Threading.CancellationTokenSource mScanTimeout = null;
        /// <summary>
        /// Set true by StartScan before the native scan starts and false at the end of StopScan.
        /// </summary>
        public bool IsScanning { get; set; }

        public IList<IDevice> DiscoveredDevices { get; set; }
        public IDevice ConnectedDevice { get; }

        /// <summary>
        /// DeviceFailedToConnect and DeviceScanStop start with no handler, so they are checked for
        /// null before raising; the events below start with an empty handler, so raising them needs
        /// no check.
        /// </summary>
        public event EventHandler<DeviceConnectionEventArgs> DeviceFailedToConnect;
        public event EventHandler DeviceScanStop;
        public event EventHandler<DeviceConnectionEventArgs> DeviceConnected = (b, d) => { };
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected = (b, d) => { };
        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered = (b, d) => { };
        public event EventHandler DeviceScanStarted = (b, d) => { };
        public event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered = (b, d) => { };

        /// <summary>
        /// Needs MainActivity.Instance to be set already; each new instance overwrites the static
        /// context, manager and adapter.
        /// </summary>
        public Adapter_Android()
        {
            mAct = MainActivity.Instance;
            mContext = mAct.ApplicationContext;

            mBtManager = (BluetoothManager)mContext.GetSystemService(Context.BluetoothService);
            mBtAdapter = mBtManager.Adapter;
        }

        /// <summary>连接设备</summary>
        public void ConnectToDevice(IDevice device)
        {
            ConnectBluetooth(device);
        }

        /// <summary>断开连接</summary>
        public void DisconnectDevice(IDevice device)
        {
            // Disconnect only requests the drop; closing the connection and clearing mBtGatt
            // happen later in OnConnectionStateChange, while DeviceDisconnected below is raised at
            // once.
            if (mBtGatt != null)
            {
                mBtGatt.Disconnect();
            }

            if (DeviceDisconnected != null)
            {
                DeviceDisconnected(this, new DeviceConnectionEventArgs(device));
            }
        }

        /// <summary>
        /// Being async void, it returns to the caller at the first await. StartScan begins the
        /// scan, then the method waits ScanWaitTimeOut seconds; a timeout stops the scan if it is
        /// still running, and a cancelled wait stops it unconditionally. Any other exception is
        /// only logged.
        /// </summary>
        public async void StartScanningForDevices()
        {
            LogUtil.d(logTag, "StartScanningForDevices：start!");

            if (mBtAdapter != null)
            {
                try
                {
                    StartScan();

                    mScanTimeout = new System.Threading.CancellationTokenSource();
                    await System.Threading.Tasks.Task.Delay(System.TimeSpan.FromSeconds(ScanWaitTimeOut), mScanTimeout.Token);
                    // IsScanning is already false if the scan ended early, for example when
                    // StartScanNew found no scanner and called StopScan.
                    if (this.IsScanning)
                    {
                        LogUtil.d(logTag, "StartScanningForDevices：Timeout!");
                        StopScan();
                    }

                }
                catch (System.Threading.Tasks.TaskCanceledException taskCanceledException)
                {
                    StopScan();
                    LogUtil.d(logTag, "StartScanningForDevices：Cancel!");
                }
                catch (Exception e)
                {
                    LogUtil.d(logTag, $"StartScanningForDevices：Exception!：" + e.Message);
                }
            }
        }

        /// <summary>
        /// Does not scan and does not read serviceUuids: it raises DeviceDiscovered once with a
        /// device built by the parameterless constructor, whose Id, Name and Services are unset.
        /// </summary>
        public void StartScanningForDevices(params string[] serviceUuids)
        {
            if (DeviceDiscovered != null)
            {
                var d = new Device_Android();
                DeviceDiscovered(this, new DeviceDiscoveredEventArgs(d));
            }
        }

        /// <summary>开始扫描</summary>
        private void StartScan()
        {
            // A second start while scanning returns here, leaving the running scan and its
            // callback in place.
            if (this.IsScanning)
            {
                LogUtil.d(logTag, "StartScan() Scan Already");
                return;
            }
            LogUtil.d(logTag, "StartScan() start");

            // Set before the background start, so a call arriving while StartScanNew is still
            // waiting is turned away by the check above.
            this.IsScanning = true;

            if (this.DeviceScanStarted != null)
            {
                this.DeviceScanStarted(this, new EventArgs());
            }

            StartScanNew();
        }

        /// <summary> 版本5.0以后的扫描 </summary>
        private void StartScanNew()
        {
            // Runs on the thread pool, so StartScan returns before the native scan has started.
            System.Threading.Tasks.Task.Run(async () => {
                    // Keeps at least ScanIntervalMs between the last stop and the next start,
                    // polling every 10 ms. For example, a start 400 ms after a stop waits about
                    // 1100 ms more, and a start 2 seconds after it does not wait.
                    if (ScanEndTime.HasValue)
                    {
                        var et = ScanEndTime ?? DateTime.Now;
                        while ((DateTime.Now - et).TotalMilliseconds <= ScanIntervalMs)
                        {
                            await System.Threading.Tasks.Task.Delay(10);
                        }
                    }
                    mBleScanner = mBtAdapter.BluetoothLeScanner;
                // A new callback per scan brings an empty counter, so every device is reported
                // again on its first sighting.
                mScanCallback = new BleScanCallback((p) =>
                {
                    this.DeviceDiscovered(this, new DeviceDiscoveredEventArgs(p));
                });
                    // An empty filter list reports every advertising device.
                    var filters = new List<ScanFilter>();
                var mScanSettings = new ScanSettings.Builder().SetScanMode(ScanMode.Balanced).Build();

                    // A stop during the wait found no scanner to stop: the scan is not started.
                    if (!this.IsScanning)
                    {
                        return;
                    }
                    // With Bluetooth off there is no scanner: the scan ends at once and DeviceScanStop
                    // tells the caller.
                    if (mBleScanner == null)
                    {
                        StopScan();
                        return;
                    }
                    // A fresh list per scan, so ConnectBluetooth finds only devices seen in the
                    // latest scan.
                    mDeviceList = new List<BluetoothDevice>();

                    mBleScanner.StartScan(filters, mScanSettings, mScanCallback);
                });
        }

        /// <summary>
        /// Cancels only the wait; the stop itself runs in the cancellation handler of
        /// StartScanningForDevices. Before any scan has been started, mScanTimeout is null and
        /// nothing happens.
        /// </summary>
        public void StopScanningForDevices()
        {
            mScanTimeout?.Cancel();
        }

        /// <summary>停止扫描</summary>
        private void StopScan()
        {
            LogUtil.d(logTag, "StopScan() start");
            StopScanNew();

            if (this.DeviceScanStop != null)
            {
                this.DeviceScanStop(this, new EventArgs());
            }

            // Cleared after DeviceScanStop is raised, so its handlers still see IsScanning as
            // true.
            this.IsScanning = false;
        }

        /// <summary> 版本5.0以后的扫描停止 </summary>
        private void StopScanNew()
        {
            if (mBleScanner != null)
            {
                mBleScanner.StopScan(mScanCallback);
                mBleScanner = null;
                ScanEndTime = DateTime.Now;
            }
        }

        /// <summary> 连接 </summary>
        private void ConnectBluetooth(IDevice device)
        {
            // The IDevice is matched to a scanned BluetoothDevice by address, since Device_Android
            // stores the address as Id.
            BluetoothDevice connectedDevice = null;
            foreach(var d in mDeviceList )
            {
                if(d.Address.Equals(device.Id))
                {
                    connectedDevice = d;
                    break;
                }
            }

            if (connectedDevice != null)
            {
                var bleGattcallback = new BleGattCallback(device, (p) =>
                {
                    DeviceConnected(this, new DeviceConnectionEventArgs(p));
                });
                // autoConnect false asks for a direct connection whose state changes arrive in
                // bleGattcallback; mBtGatt holds this connection from now on, before any service
                // is discovered.
                mBtGatt = connectedDevice.ConnectGatt(mContext, false, bleGattcallback);
                
            }
            else
            {
                if(DeviceFailedToConnect != null)
                {
                    DeviceFailedToConnect(this, new DeviceConnectionEventArgs(device));
                }
            }
        }
        
        /// <summary>
        /// StopScan raises DeviceScanStop even when no scan runs. The cleared fields are static, so
        /// this affects every instance, and StartScanningForDevices does nothing until a new
        /// instance restores mBtAdapter.
        /// </summary>
        public void Dispose()
        {
            StopScan();

            mContext            = null;
            mAct                = null;
            mBtManager          = null;
            mBtAdapter = null;
            mBleScanner = null;
            mScanCallback = null;
            mBtGattService = null;
            mBluetoothGattDescriptor = null;

            mBluetoothGattCharacteristicNotify  = null;
            mBluetoothGattCharacteristicWrite   = null;

            mDeviceList?.Clear();
            mDeviceList = null;

            mScanTimeout        = null;
        }
    }
}
