/*
 * Drives a list screen of parameters whose current value differs from the value first read. The
 * rows live in an observable collection that a list view renders through VerifyTemplateSelector.
 * Initialize and ActiveAsync first cancel the inverter communication left by the previous screen,
 * then seed the list with a connecting placeholder row and start monitoring. UpdateMonitorData
 * then merges the sorted results into the existing rows in place. Placeholder rows for connecting,
 * empty and bottom spacing share the collection with parameter rows and are told apart by
 * DataType. Changing the sort order clears the rows so that the next merge rebuilds them in the
 * new order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using static DriveWizard.Application.ResourceDefine.Colors;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.FlickMenu;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class VerifyParameterListViewModel : SmartOperatorViewModelBase
    {
        private string title;
        public string Title
        {
            get { return this.title; }
            set { SetProperty(ref this.title, value); }
        }

        /// <summary>
        /// Mixes parameter rows with placeholder rows (connecting, empty, bottom space), told apart
        /// by DataType; UpdateMonitorData appends a space row whenever the last row is not one.
        /// </summary>
        public ObservableCollection<ParameterMonitorData> VerifyDatas { get; private set; }
        public DelegateCommand SortCommand { get; set; }

        public VerifyParameterListViewModel()
            : base()
        {
            // 表示更新
            string title = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.sub_title_parameter_list);
            // The sub title carries a %1$d count slot, shown as 0 until UpdateMonitorData fills in
            // the number of parameters read.
            this.Title = title.Replace("%1$d", "0");
            VerifyDatas = new ObservableCollection<ParameterMonitorData>();
            SortCommand = new DelegateCommand(() =>
            {
                ShowSortKindListDialog();
            });

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () =>
                {
                    OpenFlickMenu();
                },

                Title = string.Format(
                ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.action_bar_title_smart_operation) + "\n" + 
                ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.title_verify)),

                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () =>
                {
                    ShowContextMenu();
                },

                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () =>
                {
                    // Opens the filter bar for the verify list, passing the current sort state and
                    // the header title along.
                    ChangeFilterBar(FilterType.Verify, GetSortState(), null, HeaderStyle.Title, true);
                },

                IsBackKeyForAndroid = false

            };

            FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () =>
                {
                    ExecuteHomeBack();
                }
            };

            //------------------------------
            // ContextMenu設定
            //------------------------------
            ContextMenuStyle cms = new ContextMenuStyle(); 
            // インバータ情報
            cms.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.option_menu_inverter_info),
                Action = async() =>
                {
                    // The progress dialog has no cancel button and stays up for
                    // ApplicationDefine.DialgDelay before the inverter info dialog opens.
                    ShowProgressDialogNoneCancel(
                        ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_progress_acquisition_of_data));

                    // インバータ情報ダイアログ呼び出し
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    CloseDialog();

                    // The dialog receives the shared InverterModel and an Edit flag set to true.
                    var param = new Dictionary<string, object>();
                    param.Add("Edit", true);
                    param.Add("InverterModel", this.InverterModel);
                    ShowDialog("D0128", param, null);
                }
            });

            // ヘルプ
            cms.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.option_menu_help),
                Action = () =>
                {
                    ShowHelp();
                }
            });
            ContextMenuStyle = cms;
        }

        /// <summary>
        /// Runs as async void, so the caller does not wait for it. Sorting is reset to parameter
        /// number on every fresh entry, and monitoring starts only after the previous screen's
        /// inverter tasks have finished cancelling.
        /// </summary>
        public async override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);

            SetSortState(ItemSort.No);

            // 前画面の通信を強制終了
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();

            // The connecting placeholder stays until UpdateMonitorData or ExecuteEmptyMonitorData
            // removes or replaces it.
            VerifyDatas.Add(this.CreateVerifyingRowData());
            StartMonitoringVerifyData();
        }

        /// <summary>
        /// Re-shows the operation panel when the page is displayed again.
        /// </summary>
        public void Loaded()
        {
            // 画面再表示に伴ってパネルを再表示する
            RedisplayOperationPanel();
        }

        /// <summary>
        /// Returning to the screen rebuilds the list from a connecting placeholder. Unlike
        /// Initialize, it keeps the sort order instead of resetting it.
        /// </summary>
        public async override Task ActiveAsync(object response)
        {
            if (VerifyDatas != null)
            {
                VerifyDatas.Clear();
            }
            VerifyDatas.Add(this.CreateVerifyingRowData());

            // 前画面の通信を強制終了
            this.InverterModel.TaskCancel();
            await this.InverterModel.WaitTaskCancel();

            //-------------------------------------
            // ソート状態復帰
            //-------------------------------------
            var dictParam = response as Dictionary<string, object>;
            // For example, a response dictionary holding SortState = ItemSort.Name switches to
            // name order. A null response, or one without the key, keeps whatever GetSortState
            // returns.
            var state = (dictParam != null && dictParam.ContainsKey("SortState")) ? (ItemSort)dictParam["SortState"] : GetSortState();
            SetSortState(state);
            StartMonitoringVerifyData();

            RedisplayOperationPanel();
        }

        /// <summary>
        /// Merges the latest sorted list into VerifyDatas without rebuilding it, so rows already
        /// shown keep their objects and only their values change.
        /// </summary>
        protected override void UpdateMonitorData()
        {
            var verifyList = SortVerifyDataList();

            // 「接続しています。」のメッセージが存在する場合削除する
            var verifyingData = VerifyDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (verifyingData != null)
            {
                VerifyDatas.Remove(verifyingData);
            }

            // 「照合対象のパラメータはありません。」のメッセージが存在する場合削除する
            var emptyData = VerifyDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            // The empty message is dropped only when something was read; with an empty result it
            // stays, and it is not added a second time at the end.
            if ((emptyData != null) && verifyList.Count > 0)
            {
                VerifyDatas.Remove(emptyData);
            }

            // 下部のスペースを照合パラメータ一覧の下部に配置する
            var behindData = VerifyDatas.LastOrDefault();
            if ((behindData == null) || (behindData.DataType != ParameterMonitorData.MonitorDataType.SpaceRow))
            {
                // Both branches append: an empty collection gives index 0, otherwise Count. The
                // space row is sized to the operation panel height.
                var count = (behindData == null) ? 0 : VerifyDatas.Count;
                var opePanel = this.PanelStyle as OperationPanelStyle;
                var opePanelHeight = opePanel.OperationPanelHeight;
                VerifyDatas.Insert(count, this.CreateSpaceRowData(opePanelHeight));
            }

            // listIndex counts the parameter rows kept so far, which is where the next new row
            // belongs. Rows already present are never moved. Example: sorted [P1, P2, P3] with
            // rows [P1, space] gives P1 updated (index 1), P2 inserted at 1, P3 at 2, ending as
            // [P1, P2, P3, space].
            int listIndex = 0;

            // 取得したパラメータの更新処理
            foreach (var verifyData in verifyList)
            {
                var parameterMonitorData = VerifyDatas.FirstOrDefault((x) => x.ParameterNo == verifyData.GetParameterNo());

                // 一覧に表示されていないパラメータは行を追加する
                if (parameterMonitorData == null)
                {
                    VerifyDatas.Insert(listIndex, this.CreateVerifyParameterRowData(verifyData));
                    listIndex++;
                    continue;
                }

                // 新旧値が一致する場合は削除する
                if (verifyData.GetNowValue().Equals(verifyData.GetFirstValue()))
                {
                    // A listed parameter whose current value is back to its first value no longer
                    // differs. Its row is removed, it is dropped from the current parameter list,
                    // and listIndex does not advance. This check applies only to rows already
                    // listed; a parameter seen for the first time is always inserted.
                    VerifyDatas.Remove(parameterMonitorData);

                    var paramList = this.GetCcurrentParamList();
                    var removeParam = paramList.FirstOrDefault((x) => x.parameterNo == parameterMonitorData.ParameterNo);
                    if (removeParam != null)
                    {
                        paramList.Remove(removeParam);
                    }

                    continue;
                }

                // 既に存在するパラメータの場合は値を更新する
                if (string.IsNullOrEmpty(parameterMonitorData.ParameterTitle) ||
                    !parameterMonitorData.ParameterTitle.Equals(verifyData.GetParameterTitle()))
                {
                    parameterMonitorData.ParameterTitle = verifyData.GetParameterTitle();
                }
                // The value and line data are rebuilt on every pass, while the title is reassigned
                // only when it changed or was empty.
                parameterMonitorData.ParameterValue = verifyData.GetNowValue();
                parameterMonitorData.LineData = this.CreateVerifyLineData(verifyData);
                listIndex++;
            }

            // 取得できなかったパラメータを削除する
            foreach (var oldData in mReadVerifyListData.GetOldParamList())
            {
                // Parameters from the previous read that are missing from this one lose their row.
                var realParam = verifyList.FirstOrDefault((x) => x.GetParameterNo() == oldData.parameterNo);
                if (realParam == null)
                {
                    var monitorData = VerifyDatas.FirstOrDefault((x) => x.ParameterNo == oldData.parameterNo);
                    if (monitorData != null)
                    {
                        VerifyDatas.Remove(monitorData);
                    }
                }
            }

            string title = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.sub_title_parameter_list);
            // The count shown is the size of the sorted list read, including entries whose rows
            // were just removed as unchanged.
            this.Title = title.Replace("%1$d", verifyList.Count.ToString());

            // 照合パラメータが一件も無い場合
            var vertifyData = VerifyDatas.Any((x) => x.DataType == ParameterMonitorData.MonitorDataType.VerifyData);
            // When no parameter row is left and no empty message existed before this pass, the
            // whole list, space row included, is replaced by the single empty message.
            if (!vertifyData && (emptyData == null))
            {
                VerifyDatas.Clear();
                VerifyDatas.Add(CreateEmptyRowData());
            }
        }

        /// <summary>
        /// Shows the empty message. If the connecting placeholder is present, it is swapped for the
        /// empty message at the same index; otherwise all rows are cleared first.
        /// </summary>
        protected override void ExecuteEmptyMonitorData()
        {
            var monitorDatas = VerifyDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (monitorDatas == null)
            {
                ClearParameterDatas(VerifyDatas);

                // 「現在照合対象のパラメータはありません。」を表示する
                VerifyDatas.Add(this.CreateEmptyRowData());
            }
            else
            {
                int index = VerifyDatas.IndexOf(monitorDatas);
                VerifyDatas.Remove(monitorDatas);
                VerifyDatas.Insert(index, this.CreateEmptyRowData());
            }
        }

        /// <summary>
        /// Runs as async void; a null tap is ignored, otherwise the parameter detail dialog for
        /// verification opens.
        /// </summary>
        protected async override void TappedParameterListView(ParameterMonitorData data)
        {
            if (data != null)
            {
                // パラメータ詳細ダイアログの表示
                await ShowParameterDialogForVerifyAsync(data);
            }
        }

        protected override void RestartMonitor()
        {
            // Monitoring is restarted with the same call used on entry, so the current sort state
            // still applies.
            StartMonitoringVerifyData();
        }

        /// <summary>
        /// Clears the rows, drops the sort command and sets the status monitor run state to Stop
        /// before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (VerifyDatas != null)
                {
                    ClearParameterDatas(VerifyDatas);
                }
                this.SortCommand = null;
                this.StatusMonitorRunStatus = InverterEnum.RunState.Stop;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows a two-choice action sheet; cancel or a blank answer leaves everything as is. Text
        /// matching neither option falls back to parameter number order.
        /// </summary>
        private async void ShowSortKindListDialog()
        {
            List<string> selectables = new List<string>();
            selectables.Add(
                ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_item_sort_select_param_no));
            selectables.Add(
                ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_item_sort_select_param_name));

            string title = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_sort_select_title);
            string canacel = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_button_cancel);
            string action = await ShowSelectActionSheetAsync(title, canacel, selectables.ToArray());
            if (!string.IsNullOrWhiteSpace(action) && action != canacel)
            {
                ItemSort sortState = ItemSort.No;
                if (action.Equals(ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_item_sort_select_param_no)))
                {
                    sortState = ItemSort.No;
                }
                else if (action.Equals(ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_item_sort_select_param_name)))
                {
                    sortState = ItemSort.Name;
                }

                // 変更が無い場合は更新しない
                if (sortState.Equals(GetSortState()))
                {
                    // Re-picking the current order does nothing, so the list is not rebuilt
                    // needlessly.
                    return;
                }

                SetSortState(sortState);
                // Clearing first is required because UpdateMonitorData never moves existing rows,
                // so only an empty list comes back in the new order. The space row is then
                // re-added at the end.
                VerifyDatas.Clear();
                this.UpdateMonitorData();
            }
        }
    }

    /// <summary>
    /// Chooses the row template from ParameterMonitorData.DataType. Items of any other class get
    /// null, and every DataType other than Monitoring, VerifyData and Empty, the space row
    /// included, gets SpaceDataTemplate.
    /// </summary>
    public class VerifyTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MonitoringTemplate { get; set; }
        public DataTemplate VerifyParameterDataTemplate { get; set; }
        public DataTemplate EmptyDataTemplate { get; set; }
        public DataTemplate SpaceDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var monitorData = item as ParameterMonitorData;

            if (monitorData == null)
            {
                return null;
            }

            if (monitorData.DataType == ParameterMonitorData.MonitorDataType.Monitoring)
            {
                return MonitoringTemplate;
            }
            else if (monitorData.DataType == ParameterMonitorData.MonitorDataType.VerifyData)
            {
                return VerifyParameterDataTemplate;
            }
            else if (monitorData.DataType == ParameterMonitorData.MonitorDataType.Empty)
            {
                return EmptyDataTemplate;
            }

            return SpaceDataTemplate;
        }
    }
}
