/*
 * Reads and writes inverter registers over Memobus for the shared inverter model, returning result
 * codes, data holders or InverterEvent values. Most public methods push the work onto Task.Run,
 * where a private worker builds a command, sends it through the connection manager from
 * ApplicationInformation and reads its receive result. Each CreateTaskCancelToken call is paired
 * with a DiscardCancelToken call on the same path, and the workers turn OperationCanceledException
 * into Cancel and any other exception into Failure. Model and software-version reads store their
 * outcome in the InverterInformation singleton. Parameter writes first read the communication
 * enter-function setting from the inverter and may wrap the write in a temporary change of that
 * setting.
 */
using Drivewizard.Application;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// インバータ共通処理を行うModelクラス。
    /// </summary>
    public partial class InverterModel : ModelBase
    {
        #region 新レジスタI/F指令（押し下げ指令) 
        /// <summary>
        /// Writes a block of registers in one command and, when isEnter is set, sends an Enter
        /// command afterwards. It returns a Constants.Result code as an int and does not throw: a
        /// cancellation becomes RESULT_CANCEL and any other exception becomes RESULT_ERROR.
        /// </summary>
        private async Task<int> WriteRegAddress(int[] address, int[] writeValue, bool isEnter)
        {
            // Creates the cancel token before the try block. DiscardCancelToken after the catches
            // pairs with it and is reached on success, cancel and failure alike, because both
            // catches swallow their exception.
            await CreateTaskCancelToken();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "WriteRegAddress start");
                //メモバス通信送信処理(新レジスタI/F指令)
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateRegWriteCommandInfo(address, writeValue);
                // SendCommand returns the command info directly rather than a Task, so this thread
                // blocks until the reply is in. The returned object carries the inverter's receive
                // result.
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "WriteRegAddress SendCommand");

                //メモバス通信送信処理(新レジスタI/F指令の結果取得)
                result = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");

                // Cancellation checkpoint after the write reply. An OperationCanceledException
                // raised here skips the Enter command and lands in the catch that returns Cancel.
                IsTaskCancel();

                // A failed write is only logged, not returned early, so the Enter command below is
                // still sent when isEnter is set.
                if (Component.Memobus.Constants.Result.Success != result)
                {
                    LogUtil.e(logTag, "WriteRegAddressAsync() Error:" + result);
                }
                //エンタ指定有りの場合
                //実際には新レジスタI/Fでは不要だが、旧レジスタI/F指令と統一したい
                if (isEnter)
                {
                    LogUtil.d(logTag, "WriteRegAddress エンタ指令 start");
                    //メモバス通信送信処理(エンタ指令)
                    MemobusCommandInfo cmdEnter = MemobusCommandCreator.CreateEnterCommandInfo();
                    MemobusCommandInfo commandInfoEnter = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmdEnter, 1 /*無限リトライ*/);
                    LogUtil.d(logTag, "WriteRegAddress SendCommand");

                    //メモバス通信送信処理(エンタ指令の結果取得)
                    int resultEnter = commandInfoEnter.GetReceiveResult();
                    // Worked cases: a write Failure followed by an Enter Success still returns
                    // Failure, while a write Success followed by an Enter Failure returns Failure.
                    if (Component.Memobus.Constants.Result.Success == result)
                    {
                        result = resultEnter;
                    }
                    LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");
                }
                // Second checkpoint, so a cancellation noticed after the Enter exchange still
                // turns a successful result into Cancel.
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

            LogUtil.d(logTag, "WriteRegAddress end:" + result);
            // Runs on every path that got past CreateTaskCancelToken, since neither catch
            // rethrows.
            DiscardCancelToken();
            return result;
        }

        /// <summary>
        /// 新レジスタI/F指令(押し下げ指令)
        /// </summary>
        /// <param name="address">レジスタI/Fアドレス</param>
        /// <param name="writeValue">書込みデータ</param>
        /// <param name="isEnter">Enter実行するか（実際には新レジスタI/Fでは不要だが、旧レジスタI/F指令と統一したい為）</param>
        /// <returns>結果　</returns>
        public async Task<int> WriteRegAddressAsync(int address, int[] writeValue, bool isEnter)
        {
            LogUtil.d(logTag, "WriteRegAddressAsync start");
            //非同期実行する
            int result = await Task.Run(async () =>
            {
              // The int address argument selects the single-address overload of WriteRegAddress
              // over the int[] one. Its result code, including Cancel and Failure, is passed
              // through unchanged.
              return await WriteRegAddress(address, writeValue, isEnter);
            });
            LogUtil.d(logTag, "WriteRegAddressAsync end:" + result);
            return result;
        }
        #endregion

        #region 新レジスタI/F指令（書込み単一) 
        /// <summary>
        /// Writes writeValue starting at one register address. Its behaviour matches the int[]
        /// overload: the Enter result counts only when the write succeeded, and all exceptions are
        /// mapped to result codes.
        /// </summary>
        private async Task<int> WriteRegAddress(int address, int[] writeValue, bool isEnter)
        {
            // Same token lifetime as the block-write overload: the token is created here and
            // discarded after the catches.
            await CreateTaskCancelToken();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "WriteRegAddress start");
                //メモバス通信送信処理(新レジスタI/F指令)
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateRegWriteCommandInfo(address, writeValue);
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "WriteRegAddress SendCommand");

                //メモバス通信送信処理(新レジスタI/F指令の結果取得)
                result = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");

                // Checked before the Enter step, as in the block overload, so a cancellation seen
                // here skips the Enter command entirely.
                IsTaskCancel();

                if (Component.Memobus.Constants.Result.Success != result)
                {
                    LogUtil.e(logTag, "WriteRegAddressAsync() Error:" + result);
                }
                //エンタ指定有りの場合
                //実際には新レジスタI/Fでは不要だが、旧レジスタI/F指令と統一したい
                if (isEnter)
                {
                    LogUtil.d(logTag, "WriteRegAddress Enter start");
                    //メモバス通信送信処理(エンタ指令)
                    MemobusCommandInfo cmdEnter = MemobusCommandCreator.CreateEnterCommandInfo();
                    MemobusCommandInfo commandInfoEnter = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmdEnter, 1 /*無限リトライ*/);
                    LogUtil.d(logTag, "WriteRegAddress SendCommand");

                    //メモバス通信送信処理(エンタ指令の結果取得)
                    int resultEnter = commandInfoEnter.GetReceiveResult();
                    if (Component.Memobus.Constants.Result.Success == result)
                    {
                        result = resultEnter;
                    }
                    LogUtil.d(logTag, "WriteRegAddress GetReceiveResult");
                }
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

            LogUtil.d(logTag, "WriteRegAddress end:" + result);
            DiscardCancelToken();
            return result;
        }
        #endregion

        #region 新レジスタI/F単一書込み 
        /// <summary>
        /// Writes one value to one register address on a pool thread and returns the worker's
        /// result code unchanged. This path has no Enter step.
        /// </summary>
        public async Task<int> SingleWriteRegAddressAsync(int address, int writeValue)
        {
            LogUtil.d(logTag, "SingleWriteRegAddressAsync start");
            //非同期実行する
            int result = await Task.Run(async () =>
            {
                return await SingleWriteRegAddress(address, writeValue);
            });
            LogUtil.d(logTag, "SingleWriteRegAddressAsync end:" + result);
            return result;
        }

        private async Task<int> SingleWriteRegAddress(int address, int writeValue)
        {
            // In stub mode this returns Success before any token is created, so nothing is sent
            // and no DiscardCancelToken call is needed.
            if (DebugUtil.IsStubMode())
            {
                return Component.Memobus.Constants.Result.Success;
            }
            await CreateTaskCancelToken();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "SingleWriteRegAddress start");
                //メモバス通信送信処理(新レジスタI/F指令)
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateSingleRegWriteCommandInfo(address, writeValue);
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "SingleWriteRegAddress SendCommand");

                //メモバス通信送信処理(新レジスタI/F指令の結果取得)
                result = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "SingleWriteRegAddress GetReceiveResult");

                // A non-success reply is logged and returned as it is. Only exceptions are
                // remapped to Cancel or Failure.
                if (Component.Memobus.Constants.Result.Success != result)
                {
                    LogUtil.e(logTag, "SingleWriteRegAddress() Error:" + result);
                }

                // This is the only cancellation check in the method and comes after the reply has
                // been read, so a cancellation here replaces even a Success with Cancel.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "SingleWriteRegAddress TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "SingleWriteRegAddress Exception" + e);
            }

            LogUtil.d(logTag, "SingleWriteRegAddress end:" + result);
            DiscardCancelToken();
            return result;
        }
        #endregion

        #region 機種情報読込み
        /// <summary>
        /// 機種情報読込み
        /// モデルコードと、ソフトウェアのバージョン番号を読み込む
        /// </summary>
        /// <returns>読み込みの結果</returns>
        public async Task<int> ReadModelInfoAsync()
        {
            LogUtil.d(logTag, "ReadModelInfoAsync Start");
            int result = await Task.Run(async () =>
            {
                return await ReadModelInfo();
            });
            LogUtil.d(logTag, "ReadModelInfoAsync End:" + result);
            return result;
        }

        /// <summary>
        /// Reads the model code and then the software-version display attributes and stores both in
        /// InverterInformation. It returns the result of the last command it sent.
        /// </summary>
        private async Task<int> ReadModelInfo()
        {
            await CreateTaskCancelToken();

            // 戻り値の機種コードとソフトウェアNO.を格納する文字列
            string modelNo = null;
            // Left unassigned because the try body and both catches each assign it before the
            // return.
            int result;
            try
            {
                // 機種コードを取得するコマンド情報を作成
                string controlMode = InverterInformation.GetInstance().GetFixedId().GetControlMode();
                string[] paramNoList = new string[] { controlMode };
                // Builds the model-code read directly with MemobusCommandInfo and CommandCreator
                // rather than through MemobusCommandCreator. Its item list holds only the
                // control-mode parameter.
                MemobusCommandInfo cmd = new MemobusCommandInfo(
                                                    28674
                                                  , 49
                                                  , 0
                                                  , CommandCreator.MakeReadCommand(
                                                    13,
                                                    paramNoList));

                // 機種コードを取得
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1);
                result = commandInfo.GetReceiveResult();

                IsTaskCancel();

                if (Component.Memobus.Constants.Result.Success == result)
                {
                    // 取得した機種コードを、取得した値の論理値とする
                    int modelDataValue = commandInfo.GetCommand().GetReadData()[0];
                    string modelDataValueStr = modelDataValue.ToString();
                    modelNo = modelDataValueStr;

                    // 論理名->物理名に変換する
                    controlMode = controlMode.ToLower();
                    Dictionary<string, Dictionary<string, string>> divisionValueMap = ApplicationInformation.GetInstance().GetParameterDivisionValueMap();
                    // Each lookup step is guarded, so a null or empty map, an unknown control mode
                    // or an unknown code leaves modelNo as the bare number. Example: code 2, with
                    // an entry "2" -> name under the lowercased mode key, gives "2", then the
                    // resource string named colon, then name.
                    if (divisionValueMap != null && divisionValueMap.Count > 0
                        && divisionValueMap.ContainsKey(controlMode)
                        && divisionValueMap[controlMode] != null
                        && divisionValueMap[controlMode].ContainsKey(modelDataValueStr)
                        && divisionValueMap[controlMode][modelDataValueStr] != null)
                    {
                        modelNo = modelDataValueStr + ResourceUtil.GetString(ResourceDefine.Strings.colon) + divisionValueMap[controlMode][modelDataValueStr];
                    }
                }

                // Stored even when the read failed. In that case modelNo is still null and null is
                // passed.
                InverterInformation.GetInstance().GetInverterInfo().SetControlMode(modelNo);


                // The version read is attempted only after a successful model read, so a failed
                // model read is the code the method returns.
                if (Component.Memobus.Constants.Result.Success == result)
                {
                    // ソフトウェアのバージョン番号を取得するコマンド情報を作成
                    var softVersion = InverterInformation.GetInstance().GetInverterInfo().GetSoftVersion();
                    var softVersionStr = softVersion.ToString();
                    // Requests attribute data for the fixed id's software-version parameter
                    // number, replacing the model-read command in cmd.
                    cmd = MemobusCommandCreator.CreateParameterAttributeCommandInfo(new string[] { InverterInformation.GetInstance().GetFixedId().GetSoftVersion() }, 0, false);

                    // ソフトウェアのバージョンを取得
                    commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1);
                    result = commandInfo.GetReceiveResult();
                    IsTaskCancel();
                    if (Component.Memobus.Constants.Result.Success == result)
                    {
                        int[] responseBufData = commandInfo.GetCommand().GetReadData();
                        // 非連続の属性情報リスト
                        NonContiguousAttribute nonContiguousAttribute
                            = new NonContiguousAttribute(AttributeData.ParameterType.Monitor, responseBufData);

                        // The reply is parsed as monitor-type attributes, so each entry exposes
                        // the digit count and the zero-padding flag used below.
                        IList<AttributeData> attributeList = nonContiguousAttribute.GetAttributeDataList();
                        foreach (var attribute in attributeList)
                        {
                            int numberOfDigit
                                = attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.NumberOfDigits);

                            // Padding applies only when the zero-padding flag is 1 and the digit
                            // count is nonzero. With several attributes, the last one that
                            // qualifies decides. Example: version 123 with 5 digits gives "00123";
                            // with the flag at 0 it stays "123".
                            if (attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.ZeroPadding) == 1
                                && numberOfDigit != 0)
                            {
                                char zeroChar = '0';
                                softVersionStr = softVersion.ToString().PadLeft(numberOfDigit, zeroChar);

                            }
                        }

                        // 取得したバージョン番号を取得した値の論理値とする
                        InverterInformation.GetInstance().GetInverterInfo().SetSoftVersionStr(softVersionStr);
                    }
                    else
                    {
                        // A failed version read is only logged. Its code becomes the method
                        // result, and the stored version string is left as it was.
                        LogUtil.d(logTag, "ReadModelInfo() SoftawreNo Error:" + result);
                    }
                }

                // ModelNoが取得出来なかった場合はDBから取得する
                var modelNo2 = InverterInformation.GetInstance().GetInverterInfo().GetModelNo();
                // This fallback runs whatever the two reads returned. An empty or whitespace model
                // number is replaced by the one from the backup-parameter database model, and the
                // value is written back either way.
                if (string.IsNullOrWhiteSpace(modelNo2))
                {
                    modelNo2 = DbBackupParameterInfo.CreateBackupParamModel().modelNo;
                }
                InverterInformation.GetInstance().GetInverterInfo().SetModelNo(modelNo2);

                // Final cancellation check, made after all stored values have been updated, so a
                // cancellation here returns Cancel without undoing them.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadModelInfo TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadModelInfo Exception" + e);
            }

            // Reached on success, cancel and failure alike, since both catches swallow their
            // exception.
            DiscardCancelToken();
            return result;
        }
        #endregion

        #region 運転指令/周波数指令 読込
        /// <summary>
        /// Reads the frequency-reference and run-command selection parameters in one new-register
        /// read and copies them into a result object.
        /// </summary>
        public async Task<ResultReadFreqRunOperationData> ReadFreqRunOperationAsync()
        {
            LogUtil.d(logTag, "ReadFreqRunOperationAsync Start");

            ResultReadFreqRunOperationData resData = new ResultReadFreqRunOperationData();
            // Defaults to Cancel, so any read result other than Success or Failure is reported as
            // Cancel, with the data fields left at their defaults.
            resData.result = Component.Memobus.Constants.Result.Cancel;

            // The code below reads data[0] as the frequency selection and data[1] as the run
            // selection, matching the order of this array. Reordering it swaps the two fields.
            string[] readItems = new string[] { InverterInformation.GetInstance().GetFixedId().GetSelectFreqOperation()
                                              , InverterInformation.GetInstance().GetFixedId().GetSelectRunOperation() };

            ReadNewRegAddressData readNewRegAddressData = await ReadNewRegAddressAsync(readItems);
            int result = readNewRegAddressData.GetResult();
            if (Component.Memobus.Constants.Result.Success == result)
            {
                resData.result = result;
                resData.freqOperation = readNewRegAddressData.GetData()[0];
                resData.runOperation = readNewRegAddressData.GetData()[1];
            }
            else if (Component.Memobus.Constants.Result.Failure == result)
            {
                resData.result = result;
            }

            LogUtil.d(logTag, "ReadFreqRunOperationAsync End");

            return resData;
        }
        #endregion

        #region 設定値保存時のエンタ操作有無確認
        /// <summary>
        /// Reads the communication enter-function parameter and turns the outcome into an
        /// InverterEvent for the caller.
        /// </summary>
        public async Task<InverterEvent.Event> ReadEnterFunctionSelectionAsync()
        {
            LogUtil.d(logTag, "ReadEnterFunctionSelectionAsync Start");

            InverterEvent.Event retEvent;

            string[] readItems = new string[] { InverterInformation.GetInstance().GetFixedId().GetCommunicationEnterFunction() };

            ReadNewRegAddressData readNewRegAddressData = await ReadNewRegAddressAsync(readItems);

            switch (readNewRegAddressData.GetResult())
            {
                case Component.Memobus.Constants.Result.Success:
                    // Only zero maps to FUNCTION_0. Any nonzero value, not just 1, maps to
                    // FUNCTION_1.
                    if (readNewRegAddressData.GetData()[0] == 0)
                    {
                        retEvent = InverterEvent.Event.READ_COMMUNICATION_ENTER_FUNCTION_0;
                    }
                    else
                    {
                        retEvent = InverterEvent.Event.READ_COMMUNICATION_ENTER_FUNCTION_1;
                    }
                    break;

                case Component.Memobus.Constants.Result.Failure:
                    retEvent = InverterEvent.Event.READ_COMMUNICATION_ERROR;
                    break;

                // Any other result code, Cancel included, is reported as a cancel event.
                default:
                    retEvent = InverterEvent.Event.READ_COMMUNICATION_CANCEL;
                    break;
            }

            LogUtil.d(logTag, "ReadEnterFunctionSelectionAsync End " + retEvent);

            return retEvent;
        }

        #endregion

        #region 新レジスタI/F指令（引き込み指令)
        /// <summary>
        /// Runs the read on a pool thread and brackets it with the cancel token pair.
        /// ReadNewRegAddress calls IsTaskCancel but neither creates nor discards the token itself.
        /// </summary>
        public async Task<ReadNewRegAddressData> ReadNewRegAddressAsync(string[] data)
        {
            LogUtil.d(logTag, "ReadNewRegAddressAsync start");
            //非同期で実行
            ReadNewRegAddressData readData = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                // ReadNewRegAddress catches every exception, so the DiscardCancelToken call on the
                // next line is always reached once the read has run.
                ReadNewRegAddressData resData = ReadNewRegAddress(data);
                DiscardCancelToken();
                return resData;
            });
            LogUtil.d(logTag, "ReadNewRegAddressAsync end:" + readData.GetResult());
            return readData;
        }

        /// <summary>
        /// 新レジスタI/F読込み
        /// </summary>
        /// <param name="data">読み込みアドレスに入っている論理パラメータNoの配列</param>
        /// <returns>読み込みデータ</returns>
        private ReadNewRegAddressData ReadNewRegAddress(string[] data)
        {
            // Returned on every path. Its data is set only on a successful reply, so callers must
            // check GetResult before GetData.
            ReadNewRegAddressData readData = new ReadNewRegAddressData();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "ReadNewRegAddress start");
                //メモバス通信送信処理
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateNewRegReadCommandInfo(data);
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "ReadNewRegAddress SendCommand");

                //メモバス通信送信処理(結果取得)
                int resultReceiveinverterInfo = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "ReadNewRegAddress GetReceiveResult");
                // A non-success receive code is collapsed to Failure. Together with the two
                // catches, this means callers only ever see Success, Failure or Cancel from this
                // method.
                if (Component.Memobus.Constants.Result.Success != resultReceiveinverterInfo)
                {
                    LogUtil.e(logTag, "ReadNewRegAddress() Error:" + result);
                    result = Component.Memobus.Constants.Result.Failure;
                }
                else
                {
                    //読込み値取得
                    readData.SetData(commandInfo.GetCommand().GetReadData());
                    result = Component.Memobus.Constants.Result.Success;
                }

                // Checked after the data has been stored, so a Cancel result may still come with
                // the received values in readData.
                IsTaskCancel();

            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadNewRegAddress() TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadNewRegAddress() Exception" + e);
            }

            LogUtil.d(logTag, "ReadNewRegAddress end:" + result);

            readData.SetResult(result);
            return readData;
        }
        #endregion

        #region 旧レジスタI/F指令（保持モニタ)
        /// <summary>
        /// Same wrapper pattern as ReadNewRegAddressAsync, here for an old-register-interface read
        /// of one logical parameter number.
        /// </summary>
        public async Task<ReadOldRegAddressData> ReadOldRegAddressAsync(string paramNo)
        {
            LogUtil.d(logTag, "ReadOldRegAddressAsync start");
            //非同期で実行
            ReadOldRegAddressData readData = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                ReadOldRegAddressData resData = ReadOldRegAddress(paramNo);
                DiscardCancelToken();
                return resData;
            });
            LogUtil.d(logTag, "ReadOldRegAddressAsync end:" + readData.GetResult());
            return readData;
        }

        /// <summary>
        /// 旧レジスタI/F読込み(保持モニタ）
        /// </summary>
        /// <param name="paramNo">読み込む論理パラメータNo</param>
        /// <returns>読み込みデータ</returns>
        private ReadOldRegAddressData ReadOldRegAddress(string paramNo)
        {
            ReadOldRegAddressData readData = new ReadOldRegAddressData();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "ReadOldRegAddress start");
                //メモバス通信送信処理
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateOldRegReadCommandInfo(paramNo);
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "ReadOldRegAddress SendCommand");

                //メモバス通信送信処理(結果取得)
                int resultReceiveinverterInfo = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "ReadOldRegAddress GetReceiveResult");
                if (Component.Memobus.Constants.Result.Success != resultReceiveinverterInfo)
                {
                    LogUtil.e(logTag, "ReadOldRegAddress() Error:" + result);
                    result = Component.Memobus.Constants.Result.Failure;
                }
                else
                {
                    //読込み値取得
                    readData.SetData(commandInfo.GetCommand().GetReadData());
                    result = Component.Memobus.Constants.Result.Success;
                }

                // As in the new-register read, cancellation is checked only after the data has
                // been stored.
                IsTaskCancel();

            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadOldRegAddress() TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadOldRegAddress() Exception" + e);
            }

            LogUtil.d(logTag, "ReadOldRegAddress end:" + result);

            readData.SetResult(result);
            return readData;
        }
        #endregion

        #region 旧レジスタI/F指令（指定Reg_No.の読み込み）
        /// <summary>
        /// Overload taking a register number instead of a parameter number. The int argument
        /// selects this wrapper and its worker.
        /// </summary>
        public async Task<ReadOldRegAddressData> ReadOldRegAddressAsync(int regNo)
        {
            LogUtil.d(logTag, "ReadOldRegAddressAsync start");
            //非同期で実行
            ReadOldRegAddressData readData = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                ReadOldRegAddressData resData = ReadOldRegAddress(regNo);
                DiscardCancelToken();
                return resData;
            });
            LogUtil.d(logTag, "ReadOldRegAddressAsync end:" + readData.GetResult());
            return readData;
        }

        /// <summary>
        /// 旧レジスタI/F読込み(指定Reg_No.）
        /// </summary>
        /// <param name="regNo">読み込むレジスタNo</param>
        /// <returns>読み込みデータ</returns>
        private ReadOldRegAddressData ReadOldRegAddress(int regNo)
        {
            ReadOldRegAddressData readData = new ReadOldRegAddressData();

            int result = Component.Memobus.Constants.Result.Failure;
            try
            {
                LogUtil.d(logTag, "ReadOldRegAddress start");
                //メモバス通信送信処理
                MemobusCommandInfo cmd = MemobusCommandCreator.CreateRegReadCommandInfo(regNo);
                MemobusCommandInfo commandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(cmd, 1 /*無限リトライ*/);
                LogUtil.d(logTag, "ReadOldRegAddress SendCommand");

                //メモバス通信送信処理(結果取得)
                int resultReceiveinverterInfo = commandInfo.GetReceiveResult();
                LogUtil.d(logTag, "ReadOldRegAddress GetReceiveResult");
                if (Component.Memobus.Constants.Result.Success != resultReceiveinverterInfo)
                {
                    LogUtil.e(logTag, "ReadOldRegAddress() Error:" + result);
                    result = Component.Memobus.Constants.Result.Failure;
                }
                else
                {
                    //読込み値取得
                    readData.SetData(commandInfo.GetCommand().GetReadData());
                    result = Component.Memobus.Constants.Result.Success;
                }

                IsTaskCancel();

            }
            catch (OperationCanceledException)
            {
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadOldRegAddress() TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadOldRegAddress() Exception" + e);
            }

            LogUtil.d(logTag, "ReadOldRegAddress end:" + result);

            readData.SetResult(result);
            return readData;
        }
        #endregion

        #region パラメータ更新
        /// <summary>
        /// Writes 1 to the communication enter-function parameter. Because that parameter is in the
        /// dictionary, IsEnterFunctionSetting returns false, so the write is not wrapped in the
        /// temporary setting change. A successful check read leads to a write with RomEnter, and
        /// isWait false skips the delay.
        /// </summary>
        public async Task<InverterEvent.Event> WriteEnterFunctionSelectionAsync()
        {
            LogUtil.d(logTag, "WriteEnterFunctionSelectionAsync() Start:");

            InverterEvent.Event retEvent;

            Dictionary<string, int> dict = new Dictionary<string, int>();
            dict.Add(InverterInformation.GetInstance().GetFixedId().GetCommunicationEnterFunction(), 1);

            WriteNewRegAddressData readData = await WriteNewRegAddressAsync(dict, false);

            // Success maps to the written event and Failure to the error event. Any other code,
            // Cancel included, maps to the cancel event.
            switch (readData.GetResult())
            {
                case Component.Memobus.Constants.Result.Success:
                    retEvent = InverterEvent.Event.WROTE_PARAMETER;
                    break;

                case Component.Memobus.Constants.Result.Failure:
                    retEvent = InverterEvent.Event.WROTE_PARAMETER_ERROR;
                    break;

                default:
                    retEvent = InverterEvent.Event.WROTE_PARAMETER_CANCEL;
                    break;
            }

            LogUtil.d(logTag, "WriteEnterFunctionSelectionAsync() End " + retEvent);

            return retEvent;
        }

        /// <summary>
        /// 新レジスタI/F指令を使用しパラメータを更新する
        /// </summary>
        /// <param name="dict">登録する値</param>
        /// <param name="isWait">書込み後に待機するか</param>
        /// <returns>書込み結果</returns>
        private async Task<WriteNewRegAddressData> WriteNewRegAddressAsync(Dictionary<string, int> dict, bool isWait)
        {
            LogUtil.d(logTag, "WriteNewRegAddressAsync start");
            // Defaults to RomEnter. The check read below switches it to None in two cases.
            EnterType enterType = EnterType.RomEnter;

            WriteNewRegAddressData taskData = new WriteNewRegAddressData();
            taskData.SetResult(Component.Memobus.Constants.Result.Failure);

            //エンタ操作有無確認用読み込みパラメータ取得
            bool isEnterFunction = IsEnterFunctionSetting(dict);

            //エンタ操作有無確認用読み込み
            int resultRead = Component.Memobus.Constants.Result.Success;
            //非同期で実行
            ReadNewRegAddressData newRegAddressData = await Task.Run(async () =>
            {
                //エンタ操作有無確認用の読み込みパラメータを取得
                string[] readParam = new string[] { InverterInformation.GetInstance().GetFixedId().GetCommunicationEnterFunction() };

                // The check read runs under its own token pair, separate from the pairs that the
                // setting and write steps create later.
                await CreateTaskCancelToken();
                ReadNewRegAddressData d = ReadNewRegAddress(readParam);
                DiscardCancelToken();
                return d;
            });
            resultRead = newRegAddressData.GetResult();
            // The data array is indexed only after a successful check read, never on Failure or
            // Cancel.
            int[] data = newRegAddressData.GetData();

            // Seeds the returned result with the check read's code. A failed or cancelled check
            // read is therefore what the caller gets, and nothing is written.
            taskData.SetResult(resultRead);
            string initializeParam = InverterInformation.GetInstance().GetFixedId().GetInitialization();
            // After a successful check read there are two cases. A nonzero enter-function value
            // clears isEnterFunction and uses None only when the dictionary holds the
            // initialization parameter, otherwise RomEnter. A zero value keeps isEnterFunction and
            // uses None when it is true, otherwise RomEnter. Example: a stopped inverter,
            // dictionary {P: 5} and read value 0 give isEnterFunction true and enterType None.
            if (Component.Memobus.Constants.Result.Success == resultRead)
            {
                if (data[0] != 0)
                {
                    isEnterFunction = false;
                    if (dict.ContainsKey(initializeParam))
                    {
                        enterType = EnterType.None;
                    }
                }
                else
                {
                    if (isEnterFunction)
                    {
                        enterType = EnterType.None;
                    }
                }
            }

            //エンタ操作有無確認用読み込みが成功した場合
            if (Component.Memobus.Constants.Result.Success == resultRead)
            {
                // Starts as Success so that the write below runs when no pre-setting is needed.
                int resultSetting = Component.Memobus.Constants.Result.Success;
                if (isEnterFunction)
                {
                   LogUtil.d(logTag, "WriteNewRegAddressAsync PreSetting");
                    //非同期で実行
                    resultSetting = await Task.Run(async () =>
                    {
                        await CreateTaskCancelToken();

                        // Sets the enter-function parameter to 1 before the write. Its code
                        // replaces the task result, and a non-success code skips the write.
                        int result = EnterFunctionSetting(1);

                        DiscardCancelToken();
                        return result;
                    });
                    taskData.SetResult(resultSetting);
                }

                if (Component.Memobus.Constants.Result.Success == resultSetting)
                {
                    LogUtil.d(logTag, "WriteNewRegAddressAsync Setting value");
                    //書込み操作実行
                    taskData = await Task.Run(async () =>
                    {
                        await CreateTaskCancelToken();

                        // The enterType chosen above goes with the write. When isEnterFunction is
                        // true it is always None, because that flag survives only when the read
                        // value was zero.
                        WriteNewRegAddressData newRegAddrData = WriteNewRegAddress(dict, enterType);
                        DiscardCancelToken();
                        return newRegAddrData;
                    });
                }

                // The restore runs whenever the pre-setting was attempted, even when the
                // pre-setting or the write failed, so EnterFunctionSetting(0) is still called.
                if (isEnterFunction)
                {
                    LogUtil.d(logTag, "WriteNewRegAddressAsync PostSetting");
                    //非同期で実行
                    int resultAfterSetting = await Task.Run(async () =>
                    {
                        await CreateTaskCancelToken();

                        int result = EnterFunctionSetting(0);

                        DiscardCancelToken();
                        return result;
                    });

                    //他の処理でTaskResultに値が設定された場合は上書き禁止する
                    if (Component.Memobus.Constants.Result.Success != resultAfterSetting
                        && taskData.GetResult() != Component.Memobus.Constants.Result.Cancel)
                    {
                        taskData.SetResult(resultAfterSetting);
                    }
                }
            }

            LogUtil.d(logTag, "WriteNewRegAddressAsync wait");
            // The delay runs after every outcome, failures and cancels included: 5000 ms when the
            // dictionary holds the initialization parameter, 1000 ms otherwise.
            if (isWait)
            {
                LogUtil.d(logTag, "WriteNewRegAddressAsync delay st");
                if (dict.ContainsKey(initializeParam))
                {
                    await Task.Delay(5000);
                }
                else
                {
                    await Task.Delay(1000);
                }
                LogUtil.d(logTag, "WriteNewRegAddressAsync delay ed");
            }

            LogUtil.d(logTag, "WriteNewRegAddressAsync end:" + taskData.GetResult());
            return taskData;
        }

        /// <summary>
        /// Decides whether a write needs the temporary enter-function wrap. It returns false in
        /// debug mode when the preference is off, when the dictionary holds the enter-function or
        /// initialization parameter, or when the run state is not Stop, and true otherwise.
        /// </summary>
        private bool IsEnterFunctionSetting(Dictionary<string, int> dict)
        {
            //デバッグ時、エンタ操作の自動設定が無効の場合
            if (DebugUtil.IsDebugMode() && !PreferenceUtil.GetParameterSettingEnterFunctionState())
            {
                return false;
            }

            InverterInformation inverterInformation = InverterInformation.GetInstance();

            string communicationEnterFunctionParam = inverterInformation.GetFixedId().GetCommunicationEnterFunction();
            // Writing the enter-function parameter itself must not be wrapped, because the pre-
            // and post-settings would overwrite the value being written.
            if (dict.ContainsKey(communicationEnterFunctionParam))
            {
                return false;
            }

            string initializeParam = inverterInformation.GetFixedId().GetInitialization();
            // Initialization writes are excluded here as well. WriteNewRegAddressAsync handles
            // them through enterType and the longer delay instead.
            if (dict.ContainsKey(initializeParam))
            {
                return false;
            }

            // Any run state other than Stop disables the wrap.
            if (inverterInformation.GetInverterStatusData().GetRunState() != InverterEnum.RunState.Stop)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
