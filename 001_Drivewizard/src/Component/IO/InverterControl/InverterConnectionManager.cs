/*
 * Holds the settings for one drive connection and runs the traffic to the drive over USB, a stub
 * device, Bluetooth LE or Wi-Fi. InverterConnectionManager creates a connect service for the
 * chosen link and gives it three callbacks: raw reply bytes go into mResponseQueue, text goes to
 * the log, and status changes become events for the parent handler. After a successful connect, a
 * background task takes commands from two queues and sends each one through MemobusControl, which
 * reads replies from that same response queue. Callers of SendCommand block on a CountdownEvent
 * per command until the task, a status change or DisconnectAsync signals it.
 * mConnectionManagerLock guards the cancel flag, the queue work and each command exchange.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using DriveWizard.Utils;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Control;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.IO.ConnectControl;
using DriveWizard.Component.IO.DeviceControl;
using System.Text.RegularExpressions;
using DriveWizard.Application;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.DependencyServices.BluetoothLE;

namespace DriveWizard.Component.IO.InverterControl
{
    /// <summary>
    /// Connection settings fixed at construction; Check is the gate that ScanBluetoothLeDevice and
    /// ConnectAsync pass before they create a connect service.
    /// </summary>
    public class InverterConnectionInfo
    {
        private const string IpaddressPattern = @"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$";
        public InverterConnectionInfo(ConnectionDeviceType connectDevice, InverterConnectType connectType, string ipAddress, bool isTest)
        {
            ConnectDeviceType = connectDevice;
            ConnectType = connectType;
            IpAddress = ipAddress;
            IsTest = isTest;
        }

        public ConnectionDeviceType ConnectDeviceType { get; private set; }
        public InverterConnectType ConnectType { get; private set; }
        public string IpAddress { get; private set; }
        public bool IsTest { get; private set; }

        /// <summary>
        /// Only a Wi-Fi connection with a non-blank address is tested against the pattern; any
        /// other link type, or a blank or null address, returns true. The method is virtual, so a
        /// subclass can change the rule.
        /// </summary>
        public virtual bool Check()
        {
            bool result = true;

            if (InverterConnectType.WiFi.Equals(ConnectType) && !string.IsNullOrWhiteSpace(IpAddress))
            {
                result = Regex.IsMatch(IpAddress, IpaddressPattern);
            }

            return result;
        }
    }

    public class InverterConnectionManager
    {
        private static readonly string logTag = typeof(InverterConnectionManager).Name;

        /// <summary>
        /// Connection failures GetStatus reports after a failed connect (the service status numbers).
        /// </summary>
        public const int STATUS_CONNECT_TIMEOUT = ConnectService.STATUS_TIMEOUT;
        public const int STATUS_USB_DISCONNECT = ConnectService.STATUS_NONE_DEVICE;
        public const int STATUS_PHYSICAL_LAYER_ERROR = ConnectService.STATUS_CONNECT_FAIL;

        /// <summary>
        /// Slave address of the drive.
        /// </summary>
        public const int DEFAULT_DRIVER_ID = Component.Memobus.Constants.DefaultSlaveAddress;

        /// <summary>
        /// Number of attempts ProcessCommand makes per command, including the first one.
        /// </summary>
        private static readonly int MaxCommandResend = 3;
        /// <summary>
        /// Delay in milliseconds that SendMessageResult adds before it passes on event 5003, the
        /// event DisconnectAsync raises.
        /// </summary>
        private static int INVERTER_DISCONECTDIALOG_DISPLAYTIME = 1000;

        private InverterConnectionInfo mInverterConnectionInfo;
        /// <summary>
        /// Holds the blocking commands queued by SendCommand; DisconnectAsync drains this queue and
        /// releases each waiting caller.
        /// </summary>
        private MemobusCommandQueue mMustParameterCommandQueue;
        /// <summary>
        /// Filled by AddStatusCommand; the worker task checks it only when the request counter is a
        /// multiple of 100.
        /// </summary>
        private MemobusCommandQueue mStatusCommandQueue;
        /// <summary>
        /// Filled by ReceiveDataCallback and read by the MemobusControl that the worker task builds
        /// over the same queue.
        /// </summary>
        private ResponseQueue mResponseQueue;
        private Action<int, object> mParentHandler { set; get; }
        /// <summary>
        /// Set by DisconnectAsync under the lock; while it is true, SendCommand returns at once
        /// with a Cancel result instead of queuing.
        /// </summary>
        private bool mIsCancel;
        private string mConnectMode = string.Empty;

        /// <summary>
        /// Last status pushed through NotifyStatusCallback, not a live query of the service.
        /// </summary>
        private int mConnectStatus;
        private CancellationTokenSource mCancelToken = new CancellationTokenSource();
        /// <summary>
        /// Set at the start of DisconnectAsync and cleared only by a new scan or connect, so a
        /// second DisconnectAsync before reconnecting returns false.
        /// </summary>
        private bool mIsDisconnecting;

        /// <summary>
        /// Static, so one lock object is shared by every manager instance.
        /// </summary>
        private static object mConnectionManagerLock = new object();
        /// <summary>
        /// Decides when the status queue gets its turn; see the trace in the worker task.
        /// </summary>
        private int mRequestCounterForGetStatus;

        private ConnectServiceCreator mConnectServiceCreator = null;
        private ConnectService mConnectService = null;
        private Task mInverterConnectionManagerTask = null;

        private MemobusControl mMemobusCtrl = null;
        /// <summary>
        /// Latch of the command in flight, so DisconnectAsync and NotifyStatusCallback can wake its
        /// blocked caller; null between commands.
        /// </summary>
        private CountdownEvent mCountDownLatch = null;

        public bool IsCancel()
        {
            return mIsCancel;
        }

        /// <summary>
        /// Returns the cached status from NotifyStatusCallback; it is 0 until the service first
        /// reports a status.
        /// </summary>
        public int GetStatus()
        {
            return mConnectStatus;
        }

        /// <summary>
        /// No connect service is made here; ScanBluetoothLeDevice or ConnectAsync creates one
        /// later.
        /// </summary>
        public InverterConnectionManager(InverterConnectionInfo info, Action<int, object> callback)
        {
            mInverterConnectionInfo = info;
            mParentHandler = callback;

            mResponseQueue = new ResponseQueue();
            mMustParameterCommandQueue = new MemobusCommandQueue();
            mStatusCommandQueue = new MemobusCommandQueue();
        }

        /// <summary>
        /// update Xaml callback   DriveWizard.View.Inverter -> DriveWizardPage
        /// </summary>
        /// <param name="notifyCallback">Notify callback.</param>
        public void UpdateNotifyCallback(Action<int, object> notifyCallback)
        {
            mParentHandler = null;
            mParentHandler = notifyCallback;
        }

        /// <summary>
        /// Scans the bluetooth device.
        /// </summary>
        /// <returns><c>true</c>, if inverter list was scanned, <c>false</c> otherwise.</returns>
        public bool ScanBluetoothLeDevice(Action scanStartedCallback, Action<IDevice> detectionCallback, Action scanEndCallback)
        {
            LogUtil.d(logTag, "ScanBluetoothLeDevice start");
            // If Check fails, no service is created and false is returned.
            bool result = mInverterConnectionInfo.Check();

            if (result)
            {
                lock (mConnectionManagerLock)
                {
                    mIsCancel = false;
                }

                mIsDisconnecting = false;

                mConnectMode = "BluetoothLE";

                // A scan always builds a new Bluetooth LE service and replaces any existing one;
                // ConnectAsync then reuses it, so the device chosen through SetBluetoothDevice is
                // kept.
                mConnectServiceCreator = new BluetoothLeConnectServiceFactory();
                mConnectService = mConnectServiceCreator.Create();
                mConnectService.Init();

                mConnectService.SetConnectCallback(ReceiveDataCallback, NotifyMsgCallback, NotifyStatusCallback);

                ((BluetoothLeService)mConnectService).SetBluetoothScanCallback(scanStartedCallback, detectionCallback, scanEndCallback);
                ((BluetoothLeService)mConnectService).StartScanDevice();
            }

            LogUtil.d(logTag, "ScanBluetoothLeDevice end  result: " + result.ToString());

            return result;
        }

        public void StopScanBluetoothLeDevice()
        {
            LogUtil.d(logTag, "StopScanBluetoothLeDevice start");

            // Does nothing when no service exists or the current service is not Bluetooth LE.
            if (mConnectService is BluetoothLeService bluetoothService)
            {
                bluetoothService.StopScanDevice();
            }

            LogUtil.d(logTag, "StopScanBluetoothLeDevice end");
        }

        /// <summary>
        /// Requires that ScanBluetoothLeDevice or a Bluetooth LE connect has already created a
        /// BluetoothLeService. If the field is null, the call throws NullReferenceException; if it
        /// holds another service type, the cast throws InvalidCastException.
        /// </summary>
        public void SetBluetoothDevice(IDevice device)
        {
            ((BluetoothLeService)mConnectService).SetBluetoothDevice(device);
        }

        /// <summary>
        /// Connect.
        /// </summary>
        /// <returns><c>true</c>, if was connected, <c>false</c> otherwise.</returns>
        public async Task<bool> ConnectAsync(ConnectionDeviceType connectionDeviceType = ConnectionDeviceType.Inverter)
        {
            LogUtil.d(logTag, "Connect start ConnectType:" + mInverterConnectionInfo.ConnectType.ToString());
            bool result = false;

            // When Check fails no service is created and the method returns false, since result
            // starts as false.
            if (mInverterConnectionInfo.Check())
            {
                lock (mConnectionManagerLock)
                {
                    mIsCancel = false;
                }

                mIsDisconnecting = false;

                switch (mInverterConnectionInfo.ConnectType)
                {
                    case InverterConnectType.Usb:
                        mConnectMode = "USB";
                        // The stub path always builds a fresh service and calls Init after the
                        // callbacks are set.
                        if (DebugUtil.IsStubMode())
                        {
                            mConnectServiceCreator = new StubDeviceConnectServiceFactory();
                            mConnectService = mConnectServiceCreator.Create();
                            mConnectService.SetConnectDeviceType(connectionDeviceType);
                            mConnectService.SetConnectCallback(ReceiveDataCallback, NotifyMsgCallback, NotifyStatusCallback);

                            mConnectService.Init();
                            result = await mConnectService.ConnectSync();
                        }
                        else
                        {
                            // An existing service is reused, and Init is called again on every
                            // connect attempt.
                            if (mConnectService == null)
                            {
                                mConnectServiceCreator = new USBConnectServiceFactory();
                                mConnectService = mConnectServiceCreator.Create();
                                mConnectService.SetConnectDeviceType(connectionDeviceType);
                                mConnectService.SetConnectCallback(ReceiveDataCallback, NotifyMsgCallback, NotifyStatusCallback);
                            }

                            mConnectService.Init();
                            result = await ((UsbService)mConnectService).ConnectSync();
                        }
                        break;

                    case InverterConnectType.BluetoothLE:
                        // Reusing the service here keeps a service built by ScanBluetoothLeDevice,
                        // so ConnectDesignatedBluetoothDeviceAsync works with the device chosen
                        // from that scan.
                        if (mConnectService == null)
                        {
                            mConnectMode = "BluetoothLE";

                            mConnectServiceCreator = new BluetoothLeConnectServiceFactory();
                            mConnectService = mConnectServiceCreator.Create();
                            mConnectService.SetConnectCallback(ReceiveDataCallback, NotifyMsgCallback, NotifyStatusCallback);
                        }

                        mConnectService.Init();
                        result = await ((BluetoothLeService)mConnectService).ConnectDesignatedBluetoothDeviceAsync();
                        break;

                    case InverterConnectType.WiFi:
                        if (mConnectService == null)
                        {
                            mConnectMode = "Wi-Fi";

                            mConnectServiceCreator = new NetworkConnectServiceFactory();
                            mConnectService = mConnectServiceCreator.Create();
                            mConnectService.SetConnectCallback(ReceiveDataCallback, NotifyMsgCallback, NotifyStatusCallback);
                        }

                        mConnectService.Init();
                        result = await ((NetworkService)mConnectService).ConnectWifiAsync();

                        break;

                    default:
                        result = false;
                        break;
                }

                // The worker task starts only after a successful connect; on failure the service
                // stays in the field for the next attempt.
                if (result)
                {
                    StartQueueObserver();
                }
            }

            LogUtil.d(logTag, "Connect end result:" + result.ToString());

            return result;
        }

        public void CancelConnectBluetoothLE()
        {
            LogUtil.d(logTag, "CancelConnectBluetoothLE start status[3]:" + GetStatus().ToString());

            // The cancel goes out only while the cached status is 3 on a Bluetooth LE link;
            // otherwise the method just logs.
            if (GetConnectType() == InverterConnectType.BluetoothLE && GetStatus() == 3)
            {
                ((BluetoothLeService)mConnectService).CancelConnectBluetoothDevice();
            }

            LogUtil.d(logTag, "CancelConnectBluetoothLE end");
        }

        /// <summary>
        /// Disconnect.
        /// </summary>
        /// <returns><c>true</c>, if was disconnect, <c>false</c> otherwise.</returns>
        public async Task<bool> DisconnectAsync()
        {
            LogUtil.d(logTag, "DisconnectAsync start");
            // Re-entry guard: a disconnect that is already running, or has already finished, makes
            // later calls return false.
            if (mIsDisconnecting)
            {
                return false;
            }
            mIsDisconnecting = true;

            // The flag and the MemobusControl cancel come before the lock. ProcessCommand checks
            // mIsDisconnecting between send and receive, so a command running under the lock can
            // end sooner and release it.
            mMemobusCtrl?.Cancel();

            mResponseQueue.Clear();

            lock (mConnectionManagerLock)
            {
                LogUtil.d(logTag, "DisconnectAsync mConnectionManagerLock");

                // Cancelling the token makes the worker task throw at its next pass check and
                // leave its loop.
                mCancelToken.Cancel();
                mIsCancel = true;
                LogUtil.d(logTag, "DisconnectAsync mIsCancel = true");

                // Wakes the caller of the command that is in flight.
                if (mCountDownLatch != null)
                {
                    if (0 < mCountDownLatch.CurrentCount)
                    {
                        mCountDownLatch.Signal();
                    }
                }

                // Drains the blocking queue and signals each waiting caller, so no SendCommand
                // thread stays blocked. The loop stops at the queue's end, at a null item, or at
                // the first item whose latch is already at zero.
                while (true)
                {
                    if (mMustParameterCommandQueue.Count == 0)
                    {
                        break;
                    }
                    MemobusCommandInfo info = mMustParameterCommandQueue.Poll(false);
                    if (info == null)
                    {
                        break;
                    }
                    if (0 >= info.mCountDownLatch.CurrentCount)
                    {
                        break;
                    }
                    info.mCountDownLatch.Signal();
                    LogUtil.d(logTag, "DisconnectAsync mCountDownLatch.Signal()");
                }
            }

            // The task reference is cleared before the service stops. NotifyStatusCallback's check
            // on mInverterConnectionManagerTask then fails, so the status change caused by
            // StopAsync raises no unexpected-disconnect event.
            this.StopQueueObserver();

            if (mConnectService != null)
            {
                LogUtil.d(logTag, "DisconnectAsync -> StopAsync");
                await mConnectService.StopAsync();

                mConnectService = null;
            }


            // This event reaches the handler about one second later, through the delay in
            // SendMessageResult.
            SendMessageResult(5003, 36864);
            // Removes this manager from the application-wide reference once the teardown is done.
            ApplicationInformation.GetInstance().SetInverterConnectionManager(null);

            LogUtil.d(logTag, "DisconnectAsync end");
            return true;
        }

        /// <summary>
        /// Send Message to parent handler
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="param">Parameter.</param>
        public async void SendMessageResult(int eventId, object param)
        {
            if (mParentHandler == null)
            {
                return;
            }

            // async void, so the caller is not held up; only event 5003 waits
            // INVERTER_DISCONECTDIALOG_DISPLAYTIME milliseconds before the handler runs.
            if (eventId == 5003)
            {
                await Task.Delay(INVERTER_DISCONECTDIALOG_DISPLAYTIME); 
                mParentHandler(eventId, param);
            }
            else
            {
                mParentHandler(eventId, param);
            }
        }
        /// <summary>
        /// Start inverter event listen thread
        /// </summary>
        public void StartQueueObserver()
        {
            LogUtil.d(logTag, "StartQueueObserver");

            // Clears any reply bytes left over, so the new task does not read stale data.
            mResponseQueue.Reset();

            // A fresh token source is needed because DisconnectAsync or StopQueueObserver may have
            // cancelled the previous one.
            mCancelToken = new CancellationTokenSource();
            mInverterConnectionManagerTask = Task.Run(InverterConnectionManagerTask, mCancelToken.Token);
        }

        /// <summary>
        /// Stop inverter event listen thread
        /// </summary>
        public virtual void StopQueueObserver()
        {
            // Only requests the stop; the task exits when it next checks the token.
            mCancelToken.Cancel();
            mInverterConnectionManagerTask = null;
        }

        /// <summary>
        /// Inverters the event listen task.
        /// </summary>
        /// <returns>The event listen task.</returns>
        private async Task InverterConnectionManagerTask()
        {
            LogUtil.d(logTag, "InverterConnectionManagerTask start");
            // MemobusControl reads from mResponseQueue, which ReceiveDataCallback fills from the
            // service.
            mMemobusCtrl = new MemobusControl(1, mConnectService, mResponseQueue);
            try
            {
                while (true)
                {
                    mCancelToken.Token.ThrowIfCancellationRequested();

                    // The loop runs only while the service reports status 6 and no disconnect is
                    // under way.
                    if (mConnectService.GetStatus() != 6) { break; }
                    if (mIsDisconnecting) { break; }

                    // The lock is held for the whole send, receive and decode. SendCommand and
                    // DisconnectAsync therefore wait until the current exchange finishes.
                    lock (mConnectionManagerLock)
                    {
                        MemobusCommandInfo commandInfo = null;
                        // The counter rises by 1 on an idle pass and by 2 on a pass that sends a
                        // command. For example, starting at 0 with a command on every pass, it
                        // goes 2, 4, … 100, so the status queue is checked again after 50
                        // commands. Any idle pass makes the counter odd, and the next multiple of
                        // 100 is then reached only after another idle pass.
                        if (mRequestCounterForGetStatus % 100 == 0)
                        {
                            commandInfo = mStatusCommandQueue.Poll(true);
                        }
                        if (commandInfo == null)
                        {
                            commandInfo = mMustParameterCommandQueue.Poll(false);
                        }

                        // Wraps back to 0 at Int32.MaxValue instead of overflowing.
                        if (mRequestCounterForGetStatus < Int32.MaxValue)
                        {
                            mRequestCounterForGetStatus++;
                        }
                        else
                        {
                            mRequestCounterForGetStatus = 0;
                        }

                        if (commandInfo != null)
                        {
                            if (mRequestCounterForGetStatus < Int32.MaxValue)
                            {
                                mRequestCounterForGetStatus++;
                            }
                            else
                            {
                                mRequestCounterForGetStatus = 0;
                            }

                            if (commandInfo != null)
                            {
                                NewMemobusCommand request = commandInfo.GetCommand();

                                // Exposed so that a status change or a disconnect can release this
                                // command's caller while the exchange is running.
                                mCountDownLatch = commandInfo.mCountDownLatch;

                                byte[] buff = null;
                                buff = ProcessCommand(buff, request);

                                // After all retries fail without a disconnect, the service is set
                                // to status 2. CheckReceivedData still runs, so the blocked caller
                                // is released.
                                if (!mIsDisconnecting && buff == null)
                                {
                                    LogUtil.e(logTag, "InverterConnectionManagerTask() ReTry Failed StateListen");
                                    mConnectService.SetStatus(2);
                                }
                                try
                                {
                                    CheckReceivedData(buff, commandInfo, request);
                                }
                                catch (Exception e)
                                {
                                    LogUtil.e(logTag, "InverterConnectionManagerTask decode:" + e.ToString());
                                    // A reply that cannot be handled fails the command, so its
                                    // caller is released.
                                    commandInfo.SetReceiveResult(Component.Memobus.Constants.Result.Failure);
                                    SendMessage(commandInfo);
                                }

                                mCountDownLatch = null;
                            }
                        }
                    }

                    // The one-millisecond delay falls outside the lock, which gives SendCommand
                    // and DisconnectAsync a chance to take it between passes.
                    await Task.Delay(1); //self-calibrate slave answer time
                }
            }
            catch (OperationCanceledException)
            {
                LogUtil.d(logTag, "OperationCanceledException");
            }
            finally
            {
                LogUtil.d(logTag, "InverterConnectionManagerTask end");
            }
        }

        /// <summary>
        /// Makes up to MaxCommandResend attempts. A null reply or a failed CRC moves straight to
        /// the next attempt. A valid frame that reports failure waits 100 ms and retries; on the
        /// third attempt it is returned as it is. For example, failure, failure, failure returns
        /// the third buffer, and three bad CRCs return null.
        /// </summary>
        private byte[] ProcessCommand(byte[] readBuff, NewMemobusCommand command)
        {
            for (int retryCnt = 0; retryCnt < MaxCommandResend; ++retryCnt)
            {
                if (mIsDisconnecting)
                {
                    return null;
                }
                try
                {
                    // Send errors are ignored and the method still tries to receive, so a failed
                    // send uses up one attempt.
                    mMemobusCtrl.Send(mInverterConnectionInfo.ConnectType, command);
                }
                catch (Exception) { }
                if (mIsDisconnecting)
                {
                    return null;
                }
                readBuff = mMemobusCtrl.Receive();
                if (mIsDisconnecting)
                {
                    return null;
                }
                if (readBuff != null && mMemobusCtrl.IsCRC(readBuff))
                {
                    if (MemobusControl.MessageCheckResultEnum.FAILURE == mMemobusCtrl.IsSuccess(readBuff))
                    {
                        if (retryCnt + 1 < MaxCommandResend)
                        {
                            // Blocks this worker thread for about 100 ms while it still holds the
                            // manager lock.
                            CountdownEvent cdEvent = new CountdownEvent(1);
                            Task.Run(async () =>
                            {
                                await Task.Delay(100);
                                cdEvent.Signal();
                            });
                            cdEvent.Wait();
                            continue;
                        }
                        LogUtil.e(logTag, "ProcessCommand() Error Resend Max Count");
                    }
                    // A success frame is returned here, and so is a failure frame after the last
                    // attempt.
                    return readBuff;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks the received data.
        /// </summary>
        /// <param name="readBuff">Read buff.</param>
        /// <param name="info">Info.</param>
        /// <param name="command">Command.</param>
        private void CheckReceivedData(byte[] readBuff, MemobusCommandInfo info, NewMemobusCommand command)
        {
            // A non-empty frame always ends in SendMessage: Success only when IsSuccess reports
            // SUCCESS and Decode returns true, Failure in every other case.
            if (readBuff != null && readBuff.Length != 0)
            {
                MemobusControl.MessageCheckResultEnum result = mMemobusCtrl.IsSuccess(readBuff);
                if (result == MemobusControl.MessageCheckResultEnum.SUCCESS)
                {
                    if (command.Decode(mInverterConnectionInfo.ConnectType, readBuff))
                    {
                        info.SetReceiveResult(Component.Memobus.Constants.Result.Success);
                        info.SetCommand(command);

                        SendMessage(info);
                    }
                    else
                    {
                        info.SetCommand(command);
                        info.SetReceiveResult(Component.Memobus.Constants.Result.Failure);

                        SendMessage(info);
                    }
                }
                else if (MemobusControl.MessageCheckResultEnum.ERROR_MESSAGE == result)
                {
                    info.SetReceiveResult(Component.Memobus.Constants.Result.Failure);
                    SendMessage(info);
                }
                else
                {
                    info.SetReceiveResult(Component.Memobus.Constants.Result.Failure);
                    SendMessage(info);
                }
                return;
            }

            // With no reply there is no SendMessage. A sync caller is woken with whatever result
            // the info already held, and an async status command gets no event.
            if (0 < info.mCountDownLatch?.CurrentCount)
            {
                info.mCountDownLatch.Signal();
                LogUtil.d(logTag, "CheckReceivedData mCountDownLatch.Signal()");
            }
        }

        /// <summary>
        /// A sync command whose latch is still counting is answered by waking its caller, who reads
        /// the result from info. An async command, or a sync one whose latch is already at zero,
        /// goes to the parent handler instead.
        /// </summary>
        private void SendMessage(MemobusCommandInfo info)
        {
            if (info.GetSyncCommand())
            {
                if (0 < info.mCountDownLatch?.CurrentCount)
                {
                    info.mCountDownLatch.Signal();
                    return;
                }
            }
            this.SendMessageResult(InverterEvent.InverterManageRequest.UPDATE_MONITORING_DATE_REQUEST_CODE, info);
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <returns>The command.</returns>
        public MemobusCommandInfo SendCommand(MemobusCommandInfo info, int slaveAddress = 1)
        {
            // Blocks the calling thread until the worker task, a status change or DisconnectAsync
            // signals the latch, so it must not run on the worker task itself. The same info
            // object is returned with its result and decoded command filled in.
            LogUtil.d(logTag, "SendCommand start");
            if (info != null)
            {
                info.SetSyncCommand(true);

                lock (mConnectionManagerLock)
                {
                    // After a disconnect, this returns at once with a Cancel result and queues
                    // nothing.
                    if (mIsCancel)
                    {
                        LogUtil.d(logTag, "SendCommand cancel");
                        info.SetReceiveResult(Component.Memobus.Constants.Result.Cancel);
                        return info;
                    }
                    // The latch is created under the lock, so DisconnectAsync's drain always sees
                    // it on queued items.
                    info.mCountDownLatch = new CountdownEvent(1);
                    mMustParameterCommandQueue.Put(info);
                }
                try
                {
                    // The wait happens outside the lock; holding it would stop the worker task
                    // from ever taking the command.
                    info.mCountDownLatch.Wait();
                }
                catch (Exception e)
                {
                    LogUtil.d(logTag, "SendCommand Exception:" + e.Message);
                    info.SetReceiveResult(Component.Memobus.Constants.Result.Cancel);
                }
            }
            LogUtil.d(logTag, "SendCommand end");
            return info;
        }
        /// <summary>
        /// Delegates to SendCommand, so it blocks in the same way.
        /// </summary>
        public MemobusCommandInfo SendFlashCommand(MemobusCommandInfo info)
        {
            return SendCommand(info, Component.Memobus.Constants.FlashSlaveAddress);
        }

        /// <summary>
        /// Adds the status command.
        /// </summary>
        /// <param name="info">Info.</param>
        public void AddStatusCommand(MemobusCommandInfo info)
        {
            LogUtil.d(logTag, "AddStatusCommand start");
            // Runs without the manager lock and without setting the sync flag, so results for
            // these commands normally reach the parent handler through SendMessage.
            mStatusCommandQueue.Put(info);
            LogUtil.d(logTag, "AddStatusCommand end");
        }

        /// <summary>
        /// Deletes the status command.
        /// </summary>
        public void DeleteStatusCommand()
        {
            LogUtil.d(logTag, "DeleteStatusCommand start");
            // Empties the status queue; commands added later are polled again.
            mStatusCommandQueue.Clear();
            LogUtil.d(logTag, "DeleteStatusCommand end");
        }
        /// <summary>
        /// Receives the data callback.
        /// </summary>
        /// <param name="receiveData">Receive data.</param>
        private void ReceiveDataCallback(byte[] receiveData)
        {
            string log = BitConverter.ToString(receiveData).Replace("-", " ");

            // Pushes each raw chunk from the service into mResponseQueue, where
            // MemobusControl.Receive reads it.
            mResponseQueue.Put(receiveData);
        }

        private void NotifyMsgCallback(string logText)
        {
            LogUtil.d(logTag, logText);
        }

        /// <summary>
        /// Turns service statuses into events. Status 4 sends a connect Success, and 5, 7, 8 or 9
        /// send a connect Failure. Leaving 6 while the worker task is set replaces either with a
        /// disconnect Failure. For example, 6 to 5 sends the disconnect event, not the connect one.
        /// </summary>
        private void NotifyStatusCallback(int status)
        {
            LogUtil.d(logTag, "NotifyStatus start  status:" + mConnectStatus.ToString() + " -> " + status.ToString());

            int? eventId = null;
            int? eventParam = null;
            switch (status)
            {
                case 4:
                    eventId = InverterEvent.ConnectDeviceRequest.CONNECT_DEVICE_RESULT_REQUEST_CODE;
                    eventParam = Component.Memobus.Constants.Result.Success;
                    break;
                case 5:
                case 7:
                case 8:
                case 9:
                    eventId = InverterEvent.ConnectDeviceRequest.CONNECT_DEVICE_RESULT_REQUEST_CODE;
                    eventParam = Component.Memobus.Constants.Result.Failure;
                    break;
            }
            if (mConnectStatus == 6 && status != 6 && mInverterConnectionManagerTask != null)
            {
                eventId = InverterEvent.DisconnectDeviceRequest.DISCONNECT_DEVICE_RESULT_REQUEST_CODE;
                eventParam = Component.Memobus.Constants.Result.Failure;
            }

            // The cached status is updated before the event is sent, so a handler that calls
            // GetStatus sees the new value.
            mConnectStatus = status;
            if (eventId != null && eventParam != null)
            {
                LogUtil.d(logTag, "NotifyStatus SendMessageResult EventId:" + eventId.ToString() + " result:0x" + eventParam?.ToString("x4"));

                // Any event also releases the caller of the in-flight command, so a status change
                // cannot leave SendCommand blocked.
                if (mCountDownLatch != null)
                {
                    if (0 < mCountDownLatch.CurrentCount)
                    {
                        mCountDownLatch.Signal();
                    }
                }

                SendMessageResult((int)eventId, eventParam);
            }
            LogUtil.d(logTag, "NotifyStatus end");
        }

        /// <summary>
        /// Gets the type of the connect device.
        /// </summary>
        /// <returns>The connect device type.</returns>
        public ConnectionDeviceType GetConnectDeviceType()
        {
            return mInverterConnectionInfo.ConnectDeviceType;
        }

        /// <summary>
        /// Gets the type of the connect.
        /// </summary>
        /// <returns>The connect type.</returns>
        public InverterConnectType GetConnectType()
        {
            return mInverterConnectionInfo.ConnectType;
        }
    }
}
