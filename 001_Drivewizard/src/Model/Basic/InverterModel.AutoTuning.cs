/*
 * Talks to a connected inverter over Memobus to run auto-tuning and to read the values the tuning
 * and setup screens need. Each public async method runs a private synchronous worker on the thread
 * pool, creating a cancel token before it and discarding it afterwards. Each worker builds a
 * command with MemobusCommandCreator and sends it through the connection manager. It checks the
 * receive result against Failure, 0 and Cancel, then takes the read data from the command object
 * it sent. It fills a result object whose result code reports Success, Failure or Cancel, and
 * NotSupported for unit names. IsTaskCancel checkpoints sit between sends, and catches turn an
 * OperationCanceledException into Cancel and any other exception into Failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using DriveWizard.Application;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;
using Drivewizard.Application;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// Model class for Inverter
    /// </summary>
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// Read parameter information used for tuning by the quick setup wizard. 
        /// </summary>
        /// <param name="parameterNo">target parameter No.</param>
        /// <returns>Read result(36866: cancel the processing)</returns>
        private ResultReadTargetParameterData ReadTargetTuningParameterListSelectableValue(string parameterNo)
        {
            //Returning result
            var returningValue = new ResultReadTargetParameterData();
            //Status code
            int status = Component.Memobus.Constants.Result.Failure;

            // Five reads run in a fixed order, and any step can end the method early: the writable
            // attribute, one or more blocks of assigned values, the default values, and the
            // current value. The parameter number for the later reads comes from the first
            // response, not from the argument.
            try
            {
                //メモバスコマンド作成
                MemobusCommandInfo commandWritableInfo = MemobusCommandCreator.CreateReadTargetParameterWritableCheckCommandInfo(parameterNo);
                //ライトブルかどうかを取得
                int writableStatus = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandWritableInfo, 1).GetReceiveResult();
                // Cancel checkpoint after each send. A cancellation caught below as
                // OperationCanceledException makes the result Cancel, even after a send that
                // succeeded.
                IsTaskCancel();
                //送受信エラー
                if (writableStatus == Component.Memobus.Constants.Result.Failure)
                {
                    LogUtil.e(logTag, "ReadTargetTuningParameterListSelectableValue() Error:" + status);
                    returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
                    DiscardCancelToken();
                    return returningValue;
                }
                //処理キャンセル
                else if (status == 0 || writableStatus == Component.Memobus.Constants.Result.Cancel)
                {
                    LogUtil.e(logTag, "ReadTargetTuningParameterListSelectableValue() Cancel");
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    DiscardCancelToken();
                    return returningValue;
                }
                //データ集計
                var attributeData = new NewAttributeData(NewAttributeData.ParameterType.Parameter, commandWritableInfo.GetCommand().GetReadData());
                // A value of exactly 1 in the Unwritable attribute detail marks the parameter
                // read-only. Any other value, 0 included, counts as writable.
                bool isWritable = attributeData.GetAttributeDetailValue(NewAttributeData.ParameterAttributeEnum.Unwritable) == 1 ? false : true;

                //メモバスコマンドリスト作成(割り付けパラメータ値・デフォルトパラメータ値)
                IList<MemobusCommandInfo> commands = new List<MemobusCommandInfo>();
                // currentNo is the number of values gathered so far. It is also the offset of the
                // next block request, so it must grow by each block's length before the next read.
                int currentNo = 0;
                //割り付けパラメータ
                MemobusCommandInfo commandParameterValue = MemobusCommandCreator.CreateReadTargetParameterValue(parameterNo, 0);
                //値を読み取る
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandParameterValue, 1).GetReceiveResult();
                IsTaskCancel();
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
                    DiscardCancelToken();
                    return returningValue;
                }
                else if(status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    DiscardCancelToken();
                    return returningValue;
                }
                //データ集計
                var paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(commandParameterValue.GetCommand().GetRegistersNo()[0]);
                var values = commandParameterValue.GetCommand().GetReadData();
                //コマンドリスト
                commands.Add(commandParameterValue);
                //コマンドリストの現在Noを更新
                currentNo += values.Length;

                // More blocks are read while the running count is a multiple of 120 and the last
                // block was not empty. Example: a first block of 120 values gives currentNo 120,
                // so a second read starts at offset 120. If that read returns 45 values, currentNo
                // becomes 165, 165 % 120 is not 0, and the loop stops. An empty first block leaves
                // currentNo at 0 and stops the loop through the length test.
                while (true)
                {
                    //values.Lengthが0の場合取り込み処理終了
                    if (currentNo % 120 != 0 || values.Length == 0)
                    {
                        break;
                    }             
                    // Each further block is requested from the current offset, using the parameter
                    // number from the latest response.
                    commandParameterValue = MemobusCommandCreator.CreateReadTargetParameterValue(paramNo, currentNo);
                    //値を読み取る
                    status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandParameterValue, 1).GetReceiveResult();
                    IsTaskCancel();
                    if (status == Component.Memobus.Constants.Result.Failure)
                    {
                        returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
                        DiscardCancelToken();
                        return returningValue;
                    }
                    else if(status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                    {
                        returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                        DiscardCancelToken();
                        return returningValue;
                    }
                    //データ集計
                    paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(commandParameterValue.GetCommand().GetRegistersNo()[0]);
                    values = commandParameterValue.GetCommand().GetReadData();
                    //コマンドリスト
                    commands.Add(commandParameterValue);
                    //コマンドリストの現在Noを更新
                    currentNo += values.Length;
                }

                //修正 Blocklength==0 and currentNo==0 ⇒ Error
                if (values.Length == 0 && currentNo == 0)
                {
                    // Any non-empty block raises currentNo above zero, so this case means the very
                    // first block came back empty. That case is reported as Failure, not as an
                    // empty list.
                    returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
                    DiscardCancelToken();
                    return returningValue;
                }
                //デフォルト値
                //デフォルト値読み取りのメモバスコマンドセット
                MemobusCommandInfo commandDefaultParameterValue = MemobusCommandCreator.CreateReadDefaultParameterListSelectableValue(paramNo);
                //デフォルト値を読み取る
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandDefaultParameterValue, 1).GetReceiveResult();
                // The default values are read with the parameter number taken from the responses,
                // and this command object is later handed to the result as the default data.
                IsTaskCancel();
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
                    DiscardCancelToken();
                    return returningValue;
                }
                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    DiscardCancelToken();
                    return returningValue;
                }

                //メモバスコマンド作成(現在値)
                MemobusCommandInfo commandReadWriteInfo = MemobusCommandCreator.CreateNewRegReadCommandInfo(new string[] { paramNo });
                //値を読み込む
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandReadWriteInfo, 1).GetReceiveResult();
                // The current-value read is a single register read of the same parameter. Its
                // command object becomes the result's current-value data.
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    return returningValue;
                }
                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    return returningValue;
                }
                //操作成功。
                status = Component.Memobus.Constants.Result.Success;
                //書き込み可能かどうか
                returningValue.SetWritable(isWritable);
                //パラメータNo
                returningValue.SetTargetParameterNo(paramNo);
                //表示データセット
                returningValue.SetDisplayParameterInfoList(commands);
                //デフォルトデータ
                returningValue.SetDefaultParameterInfo(commandDefaultParameterValue);
                //現在値データ
                returningValue.SetCurrentParameterInfo(commandReadWriteInfo);
                // A cancel noticed here still turns a finished read into Cancel through the
                // catch below.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancel and exception paths only set status. The result is written once, after
                // the catches.
                status = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadTuningModeShowHide() TaskCancel");
            }
            catch (Exception e)
            {
                status = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadTuningModeShowHide() Exception" + e.Message);
            }

            // The full try path reaches here with Success, and the catches with Cancel or Failure.
            // Early returns inside the try have already set their own result.
            returningValue.SetResult(status);
            return returningValue;
        }

        /// <summary>
        /// Write parameter Inverter. Perform the reset inverter and write is successful.
        /// </summary>
        /// <param name="parameterNo">target parameter No.</param>
        /// <param name="value">write value</param>
        /// <returns>Write result(36866: cancel the processing)</returns>
        public async Task<ResultWriteInverterParameterData> WriteInverterParameterAsync(String parameterNo, int value)
        {
            // The token is created before the worker runs and discarded after it returns, so the
            // worker's cancel checkpoints run within this call's token.
            LogUtil.d(logTag, "WriteInverterParameterAsync() start");
            var resultValue = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var res = WriteInverterParameter(parameterNo, value);
                DiscardCancelToken();
                return res;
            });

            LogUtil.d(logTag, "WriteInverterParameterAsync() end:" + resultValue.GetResult());
            return resultValue;
        }

        /// <summary>
        /// Write parameter Inverter. Perform the reset inverter and write is successful.
        /// </summary>
        /// <param name="parameterNo">target parameter No.</param>
        /// <param name="value">write value</param>
        /// <returns>Write result(36866: cancel the processing)</returns>
        private ResultWriteInverterParameterData WriteInverterParameter(String parameterNo, int value)
        {
            //Status code
            int status;

            //Returning result
            var returningValue = new ResultWriteInverterParameterData();
            //Canceling is treated as a failure
            returningValue.SetResult(Component.Memobus.Constants.Result.Failure);

            // The result was preset to Failure, so any path that does not reach the success
            // branch reports an error.
            try
            {
                //パラメータ書込みメモバスコマンド作成
                MemobusCommandInfo commandWriteInfo = MemobusCommandCreator.CreateNewRegWriteCommandInfo(parameterNo, value);
                //インバータへ書き込み
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandWriteInfo, 1).GetReceiveResult();
                // The write and the Enter command that follows are two separate sends, each
                // followed by its own cancel checkpoint.
                IsTaskCancel();

                LogUtil.d(logTag, "WriteInverterParameter() Write:" + status);
                // A failed parameter write is logged and kept. The Enter command below is still sent.
                if (status != Component.Memobus.Constants.Result.Success)
                {
                    LogUtil.d(logTag, "WriteInverterParameter() write parameter error.");
                }

                //リセットインバータメモバスコマンド作成
                MemobusCommandInfo commandResetInfo = MemobusCommandCreator.CreateEnterCommandInfo();
                //インバータへ書き込み
                int statusEnter = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandResetInfo, 1).GetReceiveResult();
                // Keeping the write status when it was not Success means a failed write is
                // reported even if the Enter command succeeds. Only when the write succeeded does
                // the Enter status decide the outcome.
                IsTaskCancel();
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    status = statusEnter;
                }

                LogUtil.d(logTag, "WriteInverterParameter() Write Enter:" + status);
                //操作が成功したら結果を返る
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    // On success, the register number and the first write value are read back from
                    // the sent command, so the result shows what was actually sent.
                    returningValue.SetResult(status);
                    // This is the register number stored in the write command, not the parameterNo
                    // string passed in.
                    returningValue.SetParamNo(commandWriteInfo.GetCommand().GetRegisterNo());
                    returningValue.SetValue(commandWriteInfo.GetCommand().GetWriteData()[0]);
                }
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "WriteInverterParameter() TaskCancel");
                returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "WriteInverterParameter() Exception" + e.Message);
                returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
            }

            return returningValue;
        }

        /// <summary>
        /// Execute auto-tuning 
        /// </summary>
        /// <returns>The result of writing</returns>
        public async Task<ResultWriteAutoTuningOperationData> WriteAutoTuningOperationAsync(int request)
        {
            LogUtil.d(logTag, "WriteAutoTuningOperationAsync() start request:" + request);
            // The worker is itself async because it waits between sends, so it is awaited inside
            // Task.Run.
            var resultValue = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var res = await WriteAutoTuningOperation(request);
                DiscardCancelToken();
                return res;
            });
            // IsAutoTuningCancel runs after the worker's token has already been discarded.
            IsAutoTuningCancel();
            LogUtil.d(logTag, "WriteAutoTuningOperationAsync() end:" + resultValue.GetResult());
            return resultValue;
        }

        /// <summary>
        /// Execute auto-tuning 
        /// </summary>
        /// <returns>The result of writing</returns>
        private async Task<ResultWriteAutoTuningOperationData> WriteAutoTuningOperation(int request)
        {
            var resultData = new ResultWriteAutoTuningOperationData();
            // Preset to Failure, so an exception raised before any send still reports Failure.
            resultData.SetResult(Component.Memobus.Constants.Result.Failure);
            try
            {

                //瞬時停電処理の設定値を抽出し、リスタートの設定変更を行い、設定している値を記録しておく処理
                if (request == AUTO_TUNING_START)
                {
                    // A start request first writes 0x04 to the same register the tuning command
                    // uses. That result is only logged and does not affect the returned result.
                    MemobusCommandInfo temporaryCommand = MemobusCommandCreator.CreateRegWriteCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1018), 0x04);
                    var commandResult = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(temporaryCommand, 1).GetReceiveResult();
                    LogUtil.d(logTag, "WriteAutoTuningOperation() Pre AutoTuning End:" + commandResult);
                    // The 200 ms wait separates this first write from the tuning start command
                    // sent below.
                    await Task.Delay(200);
                }
                IsTaskCancel();

                //特性試験実行メモバスコマンド作成
                int requestTypeTuning = 0;
                //自動調整動作開始
                if (request == AUTO_TUNING_START)
                {
                    // Request constants map to the codes written to the register: start is 0x01,
                    // cancel is 0x02 and end check is 0x04.
                    requestTypeTuning = 0x01;
                }
                //自動調整動作取消
                else if (request == AUTO_TUNING_CANCEL)
                {
                    requestTypeTuning = 0x02;
                }
                //自動調整動作終了確認
                else if (request == AUTO_TUNING_END)
                {
                    requestTypeTuning = 0x04;
                }
                else
                {
                    // An unknown request value leaves requestTypeTuning at 0, and that 0 is still
                    // written below. The only other effect is a log line.
                    LogUtil.d(logTag, "argumrnts error" + requestTypeTuning);
                }
                MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateRegWriteCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1018), requestTypeTuning);
                //インバータへ書き込み
                int status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, 1).GetReceiveResult();
                // The send status is stored before the cancel checkpoint. A cancellation noticed
                // afterwards replaces it with Cancel through the catch.
                resultData.SetResult(status);
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "WriteAutoTuningOperation() TaskCancel");
                resultData.SetResult(Component.Memobus.Constants.Result.Cancel);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "WriteAutoTuningOperation() Exception" + e.Message);
                resultData.SetResult(Component.Memobus.Constants.Result.Failure);
            }

            LogUtil.d(logTag, "WriteAutoTuningOperation() End:" + resultData.GetResult());
            return resultData;
        }


        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        public async Task<ResultReadAutoTuningStatusData> ReadAutoTuningStatusAsync()
        {
            LogUtil.d(logTag, "ReadAutoTuningStatusAsync() start");
            var res = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var resultValue = ReadAutoTuningStatus();
                DiscardCancelToken();
                return resultValue;
            });
            LogUtil.d(logTag, "ReadAutoTuningStatusAsync() end:" + res.GetResult());
            return res;
        }

        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        private ResultReadAutoTuningStatusData ReadAutoTuningStatus()
        {
            //Status code
            int status;
            // Preset to Failure, which stays in place if creating the first command throws before
            // any send.
            var returningValue = new ResultReadAutoTuningStatusData();
            returningValue.SetResult(Component.Memobus.Constants.Result.Failure);

            try
            {
                //状態値
                MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateRegReadCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1003));
                //インバータへ書き込み
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, 1).GetReceiveResult();
                // Each of the three reads overwrites the result code. The final code is therefore
                // that of the last read. An earlier failed read only leaves its own field unset
                // and does not stop the later reads.
                returningValue.SetResult(status);
                LogUtil.d(logTag, "ReadAutoTuningStatus() Progress:" + status);
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    // The first read value is stored only on Success. On any other status the
                    // field keeps whatever the result object starts with.
                    returningValue.SetStatus(commandInfo.GetCommand().GetReadData()[0]);
                }
                IsTaskCancel();

                //自動調整　異常コード
                MemobusCommandInfo commandErrorInfo = MemobusCommandCreator.CreateRegReadCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1305));
                //インバータへ書き込み
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandErrorInfo, 1).GetReceiveResult();
                // The second register is read whether or not the first read succeeded.
                returningValue.SetResult(status);
                LogUtil.d(logTag, "ReadAutoTuningStatus() ErrorNo:" + status);
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    returningValue.SetErrorStatus(commandErrorInfo.GetCommand().GetReadData()[0]);
                }
                IsTaskCancel();

                //チューニング　終了コード
                MemobusCommandInfo commandEndInfo = MemobusCommandCreator.CreateRegReadCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1306));
                //インバータへ書き込み
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandEndInfo, 1).GetReceiveResult();
                // This last read decides the returned result code unless a cancellation or
                // exception follows.
                returningValue.SetResult(status);
                LogUtil.d(logTag, "ReadAutoTuningStatus() EndNo:" + status);
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    returningValue.SetEndStatus(commandEndInfo.GetCommand().GetReadData()[0]);
                }
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "ReadAutoTuningStatus() TaskCancel");
                returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "ReadAutoTuningStatus() Exception" + e.Message);
                returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
            }

            return returningValue;
        }

        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        public async Task<ResultReadAutoTuningProgressRateData> ReadAutoTuningProgressRateAsync()
        {
            LogUtil.d(logTag, "ReadAutoTuningProgressRateAsync() start");
            var res = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var resultValue = ReadAutoTuningProgressRate();
                DiscardCancelToken();
                return resultValue;
            });
            LogUtil.d(logTag, "ReadAutoTuningProgressRateAsync() end:" + res.GetResult());
            return res;
        }

        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        private ResultReadAutoTuningProgressRateData ReadAutoTuningProgressRate()
        {
            //Status code
            int status;
            var returningValue = new ResultReadAutoTuningProgressRateData();
            returningValue.SetResult(Component.Memobus.Constants.Result.Failure);

            try
            {
                //進捗状態
                MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateRegReadCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(1005));
                //インバータへ書き込み
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, 1).GetReceiveResult();
                // A single register read. The rate is stored only when the read succeeded, and the
                // result code is the send status.
                returningValue.SetResult(status);
                if (status == Component.Memobus.Constants.Result.Success)
                {
                    // Only the first read value is used as the rate.
                    returningValue.SetRate(commandInfo.GetCommand().GetReadData()[0]);
                }
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "ReadAutoTuningProgressRate() TaskCancel");
                returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "ReadAutoTuningProgressRate() Exception" + e.Message);
                returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
            }

            return returningValue;
        }

        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        public async Task<ResultReadAutoTuningParameterData> ReadAutoTuningParameterAsync()
        {
            LogUtil.d(logTag, "ReadAutoTuningParameterAsync() start");
            var res = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var resultValue = ReadAutoTuningParameter();
                DiscardCancelToken();
                return resultValue;
            });
            LogUtil.d(logTag, "ReadAutoTuningParameterAsync() end:" + res.GetResult());
            return res;
        }
        
        /// <summary>
        /// Read parameter inverter
        /// </summary>
        /// <returns>Read result(36866: cancel the processing)</returns>
        private ResultReadAutoTuningParameterData ReadAutoTuningParameter()
        {
            //Status code
            int status;
            int[] valueData, registerNo;
            //Returning result
            var returningValue = new ResultReadAutoTuningParameterData();
            returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
            string outCurrentValue = string.Empty;
            string ratedCurrentValue = string.Empty;
            string freqValue = string.Empty;

            // Three sends run in order. The first reads output current, rated current and output
            // frequency as parameter values. The next two monitor reads supply the attribute data
            // used to format current and frequency for display.
            try
            {
                //rΩ, Xの計算
                MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateReadInverterParameterValueCommandInfo(new string[] { InverterInformation.GetInstance().GetFixedId().GetOutputCurrent(), InverterInformation.GetInstance().GetFixedId().GetRatedCurrent(), InverterInformation.GetInstance().GetFixedId().GetOutputFrequency() });
                //実行
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandInfo, 1).GetReceiveResult();
                //送受信エラー
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    // The result is still the preset Failure at this point.
                    return returningValue;
                }
                //処理キャンセル
                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    return returningValue;
                }
                // Success is set after each send that passes its checks, so later steps start from
                // Success.
                returningValue.SetResult(Component.Memobus.Constants.Result.Success);
                valueData = commandInfo.GetCommand().GetReadData();
                registerNo = commandInfo.GetCommand().GetRegistersNo();

                // Response registers are matched back to the three ids by case-insensitive
                // comparison, so the position of each value in the response does not matter.
                for (int i = 0; i < registerNo.Length; i++)
                {
                    string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registerNo[i]);
                    // The parameter number is compared in lower case on both sides, so differences
                    // in hex letter case still match.
                    if (paramNo.ToLower() == InverterInformation.GetInstance().GetFixedId().GetOutputCurrent().ToLower())
                    {
                        outCurrentValue = valueData[i].ToString();
                        LogUtil.d(logTag, "ReadAutoTuningParameter() outCurrentValue:" + outCurrentValue);
                    }
                    else if (paramNo.ToLower() == InverterInformation.GetInstance().GetFixedId().GetRatedCurrent().ToLower())
                    {
                        ratedCurrentValue = valueData[i].ToString();
                        LogUtil.d(logTag, "ReadAutoTuningParameter() ratedCurrentValue:" + ratedCurrentValue);
                    }
                    else if (paramNo.ToLower() == InverterInformation.GetInstance().GetFixedId().GetOutputFrequency().ToLower())
                    {
                        freqValue = valueData[i].ToString();
                        LogUtil.d(logTag, "ReadAutoTuningParameter() freqValue:" + freqValue);
                    }
                }
                IsTaskCancel();

                //Irmsの計算
                MemobusCommandInfo commandCurrentInfo = MemobusCommandCreator.CreateReadMonitorParameterCommandInfo(new string[] { InverterInformation.GetInstance().GetFixedId().GetOutputCurrent() });
                //実行
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandCurrentInfo, 1).GetReceiveResult();
                //送受信エラー
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    return returningValue;
                }
                //処理キャンセル
                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    return returningValue;
                }
                returningValue.SetResult(Component.Memobus.Constants.Result.Success);
                // The monitor read data is used only to build the attribute that drives
                // formatting. The number that is formatted comes from the first read.
                var valueCurrentData = commandCurrentInfo.GetCommand().GetReadData();
                //アンペア計算
                int outputCurrent = (Convert.ToInt32(outCurrentValue) * Convert.ToInt32(ratedCurrentValue)) / 8192;
                // The displayed current is output current times rated current divided by 8192, in
                // integer arithmetic. Example: 4096 × 50 / 8192 = 25. The product truncates, so
                // 100 × 3 / 8192 gives 0.
                string currentValueAfter = MemobusUtils.ConvertDisplayValueByAttribute(new AttributeData(AttributeData.ParameterType.Parameter, valueCurrentData)
                                                                                        , InverterInformation.GetInstance().GetFixedId().GetActiveParameter()
                                                                                        , outputCurrent.ToString()
                                                                                       //파라메터 읽는 방식 변경으로 인한 modbus address 문제 - Option Card Monitor No.
                                                                                        , false);
                IsTaskCancel();

                //Hz計算
                MemobusCommandInfo commandFreqInfo = MemobusCommandCreator.CreateReadMonitorParameterCommandInfo(new string[] { InverterInformation.GetInstance().GetFixedId().GetOutputFrequency() });
                //実行
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(commandFreqInfo, 1).GetReceiveResult();
                //送受信エラー
                if (status == Component.Memobus.Constants.Result.Failure)
                {
                    return returningValue;
                }
                //処理キャンセル
                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                {
                    returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
                    return returningValue;
                }
                returningValue.SetResult(Component.Memobus.Constants.Result.Success);
                var freqValueData = commandFreqInfo.GetCommand().GetReadData();
                // Frequency is formatted from the value of the first read, using the attribute
                // built from this monitor read.
                string freqValueAfter = MemobusUtils.ConvertDisplayValueByAttributeMonitor(new AttributeData(AttributeData.ParameterType.Monitor, freqValueData)
                                                                                            , InverterInformation.GetInstance().GetFixedId().GetOutputFrequency()
                                                                                            , freqValue
                                                                                            //파라메터 읽는 방식 변경으로 인한 modbus address 문제 - Option Card Monitor No.
                                                                                            , false);
                IsTaskCancel();
                // Both display strings are stored only after the final cancel checkpoint passes. A
                // cancelled call therefore carries neither.
                returningValue.SetOutCurrentValue(currentValueAfter);
                returningValue.SetFreqValue(freqValueAfter);
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "ReadAutoTuningParameter() TaskCancel");
                returningValue.SetResult(Component.Memobus.Constants.Result.Cancel);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "ReadAutoTuningParameter() Exception" + e.Message);
                returningValue.SetResult(Component.Memobus.Constants.Result.Failure);
            }
            return returningValue;

        }

        /// <summary>
        /// Same wrapper pattern as the other async methods. The worker's result code and name map
        /// are passed through unchanged.
        /// </summary>
        public async Task<ResultReadUnitNameData> ReadUnitNameAsync()
        {
            LogUtil.d(logTag, "ReadUnitNameAsync() start");
            var res = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var resultValue = ReadUnitName();
                DiscardCancelToken();
                return resultValue;
            });
            LogUtil.d(logTag, "ReadUnitNameAsync() end:" + res.result);
            return res;
        }

        /// <summary>
        /// Reads the unit-name data in blocks and splits it into a map from index to text.
        /// </summary>
        private ResultReadUnitNameData ReadUnitName()
        {
            var returnValue = new ResultReadUnitNameData();
            // Starts at Success, so an empty response with no error ends as Success with an empty
            // map.
            var status = Component.Memobus.Constants.Result.Success;
            var unitNames = new Dictionary<int, string>();

            try
            {
                int nextLoopIndex;
                // currentLoopLen is the offset sent with each block request.
                int currentLoopLen = 0;
                int memobusDataLen;
                var TotalArrayUnitsName = new List<int>();

                // After each block the offset grows by twice the number of values read. The loop
                // continues while that doubled count is at least 120. Example: 60 values move the
                // offset from 0 to 120 and trigger another read. A block of 20 values adds 40,
                // which is below 120, so reading stops.
                do
                {
                    var memobusCommandInfo = MemobusCommandCreator.CreateReadUnitsName(currentLoopLen);
                    var sendResultData = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(memobusCommandInfo, 1);
                    nextLoopIndex = sendResultData.GetReceiveResult();

                    // A not-supported result is passed through as its own status. It is not folded
                    // into a general error.
                    if (nextLoopIndex == Component.Memobus.Constants.Result.NotSupported)
                    {
                        // NotSupported is kept as its own status, and the splitting below is
                        // skipped because status is no longer Success.
                        status = Component.Memobus.Constants.Result.NotSupported;
                        break;
                    }
                    if (nextLoopIndex == Component.Memobus.Constants.Result.Failure)
                    {
                        status = Component.Memobus.Constants.Result.Failure;
                        break;
                    }
                    // A receive result of 0 or Cancel is reported as Failure here, not as Cancel.
                    if (nextLoopIndex == 0 || nextLoopIndex == Component.Memobus.Constants.Result.Cancel)
                    {
                        status = Component.Memobus.Constants.Result.Failure;
                        break;
                    }

                    var readData = memobusCommandInfo.GetCommand().GetReadData();
                    memobusDataLen = readData.Length;
                    // Blocks are joined in read order into one list before splitting, so a name
                    // may span two blocks.
                    TotalArrayUnitsName.AddRange(readData);

                    IsTaskCancel();

                    currentLoopLen += (memobusDataLen * 2);
                } while ((memobusDataLen * 2) >= 120);

                var arrayUnitsName = TotalArrayUnitsName.ToArray();

                if (status == Component.Memobus.Constants.Result.Success)
                {
                    var listUnitsName = new List<int[]>();

                    int beginIndex = 0;
                    int subLen = 0;
                    var arrayLen = arrayUnitsName.Length;

                    // The value 0x09 separates names. Each separator closes the run of subLen
                    // values just before it. The last element, if it is not a separator, closes
                    // its run including itself. Example: [A, B, 0x09, C] gives [A, B] at the
                    // separator and [C] at the end.
                    for (int i = 0; i < arrayLen; i++)
                    {
                        // 0x09 check
                        if (arrayUnitsName[i] == 0x09)
                        {
                            // A separator with no values before it, at the start or right after
                            // another separator, adds a null entry. Later entries therefore keep
                            // their index position.
                            int[] tempUnitsName = null;
                            if (subLen > 0)
                            {
                                tempUnitsName = new int[subLen];
                                Array.Copy(arrayUnitsName, i - subLen, tempUnitsName, 0, subLen);
                            }
                            listUnitsName.Add(tempUnitsName);
                            subLen = 0;
                        }
                        //arrayLen - 1
                        else if (i == (arrayLen - 1))
                        {
                            int[] tempValueData = null;
                            if (subLen > 0)
                            {
                                // The extra slot includes the last element itself, which was never
                                // counted in subLen.
                                tempValueData = new int[subLen + 1];
                                Array.Copy(arrayUnitsName, i - subLen, tempValueData, 0, tempValueData.Length);
                            }
                            else if (arrayUnitsName[i] != 0x09)
                            {
                                tempValueData = new int[1];
                                tempValueData[0] = arrayUnitsName[i];
                            }
                            listUnitsName.Add(tempValueData);
                            subLen = 0;
                        }
                        else
                        {
                            subLen += 1;
                        }
                    }

                    // Make list<string> from list<int[]>
                    int index = 0;
                    // Every entry, null ones included, gets the next index from 0 upward. A null
                    // entry maps to a null string.
                    foreach (var i in listUnitsName)
                    {
                        String b = null;
                        StringBuilder sb = new StringBuilder();

                        if (i != null)
                        {
                            foreach (var j in i)
                            {
                                MemobusUtils.ToBytes(j);
                                // Each value becomes one character by its numeric code.
                                // Convert.ToChar throws OverflowException for values outside the
                                // char range, and the general catch turns that into Failure.
                                char c = Convert.ToChar(j);
                                String s = c + "";
                                // TrimStart on a one-character string removes it if it is a space,
                                // so every space is dropped from a name, not only leading ones.
                                s = s.TrimStart(' ');
                                sb.Append(s);
                            }
                            b = sb.ToString();
                        }

                        unitNames.Add(index, b);
                        index += 1;
                    }

                    IsTaskCancel();

                    status = Component.Memobus.Constants.Result.Success;
                }
            }
            catch (OperationCanceledException)
            {
                status = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadUnitName() Cancel");
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "ReadUnitName() Exception() ", e);
                status = Component.Memobus.Constants.Result.Failure;
            }

            // The map is returned with every status. After a failure or cancel it is usually
            // empty, but it keeps whatever entries were added before an exception.
            returnValue.result = status;
            returnValue.map = unitNames;
            return returnValue;
        }

        /// <summary>
        /// Same wrapper pattern. The worker's result code is logged and returned unchanged.
        /// </summary>
        public async Task<ResultReadTraceInitInfo> ReadTraceInitInfoAsync()
        {
            LogUtil.d(logTag, "ReadTraceInitInfoAsync() start");
            var res = await Task.Run(async () =>
            {
                await CreateTaskCancelToken();
                var resultValue = ReadTraceInitInfo();
                DiscardCancelToken();
                return resultValue;
            });
            LogUtil.d(logTag, "ReadTraceInitInfoAsync() end:" + res.result);
            return res;
        }

        /// <summary>
        /// Reads six trace settings in one command and derives the sampling interval limits from
        /// them.
        /// </summary>
        private ResultReadTraceInitInfo ReadTraceInitInfo()
        {
            var returningValue = new ResultReadTraceInitInfo();

            //Status code
            var status = Component.Memobus.Constants.Result.Failure;

            try
            {
                LogUtil.d(logTag, "ReadTraceInitInfo start");

                var fixedId = InverterInformation.GetInstance().GetFixedId();
                // The read data comes back in request order, so indexes 0 to 5 in the response
                // follow this list: status, start address, size, sampling time, lower value, upper
                // value.
                var command = MemobusCommandCreator.CreateRegReadCommandInfo(new List<int> {
                        fixedId.GetFixedIdOldRegNo(573), // status
                        fixedId.GetFixedIdOldRegNo(505), // startAddress
                        fixedId.GetFixedIdOldRegNo(506), // size
                        fixedId.GetFixedIdOldRegNo(508), // SamplingTime
                        fixedId.GetFixedIdOldRegNo(509), // lowBand
                        fixedId.GetFixedIdOldRegNo(510), // upBand
                    }.ToArray());

                LogUtil.d(logTag, "ReadTraceInitInfo SendCommand start");
                var tempCommandResult = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(command, 1);
                LogUtil.d(logTag, "ReadTraceInitInfo SendCommand end");

                var receiveResult = tempCommandResult.GetReceiveResult();
                if (receiveResult == Component.Memobus.Constants.Result.Failure)
                {
                    LogUtil.e(logTag, "ReadTraceInitInfo() Error:" + status);
                    status = Component.Memobus.Constants.Result.Failure;
                }
                else if (status == 0 || receiveResult == Component.Memobus.Constants.Result.Cancel)
                {
                    LogUtil.e(logTag, "ReadTraceInitInfo() Cancel");
                    status = Component.Memobus.Constants.Result.Cancel;
                }
                else
                {
                    // Values are taken from the command held in the send result, indexed by the
                    // request order above.
                    var commands = tempCommandResult.GetCommand().GetReadData();
                    returningValue.traceStatus = commands[0];
                    returningValue.traceDataAreaAddress = commands[1];
                    returningValue.traceDataAreaSize = commands[2];
                    var traceSamplingTime = commands[3];
                    var traceSamplingDelayLower = commands[4];
                    var traceSamplingDelayUpper = commands[5];

                    returningValue.traceSamplingTime = traceSamplingTime;
                    // isHeightModel is read from the result object itself. This method never sets
                    // it.
                    if (returningValue.isHeightModel)
                    {
                        // In this branch the lower interval is sampling time times the lower
                        // value, and exactly 500 is reported as 1. Example: 250 × 2 = 500, giving
                        // 1. 100 × 3 gives 300.
                        var intervalTime = traceSamplingTime * traceSamplingDelayLower;
                        returningValue.traceSamplingIntervalLower = intervalTime == 500 ? 1 : intervalTime;
                    }
                    else
                    {
                        // Integer division happens before the multiply. Example: sampling time
                        // 1500 and lower 4 give 1 × 4 = 4. Any sampling time below 1000 gives 0.
                        var tempNum = traceSamplingTime / 1000;
                        returningValue.traceSamplingIntervalLower = tempNum * traceSamplingDelayLower;
                    }
                    // The upper interval divides in floating point and then truncates. Example:
                    // sampling time 250 and upper 10 give 0.25 × 10 = 2.5, stored as 2.
                    double traceSamplingDelayValue = traceSamplingTime / (double)1000;
                    returningValue.traceSamplingIntervalUpper = (int)(traceSamplingDelayUpper * traceSamplingDelayValue);
                    LogUtil.d(logTag, string.Format(
                        $"ReadTraceInitInfo Status:{returningValue.traceStatus} AreaAddress:{returningValue.traceDataAreaAddress} AreaSize:{returningValue.traceDataAreaSize} SamplingTime:{returningValue.traceSamplingTime} SamplingIntervalLower:{returningValue.traceSamplingIntervalLower} SamplingIntervalUpper:{returningValue.traceSamplingIntervalUpper}"
                        ));

                    status = Component.Memobus.Constants.Result.Success;
                }
                // A cancel noticed after a successful read still changes the result to
                // Cancel.
                IsTaskCancel();

            }
            catch (OperationCanceledException)
            {
                status = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "ReadTraceInitInfo() TaskCancel");
            }
            catch (Exception e)
            {
                status = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ReadTraceInitInfo() Exception" + e);
            }
            finally
            {
                // The finally block writes the status on every path, including both catch blocks.
                returningValue.result = status;
            }

            LogUtil.d(logTag, "ReadTraceInitInfo end:" + returningValue.result);
            return returningValue;
        }
    }
}
