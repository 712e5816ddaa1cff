/*
 * Carries frames to and from a USB-attached inverter or keypad through the platform IUsb
 * dependency service. ConnectSync moves the status from connecting to either a failure value or
 * connected. Send works only while connected: it writes the whole frame by bulk transfer, then
 * starts one background read whose reply bytes go to the callback stored by SetConnectCallback. A
 * short write marks the link disconnected, and StopAsync closes the device and resets the status.
 * The isLogOutPut flag set by the latest Send also decides whether that reply is logged.
 */
using System;
using System.Threading.Tasks;
using DriveWizard.Component.IO.ConnectControl;
using DriveWizard.DependencyServices.USB;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Component.IO.DeviceControl
{
    /// <summary>
    /// USB(インバータ、キーパッド)との通信路。
    /// 接続はIUsbで接続機器の種別(mConnectDeviceType)のUSB機器を開く。デバイスがなければSTATUS_NONE_DEVICEで失敗する。
    /// 電文(CRC込み)はそのままバルク転送で送り、送るたびに応答(CRC込み、1回のバルク転送)を受けてmReceiveDataCallbackへ渡す。
    /// </summary>
    public class UsbService : ConnectService
    {
        private static readonly string logTag = typeof(UsbService).Name;

        /// <summary>
        /// バルク転送の待ち時間(ms)。応答待ち(ResponseQueue)と同じ7秒
        /// </summary>
        private const int BulkTransferTimeoutMs = 7000;

        public override int Init()
        {
            this.SetStatus(ConnectService.STATUS_INIT);
            return 0;
        }

        /// <summary>
        /// Returns true only when the device exists and opens. A missing device leaves
        /// STATUS_NONE_DEVICE and a failed open leaves STATUS_CONNECT_FAIL, so callers can tell the
        /// two apart from the status.
        /// </summary>
        public override async Task<bool> ConnectSync()
        {
            LogUtil.d(logTag, "ConnectSync start type:" + mConnectDeviceType);
            this.SetStatus(ConnectService.STATUS_CONNECTING);

            IUsb usb = DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance);
            if (!usb.IsConnectUsbDevices((int)mConnectDeviceType))
            {
                this.SetStatus(ConnectService.STATUS_NONE_DEVICE);
            }
            else if (!await usb.OpenUsbDevice((int)mConnectDeviceType))
            {
                this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
            }
            else
            {
                // Success is set before connected so both values pass through SetStatus in turn;
                // the return value checks CONNECTED only.
                this.SetStatus(ConnectService.STATUS_CONNECT_SUCCESS);
                this.SetStatus(ConnectService.STATUS_CONNECTED);
            }
            LogUtil.d(logTag, "ConnectSync end status:" + this.GetStatus());
            return this.GetStatus() == ConnectService.STATUS_CONNECTED;
        }

        /// <summary>
        /// 送信し、応答の受信を別タスクで待つ。送信に失敗したら切断とする。
        /// </summary>
        public override void Send(int slaveAddress, int mainFuncCode, int subFuncCode, byte[] data)
        {
            // Frames sent while not connected are dropped with no callback and no status change.
            if (this.GetStatus() != ConnectService.STATUS_CONNECTED)
            {
                return;
            }

            string strData = ByteToString(data);
            // Frames equal to the status-poll command string are not logged, and the same flag
            // suppresses logging of their reply in ReceivedData.
            isLogOutPut = !StrStatusSendCommand.Equals(strData);
            if (isLogOutPut == true)
            {
                LogUtil.d(logTag, "Send:" + strData);
            }

            int writeSize = DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).BulkTransferWrite(data, data.Length, BulkTransferTimeoutMs);
            // A partial or failed write, such as 3 of 10 bytes or a negative count, is taken as
            // the device being unplugged, and no read is started.
            if (writeSize != data.Length)
            {
                LogUtil.d(logTag, "Send() BulkTransfer:" + writeSize);
                // USB機器が外された
                ConnectionLost();
                return;
            }

            // The read runs off the caller's thread, so Send returns before the reply arrives;
            // each successful write starts exactly one read.
            Task.Run(() => ReceivedData());
        }

        /// <summary>
        /// USB機器からの応答を1回受信する。時間切れでは何も渡さない(再送は呼び出し側が行う)
        /// </summary>
        private void ReceivedData()
        {
            IUsbReceiveData receiveData = DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).BulkTransferRead(Component.Memobus.Constants.InverterReceiveMaxSize, BulkTransferTimeoutMs);
            // Also drops a reply that arrives after the status has left CONNECTED, for example
            // after StopAsync or a failed write.
            if (receiveData.recvSize <= 0 || this.GetStatus() != ConnectService.STATUS_CONNECTED)
            {
                LogUtil.d(logTag, "ReceivedData() recvSize:" + receiveData.recvSize);
                return;
            }

            // The bulk buffer is sized for the largest reply, so only the first recvSize bytes are
            // copied; 12 received bytes give a 12-byte array.
            byte[] data = new byte[receiveData.recvSize];
            Array.Copy(receiveData.bulkBuffer, 0, data, 0, data.Length);
            if (isLogOutPut == true)
            {
                LogUtil.d(logTag, "Recv:" + ByteToString(data));
            }
            this.mReceiveDataCallback?.Invoke(data);
        }

        private void ConnectionLost()
        {
            if (this.GetStatus() != ConnectService.STATUS_STOP_DISCONNECT)
            {
                this.SetStatus(ConnectService.STATUS_STOP_DISCONNECT);
            }
        }

        public override async Task StopAsync()
        {
            // Yields once, then closes the device and sets STATUS_NONE whatever the previous state
            // was.
            await Task.Delay(1);
            DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).CloseUsbDevice();
            this.SetStatus(ConnectService.STATUS_NONE);
        }

        public override void SetConnectCallback(Action<byte[]> receiveDataCallback, Action<string> notifyMsgCallback, Action<int> notifyStatusCallback)
        {
            this.mReceiveDataCallback = receiveDataCallback;
            this.mNotifyMsgCallback = notifyMsgCallback;
            this.mNotifyStatusCallback = notifyStatusCallback;
        }

        public override void SetConnectListener(ConnectService.ConnectListener listener)
        {
            mServiceListener = listener;
        }

        public override void SetIpAddress(string ipAddress)
        {
            // USB has no address, so the value is ignored.
            return;
        }
    }
}
