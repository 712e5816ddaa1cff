// Stands for android.bluetooth (Mono.Android): the Bluetooth LE central as 003/BluetoothLE and Utils/BluetoothUtil
// call it, over the devices of Radio (the simulated inverters). As on Android, GATT callbacks come on one
// binder thread per connection, after the call that starts them has returned, in the order of the calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Bluetooth.LE;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.Default;
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

        internal static readonly BluetoothAdapter Default = new BluetoothAdapter();

        private readonly BluetoothLeScanner scanner = new BluetoothLeScanner();

        /// <summary>The device's Bluetooth setting, AndroidHost.BluetoothEnabled.</summary>
        public bool IsEnabled => Android.Host.AndroidHost.BluetoothEnabled;

        /// <summary>As on Android, null while Bluetooth is off.</summary>
        public BluetoothLeScanner BluetoothLeScanner => IsEnabled ? scanner : null;
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        private static readonly Dictionary<string, BluetoothDevice> known = new Dictionary<string, BluetoothDevice>();

        private BluetoothDevice(RadioDevice device)
        {
            Device = device;
        }

        internal RadioDevice Device { get; }

        public string Address => Device.Address;

        public string Name => Device.Name;

        internal static BluetoothDevice Of(RadioDevice device)
        {
            lock (known)
            {
                // A device at a known address that is another one now (the registry was reset) replaces it.
                if (!known.TryGetValue(device.Address, out var result) || result.Device != device)
                {
                    result = new BluetoothDevice(device);
                    known[device.Address] = result;
                }
                return result;
            }
        }

        /// <summary>Connects; the outcome comes to the callback.</summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            // The link here always comes up with GattStatus.Success after ConnectLatencyMs, and
            // autoConnect is not read. On Android a connection can fail with another status, and
            // with autoConnect true it waits until the device is seen.
            gatt.PostAfter(BluetoothGatt.ConnectLatencyMs, () => callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Connected));
            return gatt;
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }
    }

    public class BluetoothGatt : Java.Lang.Object
    {
        /// <summary>Time the radio takes to set up a link and to discover the services, as a phone takes it.</summary>
        internal const int ConnectLatencyMs = 300;
        internal const int DiscoveryLatencyMs = 100;

        private readonly BluetoothDevice device;
        private readonly BluetoothGattCallback callback;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly BluetoothGattService service;
        private readonly BluetoothGattCharacteristic notifyCharacteristic;
        private readonly Action<byte[]> onNotify;
        private bool notificationEnabled;
        private bool subscribed;
        private volatile bool closed;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            this.device = device;
            this.callback = callback;
            var radio = device.Device;
            service = new BluetoothGattService(radio.Service);
            notifyCharacteristic = new BluetoothGattCharacteristic(radio.NotifyCharacteristic);
            notifyCharacteristic.Descriptors.Add(new BluetoothGattDescriptor(BluetoothGattDescriptor.ClientCharacteristicConfiguration));
            service.Characteristics.Add(notifyCharacteristic);
            service.Characteristics.Add(new BluetoothGattCharacteristic(radio.WriteCharacteristic));
            onNotify = value => Post(() =>
            {
                if (notificationEnabled)
                {
                    notifyCharacteristic.SetValue(value);
                    callback.OnCharacteristicChanged(this, notifyCharacteristic);
                }
            });
            var thread = new Thread(() =>
            {
                foreach (var action in queue.GetConsumingEnumerable())
                {
                    if (!closed)
                    {
                        action();
                    }
                }
            });
            thread.IsBackground = true;
            thread.Name = "Binder:" + radio.Address;
            thread.Start();
        }

        internal void Post(Action action)
        {
            if (!queue.IsAddingCompleted)
            {
                try
                {
                    queue.Add(action);
                }
                catch (InvalidOperationException)
                {
                    // closed meanwhile
                }
            }
        }

        internal void PostAfter(int delayMs, Action action)
        {
            System.Threading.Tasks.Task.Delay(delayMs).ContinueWith(_ => Post(action));
        }

        public bool DiscoverServices()
        {
            PostAfter(DiscoveryLatencyMs, () => callback.OnServicesDiscovered(this, GattStatus.Success));
            return true;
        }

        public BluetoothGattService GetService(UUID uuid) => service.Uuid.Equals(uuid) ? service : null;

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            if (characteristic != notifyCharacteristic)
            {
                return false;
            }
            notificationEnabled = enable;
            return true;
        }

        /// <summary>Writing ENABLE_NOTIFICATION_VALUE to the notify characteristic's CCCD makes the device send.</summary>
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            bool enable = descriptor.Value != null && descriptor.Value.Length == 2 && descriptor.Value[0] == 1;
            // No OnDescriptorWrite follows this write, since the callback has no such method;
            // Android reports each descriptor write to the callback. A value that does not enable,
            // such as 0x00 0x00, leaves the device sending here, while a real peripheral stops
            // notifying on it.
            Post(() =>
            {
                if (enable && !subscribed && notifyCharacteristic.Descriptors.Contains(descriptor))
                {
                    subscribed = true;
                    device.Device.Subscribe(onNotify);
                }
            });
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            byte[] value = characteristic.GetValue();
            // Every write is queued, accepted with true and reported with GattStatus.Success, and
            // WriteDescriptor works the same way. On Android only one GATT operation may be
            // outstanding, so a write made while another is pending returns false.
            Post(() =>
            {
                device.Device.Write(value);
                callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
            });
            return true;
        }

        public void Disconnect()
        {
            Post(() =>
            {
                Unsubscribe();
                callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected);
            });
        }

        /// <summary>No callback comes after Close.</summary>
        public void Close()
        {
            closed = true;
            Unsubscribe();
            queue.CompleteAdding();
        }

        private void Unsubscribe()
        {
            if (subscribed)
            {
                subscribed = false;
                device.Device.Unsubscribe(onNotify);
            }
        }
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(Guid uuid)
        {
            Uuid = UUID.FromString(uuid.ToString());
        }

        public UUID Uuid { get; }

        internal List<BluetoothGattCharacteristic> Characteristics { get; } = new List<BluetoothGattCharacteristic>();

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => Characteristics.Find(c => c.Uuid.Equals(uuid));
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private byte[] value;

        internal BluetoothGattCharacteristic(Guid uuid)
        {
            Uuid = UUID.FromString(uuid.ToString());
        }

        public UUID Uuid { get; }

        internal List<BluetoothGattDescriptor> Descriptors { get; } = new List<BluetoothGattDescriptor>();

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value == null ? null : (byte[])value.Clone();
            return true;
        }

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => Descriptors.Find(d => d.Uuid.Equals(uuid));
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        internal static readonly Guid ClientCharacteristicConfiguration = Guid.Parse("00002902-0000-1000-8000-00805F9B34FB");

        public static IList<byte> EnableNotificationValue => new byte[] { 0x01, 0x00 };

        internal BluetoothGattDescriptor(Guid uuid)
        {
            Uuid = UUID.FromString(uuid.ToString());
        }

        public UUID Uuid { get; }

        internal byte[] Value { get; private set; }

        public bool SetValue(byte[] value)
        {
            Value = (byte[])value.Clone();
            return true;
        }
    }
}

