/*
 * Base class shared by the links to the inverter. Subclasses supply initialization, sending,
 * stopping and callback wiring, and report back through the stored callbacks. The connection
 * status is an int taken from the STATUS_ constants. It is guarded by mConnectServiceLock and
 * passed to mNotifyStatusCallback on every SetStatus. The base also formats frames as hex for logs
 * and works out, from a request frame, how many response bytes to expect.
 */
using System;
using System.Threading.Tasks;
using DriveWizard.Component.Memobus;
using DriveWizard.DependencyServices.BluetoothLE;
using static DriveWizard.Application.InverterEnum;

namespace DriveWizard.Component.IO.ConnectControl
{
    /// <summary>
    /// インバータとの通信路(BluetoothLE、Wi-Fi、USB)の基底クラス。
    /// Sendで送信フレームを渡し、応答フレーム(CRC込み)はmReceiveDataCallbackで返す。
    /// 接続状態はSetStatusで変わり、そのたびにmNotifyStatusCallbackへ通知する。
    /// </summary>
    public abstract class ConnectService
    {
        #region Status
        /// <summary>未接続</summary>
        public const int STATUS_NONE = 0;
        /// <summary>初期化済み</summary>
        public const int STATUS_INIT = 1;
        /// <summary>切断(送信失敗、無応答)</summary>
        public const int STATUS_STOP_DISCONNECT = 2;
        /// <summary>接続中</summary>
        public const int STATUS_CONNECTING = 3;
        /// <summary>接続成功(直後にSTATUS_CONNECTEDになる)</summary>
        public const int STATUS_CONNECT_SUCCESS = 4;
        /// <summary>接続失敗</summary>
        public const int STATUS_CONNECT_FAIL = 5;
        /// <summary>接続済み(送受信可能)</summary>
        public const int STATUS_CONNECTED = 6;
        /// <summary>接続先のデバイスがない</summary>
        public const int STATUS_NONE_DEVICE = 7;
        /// <summary>接続応答の待ち時間切れ</summary>
        public const int STATUS_TIMEOUT = 8;
        #endregion

        /// <summary>
        /// 送受信ログから除くステータス要求の電文(ByteToStringの形)。空なので全電文をログに出す。
        /// </summary>
        protected static readonly string StrStatusSendCommand = string.Empty;

        /// <summary>
        /// 受信に失敗したときにConnectListenerへ渡すデータ(空)
        /// </summary>
        protected static readonly byte[] FunctionErrorData = new byte[0];

        /// <summary>送受信ログ出力の有無(ステータス要求の間はfalse)</summary>
        protected bool isLogOutPut = true;

        /// <summary>
        /// Guards mStatus only; SetStatus runs the status callback after releasing this lock.
        /// </summary>
        protected readonly object mConnectServiceLock = new object();

        protected Action<byte[]> mReceiveDataCallback;
        protected Action<string> mNotifyMsgCallback;
        /// <summary>
        /// SetStatus checks for null before invoking this callback, so status changes before any
        /// callback is wired are silently dropped.
        /// </summary>
        protected Action<int> mNotifyStatusCallback;

        protected Action mScanStartedCallback;
        protected Action<IDevice> mDetectionCallback;
        protected Action mScanEndCallback;

        protected ConnectListener mServiceListener;

        /// <summary>
        /// Stays Inverter until SetConnectDeviceType changes it.
        /// </summary>
        protected ConnectionDeviceType mConnectDeviceType = ConnectionDeviceType.Inverter;

        /// <summary>
        /// Starts at STATUS_NONE; in this class it is read and written only under
        /// mConnectServiceLock.
        /// </summary>
        private int mStatus = STATUS_NONE;

        /// <summary>
        /// 受信データとメッセージの通知先
        /// </summary>
        public interface ConnectListener
        {
            void ReceiveData(byte[] data);

            void NotifyMsg(string msg);
        }

        public abstract int Init();

        public abstract void SetConnectCallback(Action<byte[]> receiveDataCallback, Action<string> notifyMsgCallback, Action<int> notifyStatusCallback);

        public abstract Task StopAsync();

        /// <summary>
        /// 送信フレーム(CRC込み)を送る。応答はmReceiveDataCallbackで返す。
        /// </summary>
        public abstract void Send(int slaveAddress, int mainFuncCode, int subFuncCode, byte[] data);

        public abstract void SetConnectListener(ConnectService.ConnectListener listener);

        public abstract void SetIpAddress(string ipAddress);

        /// <summary>
        /// 接続して結果を返す。接続先を持たない通信路ではデバイスなしで失敗する。
        /// </summary>
        public virtual Task<bool> ConnectSync()
        {
            // Default for links without a target: reports STATUS_NONE_DEVICE and completes at once
            // with false.
            SetStatus(STATUS_NONE_DEVICE);
            return Task.FromResult(false);
        }

        public virtual void SetConnectDeviceType(ConnectionDeviceType connectDeviceType)
        {
            mConnectDeviceType = connectDeviceType;
        }

        public int GetStatus()
        {
            lock (mConnectServiceLock)
            {
                return mStatus;
            }
        }

        /// <summary>
        /// 状態を変えてmNotifyStatusCallbackへ通知する
        /// </summary>
        public void SetStatus(int status)
        {
            lock (mConnectServiceLock)
            {
                mStatus = status;
            }
            // Invoked outside the lock, so a callback that calls GetStatus or SetStatus does not
            // block. It fires even when the status has not changed.
            mNotifyStatusCallback?.Invoke(status);
        }

        /// <summary>
        /// ログ用の16進文字列("01 03 00 20")
        /// </summary>
        protected string ByteToString(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            // BitConverter gives "01-03-00-20"; the dashes become spaces. An empty array gives an
            // empty string.
            return BitConverter.ToString(data).Replace("-", " ");
        }

        /// <summary>
        /// 送信フレームから見込む応答フレームの長さ(CRC込み)。
        /// 0x03は個数から、0x06と0x10はエコーの長さ、その他は最大受信サイズ。
        /// </summary>
        protected int CalcRcvSize(byte[] buffer)
        {
            // buffer[1] is the function code, so the frame needs at least 2 bytes, and at least 6
            // for the read case.
            switch (buffer[1])
            {
                case Component.Memobus.Constants.FunctionCode.ContiguousReadRegister:
                    // SLAVE FUNC BYTE_COUNT DATA CKI
                    return 3 + (((buffer[4] << 8) + buffer[5]) * 2) + 2;
                case Component.Memobus.Constants.FunctionCode.SingleWriteRegister:
                case Component.Memobus.Constants.FunctionCode.ContiguousWriteRegister:
                    // Both write functions are answered with a fixed 8-byte echo, including the
                    // CRC.
                    return 8;
                default:
                    // Any other function falls back to the largest receive size.
                    return Component.Memobus.Constants.InverterReceiveMaxSize;
            }
        }
    }
}
