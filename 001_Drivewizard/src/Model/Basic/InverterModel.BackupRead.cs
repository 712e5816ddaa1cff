/*
 * Reads backup data from a connected inverter for the save screen and stores it in a
 * ParameterManagerData: raw EEPROM words (plus a DWEZ block read in chunks), parameter and monitor
 * attributes, monitor show/hide flags and current values. The EEPROM handlers fill a receive map,
 * an attribute address list and comma-joined text buffers. ReadTargetParameterAttribute turns the
 * collected addresses into parameter numbers and creates backup items. ReadE2PromEdit encodes the
 * buffers and can move the model into the edit list. Value readers use the attributeData set by
 * the attribute readers, so attributes must be read first. Every request goes through the
 * connection manager's SendCommand, with numbers batched by GetMemobusSendData.
 */
using Drivewizard.Application;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Extension;
using DriveWizard.Model.Parameter;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Component.Memobus.Data.AttributeData;

namespace DriveWizard.Model.Basic
{
    /// <summary>保存画面独自型Model</summary>
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// DWEZデータ（機種EZ定義外データ）読み込み
        /// </summary>
        /// <param name="data">保存画面用管理オブジェクト</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool ReadDwezBackUpData(ParameterManagerData data)
        {
            bool result = true;
            // retVal holds the latest reply code and is only written to the log at the end; result
            // is what the caller receives.
            int retVal = 0x9001;
            MemobusCommandInfo sendEE;
            MemobusCommandInfo recvEE;
            ApplicationInformation applicationInfo = ApplicationInformation.GetInstance();
            FixedIdInfoData fixedIdInfoData = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId();

            // A fresh DWEZ buffer is set before anything is read, so it holds only the chunks read
            // by this call, including after an early return.
            data.SetE2pRomDwezDataBuffer(new StringBuilder());

            // CHGコマンド開始アドレスを取得
            int eepromEzAddrRegNo = 0xFFFF;
            // 0xFFFF marks that no register number is known. It stays in place unless fixed ID
            // 1434 has already been read.
            if (fixedIdInfoData.IsAlreadyReadFixedId(1434))
            {
                eepromEzAddrRegNo = fixedIdInfoData.GetFixedIdOldRegNo(1434);
            }

            int sendEzAddrStartAddress = -1;
            // With no register number, a fixed start address is used instead of asking the
            // inverter.
            if (eepromEzAddrRegNo == 0xFFFF)
            {
                sendEzAddrStartAddress = 608;
            }
            else
            {
                try
                {
                    // Reads one register. Word 0 of the reply becomes the EEPROM start address for
                    // the DWEZ read.
                    sendEE = MemobusCommandCreator.CreateRegReadCommandInfo(eepromEzAddrRegNo);
                    recvEE = applicationInfo.GetInverterConnectionManager().SendCommand(sendEE, 1);
                    retVal = recvEE.GetReceiveResult();

                    LogUtil.d(logTag, "ReadDwezBackUpData() ReadE2PROM EZ ADDRESS:" + retVal);
                    if (retVal == Component.Memobus.Constants.Result.Success)
                    {
                        sendEzAddrStartAddress = recvEE.GetCommand().GetReadData()[0];
                    }
                    else
                    {
                        // A failed reply ends the method before any EEPROM chunk is requested.
                        return false;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "ReadDwezBackUpData", e);
                }
            }

            // CHGコマンド開始データ数を取得
            int eepromEzSizeRegNo = 0xFFFF;
            // Same pattern as the start address: 0xFFFF stays unless fixed ID 1432 has been read,
            // and then the word count comes from that register.
            if (fixedIdInfoData.IsAlreadyReadFixedId(1432))
            {
                eepromEzSizeRegNo = fixedIdInfoData.GetFixedIdOldRegNo(1432);
            }

            int sendEzSizeStartSize = -1;
            // With no register number, a fixed word count is used.
            if (eepromEzSizeRegNo == 0xFFFF)
            {
                sendEzSizeStartSize = 640;
            }
            else
            {
                try
                {
                    sendEE = MemobusCommandCreator.CreateRegReadCommandInfo(eepromEzSizeRegNo);
                    recvEE = applicationInfo.GetInverterConnectionManager().SendCommand(sendEE, 1);
                    retVal = recvEE.GetReceiveResult();

                    LogUtil.d(logTag, "ReadDwezBackUpData() ReadE2PROM EZ SIZE:" + retVal);
                    if (retVal == Component.Memobus.Constants.Result.Success)
                    {
                        // Word 0 of this reply is the total number of words to read.
                        sendEzSizeStartSize = recvEE.GetCommand().GetReadData()[0];
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e2)
                {
                    LogUtil.e(logTag, "ReadDwezBackUpData", e2);
                }
            }

            // Splits the block into requests of at most 120 words, keyed by start address. Example
            // with start 608 and size 640: (608,120), (728,120), (848,120), (968,120), (1088,120),
            // (1208,40). A size of zero or less produces no chunks, and the method then returns
            // true.
            Dictionary<int, int> dwezRomDataList = new Dictionary<int, int>();
            int curSendEzAddr = sendEzAddrStartAddress;
            for (int dwezSendLength = 0; dwezSendLength < sendEzSizeStartSize;)
            {
                int dwezCmdWordSize = 0;
                int remainDwezSize = sendEzSizeStartSize - dwezSendLength;
                // Full 120-word requests are made while at least 120 words remain. The last
                // request takes whatever is left.
                if (remainDwezSize >= 120)
                {
                    dwezCmdWordSize = 120;
                }
                else
                {
                    dwezCmdWordSize = remainDwezSize;
                }

                dwezRomDataList.Add(curSendEzAddr, dwezCmdWordSize);
                // The next chunk starts right after this one, so the chunks cover the block with
                // no gaps or overlaps.
                curSendEzAddr += dwezCmdWordSize;
                dwezSendLength += dwezCmdWordSize;
            }

            foreach (KeyValuePair<int, int> kvp in dwezRomDataList)
            {
                int sendAddr = kvp.Key;
                int sendSize = kvp.Value;
                // Each chunk is sent as its own EEPROM read of sendSize words starting at
                // sendAddr.
                sendEE = MemobusCommandCreator.CreateE2promReadCommandInfo(sendAddr, sendSize);
                recvEE = applicationInfo.GetInverterConnectionManager().SendCommand(sendEE, 1);
                retVal = recvEE.GetReceiveResult();
                // On success the reply's words are parsed into the DWEZ maps and appended to the
                // DWEZ buffer, so the buffer grows one chunk at a time.
                if (retVal == Component.Memobus.Constants.Result.Success)
                {
                    // EEPROM(DWEZ)バッファー出力
                    SetReadEePromDwezData2ParameterInfo(recvEE, data);
                }
                else
                {
                    // Reading stops at the first failed chunk. Chunks already stored stay in the
                    // DWEZ buffer and maps.
                    result = false;
                    break;
                }
            }

            LogUtil.d(logTag, "ReadDwezBackUpData() ReadE2PROM:" + retVal);

            return result;
        }

        /// <summary>
        /// 受信データ格納
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="data">管理データ</param>
        protected void SetReadEePromData2ParameterInfo(MemobusCommandInfo info, ParameterManagerData data)
        {
            // The reply is a flat run of address/value pairs: even indexes hold an address and odd
            // indexes hold its value.
            int receiveDataSize = info.GetCommand().GetReadData().Length;
            StringBuilder strBuff = new StringBuilder();
            for (int i = 0; i < receiveDataSize; i++)
            {
                // At each odd index, the previous word (the address) is mapped to this word (its
                // value). The address is also recorded for the later attribute lookup. Example:
                // [10,5,11,7] maps 10→5 and 11→7.
                if (i % 2 != 0)
                {
                    data.SetReceiveMap(info.GetCommand().GetReadData()[i - 1], info.GetCommand().GetReadData()[i]);
                    data.SetAttributeParameterList(info.GetCommand().GetReadData()[i - 1]);
                }
                // Every word, addresses included, is written with a leading comma, so [10,5,11,7]
                // gives ",10,5,11,7". A trailing unpaired word is written but not mapped.
                strBuff.Append(",").Append(info.GetCommand().GetReadData()[i]);
            }
            // Text from each reply is added to the shared buffer, so several replies build one
            // string that starts with a comma.
            data.GetE2pRomDataBuffer().Append(strBuff);
        }

        /// <summary>
        /// 受信データ格納（DWEZ対象）
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="data">管理データ</param>
        protected void SetReadEePromDwezData2ParameterInfo(MemobusCommandInfo info, ParameterManagerData data)
        {
            // Same pairing as SetReadEePromData2ParameterInfo, but written to the DWEZ receive
            // map, the DWEZ attribute list and the DWEZ buffer, so the two data sets stay apart.
            int receiveDataSize = info.GetCommand().GetReadData().Length;
            StringBuilder strBuff = new StringBuilder();
            for (int i = 0; i < receiveDataSize; i++)
            {
                if (i % 2 != 0)
                {
                    data.SetDwezReceiveMap(info.GetCommand().GetReadData()[i - 1], info.GetCommand().GetReadData()[i]);
                    data.SetDwezAttributeParameterList(info.GetCommand().GetReadData()[i - 1]);
                }
                strBuff.Append(",").Append(info.GetCommand().GetReadData()[i]);
            }
            data.GetE2pRomDwezDataBuffer().Append(strBuff);
        }

        /// <summary>
        /// インバータ属性データ取得
        /// </summary>
        /// <param name="data">保存画面用管理オブジェクト</param>
        /// <returns>値読み込み結果</returns>
        protected int ReadTargetParameterAttribute(ParameterManagerData data)
        {
            // データベースからパラメータを取得
            foreach (int address in data.GetAttributeParameterList())
            {
                // Only the first parameter-info item with a matching address is used. An address
                // with no match adds nothing.
                foreach (DbParameterInfoModel.Item item in data.GetParameterInfoList().parameterList)
                {
                    if (address.Equals(item.address))
                    {
                        // A matched item whose parameter number is blank is skipped, so only
                        // readable numbers reach the parameter list.
                        if (string.IsNullOrWhiteSpace(item.parameterNo))
                        {
                            break;
                        }
                        data.GetParameterList().Add(item.parameterNo);
                        break;
                    }
                }
            }

            // The collected numbers are sent in batches of up to MonitoringAttributeMax each.
            List<MemobusSendDataInfo> sendList = GetMemobusSendData(Component.Memobus.Constants.MemobusConst.MonitoringAttributeMax, data.GetParameterList());
            // Returns the reply code of the last batch sent.
            return ReadAttribute(data, sendList, false);
        }

        /// <summary>
        /// 送信
        /// </summary>
        /// <param name="targetCommandSendMax">送信数</param>
        /// <param name="parameterList">パラメータリスト</param>
        /// <returns>送信</returns>
        protected List<MemobusSendDataInfo> GetMemobusSendData(int targetCommandSendMax, List<string> parameterList)
        {
            List<MemobusSendDataInfo> list = new List<MemobusSendDataInfo>();
            // Batch count is the list size divided by the batch size, rounded up. Example: 25
            // numbers with a batch size of 10 gives 2, plus 1 for the remainder, so 3. An empty
            // list gives 0 batches; a batch size of 0 throws on the division.
            int loopSplitNo = parameterList.Count() / targetCommandSendMax;
            if (0 < parameterList.Count() % targetCommandSendMax)
            {
                loopSplitNo += 1;
            }
            int curSos = 0;
            for (int i = 0; i < loopSplitNo; i++)
            {
                MemobusSendDataInfo data = new MemobusSendDataInfo();
                List<int> loopCountList = new List<int>();
                List<string> sendNoList = new List<string>();

                // targetCommandSendMax acts as the end index of the current window, and curSos as
                // its start.
                for (int j = curSos; j < targetCommandSendMax; j++)
                {
                    // Stops the last, partial batch at the end of the list.
                    if (j == parameterList.Count)
                    {
                        break;
                    }
                    sendNoList.Add(parameterList[j]);
                    loopCountList.Add(j);
                    curSos++;
                }

                // Records each number's position in the caller's list, so replies can be traced
                // back to it.
                int[] paramListIndex = new int[loopCountList.Count];
                for (int k = 0; k < loopCountList.Count; k++)
                {
                    paramListIndex[k] = loopCountList[k];
                }

                data.SetParamListIndex(paramListIndex);
                data.SetParamNo(sendNoList.ToArray());
                list.Add(data);
                // Moves the window end forward by the batch just taken. Example with 25 and 10:
                // windows 0–9, 10–19, then 20–24, where the list end stops the loop.
                targetCommandSendMax += loopCountList.Count;
            }

            return list;
        }

        /// <summary>
        /// インバータ属性データ読み込み
        /// </summary>
        /// <param name="data">保存画面用管理オブジェクト</param>
        /// <param name="sendDataList">送信データリスト</param>
        /// <param name="isMonitor">true:モニタ、false:パラメータ</param>
        protected int ReadAttribute(ParameterManagerData data, List<MemobusSendDataInfo> sendDataList, bool isMonitor)
        {
            // An empty batch list sends nothing and returns Success.
            int result = Component.Memobus.Constants.Result.Success;

            foreach (MemobusSendDataInfo sendData in sendDataList)
            {
                MemobusCommandInfo sendInfo = MemobusCommandCreator.CreateParameterAttributeCommandInfo(sendData.GetParamNo());
                MemobusCommandInfo receiveInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendInfo, 1);
                // Each batch overwrites result, so the returned code is that of the last batch,
                // and a failed batch does not stop later ones.
                result = receiveInfo.GetReceiveResult();

                LogUtil.d(logTag, "ReadAttribute() result:" + result);
                if (result == Component.Memobus.Constants.Result.Success)
                {
                    // The flag chooses the handler: parameter attributes create new backup items,
                    // while monitor attributes fill in items already in the edit list.
                    if (!isMonitor)
                    {
                        SetParameterAttribute(receiveInfo, data, isMonitor);
                    }
                    else
                    {
                        SetMonitorParameterAttribute(receiveInfo, data);
                    }
                }
                else
                {
                    data = null;
                }
            }
            return result;
        }

