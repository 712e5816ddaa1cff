/*
 * Runs an inverter's automatic tuning from a smart-operator screen: it reads which tuning modes
 * the drive offers, starts a run, polls it until it ends, and builds a before/after parameter
 * comparison. Mode reads take the select-tuning-mode register, check which mode parameters are
 * shown, then read their selectable values and name them from the application's division-value
 * map. A run is a chain of awaited calls (start, status, progress rate, tuned values, back to
 * status) that repeats until the status bits report an end or an error. Each step stores its reply
 * in fields that later steps and the progress callback read. Cancellation state is shared between
 * mIsAutoTuningCancel and the inverter model's cancel token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.InverterControl.Data;
using DriveWizard.Utils.DataItem;
using DriveWizard.Model.Basic;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.Utils;
using DriveWizard.Component.Memobus.Utils;
using Drivewizard.Application;
using DriveWizard.Model.SmartOperator;
using DriveWizard.Model.Document;
using DriveWizard.Model.Parameter;

namespace DriveWizard.UI.Fragment.SmartOperator.Base
{
    /// <summary>
    /// Base view model for auto-tuning screens. Subclasses supply the dialogs through
    /// ShowAutoTuningEndErrorAsync and ShowAutoTuningExecFailedAsync. mTuningSelectModelValue holds
    /// the words read from the select-tuning-mode register, and only element 0 is used, as the mode
    /// selector. mResultRead* fields carry each polling step's reply to the next step, to
    /// UpdateAutoTuningStepDialog and to ShowAutoTuningEndDialog. tuningDiffData is filled from
    /// EEPROM when a run ends and is compared by CreateTuningDifferenceData. isSetupWizard turns
    /// end results into a return to the setup wizard instead of dialogs.
    /// </summary>
    public class AutoTuningViewModelBase : SmartOperatorViewModelBase
    {
        // ログタグ
        // Log tag
        private static readonly string logTag = typeof(AutoTuningViewModelBase).Name;

        // 選択チューニングモード値
        // Select tuning mode value
        private int[] mTuningSelectModelValue;

        // Show/Hide項目判定結果クラス
        // Show / Hide item result judgment class
        private ResultCheckDisplayShowHideData mResultCheckDisplayShowHideData;

        // 選択チューニングモード値（値＝０）
        // Select tuning mode value (value = 0)
        private const int SELECT_TUNING_MODE_VALUE0 = 0;

        // 選択チューニングモード値（値＝１）
        // Select tuning mode value (value = 1)
        private const int SELECT_TUNING_MODE_VALUE1 = 1;

        // ターゲットパラメータ値
        // Target parameter value
        private int mTargetParameterValue;

        /// <summary>自動チューニングキャンセル</summary>
        public bool mIsAutoTuningCancel;


        /// <summary>オリジナルのAutoTuningModeData</summary>
        /// <returns>オリジナルのAutoTuningModeData</returns>
        protected AutoTuningModeData OrgAutoTuningModeData
        {
            // Set to an empty instance by the constructor and to null by Disposing, so it is only
            // usable between those two points.
            get;
            set;
        }

        /// <summary>オリジナルのリストに表示するパラメータ一覧情報データ</summary>
        protected List<ParameterMonitorData> OrgAutoTuningParameterList
        {
            // The full, unfiltered row list. FilterAutoTuningParameter and ShowAutoTuningFilterBar
            // both read from it and never change it.
            get;
            set;
        }

        /// <summary>フィルタリングしたリストに表示するパラメータ一覧情報データ</summary>
        protected List<ParameterMonitorData> mFilterAutoTuningParameterList
        {
            // Refilled as a copy of OrgAutoTuningParameterList by ShowAutoTuningFilterBar.
            // FilterAutoTuningParameter returns a new list and does not write into this one.
            get;
            set;
        }


        /// <summary>セットアップウィザード判定フラグ</summary>
        protected bool isSetupWizard;

        /// <summary>自動チューニング結果（筆記）</summary>
        protected AutoTuningDifferenceData tuningDiffData;

        /// <summary>読込みステータス応答データ（筆記）</summary>
        private ResultReadAutoTuningStatusData mResultReadAutoTuningStatusData;

        /// <summary>読込み進捗率応答データ（筆記）</summary>
        private ResultReadAutoTuningProgressRateData mResultReadAutoTuningProgressRateData;

        /// <summary>読込みチューニングパラメータ応答データ（筆記）</summary>
        private ResultReadAutoTuningParameterData mResultReadAutoTuningParameterData;

        /// <summary>自動チューニング実行アクション</summary>
        private Action<string, string, double> mAutoTuningStepAction;


        /// <summary>フィルタリングのキーワード</summary>
        public string mFilterKeyword = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// constructor
        /// </summary>
        public AutoTuningViewModelBase()
        {
            // All three are created here so that Disposing's Clear calls and the filter methods
            // have objects to work on even when a subclass never fills them.
            OrgAutoTuningModeData = new AutoTuningModeData();
            OrgAutoTuningParameterList = new List<ParameterMonitorData>();
            mFilterAutoTuningParameterList = new List<ParameterMonitorData>();
        }

        /// <summary>
        /// Entry point when the screen loads, and subclasses can extend it. The base version only
        /// hides the operation panel.
        /// </summary>
        public virtual void Loaded()
        {
            HideOperationPanel();
        }

        /// <summary>
        /// A response that is not a string-keyed dictionary also becomes null through the "as"
        /// cast, so it takes the same branch as a missing response.
        /// </summary>
        public override void Active(object responce)
        {
            Dictionary<string, object> res = responce as Dictionary<string, object>;
            if (res == null || res.ContainsKey("AutoTuningDifferenceBack"))
            {
                // When running inside the setup wizard, coming back here (for example from the
                // difference screen with the AutoTuningDifferenceBack key) reports "SUCCESS" to
                // the wizard and skips base activation. Outside the wizard, or for any other
                // response, the base Active runs as usual.
                if (isSetupWizard == true)
                {
                    SetupAutoTuningResultData data = new SetupAutoTuningResultData()
                    {
                        strResult = "SUCCESS"
                    };
                    SetupWizardGoBack(data);
                    return;
                }
            }
            base.Active(responce);
        }
        #region チューニングモード選択

        /// <summary>
        /// チューニングモード選択データ取得＜T0通信＞
        /// </summary>
        /// <returns>チューミングモードデータ</returns>
        public async Task<AutoTuningModeData> GetAutoTuningModeDataT0Async()
        {
            // Builds the mode list for the T1 read. The target parameter number comes from the
            // mode register, its name from the parameter database, and one list entry from each
            // selectable value read from the inverter. Any communication result other than Success
            // is returned in Result, with the mode list left empty.
            LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() start");
            AutoTuningModeData autoTuningModeData = new AutoTuningModeData();
            ResultReadTargetParameterData targetParameterInfo = new ResultReadTargetParameterData();

            // If fixed id 1018 has already been read, the fixed-id fetch is skipped. Otherwise the
            // autotuning fixed-id list is fetched first, and hide parameters are set before the
            // mode read. A failed fetch ends the method before any mode read.
            if (InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(1018)) 
            {
                targetParameterInfo = await ReadSelectTuningModeValueAsync(true);
            }
            else 
            {
                int resultFixedId = await InverterModel.GetFixedIdListAsync(FixedIdInfoData.AutotuningFixedIdList, 20);
                LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() GetFixedId:" + resultFixedId);
                if (resultFixedId != Component.Memobus.Constants.Result.Success)
                {
                    autoTuningModeData.Result = resultFixedId;
                    LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() end:" + resultFixedId);
                    return autoTuningModeData;
                }
                InverterInformation.GetInstance().GetFixedId().SetHideParameter();
                targetParameterInfo = await ReadSelectTuningModeValueAsync(true);
            }
            LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() ReadSelectTuningMode:" + targetParameterInfo.GetResult());    

            // Failure and Cancel are both passed to the caller unchanged through Result.
            if (targetParameterInfo.GetResult() != Component.Memobus.Constants.Result.Success)
            {
                autoTuningModeData.Result = targetParameterInfo.GetResult();
                LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() end:" + autoTuningModeData.Result);
                return autoTuningModeData;
            }

            // The same number is used two ways: upper-cased as the database key and lower-cased as
            // the division-map key. The map lookups below therefore depend on the map using
            // lower-case parameter numbers.
            string targetParameterNo = targetParameterInfo.GetTargetParameterNo();

            // SRG KEY取得
            // Get SRG KEY
            int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();
            string inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();

            // 取得済みパラメータグループ一覧取得
            // Get acquired parameter group list
            string paramNoCurrent = targetParameterNo.ToUpper();
            ParameterDetailData parameterSetting = DbPagerParameterSetting.GetParameterSettingDetailList(srgKey, paramNoCurrent);

            // パラメーター名取得
            // Get parameter name
            autoTuningModeData.ParameterNo = parameterSetting.ParameterNo;
            // パラメーター名取得
            // Get parameter name
            autoTuningModeData.ParameterName = parameterSetting.ParameterName;

            // データ取得
            // Get data
            foreach (MemobusCommandInfo memobusInfo in targetParameterInfo.GetDisplayParameterInfoList())
            {
                // Each word read for each display parameter becomes one mode entry. For example,
                // read words {0, 2} with a map that names "0" but has no entry for "2" give (0,
                // name) and (2, "********"). If the map has no entry for this parameter at all, no
                // entries are added and the list stays empty.
                foreach (int readParameterValue in memobusInfo.GetCommand().GetReadData())
                {
                    string tunningModeName = string.Empty;
                    if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(targetParameterNo.ToLower())
                        && ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[targetParameterNo.ToLower()] != null)
                    {
                        Dictionary<string, string> modeNameDic = ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[targetParameterNo.ToLower()];
                        if (modeNameDic.ContainsKey(readParameterValue.ToString()) 
                            && !string.IsNullOrWhiteSpace(modeNameDic[readParameterValue.ToString()]))
                        {
                            tunningModeName = modeNameDic[readParameterValue.ToString()];
                        }
                        else
                        {
                            tunningModeName = StringUtils.Repeat("*", 8);
                        }
                        autoTuningModeData.AutoTuningModeList.Add(new AutoTuningModeItem() { Mode = readParameterValue, ModeName = tunningModeName });

                    }
                }
            }

            LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() end");
            return autoTuningModeData;
        }




        /// <summary>
        /// チューニングモード選択データ取得＜未選択時＞
        /// </summary>
        /// <returns>チューミングモードデータ</returns>
        public async Task<AutoTuningModeData> GetAutoTuningModeDataNoneT0Async()
        {
            // Same mode-list build as the T1 version, but the read runs with isT1 false, so the
            // show/hide check uses ids chosen by the current mode value. It also returns the raw
            // target parameter number and the parameter's current value. There is no fixed-id
            // fetch here, so the fixed ids must already be loaded.
            LogUtil.d(logTag, "GetAutoTuningModeDataNoneT0Async() start");
            AutoTuningModeData autoTuningModeData = new AutoTuningModeData();

            ResultReadTargetParameterData targetParameterInfo = await ReadSelectTuningModeValueAsync(false);
            LogUtil.d(logTag, "GetAutoTuningModeDataNoneT0Async() Read SelectTuningMode:" + targetParameterInfo.GetResult());    

            if (targetParameterInfo.GetResult() != Component.Memobus.Constants.Result.Success)
            {

                autoTuningModeData.Result = targetParameterInfo.GetResult();
                return autoTuningModeData;
            }

            string paramNo = targetParameterInfo.GetTargetParameterNo();

            // 取得済みパラメータグループ一覧取得
            // 取得済みパラメータグループ一覧取得
            string paramNoCurrent = paramNo.ToUpper();
            // Upper-case number as the database key, the same as in the T1 version.
            ParameterDetailData parameterSetting = DbPagerParameterSetting.GetParameterSettingDetailList(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), paramNoCurrent);

            // パラメーター名取得
            // Get parameter name
            autoTuningModeData.TargetParameterNo = paramNo;
            autoTuningModeData.ParameterNo = parameterSetting.ParameterNo;
            // パラメーター名取得
            // Get parameter name
            autoTuningModeData.ParameterName = parameterSetting.ParameterName;

            // 読込んだ値
            // loaded
            foreach (MemobusCommandInfo memobusInfo in targetParameterInfo.GetDisplayParameterInfoList())
            {
                // The naming rules match the T1 version. Missing or blank names become eight
                // asterisks, and a parameter without a map entry adds nothing.
                foreach (int readParameterValue in memobusInfo.GetCommand().GetReadData())
                {
                    string tunningModeName = string.Empty;
                    if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(paramNo.ToLower())
                        && ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[paramNo.ToLower()] != null)
                    {
                        Dictionary<string, string> modeNameDic = ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[paramNo.ToLower()];
                        if (modeNameDic.ContainsKey(readParameterValue.ToString()) && !string.IsNullOrWhiteSpace(modeNameDic[readParameterValue.ToString()]))
                        {
                            tunningModeName = modeNameDic[readParameterValue.ToString()];
                        }
                        else
                        {
                            tunningModeName = StringUtils.Repeat("*", 8);
                        }
                        autoTuningModeData.AutoTuningModeList.Add(new AutoTuningModeItem() { Mode = readParameterValue, ModeName = tunningModeName });
                    }
                }
            }

            // The current setting is the first word of the current-parameter read. It is indexed
            // directly, so that read must have returned at least one word.
            int VAL = targetParameterInfo.GetCurrentParameterInfo().GetCommand().GetReadData()[0];
            autoTuningModeData.currentValue = VAL;

            LogUtil.d(logTag, "GetAutoTuningModeDataNoneT0Async() end");
            return autoTuningModeData;
        }


        /// <summary>
        /// チューニングモード読込＜T1通信＞
        /// </summary>
        /// <returns>チューニングモード読込データ</returns>
        private async Task<ResultReadTargetParameterData> ReadSelectTuningModeValueAsync(bool isT1)
        {
            // Reads the select-tuning-mode register and stores its words, with the first word
            // becoming the target parameter value. It then asks which tuning-mode parameters are
            // shown, and for each shown one reads the selectable values of the check's target
            // parameter. The returned data's result is the first non-success it meets: from the
            // register read, from the show/hide check, or from a selectable-value read.
            LogUtil.d(logTag, "ReadSelectTuningModeValueAsync() start");

            ResultReadTargetParameterData resData = new ResultReadTargetParameterData();
            String[] select_tunning_mode_ids = { InverterInformation.GetInstance().GetFixedId().GetSelectTuningMode() };
            ReadNewRegAddressData readData = await InverterModel.ReadNewRegAddressAsync(select_tunning_mode_ids);

            int result = readData.GetResult();
            switch (result)
            {
                case Component.Memobus.Constants.Result.Success:

                    // Stored before the show/hide check, so GetTuningSelectModelValue and
                    // GetTargetParameterValue reflect this read even when a later step fails.
                    SetTuningSelectModelValue(readData.GetData());

                    SetTargetParameterValue(GetTuningSelectModelValue()[0]);

                    ResultCheckDisplayShowHideData resCheckDsiplayShoHideData;
                    // The T1 path checks visibility of the select-tuning-mode id itself. The other
                    // path builds the ids from the mode value: mode 0 checks three fixed ids and
                    // mode 1 checks one. For mode 1 slots 1 and 2 stay null, and for any other
                    // value all three do.
                    if (isT1)
                    {
                        String[] selectTunningMode = { InverterInformation.GetInstance().GetFixedId().GetSelectTuningMode() };
                        resCheckDsiplayShoHideData = await InverterModel.ReadTuningModeShowHideAsync(selectTunningMode);
                    }
                    else
                    {
                        String[] tuningMode = new String[3];
                        switch (GetTuningSelectModelValue()[0])
                        {
                            case SELECT_TUNING_MODE_VALUE0:
                                tuningMode[0] = InverterInformation.GetInstance().GetFixedId().GetAutoTuningSelectModel();
                                tuningMode[1] = InverterInformation.GetInstance().GetFixedId().GetPMTuningSelectModel();
                                tuningMode[2] = InverterInformation.GetInstance().GetFixedId().GetEZTuningSelectModel();
                                break;
                            case SELECT_TUNING_MODE_VALUE1:
                                tuningMode[0] = InverterInformation.GetInstance().GetFixedId().GetControlTuningMode();
                                break;
                        }
                        resCheckDsiplayShoHideData = await InverterModel.ReadTuningModeShowHideAsync(tuningMode);
                    }
                    // The check result is kept in mResultCheckDisplayShowHideData before its
                    // result code is examined.
                    setResultCheckDisplayShowHideData(resCheckDsiplayShoHideData);
                    int check_result = resCheckDsiplayShoHideData.GetResult();
                    switch (check_result)
                    {
                        case Component.Memobus.Constants.Result.Success:
                            // Each shown flag triggers a read of the same target parameter, so
                            // resData ends up holding the last read, and showHideCount counts the
                            // shown flags. If no flag is shown, nothing is read, and the check's
                            // Success is copied into resData, whose lists stay as constructed.
                            int showHideCount = 0;
                            for (int i = 0; i < resCheckDsiplayShoHideData.IsShow().Length; i++)
                            {
                                if (resCheckDsiplayShoHideData.IsShow()[i])
                                {
                                    resData = await InverterModel.ReadTargetTuningParameterListSelectableValueAsync(resCheckDsiplayShoHideData.GetTargetParameterNo());
                                    if (resCheckDsiplayShoHideData.GetResult() != Component.Memobus.Constants.Result.Success)
                                    {
                                        return resData;
                                    }
                                    showHideCount++;
                                }
                            }
                            if (showHideCount == 0)
                            {
                                resData.SetResult(resCheckDsiplayShoHideData.GetResult());
                            }
                            break;
                        // Failure and Cancel from the show/hide check are copied into resData. Any
                        // other code leaves resData's result as it was constructed.
                        case Component.Memobus.Constants.Result.Failure:
                            resData.SetResult(resCheckDsiplayShoHideData.GetResult());
                            break;
                        case Component.Memobus.Constants.Result.Cancel:
                            resData.SetResult(resCheckDsiplayShoHideData.GetResult());
                            break;
                    }
                    break;
                // Any non-success result from the register read passes straight through, and no
                // show/hide check is made.
                case Component.Memobus.Constants.Result.Failure:
                default:
                    resData.SetResult(result);
                    break;
            }
            LogUtil.d(logTag, "ReadSelectTuningModeValueAsync() end:" + resData.GetResult());
            return resData;
        }

        /// <summary>
        /// 選択チューニングモード値を取得します。
        /// </summary>
        /// <returns></returns>
        public int[] GetTuningSelectModelValue()
        {
            // Null until a select-tuning-mode read succeeds, so callers indexing [0] must run
            // after GetAutoTuningModeData*Async or ReadSelectMotorAsync.
            return mTuningSelectModelValue;
        }

        /// <summary>
        /// 選択チューニングモード値を設定します。
        /// </summary>
        /// <param name="tuningSelectModelValue"></param>
        private void SetTuningSelectModelValue(int[] tuningSelectModelValue)
        {
            mTuningSelectModelValue = tuningSelectModelValue;
        }

        public void setResultCheckDisplayShowHideData(ResultCheckDisplayShowHideData resultCheckDisplayShowHideData)
        {
            mResultCheckDisplayShowHideData = resultCheckDisplayShowHideData;
        }
        /// <summary>
        /// ターゲットパラメータ値を取得します。
        /// </summary>
        /// <returns></returns>
        public int GetTargetParameterValue()
        {
            return mTargetParameterValue;
        }

        /// <summary>
        /// ターゲットパラメータ値を設定します。
        /// </summary>
        /// <param name="targetParameterValue">ターゲットパラメータ値</param>
        public void SetTargetParameterValue(int targetParameterValue)
        {
            mTargetParameterValue = targetParameterValue;
        }

        /// <summary>
        /// モーター選択取得
        /// </summary>
        /// <returns></returns>
        public async Task<ResultReadTargetParameterData> ReadSelectMotorAsync()
        {
            // Reads the select-tuning-mode register first and stores its words. Unlike the mode
            // read, it does not update the target parameter value. It then reads the selectable
            // values of the select-tuning-motor parameter. A failed register read is returned
            // directly, with no motor read.
            LogUtil.d(logTag, "ReadSelectMotorAsync() start");

            ResultReadTargetParameterData resData = new ResultReadTargetParameterData();
            InverterInformation invInfo = InverterInformation.GetInstance();

            String[] select_tunning_mode_ids = { invInfo.GetFixedId().GetSelectTuningMode() };
            ReadNewRegAddressData readData = await InverterModel.ReadNewRegAddressAsync(select_tunning_mode_ids);

            int result = readData.GetResult();
            switch (result)
            {
                case Component.Memobus.Constants.Result.Success:

                    SetTuningSelectModelValue(readData.GetData());

                    resData = await InverterModel.ReadTargetTuningParameterListSelectableValueAsync(invInfo.GetFixedId().GetSelectTuningMotor());
                    break;
                case Component.Memobus.Constants.Result.Failure:
                default:
                    resData.SetResult(result);
                    break;
            }
            LogUtil.d(logTag, "ReadSelectMotorAsync() end");
            return resData;
        }

        #endregion

        #region 自動チューニング開始

        /// <summary>
        /// Starts a run and drives the polling chain to its end. Order matters: any running model
        /// task is cancelled and awaited first, then the cancel flag is checked, a run-scoped
        /// cancel token is created, and the start is written. On success the status chain returns
        /// only after the run has ended, errored or been cancelled. The token is discarded and the
        /// callback cleared afterwards.
        /// </summary>
        public async Task AutoTuningAsync(Action<string, string, double> action) {
            LogUtil.d(logTag, "AutoTuningAsync() start");
            // The callback receives the frequency text, the output-current text and the progress
            // value from UpdateAutoTuningStepDialog during polling.
            mAutoTuningStepAction = action; // 自動チューニングアクションを保持

            if (InverterModel != null)
            {
                InverterModel.TaskCancel();
                await InverterModel.WaitTaskCancel();
            }

            // A cancel requested while the previous task was being stopped ends here, before a
            // token is created or a start is written.
            if (mIsAutoTuningCancel) return;

            if (InverterModel != null)
            {
                await InverterModel.CreateAutoTuningCancelToken();
            }
            else
            {
                return;
            }

            try
            {
                ResultWriteAutoTuningOperationData resData = await InverterModel.WriteAutoTuningOperationAsync(InverterModel.AUTO_TUNING_START);

                if (InverterModel != null)
                {
                    // Called after each inverter reply in the chain. Its return value is not used
                    // here.
                    InverterModel.IsAutoTuningCancel();
                }

                switch (resData.GetResult())
                {
                    case Component.Memobus.Constants.Result.Success:
                        await AutoTuningStatusAsync();
                        break;
                    case Component.Memobus.Constants.Result.Failure:
                        // A failed start is answered with a cancel write unless the user has
                        // already cancelled, so that the cancel dialogs are not shown twice.
                        if(!mIsAutoTuningCancel) await AutoTuningCancelAsync();
                        break;
                    case Component.Memobus.Constants.Result.Cancel:
                        LogUtil.d(logTag, "AutoTuningAsync() result cancel");
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                LogUtil.e(logTag, "AutoTuningAsync() Cancel");
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "AutoTuningAsync() Exception" + e);
            }

            if (InverterModel != null)
            {
                // Reached on the normal path and on every caught exception, so the token never
                // outlives this run.
                InverterModel.DiscardAutoTuningCancelToken();
            }
            mAutoTuningStepAction = null;
            LogUtil.d(logTag, "AutoTuningAsync() end");
        }

        /// <summary>
        /// チューニングステータスを取得します。
        /// </summary>
        /// <returns></returns>
        private async Task AutoTuningStatusAsync()
        {
            // Reads the tuning status and stores it, because AutoTuningStatusNotifyAsync and
            // ShowAutoTuningEndDialog read it back rather than taking it as an argument. The chain
            // comes back here after every progress or tuned-value read, so each poll nests one
            // more await until the run finishes.
            LogUtil.d(logTag, "AutoTuningStatusAsync() start");
            ResultReadAutoTuningStatusData resData = await InverterModel.ReadAutoTuningStatusAsync();
            SetAutoTuningStatus(resData);

            if (InverterModel != null)
            {
                InverterModel.IsAutoTuningCancel();
            }

            switch (resData.GetResult())
            {
                case Component.Memobus.Constants.Result.Success:
                    await AutoTuningStatusNotifyAsync();
                    break;
                case Component.Memobus.Constants.Result.Failure:
                    if (!mIsAutoTuningCancel)
                    {
                        // AutoTuningCancelAsync closes the dialog and shows its own result dialog
                        // first, and then the start-error dialog is shown on top of that.
                        await AutoTuningCancelAsync();
                        // 自動チューニング失敗
                        // Autotuning Failure
                        CloseDialog(true);
                        await ShowErrorDialogAsync(Strings.dialog_error_auto_tuning_start);
                    }
                    break;
                case Component.Memobus.Constants.Result.Cancel:
                    LogUtil.d(logTag, "AutoTuningStatusAsync() result cancel");
                    break;
            }
            LogUtil.d(logTag, "AutoTuningStatusAsync() end");
        }

        /// <summary>
        /// 完了前のステータスを確認します。
        /// </summary>
        /// <returns></returns>
        private async Task AutoTuningStatusNotifyAsync()
        {
            LogUtil.d(logTag, "AutoTuningStatusNotifyAsync() start");
            // Status 0 is treated as still running. Otherwise bit 2 means still running, bit 4
            // means finished, and any other status is an error stop. The checks run in that order,
            // so a status with both bits 2 and 4 set keeps polling rather than ending.
            int status = GetAutoTuningStatus().GetStatus();
            if (status != 0)
            {
                if (MemobusUtils.CheckBit(status, 2))
                {
                    await AutoTuningProgressRateAsync();
                }
                else if (MemobusUtils.CheckBit(status, 4))
                {
                    await AutoTuningExitAsync();
                }
                else
                {
                    await AutoTuningErrorExitAsync();
                }
            }
            else
            {
                await AutoTuningProgressRateAsync();
            }
            LogUtil.d(logTag, "AutoTuningStatusNotifyAsync() end");
        }

        /// <summary>
        /// 進捗率を確認します。
        /// </summary>
        /// <returns></returns>
        private async Task AutoTuningProgressRateAsync()
        {
            LogUtil.d(logTag, "AutoTuningProgressRateAsync() start");
            // Stores the progress-rate reply for SetAutoTuningProgressAsync and
            // UpdateAutoTuningStepDialog, which read it from the field.
            ResultReadAutoTuningProgressRateData resData = await InverterModel.ReadAutoTuningProgressRateAsync();
            SetResultReadAutoTuningProgressRageData(resData);

            if (InverterModel != null)
            {
                InverterModel.IsAutoTuningCancel();
            }

            switch (resData.GetResult())
            {
                case Component.Memobus.Constants.Result.Success:
                    await SetAutoTuningProgressAsync();
                    break;
                case Component.Memobus.Constants.Result.Failure:
                    // A failed read is answered with a cancel write and the failure dialog, unless
                    // the user has already cancelled.
                    if (!mIsAutoTuningCancel)
                    {
                        await AutoTuningCancelAsync();
                        await ShowAutoTuningExecFailedAsync();
                    }
                    break;
                case Component.Memobus.Constants.Result.Cancel:
                    LogUtil.d(logTag, "AutoTuningProgressRateAsync() result cancel");
                    break;
            }
            LogUtil.d(logTag, "AutoTuningProgressRateAsync() end");
        }

        /// <summary>
        /// チューニング情報を設定します。
        /// </summary>
        /// <returns></returns>
        private async Task SetAutoTuningProgressAsync()
        {
            if (InverterModel != null)
            {
                InverterModel.IsAutoTuningCancel();
            }
            // The progress value is 12 times the rate read from the inverter; for example, rate 5
            // gives 60. Exactly 100 goes straight back to a status read. Any other value updates
            // the dialog and reads the tuned values, and that read loops back to status.
            int progress = 12 * GetResultReadAutoTuningProgressRateData().GetRate();
            if (progress == 100)
            {
                await AutoTuningStatusAsync();
            }
            else
            {
                UpdateAutoTuningStepDialog();
                await AutoTuningParameterAsync();
            }
        }

        /// <summary>
        /// 自動チューニングの調整計算値を確認します。
        /// </summary>
        /// <returns></returns>
        private async Task AutoTuningParameterAsync()
        {
            LogUtil.d(logTag, "AutoTuningParameterAsync() start");
            // Reads the frequency and output-current values computed so far and stores them for
            // UpdateAutoTuningStepDialog.
            ResultReadAutoTuningParameterData resData = await InverterModel.ReadAutoTuningParameterAsync();
            SetResultReadAutoTuningParameterData(resData);

            if (InverterModel != null)
            { 
                InverterModel.IsAutoTuningCancel();
            }

            switch (resData.GetResult())
            {
                case Component.Memobus.Constants.Result.Success:
                    // The dialog is updated again, now with the newest values, before the status
                    // poll that continues the loop.
                    UpdateAutoTuningStepDialog();
                    // 自動チューニングステータス確認へ進む
                    // Proceed to autotuning status check
                    await AutoTuningStatusAsync();

                    break;
                case Component.Memobus.Constants.Result.Failure:
                    if (!mIsAutoTuningCancel)
                    {
                        await AutoTuningCancelAsync();
                        await ShowAutoTuningExecFailedAsync();
                    }
                    break;
                case Component.Memobus.Constants.Result.Cancel:
                    LogUtil.d(logTag, "AutoTuningParameterAsync() result cancel");
                    break;
            }
            LogUtil.d(logTag, "AutoTuningParameterAsync() end");
        }

        private void UpdateAutoTuningStepDialog()
        {
            // The callback is reached only when both a progress reply and a tuned-value reply are
            // stored and at least one of the two values is present. It receives the values' text
            // and 12 times the rate; for example, rate 3 is sent as 36.
            if (GetResultReadAutoTuningProgressRateData() != null && GetResultReadAutoTuningParameterData() != null) {
                if (GetResultReadAutoTuningParameterData().GetFreqValue() != null || GetResultReadAutoTuningParameterData().GetOutCurrentValue() != null)
                {
                    int progress = 12 * GetResultReadAutoTuningProgressRateData().GetRate();
                    mAutoTuningStepAction(String.Format(GetResultReadAutoTuningParameterData().GetFreqValue().ToString()),
                                          String.Format(GetResultReadAutoTuningParameterData().GetOutCurrentValue().ToString()),
                                          progress);
                }
            }
        }

        /// <summary>
        /// チューニングを中止します。
        /// </summary>
        /// <returns></returns>
        public async Task<int> AutoTuningCancelAsync()
        {
            // Writes the cancel command and closes the dialog with true when called from a failure
            // branch, or with null when the user has set mIsAutoTuningCancel. It then shows a
            // cancel-success message for Success or Cancel and an error for Failure, and returns
            // the raw write result. Any other result shows no dialog.
            LogUtil.d(logTag, "AutoTuningCancelAsync() start");

            ResultWriteAutoTuningOperationData resData = await InverterModel.WriteAutoTuningOperationAsync(InverterModel.AUTO_TUNING_CANCEL);
            if (!mIsAutoTuningCancel)
            {
                CloseDialog(true);
            }
            else
            {
                CloseDialog(null);
            }

            int result = resData.GetResult();
            switch (result)
            {
                case Component.Memobus.Constants.Result.Success:
                    // 自動チューニングの中止を成功した
                    // Successful abort of autotuning
                    await ShowInformationDialogAsync(Strings.dialog_cancel_auto_tuning);
                    break;
                case Component.Memobus.Constants.Result.Failure:
                    // 自動チューニングの中止を失敗した
                    // Failure to abort auto tuning
                    await ShowErrorDialogAsync(Strings.dialog_error_cancel_auto_tuning);
                    break;
                case Component.Memobus.Constants.Result.Cancel:
                    await ShowInformationDialogAsync(Strings.dialog_cancel_auto_tuning);
                    break;
            }
            LogUtil.d(logTag, "AutoTuningCancelAsync() end");
            return result;
        }

        /// <summary>
        /// Runs when the status reports a finished run. It writes the end command, then reads the
        /// EEPROM tuning data into tuningDiffData before looking at the write result. If that
        /// EEPROM read fails, the failure dialog is shown whatever the end write returned.
        /// </summary>
        private async Task AutoTuningExitAsync()
        {
            LogUtil.d(logTag, "AutoTuningExitAsync() start");
            ResultWriteAutoTuningOperationData resultData = await InverterModel.WriteAutoTuningOperationAsync(InverterModel.AUTO_TUNING_END);

            if (InverterModel != null)
            {
                InverterModel.IsAutoTuningCancel();
            }

            if (!await InverterModel.ReadE2PromTuningData(tuningDiffData, false))
            {
                LogUtil.d(logTag, "AutoTuningExitAsync() Read EEPROM Failed");
                await ShowAutoTuningExecFailedAsync();
                LogUtil.d(logTag, "AutoTuningExitAsync() end");
                return;
            }

            switch (resultData.GetResult())
            {
                // Only a successful end write goes on to the end-status check and the difference
                // screen.
                case Component.Memobus.Constants.Result.Success:  // 変数初期化成功 - G4501へ戻る / Variable initialization success-Return to G4501
                    await ShowAutoTuningEndDialog();
                    break;
                case Component.Memobus.Constants.Result.Failure:
                    if (!mIsAutoTuningCancel)
                    {
                        await ShowAutoTuningExecFailedAsync();
                    }
                    break;
                case Component.Memobus.Constants.Result.Cancel:
                    LogUtil.d(logTag, "AutoTuningExitAsync() result cancel");
                    break;
            }
            LogUtil.d(logTag, "AutoTuningExitAsync() end");
        }

        /// <summary>
        /// Runs for an error status. The end command is written, and Success and Failure are both
        /// treated as an error stop that shows the failure dialog unless the user cancelled. No
        /// cancel write is made here.
        /// </summary>
        private async Task AutoTuningErrorExitAsync()
        {
            LogUtil.d(logTag, "AutoTuningErrorExitAsync() start");

            int result = (await InverterModel.WriteAutoTuningOperationAsync(InverterModel.AUTO_TUNING_END)).GetResult();
            switch (result)
            {
                case Component.Memobus.Constants.Result.Success: // 変数初期化成功 - G4501へ戻る / Variable initialization success-Return to G4501
                case Component.Memobus.Constants.Result.Failure: // インバーター状態エラー停止 - 通信タイムアウトエラー停止 / Inverter status error stop-communication timeout error stop
                    // チューニング状態エラー停止として進む
                    // Proceed as a tuning status error stop
                    if (!mIsAutoTuningCancel)
                        await ShowAutoTuningExecFailedAsync();
                    break;
                case Component.Memobus.Constants.Result.Cancel: //モデルからインバーターのオペレーションのキャンセル / Cancel inverter operation from model
                    LogUtil.d(logTag, "AutoTuningErrorExitAsync() result cancel");
                    break;
            }

            LogUtil.d(logTag, "AutoTuningErrorExitAsync() end");
        }

        private async Task ShowAutoTuningEndDialog()
        {
            // A non-zero end status is an error. For example, end status 3 gives code "End3",
            // looked up in the alarm text under "tuning" for the current SRG key. The text becomes
            // "\n<text>(End3)", or "\n(End3)" when the lookup is blank.
            int status = GetAutoTuningStatus().GetEndStatus();
            if (status != 0)
            {
                String paramErrorCode = "End" + status.ToString();
                String errorDiscription = DbAlarmInfo.GetAlarmText("tuning", paramErrorCode, InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                String errorCode = "(" + paramErrorCode + ")";
                if (!string.IsNullOrWhiteSpace(errorDiscription))
                {
                    errorDiscription = "\n" + errorDiscription + errorCode;
                }
                else
                {
                    errorDiscription = "\n" + errorCode;
                }

                CloseDialog(true);

                // In the setup wizard the End code is sent back to the wizard in place of the
                // error dialog, and the method returns without calling
                // ShowAutoTuningEndErrorAsync.
                if (isSetupWizard == true)
                {
                    SetupAutoTuningResultData data = new SetupAutoTuningResultData()
                    {
                        strResult = paramErrorCode
                    };

                    SetupWizardGoBack(data);
                    return;
                }


                String message = "\n" + ResourceUtil.GetString(Strings.dialog_error_inverter_auto_tuning) + errorDiscription + "\n\n"
                                 + ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_message);
                // 自動チューニングの調整結果確認画面に進む
                // Proceed to the adjustment result confirmation screen for automatic tuning
                await ShowAutoTuningEndErrorAsync(paramErrorCode, message);
            }
            else
            {
                // End status 0 is success. The before/after difference list is built, which may
                // read default values from the inverter, before the dialog is closed.
                List<AutoTuningDiffrenceDetail> detailData = await CreateTuningDifferenceData();
                CloseDialog(true);

                // In the setup wizard only the success dialog is skipped. Navigation to the
                // difference screen still happens, and Active later reports SUCCESS to the wizard
                // when this screen is reactivated.
                if (isSetupWizard == false)
                {
                    // 自動チューニングが正常終了
                    // Automatic tuning has been completed successfully
                    await ShowInformationDialogAsync(Strings.dialog_success_auto_tuning);
                }

                Dictionary<String, Object> responce = new Dictionary<String, Object>
                {
                    { "DiffData", detailData }
                };
                GoNext("G4503", responce);

            }
        }

        /// <summary>
        /// 自動チューニングの調整失敗ダイアログを表示します。
        /// </summary>
        protected virtual Task ShowAutoTuningEndErrorAsync(string errorCode, string message)
        {
            return null;
        }

        /// <summary>
        /// 自動チューニングの調整失敗ダイアログを表示します。
        /// </summary>
        protected virtual Task ShowAutoTuningExecFailedAsync()
        {
            return null;
        }

        /// <summary>
        /// オートチューニング変数を初期化します。
        /// </summary>
        public void InitializeAutoTuningData()
        {
            // Should run before AutoTuningAsync. A cancel flag left true makes AutoTuningAsync
            // return before writing a start, and stored progress or tuned-value replies from an
            // earlier run would otherwise feed the progress callback.
            mIsAutoTuningCancel = false;
            mResultReadAutoTuningStatusData = null;
            mResultReadAutoTuningProgressRateData = null;
            mResultReadAutoTuningParameterData = null;
        }

        /// <summary>
        /// オートチューングステータスを設定します。
        /// </summary>
        /// <param name="data">オートチューニングステータスデータ</param>
        private void SetAutoTuningStatus(ResultReadAutoTuningStatusData data)
        {
            mResultReadAutoTuningStatusData = data;
        }

        /// <summary>
        /// オートチューングステータスを取得します。
        /// </summary>
        /// <returns>オートチューングステータスデータ</returns>
        public virtual ResultReadAutoTuningStatusData GetAutoTuningStatus()
        {
            // Virtual, so a subclass can supply the status that drives AutoTuningStatusNotifyAsync
            // and ShowAutoTuningEndDialog.
            return mResultReadAutoTuningStatusData;
        }

        /// <summary>
        /// オートチューング進捗率を設定します。
        /// </summary>
        /// <param name="data">オートチューニング進捗率データ</param>
        private void SetResultReadAutoTuningProgressRageData(ResultReadAutoTuningProgressRateData data)
        {
            mResultReadAutoTuningProgressRateData = data;
        }

        /// <summary>
        /// オートチューニング進捗率を取得します。
        /// </summary>
        /// <returns>オートチューニング進捗率データ</returns>
        public virtual ResultReadAutoTuningProgressRateData GetResultReadAutoTuningProgressRateData()
        {
            return mResultReadAutoTuningProgressRateData;
        }

        /// <summary>
        /// オートチューニングパラメータ情報を設定します。
        /// </summary>
        /// <param name="data">オートチューニング情報データ</param>
        private void SetResultReadAutoTuningParameterData(ResultReadAutoTuningParameterData data)
        {
            mResultReadAutoTuningParameterData = data;
        }

        /// <summary>
        /// オートチューングパラメータを取得します。
        /// </summary>
        /// <returns>オートチューニングパラメータデータ</returns>
        public virtual ResultReadAutoTuningParameterData GetResultReadAutoTuningParameterData()
        {
            return mResultReadAutoTuningParameterData;
        }

        #endregion

        protected virtual string GetDefaultParameter(MemobusCommandInfo info, int type, object value)
        {
            // Only the first read word is formatted by type, and the value argument does not take
            // part.
            int[] readStatValue = info.GetCommand().GetReadData();
            return NumericalUtils.GetParameterValueFormat(type, readStatValue[0]);
        }

        /// <summary>
        /// 画面に表示する情報を整形する
        /// Format the information to be displayed on the screen
        /// </summary>
        /// <param name="infoList"></param>
        /// <param name="type"></param>
        /// <param name="targetParameterNo"></param>
        /// <returns></returns>
        protected internal virtual List<ParameterDetailDivisionItem> GetDisplayParameter(IList<MemobusCommandInfo> infoList, int type, String targetParameterNo)
        {
            // Each read word of each command becomes one display item. Its value is formatted by
            // type and labelled "value:name" from the division map of the target parameter. A
            // missing or blank name, or a parameter without a map entry, gives the not-selected
            // text for that value.
            List<ParameterDetailDivisionItem> displayParameter = new List<ParameterDetailDivisionItem>();

            foreach (MemobusCommandInfo memobusInfo in infoList)
            {
                foreach (int value in memobusInfo.GetCommand().GetReadData())
                {
                    ParameterDetailDivisionItem divisionItem = new ParameterDetailDivisionItem();

                    // 値
                    // Value
                    divisionItem.Value = NumericalUtils.GetParameterValueFormat(type, value);
                    if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(targetParameterNo.ToLower())
                        && ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[targetParameterNo.ToLower()] != null)
                    {

                        // 値の名称
                        // Name of the value
                        Dictionary<string, string> setValue = ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[targetParameterNo.ToLower()];
                        // A value that is not a key in the name map has no name and is shown as
                        // not selected, as a blank name is.
                        setValue.TryGetValue(divisionItem.Value, out string valueName);
                        // The map is keyed by the formatted value text, not the raw integer as in
                        // the mode-list methods, so its keys must match what
                        // GetParameterValueFormat produces for this type.
                        divisionItem.DivisionDetailInfo = divisionItem.Value + ResourceUtil.GetString(Strings.colon) + valueName;

                        
                        if (StringUtils.IsEmpty(valueName))
                        {
                            // 未選択
                            // Not selected
                            divisionItem.DivisionDetailInfo = ParameterUtils.NoSelectionData(divisionItem.Value);
                        }
                    }
                    else
                    {
                        // （未選択の場合）
                        // (If not selected)
                        StringUtils.Repeat("*", 8);
                        // 未選択
                        // Not selected
                        divisionItem.DivisionDetailInfo = ParameterUtils.NoSelectionData(divisionItem.Value);
                    }

                    displayParameter.Add(divisionItem);
                }
            }
            return displayParameter;
        }

        /// <summary>
        /// 自動チューニング Filter のバーを表示させる処理
        /// Show the auto tuning filter bar
        /// </summary>
        public void ShowAutoTuningFilterBar()
        {
            // After switching the footer to the filter bar, the filtered list is reset to every
            // original row, so filtering starts from the full list.
            ChangeReplaceFilterBar();

            mFilterAutoTuningParameterList.Clear();
            mFilterAutoTuningParameterList.AddRange(OrgAutoTuningParameterList);
        }

        /// <summary>
        /// キーワードで表示する対象を絞り込みます。
        /// </summary>
        /// <param name="keyword">絞り込み情報</param>
        protected IList<ParameterMonitorData> FilterAutoTuningParameter(string keyword)
        {
            // Matching ignores case by lower-casing both sides; for example, the keyword "Motor"
            // matches the title "Motor Rated Current". Mode rows match on title only, while
            // monitor rows match on number, title or value. With a non-blank keyword, rows of any
            // other type are dropped, but a blank keyword keeps every row.
            List<ParameterMonitorData> mAutoTuningParameterList = new List<ParameterMonitorData>();
            if (string.IsNullOrWhiteSpace(keyword))
            {
                foreach (ParameterMonitorData data in OrgAutoTuningParameterList)
                {
                    mAutoTuningParameterList.Add(data);
                }
            }
            else
            {
                string filter = keyword.ToLower();
                foreach (ParameterMonitorData data in OrgAutoTuningParameterList)
                {
                    if (data.DataType == ParameterMonitorData.MonitorDataType.AutoTuningModeData)
                    {
                        string title = data.ParameterTitle.ToLower();
                        if (title.Contains(filter))
                        {
                            mAutoTuningParameterList.Add(data);
                        }
                    }else if (data.DataType == ParameterMonitorData.MonitorDataType.MonitorData)
                    {
                        string paramNo = data.ParameterNo.ToLower();
                        string title = data.ParameterTitle.ToLower();
                        string value = data.ParameterValue.ToLower();

                        if (paramNo.Contains(filter)
                            || title.Contains(filter)
                            || value.Contains(filter))
                        {
                            mAutoTuningParameterList.Add(data);
                        }
                    }
                }
            }

            // An empty result becomes one placeholder row. Otherwise, when a footer style exists,
            // a spacer row as tall as the footer is added at the end, so a non-empty result always
            // has one extra row.
            if (mAutoTuningParameterList.Count == 0)
            {
                // データなしを表す行を作る
                // Make a line to indicate no data
                mAutoTuningParameterList.Add(CreateEmptyRowData());
            }
            else if (FooterStyle != null)
            {
                // フッタースタイルがFitterBarの場合スクロールした時やスライドした時に一番下に表示される見たい領域が広い
                // そのため画面スクロールのerror検知がしにくい回避方法として一番下に空白領域を入れる。
                // If the footer style is FitterBar, when scrolling or sliding, the desired area to be displayed at the bottom is wide
                // Therefore, it is difficult to detect the screen scroll error. As a workaround, put an empty area at the bottom.	
                double padding = (FooterStyle as OperationFooterStyle).FooterHeight;
                mAutoTuningParameterList.Add(CreateSpaceRowData(padding));
            }

            // Stores the keyword used, whether it is blank or not.
            mFilterKeyword = keyword;
            return mAutoTuningParameterList;
        }

        /// <summary>
        /// Keeps the order of the filtered rows and looks up each one's line by parameter number.
        /// Rows with no matching line, such as the placeholder or spacer, are dropped, and when
        /// several lines share a number only the first is used.
        /// </summary>
        protected List<ParameterLineData> FilterParameterLineData(List<ParameterLineData> dataList, IList<ParameterMonitorData> filterData)
        {
            List<ParameterLineData> filterDataList = new List<ParameterLineData>();

            foreach (ParameterMonitorData data in filterData)
            {
                ParameterLineData lineData = dataList.FirstOrDefault(x => x.GetParameterNo() == data.ParameterNo);
                if (lineData != null)
                {
                    filterDataList.Add(lineData);
                }
            }
            return filterDataList;
        }

        protected override void Disposing()
        {
            // The original and filtered lists are emptied and then released before the base
            // disposal runs.
            OrgAutoTuningModeData = null;
            OrgAutoTuningParameterList.Clear();
            OrgAutoTuningParameterList = null;
            mFilterAutoTuningParameterList.Clear();
            mFilterAutoTuningParameterList = null;
            base.Disposing();
        }

        /// <summary>
        /// モーター容量選択画面へ戻る
        /// </summary>
        public void SetupWizardGoBack(SetupAutoTuningResultData data)
        {
            LogUtil.d(logTag, "SetupWizardGoBack() start");
            // Shows a progress dialog that cannot be cancelled and returns at once; the wait runs
            // on a background task. After 5000 ms the dialog is closed from that task, and GoBack
            // is sent to the main thread with the result data.
            ShowProgressDialogNoneCancel(DriveWizard.Utils.ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty, null);
            Task.Run(async () =>
            {
                await Task.Delay(5000);
                CloseDialog(null);
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    LogUtil.d(logTag, "SetupWizardGoBack() GoBack");
                    GoBack(data);
                });
                return;
            });
        }

        protected async Task<List<AutoTuningDiffrenceDetail>> CreateTuningDifferenceData()
        {
            // Compares the before and after backup lists by parameter number and lists every
            // parameter whose display text differs or that appears on only one side. Missing
            // before/after data returns an empty list without any inverter read. A one-sided
            // parameter also gets a default-value request, so the empty side can later be filled
            // with the inverter's default.
            List<AutoTuningDiffrenceDetail> differenceDataList = new List<AutoTuningDiffrenceDetail>();
            List<AutoTuningDifferenceDefaultData> defaultValueList = new List<AutoTuningDifferenceDefaultData>();
            if (tuningDiffData != null)
            {
                ParameterManagerData beforData = tuningDiffData.BeforData;
                ParameterManagerData afterData = tuningDiffData.AfterData;

                if (beforData == null || beforData.GetBackupModel() == null || afterData == null || afterData.GetBackupModel() == null)
                {
                    return differenceDataList;
                }

                List<DbBackupParameterInfoModel.Item> beforInfo = beforData.GetBackupModel().backupParameterList;
                List<DbBackupParameterInfoModel.Item> afterInfo = afterData.GetBackupModel().backupParameterList;

                if (beforInfo == null || afterInfo == null)
                {
                    return differenceDataList;
                }

                foreach (DbBackupParameterInfoModel.Item data in beforInfo)
                {
                    DbBackupParameterInfoModel.Item modelData = afterInfo.FirstOrDefault(x => x.parameterNo == data.parameterNo);
                    if (modelData != null)
                    {
                        // The comparison is on display text, so two values that format to the same
                        // text are not listed.
                        if (!data.parameterDisplayValue.Equals(modelData.parameterDisplayValue))
                        {
                            AutoTuningDiffrenceDetail diff = new AutoTuningDiffrenceDetail();
                            diff.ParameterNo = data.parameterNo;
                            diff.ParameterName = data.parameterName;
                            diff.SourceValue = data.parameterDisplayValue;
                            diff.DestinationValue = modelData.parameterDisplayValue;
                            differenceDataList.Add(diff);
                        }
                    }
                    else
                    {
                        // Present only before the run, the destination starts empty, and the
                        // default request is tagged After so that its default fills the
                        // destination.
                        AutoTuningDiffrenceDetail diff = new AutoTuningDiffrenceDetail();
                        diff.ParameterNo = data.parameterNo;
                        diff.ParameterName = data.parameterName;
                        diff.SourceValue = data.parameterDisplayValue;
                        diff.DestinationValue = string.Empty;
                        differenceDataList.Add(diff);
                        AutoTuningDifferenceDefaultData defaultData = new AutoTuningDifferenceDefaultData(AutoTuningDifferenceDefaultData.Type.After);
                        defaultData.ParameterInfo = data;
                        defaultValueList.Add(defaultData);
                    }
                }
                foreach (DbBackupParameterInfoModel.Item data in afterInfo)
                {
                    AutoTuningDiffrenceDetail diffData = differenceDataList.FirstOrDefault(x => x.ParameterNo == data.parameterNo);
                    DbBackupParameterInfoModel.Item modelData = beforInfo.FirstOrDefault(x => x.parameterNo == data.parameterNo);
                    // Present only after the run, the source starts empty, and the default request
                    // is tagged Befor so that its default fills the source.
                    if (diffData == null && modelData == null)
                    {
                        AutoTuningDiffrenceDetail diff = new AutoTuningDiffrenceDetail();
                        diff.ParameterNo = data.parameterNo;
                        diff.ParameterName = data.parameterName;
                        diff.SourceValue = string.Empty;
                        diff.DestinationValue = data.parameterDisplayValue;
                        differenceDataList.Add(diff);
                        AutoTuningDifferenceDefaultData defaultData = new AutoTuningDifferenceDefaultData(AutoTuningDifferenceDefaultData.Type.Befor);
                        defaultData.ParameterInfo = data;
                        defaultValueList.Add(defaultData);
                    }
                }
            }

            if (defaultValueList != null && defaultValueList.Count > 0)
            {

                // If the default read fails, the one-sided entries keep their empty strings.
                if (await InverterModel.ReadTuningDefaultData(defaultValueList))
                {
                    foreach (AutoTuningDifferenceDefaultData defaultItem in defaultValueList)
                    {
                        string defaultValue = string.Empty;
                        String paramNo = defaultItem.ParameterNo;
                        AttributeData attributeData = defaultItem.ParameterInfo.attributeData;
                        int dialogType = MemobusUtils.GetDialogType(attributeData, paramNo);
                        ParameterLineData parameterLineData = new ParameterLineData();
                        parameterLineData.SetParameterNo(paramNo);
                        parameterLineData.SetParameterAttribute(attributeData, paramNo);

                        // Dialog type 0 formats the default as a number with the parameter's
                        // decimal point and unit, and type 1 uses the name of the selectable
                        // value. Any other type leaves the default text empty, and that empty text
                        // is still written into the entry.
                        switch (dialogType)
                        {
                            case 0:
                                defaultValue = MemobusUtils.GetValueText(MemobusUtils.CorrectDigitValue(defaultItem.defaultValue.ToString(), parameterLineData.GetDecimalPoint()), parameterLineData.GetValueUnit());
                                break;
                            case 1:
                                List<int> defaultValues = new List<int>
                                    {
                                        defaultItem.defaultValue
                                    };
                                defaultValue = GetSelectableValueName(parameterLineData, defaultValues)[0].GetDisplayValue();
                                break;
                        }
                        AutoTuningDiffrenceDetail diffData = differenceDataList.FirstOrDefault(x => x.ParameterNo == paramNo);
                        if (diffData != null)
                        {
                            // The tag decides which side gets the default: After fills the
                            // destination and Befor fills the source.
                            if (defaultItem.DataType == AutoTuningDifferenceDefaultData.Type.After)
                            {
                                diffData.DestinationValue = defaultValue;
                            }
                            else
                            {
                                diffData.SourceValue = defaultValue;
                            }
                        }
                    }
                }
            }

            return differenceDataList;
        }

    }
}
