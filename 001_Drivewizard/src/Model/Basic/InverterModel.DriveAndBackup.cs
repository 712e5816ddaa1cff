/*
 * Drive control, nameplate writes, favorite-monitor bookkeeping and parameter backup, verify and
 * restore for the inverter model, all carried out as MEMOBUS register or E2PROM transfers through
 * the connection manager. Start and stop write a run-command word to the register mapped from
 * fixed ID 1201, and the name and serial number are packed as two ASCII bytes per word into an
 * eight-word block. Backup, verify and restore each open a cancel token, reset a fresh
 * ParameterManagerData through PreBackupVerifyRestore, and read the E2PROM image in 120-byte
 * chunks. They then set an InverterEvent result and discard the token on the return paths. The
 * public Async wrappers run the worker on the thread pool, because the SendCommand calls inside
 * are synchronous.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Drivewizard.Application;
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Utils;
using DriveWizard.Model.Parameter;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.InverterEnum;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// drive stop
        /// </summary>
        /// <returns>MEMOBUS result</returns>
        public async Task<int> StopDriveAsync()
        {
            LogUtil.d(logTag, "StopDriveAsync() Start");
            var inverterInfo = InverterInformation.GetInstance();

            // Writing 0 to the same run-command register that StartDriveAsync uses clears both the
            // forward bit and the reverse bit, which stops the drive.
            var stopOldReg = inverterInfo.GetFixedId().GetFixedIdOldRegNo(1201);
            var returnResult = await WriteRegAddressAsync(stopOldReg, 0, true);

            LogUtil.d(logTag, "StopDriveAsync() End" + returnResult);
            return returnResult;
        }

        /// <summary>
        /// drive start
        /// </summary>
        /// <param name="isForward">drive rotate direction</param>
        /// <returns>MEMOBUS result</returns>
        public async Task<int> StartDriveAsync(bool isForward)
        {
            LogUtil.d(logTag, "StartDriveAsync() Start isForward:" + isForward.ToString());
            var inverterInfo = InverterInformation.GetInstance();
            // The operation type decides how direction is encoded. With FwdStopRevStop, bit 0
            // means forward and bit 1 means reverse. Otherwise bit 0 is always the run bit and bit
            // 1 selects reverse, so forward gives 0x0001 and reverse gives 0x0003.
            var operationType = inverterInfo.GetInverterStatusData().GetOperationType();

            var runCommand = 0;

            if (OperationType.FwdStopRevStop.Equals(operationType))
            {
                if (isForward)
                {
                    // Exactly one of the two bits is set in this mode, so forward writes 0x0001
                    // and reverse writes 0x0002.
                    runCommand = runCommand | 0x0001;
                }
                else
                {
                    runCommand = runCommand | 0x0002;
                }
            }
            else
            {
                if (!isForward)
                {
                    runCommand = runCommand | 0x0002;
                }

                // The run bit is added after the optional reverse bit. Reverse therefore ends as
                // 0x0002 | 0x0001 = 0x0003.
                runCommand = runCommand | 0x0001;
            }

            var startOldReg = inverterInfo.GetFixedId().GetFixedIdOldRegNo(1201);
            var returnResult = await WriteRegAddressAsync(startOldReg, runCommand, true);

            LogUtil.d(logTag, "StartDriveAsync() End " + returnResult);
            return returnResult;
        }

        /// <summary>
        /// Runtime rotation direction switching
        /// </summary>
        /// <param name="isForward">drive rotate direction</param>
        /// <returns>MEMOBUS result</returns>
        public async Task<int> ChangeDriveRunRotate(bool isForward)
        {
            // Changing direction while running is the same register write as a start: the new
            // direction bits simply replace the previous command word.
            LogUtil.d(logTag, "ChangeDriveRunRotate()");
            return await this.StartDriveAsync(isForward);
        }

        /// <summary>
        /// Inverter name edit
        /// </summary>
        /// <param name="name">Inverter name</param>
        /// <returns>MEMOBUS result</returns>
        public async Task<int> WriteInverterName(string name)
        {
            // A null name throws on the Length check below before anything is written. Over 15
            // characters, it returns 0x9001 with no write and no toast.
            LogUtil.d(logTag, "WriteInverterName() Start");

            // Check Inverter Name length
            if (name.Length > 15)
            {
                return 0x9001;
            }

            // Encoding.ASCII produces one byte per character and replaces non-ASCII characters
            // with '?'. So nameByte has as many entries as name has characters, which is at most
            // 15.
            var nameByte = Encoding.ASCII.GetBytes(name);
            var writeInt = new int[8]; // Max 8Word(16Byte)
            const byte SPACE = 0x20;

            // An empty or whitespace-only name passes the length check and clears the register
            // block to 0xFFFF in every word instead of writing spaces.
            if (string.IsNullOrWhiteSpace(name))
            {
                // Init
                for (var i = 0; i < writeInt.Length; i++)
                {
                    writeInt[i] = 0xFFFF;
                }
            }
            else
            {
                // Edit
                for (int i = 0, j = 0; i < writeInt.Length; i++)
                {
                    // Each word takes byte j as its low byte and byte j+1 as its high byte, and
                    // missing bytes become spaces. For example "AB C" gives 0x4241, 0x4320, then
                    // 0x2020 up to word 6, and 0x0020 for word 7.
                    if (j < nameByte.Length)
                    {
                        writeInt[i] = nameByte[j];
                    }
                    else
                    {
                        writeInt[i] = SPACE;
                    }

                    j++;
                    if (j < nameByte.Length)
                    {
                        writeInt[i] |= nameByte[j] << 8;
                    }
                    else
                    {
                        // The high byte of the last word stays zero. Because at most 15 bytes are
                        // allowed, the 16th byte sent is always 0x00.
                        if (i == writeInt.Length - 1)
                        {
                            writeInt[i] |= 0x00;
                        }
                        else
                        {
                            writeInt[i] |= SPACE << 8;
                        }
                    }

                    j++;
                }
            }

            var invInfo = InverterInformation.GetInstance();
            // The whole eight-word block goes out in one write to the register mapped from fixed
            // ID 1341.
            var writeOldReg = invInfo.GetFixedId().GetFixedIdOldRegNo(1341);
            var returnResult = await WriteRegAddressAsync(writeOldReg, writeInt, true);

            // Only a 0x9000 reply updates the cached inverter info. A cleared name is cached as 15
            // asterisks, and any other result leaves the cache as it was, shows a toast and is
            // still returned to the caller.
            if (0x9000 == returnResult)
            {
                string strInverterName;
                if (string.IsNullOrWhiteSpace(name))
                {
                    strInverterName = SmartOperatorUtil.StringUtils.Repeat("*", 15);
                }
                else
                {
                    strInverterName = name;
                }

                invInfo.GetInverterInfo().SetInverterName(strInverterName);
            }
            else
            {
                ToastUtil.ShowToast(Strings.toast_error_edit_inverter_name);
            }

            LogUtil.d(logTag, "WriteInverterName() End " + returnResult);
            return returnResult;
        }

        /// <summary>
        /// Serial No. edit
        /// </summary>
        /// <param name="serialNo">Serial No. edit</param>
        /// <returns>MEMOBUS result</returns>
        public async Task<int> WriteSerialNoAsync(string serialNo)
        {
            // This uses the same packing, clearing and length rules as WriteInverterName, but
            // writes to the register mapped from fixed ID 1340 and caches through SetSerialNo. A
            // null serialNo throws on the length check.
            LogUtil.d(logTag, "WriteSerialNoAsync() Start");

            // Check Serial No. length
            if (serialNo.Length > 15)
            {
                return 0x9001;
            }

            var serialNoByte = Encoding.ASCII.GetBytes(serialNo);
            var writeInt = new int[8]; // Max 8Word(16Byte)
            const byte SPACE = 0x20;

            if (string.IsNullOrWhiteSpace(serialNo))
            {
                // Init
                for (var i = 0; i < writeInt.Length; i++)
                {
                    writeInt[i] = 0xFFFF;
                }
            }
            else
            {
                // Edit
                for (int i = 0, j = 0; i < writeInt.Length; i++)
                {
                    if (j < serialNoByte.Length)
                    {
                        writeInt[i] = serialNoByte[j];
                    }
                    else
                    {
                        writeInt[i] = SPACE;
                    }

                    j++;
                    if (j < serialNoByte.Length)
                    {
                        writeInt[i] |= serialNoByte[j] << 8;
                    }
                    else
                    {
                        if (i == writeInt.Length - 1)
                        {
                            writeInt[i] |= 0x00;
                        }
                        else
                        {
                            writeInt[i] |= SPACE << 8;
                        }
                    }

                    j++;
                }
            }

            var invInfo = InverterInformation.GetInstance();
            var writeOldReg = invInfo.GetFixedId().GetFixedIdOldRegNo(1340);
            var returnResult = await WriteRegAddressAsync(writeOldReg, writeInt, true);

            // On 0x9000, a cleared serial number is cached as 15 asterisks. On failure, only the
            // serial-number toast is shown, and the raw MEMOBUS result is returned in both cases.
            if (0x9000 == returnResult)
            {
                string strInverterName;
                if (string.IsNullOrWhiteSpace(serialNo))
                {
                    strInverterName = SmartOperatorUtil.StringUtils.Repeat("*", 15);
                }
                else
                {
                    strInverterName = serialNo;
                }

                invInfo.GetInverterInfo().SetSerialNo(strInverterName);
            }
            else
            {
                ToastUtil.ShowToast(Strings.toast_error_edit_serial_no);
            }

            LogUtil.d(logTag, "WriteSerialNoAsync() End " + returnResult);
            return returnResult;
        }

        public static void SetMonitorParameterEditMap(string parameterNo, bool isSettingFavoriteParameter)
        {
            // The monitor parameter map is keyed by the lower-cased parameter number, so callers
            // may pass any case here.
            InverterInformation.GetInstance().GetInverterDbData().GetMonitorParameterMap()[parameterNo.ToLower()].isFavoriteParameter = isSettingFavoriteParameter;

            // This new entry carries eight asterisks as a placeholder name, and its number is kept
            // in the caller's original case.
            var item = new DbPagerParameterModel.Category.SubCategory.Item
            {
                isFavoriteParameter = isSettingFavoriteParameter,
                parameterName = SmartOperatorUtil.StringUtils.Repeat("*", 8),
                parameterNo = parameterNo
            };

            bool isExist = false;
            // The first sub-category of the first category holds the favorites list, which this
            // method edits in place.
            var list = InverterInformation.GetInstance().GetInverterDbData().GetMonitorAllList().categoryList[0].subCategoryList[0].parameterList; // First Pre : Fav
            for (var i = 0; i < list.Count; i++)
            {
                // The existence check ignores case by lower-casing both sides before an ordinal
                // compare.
                if (string.CompareOrdinal(list[i].parameterNo.ToLower(), parameterNo.ToLower()) == 0)
                {
                    isExist = true;
                    break;
                }
            }

            // Adding happens only when no entry matched, so repeated calls with true do not create
            // duplicates. Calling with false for an absent number changes nothing in the list.
            if (isSettingFavoriteParameter)
            {
                if (!isExist)
                {
                    list.Add(item);
                }
            }
            else
            {
                if (isExist)
                {
                    // Removal looks the entry up with a plain == on parameterNo rather than the
                    // lower-cased compare above. When FirstOrDefault finds nothing, the list is
                    // left unchanged.
                    var item2 = list.FirstOrDefault(x => x.parameterNo == item.parameterNo);
                    if (item2 != null)
                    {
                        list.Remove(item2);
                    }
                }
            }
        }


        /// <summary>
        /// AsyncTask parameter backup
        /// </summary>
        /// <param name="isMonitorBackup">discovery display monitor parameter target or not</param>
        /// <param name="isDwezBackup">is need backup inverter EzCode</param>
        /// <param name="isRestore">Whether or not to restore</param>
        /// <returns>parameter backup data</returns>
        public async Task<ParameterManagerData> ParameterBackupAsync(bool isMonitorBackup, bool isDwezBackup, bool isRestore = false)
        {
            LogUtil.d(logTag, "ParameterBackupAsync() Start");
            // The backup work runs on a pool thread through Task.Run. Every path of
            // ParameterBackup returns a non-null ParameterManagerData, so GetResult below is
            // always available.
            var parameterManagerData = await Task.Run(async () =>
            {
                return await this.ParameterBackup(isMonitorBackup, isDwezBackup, isRestore);
            });

            LogUtil.d(logTag, "ParameterBackupAsync() End " + parameterManagerData.GetResult());

            return parameterManagerData;
        }

        /// <summary>
        /// parameter backup
        /// </summary>
        /// <param name="isMonitorBackup">discovery display monitor parameter target or not</param>
        /// <param name="isDwezBackup">is need backup inverter EzCode</param>
        /// <param name="isRestore">Whether or not to restore</param>
        /// <returns>parameter backup data</returns>
        public async Task<ParameterManagerData> ParameterBackup(bool isMonitorBackup, bool isDwezBackup, bool isRestore = false)
        {
            // A cancel token is created first. Each return inside the try, and the exit after the
            // catches, discards it again.
            await this.CreateTaskCancelToken();
            var inverterInfo = InverterInformation.GetInstance().GetInverterInfo();
            var parameterManagerData = new ParameterManagerData();
            // The restore flag is stored on the data so that every failure branch can choose
            // RECEIVED_RESTORE_BACK_UP_FAILED instead of RECEIVED_BACK_UP_FAILED.
            parameterManagerData.SetIsRestoreBackUp(isRestore);
            try
            {
                // PreBackupVerifyRestore replaces the backup model, so the serial number must be
                // set on it afterwards. Setting it first would be lost.
                this.PreBackupVerifyRestore(parameterManagerData);
                parameterManagerData.GetBackupModel().SetSerialNo(inverterInfo.GetSerialNo());

                // ① E2PROM READ
                if (!this.ReadE2PromBackUpData(parameterManagerData))
                {
                    if (!isRestore)
                    {
                        parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                    }
                    else
                    {
                        parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                    }
                    this.DiscardCancelToken();
                    return parameterManagerData;
                }
                // The attribute read needs the E2PROM buffer filled by the first read, and it runs
                // only after that read succeeded.
                this.ReadTargetParameterAttribute(parameterManagerData);

                // ② E2PROM(EZ CODE) READ
                if (isDwezBackup)
                {
                    if (!this.ReadDwezBackUpData(parameterManagerData))
                    {
                        if (!isRestore)
                        {
                            parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                        }
                        else
                        {
                            parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                        }
                        this.DiscardCancelToken();
                        return parameterManagerData;
                    }
                }

                // Check parameter
                this.ReadE2PromEdit(parameterManagerData, true);

                // The monitor reads run between the two E2PROM passes. The second pass then
                // re-reads the image, and ReadE2PromBackUpData starts a new buffer on every call,
                // so the first pass's buffer is replaced.
                if (isMonitorBackup)
                {
                    this.ReadMonitorParameterShowHidden(parameterManagerData);
                    this.ReadTargetMonitorParameterAttribute(parameterManagerData);
                    this.ReadMonitorParameterValue(parameterManagerData);
                }

                // ③ E2PROM READ
                if (!this.ReadE2PromBackUpData(parameterManagerData))
                {
                    if (!isRestore)
                    {
                        parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                    }
                    else
                    {
                        parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                    }
                    this.DiscardCancelToken();
                    return parameterManagerData;
                }

                // ④ E2PROM(EZ CODE) READ
                if (isDwezBackup)
                {
                    if (!this.ReadDwezBackUpData(parameterManagerData))
                    {
                        if (!isRestore)
                        {
                            parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                        }
                        else
                        {
                            parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                        }
                        this.DiscardCancelToken();
                        return parameterManagerData;
                    }
                }

                // Check parameter
                this.ReadE2PromEdit(parameterManagerData, false);

                // Success is set before the comparisons below, which may still turn a plain backup
                // into RECEIVED_BACK_UP_FAILED.
                if (!isRestore)
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_SUCCESS);
                }
                else
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_SUCCESS);
                }

                // Compare the first and the second read
                if (!parameterManagerData.GetBackupModel().backUpData.Equals(parameterManagerData.GetBackupModelEditList().backUpData)
                    && !isRestore)
                {
                    // If the first and second reads differ, the image changed between passes, and
                    // a normal backup is reported as failed. A restore-time backup ignores this
                    // difference and keeps its success result.
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }

                // The EZ-code data from the two passes is checked the same way, also only when not
                // restoring.
                if (!parameterManagerData.GetBackupModel().backUpDwezData.Equals(parameterManagerData.GetBackupModelEditList().backUpDwezData)
                    && !isRestore)
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }

                // A cancellation that surfaces as OperationCanceledException here or earlier
                // replaces any result set so far with the matching failure event.
                this.IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                if (!isRestore)
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }
                else
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED); // Restore Cancel
                }

                LogUtil.e(logTag, "ParameterBackup() TaskCancel");
            }
            catch (Exception e)
            {
                if (!isRestore)
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }
                else
                {
                    parameterManagerData.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED); // Restore Cancel
                }

                LogUtil.e(logTag, "ParameterBackup() Exception", e);
            }

            // Early returns discard the token themselves, so only the paths that fall through the
            // try or a catch reach this discard.
            this.DiscardCancelToken();
            return parameterManagerData;
        }

        /// <summary>
        /// parameter verify
        /// </summary>
        /// <param name="backupKey">backup key</param>
        /// <returns>parameter verify data</returns>
        public async Task<ParameterManagerData> ParameterVerifyAsync(string backupKey)
        {
            LogUtil.d(logTag, "ParameterVerifyAsync() Start");
            // Verification runs on a pool thread, and the worker always returns its data object,
            // including after exceptions.
            var parameterManagerData = await Task.Run(async () =>
            {
                return await this.ParameterVerify(backupKey);
            });

            LogUtil.d(logTag, "ParameterVerifyAsync() End " + parameterManagerData.GetResult());

            return parameterManagerData;
        }

        /// <summary>
        /// parameter verify
        /// </summary>
        /// <param name="backupKey">backup key</param>
        /// <returns>parameter verify data</returns>
        public async Task<ParameterManagerData> ParameterVerify(string backupKey)
        {
            await this.CreateTaskCancelToken();
            var data = new ParameterManagerData();
            // The result starts as RECEIVED_VERIFY_FAILED, so any early return that does not set a
            // result reports failure.
            data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_FAILED);
            try
            {
                data.SetBackUpNoKey(backupKey);
                // The stored image is Base64 text. It is decoded below and compared as a string
                // with the live buffer.
                var e2promDbData = DbBackupParameterInfo.GetBackupE2pRomData(backupKey);

                // ① E2PROM READ
                if (!this.ReadE2PromBackUpData(data))
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_FAILED);
                    this.DiscardCancelToken();
                    return data;
                }

                var e2pRomDataBufferString = data.GetE2pRomDataBuffer().ToString();
                // The first character of the live buffer is dropped before comparing: for example
                // "abc" becomes "bc". An empty buffer would make Substring throw, and that lands
                // in the generic catch.
                var nowE2prom = e2pRomDataBufferString.Substring(1, e2pRomDataBufferString.Length - 1);

                var ezDiff = InverterEvent.Event.RECEIVED_VERIFY_MATCH;
                var e2promDbDwezData =
                    DbBackupParameterInfo.GetBackupE2pRomEzData(backupKey);
                if (!string.IsNullOrWhiteSpace(e2promDbDwezData))
                {
                    // The stored EZ image exists for this key, so parameter A1-07 is read through
                    // its new register address to decide whether the live EZ region needs reading.
                    var newRegHexList = new string[]
                    {
                        "A1-07"
                    };
                    var regData = await this.ReadNewRegAddressAsync(newRegHexList);
                    // If the A1-07 read does not reply 0x9000, the method returns with the preset
                    // RECEIVED_VERIFY_FAILED.
                    if (regData.GetResult() != 0x9000)
                    {
                        return data;
                    }

                    // The live EZ region is read only when A1-07 is non-zero. When it is zero, the
                    // comparison uses whatever the EZ buffer already holds.
                    var newEzRegIsNonZero = regData.GetData()[0] != 0;
                    if (newEzRegIsNonZero)
                    {
                        if (!this.ReadDwezBackUpData(data))
                        {
                            data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_FAILED);
                            this.DiscardCancelToken();
                            return data;
                        }
                    }

                    var dwezString = data.GetE2pRomDwezDataBuffer().ToString();
                    var nowEzE2prom = string.Empty;
                    // A blank EZ buffer compares as an empty string, so a non-empty stored EZ
                    // image then counts as a mismatch.
                    if (!string.IsNullOrWhiteSpace(dwezString))
                    {
                        nowEzE2prom = dwezString.Substring(1, dwezString.Length - 1);
                    }

                    // Any difference marks the EZ part as mismatched. The main E2PROM comparison
                    // below combines this with its own result.
                    if (!Base64Util.Decode(e2promDbDwezData).Equals(nowEzE2prom))
                    {
                        ezDiff = InverterEvent.Event.RECEIVED_VERIFY_MISMATCH;
                    }
                }

                if (Base64Util.Decode(e2promDbData).Equals(nowE2prom))
                {
                    // e2promDbDwezDataがnullなら表示用パラメータがないため判定に使用しない
                    if (ezDiff == InverterEvent.Event.RECEIVED_VERIFY_MATCH)
                    {
                        // A full match returns early and skips the parameter detail reads, which
                        // only the mismatch path performs.
                        data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_MATCH);
                        this.DiscardCancelToken();
                        return data;
                    }
                    else
                    {
                        data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_MISMATCH);
                    }
                }
                else
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_VERIFY_MISMATCH);
                }

                // The parameter list, attributes and current values are loaded into data only for
                // a mismatch. The result set above is kept unless an exception follows.
                this.PreBackupVerifyRestore(data);
                this.ReadTargetParameterAttribute(data);
                this.ReadParameterValue(data);

                this.IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancellation and other exceptions here report backup-failure events chosen by
                // the data's restore flag, not verify events.
                if (!data.IsRestoreBackUp())
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }
                else
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                }
                LogUtil.e(logTag, "ParameterVerify() TaskCancel");

            }
            catch (Exception e)
            {
                if (!data.IsRestoreBackUp())
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                }
                else
                {
                    data.SetResult(InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                }
                
                LogUtil.e(logTag, "ParameterVerify() Exception", e);

            }

            this.DiscardCancelToken();
            return data;
        }

        /// <summary>
        /// Restore parameter information
        /// </summary>
        /// <param name="backupKey">backup key</param>
        /// <returns>parameter verify</returns>
        public async Task<ParameterManagerData> ParameterRestoreAsync(string backupKey)
        {
            LogUtil.d(logTag, "ParameterRestoreAsync() Start");
            // The restore runs on a pool thread, and its data object is returned whatever the
            // outcome.
            var taskData = await Task.Run(async () =>
            {
                return await this.ParameterRestore(backupKey);
            });

            // Wait for the watchdog to time out.
            await Task.Delay(5000);

            // The caller always waits at least five seconds longer than the restore itself,
            // whether it succeeded or not.
            LogUtil.d(logTag, "ParameterRestoreAsync() End " + taskData.GetResult());

            return taskData;
        }

        /// <summary>
        /// Sub thread restore parameter information
        /// </summary>
        /// <param name="backupKey">backup key</param>
        /// <returns>Parameter verification result</returns>
        public async Task<ParameterManagerData> ParameterRestore(string backupKey)
        {
            await this.CreateTaskCancelToken();
            var data = new ParameterManagerData();

            // This is the failure event used by the early returns. Later it is replaced by
            // WriteBackUpData's result, or by the event chosen in a catch.
            var resultEvent = InverterEvent.Event.RECEIVED_RESTORE_FAILED;
            try
            {
                this.PreBackupVerifyRestore(data);

                // ① E2PROM READ
                if (!this.ReadE2PromBackUpData(data))
                {
                    data.SetResult(resultEvent);
                    this.DiscardCancelToken();
                    return data;
                }

                // ② E2PROM(EZ CODE) READ
                var e2promDbDwezData = DbBackupParameterInfo.GetBackupE2pRomDwezData(backupKey);
                // Stored EZ data for this key decides whether the inverter's current EZ region is
                // read before writing.
                if (!string.IsNullOrWhiteSpace(e2promDbDwezData))
                {
                    if (!this.ReadDwezBackUpData(data))
                    {
                        data.SetResult(resultEvent);
                        this.DiscardCancelToken();
                        return data;
                    }

                    //② DB表示用バックアップデータを退避しておく
                    data.SetE2pRomDwezDbData(e2promDbDwezData);
                }

                // ③ Write the backup data to the inverter
                data.SetIsRestoreBackUp(true);
                // The inverter's current E2PROM and EZ buffers are kept as revert data before
                // anything is written, so they reflect the state just before the restore.
                data.SetE2pRomRevertData(data.GetE2pRomDataBuffer().ToString());
                data.SetE2pRomDwezRevertData(data.GetE2pRomDwezDataBuffer().ToString());
                data.SetBackUpNoKey(backupKey);
                data.SetE2pRomDbData(DbBackupParameterInfo.GetBackupE2pRomData(backupKey));
                // This overwrites the EZ database value set inside the block above with the value
                // from GetBackupE2pRomEzData, and it runs whether or not stored EZ data was found.
                data.SetE2pRomDwezDbData(DbBackupParameterInfo.GetBackupE2pRomEzData(backupKey));
                // WriteBackUpData stores its outcome on data, and that outcome is read back just
                // below.
                this.WriteBackUpData(data, true);
                
                resultEvent = data.GetResult();
                this.IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancellation gets its own RECEIVED_RESTORE_CANCEL event, so callers can tell a
                // cancel apart from a failure.
                resultEvent = InverterEvent.Event.RECEIVED_RESTORE_CANCEL;

                LogUtil.e(logTag, "ParameterRestore() TaskCancel");

            }
            catch (Exception e)
            {
                resultEvent = InverterEvent.Event.RECEIVED_RESTORE_FAILED;

                LogUtil.e(logTag, "ParameterRestore() Exception", e);

            }

            // On the normal path this writes back the same event WriteBackUpData produced. After
            // an exception, it replaces it with the catch's event.
            data.SetResult(resultEvent);
            this.DiscardCancelToken();
            return data;
        }

        /// <summary>
        /// Connect preprocessing
        /// </summary>
        /// <param name="data">parameterManager data</param>
        private void PreBackupVerifyRestore(ParameterManagerData data)
        {
            var inverterInfo = InverterInformation.GetInstance().GetInverterInfo();

            // The parameter info list comes from the database for the connected inverter's ID. The
            // parameter and monitor lists start empty for each run.
            data.SetParameterInfoList(
                DbUtil.GetTargetInverterParameterList(inverterInfo.GetInverterId()));
            data.SetParameterList(new List<string>());
            data.SetMonitorParameterList(new List<string>());

            data.SetBackupModel(new DbBackupParameterInfoModel());
            // The model created just before is immediately replaced by the one from
            // CreateBackupParamModel, and only this second model is filled below.
            data.SetBackupModel(DbBackupParameterInfo.CreateBackupParamModel());
            data.GetBackupModel().inverterId = inverterInfo.GetInverterId();
            // The backup time is the current time formatted as "yyyy-MM-dd HH:mm:ss".
            data.GetBackupModel().backupTime =
                SmartOperatorUtil.DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss");
            // Each of the following getters sends its own MEMOBUS request. If a read fails, they
            // fall back to the unpadded version, null for the unit, or an empty string for the two
            // modes.
            data.GetBackupModel().softVersion = this.GetVersion();
            data.GetBackupModel().productFormat = inverterInfo.GetProductFormat();
            data.GetBackupModel().selectInverterUnit = this.GetInverterUnit();
            data.GetBackupModel().inverterName = inverterInfo.GetInverterName();
            data.GetBackupModel().selectControlMode = this.GetSelectControlMode();
            data.GetBackupModel().selectInitializeMode = this.GetSelectInitializeMode();

            // The edit-list model starts empty. It is filled on the second backup pass and
            // compared with the backup model.
            data.SetBackupModelEditList(new DbBackupParameterInfoModel());
        }

        /// <summary>
        /// Get Version
        /// </summary>
        /// <returns>Version</returns>
        private string GetVersion()
        {
            var version = string.Empty;
            var versionNo = InverterInformation.GetInstance().GetInverterInfo().GetSoftVersion();

            // The plain decimal version is the result whenever the attribute read fails or does
            // not request zero padding.
            version = versionNo.ToString();

            const int NUMBER_OF_READ_DATA = 0;
            // This reads the display attributes of the software-version monitor parameter, which
            // tell whether, and to how many digits, the version is zero-padded.
            var attrCmdInfo = MemobusCommandCreator.CreateParameterAttributeCommandInfo(
                new[] { InverterInformation.GetInstance().GetFixedId().GetSoftVersion() }, NUMBER_OF_READ_DATA, false);
            var returnAttrCmdInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager()
                .SendCommand(attrCmdInfo, 1);
            if (0x9000 == returnAttrCmdInfo.GetReceiveResult())
            {
                var attributeList = returnAttrCmdInfo.GetCommand().GetReadData();
                var paraAccessAttribute = new NonContiguousAttribute(
                    AttributeData.ParameterType.Monitor, attributeList);
                var attributeCollection = paraAccessAttribute.GetAttributeDataList();
                foreach (var attributeData in attributeCollection)
                {
                    var padLeftNum =
                        attributeData.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.NumberOfDigits);
                    var zeroPadding =
                        attributeData.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.ZeroPadding);

                    // Zero padding
                    if (zeroPadding == 1 && padLeftNum != 0)
                    {
                        // For example, version 512 with a digit count of 5 becomes "00512".
                        // PadLeft never truncates, and if several attributes are returned, the
                        // last matching one wins.
                        version = versionNo.ToString().PadLeft(padLeftNum, '0');
                    }
                }
            }

            return version;
        }

        /// <summary>
        /// Get Inverter Unit
        /// </summary>
        /// <returns>Inverter Unit(Hex)</returns>
        private string GetInverterUnit()
        {
            // The method returns null when the read does not reply 0x9000, so the backup model's
            // unit can be null.
            string inverterUnit = null;
            const int READ_REG = 0x7002;
            const int READ_SIZE = 13;
            const int MONITOR_REG_CATEGORY = 49;
            var sb = new StringBuilder();

            string[] hexArray = { InverterInformation.GetInstance().GetFixedId().GetSelectInverterUnit() };
            // This is a single-register read of the fixed-ID address for the inverter unit, and it
            // uses the same command constants as the two mode getters below.
            var commandInfo = new MemobusCommandInfo(
                READ_REG,
                MONITOR_REG_CATEGORY,
                0, CommandCreator.MakeReadCommand(READ_SIZE, hexArray)
            );

            var returnResultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager()
                .SendCommand(commandInfo, 1);
            if (0x9000 == returnResultCommand.GetReceiveResult())
            {
                // The first word is converted to lower-case hexadecimal and padded to four digits,
                // so 0x2A becomes "002a".
                var hex = Convert.ToString(returnResultCommand.GetCommand().GetReadData()[0], 16);
                sb.Append(hex);
                inverterUnit = hex.PadLeft(4, '0');
            }

            return inverterUnit;
        }

        /// <summary>
        /// initial control mode selection
        /// </summary>
        /// <returns>initial control mode selection</returns>
        private string GetSelectControlMode()
        {
            // This is an empty string if the read fails. Otherwise it is the decimal value, or
            // "value" + colon resource + name when the division map has a name for it.
            var controlMode = "";
            var controlModeValue = 0;
            const int READ_REG = 0x7002;
            const int READ_SIZE = 13;
            const int MONITOR_REG_CATEGORY = 49;

            var controlModeString = InverterInformation.GetInstance().GetFixedId().GetControlMode();

            string[] hexArray = { controlModeString };
            var commandInfo = new MemobusCommandInfo(
                READ_REG,
                MONITOR_REG_CATEGORY,
                0, CommandCreator.MakeReadCommand(READ_SIZE, hexArray)
            );

            var returnResultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager()
                .SendCommand(commandInfo, 1);

            if (0x9000 == returnResultCommand.GetReceiveResult())
            {
                controlModeValue = returnResultCommand.GetCommand().GetReadData()[0];
                var valueNameString = controlModeValue.ToString();
                controlMode = valueNameString;

                controlModeString = controlModeString.ToLower();
                // The division map is keyed by the lower-cased parameter number, and then by the
                // value as a decimal string.
                var dictionaryValue = ApplicationInformation.GetInstance()
                    .GetParameterDivisionValueMap().ContainsKey(controlModeString)
                        ? ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[controlModeString]
                        : null;
                var valueName = dictionaryValue != null && dictionaryValue.ContainsKey(valueNameString)
                    ? dictionaryValue[valueNameString]
                    : null;

                // For example, a read value of 2 with a name entry becomes "2", the colon resource
                // and that name. Without an entry, it stays "2".
                if (valueName != null)
                {
                    controlMode = valueNameString + ResourceUtil.GetString(Strings.colon) + valueName;
                }
            }

            return controlMode;
        }

        /// <summary>
        /// Select Initialize Mode
        /// </summary>
        /// <returns>Select Initialize Mode</returns>
        private string GetSelectInitializeMode()
        {
            var initMode = "";
            int initModeValue;
            const int READ_REG = 0x7002;
            const int READ_SIZE = 13;
            const int MONITOR_REG_CATEGORY = 49;

            var initModeString = InverterInformation.GetInstance().GetFixedId().GetSelectInitializeMode();

            string[] hexArray = { initModeString };
            var commandInfo = new MemobusCommandInfo(
                READ_REG,
                MONITOR_REG_CATEGORY,
                0, CommandCreator.MakeReadCommand(READ_SIZE, hexArray)
            );

            var returnResultCommand = ApplicationInformation.GetInstance().GetInverterConnectionManager()
                .SendCommand(commandInfo, 1);
            // This follows the same read and naming rules as GetSelectControlMode, applied to the
            // initialize-mode parameter. It returns an empty string when the reply is not 0x9000.
            if (0x9000 == returnResultCommand.GetReceiveResult())
            {
                initModeValue = returnResultCommand.GetCommand().GetReadData()[0];
                var valueNameString = initModeValue.ToString();
                initMode = valueNameString;

                initModeString = initModeString.ToLower();
                var dictionaryValue = ApplicationInformation.GetInstance()
                                              .GetParameterDivisionValueMap().ContainsKey(initModeString)
                    ? ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[initModeString]
                    : null;
                string valueName = null;
                if (dictionaryValue != null)
                {
                    valueName = dictionaryValue.ContainsKey(valueNameString) ? dictionaryValue[valueNameString] : null;
                }

                if (valueName != null)
                {
                    initMode = valueNameString + ResourceUtil.GetString(Strings.colon) + valueName;
                }
            }

            return initMode;
        }

        /// <summary>
        /// E2PROM BACK UP READ
        /// </summary>
        /// <param name="data">parameterManager data</param>
        /// <returns>E2PROM READ result</returns>
        private bool ReadE2PromBackUpData(ParameterManagerData data)
        {
            var returnResult = 0;
            var appInfo = ApplicationInformation.GetInstance();
            var inverterInfo = InverterInformation.GetInstance();

            // The buffer is replaced on every call, so a second read never appends to the data
            // from a first read.
            data.SetE2pRomDataBuffer(new StringBuilder());

            var fixedIdInfoData = inverterInfo.GetFixedId();
            // 0xFFFF marks that fixed ID 1431 has not been read, and so the size register is
            // unknown.
            var eepromSizeRegNo = 0xFFFF;
            if (fixedIdInfoData.IsAlreadyReadFixedId(1431))
            {
                eepromSizeRegNo = fixedIdInfoData.GetFixedIdOldRegNo(1431);
            }

            // E2PROM SIZE READ
            var eepRomSize = -1;
            if (eepromSizeRegNo == 0xFFFF)
            {
                // Without a size register, a default size of 150 is used instead of reading one.
                eepRomSize = 150;
            }
            else
            {
                try
                {
                    var commandInfo =
                        MemobusCommandCreator.CreateRegReadCommandInfo(eepromSizeRegNo);
                    var returnCommandInfo = appInfo.GetInverterConnectionManager().SendCommand(commandInfo,
                        1);
                    returnResult = returnCommandInfo.GetReceiveResult();

                    LogUtil.d(logTag, "ReadE2PromBackUpData() ReadE2PROM SIZE:" + returnResult);

                    // A non-0x9000 reply fails the whole read at once. An exception is only logged
                    // here, leaves the size at -1, and is rejected by the check below.
                    if (returnResult == 0x9000)
                    {
                        eepRomSize = returnCommandInfo.GetCommand().GetReadData()[0];
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "ReadE2PromBackUpData", e);
                }
            }

            if (eepRomSize == -1)
            {
                LogUtil.d(logTag, "ReadE2PromBackUpData() eepRomSize -1");
                return false;
            }

            // The size is doubled to a byte count and split into 120-byte reads. For example, 150
            // gives 300 bytes: two reads of 120 and a last one of 60.
            var maxLoopCount = (eepRomSize * 2) / 120; // E2PROM READ Max 120Byte
            var loopRemainder = (eepRomSize * 2) % 120; // E2PROM READ Remainder
            // A remainder adds one more, shorter read. With 120 words, which is 240 bytes, there
            // is no remainder, so there are two reads and the last is a full 120 bytes.
            if (0 < loopRemainder)
            {
                maxLoopCount++;
            }

            var addSetCount = 0;
            for (var loopCount = 0; loopCount < maxLoopCount; loopCount++)
            {
                MemobusCommandInfo commandInfo;
                // Only the last read may be shorter. The offset moves forward in the non-last
                // branch only, so each read starts where the previous one ended.
                if (loopCount == maxLoopCount - 1)
                {
                    commandInfo =
                        MemobusCommandCreator.CreateE2promReadCommandInfo(addSetCount, 0 < loopRemainder ? loopRemainder : 120);
                }
                else
                {
                    commandInfo =
                        MemobusCommandCreator.CreateE2promReadCommandInfo(addSetCount, 120);
                    addSetCount = addSetCount + 120;
                }

                var returnCommandInfo = appInfo.GetInverterConnectionManager()
                    .SendCommand(commandInfo, 1);

                returnResult = returnCommandInfo.GetReceiveResult();
                LogUtil.d(logTag, "ReadE2PromBackUpData() ReadE2PROM:" + returnResult);

                // Each successful chunk is passed, in order, to SetReadEePromData2ParameterInfo
                // together with the data.
                if (returnResult == 0x9000)
                {
                    // Set ee prom data
                    this.SetReadEePromData2ParameterInfo(returnCommandInfo, data);
                }
                else
                {
                    // Any failed chunk stops the loop and returns false, leaving only the chunks
                    // read so far in the buffer.
                    return false;
                }
            }

            // A size of 0 runs no reads and still returns true, with an empty buffer.
            return true;
        }
    }
}
