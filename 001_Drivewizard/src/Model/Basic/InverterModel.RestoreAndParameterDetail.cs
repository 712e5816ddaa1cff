/*
 * Restores or reverts the inverter's backed-up EEPROM data, checks the result afterwards, and
 * reads single-parameter details over Memobus: writability, max, min and default values, selection
 * lists, show/hide flags and attributes. Each public ...Async method runs its worker inside
 * Task.Run, between CreateTaskCancelToken and DiscardCancelToken, and most workers call
 * IsTaskCancel between device steps. Every device exchange builds a command with
 * MemobusCommandCreator, sends it through the shared connection manager with DEFAULT_DRIVER_ID,
 * then branches on GetReceiveResult. Restore writes go out in chunks of up to 120 values: first
 * the EZ block when one is present, then the main EEPROM block. Restore and verify outcomes are
 * reported as an Event on the ParameterManagerData the caller passed in.
 */
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Model.Parameter;
using DriveWizard.Utils;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Component.IO.InverterControl.InverterConnectionManager;
using AppInfo = DriveWizard.Application.ApplicationInformation;
using InverterInfo = Drivewizard.Application.InverterInformation;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : ModelBase
    {
        // ----- Revert Restore Parameter start -----
        /// <summary>
        /// EEPROM Backup/ Restore Command 
        /// </summary>
        /// <param name="isWriteType">Backup/ Restore Command Type</param>
        public void WriteBackUpData(ParameterManagerData data, bool isWriteType)
        {
            // result holds the latest transport result. count is the running end index of the
            // values covered so far and is passed to the write command builders; it is reset to 0
            // before the EEPROM phase.
            int result = 0;
            int count = 0;
            // The EZ phase runs only when the database EZ field holds non-blank text. This field
            // is checked for reverts too, even though a revert then takes its values from the
            // revert field.
            if (!string.IsNullOrWhiteSpace(data.GetE2pRomDwezDbData()))
            {
                LogUtil.d(logTag, "WriteBackUpData() Write EZ");

                string strE2pRomDwezData = string.Empty;
                // A restore (isWriteType true) Base64-decodes the database text. A revert takes
                // the stored revert text and drops its first character. An empty revert string
                // makes Substring throw ArgumentOutOfRangeException, which RevertRestoreParameter
                // turns into RECEIVED_RESTORE_REVERT_FAILED.
                if (isWriteType)
                {
                    strE2pRomDwezData = Base64Util.Decode(data.GetE2pRomDwezDbData());
                }
                else
                {
                    strE2pRomDwezData = data.GetE2pRomDwezRevertData().Substring(1, data.GetE2pRomDwezRevertData().Length - 1);
                }
                // Splits on commas, so each element is one value to write. The strings are handed
                // to the command builder as they are, with no parsing here.
                string[] e2pRomDwezDatas = strE2pRomDwezData.Split(",".ToCharArray()[0]);
                // Number of 120-value chunks, rounded up. Example: 250 values give 250 / 120 = 2
                // with remainder 10, so there are 3 chunks of 120, 120 and 10. 240 values give 2
                // chunks and remainder 0.
                var sectionE2pRomDwez = e2pRomDwezDatas.Length / 120;
                var remainderE2pRomDwez = e2pRomDwezDatas.Length % 120;
                if (0 < remainderE2pRomDwez)
                {
                    sectionE2pRomDwez++;
                }
                // The EZ start register comes either from a register whose number is stored for
                // fixed id 1434, or from the fixed address 608.
                FixedIdInfoData fixedIdData = InverterInfo.GetInstance().GetFixedId();
                int fixedIdRegNo = 65535;
                if (fixedIdData.IsAlreadyReadFixedId(1434))
                {
                    fixedIdRegNo = fixedIdData.GetFixedIdOldRegNo(1434);
                }
                int regAddress = -1;
                // 65535 is the starting value of fixedIdRegNo, so 608 is used when fixed id 1434
                // has not been read or when it reports 65535.
                if (fixedIdRegNo == 65535)
                {
                    regAddress = 608;
                }
                else
                {
                    try
                    {
                        // Reads the register named by the fixed id. The first word of the reply
                        // becomes the EZ start address, so all EZ writes below depend on this
                        // read.
                        var regReadCommand = MemobusCommandCreator.CreateRegReadCommandInfo(fixedIdRegNo);
                        var regReadInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(regReadCommand, InverterConnectionManager.DEFAULT_DRIVER_ID);
                        result = regReadInfo.GetReceiveResult();
                        LogUtil.d(logTag, "WriteBackUpData() ReadE2PROM EZ ADDRESS:" + result);
                        if (result == Component.Memobus.Constants.Result.Success)
                        {
                            regAddress = regReadInfo.GetCommand().GetReadData()[0];
                        }
                        else
                        {
                            // A failed address read stops the whole method before any EZ or EEPROM
                            // write is sent.
                            data.SetResult(Event.RECEIVED_RESTORE_FAILED);
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        // If the read throws, the restore is aborted the same way as a failed read.
                        LogUtil.e(logTag, "WriteBackUpData", e);
                        data.SetResult(Event.RECEIVED_RESTORE_FAILED);
                        return;
                    }
                }

                // count_RW is the start offset into e2pRomDwezDatas for the current chunk. It and
                // regAddress both move forward by 120 after each full chunk.
                int count_RW = 0;
                for (var i = 0; i < sectionE2pRomDwez; i++)
                {
                    // The last chunk carries the remainder, and the array length is used as its
                    // end index instead of count.
                    if (i == sectionE2pRomDwez - 1)
                    {
                        // When the length divides evenly, the modulo is 0, so the last chunk is
                        // set to a full 120. Example: 240 values give a second chunk of 120, not
                        // 0.
                        if (e2pRomDwezDatas.Length % 120 == 0)
                        {
                            remainderE2pRomDwez = 120;
                        }
                        var command = MemobusCommandCreator.CreateBackUpEzDataWriteCommandInfo(regAddress, remainderE2pRomDwez, e2pRomDwezDatas, count_RW, e2pRomDwezDatas.Length);
                        var recvInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);
                        result = recvInfo.GetReceiveResult();
                        // Each chunk overwrites the Event on data, so after the loop data shows
                        // the outcome of the last chunk sent. A failure returns at once and skips
                        // the EEPROM phase, leaving the failure Event in place.
                        bool succeeded = SetRestoreReesult(recvInfo, result, data, isWriteType);
                        if (!succeeded)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // count is raised before the send, so chunk i is given an end index of (i
                        // + 1) * 120. Example: the first chunk gets 120 and the second gets 240.
                        count += 120;

                        var command = MemobusCommandCreator.CreateBackUpEzDataWriteCommandInfo(regAddress, 120, e2pRomDwezDatas, count_RW, count);
                        var recvInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);
                        result = recvInfo.GetReceiveResult();
                        bool succeeded = SetRestoreReesult(recvInfo, result, data, isWriteType);
                        if (!succeeded)
                        {
                            return;
                        }
                        // The next full chunk targets the registers right after this one. Example:
                        // from 608 the second chunk starts at 728.
                        regAddress += 120;
                        count_RW += 120;
                    }
                    // Blocks the current thread for five seconds after every EZ chunk, the last
                    // one included, before the next chunk or the EEPROM phase starts.
                    // RevertRestoreParameterAsync runs this inside Task.Run, so the wait happens
                    // on a pool thread.
                    Task.Delay(5000).Wait();
                }
            }
            // The EEPROM phase runs both when the EZ phase succeeded and when there was no EZ
            // data. The same decode-or-strip rule chooses the source text.
            string strE2pRomData = "";
            if (isWriteType)
            {
                strE2pRomData = Base64Util.Decode(data.GetE2pRomDbData());
            }
            else
            {
                strE2pRomData = data.GetE2pRomRevertData().Substring(1, data.GetE2pRomRevertData().Length - 1);
            }
            // Same comma split and chunk count as the EZ block. Example: 130 values give chunks of
            // 120 and 10.
            string[] e2pRomDatas = strE2pRomData.Split(",".ToCharArray()[0]);
            var sectionE2pRom = e2pRomDatas.Length / 120;
            var remainderE2pRom = e2pRomDatas.Length % 120;
            if (0 < remainderE2pRom)
            {
                sectionE2pRom++;
            }
            // EEPROM writes start at register 0 and rise by 120 per full chunk. No fixed-id lookup
            // is used here.
            var regStartNo = 0;
            count = 0;
            LogUtil.d(logTag, "WriteBackUpData() Write EEPROM");
            for (var i = 0; i < sectionE2pRom; i++)
            {
                if (i == sectionE2pRom - 1)
                {
                    if (e2pRomDatas.Length % 120 == 0)
                    {
                        remainderE2pRom = 120;
                    }
                    // The last EEPROM chunk passes the full array length as its end index. Its
                    // result is written to data by SetRestoreReesult, and the method then ends, so
                    // that Event is the one the caller sees.
                    var command = MemobusCommandCreator.CreateBackUpDataWriteCommandInfo(regStartNo, remainderE2pRom, e2pRomDatas, e2pRomDatas.Length);
                    var recvInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);
                    result = recvInfo.GetReceiveResult();
                    SetRestoreReesult(recvInfo, result, data, isWriteType);
                }
                else
                {
                    count += 120;

                    // Full chunks pass the running count as end index. Example: the chunk starting
                    // at register 120 gets end index 240.
                    var command = MemobusCommandCreator.CreateBackUpDataWriteCommandInfo(regStartNo, 120, e2pRomDatas, count);
                    var recvInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);
                    result = recvInfo.GetReceiveResult();
                    bool succeeded = SetRestoreReesult(recvInfo, result, data, isWriteType);
                    if (!succeeded)
                    {
                        // A failed chunk stops the remaining EEPROM writes. The failure Event set
                        // just before stays on data.
                        break;
                    }
                    regStartNo += 120;
                }
            }
        }
        /// <summary>
        /// Backup/ Restore Command Result Event Setting
        /// </summary>
        /// <param name="recvInfo">EEPROM Backup/ Restore Command Response Information.</param>
        /// <param name="result">EEPROM Backup/ Restore Command Result.</param>
        /// <param name="isWriteType">Backup/ Restore Command Type.</param>
        private bool SetRestoreReesult(MemobusCommandInfo recvInfo, int result, ParameterManagerData data, bool isWriteType)
        {
            // Success needs both a transport result of Success and a zero in reply word 9. Any other
            // combination reports the restore or revert failure matching isWriteType.
            bool succeeded = false;
            // isWriteType only chooses which Event pair is reported: restore success/failure or
            // revert success/failure. The success test is the same in both branches.
            if (isWriteType)
            {
                if (result == Component.Memobus.Constants.Result.Success && recvInfo.GetCommand().GetReadData()[9] == 0)
                {
                    data.SetResult(Event.RECEIVED_RESTORE_SUCCESS);
                    succeeded = true;
                }
                else
                {
                    data.SetResult(Event.RECEIVED_RESTORE_FAILED);
                    succeeded = false;
                }
            }
            else
            {
                if (result == Component.Memobus.Constants.Result.Success && recvInfo.GetCommand().GetReadData()[9] == 0)
                {
                    data.SetResult(Event.RECEIVED_RESTORE_REVERT_SUCCESS);
                    succeeded = true;
                }
                else
                {
                    data.SetResult(Event.RECEIVED_RESTORE_REVERT_FAILED);
                    succeeded = false;
                }
            }
            // Callers use the return value only to decide whether to continue. The Event has
            // already been stored on data at this point.
            return succeeded;
        }

        /// <summary>
        /// Execute the backup data Restore Revert.
        /// </summary>
        public async Task<ParameterManagerData> RevertRestoreParameterAsync(ParameterManagerData data)
        {
            LogUtil.d(logTag, "RevertRestoreParameterAsync() Start ");
            // Runs the revert on a thread-pool thread, so the blocking SendCommand calls and the
            // five-second waits in WriteBackUpData do not run on the caller's thread.
            ParameterManagerData result = await Task.Run(async () => await RevertRestoreParameter(data));
            LogUtil.d(logTag, "RevertRestoreParameterAsync() End " + result.GetResult());
            return result;
        }

        /// <summary>
        /// Execute the backup data Restore Revert.
        /// </summary>
        private async Task<ParameterManagerData> RevertRestoreParameter(ParameterManagerData data)
        {
            // The token must exist before WriteBackUpData and IsTaskCancel run. It is released
            // again at the end, after either catch block.
            await CreateTaskCancelToken();

            try
            {
                // false selects revert mode: the values come from the revert fields, and the
                // events reported are the REVERT ones.
                WriteBackUpData(data, false);

                // Checked only after all writes have finished. A cancellation seen here replaces
                // the Event WriteBackUpData set, including a success, with
                // RECEIVED_RESTORE_REVERT_FAILED.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                data.SetResult(Event.RECEIVED_RESTORE_REVERT_FAILED);
                LogUtil.e(logTag, "RevertRestoreParameter() TaskCancel");
            }
            catch (Exception e)
            {
                // Any exception, including an ArgumentOutOfRangeException from stripping an empty
                // revert string, is reported as a revert failure.
                data.SetResult(Event.RECEIVED_RESTORE_REVERT_FAILED);
                LogUtil.e(logTag, "RevertRestoreParameter() Exception", e);
            }
            DiscardCancelToken();
            return data;
        }

        // ----- Revert Restore Parameter end -----

        /// <summary>
        /// Exec Restore Verify.
        /// </summary>
        public async Task<ParameterManagerData> AfterRestoreParameterVerifyAsync(ParameterManagerData data)
        {
            // Runs the read-back and comparison on a thread-pool thread and logs the final Event.
            ParameterManagerData result = await Task.Run(async () => await AfterRestoreParameterVerify(data));
            LogUtil.d(logTag, "AfterRestoreParameterVerifyAsync() End " + result.GetResult());
            return result;
        }

        /// <summary>
        /// Exec Restore Verify.
        /// </summary>
        private async Task<ParameterManagerData> AfterRestoreParameterVerify(ParameterManagerData data)
        {
            await CreateTaskCancelToken();

            try
            {
                // Reads the drive's EEPROM contents back into data first. The verify fails before
                // any comparison if that read fails.
                if (!ReadE2PromBackUpData(data))
                {
                    data.SetResult(Event.RECEIVED_RESTORE_VERIFY_FAILED);
                    // The early returns release the token themselves, because they skip the
                    // DiscardCancelToken call at the end.
                    DiscardCancelToken();
                    return data;
                }
                // The EZ block is read back only when the database holds EZ data, which matches
                // when WriteBackUpData wrote one.
                if (!string.IsNullOrWhiteSpace(data.GetE2pRomDwezDbData()))
                {
                    if (!ReadDwezBackUpData(data))
                    {
                        data.SetResult(Event.RECEIVED_RESTORE_VERIFY_FAILED);
                        DiscardCancelToken();
                        return data;
                    }
                }

                // Compares what was read back with the database copies and sets MATCH or MISMATCH
                // on data.
                RestoreVerify(data);

                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                data.SetResult(Event.RECEIVED_RESTORE_VERIFY_FAILED);
                LogUtil.e(logTag, "AfterRestoreParameterVerify() TaskCancel");
            }
            catch (Exception e)
            {
                // Any exception in the read-back or comparison turns into
                // RECEIVED_RESTORE_VERIFY_FAILED, replacing any Event already set.
                data.SetResult(Event.RECEIVED_RESTORE_VERIFY_FAILED);
                LogUtil.e(logTag, "AfterRestoreParameterVerify() Exception", e);
            }
            DiscardCancelToken();
            return data;
        }

        /// <summary>
        /// Verify Restore's Data and Drive Unit's Data.
        /// </summary>
        private void RestoreVerify(ParameterManagerData data)
        {
            // The read-back buffer text drops its first character before the comparison, the same
            // way revert text is stripped in WriteBackUpData.
            string str = data.GetE2pRomDataBuffer().ToString();
            string e2p_read = str.Substring(1, str.Length - 1);
            // The expected text is the Base64-decoded database copy, so the comparison is between
            // the decoded text and the read-back text.
            string e2p_data = Base64Util.Decode(data.GetE2pRomDbData());
            int software_no = 95;
            string strDwezDbData = data.GetE2pRomDwezDbData();
            // The EZ block is compared first. A mismatch there returns MISMATCH without comparing
            // the EEPROM text.
            if (!string.IsNullOrWhiteSpace(strDwezDbData))
            {
                string ez_data = Base64Util.Decode(strDwezDbData);
                string strBuf = data.GetE2pRomDwezDataBuffer().ToString();
                string ez_buf = strBuf.Substring(1, strBuf.Length - 1);
                // This is an exact, case-sensitive string comparison of the whole comma-separated
                // text. Any difference in a value, the separators or the length counts as a
                // mismatch.
                if (!ez_buf.Equals(ez_data))
                {
                    data.SetResult(Event.RECEIVED_RESTORE_VERIFY_MISMATCH);
                    return;
                }
            }
            if (software_no == 95)
            {
                // MATCH is set only when the EEPROM text also equals the decoded database copy,
                // and the EZ check, when it ran, already passed.
                if (!e2p_read.Equals(e2p_data))
                {
                    data.SetResult(Event.RECEIVED_RESTORE_VERIFY_MISMATCH);
                    return;
                }
                data.SetResult(Event.RECEIVED_RESTORE_VERIFY_MATCH);
            }
        }

        /// <summary>
        /// Execute the target parameter setting value reading. 
        /// </summary>
        public async Task<TargetParameterSettingValueData> ReadTargetParameterSettingValueDetailAsync(string parameterNo)
        {
            LogUtil.d(logTag, "ReadTargetParameterSettingValueDetailAsync() Start");
            // Token setup, the read and token release all happen inside the pool task. The result
            // code is logged after it finishes.
            TargetParameterSettingValueData result = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                TargetParameterSettingValueData value = ReadTargetParameterSettingValueDetail(parameterNo);
                DiscardCancelToken();
                return value;
            });
            LogUtil.d(logTag, "ReadTargetParameterSettingValueDetailAsync() End " + result.GetResult());
            return result;
        }

        /// <summary>
        /// Execute the target parameter setting value reading. 
        /// </summary>
        private TargetParameterSettingValueData ReadTargetParameterSettingValueDetail(string parameterNo)
        {
            // result starts as Failure, so it is the reported code if an unexpected path leaves it
            // unchanged.
            TargetParameterSettingValueData data = new TargetParameterSettingValueData();
            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                var isWritableData = ReadIsWritable(parameterNo);
                result = isWritableData.GetResult();
                // The writable flag is stored whatever the read result was. On Failure or Cancel
                // it comes from a WritableData that was never filled.
                data.SetWritable(isWritableData.IsWritable());

                LogUtil.d(logTag, "ReadTargetParameterSettingValueDetail() ReadIsWritable   result:" + result);

                IsTaskCancel();

                // Reads run in a chain: writable, then max, min and default. Each step runs only
                // if the one before returned Success, and the value fields of steps that did not run
                // are left unset. The last result reached is the one reported.
                if (result == Component.Memobus.Constants.Result.Success)
                {
                    var maxValueData = ReadMaxValue(parameterNo);
                    result = maxValueData.GetResult();

                    LogUtil.d(logTag, "ReadTargetParameterSettingValueDetail() ReadMaxValue   result:" + result);

                    // The max value is stored even when its read failed, so on non-Success it
                    // holds the unfilled ValueData value. Callers should check the result first.
                    data.SetMaxValue(maxValueData.GetValue());

                    IsTaskCancel();

                    if (result == Component.Memobus.Constants.Result.Success)
                    {
                        var minValueData = ReadMinValue(parameterNo);
                        result = minValueData.GetResult();
                        LogUtil.d(logTag, "ReadTargetParameterSettingValueDetail() ReadMinValue   result:" + result);
                        data.SetMinValue(minValueData.GetValue());

                        IsTaskCancel();

                        if (result == Component.Memobus.Constants.Result.Success)
                        {
                            var defaultValueData = ReadDefaultValue(parameterNo);
                            result = defaultValueData.GetResult();
                            LogUtil.d(logTag, "ReadTargetParameterSettingValueDetail() ReadDefaultValue   result:" + result);
                            // Only reached when writable, max and min all succeeded, so a Success
                            // result here means all four fields were filled.
                            data.SetDefaultValue(defaultValueData.GetValue());
                        }
                    }
                }

                // A final cancellation check. A cancel seen here changes an otherwise complete
                // read into Cancel.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as the Memobus Cancel code rather than an Event. Fields
                // already set on data are kept.
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.d(logTag, "ReadTargetParameterSettingValueDetail() TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadTargetParameterSettingValueDetail() Exception" + e);
            }
            // The result is set once, after the try. It is the last step result reached, or Cancel
            // or Failure from the handlers.
            data.SetResult(result);
            return data;
        }

        /// <summary>
        /// Execute the target parameter List and Selectable value reading. 
        /// </summary>
        public async Task<TargetParameterSettingValueData> ReadTargetParameterListSelectableValueAsync(string parameterNo)
        {
            LogUtil.d(logTag, "ReadTargetParameterListSelectableValueAsync() Start");
            TargetParameterSettingValueData result = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                TargetParameterSettingValueData value = ReadTargetParameterListSelectableValue(parameterNo);
                DiscardCancelToken();
                return value;
            });
            LogUtil.d(logTag, "ReadTargetParameterListSelectableValueAsync() End " + result.GetResult());
            return result;
        }

        /// <summary>
        /// Execute the target parameter List and Selectable value reading. 
        /// </summary>
        public TargetParameterSettingValueData ReadTargetParameterListSelectableValue(string parameterNo)
        {
            // Same pattern as ReadTargetParameterSettingValueDetail, but with a selection list in
            // place of the max and min values.
            TargetParameterSettingValueData data = new TargetParameterSettingValueData();
            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                var isWritableData = ReadIsWritable(parameterNo);
                result = isWritableData.GetResult();

                LogUtil.d(logTag, "ReadTargetParameterListSelectableValue() ReadIsWritable   result:" + result);

                data.SetWritable(isWritableData.IsWritable());

                IsTaskCancel();

                // The selection list is read only when the writable check succeeded. The default
                // value is read only when the list read also succeeded.
                if (result == Component.Memobus.Constants.Result.Success)
                {
                    var selectionsData = ReadTargetParameterSelections(parameterNo);
                    result = selectionsData.GetResult();
                    LogUtil.d(logTag, "ReadTargetParameterListSelectableValue() ReadTargetParameterSelections   result:" + result);
                    // The list is stored even when the read ended in Failure or Cancel. It then
                    // holds whatever pages arrived before the loop stopped.
                    data.SetSelectionList(selectionsData.GetList());

                    IsTaskCancel();

                    if (result == Component.Memobus.Constants.Result.Success)
                    {
                        var defaultValueData = ReadDefaultValue(parameterNo);
                        result = defaultValueData.GetResult();
                        LogUtil.d(logTag, "ReadTargetParameterListSelectableValue() ReadDefaultValue   result:" + result);
                        data.SetDefaultValue(defaultValueData.GetValue());
                    }
                }

                // A cancel seen after all reads still makes the reported result Cancel.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.d(logTag, "ReadTargetParameterListSelectableValue() TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadTargetParameterListSelectableValue() Exception" + e);
            }
            data.SetResult(result);
            return data;
        }

        /// <summary>
        /// Exec the target parameter writable check command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number. </param>
        /// <returns>WritableData. </returns>
        private WritableData ReadIsWritable(string parameterNo)
        {
            // Results from this helper: Failure and Cancel return with only a result code. Any
            // other receive result is parsed as a valid reply.
            WritableData dataResult = new WritableData();

            var command = MemobusCommandCreator.CreateReadTargetParameterWritableCheckCommandInfo(parameterNo);
            var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

            //WaitComplete Handle.
            int result = receiveInfo.GetReceiveResult();
            // The Failure code is copied through as it is, and the writable flag is left unset.
            if (result == Component.Memobus.Constants.Result.Failure)
            {

                dataResult.SetResult(result);
                return dataResult;
            }
            if (result == Component.Memobus.Constants.Result.Cancel)
            {

                dataResult.SetResult(Component.Memobus.Constants.Result.Cancel);
                return dataResult;
            }
            //Set RegisterValue.
            int[] readData = command.GetCommand().GetReadData();
            // The reply words are read back from the command object and decoded as parameter
            // attributes.
            var attData = new Component.IO.InverterControl.Data.NewAttributeData(Component.IO.InverterControl.Data.NewAttributeData.ParameterType.Parameter, readData);
            //Unwritable Check
            bool isWritable = (attData.GetAttributeDetailValue(Component.IO.InverterControl.Data.NewAttributeData.ParameterAttributeEnum.Unwritable) == 1 ? false : true);

            // isWritable is false only when the Unwritable attribute bit is exactly 1. Any other
            // value, 0 included, counts as writable.
            dataResult.SetResult(Component.Memobus.Constants.Result.Success);
            dataResult.SetWritable(isWritable);
            return dataResult;
        }

        /// <summary>
        /// Exec the target parameter max value reading command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number.</param>
        /// <returns>ValueData.</returns>
        private ValueData ReadMaxValue(string parameterNo)
        {
            // On Failure the ValueData is returned without a result set, so the caller sees
            // ValueData's initial result and value.
            ValueData valueData = new ValueData();
            var command = MemobusCommandCreator.CreateReadTargetParameterSettingMaxValueCommandInfo(parameterNo);
            var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

            //WaitComplete Handle.
            int result = receiveInfo.GetReceiveResult();
            if (result == Component.Memobus.Constants.Result.Failure)
            {
                return valueData;
            }
            if (result == Component.Memobus.Constants.Result.Cancel)
            {
                // Cancel is reported explicitly, so the caller's chain stops and reports Cancel.
                valueData.SetResult(Component.Memobus.Constants.Result.Cancel);
                return valueData;
            }

            //Set RegisterValue.
            int[] readData = receiveInfo.GetCommand().GetReadData();

            // Only the first reply word is taken as the maximum. Any further words are ignored.
            int value = readData[0];

            valueData.SetResult(Component.Memobus.Constants.Result.Success);
            valueData.SetValue(value);
            return valueData;
        }

        /// <summary>
        /// Exec the target parameter min value reading command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number.</param>
        /// <returns>ValueData.</returns>
        private ValueData ReadMinValue(string parameterNo)
        {
            // Same flow as ReadMaxValue, but with the min-value command. On Failure the ValueData
            // is returned unfilled.
            ValueData valueData = new ValueData();
            var command = MemobusCommandCreator.CreateReadTargetParameterSettingMinValueCommandInfo(parameterNo);
            var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

            //WaitComplete Handle.
            int result = receiveInfo.GetReceiveResult();
            if (result == Component.Memobus.Constants.Result.Failure)
            {
                return valueData;
            }
            if (result == Component.Memobus.Constants.Result.Cancel)
            {
                valueData.SetResult(Component.Memobus.Constants.Result.Cancel);
                return valueData;
            }

            //Set RegisterValue.
            int[] readData = receiveInfo.GetCommand().GetReadData();
            // Only the first reply word is used as the minimum value.
            int value = readData[0];

            valueData.SetResult(Component.Memobus.Constants.Result.Success);
            valueData.SetValue(value);

            return valueData;
        }

        /// <summary>
        /// This reads defaults for several parameters in one command; the raw register words are
        /// copied only on Success, otherwise only the result code is returned.
        /// </summary>
        public async Task<ValueData> GetParamDefaultValueAsync(string[] parameterNo)
        {
            // Unlike the single-value readers, the result code is copied straight from the receive
            // result, so Failure is reported explicitly. There is no try/catch, so an exception
            // from SendCommand propagates to the awaiting caller.
            return await Task.Run(async () =>
             {
                 await CreateTaskCancelToken();
                 ValueData valueData = new ValueData();
                 // One command covers every parameter in the array. The order of the reply words
                 // is decided by the command builder and the device.
                 var command = MemobusCommandCreator.CreateGetDefaultParameterCommandCommandInfo(parameterNo);
                 var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);
                 int result = receiveInfo.GetReceiveResult();
                 valueData.SetResult(result);
                 if (result == Component.Memobus.Constants.Result.Success)
                 {
                     valueData.SetValues(receiveInfo.GetCommand().GetReadData());
                 }
                 DiscardCancelToken();
                 return valueData;
             });
        }

        /// <summary>
        /// Exec the target parameter default value reading command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number.</param>
        /// <returns>ValueData.</returns>
        private ValueData ReadDefaultValue(string parameterNo)
        {
            // Same flow as ReadMaxValue, but with the initial-value command. The first reply word
            // becomes the default.
            ValueData valueData = new ValueData();
            var command = MemobusCommandCreator.CreateReadTargetParameterSettingInitValueCommandInfo(parameterNo);
            var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

            //WaitComplete Handle.
            int result = receiveInfo.GetReceiveResult();
            if (result == Component.Memobus.Constants.Result.Failure)
            {
                return valueData;
            }
            if (result == Component.Memobus.Constants.Result.Cancel)
            {
                valueData.SetResult(Component.Memobus.Constants.Result.Cancel);
                return valueData;
            }

            //Set RegisterValue.
            int[] readData = receiveInfo.GetCommand().GetReadData();
            // Only the first reply word is kept as the default value.
            int value = readData[0];

            valueData.SetResult(Component.Memobus.Constants.Result.Success);
            valueData.SetValue(value);

            return valueData;
        }

        /// <summary>
        /// Exec the target parameter list and selectable value reading command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number.</param>
        /// <returns>SelectionData.</returns>
        private TargetParameterSelectionData ReadTargetParameterSelections(string parameterNo)
        {
            // Reads the selection list in pages, appending every reply word to valueList, until a
            // short page marks the end.
            TargetParameterSelectionData data = new TargetParameterSelectionData();
            int result = Component.Memobus.Constants.Result.Failure;
            List<int> valueList = new List<int>();
            // index is the offset of the next page requested. It rises by the number of words
            // received.
            int index = 0;
            while (true)
            {
                // Each request asks for values starting at index. The reply is read from the
                // command object after sending.
                var command = MemobusCommandCreator.CreateReadTargetParameterValue(parameterNo, index);
                var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

                //WaitComplete Handle.
                result = receiveInfo.GetReceiveResult();
                // Failure stops the paging and keeps the Failure result, but the pages already
                // collected are still returned in the list.
                if (result == Component.Memobus.Constants.Result.Failure)
                {
                    break;
                }
                if (result == Component.Memobus.Constants.Result.Cancel)
                {
                    result = Component.Memobus.Constants.Result.Cancel;
                    break;
                }

                //Set RegisterValue.
                int[] readData = command.GetCommand().GetReadData();

                // Every word of a page is appended, the last short page included, so the list
                // holds all values received in order.
                foreach (int value in readData)
                {
                    valueList.Add(value);
                }

                // Any page of other than exactly 120 words, empty pages included, ends the list
                // with Success. Example: 250 selections give pages of 120, 120 and 10, and the
                // list ends with 250 values after three requests.
                if (readData.Length == 0 || readData.Length != 120)
                {
                    result = Component.Memobus.Constants.Result.Success;
                    break;
                }

                // A full page moves the offset on by 120, and the loop asks again. Only a short
                // page, Failure or Cancel ends the loop.
                index += readData.Length;
            }

            // The list is set even on Failure or Cancel, so callers must check the result before
            // trusting that the list is complete.
            data.SetResult(result);
            data.SetList(valueList);
            return data;
        }

        /// <summary>
        /// Exec the target parameter attribute reading command.
        /// </summary>
        /// <param name="parameterNo">Parameter Number.</param>
        /// <returns>NewAttributeData.</returns>
        private Component.IO.InverterControl.Data.NewAttributeData GetNewAttribute(Component.IO.InverterControl.Data.NewAttributeData.ParameterType type, string parameterNo)
        {
            // Sends the attribute command for one parameter and wraps the reply in
            // NewAttributeData of the requested type.
            var command = MemobusCommandCreator.CreateNewAddributeCommandInfo(parameterNo);
            var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

            //WaitComplete Handle.
            int result = receiveInfo.GetReceiveResult();
            // Failure and Cancel return an attribute object built from the type alone, holding no
            // reply data and only the result code.
            if (result == Component.Memobus.Constants.Result.Failure)
            {
                Component.IO.InverterControl.Data.NewAttributeData attData = new Component.IO.InverterControl.Data.NewAttributeData(type);
                attData.SetResult(result);
                return attData;
            }
            if (result == Component.Memobus.Constants.Result.Cancel)
            {
                Component.IO.InverterControl.Data.NewAttributeData attData = new Component.IO.InverterControl.Data.NewAttributeData(type);
                attData.SetResult(Component.Memobus.Constants.Result.Cancel);
                return attData;
            }
            //Set RegisterValue
            int[] readData = receiveInfo.GetCommand().GetReadData();
            // Any other receive result is treated as success, and the reply words are decoded with
            // the requested type.
            Component.IO.InverterControl.Data.NewAttributeData data = new Component.IO.InverterControl.Data.NewAttributeData(type, readData);
            data.SetResult(Component.Memobus.Constants.Result.Success);
            return data;
        }

        /// <summary>
        /// Execute the acquisition of a parameter's ShowHide.
        /// </summary>
        /// <param name="parameterNo">Parameter's NO.</param>
        public async Task<ShowHideData> GetParameterShowHideAsync(string parameterNo)
        {
            LogUtil.d(logTag, "GetParameterShowHideAsync() Start");
            // The worker also calls DiscardCancelToken itself right after SendCommand, so the
            // token is released twice on the normal path.
            ShowHideData result = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                ShowHideData data = GetParameterShowHide(parameterNo);
                DiscardCancelToken();
                return data;
            });
            LogUtil.d(logTag, "GetParameterShowHideAsync() End " + result.GetResult());
            return result;
        }

        /// <summary>
        /// Execute the acquisition of a parameter's ShowHide.
        /// </summary>
        /// <param name="parameterNo">Parameter's NO.</param>
        public ShowHideData GetParameterShowHide(string parameterNo)
        {
            ShowHideData data = new ShowHideData();
            Event result = Event.READ_ERROR_SHOW_HIDE;
            try
            {
                // Asks for the show/hide attribute of a single parameter, wrapped in a one-element
                // array. The 134 and false are passed to the builder unchanged.
                var command = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(new string[] { parameterNo }, 134, false);
                var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

                //WaitComplete Handle.
                int recvResult = receiveInfo.GetReceiveResult();

                // The token is released right after the send, before the reply is examined. Later
                // IsTaskCancel checks run without the token created by the async wrapper.
                DiscardCancelToken();


                // Failure and Cancel map to their own show/hide Events and return at once, with
                // all four flags left unset.
                if (recvResult == Component.Memobus.Constants.Result.Failure)
                {
                    data.SetResult(Event.READ_ERROR_SHOW_HIDE);
                    return data;
                }
                else if (recvResult == Component.Memobus.Constants.Result.Cancel)
                {
                    data.SetResult(Event.READ_CANCEL_SHOW_HIDE);
                    return data;
                }

                // From here on the read counts as successful unless an exception or cancellation
                // replaces this Event.
                result = Event.READ_SHOW_HIDE;

                //Set RegisterValue.
                int[] readData = receiveInfo.GetCommand().GetReadData();
                receiveInfo.GetCommand().GetRegistersNo();

                bool isExist = false;
                bool isShow = false;
                bool isEdit = false;
                bool isMismatch = false;

                // An empty reply leaves all four flags false, yet the result is still
                // READ_SHOW_HIDE.
                if (readData.Any())
                {
                    // Only the first reply word is decoded. DispData supplies the exist, edit,
                    // show and mismatch flags from it.
                    DispData dp = new DispData(readData.First());
                    isExist = dp.IsExist();
                    isEdit = dp.IsEdit();
                    isShow = dp.IsShow();
                    isMismatch = dp.IsMismatch();
                }

                data.SetExist(isExist);
                data.SetEdit(isEdit);
                data.SetShow(isShow);
                data.SetMisMatch(isMismatch);

                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancellation and exceptions are reported through show/hide Events rather than
                // Memobus result codes. Flags already set on data are kept.
                result = Event.READ_CANCEL_SHOW_HIDE;
                LogUtil.e(logTag, "WriteRegAddress TaskCancel");
            }
            catch (Exception e)
            {
                result = Event.READ_ERROR_SHOW_HIDE;
                LogUtil.e(logTag, "WriteRegAddress Exception" + e);
            }
            data.SetResult(result);
            return data;
        }

        /// <summary>
        /// Executing the acquisition of parameter attribute information
        /// </summary>
        /// <param name="parameterNo">Parameter's No </param>
        /// <returns></returns>
        public async Task<NonContiguousAttribute> GetParameterAttributeAsync(string parameterNo)
        {
            LogUtil.d(logTag, "GetParameterAttributeAsync() Start");
            // Token setup and release wrap the synchronous attribute read inside the pool task.
            // The result code is logged afterwards.
            NonContiguousAttribute result = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                NonContiguousAttribute data = GetParameterAttribute(parameterNo);
                DiscardCancelToken();
                return data;
            });
            LogUtil.d(logTag, "GetParameterAttributeAsync() End " + result.Result);
            return result;
        }

        /// <summary>
        /// Executing the acquisition of parameter attribute information
        /// </summary>
        /// <param name="parameterNo">Parameter's No </param>
        /// <returns></returns>
        public NonContiguousAttribute GetParameterAttribute(string parameterNo)
        {
            // The empty attribute object is replaced by a filled one only after a Success reply.
            // Error paths keep this instance.
            NonContiguousAttribute data = new NonContiguousAttribute();

            try
            {
                string[] paramNo = new string[] { parameterNo };
                // Uses the monitor-parameter read command with a one-element parameter array. The
                // same array is later passed to the attribute constructor.
                var command = MemobusCommandCreator.CreateReadMonitorParameterCommandInfo(paramNo);
                var receiveInfo = AppInfo.GetInstance().GetInverterConnectionManager().SendCommand(command, InverterConnectionManager.DEFAULT_DRIVER_ID);

                //WaitComplete Handle.
                int recvResult = receiveInfo.GetReceiveResult();
                // The raw receive result is recorded first, so Failure, Cancel or any other code
                // is reported as it is.
                data.Result = recvResult;
                // On any result other than Success the returned attribute is an empty object carrying
                // only that result code.
                if (recvResult != Component.Memobus.Constants.Result.Success)
                {
                    return data;
                }

                //Set RegisterValue.

                int[] readData = command.GetCommand().GetReadData();

                // A new object is built from the parameter list and reply words. It replaces the
                // empty instance, so its Result must be set again.
                data = new NonContiguousAttribute(paramNo, readData);
                data.Result = Component.Memobus.Constants.Result.Success;
                // A cancel seen here turns an already built attribute object into a Cancel
                // result, but its data is kept.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // The handlers set Result on whichever object data refers to at that moment, so a
                // filled attribute keeps its data but reports Cancel or Failure.
                data.Result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "GetParameterAttribute TaskCancel");
            }
            catch (Exception e)
            {
                data.Result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "GetParameterAttribute Exception" + e);
            }
            // Callers get the attribute object together with its Result, and should check Result
            // before reading the attribute data.
            return data;
        }
    }
}
