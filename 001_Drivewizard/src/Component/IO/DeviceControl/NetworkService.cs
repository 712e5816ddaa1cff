/*
 * Carries drive requests over a network socket reached through the IStream dependency service.
 * ConnectWifiAsync opens the socket to the address stored in IPreference and, on success, starts
 * the background loop from Received and marks the service connected. Send prefixes each request
 * with a six-byte header whose last byte is the payload length, writes it, and records the
 * expected reply size from CalcRecvSize along with mIsSend. When the loop sees mIsSend,
 * ReceivedData reads the reply, strips the header, appends a CRC16 and passes the result to the
 * receive callback. StopAsync ends the loop through mReceiveGeneration and closes the socket.
 */
using System;
using System.Net.Sockets;
using DriveWizard.Utils;
using DriveWizard.Component.IO.ConnectControl;
using Xamarin.Forms;
using DriveWizard.DependencyServices;
using System.Threading.Tasks;
using System.Threading;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus;

namespace DriveWizard.Component.IO.DeviceControl
{
    public class NetworkService : ConnectService
    {
        /// <summary>
        /// This field is static, so all instances share it. Each constructor replaces it, and the
        /// static Cancel acts on whichever source was created last.
        /// </summary>
        private static CancellationTokenSource cancelToken = null;
        private const int ReceiverRetryCount = 100;
        private const int ModbusTcpPort = 502;
        private int mSlaveAddress;
        private int mMainFunctionCode;
        private int mSubFunctionCode;
        /// <summary>
        /// Send sets it after a successful write, and it is cleared when ReceivedData finishes or
        /// StopAsync runs. The receive loop reads only while it is true, and a read in progress
        /// returns without delivering once it turns false.
        /// </summary>
        private bool mIsSend = false;
        /// <summary>
        /// Reply length in bytes including the six-byte header, as computed by CalcRecvSize.
        /// ReceivedData sizes its buffer from it and then resets it to zero.
        /// </summary>
        private int mRcvSize = 0;
        /// <summary>
        /// Each Received call takes a new value with Interlocked.Increment, and a loop keeps
        /// running only while the field still equals the value it took.
        /// </summary>
        private int mReceiveGeneration = 0;
        private static readonly string logTag = typeof(NetworkService).Name;

        public NetworkService()
        {
            cancelToken = new CancellationTokenSource();
        }

        private void ConnectionSuccess()
        {
            this.SetStatus(ConnectService.STATUS_CONNECT_SUCCESS);
        }

        public static bool Cancel()
        {
            bool result = false;

            if (cancelToken != null)
            {
                cancelToken.Cancel();
                result = true;
            }

            return result;
        }

