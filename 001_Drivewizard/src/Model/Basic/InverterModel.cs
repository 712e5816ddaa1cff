/*
 * Model layer between the screens and the inverter connection shared through the
 * ApplicationInformation singleton. Each public method looks up the registered
 * InverterConnectionManager, creates and registers one where the method needs it, and routes
 * BluetoothLE scanning, connecting, disconnecting and Memobus register commands through it.
 * Register work runs inside Task.Run with a fixed order of steps: create a cancel token, call the
 * blocking SendCommand, check for cancellation, then discard the token. That work returns a
 * Memobus result code such as Success, Cancel or Failure. Results go into the InverterInformation
 * singleton. ReadInverterInfoAsync, LedOnAsync, ReadBluetoothIdAsync and CreateOperationInfoAsync
 * all depend on the fixed-ID table that GetFixedIdListAsync stores there.
 */
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Application;
using static DriveWizard.Application.InverterEnum;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices.BluetoothLE;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Utils.DebugUtil;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// Callback handed to any manager this model creates later in InitializeInverterConnection
        /// or StartScanBluetoothLeDevice. Only the three-argument constructor sets it, so after the
        /// parameterless constructor it stays null.
        /// </summary>
        private Action<int, object> mNotifyCallback;

        public ConnectionDeviceType ConnectionDevice { get; set; }

        public InverterConnectType ConnectType { get; set; } = InverterConnectType.Default;

        /// <summary>
        /// Only sets the defaults. Unlike the other constructor, it neither resets the cancel
        /// tokens nor looks at the shared connection manager.
        /// </summary>
        public InverterModel()
        {
            ConnectionDevice = ConnectionDeviceType.Inverter;
            ConnectType = InverterConnectType.Default;
        }

        /// <summary>
        /// Reuses the shared manager when its connect type matches this model's, and only swaps in
        /// the new callback. Otherwise it drops the old manager and registers a fresh one built
        /// with an empty string and false. For example, a BluetoothLE model replaces a Default
        /// manager, while a second model of the same type keeps the live connection.
        /// </summary>
        public InverterModel(ConnectionDeviceType connectDevice, InverterConnectType connectType, Action<int, object> notifyCallback)
        {
            ConnectionDevice = connectDevice;
            ConnectType = connectType;
            
            //前にモデルでキャンセルしてるのをクリアしておく
            monitorDataRepeatCancelToken = null;
            parameterDataRepeatCancelToken = null;
            verifyDataRepeatCancelToken = null;
            mNotifyCallback = notifyCallback;

            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager == null || ConnectType != connectionManager.GetConnectType())
            {
                // Unregisters the old manager before building the replacement, so while the new
                // one is constructed the singleton holds null rather than a manager of the other
                // connect type.
                ApplicationInformation.GetInstance().SetInverterConnectionManager(null);
                InverterConnectionInfo connectionInfo = new InverterConnectionInfo(ConnectionDevice, ConnectType, string.Empty, false);
                connectionManager = new InverterConnectionManager(connectionInfo, notifyCallback);
                ApplicationInformation.GetInstance().SetInverterConnectionManager(connectionManager);
            }
            else
            {
                // Same connect type, so the existing link is kept and only its notifications are
                // redirected to this caller.
                connectionManager.UpdateNotifyCallback(notifyCallback);
            }
        }

        /// <summary>
        /// コールバックメソッドの更新
        /// </summary>
        public void UpdateNotifyCallback(Action<int, object> notifyCallback)
        {
            // Does nothing when no manager is registered. mNotifyCallback itself is not changed,
            // so a manager this model creates later still gets the constructor's callback.
            ApplicationInformation.GetInstance().GetInverterConnectionManager()?.UpdateNotifyCallback(notifyCallback);
        }

        /// <summary>
        /// 製品名一覧（機種選択用）
        /// </summary>
        /// <param name="docType">文書種別</param>
        /// <returns>InverterListData</returns>
        public InverterListData GetProductList(int docType)
        {
            // Plain database lookup that needs no inverter connection.
            return DbInverterList.GetProductList(docType);
        }

        /// <summary>
        /// インバータの接続マネージャーの生成し、
        /// 通信モードの切り替え時、切断せずに通信モード
        /// を切り替えるため、この処理生成する
        /// </summary>
        public void InitializeInverterConnection()
        {
            // Creates a manager only when none is registered. An existing manager is kept even if
            // its ConnectType differs from this model's.
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager == null)
            {
                InverterConnectionInfo connectionInfo = new InverterConnectionInfo(ConnectionDevice, ConnectType, string.Empty, false);
                connectionManager = new InverterConnectionManager(connectionInfo, mNotifyCallback);
                ApplicationInformation.GetInstance().SetInverterConnectionManager(connectionManager);
            }
        }

        /// <summary>
        /// BluetoothLE接続設定での機器探索の開始
        /// </summary>
        /// <param name="scanStartedCallback">探索開始コールバックメソッド</param>
        /// <param name="detectionCallback">創機器検出コールバックメソッド</param>
        /// <param name="scanEndCallback">探索終了コールバックメソッド</param>
        /// <returns>true:探索開始／false:デバイスのステートがOnではないので開始できない</returns>
        public bool StartScanBluetoothLeDevice(Action scanStartedCallback, Action<IDevice> detectionCallback, Action scanEndCallback)
        {
            // Same lazy creation as InitializeInverterConnection, so a scan can start before any
            // connect call has been made.
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager == null)
            {
                InverterConnectionInfo connectionInfo = new InverterConnectionInfo(ConnectionDevice, ConnectType, string.Empty, false);
                connectionManager = new InverterConnectionManager(connectionInfo, mNotifyCallback);
                ApplicationInformation.GetInstance().SetInverterConnectionManager(connectionManager);
            }
            // The boolean is passed straight through from the manager; false means the scan did
            // not start.
            return connectionManager.ScanBluetoothLeDevice(scanStartedCallback, detectionCallback, scanEndCallback);
        }

        /// <summary>
        /// BluetoothLE接続設定での機器探索の停止
        /// </summary>
        public void StopScanBluetoothLeDevice()
        {
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            // With no registered manager no scan can be running, so there is nothing to stop.
            if (connectionManager != null)
            {
                connectionManager.StopScanBluetoothLeDevice();
            }
        }

        /// <summary>
        /// インバータとの接続
        /// </summary>
        /// <param name="device">接続するBluetoothLEデバイス</param>
        /// <returns>true:成功 / false:失敗</returns>
        public async Task<bool> ConnectInverterAsync(IDevice device)
        {
            LogUtil.d(logTag, "ConnectInverterAsync start");
            // Clears the fixed-ID table before connecting, so register mappings from an earlier
            // inverter do not carry over. GetFixedIdListAsync has to fill it again once connected.
            Drivewizard.Application.InverterInformation.GetInstance().SetFixedIdInfo((FixedIdInfoData)null);
            // Records the link type in the shared status before the attempt, whether or not the
            // connection then succeeds.
            Drivewizard.Application.InverterInformation.GetInstance().GetInverterStatusData().SetInverterConnectionType(ConnectType);
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager == null)
            {
                InitializeInverterConnection();
                connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            }

            // Only the BluetoothLE type uses the device argument; for the other types it is
            // ignored.
            if (ConnectType == InverterConnectType.BluetoothLE)
            {
                connectionManager.SetBluetoothDevice(device);
            }
            // Passes ConnectionDevice, not ConnectType; the result is logged and returned
            // unchanged.
            bool isConnect = await connectionManager.ConnectAsync(ConnectionDevice);
            LogUtil.d(logTag, "ConnectInverterAsync end  resulr:" + isConnect.ToString());
            return isConnect;
        }

        /// <summary>
        /// Only asks the manager to cancel a BluetoothLE connection attempt; with no manager it
        /// just writes its two log lines.
        /// </summary>
        public void CancelConnectInverter()
        {
            LogUtil.d(logTag, "CancelConnectInverter start");
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager != null)
            {
                connectionManager.CancelConnectBluetoothLE();
            }
            LogUtil.d(logTag, "CancelConnectInverter end");
        }

        /// <summary>
        /// インバータとの切断
        /// </summary>
        /// <returns>true:成功 / false:失敗</returns>
        public Task<bool> DisconnectInverterAsync(bool isCompulsory = false)
        {
            // Runs the disconnect on a thread-pool task, so the caller's thread is not held during
            // the one-second wait in DisconnectInverterTask.
            return Task.Run(async () => {
                return await DisconnectInverterTask(isCompulsory);
            });
        }

        /// <summary>
        /// インバータとの切断タスク
        /// </summary>
        /// <returns>true:成功 / false:失敗</returns>
        private async Task<bool> DisconnectInverterTask(bool isCompulsory)
        {
            bool result = true;
            try
            {
                // Cancels this model's running work through TaskCancel before the link is closed.
                TaskCancel();
                var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
                // Disconnects only when the manager reports status 6, the value
                // IsConnectedInverter treats as connected, or when isCompulsory forces it. The
                // non-short-circuit | still calls GetStatus when isCompulsory is true. With no
                // manager, or with a non-6 status and no compulsion, result stays true.
                if ((connectionManager != null) && ((connectionManager.GetStatus() == 6) | isCompulsory))
                {
                    result = await connectionManager.DisconnectAsync();
                    // A normal disconnect waits one second after DisconnectAsync before reporting;
                    // a compulsory one returns at once.
                    if (!isCompulsory)
                    {
                        await Task.Delay(1000);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from DisconnectAsync, is logged and turned into
                // false instead of faulting the returned task.
                LogUtil.e(logTag, "DisconnectInverterAsync", e);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// インバータとの接続確認
        /// </summary>
        /// <returns>true:接続 / false:未接続</returns>
        public bool IsConnectedInverter()
        {
            bool result = false;
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager != null)
            {
                // Connected means exactly status 6. Any other status, including the 2 checked by
                // IsInverterStateListen, reads as not connected.
                result = (connectionManager.GetStatus() == 6) ? true : false;
            }
            return result;
        }

        /// <summary>
        /// インバータの状態監視の確認
        /// </summary>
        /// <returns>true:実施中 / false:未実施</returns>
        public bool IsInverterStateListen()
        {
            bool result = false;
            var connectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (connectionManager != null)
            {
                // Status 2 differs from the connected status 6, so this method and
                // IsConnectedInverter never both return true for the same status.
                result = (connectionManager.GetStatus() == 2) ? true : false;
            }
            return result;
        }

        /// <summary>
        /// 中断
        /// </summary>
        public void Cancel()
        {
            // Looks the manager up twice. When none is registered the queue observer is not
            // touched.
            if (ApplicationInformation.GetInstance().GetInverterConnectionManager() != null)
            {
                ApplicationInformation.GetInstance().GetInverterConnectionManager().StopQueueObserver();
            }
        }

        /// <summary>
        /// LEDオン/オフ
        /// </summary>
        /// <param name="isOn">true:オン / false:オフ</param>
        /// <returns>結果</returns>
        public async Task<int> LedOnAsync(bool isOn)
        {
            // The value written is 16 for on and 0 for off; the variable named address holds that
            // value, not a register.
            int address = (isOn) ? 16 : 0;
            // The target is the old register number mapped from fixed ID 1400, so the fixed-ID
            // table must already be loaded. isEnter false skips the enter command after the write.
            return await WriteRegAddressAsync(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1400), address, false);
        }

        /// <summary>
        /// 固定IDのリストからReadRegistersに必要なリストを作成
        /// </summary>
        public async Task<int> GetFixedIdListAsync(int[] fixedIdsList, int split = 20)
        {
            // In debug mode, a split size configured in ApplicationInformation overrides the
            // argument unless it is -1.
            if (DebugUtil.IsDebugMode())
            {
                int devSplit = ApplicationInformation.GetInstance().GetFixedIdSplit();
                if (devSplit != -1)
                {
                    split = devSplit;
                }
            }
            FixedIdInfoData taskData = await Task.Run(async () =>
            {
                // Creates the cancel token that IsTaskCancel checks. Both catch blocks fall
                // through to DiscardCancelToken at the end of the lambda, so every path releases
                // it.
                await CreateTaskCancelToken();
                int result = Component.Memobus.Constants.Result.Success;
                MemobusCommandInfo commandinfo;
                MemobusCommandInfo resultCommand;
                FixedIdInfoData fixedIdInfoData = new FixedIdInfoData();
                // Old register number returned for each fixed ID, position for position with
                // fixedIdsList.
                int[] oldAddressList = new int[fixedIdsList.Length];
                try
                {
                    LogUtil.d(logTag, "GetFixedIdListAsync Task.Run()=> fixedIdsList.Length:" + fixedIdsList.Length.ToString());
                    // Sends the IDs in chunks of split, and idx advances only in the inner copy
                    // loop after a successful reply. For example, 45 IDs with split 20 go out as
                    // chunks of 20, 20 and 5.
                    for (int idx = 0; idx < fixedIdsList.Length;)
                    {
                        int n = split;
                        // Shortens the last chunk to what remains: with split 20 and idx 40 of 45
                        // IDs, n becomes 5.
                        if ((idx + split) > fixedIdsList.Length)
                        {
                            n = fixedIdsList.Length - idx;
                        }
                        int[] tmpList = new int[n];
                        Array.Copy(fixedIdsList, idx, tmpList, 0, n);
                        commandinfo = MemobusCommandCreator.CreateFixedIdCommandInfo(tmpList);
                        // SendCommand blocks until the reply, which is why this whole sequence
                        // runs inside Task.Run.
                        resultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandinfo, 1);
                        result = resultCommand.GetReceiveResult();
                        LogUtil.d(logTag, "GetReceiveResult:0x" + result.ToString("x4"));
                        // Checks for cancellation after each round trip; the
                        // OperationCanceledException catch below maps a cancel to Result.Cancel.
                        IsTaskCancel();
                        // The first failing chunk stops the loop, leaving later entries of
                        // oldAddressList at 0. The mapping step below is then skipped because
                        // result is not Success.
                        if (result != Component.Memobus.Constants.Result.Success)
                        {
                            break;
                        }
                        for (int i = 0; i < n; i++)
                        {
                            // Each reply is read as one value per requested ID, in request order.
                            oldAddressList[idx] = resultCommand.GetCommand().GetReadData()[i];
                            idx++;
                        }
                    }

                    LogUtil.d(logTag, "for end1(Success=0x9000):0x" + result.ToString("x4"));
                    //旧IDが取れたら
                    if (result == Component.Memobus.Constants.Result.Success)
                    {
                        // Old register numbers are stored for every ID before any new-register
                        // lookup.
                        for (int idx = 0; idx < fixedIdsList.Length; idx++)
                        {
                            int key = fixedIdsList[idx];
                            fixedIdInfoData.SetFixedIdOldRegNo(key, oldAddressList[idx]);
                        }
                        //新IDの一覧を作成
                        Dictionary<int, int> newRegDict = CreateNewRegsMap(fixedIdsList, oldAddressList);
                        // Only IDs accepted by FixedIdInfoData.IsNewRegister get a new-register
                        // lookup. When there are none the list is null, the second command is
                        // skipped and result stays Success.
                        int[] newRegsList = CreateNewRegsList(newRegDict);
                        if (newRegsList != null)
                        {
                            // Translates all collected old registers in a single command, not
                            // split into chunks like the first stage.
                            commandinfo = MemobusCommandCreator.CreateOldReg2NewRegCommandInfo(newRegsList);
                            resultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandinfo, 1);
                            result = resultCommand.GetReceiveResult();
                            IsTaskCancel();
                            if (result == Component.Memobus.Constants.Result.Success)
                            {
                                int[] newAddressList = resultCommand.GetCommand().GetReadData();
                                for (int idx = 0; idx < newRegsList.Length; idx++)
                                {
                                    // Maps each returned value back to its fixed ID through the
                                    // dictionary. This relies on the reply following the order of
                                    // newRegsList.
                                    int fixedId = newRegDict[newRegsList[idx]];
                                    fixedIdInfoData.SetFixedIdNewRegNo(fixedId, newAddressList[idx]);
                                }
                            }
                        }
                    }
                    if (result != Component.Memobus.Constants.Result.Success)
                    {
                        LogUtil.e(logTag, "GetFixedIdListAsync() Error:" + result);
                    }
                    LogUtil.d(logTag, "for end2");
                }
                catch (OperationCanceledException)
                {
                    result = Component.Memobus.Constants.Result.Cancel;
                    LogUtil.e(logTag, "GetFixedIdListAsync() TaskCancel");
                }
                catch (Exception e)
                {
                    result = Component.Memobus.Constants.Result.Failure;
                    LogUtil.e(logTag, "GetFixedIdListAsync() Exception", e);
                }
                LogUtil.d(logTag, "GetFixedIdListAsync() result:" + result);
                // The result code travels back inside the data object, so the caller can tell
                // Success from Cancel and Failure.
                fixedIdInfoData.SetTaskResult(result);
                DiscardCancelToken();
                return fixedIdInfoData;
            });
            LogUtil.d(logTag, "for end3");
            // Only a fully successful run replaces the shared fixed-ID table. A failed old-to-new
            // translation also counts as failure here, and the table then stays as it was, which
            // after ConnectInverterAsync is null.
            if ((taskData != null) && (taskData.GetTaskResult() == Component.Memobus.Constants.Result.Success))
            {
                Drivewizard.Application.InverterInformation.GetInstance().SetFixedIdInfo(fixedIdsList, taskData);
            }
            LogUtil.d(logTag, "for end4");
            // Returns the Memobus result code, not the data; callers read the mapping from
            // InverterInformation.
            return taskData.GetTaskResult();
        }

        /// <summary>
        /// Keys are old register numbers and values are fixed IDs. If two new-register IDs share
        /// one old register, only the later ID is kept.
        /// </summary>
        private Dictionary<int, int> CreateNewRegsMap(int[] ids, int[] oldRegsList)
        {
            Dictionary<int, int> map = new Dictionary<int, int>();
            for (int i = 0; i < ids.Length; i++)
            {
                int id = ids[i];
                if (FixedIdInfoData.IsNewRegister(id))
                {
                    map[oldRegsList[i]] = id;
                }
            }
            return map;
        }

        /// <summary>
        /// Returns null, not an empty array, for an empty map. Otherwise it returns the keys in the
        /// dictionary's enumeration order, the same order GetFixedIdListAsync uses to match the
        /// reply.
        /// </summary>
        private int[] CreateNewRegsList(Dictionary<int, int> map)
        {
            int[] list = null;
            if (map.Count != 0)
            {
                list = new int[map.Count];
                int idx = 0;
                foreach(KeyValuePair<int, int> item in map)
                {
                    list[idx] = item.Key;
                    idx++;
                }
            }
            return list;
        }

        /// <summary>
        /// インバータ情報を読み取る
        /// </summary>
        /// <returns>結果</returns>
        public async Task<int> ReadInverterInfoAsync()
        {
            LogUtil.d(logTag, "ReadInverterInfoAsync() Start");
            // Stays Failure only when the task returns no data object.
            int ret = Component.Memobus.Constants.Result.Failure;
            InverterInfoData taskData = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                int result;
                int[] tmp;
                MemobusCommandInfo resultCommand;
                InverterInfoData inverterInfoData = new InverterInfoData();
                try
                {
                    FixedIdInfoData fixedIdInfoData = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();
                    // Builds one read of 26 registers: 2 from the register mapped for fixed ID
                    // 1240, 8 from 1340, 8 from 1341, 7 from 1402 and 1 from 1501, each block
                    // consecutive from its start. The decode below walks the reply at offsets 0,
                    // 2, 10, 18 and 25, so a block size must change in both places together.
                    int[] addressList = new int[26];
                    int address = fixedIdInfoData.GetFixedIdOldRegNo(1240);
                    int index = 0;
                    for (int i = 0; i < 2; i++, address++)
                    {
                        addressList[index + i] = address;
                    }
                    index += 2;
                    address = fixedIdInfoData.GetFixedIdOldRegNo(1340);
                    for (int i = 0; i < 8; i++, address++)
                    {
                        addressList[index + i] = address;
                    }
                    index += 8;
                    address = fixedIdInfoData.GetFixedIdOldRegNo(1341);
                    for (int i = 0; i < 8; i++, address++)
                    {
                        addressList[index + i] = address;
                    }
                    index += 8;
                    address = fixedIdInfoData.GetFixedIdOldRegNo(1402);
                    for (int i = 0; i < 7; i++, address++)
                    {
                        addressList[index + i] = address;
                    }
                    index += 7;
                    address = fixedIdInfoData.GetFixedIdOldRegNo(1501);
                    for (int i = 0; i < 1; i++, address++)
                    {
                        addressList[index + i] = address;
                    }

                    MemobusCommandInfo commandinfo = MemobusCommandCreator.CreateRegReadCommandInfo(addressList);
                    LogUtil.d(logTag, "ReadInverterInfoAsync SendCommand start");
                    resultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandinfo, 1);
                    LogUtil.d(logTag, "ReadInverterInfoAsync SendCommand end");
                    result = resultCommand.GetReceiveResult();
                    LogUtil.d(logTag, "ReadInverterInfoAsync GetReceiveResult:" + result.ToString());
                    IsTaskCancel();
                    if (result == Component.Memobus.Constants.Result.Success)
                    {
                        int size;
                        string tmpWord;

                        index = 0;
                        // Reply words come in request order; the first two are the inverter ID.
                        tmp = resultCommand.GetCommand().GetReadData();
                        size = 2;
                        int[] arrayInt = new int[size];
                        Array.Copy(tmp, index, arrayInt, 0, arrayInt.Length);
                        string inverterIdString = string.Empty;
                        try
                        {
                            foreach (int value in arrayInt)
                            {
                                // Turns each ID word into bytes with MemobusUtils.ToBytes, unlike
                                // the serial and name blocks, which use ToBytesLitleEndian. A
                                // decoding exception is only logged, and the text built so far is
                                // kept.
                                byte[] byteArray = MemobusUtils.ToBytes(value);
                                inverterIdString += Encoding.ASCII.GetString(byteArray);
                            }
                        }
                        catch (Exception ex) { LogUtil.e(logTag, "ReadInverterInfoAsync() InverterId Exception:" + ex); }
                        // When GetCheckInverterId returns false, the decoded ID is replaced by the
                        // fixed string below.
                        if (!GetCheckInverterId())
                        {
                            inverterIdString = "0A70";
                        }
                        inverterInfoData.SetInverterId(inverterIdString);

                        bool isStringEnd = false;
                        index += 2;
                        size = 8;
                        arrayInt = new int[size];
                        Array.Copy(tmp, index, arrayInt, 0, arrayInt.Length);
                        tmpWord = string.Empty;
                        // Serial number from the next 8 words. A non-ASCII byte is replaced by
                        // 0x2A, and the first zero byte ends the text in both loops through
                        // isStringEnd.
                        foreach (int value in arrayInt)
                        {
                            foreach (byte b in MemobusUtils.ToBytesLitleEndian(value))
                            {
                                byte[] byteConvert = new byte[] { 0x2A };
                                if (MemobusUtils.IsASCII(b))
                                {
                                    byteConvert[0] = b;
                                }
                                // The zero test comes before appending, so a zero byte is never
                                // added. Bytes A, B, 0, C therefore give "AB".
                                if (b == 0)
                                {
                                    isStringEnd = true;
                                    break;
                                }
                                try
                                {
                                    tmpWord += Encoding.ASCII.GetString(byteConvert);
                                }
                                catch (Exception ex) { LogUtil.e(logTag, "ReadInverterInfoAsync() SerialNo Exception" + ex); }
                            }
                            if (isStringEnd)
                            {
                                break;
                            }
                        }
                        // Removes runs of spaces, ideographic spaces or tabs just before a line
                        // break or the end of the text, so padded fixed-width fields lose their
                        // trailing blanks. The same Regex is reused for the name.
                        Regex rx = new Regex(@"[ 　\t]+(?=\r?\n|$)");
                        tmpWord = rx.Replace(tmpWord, string.Empty);
                        inverterInfoData.SetSerialNo(tmpWord);

                        isStringEnd = false;
                        index += 8;
                        size = 8;
                        arrayInt = new int[size];
                        Array.Copy(tmp, index, arrayInt, 0, arrayInt.Length);
                        tmpWord = string.Empty;
                        foreach (int value in arrayInt)
                        {
                            foreach (byte b in MemobusUtils.ToBytesLitleEndian(value))
                            {
                                byte[] byteConvert = new byte[] { 0x2A };
                                if (MemobusUtils.IsASCII(b))
                                {
                                    byteConvert[0] = b;
                                }
                                if (b == 0)
                                {
                                    isStringEnd = true;
                                    break;
                                }
                                try
                                {
                                    tmpWord += Encoding.ASCII.GetString(byteConvert);
                                }
                                catch (Exception ex) { LogUtil.e(logTag, "ReadInverterInfoAsync() InverterName Exception" + ex); }
                            }
                            if (isStringEnd)
                            {
                                break;
                            }
                        }
                        // The name is cut to 15 characters before trimming, so blanks that end up
                        // at the end of those 15 are still removed.
                        if (tmpWord.Length > 15)
                        {
                            tmpWord = tmpWord.Substring(0, 15);
                        }
                        tmpWord = rx.Replace(tmpWord, string.Empty);
                        inverterInfoData.SetInverterName(tmpWord);

                        index += 8;
                        size = 7;
                        arrayInt = new int[size];
                        Array.Copy(tmp, index, arrayInt, 0, arrayInt.Length);
                        isStringEnd = false;
                        tmpWord = string.Empty;
                        foreach (int value in arrayInt)
                        {
                            // Product format uses the ToBytes byte order like the ID, and gets no
                            // length limit or trimming.
                            foreach (byte b in MemobusUtils.ToBytes(value))
                            {
                                byte[] byteConvert = new byte[] { 0x2A };
                                if (MemobusUtils.IsASCII(b))
                                {
                                    byteConvert[0] = b;
                                }
                                if (b == 0)
                                {
                                    isStringEnd = true;
                                    break;
                                }
                                try
                                {
                                    tmpWord += Encoding.ASCII.GetString(byteConvert);
                                }
                                catch (Exception ex) { LogUtil.e(logTag, "ReadInverterInfoAsync() ProductFormat Exception" + ex); }
                            }
                            if (isStringEnd)
                            {
                                break;
                            }
                        }
                        inverterInfoData.SetProductFormat(tmpWord);
                        index += 7;

                        size = 1;
                        arrayInt = new int[size];
                        Array.Copy(tmp, index, arrayInt, 0, arrayInt.Length);
                        // The software version is the raw last word, stored as an int without text
                        // decoding.
                        inverterInfoData.SetSoftVersion(arrayInt[0]);
                    }
                    // Database lookups run only after a successful read. The SRG key comes from
                    // the inverter ID, the stored password is looked up by serial number and saved
                    // as DbBluetoothId, and both locales come from the SRG key.
                    if (result != Component.Memobus.Constants.Result.Success)
                    {
                        LogUtil.e(logTag, "ReadInverterInfoAsync() Error:" + result);
                    }
                    else
                    {
                        int srgKey = DbUtil.GetInverterSrgKey(inverterInfoData.GetInverterId());
                        inverterInfoData.SetSrgKey(srgKey);
                        string dbPassword = DbInverterConnectionInfo.GetInverterPassword(inverterInfoData.GetSerialNo());
                        inverterInfoData.SetDbBluetoothId(dbPassword);

                        string locale = DbApi.GetSettingLocaleName(srgKey);
                        string defaultLocale = DbApi.GetDefaultLocaleName(srgKey);
                        inverterInfoData.SetLocale(locale);
                        inverterInfoData.SetDefaultLocale(defaultLocale);
                    }
                    LogUtil.d(logTag, "ReadInverterInfoAsync end1:0x" + result.ToString("x4"));
                    // A cancel raised during the database step still turns an otherwise successful
                    // read into Result.Cancel.
                    IsTaskCancel();
                }
                catch (OperationCanceledException)
                {
                    result = Component.Memobus.Constants.Result.Cancel;
                    LogUtil.e(logTag, "ReadInverterInfoAsync() TaskCancel");
                }
                catch (Exception e)
                {
                    result = Component.Memobus.Constants.Result.Failure;
                    LogUtil.e(logTag, "ReadInverterInfoAsync() Exception" + e);
                }
                inverterInfoData.SetTaskResult(result);
                LogUtil.d(logTag, "ReadInverterInfoAsync() End:" + result);
                DiscardCancelToken();
                return inverterInfoData;
            });
            if (taskData != null)
            {
                ret = taskData.GetTaskResult();
                // On success the info is published, the parameter division map is loaded from the
                // database, and the final result is CreateOperationInfoAsync's. A failure there
                // therefore fails this call even though the inverter info is already stored.
                if (ret == Component.Memobus.Constants.Result.Success)
                {
                    Drivewizard.Application.InverterInformation.GetInstance().SetInverterInfo(taskData);
                    ApplicationInformation.GetInstance().SetParameterDivisionValueMap(DbUtil.GetParameterDivisionConstNameMap());
                    ret = await CreateOperationInfoAsync();
                }
            }
            LogUtil.d(logTag, "ReadInverterInfoAsync() End  ret:" + taskData.GetTaskResult());
            return ret;
        }

        /// <summary>
        /// For the parameters mapped from fixed IDs 14 and 15, builds a table from every
        /// SelectOperation value to its display text. Both tables are stored through
        /// SetFreqRunOperationDetailMap, and only when both attribute reads succeed.
        /// </summary>
        public async Task<int> CreateOperationInfoAsync()
        {
            return await Task.Run(async () =>
            {
                Drivewizard.Application.InverterInformation inverterInfo = Drivewizard.Application.InverterInformation.GetInstance();
                FixedIdInfoData fixedIdInfoData = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();
                ParameterLineData lineData = new ParameterLineData();
                Dictionary<string, Dictionary<int, string>> baseDict = new Dictionary<string, Dictionary<int, string>>();
                Dictionary<int, string> innerDict = new Dictionary<int, string>();
                // The parameter number comes from the new-register mapping, so GetFixedIdListAsync
                // must have produced a new register for ID 14.
                string paramNo = fixedIdInfoData.GetFixedIdNewRegNoStr(14);
                NonContiguousAttribute attribute = await GetParameterAttributeAsync(paramNo);
                int ret = attribute.Result;
                string strColon = ResourceUtil.GetString(ResourceDefine.Strings.colon);
                if (ret == Component.Memobus.Constants.Result.Success)
                {
                    // Only the first attribute entry of the result is used.
                    AttributeData attributeData = attribute.GetAttributeDataList()[0];
                    lineData.SetParameterNo(paramNo);
                    lineData.SetParameterAttribute(attributeData, paramNo);
                    foreach(var value in Enum.GetValues(typeof(SelectOperation)))
                    {
                        int key = (int)((SelectOperation)value);
                        string stringValue = MemobusUtils.ConvertDisplayValueByAttribute(attributeData, lineData.GetParameterNo(), key.ToString(), lineData.IsTenHour());
                        // Keeps the text after the first colon string from the resources; with a
                        // colon of ":", "0:Run" gives "Run". With no colon, IndexOf gives -1, and
                        // with a one-character colon Substring then starts at 0 and keeps the
                        // whole string.
                        int tmpIdx = stringValue.IndexOf(strColon);
                        stringValue = stringValue.Substring(tmpIdx + strColon.Length);
                        innerDict.Add(key, stringValue);
                    }
                    baseDict.Add(paramNo, innerDict);

                    innerDict = new Dictionary<int, string>();
                    paramNo = fixedIdInfoData.GetFixedIdNewRegNoStr(15);
                    attribute = await GetParameterAttributeAsync(paramNo);
                    ret = attribute.Result;
                    // If the second read fails, its code is returned and the first table is
                    // dropped, because nothing has been stored yet.
                    if (ret != Component.Memobus.Constants.Result.Success)
                    {
                        return ret;
                    }
                    attributeData = attribute.GetAttributeDataList()[0];
                    lineData = new ParameterLineData();
                    lineData.SetParameterNo(paramNo);
                    lineData.SetParameterAttribute(attributeData, paramNo);
                    foreach (var value in Enum.GetValues(typeof(SelectOperation)))
                    {
                        int key = (int)((SelectOperation)value);
                        string stringValue = MemobusUtils.ConvertDisplayValueByAttribute(attributeData, lineData.GetParameterNo(), key.ToString(), lineData.IsTenHour());
                        int tmpIdx = stringValue.IndexOf(strColon);
                        stringValue = stringValue.Substring(tmpIdx + strColon.Length);
                        innerDict.Add(key, stringValue);
                    }
                    baseDict.Add(paramNo, innerDict);

                    inverterInfo.SetFreqRunOperationDetailMap(baseDict);
                }
                // When the first read fails, its code is returned and nothing is stored.
                return ret;
            });
        }

        /// <summary>
        /// BluetoothIDをリードする
        /// </summary>
        /// <returns>結果</returns>
        public async Task<Event> ReadBluetoothIdAsync()
        {
            LogUtil.d(logTag, "ReadBluetoothIdAsync() Start");
            Event result;
            // The register comes from GetBluetoothId on the fixed-ID table and is read through
            // ReadNewRegAddressAsync as a one-element array.
            string[] address = new string[] { Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetBluetoothId() };
            ReadNewRegAddressData readNewRegAddressData = await ReadNewRegAddressAsync(address);
            int ret = readNewRegAddressData.GetResult();
            switch (ret)
            {
                case Component.Memobus.Constants.Result.Success:
                    // The numeric value is left-padded with zeros to four digits, so 42 becomes
                    // "0042"; values of five or more digits keep their length.
                    string bluetoothId = readNewRegAddressData.GetData()[0].ToString();
                    char pad = '0';
                    bluetoothId = bluetoothId.PadLeft(4, pad);
                    Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().SetInverterBluetoothId(bluetoothId);
                    result = Event.READ_BLIETOOTH_ID;
                    break;
                // Failure maps to the error event; every other code, Cancel included, maps to the
                // cancel event.
                case Component.Memobus.Constants.Result.Failure:
                    result = Event.READ_ERROR_BLIETOOTH_ID;
                    break;
                default:
                    result = Event.READ_CANCEL_BLIETOOTH_ID;
                    break;
            }
            LogUtil.d(logTag, "ReadBluetoothIdAsync() End :" + result);
            return result;
        }

        /// <summary>
        /// インバータへ書き込み
        /// </summary>
        /// <param name="address">書き込むアドレス</param>
        /// <param name="writeValue">書き込む値</param>
        /// <returns>結果</returns>
        public async Task<int> WriteRegAddressAsync(int address, int writeValue, bool isEnter = true)
        {
            LogUtil.d(logTag, "WriteRegAddressAsync start");
            // Wraps the private method in a thread-pool task, because it blocks on SendCommand.
            int result = await Task.Run(async () => {
                return await WriteRegAddress(address, writeValue, isEnter);
            });
            LogUtil.d(logTag, "WriteRegAddressAsync end:" + result);
            return result;
        }

        /// <summary>
        /// インバータへ書き込み
        /// </summary>
        /// <param name="address">書き込むアドレス</param>
        /// <param name="writeValue">書き込む値</param>
        /// <returns>結果</returns>
        private async Task<int> WriteRegAddress(int address, int writeValue, bool isEnter)
        {
            // The token is created before the try and discarded after it, so both the normal and
            // the exception paths release it.
            await CreateTaskCancelToken();
            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "WriteRegAddress start");
                MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateRegWriteCommandInfo(address, writeValue);
                MemobusCommandInfo resultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, 1);
                LogUtil.d(logTag, "WriteRegAddress SendCommand");
                result = resultCommand.GetReceiveResult();
                LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");
                IsTaskCancel();
                if (result != Component.Memobus.Constants.Result.Success)
                {
                    LogUtil.e(logTag, "WriteRegAddressAsync() Error:" + result);
                }
                // The enter command is sent only when isEnter is true and the write succeeded. Its
                // result then replaces the write's, so the call returns Success only if both
                // commands succeed.
                if (isEnter && (result == Component.Memobus.Constants.Result.Success))
                {
                    LogUtil.d(logTag, "WriteRegAddress エンタ指令 start");
                    MemobusCommandInfo enterCommandInfo = MemobusCommandCreator.CreateEnterCommandInfo();
                    MemobusCommandInfo resultEnterCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(enterCommandInfo, 1);
                    LogUtil.d(logTag, "WriteRegAddress SendCommand");
                    result = resultEnterCommand.GetReceiveResult();
                    LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");
                }
                // A cancel detected here returns Cancel even though both commands have already
                // been sent.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "WriteRegAddress TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "WriteRegAddress Exception" + e);
            }
            LogUtil.d(logTag, "WriteRegAddress end:" + result.ToString());
            DiscardCancelToken();
            return result;
        }

        /// <summary>
        /// インバータへ書き込み
        /// </summary>
        /// <param name="address">書き込む整数型配列のアドレス</param>
        /// <param name="writeValue">書き込む整数型配列の値</param>
        /// <returns>結果</returns>
        public async Task<int> WriteRegAddressAsync(int[] address, int[] writeValue, bool isEnter)
        {
            LogUtil.d(logTag, "WriteRegAddressAsync start");
            // Same thread-pool wrapping as the single-value overload, with both arrays passed
            // through unchanged.
            int result = await Task.Run(async () => {
                return await WriteRegAddress(address, writeValue, isEnter);
            });
            LogUtil.d(logTag, "WriteRegAddressAsync end:" + result);
            return result;
        }
    }
}