namespace Android.Bluetooth.LE
{
    public enum ScanCallbackType
    {
        AllMatches = 1,
    }

    public enum ScanFailure
    {
        AlreadyStarted = 1,
    }

    public enum ScanMode
    {
        LowPower = 0,
        Balanced = 1,
        LowLatency = 2,
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
        }

        public virtual void OnScanFailed(ScanFailure errorCode)
        {
        }
    }

    public class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device, int rssi)
        {
            Device = device;
            Rssi = rssi;
        }

        public BluetoothDevice Device { get; }

        public int Rssi { get; }
    }

    public class ScanFilter : Java.Lang.Object
    {
    }

    public class ScanSettings : Java.Lang.Object
    {
        private ScanSettings(ScanMode mode)
        {
            ScanMode = mode;
        }

        public ScanMode ScanMode { get; }

        public class Builder : Java.Lang.Object
        {
            private ScanMode mode = ScanMode.LowPower;

            public Builder SetScanMode(ScanMode scanMode)
            {
                mode = scanMode;
                return this;
            }

            public ScanSettings Build() => new ScanSettings(mode);
        }
    }

    /// <summary>Reports every device in range (filters are not read: 003 passes none) until StopScan.</summary>
    public class BluetoothLeScanner : Java.Lang.Object
    {
        private readonly Dictionary<ScanCallback, CancellationTokenSource> scans = new Dictionary<ScanCallback, CancellationTokenSource>();

        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            var cancel = new CancellationTokenSource();
            lock (scans)
            {
                if (scans.ContainsKey(callback))
                {
                    callback.OnScanFailed(ScanFailure.AlreadyStarted);
                    return;
                }
                scans.Add(callback, cancel);
            }
            // On each pass every device is reported again with its fixed Rssi, at 100, 250 or 1000
            // ms by scan mode. Android reports results as advertisements are heard, at a rate the
            // stack sets from the scan mode.
            int interval = settings.ScanMode == ScanMode.LowLatency ? 100 : settings.ScanMode == ScanMode.Balanced ? 250 : 1000;
            var thread = new Thread(() =>
            {
                while (!cancel.IsCancellationRequested)
                {
                    foreach (var device in Radio.Devices)
                    {
                        if (cancel.IsCancellationRequested)
                        {
                            break;
                        }
                        callback.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(BluetoothDevice.Of(device), device.Rssi));
                    }
                    cancel.Token.WaitHandle.WaitOne(interval);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void StopScan(ScanCallback callback)
        {
            lock (scans)
            {
                if (scans.TryGetValue(callback, out var cancel))
                {
                    scans.Remove(callback);
                    cancel.Cancel();
                }
            }
        }
    }
}
