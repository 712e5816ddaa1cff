/*
 * Opens one USB device for the shared code and moves bulk data to and from it. OpenUsbDevice
 * closes any earlier connection and finds the device by vendor and product ID. It asks the user
 * for permission if needed, then claims the first interface that has both bulk endpoints. The four
 * connection fields stay set until CloseUsbDevice clears them, and both bulk transfer methods act
 * on them. A separate broadcast receiver, registered once, reports devices being plugged in or
 * removed to the callbacks set last.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using DriveWizard.DependencyServices.USB;
using DriveWizard.Droid.USB;
using static DriveWizard.Application.InverterEnum;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.UsbUtil))]
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// USB機器(Android用)
    /// インバータ・キーパッドをベンダID・プロダクトIDでUsbManagerの機器一覧から探し、
    /// バルク転送の入出力エンドポイントを持つインタフェースを占有して送受信する。
    /// 開いている機器は一つで、全呼び出しで共有する(DependencyFetchTarget.GlobalInstance)。
    /// </summary>
    class UsbUtil : IUsb
    {
        /// <summary>
        /// USB使用許可の応答(ブロードキャスト)
        /// </summary>
        private static readonly string ActionUsbPermission = "DriveWizard.Droid.USB_PERMISSION";

        #region BroadcastReceiver
        /// <summary>
        /// ブロードキャストを受けてコールバックへ渡す
        /// </summary>
        private class UsbBroadcastReceiver : BroadcastReceiver
        {
            /// <summary>
            /// The action runs on each broadcast that matches the filter the receiver was
            /// registered with.
            /// </summary>
            private Action<Intent> callback;

            public UsbBroadcastReceiver(Action<Intent> action)
            {
                this.callback = action;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                this.callback(intent);
            }
        }
        #endregion

        /// <summary>
        /// 接続監視中の通知先
        /// </summary>
        private Action mAttachAction = null;
        private Action mDetachAction = null;
        /// <summary>
        /// Non-null only between WatchConnectionUsbDevices and WatchEndConnectionUsbDevices; it
        /// keeps the receiver from being registered twice.
        /// </summary>
        private UsbBroadcastReceiver mWatchReceiver = null;

        /// <summary>
        /// 開いているUSB機器
        /// </summary>
        private UsbDeviceConnection mConnection = null;
        /// <summary>
        /// These three are set together with mConnection in OpenUsbDevice and are only used while
        /// mConnection is not null.
        /// </summary>
        private UsbInterface mInterface = null;
        private UsbEndpoint mEndpointIn = null;
        private UsbEndpoint mEndpointOut = null;

        private static Context GetContext()
        {
            return MainActivity.Instance.ApplicationContext;
        }

        private static UsbManager GetUsbManager()
        {
            return (UsbManager)GetContext().GetSystemService(Context.UsbService);
        }

        /// <summary>
        /// 接続機器の種別に合うUSB機器を探す(キーパッド、またはインバータ・ダミー機器)
        /// </summary>
        private static UsbDevice FindUsbDevice(int connectDeviceType)
        {
            // Returns the first match in the UsbManager's device list, or null if nothing matches.
            foreach (UsbDevice device in GetUsbManager().DeviceList.Values)
            {
                // Keypad matches only the keypad product ID; any other type accepts the inverter's
                // vendor and product pair or the dummy pair.
                if ((ConnectionDeviceType)connectDeviceType == ConnectionDeviceType.Keypad)
                {
                    if (device.VendorId == Component.Memobus.Constants.UsbVendorId && device.ProductId == Component.Memobus.Constants.UsbKeypadProductId)
                    {
                        return device;
                    }
                }
                else if ((device.VendorId == Component.Memobus.Constants.UsbVendorId && device.ProductId == Component.Memobus.Constants.UsbProductId)
                    || (device.VendorId == Component.Memobus.Constants.UsbDummyVendorId && device.ProductId == Component.Memobus.Constants.UsbDummyProductId))
                {
                    return device;
                }
            }
            return null;
        }

        public bool IsConnectUsbDevices(int connectDeviceType)
        {
            return FindUsbDevice(connectDeviceType) != null;
        }

        public async Task<bool> OpenUsbDevice(int connectDeviceType)
        {
            // Any connection already open is released first, so a failed open leaves no device
            // open.
            CloseUsbDevice();

            UsbDevice device = FindUsbDevice(connectDeviceType);
            if (device == null)
            {
                return false;
            }
            UsbManager manager = GetUsbManager();
            // The short-circuit asks for permission only when the device does not already have it.
            if (!manager.HasPermission(device) && !await RequestPermissionAsync(manager, device))
            {
                return false;
            }
            UsbDeviceConnection connection = manager.OpenDevice(device);
            if (connection == null)
            {
                return false;
            }

            // バルク転送の入力・出力エンドポイントを両方持つインタフェースを使う
            for (int i = 0; i < device.InterfaceCount; i++)
            {
                UsbInterface usbInterface = device.GetInterface(i);
                UsbEndpoint endpointIn = null;
                UsbEndpoint endpointOut = null;
                // If an interface has several bulk endpoints in one direction, the last one found
                // is kept.
                for (int j = 0; j < usbInterface.EndpointCount; j++)
                {
                    UsbEndpoint endpoint = usbInterface.GetEndpoint(j);
                    if (endpoint.Type == UsbAddressing.XferBulk)
                    {
                        if (endpoint.Direction == UsbAddressing.In)
                        {
                            endpointIn = endpoint;
                        }
                        else
                        {
                            endpointOut = endpoint;
                        }
                    }
                }
                // The claim is forced, which detaches a kernel driver bound to the interface. The
                // first interface that has both endpoints and can be claimed wins.
                if (endpointIn != null && endpointOut != null && connection.ClaimInterface(usbInterface, true))
                {
                    mInterface = usbInterface;
                    mEndpointIn = endpointIn;
                    mEndpointOut = endpointOut;
                    mConnection = connection;
                    return true;
                }
            }
            // No usable interface was found, so the connection is closed and the fields stay null.
            connection.Close();
            return false;
        }

        /// <summary>
        /// USB機器の使用許可を求め、応答を待つ
        /// </summary>
        private async Task<bool> RequestPermissionAsync(UsbManager manager, UsbDevice device)
        {
            Context context = GetContext();
            var answered = new TaskCompletionSource<bool>();
            var receiver = new UsbBroadcastReceiver((intent) =>
            {
                // Any permission broadcast completes the wait, whatever the user chose.
                // TrySetResult lets a second broadcast pass without an exception.
                answered.TrySetResult(true);
            });
            context.RegisterReceiver(receiver, new IntentFilter(ActionUsbPermission));
            manager.RequestPermission(device, PendingIntent.GetBroadcast(context, 0, new Intent(ActionUsbPermission), 0));
            // There is no timeout, so this waits until a permission broadcast arrives.
            await answered.Task;
            context.UnregisterReceiver(receiver);
            // The answer is read back from the UsbManager rather than from the broadcast intent.
            return manager.HasPermission(device);
        }

        public int BulkTransferWrite(byte[] buffer, int length, int timeout)
        {
            // A local copy is taken so that a CloseUsbDevice running at the same time cannot null
            // the field between the check and the transfer.
            UsbDeviceConnection connection = mConnection;
            if (connection == null)
            {
                // -1 means no device is open; otherwise the result is BulkTransfer's byte count,
                // or its negative value on failure.
                return -1;
            }
            return connection.BulkTransfer(mEndpointOut, buffer, length, timeout);
        }

        public IUsbReceiveData BulkTransferRead(int length, int timeout)
        {
            // The buffer is always allocated at the requested length. recvSize stays -1 when no
            // device is open and otherwise holds BulkTransfer's result.
            UsbReceiveData_Android receiveData = new UsbReceiveData_Android();
            receiveData.bulkBuffer = new byte[length];
            receiveData.recvSize = -1;
            UsbDeviceConnection connection = mConnection;
            if (connection != null)
            {
                receiveData.recvSize = connection.BulkTransfer(mEndpointIn, receiveData.bulkBuffer, length, timeout);
            }
            return receiveData;
        }

        public void CloseUsbDevice()
        {
            UsbDeviceConnection connection = mConnection;
            // The field is cleared before the interface is released, so transfers stop using the
            // connection. A second call finds null and does nothing.
            mConnection = null;
            if (connection != null)
            {
                connection.ReleaseInterface(mInterface);
                connection.Close();
            }
        }

        public void WatchConnectionUsbDevices(Action attachAction, Action detachAction)
        {
            // Each call replaces both callbacks. The registered receiver reads these fields at
            // broadcast time, so the new ones take effect without registering again.
            mAttachAction = attachAction;
            mDetachAction = detachAction;
            if (mWatchReceiver == null)
            {
                mWatchReceiver = new UsbBroadcastReceiver((intent) =>
                {
                    if (UsbManager.ActionUsbDeviceAttached.Equals(intent.Action))
                    {
                        mAttachAction?.Invoke();
                    }
                    else
                    {
                        // The filter has only the attach and detach actions, so every other
                        // broadcast is a detach.
                        mDetachAction?.Invoke();
                    }
                });
                IntentFilter filter = new IntentFilter(UsbManager.ActionUsbDeviceAttached);
                filter.AddAction(UsbManager.ActionUsbDeviceDetached);
                GetContext().RegisterReceiver(mWatchReceiver, filter);
            }
        }

        public void WatchEndConnectionUsbDevices()
        {
            if (mWatchReceiver != null)
            {
                // After this, no broadcast reaches the callbacks; a later Watch call registers a
                // new receiver.
                GetContext().UnregisterReceiver(mWatchReceiver);
                mWatchReceiver = null;
            }
            mAttachAction = null;
            mDetachAction = null;
        }
    }
}
