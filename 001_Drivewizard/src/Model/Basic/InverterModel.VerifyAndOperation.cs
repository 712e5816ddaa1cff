using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl;
using DriveWizard.Component.IO.InverterControl.Data;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Extension;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Drivewizard.Application;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
    public partial class InverterModel : ModelBase
    {
        /// <summary>
        /// 取得データーをパラメータ形式に変換して設定する
        /// </summary>
        /// <param name="info">取得データー</param>
        /// <param name="dataList">パラメータ設定値のリスト</param>
        /// <returns>true:データ更新済み</returns>
        private bool SettingParameter(MemobusCommandInfo info, List<ParameterLineData> dataList, Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> parameterMap)
        {
            // ret becomes true once any single register changes a line's stored value; later
            // registers never reset it, so the caller learns whether anything in dataList was
            // updated at all.
            bool ret = false;

            // The three arrays are read in parallel by index i: register numbers, values read, and
            // per-register positions carried in the command's extra object, which must hold an int
            // array at least as long as the register list or the cast or indexing throws.
            int[] no = info.GetCommand().GetRegistersNo();
            int[] data = info.GetCommand().GetReadData();
            int[] memobusReadData = (int[])info.GetAnything();

            for (int i = 0; i < no.Length; i++)
            {
                // Each register number is converted back to its parameter number, which drives
                // both the EZ/positional choice and the later match check.
                string parameterNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(no[i]);
                int readData = data[i];
                LogUtil.d(logTag, "ParamNo:" + parameterNo + " Data:" + readData);

                ParameterLineData parameterLineData = null;
                try
                {
                    // Two lookup paths: for parameters that MemobusUtils.IsEZParam rejects, the
                    // line is taken by position from memobusReadData[i]; for those it accepts,
                    // dataList is searched by parameter number.
                    if (!MemobusUtils.IsEZParam(parameterNo))
                    {
                        parameterLineData = this.TargetParameterSearch(dataList, memobusReadData[i]);
                        if (parameterLineData == null)
                        {
                            // A missing line ends the whole loop, not just this register, so
                            // registers after it are left unapplied while ret keeps whatever was
                            // found so far.
                            break;
                        }
                    }
                    else
                    {
                        int itemNo = this.SearchTargetParamItemNo(dataList, parameterNo);
                        if (itemNo != -1)
                        {
                            parameterLineData = dataList[itemNo];
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception during the lookup is logged and also stops the loop, with the
                    // same effect on ret as a missing line.
                    LogUtil.e(logTag, e.ToString());
                    break;

                }

                // Signed parameters arrive as raw 16-bit words; the Int16 cast reinterprets the
                // low 16 bits, so 65535 becomes -1 and 32768 becomes -32768, while 100 stays 100.
                if (parameterLineData.IsMinusSign())
                {
                    readData = (Int16)readData;
                }

                // パラメータNo
                if (!string.Empty.Equals(parameterNo) && parameterNo.EqualsIgnoreCase(parameterLineData.GetParameterNo().ToLower()))
                {

                    // Only reached when the register's parameter number matches the found line's
                    // number ignoring case, so a positional lookup that landed on a different
                    // parameter is passed over without any update.
                    LogUtil.d(logTag, "onReadCompleted(PARAMETER):(" + i + ")" + parameterNo + ":" + readData);

                    // 値が変わっている
                    if (parameterLineData.GetParameterValue() != readData)
                    {
                        // Reaching here means the read value differs from the stored one; equal
                        // values skip every update below, including name and display text.
                        ret = true;

                        // パラメータ
                        if (parameterMap.ContainsKey(parameterNo) && parameterMap[parameterNo] != null)
                        {
                            // Known parameters take their name, key, favourite flag and Ux
                            // conversion flag from the map entry; convertUx is an integer where
                            // only 1 counts as true.
                            DbPagerParameterModel.Category.SubCategory.Item item = parameterMap[parameterNo];
                            parameterLineData.SetParameterName(item.parameterName);
                            parameterLineData.SetParameterSrgKey(item.parameterSrgKey);
                            parameterLineData.SetUnregistXml(false);
                            parameterLineData.SetIsFavoriteParameter(item.isFavoriteParameter);
                            parameterLineData.SetConvertUx(item.convertUx == 1 ? true : false);
                        }
                        else
                        {
                            // Parameters with no map entry, or a null one, get a placeholder name
                            // of eight asterisks and key 0 and are flagged as unregistered with Ux
                            // conversion off.
                            parameterLineData.SetParameterName(StringUtils.Repeat("*", 8));
                            parameterLineData.SetParameterSrgKey(0);
                            parameterLineData.SetUnregistXml(true);
                            parameterLineData.SetConvertUx(false);
                        }
                        // The stored value is the read value after the optional signed conversion,
                        // and the display text below is derived from that same value.
                        parameterLineData.SetParameterValue(readData);

                        // 表示用パラメータ値
                        string displayValue = "";
                        // A dialog type outside 0 to 3 leaves the display text as it was even
                        // though the stored value has just changed.
                        if (parameterLineData.GetDialogType() == 0)
                        {
                            // NUMBER
                            if (parameterNo.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetPassword().ToLower())
                                || parameterNo.ToLower().Equals(InverterInformation.GetInstance().GetFixedId().GetPasswordSetting().ToLower()))
                            {
                                // The two password parameters named by the fixed-id table always
                                // display 0 instead of the read value; the comparison ignores
                                // case.
                                displayValue = "0";
                                parameterLineData.SetParameterDisplayValue(displayValue);
                            }
                            else
                            {
                                // Other numeric parameters are formatted with the line's own
                                // number display format.
                                displayValue = Component.Utils.SmartOperatorUtil.NumericalUtils.GetParameterValueFormat(parameterLineData.GetNumberDisplayFormat(), readData);
                                parameterLineData.SetParameterDisplayValue(displayValue);
                            }
                        }
                        else if (parameterLineData.GetDialogType() == 1)
                        {
                            // SELECTION
                            string displayKey = string.Empty;

                            // The selection key is the read value formatted with the line's
                            // display format; it is both the Ux conversion input and the lookup
                            // key for the division-value map.
                            displayKey = Component.Utils.SmartOperatorUtil.NumericalUtils.GetParameterValueFormat(parameterLineData.GetNumberDisplayFormat(), readData);

                            if (parameterLineData.IsConvertUx())
                            {
                                // Uパラメータ変換対象IOの場合、変換値を表示値に設定します
                                displayValue = Component.Utils.SmartOperatorUtil.NumericalUtils.ConvertUparam(displayKey);
                                parameterLineData.SetParameterDisplayValue(displayValue);
                            }
                            else if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(parameterNo.ToLower()) &&
                                     ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()].ContainsKey(displayKey) &&
                                     ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()] != null &&
                                     ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()][displayKey] != null)
                            {
                                // When the division-value map has the lowercased parameter and
                                // this key, the two-argument setter receives the key plus the
                                // colon resource followed by the mapped text.
                                parameterLineData.SetParameterDisplayValue(displayKey, (ResourceUtil.GetString(ResourceDefine.Strings.colon)) + ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()][displayKey]);
                            }
                            else
                            {
                                // Otherwise the fallback text is built from the key using the
                                // line's zero-padding flag and digit count.
                                displayValue = Component.Utils.SmartOperatorUtil.ParameterUtils.NoSelectionData(displayKey, parameterLineData.IsZeroPadding(), parameterLineData.GetNumberOfDigits());
                                parameterLineData.SetParameterDisplayValue(displayValue);
                            }
                        }
                        else if (parameterLineData.GetDialogType() == 3)
                        {
                            // TEXT LIST
                            displayValue = MemobusUtils.GetParameterNoText(readData);
                            // Text-list parameters get their text from the raw value through
                            // MemobusUtils.GetParameterNoText.
                            parameterLineData.SetParameterDisplayValue(displayValue);
                        }
                        else if (parameterLineData.GetDialogType() == 2)
                        {
                            // STRING
                            parameterLineData.SetParameterDisplayValue(displayValue);
                        }
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Returns dataList[index] when the list is non-null and its Count is at least index, and
        /// null otherwise; SettingParameter treats null as the end of its loop.
        /// </summary>
        protected ParameterLineData TargetParameterSearch(List<ParameterLineData> dataList, int index)
        {
            if (dataList != null && dataList.Count >= index)
            {
                return dataList[index];

            }

            return null;
        }




        /// <summary>
        /// パラメータNoからパラメータオブジェクトの位置を取得する
        /// </summary>
        /// <param name="value">パラメータNo</param>
        /// <returns>パラメータオブジェクトの位置</returns>
        private int SearchTargetParamItemNo(List<ParameterLineData> list, string value)
        {
            // Linear scan from the start, so with duplicate numbers the first match wins; -1 means
            // no match.
            int ret = -1;

            for (int i = 0; i < list.Count; i++)
            {
                ParameterLineData plData = list[i];
                // Entries whose number is null are skipped; value itself must be non-null because
                // ToLower is called on it for every entry.
                if (plData.GetParameterNo() != null && plData.GetParameterNo().ToLower().Equals(value.ToLower()))
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// パラメータリストから、有効なパラメータのみ取得して返す
        /// </summary>
        /// <param name="orgData">パラメータリスト</param>
        /// <returns>パラメータリスト（有効なパラメータのみ)</returns>
        protected List<ParameterLineData> GetEnableDataLists(List<ParameterLineData> orgData)
        {
            // Builds a new list in the original order holding the same line objects, not copies,
            // so changes made through it show in orgData too; an empty input gives an empty list.
            List<ParameterLineData> outData = new List<ParameterLineData>();

            foreach (ParameterLineData data in orgData)
            {
                if (data.IsEnabled())
                {
                    outData.Add(data);
                }
            }

            return outData;
        }

        /// <summary>
        /// パラメータが表示/非表示に切り替わった(属性が変更された）かどうかを調査する
        /// </summary>
        /// <param name="before">変更前</param>
        /// <param name="after">変更後</param>
        /// <returns>true:属性変更あり</returns>
        private bool IsHideAttributeChanged(List<ParameterLineData> before, List<ParameterLineData> after)
        {
            bool bRet = false;

            // A null before list always counts as changed, and so does any difference in length;
            // after must be non-null whenever before is, since its Count is read.
            if (before != null)
            {
                if (before.Count == after.Count)
                {
                    for (int i = 0; i < before.Count; i++)
                    {
                        // Lines are compared by position, so both lists must be in the same order;
                        // the first difference in the enabled, mismatch or edit flag ends the scan
                        // with true, and no difference leaves false.
                        ParameterLineData plData1 = before[i];
                        ParameterLineData plData2 = after[i];

                        if (plData1.IsEnabled() != plData2.IsEnabled())
                        {
                            bRet = true;
                            break;
                        }

                        if (plData1.IsMismatch() != plData2.IsMismatch())
                        {
                            bRet = true;
                            break;
                        }

                        if (plData1.IsEdit() != plData2.IsEdit())
                        {
                            bRet = true;
                            break;
                        }
                    }
                }
                else
                {
                    bRet = true;
                }
            }
            else
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// インバータの現在値(norm)を取得
        /// </summary>
        /// <param name="targetValue">目標値</param>
        /// <returns>現在値</returns>
        public int GetNormCurrentValue(int targetValue)
        {
            // Scales by rated current over 8192 in integer arithmetic: the product is formed first
            // and the division truncates, e.g. targetValue 4096 with rated current 100 gives
            // 409600 / 8192 = 50, and 100 with 100 gives 10000 / 8192 = 1.
            int normCurrent = (targetValue * InverterInformation.GetInstance().GetRatedCurrent()) / 8192;

            return normCurrent;
        }

        /// <summary>
        /// OPEエラーの例外パラメータの値取得
        /// </summary>
        /// <returns>true:例外パラメータあり</returns>
        public bool GetOpeErrorParameterValue()
        {
            // True only while the current alarm is of type ope and its operation error code equals
            // one of the two listed values; every other case returns false.
            if (InverterInformation.GetInstance().IsTargetAlarmType("ope"))
            {
                int code = InverterInformation.GetInstance().GetOperationErrorCode();
                if (code == 0x0002 || code == 0x0008)
                {
                    return true;
                }
            }
            return false;
        }

       

        /// <summary>
        /// データ送信コマンド
        /// </summary>
        /// <param name="info">送信データ</param>
        /// <param name="slaveAddress">送信先スレーブ番号</param>
        /// <returns>処理結果</returns>
        private MemobusCommandInfo SendCommand(MemobusCommandInfo info, int slaveAddress = 1)
        {
            // Every Memobus command in ReadVerifyParameterAsync goes through here; commands go to
            // slave 1 unless another address is passed.
            var inverterConnectionManager = ApplicationInformation.GetInstance().GetInverterConnectionManager();
            if (inverterConnectionManager != null)
            {
                return inverterConnectionManager.SendCommand(info, slaveAddress);
            }
            // With no connection manager the call throws OperationCanceledException, so
            // ReadVerifyParameterAsync reports a missing connection as a cancel rather than a
            // failure.
            throw new OperationCanceledException();
        }

        /// <summary>
        /// 確認画面での読込処理
        /// </summary>
        /// <returns></returns>
        public async Task<ReadVerifyListData> ReadVerifyParameterAsync()
        {
            LogUtil.d(logTag, "ReadVerifyParameterAsync() Start");

            // All reading runs on a pool thread; the stages must run in this order, because
            // attributes and defaults are written into paramList entries that the current-value
            // stage creates.
            ReadVerifyListData verifyData = await Task.Run(async () =>
            {
                // A cancel token is created up front, and every exit path below discards it,
                // either directly before an early return or at the end.
                await CreateTaskCancelToken();

                int result;

                // Seeded with one element so the loop condition has an array to test; isFirst
                // forces the first pass regardless of its length.
                int[] changeList = new int[1] { -1 };
                MemobusCommandInfo memobus;

                ReadVerifyListData retData = new ReadVerifyListData();
                // The result starts as Failure, so each early return on a Failure response hands
                // back this value unchanged.
                retData.SetResult(Component.Memobus.Constants.Result.Failure);
                IList<DbOperationParameterSettingModel.Item> paramList = new List<DbOperationParameterSettingModel.Item>();
                try
                {
                    // キープすべき値を取得
                    var categoryCollect = InverterInformation.GetInstance().GetInverterDbData().GetCategoryCollectMap();

                    // 状態モニターの取得
                    // 変化β～を120個ずつ、120個未満が返却されるまで取得する
                    IList<string> changeBetaList = new List<string>();
                    // addressAll counts the changed entries fetched so far; each request starts at
                    // addressAll + 1, so the second page of a long list starts at 121.
                    int addressAll = 0;
                    bool isFirst = true;
                    // Paging continues only while a page comes back full at 120 entries; a shorter
                    // page, including an empty one, ends it, so exactly 240 changed entries need a
                    // third request that returns nothing.
                    while (isFirst || (120 == changeList.Length))
                    {
                        isFirst = false;

                        IsTaskCancel();

                        // Each request asks for the changed-parameter list starting at the current
                        // address.
                        MemobusCommandInfo readLine = MemobusCommandCreator.CreateGetChangedParameterCommandCommandInfo(addressAll + 1);

                        memobus = SendCommand(readLine);

                        // 命令送信完了待ち
                        result = memobus.GetReceiveResult();
                        LogUtil.d(logTag, "ReadVerifyParameterAsync() ReadChangeParameter:" + result);

                        // エラー応答
                        if (result == Component.Memobus.Constants.Result.Failure)
                        {
                            DiscardCancelToken();
                            return retData;
                        }
                        // 中止応答
                        else if (result == 0 || result == Component.Memobus.Constants.Result.Cancel)
                        {
                            // A result of 0 is handled the same way as Cancel, here and in every
                            // later stage.
                            retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                            DiscardCancelToken();
                            return retData;
                        }

                        // データの参照中に禁止領域アクセスをするとエラーが発生する為
                        // エラーの場合はその時点まで取得された情報を使い続行する
                        changeList = readLine.GetCommand().GetReadData() ?? new int[0];
                        string[] changeParams = null;
                        if (changeList != null && changeList.Length > 0)
                        {
                            changeParams = new string[changeList.Length];
                            int cnt = 0;
                            foreach (int value in changeList)
                            {
                                // Each returned register number is turned into a parameter number
                                // for the show/hide query.
                                string changeParam = Component.Memobus.Utils.MemobusUtils.ConvertNewRegisterNo2ParamNo(value);
                                changeParams[cnt] = changeParam;
                                cnt++;
                            }

                        }


                        addressAll += changeList.Length;


                        // ユーザーパラメータの表示非表示属性情報を取得
                        if (changeParams != null)
                        {

                            // Only parameters whose show/hide attribute says shown enter
                            // changeBetaList, so hidden changed parameters never reach the value,
                            // attribute or default reads.
                            MemobusCommandInfo showHideReadCmd = MemobusCommandCreator.CreateParameterShowHideAttributeCommandInfo(changeParams);

                            // One show/hide query per page covers all parameter numbers returned
                            // on that page.
                            memobus = SendCommand(showHideReadCmd);

                            // 命令送信完了待ち
                            result = memobus.GetReceiveResult();
                            LogUtil.d(logTag, "ReadVerifyParameterAsync() ReadShowHide:" + result);

                            // エラー応答
                            if (result == Component.Memobus.Constants.Result.Failure)
                            {
                                DiscardCancelToken();
                                return retData;
                            }
                            // 中止応答
                            else if (result == 0 || result == Component.Memobus.Constants.Result.Cancel)
                            {
                                retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                                DiscardCancelToken();
                                return retData;
                            }

                            // Attribute words and register numbers are read in pairs by index, and
                            // the register numbers from this response, not changeParams, give the
                            // parameter numbers that are added.
                            int[] intArray = memobus.GetCommand().GetReadData();
                            int index = 0;
                            int[] regNoArray = memobus.GetCommand().GetRegistersNo();
                            while (index < regNoArray.Length)
                            {
                                // DispData wraps one raw attribute word, and its IsShow result
                                // decides whether the parameter counts as shown.
                                var dispData = new DispData(intArray[index]);
                                if (dispData.IsShow())
                                {
                                    string paramNo = MemobusUtils.ConvertNewRegisterNo2ParamNo(regNoArray[index]);
                                    changeBetaList.Add(paramNo);
                                }
                                index++;
                            }

                        }

                    }

                    // オールパラメータの取得
                    if (changeBetaList.Count == 0)
                    {
                        // With no shown changed parameters the read succeeds with an empty list
                        // and no further commands are sent.
                        retData.SetResult(Component.Memobus.Constants.Result.Success);
                        retData.SetParamList(paramList);
                        DiscardCancelToken();
                        return retData;
                    }

                    IsTaskCancel();

                    // パラメータ名一覧取得
                    string[] paramArray = MakeParamNoArray(changeBetaList);

                    // The array is copied back into a list only to feed GetParamArray, which
                    // splits it into chunks of at most 120.
                    IList<string> paramAllddressList = new List<string>();
                    foreach (string paramNo in paramArray)
                    {
                        paramAllddressList.Add(paramNo);
                    }

                    // パラメータ値取得
                    IList<string[]> paramGetAllValueList = GetParamArray(paramAllddressList);

                    // Name table keyed by parameter number; per the casts below, element 0 is the
                    // name string and element 1 the favourite flag.
                    Dictionary<string, List<object>> allParams = InverterInformation.GetInstance().GetInverterDbData().GetAllParameterName();
                    foreach (string[] param in paramGetAllValueList)
                    {
                        // One read per chunk, with values coming back in chunk order; that order
                        // is what lets changeBetaList[paramList.Count] name the parameter for each
                        // value.
                        MemobusCommandInfo memobusCommandInfo = MemobusCommandCreator.CreateReadCurrentParameterValueCommandInfo(param);
                        memobus = SendCommand(memobusCommandInfo);
                        // 命令送信完了待ち
                        result = memobus.GetReceiveResult();
                        LogUtil.d(logTag, "ReadVerifyParameterAsync() ReadCurrentValue:" + result);

                        // エラー応答
                        if (result == Component.Memobus.Constants.Result.Failure)
                        {
                            DiscardCancelToken();
                            return retData;
                        }
                        // 中止応答
                        else if (result == 0 || result == Component.Memobus.Constants.Result.Cancel)
                        {
                            retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                            DiscardCancelToken();
                            return retData;
                        }

                        // データの参照中に禁止領域アクセスをするとエラーが発生する為
                        // エラーの場合は受け取るデータなしとして処理継続する
                        changeList = memobusCommandInfo.GetCommand().GetReadData();
                        if (changeList != null)
                        {
                            // paramList grows by one per value, so changeBetaList[paramList.Count]
                            // is always the parameter number belonging to the current value.
                            foreach (int value in changeList)
                            {
                                // パラメータの現在値を取得

                                DbOperationParameterSettingModel.Item addData = new DbOperationParameterSettingModel.Item();

                                // アルファベットの場合は大文字に変換する
                                if (Regex.IsMatch(changeBetaList[paramList.Count], "^[a-zA-Z]{2}-[0-9]{2}$"))
                                {
                                    // 判定のためパラメータ情報を取得する
                                    InverterDbData data = InverterInformation.GetInstance().GetInverterDbData();
                                    // For numbers shaped as two letters, a dash and two digits,
                                    // the stored number comes from the database's parameter-number
                                    // table via GetData; if nothing usable comes back, parameterNo
                                    // stays unset.
                                    if (data != null)
                                    {
                                        List<string> defaultTable = data.GetAllParameterNo();
                                        if (defaultTable != null && defaultTable.Count > 0)
                                        {
                                            string retTmp = defaultTable.GetData(changeBetaList[paramList.Count]);
                                            if (!string.IsNullOrWhiteSpace(retTmp))
                                            {
                                                addData.parameterNo = retTmp;
                                            }
                                        }
                                    }
                                }
                                else if (categoryCollect[changeBetaList[paramList.Count].Substring(0, 1)])
                                {
                                    // Otherwise the category flag for the first character picks
                                    // the case: true stores the number in upper case, false in
                                    // lower case.
                                    addData.parameterNo = changeBetaList[paramList.Count].ToUpper();
                                }
                                else
                                {
                                    addData.parameterNo = changeBetaList[paramList.Count].ToLower();
                                }
                                // The name lookup uses the number as it was read, not the
                                // case-adjusted one; unknown numbers get eight asterisks and keep
                                // the item's default favourite flag.
                                if (allParams.ContainsKey(changeBetaList[paramList.Count]) && allParams[changeBetaList[paramList.Count]] != null)
                                {
                                    addData.parameterName = (string)allParams[changeBetaList[paramList.Count]][0];

                                    addData.isFavoriteParameter = (bool)allParams[changeBetaList[paramList.Count]][1];
                                }
                                else
                                {
                                    addData.parameterName = StringUtils.Repeat("*", 8);
                                }

                                // The current value is stored as decimal text exactly as received,
                                // with no sign conversion at this stage.
                                addData.nowValue = value.ToString();

                                paramList.Add(addData);
                            }
                        }
                        // Parameters in this chunk that got no value are removed at position
                        // paramList.Count, one RemoveAt per missing value, each shifting the next
                        // into place; a chunk of 120 with 100 values removes 20 entries, keeping
                        // both lists aligned for the next chunk.
                        int received = changeList != null ? changeList.Length : 0;
                        for (int k = received; k < param.Length; k++)
                        {
                            changeBetaList.RemoveAt(paramList.Count);
                        }
                    }

                    // Attributes are requested in chunks of at most 60 built by
                    // GetParamArrayAttribute.
                    IsTaskCancel();
                    // パラメータ属性（att）の取得

                    IList<string[]> paramattAddressList = GetParamArrayAttribute(changeBetaList);
                    // index2 runs across all chunks, so attribute i belongs to paramList[i].
                    // Parameters without a current value were removed from changeBetaList, so
                    // both lists have the same length.
                    int index2 = 0;
                    foreach (string[] paramAtt in paramattAddressList)
                    {
                        MemobusCommandInfo cmdInfo = MemobusCommandCreator.CreateGetCurrentParameterAttributeCommandCommandInfo(paramAtt);
                        memobus = SendCommand(cmdInfo);

                        // 命令送信完了待ち
                        result = memobus.GetReceiveResult();
                        LogUtil.d(logTag, "ReadVerifyParameterAsync() ReadCurrentAttribute:" + result);

                        // エラー応答
                        if (result == Component.Memobus.Constants.Result.Failure)
                        {
                            DiscardCancelToken();
                            return retData;
                        }
                        // 中止応答
                        else if (result == 0 || result == Component.Memobus.Constants.Result.Cancel)
                        {
                            retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                            DiscardCancelToken();
                            return retData;
                        }

                        // データの参照中に禁止領域アクセスをするとエラーが発生する為
                        // エラーの場合は属性無しとして処理継続する
                        changeList = cmdInfo.GetCommand().GetReadData();
                        // NonContiguousAttribute decodes the raw words into attribute entries;
                        // each entry is paired with regNos[address2] for its parameter number, and
                        // address2 restarts at 0 for every chunk.
                        NonContiguousAttribute noncon = new NonContiguousAttribute(AttributeData.ParameterType.Parameter, changeList);

                        int[] regNos = cmdInfo.GetCommand().GetRegistersNo();

                        int address2 = 0;
                        foreach (AttributeData data in noncon.GetAttributeDataList())
                        {
                            string parameterNo = Component.Memobus.Utils.MemobusUtils.ConvertNewRegisterNo2ParamNo(regNos[address2]);

                            DbOperationParameterSettingModel.Item addAttData = paramList[index2];
                            // Decimal point, unit, display value, dialog type, A2 prefix flag and
                            // Ux flag are filled into the entry created in the value stage; the
                            // display value is derived from its stored nowValue text.
                            addAttData.decimalPoint = data.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.DecimalPoint);
                            addAttData.masterUnitsID = data.GetUnitId();
                            addAttData.displayNewValue = MemobusUtils.ConvertDisplayValueByAttribute(data, parameterNo, paramList[index2].nowValue, false);
                            addAttData.attribute = data;
                            addAttData.dialogType = MemobusUtils.GetDialogType(data, parameterNo);
                            addAttData.isPrefixA2 = data.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.ParametersOfPrefixA2) == 1 ? true : false; // プレフィックス区分取得
                            addAttData.isConvertUx = MemobusUtils.IsConvertUxParameter(parameterNo); // Uパラメータ変換判定取得
                            address2++;
                            index2++;
                        }
                    }

                    IsTaskCancel();


                    // デフォルト値取得
                    int index3 = 0;
                    // Defaults are read in chunks of 120 over the already trimmed changeBetaList,
                    // so index3 runs across chunks the same way index2 does.
                    foreach (string[] param in GetParamArray(changeBetaList))
                    {
                        MemobusCommandInfo memobusData = MemobusCommandCreator.CreateGetDefaultParameterCommandCommandInfo(param);
                        memobus = SendCommand(memobusData);

                        // 命令送信完了待ち
                        result = memobus.GetReceiveResult();
                        LogUtil.d(logTag, "ReadVerifyParameterAsync() ReadDefaultValue:" + result);

                        // エラー応答
                        if (result == Component.Memobus.Constants.Result.Failure)
                        {
                            DiscardCancelToken();
                            return retData;
                        }
                        // 中止応答
                        else if (result == 0 || result == Component.Memobus.Constants.Result.Cancel)
                        {
                            retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                            DiscardCancelToken();
                            return retData;
                        }


                        // データの参照中に禁止領域アクセスをするとエラーが発生する為
                        // エラーの場合は受け取るデータなしとして処理継続する
                        changeList = memobusData.GetCommand().GetReadData();
                        if (changeList != null)
                        {
                            foreach (int value in changeList)
                            {
                                DbOperationParameterSettingModel.Item addValueData = paramList[index3];
                                // The raw default is passed through SignedValue with the entry's
                                // attribute, then formatted for display with that attribute and
                                // the stored parameter number.
                                addValueData.defaultValue = MemobusUtils.SignedValue(addValueData.attribute, value);
                                addValueData.displayDefaultValue = MemobusUtils.ConvertDisplayValueByAttribute(addValueData.attribute, addValueData.parameterNo, addValueData.defaultValue.ToString(), false);
                                index3++;
                            }
                        }
                    }

                    // Success is set only after the changed-list, value, attribute and default
                    // stages have all finished.
                    retData.SetResult(Component.Memobus.Constants.Result.Success);
                    retData.SetParamList(paramList);

                }
                catch (OperationCanceledException)
                {
                    // Cancellation, including a missing connection manager from SendCommand, ends
                    // here as Cancel; any other exception is reported as Failure.
                    retData.SetResult(Component.Memobus.Constants.Result.Cancel);
                    LogUtil.e(logTag, "ReadVerifyParameterAsync() TaskCancel");
                }
                catch (Exception e)
                {
                    retData.SetResult(Component.Memobus.Constants.Result.Failure);
                    LogUtil.e(logTag, "ReadVerifyParameterAsync() Exception" + e);
                }

                // Reached after success or an exception; the early returns above have already
                // discarded the token themselves.
                DiscardCancelToken();
                return retData;
            });

            LogUtil.d(logTag, "ReadVerifyParameterAsync() end:" + verifyData.GetResult());
            return verifyData;
        }

        /// <summary>
        /// パラメータリストから次元配列を作成する
        /// </summary>
        /// <param name="paramList">パラメータリスト</param>
        /// <returns>次元配列</returns>
        private static string[] MakeParamNoArray(IList<string> paramList)
        {
            // Copies the list into an array of the same length and order.
            int cnt = 0;
            string[] paramArray = new string[paramList.Count];
            foreach (string param in paramList)
            {
                paramArray[cnt] = param;
                cnt++;
            }

            return paramArray;
        }

        /// <summary>
        /// パラメータNoの配列をリストに変換する
        /// </summary>
        /// <param name="paramList">パラメータNoのリスト</param>
        /// <returns>変換したリスト</returns>
        private static IList<string[]> GetParamArray(IList<string> paramList)
        {
            // Splits the list into arrays of at most 120 in order: 250 numbers give chunks of 120,
            // 120 and 10, exactly 120 give one chunk, and an empty list gives one empty array.
            IList<string[]> newParamList = new List<string[]>();
            int cnt = 0;
            int cnt2 = 0;
            string[] param;
            if (paramList.Count >= 120)
            {
                param = new string[120];
            }
            else
            {
                param = new string[paramList.Count];
            }

            foreach (string paramNo in paramList)
            {
                param[cnt] = paramNo;
                // When a chunk fills at position 119 it is added only if numbers remain, and the
                // next array is sized to the remainder capped at 120; the last array is always
                // added after the loop.
                if (cnt == 119)
                {
                    cnt = 0;
                    cnt2++;
                    // cnt2 counts numbers placed so far, so lastcnt is how many are still to come.
                    int lastcnt = paramList.Count - cnt2;

                    if (lastcnt != 0)
                    {
                        newParamList.Add(param);
                        if (lastcnt >= 120)
                        {
                            param = new string[120];
                        }
                        else
                        {
                            param = new string[lastcnt];
                        }
                    }

                }
                else
                {
                    cnt++;
                    cnt2++;
                }

            }

            newParamList.Add(param);

            return newParamList;
        }

        /// <summary>
        /// パラメータNoの配列リストを作成
        /// パラメータの属性はフレーム制限がかかっているため、データ送信/受信を分割するため
        /// </summary>
        /// <param name="paramList">パラメータNoのリスト</param>
        /// <returns>変換したリスト</returns>
        private static IList<string[]> GetParamArrayAttribute(IList<string> paramList)
        {
            // Same splitting as GetParamArray with a limit of 60: 130 numbers give chunks of 60,
            // 60 and 10.
            IList<string[]> newParamList = new List<string[]>();
            int cnt = 0;
            int cnt2 = 0;
            string[] param;
            if (paramList.Count >= 60)
            {
                param = new string[60];
            }
            else
            {
                param = new string[paramList.Count];
            }

            foreach (string paramNo in paramList)
            {
                param[cnt] = paramNo;
                // A full chunk of 60 is added here only when more numbers follow; otherwise the
                // add after the loop takes it.
                if (cnt == 59)
                {
                    cnt = 0;
                    cnt2++;
                    int lastcnt = paramList.Count - cnt2;

                    if (lastcnt != 0)
                    {
                        newParamList.Add(param);
                        if (lastcnt >= 60)
                        {
                            param = new string[60];
                        }
                        else
                        {
                            param = new string[lastcnt];
                        }
                    }

                }
                else
                {
                    cnt++;
                    cnt2++;
                }

            }

            newParamList.Add(param);

            return newParamList;
        }


        /// <summary>
        /// パラメータ設定履歴画面で利用するデータを取得する
        /// </summary>
        /// <returns>取得データ</returns>
        public async Task<DbOperationParameterSettingModel> ReadOperationHistoryDataAsync()
        {
            LogUtil.d(logTag, "ReadOperationHistoryDataAsync() Start");

            // The history list comes from
            // DbOperationParameterSetting.GetParameterSettingHistoryList on a pool thread; no
            // Memobus command is sent here.
            DbOperationParameterSettingModel retData = await Task.Run(() =>
                {

                    DbOperationParameterSettingModel ret1 = new DbOperationParameterSettingModel();
                    return DbOperationParameterSetting.GetParameterSettingHistoryList();
                });

            // The log line reads parameterOperationList.Count, so the returned model must carry a
            // non-null list.
            LogUtil.d(logTag, "ReadOperationHistoryDataAsync end  Count:" + retData.parameterOperationList.Count);

            return retData;
        }

        /// <summary>
        /// 周波数指令/運転指令切替要求
        /// </summary>
        /// <param name="currentFreqOpe">現状の周波数指令値</param>
        /// <param name="currentRunOpe">現状の運転指令値</param>
        /// <returns>要求結果</returns>
        public async Task<Event> RequestOperationAsync(int currentFreqOpe, int currentRunOpe)
        {
            LogUtil.d(logTag, "RequestOperationAsync() Start");

            // Starts as the error event, so every early exit that is not a cancel reports an
            // error.
            Event ret = Event.WROTE_ERROR_REQUEST_OPERATION;
            InverterInformation invInfo = InverterInformation.GetInstance();

            // インバータ状態取得
            InverterStatusData statusData = invInfo.GetInverterStatusData();
            // If the communication run state reads Stop while the run state does not, the two
            // disagree and the request is refused before anything is written.
            if (InverterEnum.RunState.Stop.Equals(statusData.GetMbusRunState()))
            {
                // 通信状態が停止中かつ運転状態が停止中以外　＝ タイミングずれで通信状態の取得に以降した場合
                // 処理はできないので、更新ボタンを押してもらう
                if (!InverterEnum.RunState.Stop.Equals(statusData.GetRunState()))
                {
                    return Event.WROTE_ERROR_REQUEST_OPERATION;
                }
            }

            // 周波数
            bool isFreqWrite = false;
            // A frequency selection already equal to 2 is not rewritten, and isFreqWrite then
            // stays false.
            if (currentFreqOpe != 2)
            {
                // 書き込みのみコマンドを使用
                int[] regName = { invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectFreqOperation) };
                int[] value = { 2 };
                int freRet = await WriteRegAddressAsync(regName, value, true);
                if (freRet == Component.Memobus.Constants.Result.Success)
                {
                    isFreqWrite = true;
                }
                else
                {
                    LogUtil.e(logTag, "RequestOperationAsync() Write FreqOperation:" + freRet);

                    // A cancelled write returns the cancel event and any other failure the error
                    // event; nothing has been changed on the inverter yet in either case.
                    if (freRet == Component.Memobus.Constants.Result.Cancel)
                    {
                        ret = Event.WROTE_CANCEL_REQUEST_OPERATION;
                    }

                    return ret;
                }
            }

            // 運転指令
            if (currentRunOpe != 2)
            {
                // The run selection follows the same rule: it is written to 2 only when it is not
                // already 2.
                int[] regName = { invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectRunOperation) };
                int[] value = { 2 };
                var wroteInvStatus = await WriteRegAddressAsync(regName, value, true);
                if (wroteInvStatus != Component.Memobus.Constants.Result.Success)
                {
                    LogUtil.e(logTag, "RequestOperationAsync() Write RunOperation:" + wroteInvStatus);

                    if (wroteInvStatus == Component.Memobus.Constants.Result.Cancel)
                    {
                        ret = Event.WROTE_CANCEL_REQUEST_OPERATION;
                    }
                    // 運転指令の切替ができない場合は周波数指令を元に戻す
                    else if (isFreqWrite)
                    {
                        // The frequency selection is put back to its earlier value only when this
                        // call changed it and the run write failed without a cancel; the result of
                        // that restore is not checked.
                        regName[0] = invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectFreqOperation);
                        value[0] = currentFreqOpe;
                        await WriteRegAddressAsync(regName, value, true);
                    }

                    return ret;
                }
            }

            // 操作権限端末情報取得、Preferenceに保存
            FreqRunOperationData freqRunOperationData = new FreqRunOperationData
            {
                serialNo = invInfo.GetInverterInfo().GetSerialNo(),
                freqOperation = currentFreqOpe,
                runOperation = currentRunOpe
            };
            // Only after both writes succeed are the serial number and the selections in place
            // before this call saved to preferences.
            PreferenceUtil.PutFreqRunOperation(freqRunOperationData);

            ret = Event.WROTE_REQUEST_OPERATION;

            LogUtil.d(logTag, "RequestOperationAsync() End  " + ret);
            return ret;
        }

        /// <summary>
        /// 周波数指令/運転指令切替返却要求
        /// </summary>
        /// <param name="currentFrewOpe">現状の周波数指令値</param>
        /// <param name="currentRunOpe">現状の運転指令値</param>
        /// <param name="rollbackFreqOpe">返却の周波数指令値</param>
        /// <param name="rollbackRunOpe">返却の運転指令値</param>
        /// <returns>要求結果</returns>
        public async Task<int> RollbackOperationAsync(int currentFrewOpe, int currentRunOpe, int rollbackFreqOpe, int rollbackRunOpe)
        {
            LogUtil.d(logTag, "RollbackOperationAsync() Start CurrentFreq:" + currentFrewOpe + "  CurrentRun:" + currentRunOpe + " RollFreq:" + rollbackFreqOpe + " RollRun:" + rollbackRunOpe);

            InverterInformation invInfo = InverterInformation.GetInstance();

            // インバータ状態取得
            invInfo.GetInverterStatusData();

            // 周波数
            {
                // The frequency selection is written first; Failure or Cancel returns at once,
                // before the run selection is touched.
                int[] regName = { invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectFreqOperation) };
                int[] value = { rollbackFreqOpe };
                int ret = await WriteRegAddressAsync(regName, value, true);
                if (ret == Component.Memobus.Constants.Result.Failure)
                {
                    return Component.Memobus.Constants.Result.Failure;
                }
                else if (ret == Component.Memobus.Constants.Result.Cancel)
                {
                    return Component.Memobus.Constants.Result.Cancel;
                }
            }
            // 運転指令
            {
                // The run selection is written second, with rollbackRunOpe as its value.
                int[] regName = { invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectRunOperation) };
                int[] value = { rollbackRunOpe };
                var ret = await WriteRegAddressAsync(regName, value, true);
                if (ret == Component.Memobus.Constants.Result.Failure)
                {
                    // 運転指令の返却できない場合は周波数指令を切替前に戻す
                    int[] regName2 = { invInfo.GetFixedId().GetFixedIdNewRegNo(FixedIdInfoData.PrmFixedId.SelectFreqOperation) };
                    // A failed run write puts the frequency selection back to currentFrewOpe and
                    // still returns Failure whatever that restore gives.
                    int[] value2 = { currentFrewOpe };
                    await WriteRegAddressAsync(regName2, value2, true);

                    return Component.Memobus.Constants.Result.Failure;
                }

                if (ret == Component.Memobus.Constants.Result.Cancel)
                {
                    // A cancelled run write returns Cancel without touching the frequency
                    // selection, which keeps its rollback value.
                    return Component.Memobus.Constants.Result.Cancel;
                }

                LogUtil.d(logTag, "RollbackOperationAsync() End result:" + ret);
                // Otherwise the run write's own result is returned.
                return ret;
            }
        }

        /// <summary>
        /// 周波数情報を取得する
        /// </summary>
        /// <returns>取得値</returns>
        public async Task<FrequencyData> ReadFrequencyAsync()
        {
            LogUtil.d(logTag, "ReadFrequencyAsync() Start");

            // 監視パラメータの現在の値を取得
            FrequencyData res = await Task.Run(() =>
            {
                // The blocking read chain runs on a pool thread; res.GetResult() reflects the last
                // step that ran.
                return ReadFrequency();
            });

            LogUtil.d(logTag, "ReadFrequencyAsync() End " + res.GetResult());
            return res;
        }

        /// <summary>
        /// 監視パラメータの現在の値を取得する
        /// </summary>
        /// <returns>取得値</returns>
        private FrequencyData ReadFrequency()
        {
            int result;

            FrequencyData ret = new FrequencyData();

            // The reads form a chain: current value, then maximum, minimum and default of the
            // active parameter, then its attribute; each runs only if the one before succeeded,
            // and result holds the outcome of the last one tried.
            try
            {
                // ACTIVEパラメータ
                string activeParameterNo = InverterInformation.GetInstance().GetFixedId().GetActiveParameter();

                // 現在の値を取得する
                MemobusCommandInfo memobusData = MemobusCommandCreator.CreateRegReadCommandInfo(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(FixedIdInfoData.MbusFixedId.Frequency));

                // 命令送信
                MemobusCommandInfo memobusCommandInfo = ApplicationInformation.GetInstance().GetInverterConnectionManager().SendCommand(memobusData, 1);

                // 命令送信完了待ち
                result = memobusCommandInfo.GetReceiveResult();
                LogUtil.d(logTag, "ReadFrequency() ReadValue:" + result);
                IsTaskCancel();

                if (result == Component.Memobus.Constants.Result.Success)
                {
                    // The current value is the first word read from the frequency register,
                    // addressed by its old-style register number.
                    ret.SetCurValue(memobusCommandInfo.GetCommand().GetReadData()[0]);

                    // 最大値取得
                    ValueData maxValueData = ReadMaxValue(activeParameterNo);
                    result = maxValueData.GetResult();
                    // Maximum, minimum and default are stored before their result is checked, so
                    // callers must check the result before relying on them.
                    ret.SetMaxValue(maxValueData.GetValue());
                    LogUtil.d(logTag, "ReadFrequency() ReadMaxValue:" + result);
                    IsTaskCancel();

                    if (result == Component.Memobus.Constants.Result.Success)
                    {
                        // 最小値取得
                        ValueData minValueData = ReadMinValue(activeParameterNo);
                        result = minValueData.GetResult();
                        ret.SetMinValue(minValueData.GetValue());
                        LogUtil.d(logTag, "ReadFrequency() ReadMinValue:" + result);
                        IsTaskCancel();

                        if (result == Component.Memobus.Constants.Result.Success)
                        {
                            ValueData valueData = ReadDefaultValue(activeParameterNo);
                            result = valueData.GetResult();
                            ret.SetDefValue(valueData.GetValue());
                            LogUtil.d(logTag, "ReadFrequency() ReadDefaultValue:" + result);
                            IsTaskCancel();

                            if (result == Component.Memobus.Constants.Result.Success)
                            {
                                // 属性の取得
                                NewAttributeData newAttribute = GetNewAttribute(NewAttributeData.ParameterType.Parameter, activeParameterNo);
                                result = newAttribute.GetResult();
                                LogUtil.d(logTag, "ReadFrequency() ReadAttribute:" + result);
                                ret.SetNewAttributeData(newAttribute);
                                IsTaskCancel();
                            }
                        }
                    }
                }

                // Cancellation is checked once more after the chain, whichever step it stopped at.
                IsTaskCancel();
            }
            catch (OperationCanceledException)
            {
                // A cancel maps to Cancel and any other exception to Failure; either replaces the
                // result the chain had reached.
                result = Component.Memobus.Constants.Result.Cancel;
                LogUtil.e(logTag, "WriteRegAddress TaskCancel");
            }
            catch (Exception e)
            {
                result = Component.Memobus.Constants.Result.Failure;
                LogUtil.e(logTag, "WriteRegAddress Exception" + e);
            }

            // The result is stored on the returned data in every case, so callers read the outcome
            // from it, not from an exception.
            ret.SetResult(result);
            return ret;
        }

        /// <summary>
        /// 周波数を書き込む
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<int> WriteFrequencyAsync(int value)
        {
            LogUtil.d(logTag, "WriteFrequencyAsync() Start value:" + value);

            // Writes to the same old-style frequency register that ReadFrequency reads its current
            // value from.
            int regNo = InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo(FixedIdInfoData.MbusFixedId.Frequency);
            int ret = await WriteRegAddressAsync(regNo, value, true);

            LogUtil.d(logTag, "WriteFrequencyAsync() End " + ret);
            return ret;
        }
    }
}
