/*
 * Drives a filtered parameter list on the smart operator screen, where the mode read in Initialize
 * (monitor, parameter, traceback, verify or history) decides the data source, the refresh path and
 * the dialog a tap opens. ExecuteFilter stores the keyword, shows a Monitoring placeholder,
 * cancels and awaits the inverter task, then restarts it for the mode. Each refresh ends in
 * UpdateMonitorData, which drops placeholder and Empty rows, keeps a trailing spacer and merges
 * fresh rows into ParameterDatas, the collection the list binds to. Back navigation hands the sort
 * state, and for history the operation model, to the previous screen.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Model;
using DriveWizard.UI.Control;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class FilterResultViewModel : SmartOperatorViewModelBase
    {
        /// <summary>
        /// Filter mode from the "MonitorType" parameter; FilterType.None when absent, in which case
        /// ExecuteFilter shows no placeholder and starts no refresh.
        /// </summary>
        private FilterType mMonitorType;

        /// <summary>
        /// Last keyword given to ExecuteFilter; RestartMonitor and StartFirstFavoriteData reuse it,
        /// and the verify and history updaters filter with it.
        /// </summary>
        private string mFilterKeyWord { get; set; }

        public string Title { get; set; }

        public ObservableCollection<ParameterMonitorData> ParameterDatas { get; set; }

        /// <summary>
        /// Set in Initialize to true for the Verify and History modes only.
        /// </summary>
        public bool IsVisibleSortButton { get; set; }

        public DelegateCommand SortCommand { get; set; }

        public FilterResultViewModel()
        {
            this.Title = ResourceUtil.GetString(Strings.category_title_filtering);
            this.ParameterDatas = new ObservableCollection<ParameterMonitorData>();
            this.SortCommand = new DelegateCommand(() =>
            {
                // ソート要素の選択
                ShowSortKindListDialog();
            });
            // The tapped item is cast with as, so any other object reaches ShowParameterDialog as
            // null.
            this.ItemTappedCommand = new DelegateCommand<object>(async p =>
            {
                // リストの各アイテムタップ時の処理
                ParameterMonitorData data = p as ParameterMonitorData;

                // 各アイテムダイアログ表示
                await ShowParameterDialog(data);
            });
            this.HeaderStyle = new FilterBarStyle()
            {
                NavigationAction = () =>
                {
                    // The sort state goes back under "SortState", and in History mode the
                    // operation model under "ParameterData", the same keys Initialize reads,
                    // wrapped as "Response" in a "Back" notification.
                    Dictionary<string, object> Param = new Dictionary<string, object>();
                    Param.Add("SortState", this.GetSortState());
                    if (this.mMonitorType == FilterType.History)
                    {
                        Param.Add("ParameterData", this.GetOperationHistoryModel());
                    }
                    this.SendNotify("Back", new Dictionary<string, object>()
                    {
                        {"Response", Param }
                    });
                }
            };
            this.FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () =>
                {
                    // HOMEボタン押下処理
                    this.ExecuteHomeBack();
                }
            };
        }

        /// <summary>
        /// Reads "MonitorType", "ContextMenuStyle", "HeaderTitle", "SortState", "ParameterData" and
        /// "IsEnabledAlarmArea" from the caller's dictionary, using None, a null title, ItemSort.No
        /// and true where those keys are missing.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);

            // フィルタ種別取得
            this.mMonitorType = param != null && param.ContainsKey("MonitorType") ? (FilterType)param["MonitorType"] : FilterType.None;
            
            // ソート要素共有
            ContextMenuStyle setting = param != null && param.ContainsKey("ContextMenuStyle") ? param["ContextMenuStyle"] as ContextMenuStyle : null;
            // The caller's menu items are copied one by one into a fresh ContextMenuStyleBase
            // instead of reusing the caller's style object.
            this.ContextMenuStyle = new ContextMenuStyleBase();
            foreach (ContextMenuItem item in setting)
            {
                this.ContextMenuStyle.Add(item);
            }

            // ヘッダータイトル
            this.HeaderStyle.Title = param != null && param.ContainsKey("HeaderTitle") ? param["HeaderTitle"] as string : null;

            // 並び替えボタン
            this.IsVisibleSortButton = (this.mMonitorType == FilterType.Verify || this.mMonitorType == FilterType.History) ? true : false;
            // Restores the order passed back in from an earlier visit; ItemSort.No when none is
            // given.
            ItemSort state = param.ContainsKey("SortState") ? (ItemSort)param["SortState"] : ItemSort.No;
            this.SetSortState(state);

            // ヒストリーデータ作成
            if (this.mMonitorType == FilterType.History)
            {
                // History mode keeps the operation history model passed in; a missing or wrongly
                // typed entry is stored as null.
                DbOperationParameterSettingModel data = param.ContainsKey("ParameterData") ? param["ParameterData"] as DbOperationParameterSettingModel : null;
                this.SetOperationHistoryModel(data);
            }

            // アラーム表示領域の初期化
            this.IsEnabledAlarmArea = param.ContainsKey("IsEnabledAlarmArea") ? (bool)param["IsEnabledAlarmArea"] : true;
            // Turning the alarm area off also hides the alarm display and its reset button; when
            // it is on, their visibility is left as it is.
            if (!this.IsEnabledAlarmArea)
            {
                this.IsVisibleAlarmArea = false;
                this.IsVisibleAlarmReset = false;
            }
        }

        public override void Active(object response)
        {
            // Each activation redraws the bottom operation panel after the base handling.
            base.Active(response);

            // 下部メニュー表示更新
            this.RedisplayOperationPanel();
        }

        /// <summary>
        /// スマートオペレータ用のフィルタリング実行
        /// </summary>
        /// <param name="keyword">キーワード（文字列｜パラメータ番号）</param>
        public async void ExecuteFilter(string keyword)
        {
            // A repeat of the same non-empty keyword returns at once; a null or empty keyword
            // always reruns. E.g. "A1" twice stops here the second time, while "" twice runs both
            // times.
            if (!string.IsNullOrEmpty(this.mFilterKeyWord) && this.mFilterKeyWord.Equals(keyword))
            {
                return;
            }

            // フィルタワード更新
            this.mFilterKeyWord = keyword;

            // 電文処理タスクの終了
            if (this.mMonitorType != FilterType.None)
            {
                // Every real mode first replaces the list with a single Monitoring placeholder
                // row, which UpdateMonitorData removes once fresh data arrives.
                this.ParameterDatas.Clear();
                this.ParameterDatas.Add(this.CreateMonitoringRowData());
            }
            // The running inverter task is cancelled and its end awaited, so the restart below
            // never overlaps the old task.
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();

            // 電文処理再開
            switch (this.mMonitorType)
            {
                // Monitor and Traceback share the monitor-data path with the new keyword;
                // Parameter uses the parameter-data path.
                case FilterType.Monitor:
                case FilterType.Traceback:
                    // モニタデータ
                    this.InitializeMonitorData(false);
                    this.StartMonitoringMonitorData(0, keyword);
                    break;
                case FilterType.Parameter:
                    // パラメータ設定
                    this.InitializeParameterData(false);
                    this.StartMonitoringParameterData(0, 0, keyword);
                    break;
                // Verify restarts its task without the keyword; the keyword is applied later in
                // UpdateVerifyParameterData.
                case FilterType.Verify:
                    // ベリファイ
                    this.StartMonitoringVerifyData();
                    break;
                // History needs no communication restart: the stored history is refiltered and
                // redrawn directly.
                case FilterType.History:
                    // ヒストリー
                    this.UpdateMonitorData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// モニタ表示用の描画処理
        /// </summary>
        protected override void UpdateMonitorData()
        {
            // モニター項目の削除
            ParameterMonitorData monitoringData = this.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            // Every refresh funnels here; the Monitoring placeholder and any Empty row are removed
            // first so they never sit beside real rows.
            if (monitoringData != null)
            {
                this.ParameterDatas.Remove(monitoringData);
            }

            // パラメータ空データの削除
            ParameterMonitorData lostData = this.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            if (lostData != null)
            {
                this.ParameterDatas.Remove(lostData);
            }

            // スペース行の追加
            ParameterMonitorData lastData = this.ParameterDatas.LastOrDefault();
            // A spacer as high as the operation panel is kept as the last row: it is added at
            // index 0 for an empty list or at Count otherwise, and left alone when already last.
            // E.g. [A, B] becomes [A, B, Space] while [A, Space] is unchanged. The updaters below
            // insert from index 0, so data rows stay above it.
            if (lastData == null || lastData.DataType != ParameterMonitorData.MonitorDataType.SpaceRow)
            {
                int index = lastData == null ? 0 : this.ParameterDatas.Count;
                double height = (this.PanelStyle as OperationPanelStyle).OperationPanelHeight;
                this.ParameterDatas.Insert(index, this.CreateSpaceRowData(height));
            }

            // データ種別毎の更新処理
            switch (this.mMonitorType)
            {
                // Verify and History have their own updaters; Monitor, Parameter, Traceback and
                // any other mode use UpdateMonitorParameterData.
                case FilterType.Verify:
                    this.UpdateVerifyParameterData();
                    break;
                case FilterType.History:
                    this.UpdateHistoryParameterData();
                    break;
                default:
                    this.UpdateMonitorParameterData();
                    break;
            }

            // 表示中のダイアログパラメータを最新化
            if (!string.IsNullOrWhiteSpace(this.ShowDialogParameterNo))
            {
                // If a detail dialog is open for a parameter still in the list, it receives that
                // row's fresh detail parameters on every refresh; if the row is gone, nothing is
                // sent.
                ParameterMonitorData updatedData = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == this.ShowDialogParameterNo);
                if (updatedData != null)
                {
                    Dictionary<string, object> param = this.CreateMonitorDetailParameter(updatedData);
                    this.SendNotifyToDialog(param);
                }
            }
        }

        #region モニタ描画処理

        /// <summary>
        /// フィルターキーワード情報からモニタ用描画処理
        /// </summary>
        private void UpdateMonitorParameterData()
        {
            // Merges the mode's current line data into ParameterDatas in place: existing rows are
            // updated, not replaced, and rows for disabled parameters are removed.
            try
            {
                // キーワード情報
                List<ParameterLineData> list = null;
                // Monitor and Traceback read monitor lines, Parameter reads parameter lines, both
                // starting at index 0.
                switch (mMonitorType)
                {
                    case FilterType.Monitor:
                        list = GetMonitorDataLists(0);
                        break;
                    case FilterType.Parameter:
                        list = GetParameterDataLists(0);
                        break;
                    case FilterType.Traceback:
                        list = GetMonitorDataLists(0);
                        break;
                }
                // index counts rows kept or inserted, so a newly matching parameter lands after
                // the rows that precede it in the source. E.g. rows [A, Space] with lines A
                // enabled, B enabled and new, C disabled: A is updated and index becomes 1, B is
                // inserted at 1 giving [A, B, Space], C is skipped.
                int index = 0;
                foreach (ParameterLineData lineData in list)
                {
                    // 前回の表示中項目を取得
                    ParameterMonitorData monitorData = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());

                    if ((lineData.IsEnabled()) && (monitorData == null))
                    {
                        // 初めて該当したレコード
                        this.ParameterDatas.Insert(index, this.CreateParameterRowData(lineData));
                        index++;
                    }
                    else if ((lineData.IsEnabled()) && (monitorData != null))
                    {
                        // The title is reassigned only when it differs, while the value is set on
                        // every pass.
                        if (string.IsNullOrEmpty(monitorData.ParameterTitle) || monitorData.ParameterTitle != lineData.GetParameterName())
                        {
                            monitorData.ParameterTitle = lineData.GetParameterName();
                        }
                        monitorData.ParameterValue = this.ConvertParameterDisplayValue(lineData);
                        // Parameter numbers starting with "U" keep their text color; all others
                        // are recolored from the line data.
                        if (!lineData.GetParameterNo().StartsWith("U"))
                        {
                            this.UpdateParameterTextColor(lineData, monitorData);
                        }
                        index++;
                    }
                    else if (!lineData.IsEnabled() && (monitorData != null))
                    {
                        // 表示項目から外されたパラメータ
                        this.ParameterDatas.Remove(monitorData);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in the merge is logged, and the finally block still runs.
                LogUtil.e("DEBUG", e.ToString());
            }
            finally
            {
                // With no MonitorData row left, the whole list, spacer included, becomes one Empty
                // row; the next UpdateMonitorData removes it and re-adds the spacer.
                if (!this.ParameterDatas.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.MonitorData))
                {
                    this.ParameterDatas.Clear();
                    this.ParameterDatas.Add(this.CreateEmptyRowData());
                }
            }
        }

        #endregion

        /// <summary>
        /// お気に入りパラメータモニタの開始処理
        /// </summary>
        protected override void StartFirstFavoriteData()
        {
            // テーブルのデータ読み出し
            this.InitializeParameterData(true);

            // モニタリング処理の開始
            this.StartMonitoringParameterData(0, 0, this.mFilterKeyWord);
        }

        #region ベリファイリスト描画処理

        /// <summary>
        /// ベリファイリスト描画処理
        /// </summary>
        private void UpdateVerifyParameterData()
        {
            // Verifyリストの入手
            List<ParameterFirstAndNowReferenceData> list = this.SortVerifyDataList();

            // Verifyリストの絞込
            list = CollectFilterResultVerify(this.mFilterKeyWord, list);

            // Verifyリストの描画
            int index = 0;
            // Rows come from the sorted verify list narrowed by the stored keyword and are merged
            // like monitor rows: new parameters are inserted at the running index, existing ones
            // get title, current value and a new LineData, which is replaced on every pass.
            foreach (ParameterFirstAndNowReferenceData verifyData in list)
            {
                // 前回の表示中項目を取得
                ParameterMonitorData monitorData = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == verifyData.GetParameterNo());

                if (monitorData == null)
                {
                    // 初めて該当したレコード
                    this.ParameterDatas.Insert(index, this.CreateVerifyParameterRowData(verifyData));
                    index++;
                }
                else
                {
                    if (string.IsNullOrEmpty(monitorData.ParameterTitle) || monitorData.ParameterTitle != verifyData.GetParameterTitle())
                    {
                        monitorData.ParameterTitle = verifyData.GetParameterTitle();
                    }
                    monitorData.ParameterValue = verifyData.GetNowValue();
                    monitorData.LineData = CreateVerifyLineData(verifyData);
                    index++;
                }
            }

            // Verifyリストから削除されたパラメータの削除
            foreach (DbOperationParameterSettingModel.Item oldData in this.mReadVerifyListData.GetOldParamList())
            {
                // Verifyリスト表示項目で未チェックのデータ
                ParameterFirstAndNowReferenceData rowData = list.FirstOrDefault(x => x.GetParameterNo() == oldData.parameterNo);
                // A parameter from the old verify list that is absent from the filtered list loses
                // its row; parameters never in the old list are not checked here.
                if (rowData == null)
                {
                    // 表示対象のパラメータが現在のVerifyリストから外れている
                    ParameterMonitorData monitorData = this.ParameterDatas.FirstOrDefault(x => x.ParameterNo == oldData.parameterNo);
                    if (monitorData != null)
                    {
                        this.ParameterDatas.Remove(monitorData);
                    }
                }
            }

            // リストでデータが存在しない場合、空データ行を表示
            if (!this.ParameterDatas.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.VerifyData))
            {
                // With no VerifyData row left, the list becomes a single Empty row.
                this.ParameterDatas.Clear();
                this.ParameterDatas.Add(this.CreateEmptyRowData());
            }
        }

        #endregion

        #region ヒストリーリスト描画処理

        /// <summary>
        /// Inserts a new row for every filtered history entry from index 0 without looking for
        /// existing ones, so ParameterDatas must hold no history rows beforehand; ExecuteFilter and
        /// the sort change clear it first.
        /// </summary>
        private void UpdateHistoryParameterData()
        {
            // Historyリストの入手
            List<OperationHistoryData> list = SortHistoryDataList();

            // Historyリストの絞込
            list = this.CollectFilterResultHistory(this.mFilterKeyWord, list);

            // Historyリストの描画
            int index = 0;
            foreach (OperationHistoryData historyData in list)
            {
                // リスト描画
                this.ParameterDatas.Insert(index, this.CreateHistoryRowData(historyData));
                index++;
            }

            // リストでデータが存在しない場合、空データ行を表示
            if (!this.ParameterDatas.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.HistoryData))
            {
                this.ParameterDatas.Clear();
                this.ParameterDatas.Add(this.CreateEmptyRowData());
            }
        }

        #endregion

        /// <summary>
        /// Shows the no-data state: without a Monitoring placeholder the list is emptied through
        /// ClearParameterDatas and holds one Empty row; with one, the placeholder is swapped for an
        /// Empty row at the same index and the other rows stay.
        /// </summary>
        protected override void ExecuteEmptyMonitorData()
        {
            // 監視項目を削除
            ParameterMonitorData monitoringData = this.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (monitoringData == null)
            {
                this.ClearParameterDatas(this.ParameterDatas);
                this.ParameterDatas.Add(this.CreateEmptyRowData());
            }
            else
            {
                int index = this.ParameterDatas.IndexOf(monitoringData);
                this.ParameterDatas.Remove(monitoringData);
                this.ParameterDatas.Insert(index, this.CreateEmptyRowData());
            }
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only when disposing are the rows cleared and the sort command dropped; the base
            // always disposes afterwards.
            if (disposing)
            {
                this.ClearParameterDatas(this.ParameterDatas);
                this.SortCommand = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// ソート項目選択ダイアログ
        /// </summary>
        private async void ShowSortKindListDialog()
        {
            // Parameter number and name are always offered; History adds product name and date.
            List<string> sortKindList = new List<string>();
            sortKindList.Add(ResourceUtil.GetString(Strings.dialog_item_sort_select_param_no));
            sortKindList.Add(ResourceUtil.GetString(Strings.dialog_item_sort_select_param_name));
            if (this.mMonitorType == FilterType.History)
            {
                sortKindList.Add(ResourceUtil.GetString(Strings.dialog_item_sort_select_product_name));
                sortKindList.Add(ResourceUtil.GetString(Strings.dialog_item_sort_select_date));
            }

            string title = ResourceUtil.GetString(Strings.dialog_sort_select_title);
            string canacel = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string ret = await this.ShowSelectActionSheetAsync(title, canacel, sortKindList.ToArray());

            // A blank answer or the cancel label leaves the order untouched.
            if (!string.IsNullOrWhiteSpace(ret) && ret != canacel)
            {
                // ソート更新
                ItemSort state = ItemSort.No;
                // The chosen label is mapped back by comparing it with the same resource strings;
                // an unmatched label keeps ItemSort.No.
                if (ret.Equals(ResourceUtil.GetString(Strings.dialog_item_sort_select_param_no)))
                {
                    state = ItemSort.No;
                }
                else if (ret.Equals(ResourceUtil.GetString(Strings.dialog_item_sort_select_param_name)))
                {
                    state = ItemSort.Name;
                }
                else if (ret.Equals(ResourceUtil.GetString(Strings.dialog_item_sort_select_product_name)))
                {
                    state = ItemSort.ModelNo;
                }
                else if (ret.Equals(ResourceUtil.GetString(Strings.dialog_item_sort_select_date)))
                {
                    state = ItemSort.Date;
                }

                // Picking the current order does nothing; otherwise the list is cleared and fully
                // rebuilt, because the in-place merge would leave existing rows in their old
                // positions.
                if (state.Equals(this.GetSortState()))
                {
                    return;
                }

                this.SetSortState(state);

                this.ParameterDatas.Clear();

                this.UpdateMonitorData();
            }

        }

        /// <summary>
        /// Opens the dialog matching the mode; Traceback instead builds a trace target, asking for
        /// a bit when needed, and returns it to the previous screen.
        /// </summary>
        private async Task ShowParameterDialog(ParameterMonitorData data)
        {
            if (this.mMonitorType == FilterType.Monitor)
            {
                this.ShowParameterDialogForMonitor(data);
            }
            else if (this.mMonitorType == FilterType.Parameter)
            {
                await this.ShowParameterDialogForParameterSettingAsync(data);
            }
            else if (this.mMonitorType == FilterType.Verify)
            {
                await this.ShowParameterDialogForVerifyAsync(data);
            }
            else if (this.mMonitorType == FilterType.History)
            {
                await this.ShowParameterDialogForHistoryAsync(data);
            }
            else if (this.mMonitorType == FilterType.Traceback)
            {
                // トレースバック用トレースデータ
                TracebackTargetData traceData = new TracebackTargetData();
                traceData.ParameterNo = data.LineData.GetParameterNo();

                // シグナル種別の解析（アドレスの取得)
                if (data.LineData.GetAddress() == 0)
                {
                    // An address of 0 counts as unresolved: it is looked up with GetMonitorAddress
                    // and stored on the line data, so later taps skip the lookup unless it again
                    // resolves to 0.
                    int addr = this.GetMonitorAddress(data);
                    data.LineData.SetAddress(addr);
                }
                Dictionary<string, object> param = this.CreateMonitorDetailParameter(data);

                // The detail parameters must hold an "IsBitData" boolean; bit signals open dialog
                // "D0143" to choose a bit, and a null answer ends the tap without navigating.
                if ((bool)param["IsBitData"])
                {
                    // ビット信号はビット情報を確認する
                    BitData answer = await this.ShowDialogAsync("D0143", param) as BitData;
                    if (answer == null)
                    {
                        return;
                    }
                    traceData.TraceGraphInfo.SetParameterLineData(data.LineData, answer.BitPosition);
                    traceData.TraceGraphInfo.BitName = answer.Description;
                    traceData.IsBitTrace = true;
                    traceData.BitPosition = answer.BitPosition.ToString();
                }
                else
                {
                    // それ以外はビット番号を確認しない
                    traceData.TraceGraphInfo.BitName = string.Empty;
                    // Whole-value signals are traced with bit position -1 and an empty bit name.
                    traceData.IsBitTrace = false;
                    traceData.TraceGraphInfo.SetParameterLineData(data.LineData, -1);
                }

                // 終了パラメータ設定
                Dictionary<string, object> ret = new Dictionary<string, object>()
                {
                    {"TracebackTargetData", traceData }
                };
                // The previous screen receives the target under "TracebackTargetData".
                this.GoBack(ret);
            }
        }

        protected async override Task ReloadMonitorDataAsync()
        {
            // Only History reloads here: the list shows a Monitoring placeholder while the
            // operation list is rebuilt asynchronously; other modes do nothing.
            if (this.mMonitorType == FilterType.History)
            {
                // 画面描画更新
                ParameterDatas.Clear();
                ParameterDatas.Add(CreateMonitoringRowData());

                // 操作リストを更新
                await this.CreateOperationDataAsync();

            }
        }

        protected override void RestartMonitor()
        {
            // Restarts the mode's refresh with the stored keyword like ExecuteFilter, but without
            // the clearing and the Initialize calls before monitor and parameter monitoring;
            // Traceback and None have no case and restart nothing.
            switch (this.mMonitorType)
            {
                case FilterType.Monitor:
                    this.StartMonitoringMonitorData(0, this.mFilterKeyWord);
                    break;
                case FilterType.Parameter:
                    this.StartMonitoringParameterData(0, 0, this.mFilterKeyWord);
                    break;
                case FilterType.Verify:
                    this.StartMonitoringVerifyData();
                    break;
                case FilterType.History:
                    // ヒストリーモニターリスト更新
                    this.UpdateMonitorData();
                    break;
            }

        }
    }
}
