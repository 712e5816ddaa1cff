/*
 * Drives an auto-tuning screen for an inverter: it shows a live list of tunable parameters, lets
 * the user filter and edit them, and starts or cancels the tuning run. After Initialize stores the
 * target subcategory and the wizard flag, Loaded stops any running inverter tasks and starts
 * monitoring for that subcategory. In setup-wizard mode it first reads the tuning fixed IDs and
 * the tuning mode to work out the subcategory. UpdateMonitorData merges each monitoring result
 * into ParameterDatas and keeps OrgAutoTuningParameterList as the unfiltered copy that
 * ReceiveNotify restores when the filter closes. In wizard mode a failed read, cancel or tuning
 * error returns a result string through SetupWizardGoBack instead of staying on the screen.
 */
using DriveWizard.Application;
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Model.Basic;
using DriveWizard.Model.SmartOperator;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Footer;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Component.Memobus.Utils;
using Xamarin.Forms;
using System.Text;
using System.Collections.ObjectModel;
using DriveWizard.Component.Memobus.Data;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class AutoTuningSettingViewModel : AutoTuningViewModelBase
    {
        #region Property

        /// <summary>
        /// Tag passed to every LogUtil.d call in this class.
        /// </summary>
        private static readonly string logTag = typeof(AutoTuningSettingViewModel).Name;

        /// <summary>
        /// 処理結果：正常
        /// </summary>
        private const int ResultOk = 36864;

        /// <summary>
        /// 処理結果：異常
        /// </summary>
        private const int ResultErr = 36865;

        /// <summary>
        /// 対象サブカテゴリ
        /// </summary>
        private string mTargetSubCategory = null;

        /// <summary>
        /// 対象カテゴリ名
        /// </summary>
        private string mCategoryName = null;

        /// <summary>
        /// カテゴリ名 TwoWayBinding
        /// </summary>
        private string categoryName;
        /// <summary>
        /// Bound title. It holds the subcategory title, the tuning mode name or the filtering
        /// title; mCategoryName keeps the unfiltered value so HeaderClose can put it back.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return categoryName;
            }
            set
            {
                // SetProperty stores the value and raises the change notification the binding
                // needs.
                SetProperty(ref categoryName, value);
            }
        }

        /// <summary>
        /// オートチューニング絞込フラグ
        /// </summary>
        protected bool mIsFilter = false;


        /// <summary>
        /// パラメータ設定項目一覧 TwoWayBinding
        /// </summary>
        public ObservableCollection<ParameterMonitorData> ParameterDatas { get; set; }

        #endregion

        #region Constructor

        public AutoTuningSettingViewModel()
        {
            // The list starts with one Monitoring-type placeholder row; UpdateMonitorData removes
            // it when the first result arrives.
            ParameterDatas = new ObservableCollection<ParameterMonitorData>();
            ParameterDatas.Add(CreateMonitoringRowData());

            // ヘッダーのスタイル設定
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(Strings.title_tools_auto_tuning)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => { ShowAutoTuningFilterBar(); },
            };
            // フッターのスタイル設定
            string footerStrFunction1 = ResourceUtil.GetString(Strings.action_panel_auto_tuning);
            // The footer label resource contains a line break, which is removed on iOS only.
            if (Device.RuntimePlatform == Device.iOS)
            {
                footerStrFunction1 = footerStrFunction1.Replace("\n", "");
            }
            // The tuning button starts disabled. SetIsEnabledAutoTuning turns it on only after
            // UpdateMonitorData finds at least one enabled parameter line.
            FooterStyle = new OperationFooterStyle()
            {
                IsNativeButtonStyle = true,
                Function1Name = footerStrFunction1,
                Function1Action = ExecuteAutoTuning,
                IsEnabledFunction1 = false,
            };
            // フリックメニュー
            FlickMenuStyle = new SmartOperetorMenuStyle
            {
                HomeBackAction = () => { ExecuteHomeBack(); },
            };
            // コンテキストメソッドの設定
            ContextMenuStyle contextMenu = new ContextMenuStyle
            {
                // インバータ情報
                new ContextMenuItem
                {
                    Id = "M0006",
                    Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                    Action = async () =>
                    {
                        // A progress dialog is shown for ApplicationDefine.DialgDelay and closed
                        // again before the inverter information dialog opens with Edit set and the
                        // current InverterModel.
                        ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data), string.Empty, null);
                        await Task.Delay(ApplicationDefine.DialgDelay);
                        CloseDialog(null);
                        Dictionary<string, object> paramCollection = new Dictionary<string, object>();
                        paramCollection.Add("Edit", true);
                        paramCollection.Add("InverterModel", InverterModel);
                        ShowDialog("D0128", paramCollection, null);
                        return;
                    }
                },
                // ヘルプ
                new ContextMenuItem
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => { ShowHelp(); }
                },
            };
            this.ContextMenuStyle = contextMenu;
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Must run before Loaded, because Loaded and RestartMonitor read mTargetSubCategory and
        /// isSetupWizard, which are set here.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);
            // Both keys must be present. Otherwise mTargetSubCategory stays null and the category
            // name is left unchanged.
            if (param.ContainsKey("SubCategory") && param.ContainsKey("SubTitle"))
            {
                // Only the first two characters are kept, so "AB123" gives "AB". A value shorter
                // than two characters makes Substring throw ArgumentOutOfRangeException.
                mTargetSubCategory = param["SubCategory"].ToString().Substring(0, 2);
                this.CategoryName = param["SubTitle"].ToString();
                // Kept apart from the bound property so the title can be restored after filtering.
                mCategoryName = this.CategoryName;
            }

            // Reset on every call, so wizard mode holds only when the parameters say so. The cast
            // throws if the value is not a bool.
            isSetupWizard = false;
            if (param.ContainsKey("TypeSetupWizard"))
            {
                isSetupWizard = (bool)param["TypeSetupWizard"];
            }
        }

        /// <summary>
        /// ロード時不具合に対する対応 
        /// Note:タスクの中断を待たないでモニタリングデータを読み込んでいる
        /// </summary>
        public async
        override
        void
        Loaded()
        {
            base.Loaded();
            // Running inverter tasks are cancelled and awaited before new monitoring starts, so
            // the earlier monitor loop is not still running when this screen's monitoring begins.
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();

            // Wizard mode must first find the subcategory from the inverter. The normal path
            // already has it from Initialize.
            if (isSetupWizard)
            {
                await LoadedForSetupWizard();
            }
            else
            {
                LoadedForAutoTuning();
            }
        }

        void LoadedForAutoTuning()
        {
            // The parameter data for the subcategory is set up before monitoring of the same
            // subcategory starts.
            this.InitializeAutoTuningParameterData(mTargetSubCategory);
            this.StartMonitoringAutoTuningParameterData(string.Empty, mTargetSubCategory);
        }

        /// <summary>
        /// Works out the subcategory and mode name from inverter data, then starts monitoring the
        /// same way as LoadedForAutoTuning. Any failed read returns to the wizard.
        /// </summary>
        async Task LoadedForSetupWizard()
        {
            //オートチューニングタイプの取得 
            if (!Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(1018))
            {
                // The tuning fixed-ID list is read only while ID 1018 is not yet marked as read,
                // so a repeat visit skips the request.
                int getFixedIdResult = await this.InverterModel.GetFixedIdListAsync(FixedIdInfoData.AutotuningFixedIdList, 20);
                LogUtil.d(logTag, "GetAutoTuningModeDataT0Async() GetFixedId:" + getFixedIdResult);

                // Any result other than ResultOk ends wizard handling. Only ResultErr counts as
                // "FAILURE" and shows an error dialog; any other code returns "CANCEL" without a
                // message.
                if (getFixedIdResult != ResultOk) // 設定ウィザードでのみ失敗
                {
                    // 設定ウィザードに戻り値を返却
                    SetupAutoTuningResultData resultData = new SetupAutoTuningResultData();
                    string strResult = "CANCEL";
                    if (getFixedIdResult == ResultErr)
                    {
                        strResult = "FAILURE";
                        await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                    }
                    resultData.strResult = strResult;
                    // The wizard receives the result and this screen stops; no monitoring is
                    // started.
                    SetupWizardGoBack(resultData);
                    return;
                }
            }

            // オートチューニング(モード選択(t0)なし)対象確認処理
            AutoTuningModeData t0Result = await GetAutoTuningModeDataNoneT0Async();
            // The mode check uses the same result rule: ResultErr gives "FAILURE" with an error
            // dialog, and any other non-OK code gives a silent "CANCEL".
            if (t0Result.Result != ResultOk) // 設定ウィザードでのみ失敗
            {
                // 設定ウィザードに戻り値を返却
                SetupAutoTuningResultData resultData = new SetupAutoTuningResultData();
                string strResult = "CANCEL";
                if (t0Result.Result == ResultErr)
                {
                    strResult = "FAILURE";
                    await ShowErrorDialogAsync(Strings.dialog_error_show_setting_dialog);
                }
                resultData.strResult = strResult;
                SetupWizardGoBack(resultData);
                return;
            }
            //モード選択(t0)なしパラメータ番号の先頭2桁をサブカテゴリとする
            string parameterNo = t0Result.ParameterNo;
            // Uses the same two-character rule as Initialize, applied to the parameter number
            // returned by the mode read.
            mTargetSubCategory = parameterNo.Substring(0, 2);
            //モード名を取得
            AutoTuningModeItem modeItem = t0Result.AutoTuningModeList.FirstOrDefault(x => x.Mode == t0Result.currentValue);
            // The mode name comes from the entry whose Mode equals the current value. If no entry
            // matches, the title is empty.
            if (modeItem != null)
            {
                mCategoryName = modeItem.ModeName;
            }
            else
            {
                mCategoryName = string.Empty;
            }
            // SetHideParameter runs before the parameter list is built from the subcategory.
            Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().SetHideParameter();
            this.CategoryName = mCategoryName;
            this.InitializeAutoTuningParameterData(mTargetSubCategory);
            // From here on the wizard path matches LoadedForAutoTuning.
            this.StartMonitoringAutoTuningParameterData(string.Empty, mTargetSubCategory);
        }

        /// <summary>
        /// 再表示時の処理
        /// </summary>
        /// <param name="responce"></param>
        public override void Active(object responce)
        {
            // Returning to the screen resets the filter and the list to the single placeholder
            // row. Loaded then cancels running tasks and monitors again, in the same order as the
            // first load.
            base.Active(responce);

            // そのままだと画面表示が崩れるので、再表示時に一旦クリアする
            this.mIsFilter = false;
            if (this.ParameterDatas != null)
            {
                this.ParameterDatas.Clear();
            }
            this.ParameterDatas.Add(CreateMonitoringRowData());
            // Loaded is async void, so Active returns before the task cancel and the new
            // monitoring complete.
            this.Loaded();
        }

        /// <summary>
        /// モニタリングの再開処理
        /// </summary>
        protected override void RestartMonitor()
        {
            // Called after tuning ends or is cancelled. It uses the same arguments as the first
            // load, so the subcategory from Initialize or from the wizard mode read is reused.
            this.StartMonitoringAutoTuningParameterData(string.Empty, mTargetSubCategory);
        }

        /// <summary>
        /// モニタリングデータを更新する
        /// </summary>
        protected override async
        void
        UpdateMonitorData()
        {
            // Placeholder rows (Monitoring and Empty) are removed first, so the merge below only
            // sees parameter rows and the space row.
            ParameterMonitorData progressRowData = this.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (progressRowData != null)
            {
                this.ParameterDatas.Remove(progressRowData);
            }
            ParameterMonitorData emptyRowData = this.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            if (emptyRowData != null)
            {
                this.ParameterDatas.Remove(emptyRowData);
            }

            //注目項目数：0
            List<DriveWizard.Utils.DataItem.ParameterLineData> parameterList = this.GetParameterDataLists(0);
            // No lines at all: a notice is shown and the button disabled. The placeholder rows are
            // already gone, so the rows left in the list stay as they are.
            if (!parameterList.Any())
            {
                await ShowErrorDialogAsync(Strings.dialog_information_notify_monitoring);
                this.SetIsEnabledAutoTuning(false);
                return;
            }
            //パラメータが設定可能でなければ終了
            if (!parameterList.Any(x => x.IsEnabled()))
            {
                this.ParameterDatas.Clear();
                this.ParameterDatas.Add(this.CreateEmptyRowData());
                this.SetIsEnabledAutoTuning(false);
                return;
            }

            //絞込みの場合は新規の一覧を毎回作成する
            if (mIsFilter)
            {
                // The unfiltered copy is refreshed first, so closing the filter later shows
                // current values. The filter is then applied again with the stored keyword, and
                // the lines are reduced to the rows that match.
                this.UpdateOriginalMonitorData(parameterList);
                IList<ParameterMonitorData> filterBaseTuningParameter = this.FilterAutoTuningParameter(mFilterKeyword);
                parameterList = this.FilterParameterLineData(parameterList, filterBaseTuningParameter);

                // No match: unless the last remaining row is already Empty, the list is replaced
                // by one Empty row and the method returns without changing the button state.
                if (parameterList.Count == 0)
                {
                    emptyRowData = this.ParameterDatas.LastOrDefault();

                    if (emptyRowData == null || emptyRowData.DataType != ParameterMonitorData.MonitorDataType.Empty)
                    {
                        this.ParameterDatas.Clear();
                        this.ParameterDatas.Add(this.CreateEmptyRowData());
                        return;
                    }
                }
            }

            //モニタ結果から、Parameterlistを更新する
            int pos = 0;
            // pos counts rows that are kept, so a new row is inserted right after the rows matched
            // before it. Rows A and C with lines A, B and C give A (pos 1), then B inserted at 1
            // (pos 2), then C (pos 3): the order is A, B, C.
            foreach (DriveWizard.Utils.DataItem.ParameterLineData lineData in parameterList)
            {
                ParameterMonitorData parameterData = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());
                // An enabled line with no row gets a new row at the current position.
                if (lineData.IsEnabled() && parameterData == null)
                {
                    ParameterMonitorData rowData = CreateParameterRowData(lineData);
                    this.ParameterDatas.Insert(pos, rowData);
                    pos++;
                }
                else if (lineData.IsEnabled() && parameterData != null)
                {
                    //各項目行のデータ更新
                    if (string.IsNullOrEmpty(parameterData.ParameterTitle)
                        || parameterData.ParameterTitle != lineData.GetParameterName())
                    {
                        // The title is written only when it is empty or differs, so the property
                        // is not set again when nothing has changed.
                        parameterData.ParameterTitle = lineData.GetParameterName();
                    }
                    // ParameterValue holds the converted display text, and ParameterBaseValue the
                    // raw display value from the line.
                    parameterData.ParameterValue = this.ConvertParameterDisplayValue(lineData);
                    parameterData.ParameterBaseValue = lineData.GetParameterDisplayValue();
                    this.UpdateParameterTextColor(lineData, parameterData);
                    pos++;
                }
                else if (!lineData.IsEnabled() && parameterData != null)
                {
                    // A row whose line has become disabled is removed without advancing pos. A
                    // disabled line with no row is skipped.
                    this.ParameterDatas.Remove(parameterData);
                    continue;
                }
            }
            //スペース行
            ParameterMonitorData spaceRowData = this.ParameterDatas.LastOrDefault();
            // A SpaceRow as tall as the footer is kept as the last row. It goes at index 0 when
            // the list is empty, and is otherwise appended.
            if (spaceRowData == null || spaceRowData.DataType != ParameterMonitorData.MonitorDataType.SpaceRow)
            {
                int end = spaceRowData == null ? 0 : this.ParameterDatas.Count;
                double footerHeight = ((OperationFooterStyle)this.FooterStyle).FooterHeight;
                this.ParameterDatas.Insert(end, CreateSpaceRowData(footerHeight));
            }
            // Outside filter mode the unfiltered copy becomes a snapshot of the rows shown,
            // including the space row. HeaderClose puts this snapshot back.
            if (!mIsFilter)
            {
                this.OrgAutoTuningParameterList.Clear();
                this.OrgAutoTuningParameterList.AddRange(this.ParameterDatas);
            }

            // Reached only when at least one enabled line was found, so the tuning button is
            // enabled.
            this.SetIsEnabledAutoTuning(true);

            //ダイアログ表示中だった場合、
            if (!string.IsNullOrWhiteSpace(this.ShowDialogParameterNo))
            {
                // While a parameter detail dialog is open, the refreshed row for that parameter is
                // sent to it, so the dialog shows values as they change.
                ParameterMonitorData targetItem
                    = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == this.ShowDialogParameterNo);
                if (targetItem != null)
                {
                    Dictionary<string, object> paramCollection = CreateMonitorDetailParameter(targetItem);
                    this.SendNotifyToDialog(paramCollection);
                }
            }
        }
        /// <summary>
        /// パラメータ定義情報を元に更新を行う
        /// </summary>
        /// <param name="dataList"></param>
        private void UpdateOriginalMonitorData(List<DriveWizard.Utils.DataItem.ParameterLineData> dataList)
        {

            //モニタ結果から、Parameterlistを更新する
            int pos = 0;
            // Applies the same position-keeping merge as UpdateMonitorData to
            // OrgAutoTuningParameterList, without the placeholder rows or the space row, so the
            // unfiltered view stays current during filtering.
            foreach (DriveWizard.Utils.DataItem.ParameterLineData lineData in dataList)
            {
                ParameterMonitorData parameterData = this.OrgAutoTuningParameterList.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());
                if (lineData.IsEnabled() && parameterData == null)
                {
                    ParameterMonitorData rowData = CreateParameterRowData(lineData);
                    this.OrgAutoTuningParameterList.Insert(pos, rowData);
                    pos++;
                }
                else if (lineData.IsEnabled() && parameterData != null)
                {
                    //各項目行のデータ更新
                    if (string.IsNullOrEmpty(parameterData.ParameterTitle)
                        || parameterData.ParameterTitle != lineData.GetParameterName())
                    {
                        parameterData.ParameterTitle = lineData.GetParameterName();
                    }
                    parameterData.ParameterValue = this.ConvertParameterDisplayValue(lineData);
                    parameterData.ParameterBaseValue = lineData.GetParameterDisplayValue();
                    this.UpdateParameterTextColor(lineData, parameterData);
                    pos++;
                }
                else if (!lineData.IsEnabled() && parameterData != null)
                {
                    this.OrgAutoTuningParameterList.Remove(parameterData);
                    continue;
                }
            }
        }

        //空のモニタリングデータに更新する
        protected override void ExecuteEmptyMonitorData()
        {
            // Replaces the list with a single Empty row; no space row is added.
            this.ParameterDatas.Clear();
            this.ParameterDatas.Add(CreateEmptyRowData());
        }

        /// <summary>
        /// アイテム選択時の処理。パラメータ設定ダイアログ起動
        /// </summary>
        /// <param name="data"></param>
        protected override async
        void
        TappedParameterListView(ParameterMonitorData data)
        {
            // A tap with no row is ignored. Otherwise the parameter setting dialog for that row
            // opens.
            if (data != null)
            {
                await this.ShowParameterDialogForParameterSettingAsync(data);
            }
        }

        /// <summary>
        /// アイテム長押し時の処理。編集ダイアログ起動
        /// </summary>
        /// <param name="data"></param>
        protected override
        void
        LongTappedParameterListView(ParameterMonitorData data)
        {
            // Long taps are handled only by the base class.
            base.LongTappedParameterListView(data);
        }

        /// <summary>
        /// オートチューニング実施
        /// </summary>
        private async
        void
        ExecuteAutoTuning()
        {
            LogUtil.d(logTag, "ExecuteAutoTuning() start");

            // 駆動中の場合はオートチューニング中止
            InverterStatusData drive = Drivewizard.Application.InverterInformation.GetInstance().GetInverterStatusData();
            // Tuning starts only while the inverter's run state is Stop. Otherwise an error is
            // shown and nothing is sent.
            if (drive.GetRunState() != RunState.Stop)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_tuning_ban_message);
                return;
            }
            // オートチューニングダイアログを表示
            if (!await this.ShowConfirmDialogAsync(Strings.dialog_confirm_auto_tuning))
            {
                // The user declined the confirmation, so nothing has been started.
                return;
            }

            // お待ちくださいダイアログを表示
            this.ShowDialog(
                "D0150",
                null,
                (async (res) =>
                {
                    // キャンセルが選択された場合
                    if (res != null && !(bool)res)
                    {
                        // The wait dialog reports false when the user cancels. A null or true
                        // result needs no action here.
                        LogUtil.d(logTag, "ExecuteAutoTuning() AutoTuning cancel");

                        await this.CancelAutoTuning();
                    }
                }));

            // Tuning state is reset before each run.
            this.InitializeAutoTuningData();

            // A new difference record is made for each run. Its parameter information comes from
            // the database entry for the connected inverter's ID.
            this.tuningDiffData = new AutoTuningDifferenceData();
            this.tuningDiffData.ParameterInfo = DbUtil.GetTargetInverterParameterList(
                Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId());

            // The tuning data is read from EEPROM before tuning starts. If the read fails, tuning
            // is cancelled (CancelAutoTuning restarts monitoring or returns to the wizard) and an
            // error is shown.
            bool result = await this.InverterModel.ReadE2PromTuningData(this.tuningDiffData, true);

            if (!result)
            {
                await CancelAutoTuning();
                await ShowErrorDialogAsync(Strings.dialog_error_auto_tuning_start);
                LogUtil.d(logTag, "AutoTuningAsync()  Read EEPROM Failed");
                return;
            }
            // RefreshAutoTuningStep is passed as the progress callback, so each step's frequency,
            // output current and rate reach the wait dialog.
            await this.AutoTuningAsync(new Action<string, string, double>(this.RefreshAutoTuningStep));

            // Monitoring is restarted only while no cancel is marked, since CancelAutoTuning
            // restarts monitoring or returns to the wizard by itself.
            if (!this.mIsAutoTuningCancel)
            {
                // モニタリングを再開
                this.RestartMonitor();
            }
            LogUtil.d(logTag, "ExecuteAutoTuning() end");
        }

        /// <summary>
        /// オートチューニング処理中断
        /// </summary>
        private async
        Task
        CancelAutoTuning()
        {
            // The canceling progress dialog has no cancel button, so the steps below cannot be
            // interrupted from the UI.
            this.ShowProgressDialogNoneCancel(
                ResourceUtil.GetString(Strings.dialog_progress_canceling),
                string.Empty);

            // The flag is set before anything else so ExecuteAutoTuning does not restart
            // monitoring a second time. The steps below run in order: stop pending write requests,
            // wait for them to finish, cancel the tuning token, then send the inverter-side
            // cancel.
            this.mIsAutoTuningCancel = true;
            // 発行中の書込み要求を中断する
            this.InverterModel.TaskCancel();
            // 発行中のトークンをキャンセルする
            await this.InverterModel.WaitTaskCancel();
            // オートチューニング用のタスクをキャンセルする
            this.InverterModel.AutoTuningTokenCancel();

            // Outside the wizard the result is not checked and monitoring simply restarts.
            int ret = await AutoTuningCancelAsync();

            if (isSetupWizard == false)
            {
                // モニタタスク再起動
                RestartMonitor();
            }
            else
            {
                // 設定ウィザードに戻り値を返却
                SetupAutoTuningResultData resultData = new SetupAutoTuningResultData();
                string strResult = "CANCEL";
                // In the wizard only ResultErr is reported as "FAILURE"; any other result,
                // including ResultOk, is reported as "CANCEL".
                if (ret == ResultErr)
                {
                    strResult = "FAILURE";
                }
                resultData.strResult = strResult;
                SetupWizardGoBack(resultData);
            }

            // 中断フラグを戻す。
            this.mIsAutoTuningCancel = false;
        }
        /// <summary>
        /// モータ定数自動計算中 処理の更新
        /// </summary>
        /// <param name="freqValue"></param>
        /// <param name="outCurrentValue"></param>
        /// <param name="rate"></param>
        private
        void
        RefreshAutoTuningStep(string freqValue, string outCurrentValue, double rate)
        {
            // Keys must match what the open wait dialog reads from the notification.
            Dictionary<string, object> paramCollection = new Dictionary<string, object>
            {
                { "FreqValue", freqValue },
                { "OutCurrentValue", outCurrentValue },
                { "Rate", rate }
            };

            this.SendNotifyToDialog(paramCollection);
        }

        /// <summary>
        /// オートチューニングボタンの有効/無効の切り替え処理
        /// </summary>
        /// <param name="isEnabled">真理値</param>
        private
        void
        SetIsEnabledAutoTuning(bool isEnabled)
        {
            (this.FooterStyle as OperationFooterStyle).IsEnabledFunction1 = isEnabled;
            // The footer is redrawn so the changed enabled state shows on screen.
            this.RefreshFooterStyle();
        }

        /// <summary>
        /// オートチューニング異常時のダイアログ処理
        /// </summary>
        /// <returns></returns>
        protected override async
        Task
        ShowAutoTuningExecFailedAsync()
        {
            // The wait dialog is closed with true, so its callback does not treat this as a user
            // cancel.
            this.CloseDialog(true);
            int stataus = this.GetAutoTuningStatus().GetErrorStatus();
            string message = string.Empty;
            string tuningErrCode = string.Empty;
            string tuningCode = string.Empty;

            // An error status of 0 with status bit 16 set is handled as error status 1.
            if (stataus == 0 && MemobusUtils.CheckBit(this.GetAutoTuningStatus().GetStatus(), 16))
            {
                stataus = 1;
            }

            switch (stataus)
            {
                // Statuses 0 and 255 produce no error code and no message text.
                case 0:
                case 255:
                    break;
                default:
                    // The code uses two digits, so status 3 gives "Er-03". Alarm text is looked up
                    // for that code in the "tuning" group with the inverter's SRG key. The message
                    // becomes a line break, then the text, then "( Er-03 )".
                    tuningCode = "Er-" + stataus.ToString("D2");
                    tuningErrCode = tuningCode;
                    message = DbAlarmInfo.GetAlarmText("tuning", tuningCode, Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                    tuningCode = "( " + tuningCode + " )";
                    if (!string.IsNullOrEmpty(message))
                    {
                        message = "\n" + message + tuningCode;
                    }
                    else
                    {
                        message = "\n" + tuningCode;
                    }
                    break;
            }

            // The wizard gets the bracketed code as its result, for example "( Er-03 )".
            if (isSetupWizard == true)
            {
                // 設定ウィザードに戻り値を返却
                SetupAutoTuningResultData resultData = new SetupAutoTuningResultData();

                // With no code, a four-digit form is used: status 255 gives "Er-0255" and status 0
                // gives "Er-0000".
                if (string.IsNullOrWhiteSpace(tuningCode))
                {
                    tuningCode = "Er-" + string.Format("{0:D4}", stataus);
                }
                resultData.strResult = tuningCode;
                SetupWizardGoBack(resultData);
            }
            else
            {
                // 異常コードが存在する場合異常コード情報を参照可能とする。
                if (!string.IsNullOrEmpty(tuningCode))
                {
                    // With a code, the message offers to open the alarm details. OK opens the
                    // "tuning" alarm list at the code without brackets.
                    StringBuilder strMsg = new StringBuilder();
                    strMsg.AppendLine(ResourceUtil.GetString(Strings.dialog_error_inverter_auto_tuning));
                    strMsg.AppendLine(String.Format((message) ?? ""));
                    strMsg.AppendLine();
                    strMsg.AppendLine(ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_message));
                    string title = ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_title);
                    if (await ShowConfirmDialogAsync(title, strMsg.ToString(),
                        ResourceUtil.GetString(Strings.dialog_button_ok),
                        ResourceUtil.GetString(Strings.dialog_button_cancel)))
                    {
                        this.ShowAlarmDetailList("tuning", tuningErrCode);
                    }
                }
                else
                {
                    // Without a code the message text is empty, so only the general tuning error
                    // is shown.
                    await ShowErrorDialogAsync(Strings.dialog_error_inverter_auto_tuning + message);
                }
            }
        }

        /// <summary>
        /// オートチューニングで異常終了した時にメッセージを表示
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        protected override async
        Task
        ShowAutoTuningEndErrorAsync(string errorCode, string message)
        {
            // オートチューニング異常(Er-XXX)
            string title = ResourceUtil.GetString(Strings.dialog_error_tuning_error_tarns_title);
            // As in ShowAutoTuningExecFailedAsync, OK opens the "tuning" alarm detail list for the
            // given code.
            if (await ShowConfirmDialogAsync(title, message,
                ResourceUtil.GetString(Strings.dialog_button_ok),
                ResourceUtil.GetString(Strings.dialog_button_cancel)))
            {
                this.ShowAlarmDetailList("tuning", errorCode);
            }
        }

        /// <summary>
        /// 表示中の一覧を指定のパラメータで置き換える
        /// </summary>
        /// <param name="paramData"></param>
        private
        void UpdateTuningParameterData(List<ParameterMonitorData> paramData)
        {
            // The contents are replaced in place, so the same bound collection instance stays
            // attached to the view.
            this.ParameterDatas.Clear();
            foreach (ParameterMonitorData item in paramData)
            {
                this.ParameterDatas.Add(item);
            }
        }

        /// <summary>
        /// Headerからの通知毎の処理
        /// </summary>
        /// <param name="notifyType"></param>
        /// <param name="message"></param>
        public override
        void
        ReceiveNotify(string notifyType, object message)
        {
            // 絞込みを行える様その他項目で絞込み
            if (notifyType == "ReplaceFilter" && message != null)
            {
                // The flag is set first so later UpdateMonitorData calls rebuild the filtered view
                // with the stored keyword. The filtered rows are kept in
                // mFilterAutoTuningParameterList and shown.
                this.mIsFilter = true;
                IList<ParameterMonitorData> tuningParameterData
                    = this.FilterAutoTuningParameter(message.ToString());
                this.mFilterAutoTuningParameterList.Clear();
                this.mFilterAutoTuningParameterList.AddRange(tuningParameterData);
                this.UpdateTuningParameterData(this.mFilterAutoTuningParameterList);
                this.CategoryName = ResourceUtil.GetString(Strings.category_title_filtering);
            }
            // 一覧画面へ戻り
            else if (notifyType == "HeaderClose")
            {
                // The filter is cleared and run once with an empty keyword. Then the unfiltered
                // snapshot and the saved category title are restored. Other notify types are
                // ignored.
                this.mIsFilter = false;
                this.mFilterAutoTuningParameterList.Clear();
                this.FilterAutoTuningParameter(string.Empty);
                this.UpdateTuningParameterData(this.OrgAutoTuningParameterList);
                this.CategoryName = this.mCategoryName;
            }
        }

        protected override
        void
        Disposing()
        {
            // The list is cleared before the reference is dropped, and the tap command is released
            // before base disposal.
            this.ParameterDatas.Clear();
            this.ParameterDatas = null;
            this.ItemTappedCommand = null;
            base.Disposing();
        }
        #endregion
    }
}
