/*
 * Runs the Smart Operator favorites screen, which keeps two parallel observable row lists,
 * ParameterDatas1 and ParameterDatas2, that the view shows as a single or a multi list, switched
 * by SortCommand. Initialize, ActiveAsync and filter-bar notifications each stop the inverter
 * communication task and await its cancellation. Each then resets the rows and restarts monitoring
 * with the current filter keyword. The overridden hooks UpdateMonitorData, ExecuteEmptyMonitorData
 * and StartFirstFavoriteData merge monitor and parameter lines into both lists, keeping matching
 * data rows at the same index in each. The filter keyword, the title and the enabled state of
 * context-menu item M0007 are state shared between these paths.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.UI.Control;
using DriveWizard.UI.FlickMenu;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using OxyPlot;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using Color = Xamarin.Forms.Color;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// Smart Operator中ファボリット画面ビューモデル。
    /// </summary>
    public class FavoriteMonitorParameterViewModel : SmartOperatorViewModelBase
    {
        private string title;
        /// <summary>タイトル。</summary>
        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value); }
        }
        /// <summary>
        /// Backs IsMultiListView; it starts false, which matches the "btn_switch_multi.png" icon
        /// the constructor sets.
        /// </summary>
        private bool isMultiListView;
        /// <summary>パラメータ一覧データ（1）。</summary>
        public ObservableCollection<ParameterMonitorData> ParameterDatas1 { get; private set; }
        /// <summary>パラメータ一覧データ（2）。</summary>
        public ObservableCollection<ParameterMonitorData> ParameterDatas2 { get; private set; }
        /// <summary>/// 表示パラメータListViewの切り替えフラグ。 </summary>
        public bool IsMultiListView
        {
            get { return this.isMultiListView; }
            set
            {
                this.SetProperty(ref this.isMultiListView, value);
                // The icon offers the other mode: setting true shows "btn_switch_single.png", and
                // setting false shows "btn_switch_multi.png".
                this.SwitchIcon = value ? "btn_switch_single.png" : "btn_switch_multi.png";
            }
        }
        private string switchIcon;
        /// <summary>パラメータ一覧リストの形を切り替えボタン。</summary>
        public string SwitchIcon
        {
            get { return this.switchIcon; }
            set { this.SetProperty(ref this.switchIcon, value); }
        }

        /// <summary>パラメータリスト切り替えコマンド。</summary>
        public DelegateCommand SortCommand { get; set; }
        /// <summary> 検索キーワード </summary>
        private string mFilterKeyword;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public FavoriteMonitorParameterViewModel()
        {
            // An empty keyword means an unfiltered list. With it, ActiveAsync does not reopen the
            // filter bar, and a HeaderClose notify skips the monitoring restart.
            this.mFilterKeyword = string.Empty;
            this.Title = ResourceUtil.GetString(Strings.sub_title_star);
            this.SwitchIcon = "btn_switch_multi.png";
            this.ParameterDatas1 = new ObservableCollection<ParameterMonitorData>();
            this.ParameterDatas2 = new ObservableCollection<ParameterMonitorData>();
            this.SortCommand = new DelegateCommand(() =>
            {
                // Goes through the property setter rather than the field, so SwitchIcon changes
                // together with the list mode.
                this.IsMultiListView = !this.IsMultiListView;
            });
            
            // The navigation icon opens the flick menu, Function1 opens the context menu, and
            // Function2 opens the filter bar prefilled with mFilterKeyword.
            this.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => this.OpenFlickMenu(),
                Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(Strings.title_star)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => this.ShowContextMenu(),
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => this.ShowFavoriteFilterBar(),
                IsBackKeyForAndroid = false,
            };
            this.FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () => this.ExecuteHomeBack()
            };
            this.ContextMenuStyle = new ContextMenuStyle()
            {
                new ContextMenuItem()
                {
                    // This item starts disabled. After a successful write, UndoParameter finds it
                    // by the Id "M0007" and disables it again, so the Id here and there must
                    // match.
                    IsEnabledMenu = false,
                    Id = "M0007",
                    Text = ResourceUtil.GetString(Strings.option_menu_undo),
                    Action = async () =>
                    {
                        await this.UndoParameter();
                    }
                },
                new ContextMenuItem()
                {
                    Id = "M0006",
                    Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                    Action = async () =>
                    {
                        // インバータ情報を取得。
                        this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
                        // Keeps the progress dialog up for ApplicationDefine.DialgDelay, then
                        // closes it before opening dialog D0128 with the Edit flag and the current
                        // InverterModel.
                        await Task.Delay(ApplicationDefine.DialgDelay);
                        this.CloseDialog();
                        var param = new Dictionary<string, object>();
                        param.Add("Edit", true);
                        param.Add("InverterModel", this.InverterModel);
                        this.ShowDialog("D0128", param);
                    }
                },
                new ContextMenuItem()
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => this.ShowHelp(),
                }
            };
        }

        /// <summary>
        /// 初期化処理 。
        /// </summary>
        /// <param name="param">遷移先の画面に遷移時に渡したパラメータのリスト。</param>
        public override async void Initialize(Dictionary<string, object> param)
        {
            // The base setup runs first. The running communication task is then cancelled and
            // awaited, so no pending read overlaps the list setup and the new monitoring start.
            base.Initialize(param);
            // modbus通信を停止
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();
            // Each list gets one Monitoring placeholder row. UpdateMonitorData removes it from
            // both lists, or ExecuteEmptyMonitorData replaces it with an Empty row.
            this.ParameterDatas1.Add(CreateMonitoringRowData());
            this.ParameterDatas2.Add(CreateMonitoringRowData());
            this.InitializeMonitorData(true);
            // Starts monitor polling at page 0 with the current keyword; an empty keyword means no
            // filter.
            this.StartMonitoringMonitorData(0, this.mFilterKeyword);
        }

        /// <summary>
        /// Viewが表示し、VM再度バインドする。
        /// </summary>
        public void Loaded()
        {
            // Called when the view is shown and rebound, so the operation panel is laid out again
            // for this view model.
            this.RedisplayOperationPanel();
        }

        /// <summary>
        /// 別の画面からアクティブ化した時の処理。
        /// </summary>
        /// <param name="response">前の画面からメッセージ。</param>
        /// <returns>非同期成功時の追加処理データ。</returns>
        public override async Task ActiveAsync(object response)
        {
            // If a filter was active when the screen was left, the bar is reopened with the saved
            // keyword so the filter stays visible.
            if( !String.IsNullOrEmpty(this.mFilterKeyword) )
            {
                this.ShowFavoriteFilterBar();
            }
            // modbus通信を停止
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();

            // モニタ項目の最新ステータスを読み込む
            var favList = new List<string>();
            // Favorites from the monitor table and the parameter-setting table are combined, so a
            // row is starred when its number appears in either one.
            favList.AddRange(DbPagerMonitorParameter.GetFavoriteAll());
            favList.AddRange(DbPagerParameterSetting.GetFavoriteAll());

            // Walks ParameterDatas1 by index and writes the same index in ParameterDatas2, which
            // relies on data rows sharing indices. The SpaceRow that exists only at the end of
            // list 1 is skipped by the MonitorData type check.
            for (int k = 0; k < this.ParameterDatas1.Count; ++k)
            {
                if (this.ParameterDatas1[k].DataType == ParameterMonitorData.MonitorDataType.MonitorData)
                {
                    bool res = favList.Contains(this.ParameterDatas1[k].ParameterNo);
                    this.ParameterDatas1[k].IsFavorite = res;
                    this.ParameterDatas2[k].IsFavorite = res;
                }
            }

            // Sets page and group to -1, as RestartMonitor does, and clears the
            // first-favorite-update flag before monitoring is reinitialised and restarted.
            this.mPageNo = -1;
            this.mGroupPosition = -1;
            this.mIsFirstFavoriteDataUpdated = false;
            this.InitializeMonitorData(true);
            this.StartMonitoringMonitorData(0, this.mFilterKeyword);

            // Lays out the operation panel again after returning from another screen.
            this.RedisplayOperationPanel();
        }

        /// <summary>
        /// モニタリスト更新処理。
        /// </summary>
        protected override void UpdateMonitorData()
        {
            // モニタリングの行削除
            var monitor1 = this.ParameterDatas1.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            // Removes the Monitoring placeholder only when both lists still hold one, so the two
            // lists change together.
            var monitor2 = this.ParameterDatas2.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (monitor1 != null && monitor2 != null)
            {
                this.ParameterDatas1.Remove(monitor1);
                this.ParameterDatas2.Remove(monitor2);
            }
            // 検索行削除
            var empty1 = this.ParameterDatas1.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            // Removes the Empty row in the same paired way, so real rows can take its place.
            var empty2 = this.ParameterDatas2.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            if (empty1 != null && empty2 != null)
            {
                this.ParameterDatas1.Remove(empty1);
                this.ParameterDatas2.Remove(empty2);
            }
            
            // リスト最終行にスペース行追加
            var space1 = this.ParameterDatas1.LastOrDefault();
            // Only ParameterDatas1 gets a trailing SpaceRow, with the height of the operation
            // panel. It is added once: if the last row is already a SpaceRow nothing is inserted.
            // The index is 0 for an empty list and Count otherwise, so it is the end in both
            // cases.
            if (space1 == null || space1.DataType != ParameterMonitorData.MonitorDataType.SpaceRow)
            {
                int index = space1 == null ? 0 : this.ParameterDatas1.Count;
                // Expects PanelStyle to be an OperationPanelStyle, since the height is read from
                // the cast result.
                var panel = this.PanelStyle as OperationPanelStyle;
                double height = panel.OperationPanelHeight;
                this.ParameterDatas1.Insert(index, this.CreateSpaceRowData(height));
            }

            // モニタ項目・パラメータ項目
            var monitorLists = base.GetMonitorDataLists(0);
            // Monitor lines come first and parameter lines are appended after them, so monitor
            // rows come before parameter rows in both lists.
            var paramLists = base.GetParameterDataLists(0);
            List<ParameterLineData> resultList = null;
            if (monitorLists != null)
            {
                resultList = new List<ParameterLineData>(monitorLists);
            }
            if (paramLists != null)
            {
                if (resultList == null)
                {
                    resultList = new List<ParameterLineData>(paramLists);
                }
                else
                {
                    resultList.AddRange(paramLists);
                }
            }
            // cnt is the insert position and counts enabled lines in result order. For example,
            // with an existing enabled U1-01 followed by a new enabled line, U1-01 moves cnt to 1.
            // The new line is inserted at index 1 in both lists, ahead of the SpaceRow, and cnt
            // becomes 2. Disabled lines do not move cnt.
            int cnt = 0;
            foreach (ParameterLineData lineData in resultList)
            {
                ParameterMonitorData paramData1 = this.ParameterDatas1.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());
                ParameterMonitorData paramData2 = this.ParameterDatas2.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());
                // A new row is added only when the line is enabled and neither list holds a row
                // with its number. The same line creates a separate row object for each list.
                if (lineData.IsEnabled() == true && paramData1 == null && paramData2 == null)
                {
                    this.ParameterDatas1.Insert(cnt, this.CreateParameterRowData(lineData));
                    this.ParameterDatas2.Insert(cnt, this.CreateParameterRowData(lineData));
                    cnt++;
                }
                else if (lineData.IsEnabled() == true && paramData1 != null && paramData2 != null)
                {
                    // タイトルが変更な場合、反映
                    if (String.IsNullOrEmpty(paramData1.ParameterTitle) || paramData1.ParameterTitle != lineData.GetParameterName())
                    {
                        // The title is refreshed when it is empty or differs from the line's name,
                        // and list 2 copies the value from list 1.
                        paramData1.ParameterTitle = lineData.GetParameterName();
                        paramData2.ParameterTitle = paramData1.ParameterTitle;
                    }
                    // 値が変更な場合、反映
                    paramData1.ParameterValue = this.ConvertParameterDisplayValue(lineData);
                    paramData2.ParameterValue = paramData1.ParameterValue;
                    // Text colour is updated only for parameter numbers that do not start with
                    // "U". Rows whose numbers start with "U" get only their title and value
                    // refreshed.
                    if (lineData.GetParameterNo().StartsWith("U") == false)
                    {
                        this.UpdateParameterTextColor(lineData, paramData1);
                        this.UpdateParameterTextColor(lineData, paramData2);
                    }
                    cnt++;
                }
                else if (lineData.IsEnabled() == false && paramData1 != null && paramData2 != null)
                {
                    // A line that has turned disabled loses its row in both lists.
                    this.ParameterDatas1.Remove(paramData1);
                    this.ParameterDatas2.Remove(paramData2);
                }
            }
            // データ０件の場合、Noneを表示する
            // またモニタ項目は０の場合、Noneのみの表示となります。
            // また有効状態から無効状態になった場合
            var monitorData = this.ParameterDatas1.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.MonitorData);
            // If no MonitorData row is left, for example because every line is disabled, both
            // lists are cleared, trailing SpaceRow included, and each gets a single Empty row.
            if (!monitorData)
            {
                this.ParameterDatas1.Clear();
                this.ParameterDatas2.Clear();
                this.ParameterDatas1.Add(CreateEmptyRowData());
                this.ParameterDatas2.Add(CreateEmptyRowData());
            }

            // パラメータの詳細ダイアログ
            if (!string.IsNullOrWhiteSpace(this.ShowDialogParameterNo))
            {
                // While a detail dialog is open for a parameter number, every update sends it
                // fresh data built from that row in ParameterDatas1.
                var no = this.ParameterDatas1.FirstOrDefault(x => x.ParameterNo == this.ShowDialogParameterNo);
                if (no != null)
                {
                    var param = this.CreateMonitorDetailParameter(no);
                    this.SendNotifyToDialog(param);
                }
            }
        }
        /// <summary>
        /// 最初のデータ表示してから、バックグールの更新処理を開始する。
        /// </summary>
        protected override void StartFirstFavoriteData()
        {
            // Second phase after monitor data: parameter data is initialised and its polling
            // started at page 0, group 0, with the current keyword.
            this.InitializeParameterData(true);
            this.StartMonitoringParameterData(0,0, this.mFilterKeyword);
        }

        /// <summary>
        /// モニタデータリストをクリアし
        /// Empty行を追加する。
        /// </summary>
        protected override void ExecuteEmptyMonitorData()
        {
            var monitor1 = this.ParameterDatas1.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            var monitor2 = this.ParameterDatas2.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            // If neither list holds the Monitoring placeholder, both are cleared through
            // ClearParameterDatas and given one Empty row. Otherwise each placeholder is swapped
            // in place for an Empty row at the same index.
            if (monitor1 == null && monitor2 == null)
            {
                this.ClearParameterDatas(this.ParameterDatas1);
                this.ParameterDatas1.Add(this.CreateEmptyRowData());
                this.ClearParameterDatas(this.ParameterDatas2);
                this.ParameterDatas2.Add(this.CreateEmptyRowData());
            }
            else
            {
                int index1 = this.ParameterDatas1.IndexOf(monitor1);
                this.ParameterDatas1.Remove(monitor1);
                this.ParameterDatas1.Insert(index1, this.CreateEmptyRowData());

                int index2 = this.ParameterDatas2.IndexOf(monitor2);
                this.ParameterDatas2.Remove(monitor2);
                this.ParameterDatas2.Insert(index2, this.CreateEmptyRowData());
            }
             
        }

        /// <summary>
        /// 表示パラメータListViewのアイテムのを選択した時の処理。
        /// </summary>
        /// <param name="data">タップしたのパラメータデータ。</param>
        protected override async void TappedParameterListView(ParameterMonitorData data)
        {
            // A null tap is ignored; otherwise the favorite-specific parameter dialog is awaited.
            if (data != null)
            {
                await this.ShowParameterDialogForFavoriteAsync(data);
            }
        }

        /// <summary>
        /// SO画面を再起動。
        /// </summary>
        protected override void RestartMonitor()
        {
            // Unlike the filter-bar restart, this neither stops the communication task nor clears
            // the lists. It only resets the position and the first-update flag before polling
            // again.
            this.mPageNo = -1;  // ファボリ
            this.mGroupPosition = -1; // ファボリ
            this.mIsFirstFavoriteDataUpdated = false;
            this.StartMonitoringMonitorData(0, this.mFilterKeyword);
        }

        /// <summary>
        /// 元に戻すボタン。
        /// </summary>
        private async Task UndoParameter()
        {
            // Does nothing when no undo line is stored.
            if (this.UndoLineData != null)
            {
                int dialogType = this.UndoLineData.GetDialogType();
                int digitGroupFormat = this.UndoLineData.GetNumberDisplayFormat();

                this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_undo));
                // Writes the stored old value back to the parameter while a progress dialog
                // without a cancel button is shown.
                int writeResult = await this.WriteParameter(this.UndoLineData.GetParameterNo(), this.UndoLineData.GetParameterOldValue());
                this.CloseDialog();

                if (writeResult == Component.Memobus.Constants.Result.Success)
                {
                    // On success, the write is recorded in history with the line's key, value, old
                    // value and display format details. UndoLineData is then cleared and M0007
                    // disabled, so one change can be undone once.
                    this.RegistWriteParamHistory(
                        this.UndoLineData.GetParameterSrgKey(),
                        this.UndoLineData.GetParameterValue().ToString(),
                        this.UndoLineData.GetParameterOldValue().ToString(),
                        this.UndoLineData.GetDialogType(),
                        this.UndoLineData.GetUnitId(),
                        this.UndoLineData.GetDecimalPoint(),
                        this.UndoLineData.GetNumberDisplayFormat(),
                        this.UndoLineData.IsZeroPadding(),
                        this.UndoLineData.GetNumberOfDigits());
                    this.UndoLineData = null;
                    var m = this.ContextMenuStyle.FirstOrDefault(x => x.Id == "M0007");
                    m.IsEnabledMenu = false;
                }
                else if (writeResult == Component.Memobus.Constants.Result.Failure)
                {
                    // A failure result shows the inverter write error dialog. Any other result
                    // code neither records history nor shows an error.
                    await this.ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_parameter_write_inverter);

                }
            }
        }

        /// <summary>
        /// フィルタリングキーボードを表示する
        /// </summary>
        private void ShowFavoriteFilterBar()
        {
            // The bar opens prefilled with the current keyword, which is empty when no filter is
            // set.
            var style = new FavoriteFilterBarStyle();
            style.FilterText = this.mFilterKeyword;

            this.ChangeFavoriteFilterBar(style);
        }

        /// <summary>
        /// 通知を受信。
        /// </summary>
        /// <param name="notifyType">通知のタイプ。</param>
        /// <param name="message">通知メッセージ。</param>
        public override void ReceiveNotify(string notifyType, object message)
        {
            // Restart is the default, so any notify type other than the two handled below, or a
            // FavoriteFilter with a null message, also restarts monitoring.
            bool isRestart = true;
            if (notifyType == "FavoriteFilter" && message != null)
            {
                // Sending the same non-empty keyword again returns without restarting. When the
                // current keyword is empty, any new message is taken and a restart follows.
                if( !String.IsNullOrEmpty(this.mFilterKeyword) && this.mFilterKeyword.Equals(message.ToString()))
                {
                    return;
                }
                this.mFilterKeyword = message.ToString();
                // Switches the title to the filtering caption whenever a new keyword is taken.
                this.Title = ResourceUtil.GetString(Strings.category_title_filtering);
            }
            else if (notifyType == "HeaderClose")
            {
                // Closing the header with no active filter changes nothing that needs a restart.
                // Otherwise the keyword is cleared and the favorites title restored before
                // restarting.
                if( String.IsNullOrEmpty(this.mFilterKeyword) )
                {
                    isRestart = false;
                }

                this.mFilterKeyword = string.Empty;
                this.Title = ResourceUtil.GetString(Strings.sub_title_star);
            }

            // フィルタリングキーボードのマッセージを受信する時、モニタリングTASKを再起動
            if( isRestart )
            {
                this.RestartMonitoringAfterChangeFilterBar();
            }

        }
        /// <summary>
        /// フィルタリングキーボードの状態変更後、モニタリングTASKを再起動
        /// </summary>
        private async void RestartMonitoringAfterChangeFilterBar()
        {
            // modbus通信を停止
            this.InverterModel.TaskCancel();
            // The communication task must finish before the lists are cleared, so no pending
            // update writes into rows being rebuilt.
            await this.InverterModel.WaitTaskCancel();

            // Rebuilds both lists from a single Monitoring placeholder each. Page and group are
            // left as they are, unlike in ActiveAsync and RestartMonitor.
            this.ParameterDatas1.Clear();
            this.ParameterDatas2.Clear();
            this.ParameterDatas1.Add(CreateMonitoringRowData());
            this.ParameterDatas2.Add(CreateMonitoringRowData());
            this.mIsFirstFavoriteDataUpdated = false;
            this.InitializeMonitorData(true);
            this.StartMonitoringMonitorData(0, this.mFilterKeyword);
        }

        /// <summary>
        /// 環境設定のお気に入りのマーカを切り替える
        /// </summary>
        /// <param name="isFavorite">お気に入り</param>
        /// <param name="parameterNo">データNo</param>
        protected override void UpdateFavoriteForMultiData(bool isFavorite, string parameterNo)
        {
            // 1行目が表示されている場合
            ParameterMonitorData data1 = this.ParameterDatas1.FirstOrDefault(x => x.ParameterNo == parameterNo);
            // Each list is searched separately, and a list without a row for parameterNo is left
            // unchanged.
            if (data1 != null)
            {
                data1.IsFavorite = isFavorite;
            }

            // 2行目が表示されている場合
            ParameterMonitorData data2 = this.ParameterDatas2.FirstOrDefault(x => x.ParameterNo == parameterNo);
            if (data2 != null)
            {
                data2.IsFavorite = isFavorite;
            }
        }

        /// <summary>
        /// 一番濃いDisposeメソッド。
        /// </summary>
        /// <param name="disposing">明示的なDispose呼出しかどうか。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The rows are cleared and the command dropped only on an explicit Dispose; the
                // base class is disposed in every case.
                this.ClearParameterDatas(this.ParameterDatas1);
                this.ClearParameterDatas(this.ParameterDatas2);
                this.SortCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