        /// <summary>
        /// パラメータ属性設定
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="data">保存画面用管理オブジェクト</param>
        /// <param name="isMonitor">true:モニタ、false:パラメータ</param>
        protected void SetParameterAttribute(MemobusCommandInfo info, ParameterManagerData data, bool isMonitor)
        {
            int[] readData = info.GetCommand().GetReadData();
            // Parses the raw reply into one attribute per requested register.
            NonContiguousAttribute noncontiguousattribute = new NonContiguousAttribute(ParameterType.Parameter, readData);

            // The category map is keyed by the first character of a parameter number and chooses
            // upper or lower case below.
            Dictionary<string, bool> CategoryIdCollectKeys = DbPagerCategory.GetCategoryIdCollectMap();
            Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap = DbPagerParameterSetting.GetParameterMap(false, false);

            int i = 0;
            // The register numbers line up with the attribute list, and i advances once for every
            // attribute so the two stay in step.
            int[] registersNo = info.GetCommand().GetRegistersNo();

            foreach (AttributeData attribute in noncontiguousattribute.GetAttributeDataList())
            {
                // Register numbers are turned into parameter numbers. An empty result means the
                // register has no parameter number, and it is skipped.
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registersNo[i++]);
                try
                {
                    if (!"".Equals(paramNo))
                    {
                        DbBackupParameterInfoModel.Item temporaryItem = new DbBackupParameterInfoModel.Item();
                        // Numbers shaped like two letters, a hyphen and two digits take their
                        // stored form from the inverter database's list. If that lookup gives
                        // nothing, parameterNo stays unset.
                        if (Regex.IsMatch(paramNo, @"^[a-zA-Z]{2}-[0-9]{2}$"))
                        {
                            InverterDbData inverterData = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData();
                            if (inverterData != null)
                            {
                                List<string> strs = inverterData.GetAllParameterNo();
                                if (strs != null && strs.Count > 0)
                                {
                                    string str = strs.GetData(paramNo);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        temporaryItem.parameterNo = str;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The first character chooses the case. A first character missing from
                            // the category map throws, which is caught below, so that attribute
                            // produces no item.
                            if (CategoryIdCollectKeys[paramNo.Substring(0, 1)])
                            {
                                temporaryItem.parameterNo = paramNo.ToUpper();
                            }
                            else
                            {
                                temporaryItem.parameterNo = paramNo.ToLower();
                            }
                        }
                        // The name comes from the parameter map keyed by the lower-case number. An
                        // unknown key or an unset number throws, and the catch below drops the
                        // item.
                        temporaryItem.parameterName = parameterMap[temporaryItem.parameterNo.ToLower()].parameterName;

                        // The raw value comes from the receive map filled from the EEPROM reply,
                        // looked up through the address of the first parameter-info item whose
                        // lower-case number matches.
                        foreach (DbParameterInfoModel.Item item in data.GetParameterInfoList().parameterList)
                        {
                            if (item.parameterNo.ToLower().Equals(paramNo))
                            {
                                temporaryItem.parameterValue = data.GetReceiveMap()[item.address].ToString();
                                if (isMonitor)
                                {
                                    // The monitor and parameter paths differ only in which display
                                    // converter turns the raw value into text.
                                    temporaryItem.parameterDisplayValue = MemobusUtils.ConvertDisplayValueByAttributeMonitor(attribute,
                                        paramNo, data.GetReceiveMap()[item.address].ToString(), false);
                                }
                                else
                                {
                                    temporaryItem.parameterDisplayValue = MemobusUtils.ConvertDisplayValueByAttribute(attribute,
                                        paramNo, data.GetReceiveMap()[item.address].ToString(), false);
                                }
                                break;
                            }
                        }

                        // An empty or whitespace unit name is stored as "".
                        string units = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap()[attribute.GetUnitId()];
                        temporaryItem.unitsName = string.IsNullOrWhiteSpace(units) ? "" : units;
                        temporaryItem.selectSetting = MemobusUtils.GetDialogType(attribute, paramNo);
                        temporaryItem.attributeData = attribute;
                        temporaryItem.parameterType = DbConstantInfo.ParameterType.Parameter;
                        // An item is added only when every step above succeeded for this
                        // attribute.
                        data.GetBackupModel().backupParameterList.Add(temporaryItem);
                    }
                }
                catch (Exception e)
                {
                    // A failure is logged for this attribute only. The loop goes on, and i has
                    // already moved on, so later registers still line up.
                    LogUtil.e(logTag, "SetParameterAttribute()", e);
                }
            }
        }

        /// <summary>
        /// モニタ属性設定
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="model">バックアップ保存画面管理オブジェクト</param>
        private void SetMonitorParameterAttribute(MemobusCommandInfo info, ParameterManagerData model)
        {
            int[] readData = info.GetCommand().GetReadData();
            // Monitor attributes are parsed the same way as parameter attributes, but with the
            // Monitor layout.
            NonContiguousAttribute noncontiguousattribute = new NonContiguousAttribute(ParameterType.Monitor, readData);

            int i = 0;
            int[] registersNo = info.GetCommand().GetRegistersNo();
            foreach (AttributeData attribute in noncontiguousattribute.GetAttributeDataList())
            {
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registersNo[i++]);
                // Only monitors already present in the edit list get attributes. i advances once
                // for every attribute, so the register numbers stay in step.
                foreach (DbBackupParameterInfoModel.Item item in model.GetBackupModelEditList().backupParameterList)
                {
                    if (!"".Equals(paramNo) && item.parameterNo.ToLower().Equals(paramNo.ToLower()))
                    {
                        string units = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap()[attribute.GetUnitId()];
                        item.unitsName = string.IsNullOrWhiteSpace(units) ? "" : units;
                        // Monitors always get dialog type 4, while parameters get theirs from
                        // GetDialogType.
                        item.selectSetting = 4;
                        item.attributeData = attribute;
                        item.parameterType = DbConstantInfo.ParameterType.MonitorParameter;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 情報の編集
        /// </summary>
        /// <param name="data">保存画面用管理オブジェクト</param>
        /// <param name="isFirst">true：初期</param>
        protected void ReadE2PromEdit(ParameterManagerData data, bool isFirst)
        {
            try
            {
                {   // 最初の"," 以降をBase64エンコードする
                    // The buffer starts with a comma, so its first character is dropped before
                    // encoding. Example: ",10,5" is encoded as "10,5".
                    string backUpDataString = data.GetE2pRomDataBuffer().ToString();
                    int stringLength = data.GetE2pRomDataBuffer().ToString().Length;
                    // An empty main buffer makes Substring throw. The exception is logged, and the
                    // DWEZ block below is then not reached.
                    string encodeTarget = backUpDataString.Substring(1, stringLength - 1);
                    data.GetBackupModel().backUpData = Base64Util.Encode(encodeTarget);
                }

                {   // 最初の"," 以降をBase64エンコードする(DWEZ)
                    string backUpDwezDataString = data.GetE2pRomDwezDataBuffer().ToString();
                    int stringLength = backUpDwezDataString.Length;
                    // If the DWEZ buffer is empty, an empty string is stored instead of encoding.
                    if (stringLength > 0)
                    {
                        string encodeTarget = backUpDwezDataString.Substring(1, stringLength - 1);
                        data.GetBackupModel().backUpDwezData = Base64Util.Encode(encodeTarget);
                    }
                    else
                    {
                        data.GetBackupModel().backUpDwezData = string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "ReadE2PromEdit()", e);
            }
            // Encoding is done first so that the model moved into the edit list carries the
            // encoded data. The model and both buffers are then reset for the next read.
            if (isFirst)
            {
                data.SetBackupModelEditList(data.GetBackupModel());
                data.SetBackupModel(new DbBackupParameterInfoModel());
                data.SetE2pRomDataBuffer(new StringBuilder());
                data.SetE2pRomDwezDataBuffer(new StringBuilder());
            }
        }

        /// <summary>
        /// モニタ	パラメータ表示隠し読み込み
        /// </summary>
        /// <param name="data">保存画面用管理オブジェクト</param>
        protected void ReadMonitorParameterShowHidden(ParameterManagerData data)
        {
            int retVal = 0x9001;
            List<string> allList = new List<string>();
            // Every monitor parameter in the database is first added to the edit list. Numbers the
            // inverter reports as hidden are removed further down.
            foreach (DbPagerParameterModel.Category category in DbPagerMonitorParameter.GetMonitorParameterList(false).categoryList)
            {
                foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory.Item item in subCategory.parameterList)
                    {
                        allList.Add(item.parameterNo);
                        DbBackupParameterInfoModel.Item temporaryItem = new DbBackupParameterInfoModel.Item();
                        temporaryItem.parameterNo = item.parameterNo;
                        temporaryItem.parameterName = item.parameterName;
                        temporaryItem.parameterId = item.parameterSrgKey.ToString();
                        temporaryItem.bitValue = BitUtils.CreateParameterBitInfo(ref item.bitInfoList);
                        data.GetBackupModelEditList().backupParameterList.Add(temporaryItem);
                    }
                }
            }

            // Show/hide flags are requested in batches of up to MonitoringShowHideMax numbers.
            List<MemobusSendDataInfo> sendListShowHide = GetMemobusSendData(Component.Memobus.Constants.MemobusConst.MonitoringShowHideMax, allList);
            for (int i = 0; i < sendListShowHide.Count; i++)
            {
                MemobusCommandInfo sendInfo = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(sendListShowHide[i].GetParamNo());

                MemobusCommandInfo receiveInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendInfo, 1);
                retVal = receiveInfo.GetReceiveResult();

                if (retVal == Component.Memobus.Constants.Result.Success)
                {
                    int[] readData = receiveInfo.GetCommand().GetReadData();
                    int[] registersNo = receiveInfo.GetCommand().GetRegistersNo();
                    // readData[j] is the flag for registersNo[j].
                    for (int j = 0; j < registersNo.Length; j++)
                    {
                        string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registersNo[j]);
                        DispData disp = new DispData(readData[j]);
                        if (disp.IsShow())    // 入力値＝１の場合、バックアップ元情報に追加する
                        {
                            // Only shown monitors go into the monitor list, which later decides
                            // whose attributes and values are read.
                            data.GetMonitorParameterList().Add(paramNo);
                        }
                        else
                        {
                            // 入力値＝０の場合、バックアップ元情報から削除する
                            for (int i2 = 0; i2 < data.GetBackupModelEditList().backupParameterList.Count; i2++)
                            {
                                // Only the first edit-list item with a matching number is removed.
                                // Items in failed batches are left in the edit list but not added
                                // to the monitor list.
                                if (paramNo.EqualsIgnoreCase(data.GetBackupModelEditList().backupParameterList[i2].parameterNo.ToLower()))
                                {
                                    data.GetBackupModelEditList().backupParameterList.RemoveAt(i2);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    data = null;
                }
            }
            // Only the reply code of the last batch is logged.
            LogUtil.d(logTag, "ReadMonitorParameterShowHidden() result:" + retVal);
        }

        /// <summary>
        /// モニタ	相対属性読み込み
        /// </summary>
        /// <param name="data">管理データ</param>
        private void ReadTargetMonitorParameterAttribute(ParameterManagerData data)
        {
            // Reads attributes for shown monitors with the monitor flag set, so edit-list items
            // get attributeData. This must happen before ReadMonitorParameterValue, which reads
            // that field.
            List<MemobusSendDataInfo> sendList = GetMemobusSendData(Component.Memobus.Constants.MemobusConst.MonitoringAttributeMax, data.GetMonitorParameterList());
            ReadAttribute(data, sendList, true);
        }

        /// <summary>
        /// モニタ値読み込み
        /// </summary>
        /// <param name="data">管理データ</param>
        private void ReadMonitorParameterValue(ParameterManagerData data)
        {
            int retVal = 0x9001;

            // Values are read by register number in show/hide-sized batches. A failed batch leaves
            // its items' values unset.
            List<MemobusSendDataInfo> sendList = GetMemobusSendData(Component.Memobus.Constants.MemobusConst.MonitoringShowHideMax, data.GetMonitorParameterList());
            foreach (MemobusSendDataInfo sendData in sendList)
            {
                MemobusCommandInfo sendinfo = MemobusCommandCreator.CreateNewRegReadCommandInfo(sendData.GetParamNo());

                MemobusCommandInfo receiveInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendinfo, 1);
                retVal = receiveInfo.GetReceiveResult();

                if (retVal == Component.Memobus.Constants.Result.Success)
                {
                    // The address map is rebuilt for each successful batch.
                    Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> list = GetBackupParameterList();
                    SetBackupMonitorParameterValue(receiveInfo, data, list);
                }
                else
                {
                    data = null;
                }
            }
            LogUtil.d(logTag, "ReadMonitorParameterValue() result:" + retVal);
        }

        /// <summary>
        /// データベースから値取得
        /// </summary>
        /// <returns>値マップ</returns>
        private Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetBackupParameterList()
        {
            // Builds a map from address (as text) to database item. When a monitor address appears
            // twice, the first item is kept.
            DbPagerParameterModel model = DbPagerMonitorParameter.GetMonitorParameterList(true);
            Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> addresssMap = new Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item>();
            foreach (DbPagerParameterModel.Category category in model.categoryList)
            {
                foreach (DbPagerParameterModel.Category.SubCategory subCategory in category.subCategoryList)
                {
                    foreach (DbPagerParameterModel.Category.SubCategory.Item item in subCategory.parameterList)
                    {
                        if (!addresssMap.ContainsKey(item.address.ToString()))
                        {
                            addresssMap.Add(item.address.ToString(), item);
                        }
                    }
                }
            }

            // DBに登録されていないアドレスも先に登録しておく
            foreach (KeyValuePair<string, DbPagerParameterModel.Category.SubCategory.Item> Unlisted in DbPagerParameterSetting.GetParameterMap(false, false))
            {
                DbPagerParameterModel.Category.SubCategory.Item item = Unlisted.Value;
                addresssMap.Add(item.address.ToString(), item);
            }
            return addresssMap;
        }

        /// <summary>
        /// モニタ値情報設定
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="model">管理データ</param>
        /// <param name="addresssMap">情報マップ</param>
        [SuppressMessage("Performane", "CA1826:Do not use Enumerable methods on indexable collections. Instead use the collection directly", Justification = "Advice by compiler is not appropriate")]
        private void SetBackupMonitorParameterValue(MemobusCommandInfo info, ParameterManagerData model, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> addresssMap)
        {
            int[] registersNo = info.GetCommand().GetRegistersNo();
            int[] readData = info.GetCommand().GetReadData();
            // registersNo[i] and readData[i] describe the same register.
            for (int i = 0; i < registersNo.Length; i++)
            {
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registersNo[i]);
                int value = readData[i];
                foreach (DbBackupParameterInfoModel.Item item in model.GetBackupModelEditList().backupParameterList)
                {
                    // The value is stored only on the first edit-list item whose number matches,
                    // ignoring case.
                    if (!"".Equals(paramNo) && paramNo.ToLower().Equals(item.parameterNo.ToLower()))
                    {
                        // The raw value is always stored. The display text below is chosen by
                        // attribute and parameter type.
                        item.parameterValue = value.ToString();
                        string parameterValue = "";

                        // チェックビット
                        if (item.attributeData.GetAttributeDetailValue(AttributeData.MonAttrEnum.AlarmCode) != 0)
                        {
                            // For alarm-code monitors, 0 with no unit name shows "----". Any other
                            // case shows the alarm message for the value.
                            if (value == 0)
                            {
                                if (!string.IsNullOrWhiteSpace(item.unitsName))
                                {
                                    parameterValue = MessageAlarmInfoUtil.GetAlarmMessage(value.ToString());
                                }
                                else
                                {
                                    parameterValue = "----";
                                }
                            }
                            else
                            {
                                parameterValue = MessageAlarmInfoUtil.GetAlarmMessage(value.ToString());
                            }
                        }
                        // パラメータ除算定数
                        else if (DbPagerMonitorParameter.CheckParameterDivisionConstValue(
                          Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), paramNo) == 0)
                        {
                            // Within the no-division-constant branch, the output current is shown
                            // as a normalized current value.
                            if (paramNo.ToLower().Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetOutputCurrent()))
                            {
                                parameterValue = NumericalUtils.GetNormCurrentValue(value).ToString();
                            }
                            // 可変パラメータ/固定パラメータ対応
                            else if (paramNo.ToLower().Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetOpeError().ToLower()))
                            {
                                bool isReachDesign = false;
                                // The operation-error monitor holds an address. When
                                // GetOpeErrorParameterValue allows it, that address is looked up
                                // in the map and shown as number, colon resource and name.
                                // Otherwise it shows "----".
                                if (GetOpeErrorParameterValue())
                                {
                                    // The key is the value written as a decimal string, which
                                    // matches how the map keys were built.
                                    addresssMap.TryGetValue(value.ToString(), out DbPagerParameterModel.Category.SubCategory.Item parameterItemModel);
                                    if (parameterItemModel != null)
                                    {
                                        parameterValue = parameterItemModel.parameterNo + ResourceUtil.GetString(ResourceDefine.Strings.colon) + parameterItemModel.parameterName;
                                        isReachDesign = true;
                                    }
                                }
                                if (!isReachDesign)
                                {
                                    parameterValue = "----";
                                }
                            }
                            else if (item.attributeData.GetDisplayAttributeDetailValue(MonDisplayAttrEnum.Base) == 2)
                            {
                                // A display base of 2 shows the value through the item's bit
                                // definitions.
                                parameterValue = BitUtils.CreateBitValue(value, item.bitValue);
                            }
                            else
                            {
                                parameterValue = MemobusUtils.ConvertDisplayValueByAttributeMonitor(item.attributeData, paramNo, value.ToString(), false);
                            }
                        }
                        else
                        {
                            // Monitors with division constants show a named choice. Example: value
                            // 3 with name N gives "3", the colon resource string, then N. A blank
                            // name falls back to NoSelectionData.
                            string divisionConstName = DbPagerMonitorParameter.GetParameterDivisionConstName(
                              Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), paramNo, value.ToString());
                            string result;
                            if (string.IsNullOrWhiteSpace(divisionConstName))
                            {
                                result = ParameterUtils.NoSelectionData(value.ToString());
                            }
                            else
                            {
                                result = value.ToString() + ResourceUtil.GetString(ResourceDefine.Strings.colon) + divisionConstName;
                            }
                            parameterValue = result.ToString();
                        }
                        // Every matched item gets display text; the branches above leave it as ""
                        // only when no branch sets it.
                        item.parameterDisplayValue = parameterValue;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// パラメータ値を取得する
        /// </summary>
        /// <param name="data">パラメータ情報</param>
        private void ReadParameterValue(ParameterManagerData data)
        {
            // Reads current values of the numbers in the parameter list in show/hide-sized
            // batches. It depends on SetParameterAttribute having created backup items with
            // attributeData.
            List<MemobusSendDataInfo> sendList = GetMemobusSendData(Component.Memobus.Constants.MemobusConst.MonitoringShowHideMax, data.GetParameterList());
            foreach (MemobusSendDataInfo sendData in sendList)
            {
                MemobusCommandInfo sendinfo = MemobusCommandCreator.CreateNewRegReadCommandInfo(sendData.GetParamNo());

                MemobusCommandInfo receiveInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendinfo, 1);
                if (receiveInfo.GetReceiveResult() == Component.Memobus.Constants.Result.Success)
                {
                    // Replies update the matching items in the current backup model, not in the
                    // edit list.
                    SetVerfyParameterValue(receiveInfo, data);
                }
                else
                {
                    data = null;
                }
            }
        }

        /// <summary>
        /// 一致データを情報に格納する。
        /// </summary>
        /// <param name="info">受信データ</param>
        /// <param name="data">管理データ</param>
        private void SetVerfyParameterValue(MemobusCommandInfo info, ParameterManagerData data)
        {
            int[] registersNo = info.GetCommand().GetRegistersNo();
            int[] readData = info.GetCommand().GetReadData();
            for (int i = 0; i < registersNo.Length; i++)
            {
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registersNo[i]);
                int value = readData[i];
                // Each reply is matched to the first backup item with the same parameter number,
                // and a reply with no match is ignored.
                int index = data.GetBackupModel().backupParameterList.FindIndex(item => paramNo.EqualsIgnoreCase(item.parameterNo.ToLower()));
                if (!"".Equals(paramNo) && index >= 0)
                {
                    DbBackupParameterInfoModel.Item temporaryItem = data.GetBackupModel().backupParameterList[index];
                    // attributeData must already be set on the item, because both the unit and the
                    // display text come from it.
                    string units = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap()[temporaryItem.attributeData.GetUnitId()];
                    temporaryItem.unitsName = string.IsNullOrWhiteSpace(units) ? "" : units;
                    temporaryItem.parameterValue = value.ToString();
                    temporaryItem.parameterDisplayValue = MemobusUtils.ConvertDisplayValueByAttribute(temporaryItem.attributeData, paramNo, value.ToString(), false);
                }
            }
        }

        /// <summary>
        /// インバータユニット名を取得する
        /// </summary>
        /// <returns>検索結果</returns>
        public async Task<SelectInverterUnitData> GetInverterUnitAsync()
        {
            LogUtil.d(logTag, "GetInverterUnitAsync() start");
            // The work runs on a thread-pool task, and the caller awaits its result.
            SelectInverterUnitData unitData = await Task.Run<SelectInverterUnitData>(async () =>
            {
                SelectInverterUnitData resData = new SelectInverterUnitData();
                // The error event is the default. It changes only when a unit is found or the read
                // is cancelled.
                Event result = Event.READ_ERROR_SELECT_INVERTER_UNIT;

                {   // TaskCancelToken作成
                    // A cancel token is created before the read, so a cancellation during
                    // GetInverterUnit can be detected.
                    await CreateTaskCancelToken();
                }

                string unit = null;
                resData.SetSelectInverterUnit(unit);

                try
                {
                    // A null unit leaves the error event in place, with the unit unset.
                    unit = GetInverterUnit();
                    if (unit != null)
                    {
                        resData.SetSelectInverterUnit(unit);
                        result = Event.READ_SELECT_INVERTER_UNIT;
                    }

                    // Checked after the read, so a cancellation that arrives while reading is
                    // reported as cancel even if a unit was found.
                    IsTaskCancel();
                }
                catch (OperationCanceledException)
                {
                    // An OperationCanceledException sets the cancel event. Any other exception is
                    // logged and keeps the error event.
                    result = Event.READ_CANCEL_SELECT_INVERTER_UNIT;
                    LogUtil.e(logTag, "GetInverterUnit() TaskCancel");
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "GetInverterUnit Exception ", e);
                }

                // The event is always set before return, so callers can rely on GetResult.
                resData.SetResult(result);

                // TaskCancelToken解除
                DiscardCancelToken();
                // The cancel token is released before the data is returned.
                return resData;
            });
            LogUtil.d(logTag, "GetInverterUnitAsync() End " + unitData.GetResult());
            return unitData;
        }
    }
}
