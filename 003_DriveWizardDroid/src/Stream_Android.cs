/*
 * Opens one TCP connection to a device on the Modbus TCP port and gives shared code raw byte read,
 * write and close over it through the IStream dependency service. All connection state lives in
 * static fields, so every instance shares one socket and one pair of streams, and each new connect
 * replaces the previous socket reference. CreateNetworkServiceConnect has to run before Read or
 * Write, because those use the streams that CheckCreate stores. Exceptions in each step are logged
 * and turned into return values rather than thrown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Java.Net;

using DriveWizard.DependencyServices;
using DriveWizard.Utils;

using static Android.Manifest;
using static Java.IO.DataInputStream;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Stream_Android))]
namespace DriveWizard.Droid
{
    class Stream_Android : IStream
    {
        private static readonly string logTag = typeof(Stream_Android).Name;

        /// <summary>
        /// 502 is the registered port for Modbus TCP.
        /// </summary>
        private const int MODBUS_TCP_PORT = 502;

        private static MainActivity mAct = null;
        private static Android.Content.Context mContext = null;
        private static Android.Net.ConnectivityManager mNetworkManager = null;
        private static Java.Net.Socket mSocket = null;
        private static Stream mInputStream = null;
        private static Stream mOutputStream = null;

        public async Task<bool> CreateNetworkServiceConnect(
            string ipAddress
        )
        {
            try
            {
                // 通信処理が早く返ってくるとPopが表示できないことがあるので少し待つ。
                await Task.Delay(1);

                mAct = MainActivity.Instance;
                mContext = mAct.ApplicationContext;
                mNetworkManager = (Android.Net.ConnectivityManager)mContext.GetSystemService(Context.ConnectivityService);

                var networkInfo = mNetworkManager.ActiveNetworkInfo;
                // Without an active, connected network the method returns false and does not try
                // to open a socket.
                if (networkInfo is null || !networkInfo.IsConnected)
                {
                    return false;
                }

                // Create sokect

                mSocket = new Socket(ipAddress, MODBUS_TCP_PORT);

                // Create stream

                if (await CheckCreate())
                {
                    // CheckCreate returns true only when reading the socket's streams threw, and
                    // in that case the socket is closed.
                    CloseSocket();
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CreateNetworkServiceConnect() Exception:", e);
                // The Java Socket constructor connects at once, so an unreachable address ends up
                // here. Clearing the reference means a later CloseSocket does nothing for this
                // attempt.
                mSocket = null;
                return false;
            }
            return true;
        }

        private async Task<bool> CheckCreate()
        {
            bool ret = true;

            // 通信処理が早く返ってくるとPopが表示できないことがあるので少し待つ。
            await Task.Delay(1);

            try
            {

                mInputStream = mSocket.InputStream;
                mOutputStream = mSocket.OutputStream;
                // The value false marks success here, and the line is reached only after both
                // streams were obtained.
                ret = false;
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CheckCreate() Exception:", e);
            }

            return ret;
        }

        /// <summary>
        /// データ受信処理を行う
        /// </summary>
        /// <param name="buffer"> 受信要求データのバッファ </param>
        /// <param name="len"> 受信するデータの長さ </param>
        /// <returns> 受信成功時：受信したデータのバイト数</br>
        /// 受信失敗時：受信したデータサイズが要求データサイズより小さい</returns>
        public int Read(
            byte[] buffer,
            int offset,
            int len
        )
        {
            int totalBytes = 0;
            try
            {
                // When IsDataAvailable reports nothing waiting, the method returns 0 without
                // blocking, so callers have to poll. A read can also return fewer bytes than len.
                if (mInputStream.IsDataAvailable())
                {
                    totalBytes = mInputStream.Read(buffer, offset, len);
                }
            }
            catch (Exception e)
            {
                // -1 sets a failure apart from the 0 of "no data". This includes a call before any
                // connect, where the null stream throws.
                totalBytes = -1;
                LogUtil.e(logTag, "Read() Exception:", e);
            }

            return totalBytes;
        }
        /// <summary>
        /// データ送信処理を行う
        /// </summary>
        /// <param name="buffer"> 送信データのバッファ </param>
        /// <param name="len"> 送信データのバイト数 </param>
        /// <returns> 送信成功時：総送信バイト数</br>
        /// 送信失敗時：-1 </returns>
        public int Write(
            byte[] buffer,
            int offset,
            int len
        )
        {
            int ret = -1;
            try
            {
                // Each call wraps the shared stream in a new DataOutputStream. The flush first
                // pushes out anything still buffered from an earlier write.
                Java.IO.DataOutputStream dos = new Java.IO.DataOutputStream(mOutputStream);
                mOutputStream.Flush();
                dos.Write(buffer, offset, len);
                // Reports len as sent once the write returns without throwing; on an exception ret
                // stays -1.
                ret = len;
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "Write() Exception:", e);
            }

            return ret;
        }

        /// <summary>
        /// 現在存在しているすべてのソケットをクローズする
        /// </summary>
        public void CloseSocket()
        {
            try
            {
                // NetworkConnection Close
                mSocket?.Close();
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "CloseSocket() Exception:", e);
            }
        }
    }
}