        private void IsCancel()
        {
            if (cancelToken != null)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancelToken.Token);
                }
            }
        }

        public override int Init()
        {
            this.SetStatus(ConnectService.STATUS_INIT);
            return 0;
        }

        public virtual void Start()
        {
        }

        /// <summary>
        /// PCとのWifi経由でのコネクトを行う
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ConnectWifiAsync()
        {
            LogUtil.d(logTag, "ConnectWifiAsync() start");
            return await Task.Run(async () =>
            {
                // The status stays CONNECTING while the socket opens; Send drops requests until
                // Connected sets STATUS_CONNECTED.
                this.SetStatus(ConnectService.STATUS_CONNECTING);
                var iPreference = DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance);
                string ipAddress = iPreference.GetInverterIPAddress();
                bool ret = await DependencyService.Get<IStream>(DependencyFetchTarget.GlobalInstance).CreateNetworkServiceConnect(ipAddress);
                if (ret == false)
                {
                    this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
                    return false;
                }

                // Runs only when the socket opened; a failure leaves STATUS_CONNECT_FAIL and
                // starts no receive loop.
                this.Connected();

                return ret;
            });
        }

        /// <summary>
        /// Wi-Fiでの接続(スタブ接続もこの経路を使う)
        /// </summary>
        public override Task<bool> ConnectSync()
        {
            return ConnectWifiAsync();
        }

        /// <summary>
        /// Starts a background loop: it reads a response after each send and otherwise polls every
        /// 10 ms. The loop ends when StopAsync runs or a later call starts the next loop.
        /// </summary>
        public void Received()
        {
            // Ethernet iコネクトでドライブからのレスポンスを受信する
            int generation = Interlocked.Increment(ref mReceiveGeneration);
            Task.Run(() =>
            {
                // Volatile.Read makes an increment from StopAsync or from a newer Received call
                // visible to this thread. When no request is pending, the loop blocks its pool
                // thread for 10 ms with Wait instead of awaiting.
                while (generation == Volatile.Read(ref mReceiveGeneration))
                {
                    bool isWait = false;
                    if (this.mIsSend == true)
                    {
                        // Iコネ確認の電文の送信後
                        ReceivedData();
                    }
                    else
                    {
                        isWait = true;
                    }

                    if (isWait)
                    {
                        Task.Delay(10).Wait();
                    }
                }
            });
        }

        public async override Task StopAsync()
        {
            await Task.Delay(1);
            // The generation bump ends the receive loop at its next check. Clearing mIsSend makes
            // a read still in progress return after its current Read call without delivering.
            Interlocked.Increment(ref mReceiveGeneration);
            DependencyService.Get<IStream>(DependencyFetchTarget.GlobalInstance).CloseSocket();
            this.SetStatus(ConnectService.STATUS_NONE);
            this.mIsSend = false;
        }

        private void Connected()
        {
            // The receive loop starts before STATUS_CONNECTED is set, so it is already polling
            // when the first Send is accepted.
            this.Received();
            this.ConnectionSuccess();

            this.SetStatus(ConnectService.STATUS_CONNECTED);
        }

        /// <summary>
        /// ドライブからの応答を受信する
        /// </summary>
        private void ReceivedData()
        {
            // The buffer starts at the size CalcRecvSize predicted. Each pass reads at most the
            // bytes still missing, and the loop ends when recvSize bytes are in, when the end
            // check below matches, or on a read error.
            int recvSize = this.mRcvSize;

            byte[] receiveBuffer = new byte[recvSize];
            int total = 0, remain = recvSize;
            while ((recvSize - total) > 0)
            {
                try
                {
                    if (receiveBuffer.Length - total < remain)
                    {
                        LogUtil.d(logTag, "remain over = " + remain);
                        // 残りサイズを補正する.
                        remain = receiveBuffer.Length - total;
                    }
                    int rcvdatasize = DependencyService.Get<IStream>(DependencyFetchTarget.GlobalInstance).Read(receiveBuffer, total, remain);
                    if (this.mIsSend == false)
                    {
                        return;
                    }

                    // A -1 from Read becomes an exception, so the catch sets total to -1; after
                    // the loop, that reports FunctionErrorData instead of delivering a reply.
                    if (rcvdatasize == -1)
                    {
                        LogUtil.d(logTag, "ReceivedData() -1");
                        throw new Exception();
                    }
                    total += rcvdatasize;
                }
                catch (Exception e)
                {
                    total = -1;
                    LogUtil.d(logTag, "Received Data() Exception: " + e.Message);
                    break;
                }

                // ここからファンクションエラー時の受信処理.
                if (11 <= total)
                {
                    // 正常応答(bit7が0の場合)
                    if ((receiveBuffer[7] & 0x80) != 0x80)
                    {
                        // With at least 11 bytes in and bit 7 of byte 7 clear, replies whose byte
                        // 9 is 99, 102 or 106 carry their own length. The value read at offset 10
                        // plus 12 becomes the new target, and the buffer is reallocated with what
                        // was already read. For example, a length field of 40 gives recvSize 52.
                        switch (receiveBuffer[9])
                        {
                            case 99:
                            case 102:
                            case 106:
                                // 長さフィールドから長さを出して、それ分の長さの配列で再度受信する
                                recvSize = MemobusUtils.Get2ByteSize(receiveBuffer, 10) + 6 + 6;
                                byte[] buf = new byte[recvSize];
                                if (total > recvSize)
                                {
                                    // 長さフィールドを超えた受信分は切り捨てる
                                    total = recvSize;
                                }
                                System.Array.Copy(receiveBuffer, 0, buf, 0, total);
                                receiveBuffer = buf;
                                break;
                        }
                    }
                    else
                    {
                        // ファンクションエラー(bit7が1の場合)
                        LogUtil.e(logTag, "Function Error Receive:" + ByteToString(receiveBuffer));
                        // With bit 7 set, the reply is taken as complete at the bytes already
                        // read, which ends the loop at the check below.
                        recvSize = total;
                    }
                }

                // Because && binds tighter than ||, the loop stops when at least 8 bytes are in
                // and header byte 5 equals 3, or when exactly recvSize bytes are in.
                if (8 <= total && receiveBuffer[5] == 3 || recvSize == total)
                {
                    break;
                }

            }
            // Clearing these lets the receive loop go back to polling and leaves the next Send to
            // set a fresh size.
            this.mIsSend = false;
            mRcvSize = 0;
            if (total != -1)
            {
                try
                {
                    // The six header bytes are dropped and a CRC16 over the rest is appended;
                    // Send, for its part, leaves the last two bytes of its input unsent. For
                    // example, a total of 29 gives a 23-byte body and a 25-byte delivered array.
                    int responseLength = total - 6;
                    byte[] data = new byte[responseLength + 2];
                    byte[] responseBuffer = new byte[responseLength];
                    System.Array.Copy(receiveBuffer, 6, responseBuffer, 0, total - 6);    // 先頭6Byteのデータはチェック対象から外す
                    byte[] tmpCrc16 = CRC16Calculator.Calculate(responseBuffer);
                    System.Array.Copy(responseBuffer, 0, data, 0, responseLength);
                    System.Array.Copy(tmpCrc16, 0, data, responseLength, 2);

                    string strData = ByteToString(receiveBuffer);
                    if (isLogOutPut == true)
                    {
                        LogUtil.d(logTag, "Recv:" + strData);
                    }

                    if (this.mReceiveDataCallback != null)
                    {
                        if (data != null)
                        {
                            this.mReceiveDataCallback(data);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.d(logTag, "ReceivedData() exception:" + e.Message);
                }
            }
            else
            {
                // A read failure goes to the listener from SetConnectListener, if one is set, and
                // the receive callback is not called.
                if (this.mServiceListener != null)
                {
                    // FunctionErrorが発生した場合
                    this.mServiceListener.ReceiveData(FunctionErrorData);
                }
            }

            return;
        }

        /// <summary>
        /// Predicts the reply length from the framed request. Byte 7 selects the case, and for 103,
        /// bytes 8 and 9 pick a sub-case. The base count is the value Get2ByteSize reads at offset
        /// 10 (offset 12 for some sub-cases), doubled, and the six header bytes are added at the
        /// end. For example, byte 7 = 3 with a count of 10 gives 20 + 3 + 6 = 29, while an unlisted
        /// byte 7 gives 8 + 6 = 14.
        /// </summary>
        private int CalcRecvSize(byte[] buffer)
        {
            int rwSize = MemobusUtils.Get2ByteSize(buffer, 10) * 2;  //Read/Write Data Size
            int recvSize = 8;
            byte functionCode = buffer[7];
            switch (functionCode)
            {
                case 3:
                    recvSize = rwSize + 3;
                    break;
                case 16:
                    recvSize = 6;
                    break;
                // 独自拡張
                case 103:
                    if (buffer[8] == 0)
                    {
                        switch (buffer[9])
                        {
                            case 3:
                            case 32:
                            case 33:
                            case 34:
                            case 36:
                            case 39:
                            case 40:
                            case 41:
                            case 78:
                            case 100:
                                rwSize = MemobusUtils.Get2ByteSize(buffer, 12) * 2;
                                recvSize = rwSize + 6;
                                break;
                            case 13:
                            case 96:
                            case 98:
                            case 104:
                            case 105:
                                recvSize = rwSize * 1 + 6;
                                break;
                            case 97:
                                recvSize = rwSize * 2 + 6;
                                break;
                            case 16:
                            case 79:
                                recvSize = 16;
                                break;
                            case 14:
                                recvSize = 6;
                                break;
                            case 38:
                            case 103:
                                // [FunctionError Hack]
                                // レスポンスのフレーム長はデータ長フィールドの値+8だが、
                                // 任意のタイミングでFunctionError電文を受け取ることによって上記
                                // が破綻する事象を回避するため、マージンをとった長さにしておく。
                                recvSize = 6 + Memobus.Constants.FullAtrributeOneOfDataSize;
                                break;
                            case 101:
                                recvSize = 12;
                                break;
                            default:
                                // Sub-cases of 103 that are not listed fall back to 256 bytes,
                                // plus the header.
                                recvSize = 256;
                                break;
                        }
                    }
                    else if (buffer[8] == 1)
                    {
                        //write
                        functionCode = buffer[9];
                        // Under 103 with byte 8 = 1, only sub-case 13 is sized; any other keeps
                        // the default of 8.
                        switch (functionCode)
                        {
                            case 13:
                                recvSize = rwSize + 6;
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
            return recvSize + 6;
        }

        public override void Send(int slaveAddress, int mainFuncCode, int subFuncCode, byte[] sendData)
        {
            this.mSlaveAddress = slaveAddress;
            this.mMainFunctionCode = mainFuncCode;
            this.mSubFunctionCode = subFuncCode;

            // Socket切断済み状態でここに降りてくる
            lock (mConnectServiceLock)
            {
                if (this.GetStatus() != ConnectService.STATUS_CONNECTED)
                {
                    return;
                }
            }

            try
            { 
                // The last two bytes of sendData are not sent. Header bytes 0 to 4 are zero and
                // byte 5 holds the remaining length; for example, an 8-byte sendData gives
                // dataLength 6 and a 12-byte frame.
                int dataLength = sendData.Length - 2;

                byte[] sendDataBuffer = new byte[dataLength + 5 + 1];
                sendDataBuffer[0] = 0x00;
                sendDataBuffer[1] = Convert.ToByte(0x00);
                sendDataBuffer[2] = Convert.ToByte(0x00);
                sendDataBuffer[3] = Convert.ToByte(0x00);
                sendDataBuffer[4] = Convert.ToByte(0x00);
                sendDataBuffer[5] = (byte)dataLength;

                System.Array.Copy(sendData, 0, sendDataBuffer, 6, dataLength);

                string strData = ByteToString(sendDataBuffer);

                if (StrStatusSendCommand.Equals(strData))
                {
                    isLogOutPut = false;
                }
                else
                {
                    isLogOutPut = true;
                }

                if (isLogOutPut == true)
                {
                    LogUtil.d(logTag, "Send:" + strData);
                }
                int writeSize = DependencyService.Get<IStream>(DependencyFetchTarget.GlobalInstance).Write(sendDataBuffer, 0, dataLength + 5 + 1);
                if (writeSize == -1)
                {
                    // 送信に失敗した
                    throw new Exception();
                }
                else
                {
                    // The expected size and mIsSend are recorded only after a successful write.
                    // Until then the receive loop does not read for this request.
                    lock (mConnectServiceLock)
                    {
                        mRcvSize = CalcRecvSize(sendDataBuffer);
                        mIsSend = true;
                    }
                }
            }
            catch (Exception e)
            {
                // A failed write clears the pending state, so the loop keeps polling; the caller
                // gets no error and the status is left unchanged.
                LogUtil.d(logTag, "Send() Exception: " + e.Message);
                this.mIsSend = false;
                this.mRcvSize = 0;

            }

        }

        public override void SetConnectListener(ConnectService.ConnectListener listener)
        {
            mServiceListener = listener;
        }

        public override void SetIpAddress(string ipAddress)
        {
            return;
        }

        private void ConnectionLost()
        {
            // The status check makes the lost-connection message go out once, until the status
            // changes again.
            if (this.GetStatus() != ConnectService.STATUS_STOP_DISCONNECT)
            {
                this.mServiceListener.NotifyMsg("Device connection was lost");
                this.SetStatus(ConnectService.STATUS_STOP_DISCONNECT);
            }
        }

        public override void SetConnectCallback(Action<byte[]> receiveDataCallback, Action<string> notifyMsgCallback, Action<int> notifyStatusCallback)
        {
            this.mReceiveDataCallback = receiveDataCallback;
            this.mNotifyMsgCallback = notifyMsgCallback;
            this.mNotifyStatusCallback = notifyStatusCallback;
        }
    }
}
