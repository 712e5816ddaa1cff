/*
 * Drives a Bluetooth LE link to a drive through a platform adapter obtained from
 * DependencyService. The caller scans with StartScanDevice, picks a device through the detection
 * callback, passes it to SetBluetoothDevice and awaits ConnectDesignatedBluetoothDeviceAsync. That
 * call waits on mConnectTimeout until the connect event resolves the notify and write
 * characteristics, or until ten seconds pass. Send frames each request with a two-byte header and
 * writes it in 20-byte chunks; OnValueUpdated reassembles the notified reply in mReceiveData and
 * passes it to the receive callback once mRcvSize bytes are in. StopAsync disconnects, detaches
 * the adapter events and disposes the adapter, after which scan and connect calls on the instance
 * return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.DependencyServices.BluetoothLE.Events;
using DriveWizard.Utils;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Threading;
using DriveWizard.Component.IO.ConnectControl;
using DriveWizard.Component.Memobus;

namespace DriveWizard.Component.IO.DeviceControl
{
    public class BluetoothLeService : ConnectService
    {
        //-----------------------
        #region Field
        //-----------------------
        private static readonly string logTag = typeof(BluetoothLeService).Name;

        /// <summary>
        /// Created once per instance in the constructor with NewInstance, so each service owns its
        /// own adapter. StopAsync disposes it and sets it to null, and the null checks below then
        /// turn later calls into no-ops or false returns.
        /// </summary>
        private IAdapter mBluetoothLeAdapter = null;
        private IDevice mBluetoothDevice = null;
        private IService mBluetoothGattService = null;
        private ICharacteristic mBluetoothGattCharacteristicNotify = null;
        private ICharacteristic mBluetoothGattCharacteristicWrite = null;
        /// <summary>
        /// A new source is created for every connect attempt. OnConnectedDevice and
        /// CancelConnectBluetoothDevice cancel it to end the ten-second wait early, and the waiting
        /// task then decides success by reading the status.
        /// </summary>
        private CancellationTokenSource mConnectTimeout = null;
       
        /// <summary>
        /// Expected reply length in bytes; zero means no request is outstanding, and OnValueUpdated
        /// drops notifications while it is zero. Write sets it before sending and Cancel clears it,
        /// both under mConnectServiceLock.
        /// </summary>
        private int mRcvSize = 0;
        /// <summary>
        /// Number of reply bytes already copied into mReceiveData; zero marks the next notification
        /// as the first chunk of a reply, whose two header bytes are skipped.
        /// </summary>
        private int mReceiveOffset = 0;
        private byte[] mReceiveData = null;

        private static int CONNECT_RESPONSE_WAIT_TIMEOUT_MS = 10000;
        /// <summary>
        /// Write splits each framed request into chunks of at most this many bytes, one
        /// characteristic write per chunk.
        /// </summary>
        private static int MAX_WRITE_BYTE_SIZE = 20;

        /// <summary>
        /// Compared as plain strings with ICharacteristic.Uuid, both when resolving characteristics
        /// after connecting and when filtering value updates, so letter case has to match what the
        /// adapter reports.
        /// </summary>
        public static string CoustomCharacteristicNotify = "0003CDD1-0000-1000-8000-00805F9B0131";
        public static string CoustomCharacteristicWrite = "0003CDD2-0000-1000-8000-00805F9B0131";
        #endregion

        //-----------------------
        #region Constructor
        //-----------------------
        public BluetoothLeService()
            : base()
        {
            if (this.mBluetoothLeAdapter == null)
            {
                // Scan and connection events are wired only here; OnDeviceScanStop removes the
                // scan handlers and StopAsync removes the connection handlers.
                this.mBluetoothLeAdapter = DependencyService.Get<IAdapter>(DependencyFetchTarget.NewInstance);
                this.mBluetoothLeAdapter.DeviceScanStarted += OnStartedScanDevice;
                this.mBluetoothLeAdapter.DeviceDiscovered += OnDeviceDiscovered;
                this.mBluetoothLeAdapter.DeviceScanStop += OnDeviceScanStop;
                this.mBluetoothLeAdapter.DeviceConnected += OnConnectedDevice;
                this.mBluetoothLeAdapter.DeviceFailedToConnect += OnFailedConnectDevice;
                this.mBluetoothLeAdapter.DeviceDisconnected += OnDisconnectedDevice;
            }
        }
        #endregion

        //-----------------------
        #region method
        //-----------------------
        public override int Init()
        {
            int result = 0;
            this.SetStatus(ConnectService.STATUS_INIT);
            return result;
        }

        /// <summary>
        /// 指定したBluetoothデバイスの接続に必要なコールバック関数を保持する.
        /// <param name='scanStartedCallback'>デバイスの探索開始検知と検知後の処理を記述したコールバック</param>
        /// <param name='detectionCallback'>デバイスを発見したタイミングに実行するコールバック</param>
        /// <param name='scanEndCallback'>デバイスの探索終了検知と検知後の処理を記述したコールバック</param>
        /// </summary>
        public void SetBluetoothScanCallback(Action scanStartedCallback, Action<IDevice> detectionCallback, Action scanEndCallback)
        {
            // OnDeviceScanStop clears all three, so a set of callbacks applies to one scan.
            this.mScanStartedCallback = scanStartedCallback;
            this.mDetectionCallback = detectionCallback;
            this.mScanEndCallback = scanEndCallback;
        }

        private void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            if (this.mDetectionCallback != null)
            {
                this.mDetectionCallback(e.Device);
            }
        }

        private void OnDeviceScanStop(object sender, System.EventArgs e)
        {
            // The end-of-scan callback runs before the scan handlers are detached and the
            // callbacks cleared. Because the constructor is the only place that attaches those
            // handlers, scan events on this instance no longer reach them after the first scan
            // ends.
            if (this.mScanEndCallback != null)
            {
                this.mScanEndCallback();
            }

            try
            {
                this.mBluetoothLeAdapter.DeviceScanStarted -= OnStartedScanDevice;
                this.mBluetoothLeAdapter.DeviceDiscovered -= OnDeviceDiscovered;
                this.mBluetoothLeAdapter.DeviceScanStop -= OnDeviceScanStop;
            }
            catch (Exception)
            {
                // ここでは特になにもしない
            }

            this.mScanStartedCallback = null;
            this.mDetectionCallback = null;
            this.mScanEndCallback = null;
        }

        /// <summary>
        /// BLE デバイスのスキャニング開始を行う
        /// </summary>
        /// <return>成功したか</return>
        public bool StartScanDevice()
        {
            bool result = false;

            LogUtil.d(logTag, "StartScanDevice start");

            // The result only says whether an adapter existed, not whether any device was found;
            // found devices come through the detection callback.
            if (this.mBluetoothLeAdapter != null)
            {
                this.mBluetoothLeAdapter.StartScanningForDevices();
                result = true;
            }

            LogUtil.d(logTag, "StartScanDevice end return:" + result.ToString());

            return result;
        }

        /// <summary>
        /// BLE デバイスのスキャニング終了を行う.
        /// </summary>
        /// <returns>成功したか</returns>
        public bool StopScanDevice()
        {
            LogUtil.d(logTag, "StopScanDevice start");

            if (this.mBluetoothLeAdapter == null)
            {
                LogUtil.d(logTag, "StopScanDevice end return:false");
                return false;
            }
            // StopScanningForDevices is skipped when no scan is running, so repeated calls are
            // harmless, as in StopAsync, which calls this on every shutdown.
            if (this.mBluetoothLeAdapter.IsScanning)
            {
                this.mBluetoothLeAdapter.StopScanningForDevices();
            }
            LogUtil.d(logTag, "StopScanDevice end return:true");
            return true;
        }

        /// <summary>
        /// BLEデバイスのBondScan失敗時に呼ばれる
        /// </summary>
        /// <param name="errorCode"></param>
        private void OnScanFailedCallback(int errorCode)
        {
            this.SetStatus(STATUS_NONE_DEVICE);
        }

        /// <summary>
        /// コネクト利用する各コールバック関数を設定する.
        /// <param name='receiveDataCallback'>処理が完了した電文の応答の受信を検知したタイミングで実施したい処理を記述したコールバック.</param>
        /// <param name='notifyMsgCallback'>応答電文の受信を検知したタイミングで実施したい処理を記述したコールバック.</param>
        /// <param name='notifyStatusCallback'>接続に失敗した時に実施したい処理を記述したコールバック.</param>
        /// </summary>
        public override void SetConnectCallback(Action<byte[]> receiveDataCallback, Action<string> notifyMsgCallback, Action<int> notifyStatusCallback)
        {
            this.mReceiveDataCallback = receiveDataCallback;
            this.mNotifyMsgCallback = notifyMsgCallback;
            this.mNotifyStatusCallback = notifyStatusCallback;
        }

        /// <summary>
        /// 指定したBluetoothデバイスの接続に必要なIDeviceを保持する.
        /// </summary>
        /// <param name="device"></param>
        public void SetBluetoothDevice(IDevice device)
        {
            this.mBluetoothDevice = device;
        }

        /// <summary>
        /// 指定したBluetoothデバイスへ非同期で接続を行う
        /// </summary>
        public async Task<bool> ConnectDesignatedBluetoothDeviceAsync()
        {
            LogUtil.d(logTag, "ConnectDesignatedBluetoothDeviceAsync start");
            return await Task.Run(async () =>
            {
                // The missing-device path goes through ConnectionFailed, which sets
                // STATUS_NONE_DEVICE and runs StopAsync, so the adapter is disposed. The
                // missing-adapter path just returns false without changing the status.
                if (this.mBluetoothDevice == null)
                {
                    LogUtil.d(logTag, "ConnectDesignatedBluetoothDeviceAsync mBluetoothDevice = null");
                    // デバイスが無かったらここでエラー処理
                    await this.ConnectionFailed(ConnectService.STATUS_NONE_DEVICE);
                    return false;
                }

                if (this.mBluetoothLeAdapter == null)
                {
                    LogUtil.d(logTag, "ConnectDesignatedBluetoothDeviceAsync mBluetoothLeAdapter = null");
                    return false;
                }

                // ConnectToDevice returns before the link is up. The outcome arrives through
                // OnConnectedDevice or OnFailedConnectDevice while this task waits below.
                this.SetStatus(ConnectService.STATUS_CONNECTING);
                this.mBluetoothLeAdapter.ConnectToDevice(this.mBluetoothDevice);


                // 10sec 応答待ちのTimeout処理
                try
                {
                    this.mConnectTimeout = new CancellationTokenSource();
                    // The delay completes normally only if nothing cancels the token within 10000
                    // ms. ConnectionFailed then records STATUS_TIMEOUT and tears the adapter down.
                    await Task.Delay(CONNECT_RESPONSE_WAIT_TIMEOUT_MS, this.mConnectTimeout.Token);
                    LogUtil.d(logTag, "ConnectDesignatedBluetoothDeviceAsync timeout");
                    // Timeout
                    await this.ConnectionFailed(ConnectService.STATUS_TIMEOUT);
                    return false;
                }
                catch (TaskCanceledException)
                {
                    LogUtil.d(logTag, "ConnectDesignatedBluetoothDeviceAsync end -> timeout cancel");
                    // Cancellation comes from OnConnectedDevice, whether it succeeded or failed,
                    // or from CancelConnectBluetoothDevice. The status written before Cancel tells
                    // these apart: STATUS_CONNECT_FAIL yields false and STATUS_CONNECTED yields
                    // true.
                    bool isSuccess = this.GetStatus() == ConnectService.STATUS_CONNECTED;

                    // 接続結果判定
                    return isSuccess;
                }
            });
        }

        private void OnStartedScanDevice(object sender, EventArgs e)
        {
            if (this.mScanStartedCallback != null)
            {
                this.mScanStartedCallback();
            }
        }

        /// <summary>
        /// OSよりデバイスにConnectした際のイベントリスナを記述する
        /// Android はconnectメソッドのAwaitが効かず抜けてくるため、
        /// こちらのイベントリスナもawait指定ができない状態らしい。
        /// そのためここの処理は非同期指定せずに処理する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnConnectedDevice(object sender, DeviceConnectionEventArgs e)
        {
            LogUtil.d(logTag, "OnConnectedDevice start Id:" + e.Device.Id);
            // Connect events for other devices are ignored. For a match, the stored device is
            // replaced by the event's instance, whose Services list is read next.
            if (this.mBluetoothDevice.Id == e.Device.Id)
            {
                try
                {
                    this.mBluetoothDevice = e.Device;
                    // Only the first service is inspected, and both characteristics have to be
                    // found in it by their UUID strings.
                    var service = e.Device.Services.FirstOrDefault();
                    if (service != null)
                    {
                        this.mBluetoothGattService = service;
                        var uuid_characteristic_notify = CoustomCharacteristicNotify; //目当てのcharacteristic uuidを指定
                        this.mBluetoothGattCharacteristicNotify = service.Characteristics.FirstOrDefault(c => c.Uuid == uuid_characteristic_notify);

                        var uuid_characteristic_write = CoustomCharacteristicWrite; //目当てのcharacteristic uuidを指定
                        this.mBluetoothGattCharacteristicWrite = service.Characteristics.FirstOrDefault(c => c.Uuid == uuid_characteristic_write);

                        // A link without both characteristics counts as a failure. The status is
                        // set before the wait is cancelled, so the waiting task reads
                        // STATUS_CONNECT_FAIL and returns false.
                        if (this.mBluetoothGattCharacteristicNotify == null || this.mBluetoothGattCharacteristicWrite == null)
                        {
                            LogUtil.d(logTag, "OnConnectedDevice キャラクタリスティックなし");

                            this.SetStatus(STATUS_CONNECT_FAIL);
                            this.mConnectTimeout.Cancel();
                            return;
                        }
                        else
                        {
                            // StartUpdates turns on notifications from the notify characteristic.
                            // OnValueUpdated is attached to the write characteristic's
                            // ValueUpdatedCallback and keeps only events whose characteristic UUID
                            // is the notify one.
                            this.mBluetoothGattCharacteristicNotify.StartUpdates();
                            this.mBluetoothGattCharacteristicWrite.ValueUpdatedCallback += this.OnValueUpdated;

                            // Bluetoothデバイスの接続が完了したところのMessage通知を行う
                            if (this.mNotifyMsgCallback != null)
                            {
                                this.mNotifyMsgCallback(string.Format("Name:" + this.mBluetoothDevice.Name));
                                this.mNotifyMsgCallback(string.Format("Address:" + this.mBluetoothDevice.Id));
                            }

                            // 接続ステータスコールバックを通知する.
                            this.SetStatus(ConnectService.STATUS_CONNECT_SUCCESS);
                            this.SetStatus(ConnectService.STATUS_CONNECTED);

                            // Cancel comes after STATUS_CONNECTED is set because
                            // ConnectDesignatedBluetoothDeviceAsync judges success from the status
                            // it reads once the wait is cancelled. In the reverse order it could
                            // read CONNECT_SUCCESS or CONNECTING and return false.
                            this.mConnectTimeout.Cancel();
                        }
                    }
                    else
                    {
                        LogUtil.d(logTag, "OnConnectedDevice none services");
                        this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
                        this.mConnectTimeout.Cancel();
                    }
                }
                catch(Exception exception)
                {
                    LogUtil.d(logTag, "OnConnectedDevice Exception:" + exception.Message);
                    // An exception while resolving characteristics or inside the message callback
                    // ends the attempt as a failure, just like a missing characteristic.
                    this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
                    this.mConnectTimeout.Cancel();

                }
            }
            LogUtil.d(logTag, "OnConnectedDevice end");
        }


        /// <summary>
        /// OSよりデバイスにConnectに失敗した際のイベントリスナを記述する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFailedConnectDevice(object sender, DeviceConnectionEventArgs e)
        {
            LogUtil.d(logTag, "OnFailedConnectDevice start");
            // Only the status changes here and the pending wait is not cancelled.
            // ConnectDesignatedBluetoothDeviceAsync therefore returns after its full wait, and
            // ConnectionFailed then overwrites this status with STATUS_TIMEOUT.
            this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
            LogUtil.d(logTag, "OnFailedConnectDevice end");
        }


        /// <summary>
        /// Bluetoothデバイス接続失敗時の処理を行う
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private async Task ConnectionFailed(int state)
        {
            LogUtil.d(logTag, "ConnectionFailed start");
            // The failure reason is recorded first; StopAsync then disposes the adapter and clears
            // the device, so a later connect attempt on this instance fails at the device check.
            this.SetStatus(state);

            if (this.mBluetoothLeAdapter != null)
            {
                await this.StopAsync();
            }
            LogUtil.d(logTag, "ConnectionFailed end");
        }

        /// <summary>
        /// Bluetoothデバイスへの接続キャンセル時の処理を行う
        /// </summary>
        public void CancelConnectBluetoothDevice()
        {
            LogUtil.d(logTag, "CancelConnectBluetoothDevice start");
            // Ends the connect wait at once; ConnectDesignatedBluetoothDeviceAsync then returns
            // true only if the status already reads STATUS_CONNECTED.
            this.mConnectTimeout.Cancel();
            LogUtil.d(logTag, "CancelConnectBluetoothDevice end");
        }

        /// <summary>
        /// Toolを終了する際の処理を行う。
        /// Drive側のデバイスからConnectを切ることも同時に行う。
        /// </summary>
        public async override Task StopAsync()
        {
            LogUtil.d(logTag, "StopAsync start");

            this.StopScanDevice();
            
            await Task.Run(async () =>
            {
                if (this.mBluetoothLeAdapter == null)
                {
                    return;
                }
                this.mBluetoothLeAdapter.DisconnectDevice(this.mBluetoothDevice);

                // Handlers are detached only after the adapter reports no connected device, so
                // OnDisconnectedDevice is still attached while the disconnect completes.
                while (this.mBluetoothLeAdapter.ConnectedDevice != null) 
                {
                    // Disconnected完了イベントの発火を待つ
                    await Task.Delay(1);
                }

                // 各コールバックの解除を行う
                this.mBluetoothLeAdapter.DeviceConnected -= OnConnectedDevice;
                this.mBluetoothLeAdapter.DeviceFailedToConnect -= OnFailedConnectDevice;
                this.mBluetoothLeAdapter.DeviceDisconnected -= OnDisconnectedDevice;
                // After Dispose, every field tied to the link is cleared. Scan and connect calls
                // on this instance then see the null adapter and return false.
                this.mBluetoothLeAdapter.Dispose();
                this.mBluetoothLeAdapter = null;
                this.mBluetoothGattService = null;
                this.mBluetoothGattCharacteristicNotify = null;
                this.mBluetoothGattCharacteristicWrite = null;
                this.mBluetoothDevice = null;
                return;
            });

            LogUtil.d(logTag, "StopAsync end");
        }

        /// <summary>
        /// OSよりデバイスにDisconnectした際のイベントリスナを記述する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDisconnectedDevice(object sender, DeviceConnectionEventArgs e)
        {
            LogUtil.d(logTag, "OnDisconnectedDevice start");
            LogUtil.d(logTag, "OnDisconnectedDevice end");
        }

        public override void Send(int slaveAddress, int mainFuncCode, int subFuncCode, byte[] data)
        {
            lock (mConnectServiceLock)
            {
                // Requests are dropped without any error unless the status is STATUS_CONNECTED.
                // Only the check holds the lock; the write runs outside it.
                if (this.GetStatus() != ConnectService.STATUS_CONNECTED)
                {
                    return;
                }
            }

            Write(data);
        }

        public void Cancel()
        {
            lock (mConnectServiceLock)
            {
                // With mRcvSize at zero, OnValueUpdated discards notifications until the next
                // Write sets a new expected size.
                mRcvSize = 0;
            }
        }

        /// <summary>
        /// Blutoothデバイスへ送信必要なByte列を20Byteずつに加工し送信を行う
        /// </summary>
        /// <param name="buffer"></param>
        private void Write(byte[] buffer)
        {
            // Frame layout is byte 0 = 0x01, byte 1 = payload length, then the payload. For
            // example, a 45-byte payload gives a 47-byte frame that is sent as chunks of 20, 20
            // and 7 bytes.
            byte[] dataBuffer = new byte[buffer.Length + 2];
            dataBuffer[0] = 0x01;
            dataBuffer[1] = (byte)buffer.Length;
            Array.Copy(buffer, 0, dataBuffer, 2, buffer.Length);

            try
            {
                string strData = ByteToString(buffer);
                // Requests whose hex text equals StrStatusSendCommand are not logged. Because
                // isLogOutPut is a shared flag, the matching reply is not logged in OnValueUpdated
                // either.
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

                IList<byte[]> writeDataList = new List<byte[]>();
                for (int index = 0; index < dataBuffer.Length;)
                {
                    int writeCount;
                    if (dataBuffer.Length > (index + MAX_WRITE_BYTE_SIZE))
                    {
                        writeCount = MAX_WRITE_BYTE_SIZE;
                    }
                    else
                    {
                        writeCount = dataBuffer.Length - index;
                    }

                    byte[] writeValueBuffer = new byte[writeCount];
                    Array.Copy(dataBuffer, index, writeValueBuffer, 0, writeCount);
                    writeDataList.Add(writeValueBuffer);
                    index += writeCount;
                }
                // Reception state is reset before the first chunk is written, so a reply that
                // arrives before the last write call returns is received for this request.
                lock (mConnectServiceLock)
                {
                    mReceiveOffset = 0;
                    mRcvSize = CalcRcvSize(buffer);
                }
                foreach (var writeData in writeDataList)
                {
                    // A status of STATUS_STOP_DISCONNECT seen between chunks, such as the one
                    // ConnectionLost sets, stops the rest of the frame from being written.
                    if (this.GetStatus() == ConnectService.STATUS_STOP_DISCONNECT)
                    {
                        // 接続を切られたら繰り返し処理を終了する
                        break;
                    }
                    this.mBluetoothGattCharacteristicWrite.Write(writeData);
                }
            }
            catch (Exception e)
            {
                // A failed chunk write clears the expected size and handles the link as lost; the
                // caller of Send gets no error.
                LogUtil.e(logTag, "Write() Exception", e);
                this.Cancel();
                // 接続が切断された
                ConnectionLost();
            }

        }

        /// <summary>
        /// 接続対象のBleデバイスの値が更新された場合のイベントのコールバック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnValueUpdated(object sender, CharacteristicReadEventArgs e)
        {
            // The first notification of a reply carries two header bytes, and when it is longer
            // than two bytes its byte 1 replaces mRcvSize. Later notifications are appended whole
            // until mReceiveOffset reaches mRcvSize. For example, a reported length of 30 arriving
            // as 20- and 12-byte notifications copies 18 and then 12 bytes, and the reply is
            // delivered at offset 30.
            if (e.Characteristic.Uuid == CoustomCharacteristicNotify)
            {
                if (this.GetStatus() != STATUS_CONNECTED)
                {
                    LogUtil.d(logTag, "OnValueUpdated -> Not connected!");
                    return;
                }

                if (mRcvSize == 0)
                {
                    LogUtil.d(logTag, "OnValueUpdated -> mRcvSize is 0");
                    return;
                }

                byte[] characteristicBuffer = e.Characteristic.Value;
                int len = characteristicBuffer.Length;

                if (mRcvSize > mReceiveOffset)
                {
                    try
                    {
                        if (mReceiveOffset == 0)
                        {
                            // A first notification of two bytes or fewer leaves mRcvSize at the
                            // value Write set, and the array is sized from that.
                            if (len > 2)
                            {
                                // 最初の1Byteはコマンドの終端指定コードが入っているため無視
                                mRcvSize = Math.Abs((characteristicBuffer[1] & 0xFF));
                            }
                            mReceiveData = null;
                            mReceiveData = new byte[mRcvSize];
                            Array.Copy(characteristicBuffer, 2, mReceiveData, mReceiveOffset, len - 2);    // 先頭2Byteはヘッダのためスキップする
                            mReceiveOffset += len - 2;
                        }
                        else if (mReceiveData.Length >= mReceiveOffset + len)
                        {
                            Array.Copy(characteristicBuffer, 0, mReceiveData, mReceiveOffset, len);
                            mReceiveOffset += len;
                        }
                        else
                        {
                            // A chunk that would run past the allocated array is not copied.
                            // Instead, byte 1 of the buffer gets 0xE7 and the offset does not
                            // move.
                            LogUtil.d(logTag, "OnValueUpdated -> received data error!");
                            mReceiveData[1] = 0xE7;
                        }
                    }
                    catch (Exception expcetion)
                    {
                        LogUtil.d(logTag, "OnValueUpdated -> Error:" + expcetion.Message);
                        //続きがあるかも知れないので処理を抜ける	
                    }
                }
                // A reply is delivered only when the count matches exactly. The buffer and offset
                // are reset only when a receive callback is set, and mRcvSize keeps its value, so
                // the next notification starts a new reply at offset zero.
                if (mRcvSize == mReceiveOffset)
                {
                    if (isLogOutPut == true)
                    {
                        LogUtil.d(logTag, "Recv:" + ByteToString(mReceiveData));
                    }

                    if (mReceiveDataCallback != null)
                    {
                        mReceiveDataCallback(mReceiveData);
                        mReceiveData = null;
                        mReceiveOffset = 0;
                    }
                }
            }
        }

        private void ConnectionLost()
        {
            LogUtil.d(logTag, "ConnectionLost start status(!=2):" + this.GetStatus());
            // Once the status is STATUS_STOP_DISCONNECT, repeated write failures do not call
            // DisconnectDevice again.
            if (this.GetStatus() != ConnectService.STATUS_STOP_DISCONNECT)
            {
                if (this.mBluetoothDevice != null)
                {
                    LogUtil.d(logTag, "ConnectionLost -> Disconnect");
                    this.mBluetoothLeAdapter.DisconnectDevice(mBluetoothDevice);
                }

                // 切断状態を更新する.
                this.SetStatus(ConnectService.STATUS_STOP_DISCONNECT);
            }
            LogUtil.d(logTag, "ConnectionLost end");
        }

        /// <summary>
        /// This transport reports through the callbacks from SetConnectCallback, so no listener is
        /// kept here, and an IP address does not apply to it.
        /// </summary>
        public override void SetConnectListener(ConnectService.ConnectListener listener)
        {
            return;
        }

        public override void SetIpAddress(string ipAddress)
        {
            return;
        }
        #endregion
    }
}
