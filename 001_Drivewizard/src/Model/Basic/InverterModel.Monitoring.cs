/*
 * Reads and writes inverter registers over Memobus for a partial InverterModel: parameter writes
 * with an optional ROM or RAM ENTER, clearing one bit of the alarm drive word, and refreshing the
 * parameter lines shown on one page. MonitoringDataAsync runs three phases in a fixed order on a
 * worker task. It reads show/hide flags for every line in requests of up to 120, then attributes
 * for the enabled lines in requests of up to 60, then values in requests of up to 120. Each
 * response is applied in place to the same ParameterLineData objects the caller passed in.
 * ResetAlarmFlagOff and MonitoringDataAsync create a cancel token before sending and discard it
 * before handing back a result, and IsTaskCancel is polled between sends so that a cancellation
 * ends as a Cancel code. Results are Constants.Result codes, plus flags telling the caller which
 * phase changed anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drivewizard.Application;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Utils;
using DriveWizard.Extension;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// Inverter設定用Model
    /// </summary>
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// 新アドレスに対して書き込み処理を実行
        /// </summary>
        /// <param name="dict">書き込みデータ</param>
        /// <param name="enter">書き込み後にENTERコマンドを実行するか</param>
        /// <returns>書き込み処理結果</returns>
        private WriteNewRegAddressData WriteNewRegAddress(Dictionary<string, int> dict, EnterType enter)
        {
            // Collects the register number and first written value of each parameter whose write
            // was followed by a successful ENTER; nothing is collected when enter is
            // EnterType.None.
            WriteNewRegAddressData result = new WriteNewRegAddressData();

            // ステータス用変数設定
            int status = Component.Memobus.Constants.Result.Failure;
            // 書き込み結果格納領域設定
            Dictionary<int, int> resultWriteData = new Dictionary<int, int>();
            // Once any write in the loop fails, this stays true, so every later iteration also
            // sets Failure even when its own write succeeds. For example, with three parameters
            // where only the first write fails, the method ends with Failure although all three
            // ENTERs may have been collected.
            bool isWriteError = false;

            // Every send and every cancellation check sits inside this try, so an
            // OperationCanceledException from any of them ends as Cancel and any other exception
            // ends as Failure. Either way the data gathered so far is still returned.
            try
            {
                // Holds the value of the current dictionary entry only; it is overwritten on each
                // iteration.
                int targetData = 0;

                // 引数で渡された値ごとにループ
                foreach (KeyValuePair<string, int> item in dict)
                {
                    // 対象パラメータ値取得
                    targetData = item.Value;

                    // A write that returns a non-success status makes the result an error; the ENTER
                    // step and the following parameters still run.
                    LogUtil.d(logTag, "WriteNewRegAddress Write start");

                    // 送信コマンド作成
                    MemobusCommandInfo sendInfo = MemobusCommandCreator.CreateNewRegWriteCommandInfo(item.Key, targetData);

                    // 送信
                    MemobusCommandInfo receiveInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendInfo, 1);

                    // The write is sent with the same second argument, 1, as every other send in
                    // this file; the status is read from the returned command info rather than
                    // from an exception.
                    LogUtil.d(logTag, "WriteNewRegAddress Write SendCommand");

                    // ステータス取得
                    int receiveStatus = receiveInfo.GetReceiveResult();
                    // キャンセル確認
                    IsTaskCancel();

                    // ステータスチェック
                    if (receiveStatus != Component.Memobus.Constants.Result.Success)
                    {
                        // The failure is only logged and remembered here; the loop does not stop,
                        // so the ENTER below is still sent for a parameter whose write failed.
                        LogUtil.e(logTag, "WriteNewRegAddress() Error:" + receiveStatus);
                        isWriteError = true;
                    }

                    // ENTERコマンド送信指示有りの場合のみ処理実行
                    if (enter != EnterType.None)
                    {
                        LogUtil.d(logTag, "WriteNewRegAddress Enter start");

                        // 送信コマンド
                        MemobusCommandInfo sendInfoEnter;

                        // RomEnter selects the ENTER command; any other value that is not None,
                        // that is RamEnter, selects the RAM ENTER command instead.
                        if (enter == EnterType.RomEnter)
                        {
                            LogUtil.d(logTag, "WriteNewRegAddress ROM Enter start");
                            sendInfoEnter = MemobusCommandCreator.CreateEnterCommandInfo();
                        }
                        else
                        {
                            LogUtil.d(logTag, "WriteNewRegAddress RAM Enter start");
                            sendInfoEnter = MemobusCommandCreator.CreateRamEnterCommandInfo();
                        }

                        // 送信
                        int statusEnter = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendInfoEnter, 1).GetReceiveResult();
                        // キャンセル確認
                        IsTaskCancel();

                        // The ENTER status, not the write status, decides whether this parameter
                        // is collected and whether the loop continues.
                        LogUtil.d(logTag, "WriteNewRegAddress Enter SendCommand");

                        // ENTERが成功していた場合のみ書き込んだパラメータ情報格納
                        if (statusEnter == Component.Memobus.Constants.Result.Success)
                        {
                            // The key is the register number and the value is the first element of
                            // the write data taken back from the sent command. Dictionary.Add
                            // throws on a duplicate register number, and that exception lands in
                            // the general catch below as Failure, with no further parameters sent.
                            resultWriteData.Add(sendInfo.GetCommand().GetRegisterNo(), sendInfo.GetCommand().GetWriteData()[0]);
                        }
                        else
                        {
                            // 代入するだけなので、ログは出さない
                            status = Component.Memobus.Constants.Result.Failure;
                            // A failed ENTER ends the loop at once, so the remaining parameters
                            // are neither written nor entered, and the result is Failure even if
                            // every earlier parameter succeeded. The entries already collected
                            // stay in resultWriteData.
                            break;
                        }
                    }

                    // 代入するだけなので、ログは出さない
                    status = isWriteError ? Component.Memobus.Constants.Result.Failure : Component.Memobus.Constants.Result.Success;
                }

                // キャンセル確認
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // Cancel takes precedence over anything the loop had set, because status is
                // overwritten here after the exception.
                status = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "WriteNewRegAddress() TaskCancel");
            }
            catch (Exception ex)
            {
                // Any other exception, including a duplicate key from the Add above, maps to
                // Failure.
                status = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "WriteNewRegAddress() Exception" + ex);
            }

            // status starts as Failure and is only changed inside the loop or the catches, so an
            // empty dict returns Failure with an empty data map.
            result.SetResult(status);
            // On Failure or Cancel the map still holds every parameter whose ENTER succeeded
            // before the stop, so callers can tell what was actually committed.
            result.SetData(resultWriteData);

            LogUtil.d(logTag, "WriteNewRegAddress end:" + status);

            return result;
        }

        /// <summary>
        /// Writes the communication ENTER-function parameter and follows it with the ENTER type
        /// that matches the value being written, returning only the Constants.Result code.
        /// </summary>
        private int EnterFunctionSetting(int value)
        {
            EnterType enterType = EnterType.RomEnter;
            // A value of 1 selects RAM ENTER; 0 and every other value keep ROM ENTER. The value
            // chosen here is both written and used to pick the command that commits it.
            if (value == 1)
            {
                enterType = EnterType.RamEnter;
            }

            LogUtil.d(logTag, "EnterFunctionSetting Start value:" + value);

            Dictionary<string, int> dict = new Dictionary<string, int>();
            // The register key comes from the inverter's fixed-ID table, so the same call works
            // for whichever model InverterInformation currently describes.
            dict.Add(InverterInformation.GetInstance().GetFixedId().GetCommunicationEnterFunction(), value);

            // Reuses the batch write with a single entry; the collected register data in ret is
            // ignored and only its result code is passed on.
            WriteNewRegAddressData ret = WriteNewRegAddress(dict, enterType);

            LogUtil.d(logTag, "EnterFunctionSetting End :" + ret.GetResult());

            return ret.GetResult();
        }

        /// <summary>
        /// パラメータ値書き込み非同期処理
        /// </summary>
        /// <param name="parameterNo">アドレス</param>
        /// <param name="value">書き込み値</param>
        /// <returns>書き込み処理結果（Constants.Result）</returns>
        public async Task<int> WriteParameterValueAsync(string parameterNo, int value)
        {
            // Wraps a single parameter so the batch write path can be reused; the result is a
            // Constants.Result value.
            Dictionary<string, int> dict = new Dictionary<string, int>();
            // A one-entry dictionary lets the single-value write share the batch path; a duplicate
            // key cannot occur here.
            dict.Add(parameterNo, value);

            // 書き込み実行
            WriteNewRegAddressData result = await WriteNewRegAddressAsync(dict, true);

            // Only the status is returned; the register/value map inside the result is dropped.
            return result.GetResult();
        }

        /// <summary>
        /// アラームリセット非同期処理
        /// </summary>
        /// <param name="driveData">Driveデータ</param>
        /// <returns>書き込み処理結果（Constants.Result）</returns>
        public async Task<int> ResetAlarmFlagOffAsync(int driveData = 0)
        {
            // Moves the Memobus exchange onto a pool thread so the caller's thread does not wait
            // on the blocking SendCommand.
            LogUtil.d(logTag, "ResetAlarmFlagOffAsync() Start");

            // The inner lambda awaits ResetAlarmFlagOff, so ret is its int result and not a nested
            // task.
            int ret = await Task.Run(async () =>
            {
                return await ResetAlarmFlagOff(driveData);
            });

            LogUtil.d(logTag, "ResetAlarmFlagOffAsync() End " + ret);

            return ret;
        }

        /// <summary>
        /// Sends one alarm write with bit 3 of driveData cleared, under its own cancel token, and
        /// returns a Constants.Result code.
        /// </summary>
        private async Task<int> ResetAlarmFlagOff(int driveData)
        {
            // TaskCancel用TOKEN生成
            await CreateTaskCancelToken();

            // Stays Failure if an exception is thrown before the send returns a status.
            int status = Component.Memobus.Constants.Result.Failure;

            // The binary mask is 0xFFF7, which clears bit 3 (value 8) and also every bit above bit
            // 15 of the int. For example, driveData 15 (binary 1111) is sent as 7, and the default
            // 0 is sent as 0. The one-element array is indexed straight away, so only that single
            // value reaches CreateWriteAlarmBackCommandInfo.
            try
            {
                // 送信コマンド作成
                MemobusCommandInfo sendInfo = MemobusCommandCreator.CreateWriteAlarmBackCommandInfo(new int[] { driveData & Convert.ToInt32("1111111111110111", 2) }[0]);
                // 送信
                status = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(sendInfo, 1).GetReceiveResult();
                // キャンセル確認
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // A cancellation after the send replaces the status the inverter returned, even
                // when that status was Success.
                status = Component.Memobus.Constants.Result.Cancel;
                LogUtil.d(logTag, "ResetAlarmFlagOffAsync() TaskCancel");
            }
            catch (Exception ex)
            {
                // Any other exception, from building the command or from sending it, is reported
                // as Failure.
                status = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "ResetAlarmFlagOffAsync() Exception" + ex);
            }
            // TaskCancel用TOKEN破棄
            DiscardCancelToken();

            // By this point the token has been discarded on the success, failure and cancellation
            // paths alike, so a later call can create a fresh one.
            return status;
        }

        /// <summary>
        /// モニタデータ取得処理非同期処理
        /// </summary>
        /// <param name="type">情報取得種別</param>
        /// <param name="pageNo">ページNo</param>
        /// <param name="group">画面上位置</param>
        /// <param name="isFirst">最初の表示</param>
        /// <param name="paramList">現在表示しているパラメータリスト</param>
        /// <param name="oldParamList">前回表示しているパラメータリスト</param>
        /// <param name="parameterMap">バンクパラメーター情報</param>
        /// <param name="parameterMapOldReg">旧レジスタ番号をキーにしたバンクパラメーター情報</param>
        /// <returns>ResultMonitoringData</returns>
        public async Task<ResultMonitoringData> MonitoringDataAsync(TYPE type, int pageNo, int group, bool isFirst,
                               List<ParameterLineData> paramList,
                               List<ParameterLineData> oldParamList,
                               Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap,
                               Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMapOldReg = null)
        {
            // The three read phases run inside Task.Run, so they execute on a pool thread while
            // the caller awaits the single ResultMonitoringData.
            LogUtil.d(logTag, "MonitoringDataAsync() Start");

            // Every path inside the lambda returns the same result object, whose code starts as
            // Failure and is raised to Success only after all three phases finish.
            ResultMonitoringData ret = await Task.Run(async () =>
            {
                // TaskCancel用TOKEN生成
                await CreateTaskCancelToken();

                // The token is created before sorting, so cancellation can already be observed in
                // the first IsTaskCancel inside the try.
                LogUtil.d(logTag, "MonitoringDataAsync(TYPE:" + type + "  pageNo:" + pageNo + ")");

                // パラメーターNo昇順ソート
                paramList.Sort(delegate (ParameterLineData a, ParameterLineData b)
                {
                    // Sorts the caller's own list in place, so the caller sees the new order
                    // afterwards. string.CompareTo is culture-aware character ordering rather than
                    // numeric ordering, so for example "U1-10" sorts before "U1-2".
                    return a.GetParameterNo().CompareTo(b.GetParameterNo());
                });

                // 結果格納領域初期化
                ResultMonitoringData result = new ResultMonitoringData();
                // Every early return below that does not set Cancel hands back this Failure code
                // unchanged.
                result.SetResult(Component.Memobus.Constants.Result.Failure);

                MemobusCommandInfo receiveInfo;
                int status;

                try
                {
                    IsTaskCancel();

                    // 旧レジスタ番号をキーにしたバンクパラメーター情報(ModBus用)
                    Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> bank60ParameterMap = null;
                    // When no old-register map is passed, bank60ParameterMap stays null, and
                    // SettingMonitor then skips the lookup for the operation-error parameter and
                    // shows "----".
                    if (parameterMapOldReg != null)
                    {
                        bank60ParameterMap = parameterMapOldReg;
                    }

                    // 表示中パラメーターが存在しない場合
                    if (paramList.Count == 0)
                    {
                        // 空のフラグを立てる
                        result.SetIsEmpty(true);
                        // An empty page sends no command and still counts as Success. Because this
                        // return leaves from inside the try, the discard after the catches does
                        // not run, so the token is discarded here, just as at every other early
                        // return below.
                        result.SetResult(Component.Memobus.Constants.Result.Success);
                        // TaskCancel用TOKEN破棄
                        DiscardCancelToken();

                        // 終了
                        return result;
                    }

                    // パラメーターの表示/非表示の状態変更が有ったかの戻り値
                    bool resultShowHide;

                    // パラメーターの表示・非表示の状態変更の有無を確認するためのフラグ
                    bool isShowHideDataChanged = false;

                    // 変数宣言 -----------------------------
                    int limitCounterParameter = 0;
                    // limitCounterParameter is the slot index within the current 120-entry chunk
                    // (0 to 119); holderCounterTotalParameter counts every parameter already
                    // placed, and the size of the next chunk is computed from it.
                    int holderCounterTotalParameter = 0;

                    // リストサイズを120パラメーターに分割して、送信する配列を用意する
                    // Array配列用変数宣言
                    string[] parametersNo;
                    // The first chunk array holds at most 120 entries; a shorter page gets an
                    // array of exactly its own length, so no null slots are sent.
                    if (paramList.Count >= 120)
                    {
                        parametersNo = new string[120];        // 要素数120で作成
                    }
                    else
                    {
                        parametersNo = new string[paramList.Count];
                    }

                    // For example, 250 lines give two full chunks sent inside this loop at the
                    // 120th and 240th line, and a final array of 10 that is sent after the loop.
                    foreach (ParameterLineData parameterLineData in paramList)
                    {
                        // Checked once per line, so a cancellation can interrupt even the chunk
                        // that is only being filled.
                        IsTaskCancel();

                        // 120パラメーターずつ送信する配列に追加していく
                        parametersNo[limitCounterParameter] = parameterLineData.GetParameterNo();

                        // 要素数119と120が等しい(リストは0から始まるため)
                        if (limitCounterParameter == 119)
                        {
                            // コマンドの送信処理
                            MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(parametersNo, pageNo, true);
                            // Full chunks are built with the last argument true; only the trailing
                            // chunk sent after the loop uses false.
                            receiveInfo = SendCommand(commandInfo, 1);
                            status = receiveInfo.GetReceiveResult();
                            // A Failure status returns with the result still Failure. A status of
                            // 0 or Cancel turns the result into Cancel. Any other status lets
                            // processing continue with this chunk's response.
                            if (status == Component.Memobus.Constants.Result.Failure)
                            {
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }
                            else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                            {
                                result.SetResult(Component.Memobus.Constants.Result.Cancel);
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }

                            // 送信した表示・非表示パラメータの状態の反映と、パラメータの表示・非表示の状態変更の有無の判定の格納を行う
                            resultShowHide = SetShowHiddenParameter(type, receiveInfo, paramList, oldParamList);
                            // The change flag is sticky: once one chunk reports a change, later
                            // chunks reporting none cannot clear it.
                            if (isShowHideDataChanged != true)
                            {
                                isShowHideDataChanged = resultShowHide;
                            }

                            // 残りの送信対象の個数が120以上か未満か
                            // 変数の初期化
                            limitCounterParameter = 0;
                            // The parameter that completed the chunk also counts, so the remaining
                            // count below excludes it.
                            holderCounterTotalParameter++;

                            // 残りの個数が120以上
                            if (paramList.Count - holderCounterTotalParameter >= 120)
                            {
                                // With at least 120 parameters left, another full chunk is
                                // prepared.
                                parametersNo = new string[120];  // 新規に120で要素数を作り直す
                            }
                            else
                            {  // 残りの個数が120未満のとき、残りの個数に要素数を作り直す
                                // With fewer than 120 left, the array matches the remainder
                                // exactly. When the page size is an exact multiple of 120, the
                                // remainder is 0, and the send after the loop carries an empty
                                // array.
                                parametersNo = new string[paramList.Count - holderCounterTotalParameter];
                            }
                        }
                        else
                        {
                            limitCounterParameter = limitCounterParameter + 1;  // 要素数カウンタの加算
                            holderCounterTotalParameter++;  // 全パラメーターのカウンタ
                        }
                    }

                    /* *********************************************************************120パラメーターずつ送信(終わり)*/

                    // 残りのパラメーターを送信
                    IsTaskCancel();
                    // Sends whatever the last chunk holds, which is fewer than 120 entries, with
                    // the last argument false.
                    MemobusCommandInfo remainCommandInfo = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(parametersNo, pageNo, false);
                    receiveInfo = SendCommand(remainCommandInfo, 1);
                    status = receiveInfo.GetReceiveResult();
                    // Same status handling as for full chunks: Failure returns as Failure, 0 or
                    // Cancel returns as Cancel, each after discarding the token.
                    if (status == Component.Memobus.Constants.Result.Failure)
                    {
                        // TaskCancel用TOKEN破棄
                        DiscardCancelToken();
                        return result;
                    }
                    else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                    {
                        result.SetResult(Component.Memobus.Constants.Result.Cancel);
                        // TaskCancel用TOKEN破棄
                        DiscardCancelToken();
                        return result;
                    }
                    // The trailing chunk goes through the same flag update and the same sticky
                    // change check as the full chunks.
                    resultShowHide = SetShowHiddenParameter(type, receiveInfo, paramList, oldParamList);
                    if (isShowHideDataChanged != true)
                    {
                        isShowHideDataChanged = resultShowHide;
                    }
                    LogUtil.d(logTag, "MonitoringDataAsync() ReadShowHide:" + status);

                    //--------------------------------------------------------------------
                    // 属性データ入手
                    //バンクパラメータで送信対象としてなっているものだけを取り出す
                    // パラメーターの属性処理
                    bool isAttributeDataChanged = false;

                    // 表示用のパラメータリストを取得
                    List<ParameterLineData> enableDataList = GetEnableDataLists(paramList);
                    // 送信リストを取得

                    List<MemobusSendDataInfo> memobusSendDataInfoListAttribute = GetMemobusSendData(60, enableDataList);

                    // Attribute reads cover only the enabled lines, in blocks of 60. For example,
                    // 130 enabled lines give blocks starting at 0, 60 and 120. Block j starts at
                    // position j * 60 of enableDataList, which is the offset passed to each
                    // command.
                    for (int j = 0; j < memobusSendDataInfoListAttribute.Count; j++)
                    {
                        IsTaskCancel();

                        // Each block holds the parameter numbers of its slice of enableDataList,
                        // in list order.
                        string[] attributeParamsNo = memobusSendDataInfoListAttribute[j].GetParamNo();

                        // データ送信処理
                        if (j + 1 != memobusSendDataInfoListAttribute.Count)
                        {
                            // All blocks but the last are sent with the last argument true; this
                            // mirrors the show/hide phase.
                            MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateParameterAttributeCommandInfo(attributeParamsNo, j * 60, true);
                            receiveInfo = SendCommand(commandInfo, 1);
                            status = receiveInfo.GetReceiveResult();
                            if (status == Component.Memobus.Constants.Result.Failure)
                            {
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }
                            else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                            {
                                result.SetResult(Component.Memobus.Constants.Result.Cancel);
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }

                            // Attribute responses are applied to enableDataList, whose entries are
                            // the same objects as the lines in paramList, so paramList carries the
                            // changes the caller receives.
                            bool isDataChanged = SetAttributeParameter(type, receiveInfo, enableDataList);

                            // Sticky, like the show/hide flag: one changed block is enough for the
                            // whole page to report an attribute change.
                            if (isAttributeDataChanged != true)
                            {
                                isAttributeDataChanged = isDataChanged;
                            }
                        }
                        else
                        {
                            // The last block, or the only one when there are 60 or fewer enabled
                            // lines, is sent with the last argument false.
                            IsTaskCancel();
                            MemobusCommandInfo commandInfo = MemobusCommandCreator.CreateParameterAttributeCommandInfo(attributeParamsNo, j * 60, false);
                            receiveInfo = SendCommand(commandInfo, 1);
                            status = receiveInfo.GetReceiveResult();
                            if (status == Component.Memobus.Constants.Result.Failure)
                            {
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }
                            else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                            {
                                result.SetResult(Component.Memobus.Constants.Result.Cancel);
                                // TaskCancel用TOKEN破棄
                                DiscardCancelToken();
                                return result;
                            }

                            bool isDataChanged = SetAttributeParameter(type, receiveInfo, enableDataList);

                            if (isAttributeDataChanged != true)
                            {
                                isAttributeDataChanged = isDataChanged;
                            }
                        }
                    }

                    LogUtil.d(logTag, "MonitoringDataAsync() ReadAttribute:" + status);

                    // パラメーターの値を取得
                    bool isMonitorDataChanged = false;
                    // Value reads reuse the enabled-line list, in blocks of up to 120. No command
                    // is sent when no line is enabled, and isMonitorDataChanged then stays false.
                    List<MemobusSendDataInfo> memobusSendDataInfoListReadData = GetMemobusSendData(120, enableDataList);
                    foreach (MemobusSendDataInfo item in memobusSendDataInfoListReadData)
                    {
                        // キャンセル確認
                        IsTaskCancel();

                        // Positions in enableDataList, parallel to readParametersNo; they are
                        // passed with the command so the response can be matched back to lines.
                        int[] parametersListIndex = item.GetParamListIndex();
                        string[] readParametersNo = item.GetParamNo();

                        LogUtil.d(logTag, "parametersNum:" + readParametersNo.Length);
                        // GetMemobusSendData never builds an empty block, so index 0 exists here.
                        LogUtil.d(logTag, readParametersNo[0] + "～" + readParametersNo[readParametersNo.Length - 1]);

                        // パラメータ番号用ArrayにnullがあればNullを削って送信
                        if (readParametersNo[readParametersNo.Length - 1] == null)
                        {
                            // 送信用パラメータ格納リストを用意
                            List<string> noNullparametersNo = new List<string>();
                            // 送信用パラメータ格納リストに送信されてきたパラメータアドレスの格納（格納リストから、Nullがあれば消す）
                            foreach (string str in readParametersNo)
                            {
                                // Nulls are removed only when the last slot is null; a block whose
                                // last entry is set is sent unchanged.
                                if (str != null)
                                {
                                    noNullparametersNo.Add(str);
                                }
                            }
                            // 要素数をアドレス数-nullの個数に変更
                            readParametersNo = noNullparametersNo.ToArray();
                            // After trimming, the block can be empty, which the Length check below
                            // handles by sending nothing.
                            LogUtil.d(logTag, "replaceNum:" + readParametersNo.Length);
                        }

                        // 送信数が0以外のとき
                        if (readParametersNo.Length != 0)
                        {
                            // 送信
                            // パラメータアドレス用、インデックス用要素数1作成
                            int[] parametersListIndex1 = new int[1];

                            // Only the first parameter of the block decides the mode. If it is an
                            // EZ-Param, every parameter in the block is read with its own request;
                            // otherwise the whole block goes in a single request.
                            if (MemobusUtils.IsEZParam(readParametersNo[0]))
                            {
                                // EZ-Param
                                for (int i = 0; i < readParametersNo.Length; i++)
                                {
                                    // インデックスに一つ番号を登録
                                    parametersListIndex1[0] = parametersListIndex[i];

                                    // Bank1 Index:78（モニタ情報の種類）
                                    MemobusCommandInfo commandInfo = new MemobusCommandInfo(28674, 49, parametersListIndex1, CommandCreator.MakeReadCommand(78, readParametersNo[i]));
                                    // Each per-parameter request carries a one-element index array
                                    // with that parameter's position in enableDataList, and any
                                    // Failure or Cancel stops the refresh just as in the batched
                                    // case.
                                    receiveInfo = SendCommand(commandInfo, 1);
                                    status = receiveInfo.GetReceiveResult();
                                    if (status == Component.Memobus.Constants.Result.Failure)
                                    {
                                        // TaskCancel用TOKEN破棄
                                        DiscardCancelToken();
                                        return result;
                                    }
                                    else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                                    {
                                        result.SetResult(Component.Memobus.Constants.Result.Cancel);
                                        // TaskCancel用TOKEN破棄
                                        DiscardCancelToken();
                                        return result;
                                    }
                                }
                            }
                            else
                            {
                                // まとめて送信
                                MemobusCommandInfo newMemobusCommandInfo = new MemobusCommandInfo(28674, 49, parametersListIndex, CommandCreator.MakeReadCommand(13, readParametersNo));

                                // The batched read sends all parameter numbers and all indices of
                                // the block in one command.
                                receiveInfo = SendCommand(newMemobusCommandInfo, 1);
                                status = receiveInfo.GetReceiveResult();
                                if (status == Component.Memobus.Constants.Result.Failure)
                                {
                                    // TaskCancel用TOKEN破棄
                                    DiscardCancelToken();
                                    return result;
                                }
                                else if (status == 0 || status == Component.Memobus.Constants.Result.Cancel)
                                {
                                    result.SetResult(Component.Memobus.Constants.Result.Cancel);
                                    // TaskCancel用TOKEN破棄
                                    DiscardCancelToken();
                                    return result;
                                }
                            }
                        }
                        // パラメーターの値の反映処理
                        bool resultSettingMonitor = SettingMonitor(type, receiveInfo, enableDataList, parameterMap, bank60ParameterMap);

                        // パラメーターにデータ変更があったかどうか
                        if (isMonitorDataChanged != true)
                        {
                            // Sticky: any block that updated a displayed value marks the page as
                            // changed.
                            isMonitorDataChanged = resultSettingMonitor;
                        }
                    }

                    LogUtil.d(logTag, "MonitoringDataAsync() ReadValue:" + status);

                    // 正常終了
                    result.SetResult(Component.Memobus.Constants.Result.Success);

                    // 結果格納用古典にデータ格納
                    result.SetPageNo(pageNo);
                    // Page and group are passed back unchanged so the caller can match the result
                    // to the view that asked for it.
                    result.SetGroupPosition(group);
                    // The data is the same, now sorted, list object the caller passed in, with
                    // flags, attributes and values updated in place.
                    result.SetData(paramList);
                    result.SetIsShowHideDataChanged(isShowHideDataChanged);
                    result.SetIsAttributeDataChanged(isAttributeDataChanged);
                    result.SetIsMonitorDataChanged(isMonitorDataChanged);
                    // The isFirst argument is returned as given; nothing in this method reads it.
                    result.SetIsFirst(isFirst);

                    // A cancellation found here overrides the Success already stored, although the
                    // data fields stay filled.
                    IsTaskCancel();
                }
                catch (OperationCanceledException)
                {
                    // Reached from any IsTaskCancel above; the result object may already hold
                    // partial updates in paramList.
                    result.SetResult(Component.Memobus.Constants.Result.Cancel);
                    LogUtil.e(logTag, "MonitoringDataAsync() TaskCancel  (type:" + type + "  pageNo:" + pageNo + ")");
                }
                catch (Exception ex)
                {
                    // Any other exception, such as a failed cast or lookup inside the apply
                    // methods, yields Failure.
                    result.SetResult(Component.Memobus.Constants.Result.Failure);
                    LogUtil.e(logTag, "MonitoringDataAsync() Exception" + ex);
                }
                // TaskCancel用TOKEN破棄
                DiscardCancelToken();

                // 戻り値に処理結果を追加
                return result;
            });

            // Logs the code produced on the worker thread after the await has returned it.
            LogUtil.d(logTag, "MonitoringDataAsync() end:" + ret.GetResult());

            // 戻り値に処理結果を追加
            return ret;
        }

        ///<summary>
        ///受信データの反映処理
        ///</summary>
        ///<param name="type">モニター/パラメーターモードの判別タイプ</param>
        ///<param name="info">受信したデータのフォーマット</param>
        ///<param name="dataList">足したリスト形式のパラメーターリスト</param>
        ///<param name="oldList">古いパラメータリスト</param>
        ///<returns>パラメーターの表示状態・非表示状態に変更が会った場合＝true</returns>
        protected bool SetShowHiddenParameter(TYPE type, MemobusCommandInfo info,
               List<ParameterLineData> dataList,
               List<ParameterLineData> oldList)
        {
            // Stays false when a register has no matching line, because that path returns before
            // the comparison with the old list.
            bool resultIsHideChange = false;

            // Read data and register numbers are parallel arrays: read[i] is the flag word for
            // registerNo[i].
            int[] read = info.GetCommand().GetReadData();
            int[] registerNo = info.GetCommand().GetRegistersNo();

            for (int i = 0; i < registerNo.Length; i++)
            {
                // The register number is turned back into a parameter number so that it can be
                // matched against line numbers.
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registerNo[i]);
                // Outside Trace mode, each register updates only the first line with that number.
                if (type != TYPE.Trace)
                {
                    ParameterLineData target;

                    // 送信コマンドで送信したパラメーターがみつからない場合終了
                    try
                    {
                        target = GetTargetParameterLineData(dataList, paramNo);
                    }
                    catch (Exception ex)
                    {
                        // 例外処理
                        LogUtil.e(logTag, "MonitoringDataAsync Exception" + ex);
                        // A lookup exception, for example a line with a null parameter number,
                        // stops the loop. Unlike the not-found case, the comparison with oldList
                        // below still runs.
                        break;
                    }

                    // If a register has no matching line, the method returns false at once, and
                    // lines for the remaining registers keep their previous flags.
                    if (target != null)
                    {
                        // DispData unpacks one flag word into the edit, exist, mismatch and show
                        // states; IsShow drives the line's enabled state, which later decides
                        // whether the line takes part in the attribute and value reads.
                        DispData dispData = new DispData(read[i]);
                        target.SetIsEdit(dispData.IsEdit());
                        target.SetIsExist(dispData.IsExist());
                        target.SetIsMismatch(dispData.IsMismatch());
                        target.SetIsEnable(dispData.IsShow());
                    }
                    else
                    {
                        // 該当パラメータがなければ何もしない
                        return resultIsHideChange;
                    }
                }
                else
                {
                    // 送信コマンドで送信したパラメーターがみつからない場合終了
                    // Traceではレジスタ番号が重複している場合があるのでリスト形式で受け取る
                    List<ParameterLineData> targetList;

                    try
                    {
                        // Trace lists can contain the same parameter more than once, so every
                        // matching line receives the same flag word.
                        targetList = GetTargetParameterLineDataList(dataList, paramNo);
                    }
                    catch (Exception ex)
                    {
                        // 例外処理
                        LogUtil.e(logTag, "MonitoringDataAsync Exception" + ex);
                        break;
                    }

                    // GetTargetParameterLineDataList returns null rather than an empty list when
                    // nothing matches, so this check is the not-found case.
                    if (targetList != null)
                    {
                        foreach (ParameterLineData target in targetList)
                        {
                            DispData dispData = new DispData(read[i]);
                            target.SetIsEdit(dispData.IsEdit());
                            target.SetIsExist(dispData.IsExist());
                            target.SetIsMismatch(dispData.IsMismatch());
                            target.SetIsEnable(dispData.IsShow());

                            LogUtil.d(logTag, paramNo);
                            LogUtil.d(logTag, dispData.ToString());
                        }
                    }
                    else
                    {
                        // 該当パラメータがなければ何もしない
                        return resultIsHideChange;
                    }
                }
            }

            // Whether anything changed is decided by comparing the whole updated list with
            // oldList, not from the flags written in this call alone.
            resultIsHideChange = IsHideAttributeChanged(dataList, oldList);

            return resultIsHideChange;
        }

        /// <summary>
        /// Linear search that returns the first line whose parameter number matches ignoring case,
        /// or null. A line with a null parameter number throws a NullReferenceException from
        /// ToLower, which callers catch.
        /// </summary>
        protected ParameterLineData GetTargetParameterLineData(List<ParameterLineData> dataList, string parameterNo)
        {
            ParameterLineData retData = null;
            foreach (ParameterLineData d in dataList)
            {
                // The line's number is lower-cased before a case-insensitive comparison, so
                // differences of case never prevent a match.
                if (parameterNo.EqualsIgnoreCase(d.GetParameterNo().ToLower()))
                {
                    retData = d;
                    break;
                }
            }

            return retData;
        }

        /// <summary>
        /// Same matching rule as GetTargetParameterLineData, but collects every matching line in
        /// list order.
        /// </summary>
        protected List<ParameterLineData> GetTargetParameterLineDataList(List<ParameterLineData> dataList, string parameterNo)
        {
            List<ParameterLineData> retDataList = null;
            foreach (ParameterLineData d in dataList)
            {
                if (parameterNo.EqualsIgnoreCase(d.GetParameterNo().ToLower()))
                {
                    if (retDataList == null)
                    {
                        retDataList = new List<ParameterLineData>();
                    }

                    retDataList.Add(d);
                }
            }

            // Null rather than an empty list when nothing matched; callers test for null.
            return retDataList;
        }

        /// <summary>
        /// 送信対象となるパラメータの設定
        /// </summary>
        /// <param name="targetCommandSendMax"> 60or120</param>
        /// <param name="dataList">dataList</param>
        /// <returns>リストタイプ</returns>
        protected List<MemobusSendDataInfo> GetMemobusSendData(int targetCommandSendMax, List<ParameterLineData> dataList)
        {
            // 設定要素のリスト格納
            List<MemobusSendDataInfo> dataInfoList = new List<MemobusSendDataInfo>();

            // ブロック数算出(小数部は切り捨て)
            int addressCommandNo = dataList.Count / targetCommandSendMax;

            // ブロック数算出での余り有りの場合
            if (0 < dataList.Count % targetCommandSendMax)
            {
                // Rounds up, so a partial last block is counted. For example, 130 lines with a
                // maximum of 60 give 2 + 1 = 3 blocks, and an empty list gives none.
                addressCommandNo++;
            }

            // Index of the next line to place; it carries over from block to block.
            int no = 0;

            // The parameter targetCommandSendMax is reused as the moving exclusive end index, so
            // block i covers positions i*max up to (i+1)*max.
            for (int i = 0; i < addressCommandNo; i++)
            {
                MemobusSendDataInfo info = new MemobusSendDataInfo();

                List<int> list = new List<int>();
                List<string> list2 = new List<string>();

                // For 130 lines with a maximum of 60: block 0 takes 0..59, block 1 takes 60..119,
                // and block 2 takes 120..129.
                for (int j = no; j < targetCommandSendMax; j++)
                {
                    // リストの末尾に到達したら終了
                    if (j == dataList.Count)
                    {
                        // Only the last block can stop early here, since earlier blocks end at the
                        // moving bound first.
                        break;
                    }

                    list2.Add(dataList[j].GetParameterNo());
                    list.Add(j);
                    no += 1;
                }

                int[] targetListIndex = new int[list.Count];
                for (int j = 0; j < list.Count; j++)
                {
                    targetListIndex[j] = list[j];
                }

                info.SetParamListIndex(targetListIndex);
                info.SetParamNo(list2.ToArray());

                dataInfoList.Add(info);

                // Moves the end index forward by the number of lines just placed; full blocks add
                // exactly the original maximum.
                targetCommandSendMax = targetCommandSendMax + list.Count;
            }

            // Each entry pairs parameter numbers with their positions in dataList, in the same
            // order.
            return dataInfoList;
        }

        /// <summary>
        /// Monitor and Trace pages decode attributes with the monitor handler; every other page
        /// type uses the parameter handler.
        /// </summary>
        private bool SetAttributeParameter(TYPE type, MemobusCommandInfo info, List<ParameterLineData> dataList)
        {
            bool resultData;
            if (type == TYPE.Monitor || type == TYPE.Trace)
            {
                resultData = SetAttributeMonitor(info, dataList);
            }
            else
            {
                resultData = SetAttributeParameter(info, dataList);
            }

            return resultData;
        }

        /// <summary>
        /// Walks the decoded attribute entries and the register numbers together, applying each
        /// entry to the line at the same running position i.
        /// </summary>
        private bool SetAttributeMonitor(MemobusCommandInfo info, List<ParameterLineData> dataList)
        {
            bool resultData = false;
            // Handling type 1 selects how NonContiguousAttribute decodes the read words; the
            // parameter handler uses 0.
            int systemHandlingType = 1;

            int[] read = info.GetCommand().GetReadData();
            // The attribute list is built from the raw read words, and its entries are consumed in
            // order alongside registerNo.
            NonContiguousAttribute ncAttribute = new NonContiguousAttribute((AttributeData.ParameterType)systemHandlingType, read);

            int[] registerNo = info.GetCommand().GetRegistersNo();
            // One index serves both registerNo and dataList, and i starts at 0 for every response.
            int i = 0;
            foreach (AttributeData attributeData in ncAttribute.GetAttributeDataList())
            {
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registerNo[i]);

                try
                {
                    // An index past the end of dataList throws, and the exception is logged and
                    // skipped below.
                    ParameterLineData target = dataList[i];

                    // An empty converted number never matches; otherwise the comparison ignores
                    // case against the lower-cased line number.
                    if (!string.Empty.Equals(paramNo) && paramNo.EqualsIgnoreCase(target.GetParameterNo().ToLower()))
                    {
                        bool result = target.SetParameterAttribute(attributeData, paramNo);
                        if (resultData != true)
                        {
                            resultData = result;
                        }

                        // The alarm flag set here is what SettingMonitor later checks to choose
                        // between normal formatting and the attribute-error display.
                        target.SetIsAlarmData(attributeData.GetAttributeDetailValue(AttributeData.MonAttrEnum.AlarmCode) != 0);
                        // i advances only on a match, so after an entry fails to match, later
                        // entries are checked against the same register and line.
                        i++;
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged per entry and the loop continues with the next attribute
                    // entry.
                    LogUtil.e(logTag, e.ToString());
                }
            }

            return resultData;
        }

        /// <summary>
        /// Parameter-page variant: the position in dataList starts at the offset carried by the
        /// command info, while i tracks the register position within the response.
        /// </summary>
        private bool SetAttributeParameter(MemobusCommandInfo info, List<ParameterLineData> dataList)
        {
            bool resultData = false;
            int systemHandlingType = 0;

            // Unboxing GetAnything to int throws if it holds no boxed int. This line is outside
            // the try, so the exception reaches MonitoringDataAsync and ends as Failure.
            int no = (int)info.GetAnything();

            int[] read = info.GetCommand().GetReadData();
            NonContiguousAttribute ncAttribute = new NonContiguousAttribute((AttributeData.ParameterType)systemHandlingType, read);

            int[] registerNo = info.GetCommand().GetRegistersNo();
            // i indexes registerNo within this response, while no indexes dataList from the
            // block's starting offset.
            int i = 0;
            foreach (AttributeData attributeData in ncAttribute.GetAttributeDataList())
            {
                string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(registerNo[i]);

                try
                {
                    // The line is taken by absolute position, for example offset 60 for the second
                    // block of 60.
                    ParameterLineData target = dataList[no];

                    if (!string.Empty.Equals(paramNo) && paramNo.EqualsIgnoreCase(target.GetParameterNo().ToLower()))
                    {
                        bool result = target.SetParameterAttribute(attributeData, paramNo);
                        if (resultData != true)
                        {
                            resultData = result;
                        }

                        // Both positions advance together only on a match, keeping response
                        // entries and list lines in step.
                        i++;
                        no++;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, e.ToString());
                }
            }

            return resultData;
        }

        /// <summary>
        /// モニタデータ取得後の反映処理
        /// </summary>
        /// <param name="type">モニター/パラメータ区分</param>
        /// <param name="info">処理データ</param>
        /// <param name="dataList">現在表示しているパラメーターリスト</param>
        /// <param name="parameterMap">バンクパラメーター情報</param>
        /// <param name="addressParamMap">旧レジスタ番号をキーにしたバンクパラメーター情報</param>
        /// <returns>一つでもデータ取得できていればtrue</returns>
        private bool SettingMonitor(TYPE type, MemobusCommandInfo info, List<ParameterLineData> dataList, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> addressParamMap)
        {
            // Monitor and Trace pages go through the monitor formatter below; other page types are
            // handled by SettingParameter.
            bool resultData;
            if (type == TYPE.Monitor || type == TYPE.Trace)
            {
                resultData = SettingMonitor(info, dataList, parameterMap, addressParamMap);
            }
            else
            {
                resultData = SettingParameter(info, dataList, parameterMap);
            }

            return resultData;
        }

        /// <summary>
        /// Applies one value-read response: for each register it finds the target line, skips
        /// unchanged values, refreshes the name from the DB map and builds the display string. The
        /// display string depends on the alarm state, the bit format, the division table or the
        /// special operation-error and LED-check parameters.
        /// </summary>
        private bool SettingMonitor(MemobusCommandInfo info, List<ParameterLineData> dataList, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> addressParamMap)
        {
            // パラメータデータ更新検知用セットリスト格納
            bool onData = false;

            // Register numbers and read data are parallel arrays from the same response.
            NewMemobusCommand comm = info.GetCommand();

            int[] registerNo = comm.GetRegistersNo();
            int[] data = comm.GetReadData();

            // Singleの場合（ファンクションコードが異なる分、パケットが小さいが中身は一緒）
            for (int i = 0; i < registerNo.Length; i++)
            {
                // Matched against the line's number with a case-sensitive Equals after
                // lower-casing only the line side, so a converted number containing upper-case
                // letters never updates the line.
                string paramNoNewMemobus = MemobusUtils.ConvertNewRegisterNo2ParamNo(registerNo[i]);
                int num = data[i];

                // 対象表示データの取得（現在表示しているリストの該当するデータの取得）
                ParameterLineData target;
                try
                {
                    // TargetParameterSearch picks the line for response position i; a null result
                    // or an exception stops the whole loop, so no later register in this response
                    // is applied.
                    target = TargetParameterSearch(dataList, i);

                    if (target == null)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.e(logTag, ex.ToString());
                    break;
                }
                // Signed lines take the low 16 bits as a signed value; for example, 65535 becomes
                // -1 and 65534 becomes -2.
                if (target.IsMinusSign())
                {
                    num = (short)num;
                }

                // Only a value that differs from the stored one triggers an update, except the
                // operation-error parameter, which is reformatted on every read because its
                // display depends on a lookup and not just on the number.
                if (!string.Empty.Equals(paramNoNewMemobus) && paramNoNewMemobus.Equals(target.GetParameterNo().ToLower()))
                {
                    // 前回送信データと比較し、異なっていたときのみ更新
                    if (target.GetParameterValue() != num || InverterInformation.GetInstance().GetFixedId().GetOpeError().ToLower().Equals(paramNoNewMemobus))
                    {
                        // 更新が必要なパラメータの表示場所（ページ/グループ/行）に、パラメータ/値を格納
                        onData = true;

                        // DB置き換え
                        if (parameterMap.ContainsKey(paramNoNewMemobus) && parameterMap[paramNoNewMemobus] != null)
                        {
                            // Name, surrogate key and favourite flag are refreshed from the DB map
                            // on every update, so renamed or re-favourited parameters show up
                            // without a full reload.
                            target.SetParameterName(parameterMap[paramNoNewMemobus].parameterName);
                            target.SetParameterSrgKey(parameterMap[paramNoNewMemobus].parameterSrgKey);
                            target.SetUnregistXml(false);
                            // お気に入りパラメータに変更があったら反映する
                            target.SetIsFavoriteParameter(parameterMap[paramNoNewMemobus].isFavoriteParameter);
                        }
                        else
                        {
                            // 取得できなければ未登録として表示
                            target.SetParameterName(Component.Utils.SmartOperatorUtil.StringUtils.Repeat("*", 8));
                            // Lines missing from the map show eight asterisks, get key 0 and are
                            // marked unregistered.
                            target.SetParameterSrgKey(0);
                            target.SetUnregistXml(true);
                        }
                        // The stored raw value is what the next read is compared against to decide
                        // whether to update again.
                        target.SetParameterValue(num);

                        // 属性エラーではない場合
                        if (!target.IsAlarmData())
                        {
                            // ビット表示
                            if (target.GetNumberDisplayFormat() == 2)
                            {
                                // SMART OPERATORはビット情報が異なるためビット情報を再作成
                                string bitInfo = null;
                                // Bit labels come only from the DB item. A missing item leaves
                                // bitInfo null, and the fixed 8-bit rendering below is used.
                                if (parameterMap.ContainsKey(paramNoNewMemobus) && parameterMap[paramNoNewMemobus] != null)
                                {
                                    bitInfo = Component.Utils.SmartOperatorUtil.BitUtils.CreateParameterBitInfo(ref parameterMap[paramNoNewMemobus].bitInfoList);
                                }
                                if (Component.Utils.SmartOperatorUtil.StringUtils.IsNotEmpty(bitInfo))
                                {
                                    // The bit position string is stored on the line first, because
                                    // CreateBitValue reads it back through GetBitPosition.
                                    target.SetBitPosition(bitInfo);
                                    target.SetParameterDisplayBitValue(Component.Utils.SmartOperatorUtil.BitUtils.CreateBitValue(num, target.GetBitPosition()));
                                }
                                else
                                {
                                    // MEMOBUSのbit数を取得する処理を行わずに固定値を入れておく
                                    target.SetParameterDisplayBitValue(MemobusUtils.GetBits(num, 8));
                                }
                            }
                            // 除算でない場合
                            else if (InverterInformation.GetInstance().GetInverterDbData().GetParameterDivisionInfo().ContainsKey(paramNoNewMemobus) == false ||
                                InverterInformation.GetInstance().GetInverterDbData().GetParameterDivisionInfo()[paramNoNewMemobus] == 0)
                            {
                                // Lines flagged as norm current get their text from
                                // GetNormCurrentValue instead of the generic format.
                                if (target.IsNormCurrent())
                                {
                                    // 適正電流値の表示反映は別の処理へ
                                    target.SetParameterDisplayValue(GetNormCurrentValue(num).ToString());
                                }
                                else if (paramNoNewMemobus.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetOpeError().ToLower()))
                                {
                                    // 特殊処理（_OPE_ERROR([Fh_Multi_Address])）
                                    bool isReplaceOpeData = false;
                                    // The operation-error value is shown as the parameter it
                                    // points to only when GetOpeErrorParameterValue allows it and
                                    // an old-register map was supplied.
                                    if (GetOpeErrorParameterValue() == true)
                                    {
                                        // 該当パラメータが存在する場合
                                        DbPagerParameterModel.Category.SubCategory.Item targetItem = null;
                                        if (addressParamMap != null)
                                        {
                                            // The raw value is used as an old-register key; for
                                            // example, a value of 1234 looks up "1234" and, if
                                            // found, shows that item's number, a colon and its
                                            // name.
                                            addressParamMap.TryGetValue(num.ToString(), out targetItem);
                                        }
                                        if (targetItem != null)
                                        {
                                            target.SetParameterDisplayValue(targetItem.parameterNo + ResourceUtil.GetString(ResourceDefine.Strings.colon) + targetItem.parameterName);
                                            isReplaceOpeData = true;
                                        }
                                    }
                                    if (isReplaceOpeData != true)
                                    {
                                        // 該当パラメータがない場合はエラー表示
                                        target.SetParameterDisplayValue("----");
                                        // The "----" placeholder also resets the decimal point, so
                                        // the text is not shown with a scale from an earlier
                                        // value.
                                        target.SetDecimalPoint(0);
                                    }
                                }
                                else
                                {
                                    // 通常処理
                                    string paramValueformat = SmartOperatorUtil.NumericalUtils.GetParameterValueFormat(target.GetNumberDisplayFormat(), num);

                                    // 特定のパラメーターかつ初期状態となっていた場合はエラー表示にする
                                    if (paramNoNewMemobus.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetLedCheck().ToLower()) && paramValueformat.Equals("0"))
                                    {
                                        // The LED-check parameter whose formatted value is "0" is
                                        // shown as "----" with no decimal point, instead of as a
                                        // zero.
                                        target.SetParameterDisplayValue("----");
                                        target.SetDecimalPoint(0);
                                    }
                                    else
                                    {
                                        target.SetParameterDisplayValue(paramValueformat);
                                    }

                                }
                            }
                            else
                            {
                                // Lines with a non-zero division entry show a named constant
                                // looked up by inverter key, parameter number and raw value.
                                string tmp = DbPagerMonitorParameter.GetParameterDivisionConstName(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), paramNoNewMemobus,
                                                                                                       num.ToString());
                                string paraexenum;
                                if (Component.Utils.SmartOperatorUtil.StringUtils.IsEmpty(tmp))
                                {
                                    // 選択してくださいの表示
                                    paraexenum = SmartOperatorUtil.ParameterUtils.NoSelectionData(target.GetNumberDisplayFormat(), num);
                                }
                                else
                                {
                                    // Produces text like "3" + colon + name; when no name is
                                    // found, NoSelectionData supplies the text instead.
                                    paraexenum = num.ToString() + ResourceUtil.GetString(ResourceDefine.Strings.colon) + tmp;
                                }
                                target.SetParameterDisplayValue(paraexenum);
                            }
                        }
                        else
                        {
                            // 属性エラーの場合
                            if (num == 0)
                            {
                                // For an alarm line reading 0, a line with a unit shows "0" and a
                                // line without one shows "----".
                                if (Component.Utils.SmartOperatorUtil.StringUtils.IsNotEmpty(target.GetValueUnit()))
                                {
                                    // パラメータの単位が空白でない場合は数値を表示
                                    target.SetParameterDisplayValue(num.ToString());
                                }
                                else
                                {
                                    // 属性エラー時の表示（---- にする）
                                    target.SetParameterDisplayValue("----");
                                }
                            }
                            else
                            {
                                // Non-zero alarm values are shown as plain decimal numbers,
                                // without format or division handling.
                                target.SetParameterDisplayValue(num.ToString());
                            }
                        }
                        // Logged only for lines that were actually updated.
                        LogUtil.d(logTag, "onReadCompleted(MONITOR):(" + i + ")" + paramNoNewMemobus + ":" + num);
                    }
                }
            }

            // True when at least one line in this response was updated.
            return onData;
        }
    }
}
