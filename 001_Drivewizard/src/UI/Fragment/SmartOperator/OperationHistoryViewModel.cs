/*
 * Maintains HistoryDatas, the ParameterMonitorData rows bound to the operation history list, and
 * fills it from the operation history model held by the base class. Initialize seeds a monitoring
 * placeholder row. Loaded waits for the model to exist, then calls UpdateMonitorData. That method
 * swaps placeholder rows for sorted history rows above a trailing space row, or shows a single
 * empty row when there is no history. Active, the sort dialog and reloads change the sort state or
 * the model, then rebuild the list the same way.
 */
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using Drivewizard.Application;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;

using ResourceDefine = DriveWizard.Application.ResourceDefine.Strings;
using ApplicationEnum = DriveWizard.Application.ApplicationEnum;
using InverterEnum = DriveWizard.Application.InverterEnum;

namespace DriveWizard.UI.Fragment.SmartOperator {

	public class OperationHistoryViewModel : SmartOperatorViewModelBase {

		private static readonly string logTag = typeof(OperationMonitorViewModel).Name;

		public string Title { get; private set; }

		/// <summary>
		/// After UpdateMonitorData the list holds history rows first and one space row last, or
		/// only a single empty row.
		/// </summary>
		private ObservableCollection<ParameterMonitorData> historyDatas;
		public ObservableCollection<ParameterMonitorData> HistoryDatas {
			get { return historyDatas; }
			set { SetProperty(ref historyDatas, value); }
		}

		public DelegateCommand SortCommand { get; set; }

		public OperationHistoryViewModel() {
			Title = ResourceUtil.GetString(ResourceDefine.sub_title_operator_history_list);
			HistoryDatas = new ObservableCollection<ParameterMonitorData>();

			SortCommand = new DelegateCommand(() => {
				ShowSortKindListDialog();
			});

			// The search action reads the sort state and model when it is tapped, not when the
			// header is built, so the filter bar gets the current values.
			HeaderStyle = new ActionBarStyle() {
				NavigationIcon = "ic_drawer.png",
				NavigationAction = () => OpenFlickMenu(),
				Title = string.Format(ResourceUtil.GetString(ResourceDefine.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(ResourceDefine.title_operator_history)),
				Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
				Function1Action = () => ShowContextMenu(),
				Function2Icon = "ic_menu_search_mtrl_alpha.png",
				Function2Action = () => ChangeFilterBar(
					ApplicationEnum.FilterType.History,
					GetSortState(),
					GetOperationHistoryModel(),
					HeaderStyle.Title,
					true
				),
				IsBackKeyForAndroid = false
			};

			FlickMenuStyle = new SmartOperetorMenuStyle {
				HomeBackAction = () => ExecuteHomeBack(),
			};

			ContextMenuStyle = new ContextMenuStyle() {
				new ContextMenuItem() {
					Id = "M0006",
					Text = ResourceUtil.GetString(ResourceDefine.option_menu_inverter_info),
					Action = async () => {
						// The progress dialog stays up for ApplicationDefine.DialgDelay before the
						// inverter dialog opens with the Edit flag and the current InverterModel.
						ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.dialog_progress_acquisition_of_data));
						await Task.Delay(ApplicationDefine.DialgDelay);
						CloseDialog();
						var nextParameter = new Dictionary<string, object>();
						nextParameter.Add("Edit", true);
						nextParameter.Add("InverterModel", this.InverterModel);
						ShowDialog("D0128", nextParameter);
					}
				},
				new ContextMenuItem() {
					Id = "M0004",
					Text = ResourceUtil.GetString(ResourceDefine.option_menu_help),
					Action = () => ShowHelp()
				}
			};
		}

		public override void Initialize(Dictionary<string, object> param) {
			base.Initialize(param);

			// Every Initialize resets sorting to Date, before any row is built.
			SetSortState(ApplicationEnum.ItemSort.Date);
			this.InverterModel.TaskCancel();

			// This placeholder row stays visible until UpdateMonitorData or
			// ExecuteEmptyMonitorData replaces it.
			HistoryDatas.Add(CreateMonitoringRowData());
		}

		public async void Loaded() {
			RedisplayOperationPanel();

			Drivewizard.Application.InverterInformation.GetInstance();

			if (GetOperationHistoryModel() == null) {
				LogUtil.d(logTag, $"{nameof(Loaded)}() wait create DB: Start");

				CreateOperationData();
				// The loop polls every 100 ms for at most 300 rounds, so it waits about 30 seconds
				// (100 × 300 ms) before giving up.
				var delay = 100;
				var maxWait = 300;
				await Task.Run(async () => {
					for (var i = 0; i < maxWait; i++) {
						if (GetOperationHistoryModel() != null) {
							break;
						}
						await Task.Delay(delay);
					}
				});

				LogUtil.d(logTag, $"{nameof(Loaded)}() wait create DB: End");

			}
			// After the error dialog, UpdateMonitorData still runs.
			if(GetOperationHistoryModel() == null) {
				await ShowErrorDialogAsync(ResourceDefine.dialog_error_monitoring);
			}

			UpdateMonitorData();
		}

		public override void Active(object response) {
			base.Active(response);

			var responseObjects = response as Dictionary<string, object>;
			// A SortState returned by the closing page wins; otherwise the current sort state is
			// kept.
			var sortState = responseObjects != null && responseObjects.ContainsKey("SortState") ? (ApplicationEnum.ItemSort)responseObjects["SortState"] : GetSortState();
			SetSortState(sortState);

			// A returned parameter model replaces the history model, and the list restarts from a
			// fresh monitoring placeholder before it is rebuilt.
			var updateModel = responseObjects != null && responseObjects.ContainsKey("ParameterData") ? responseObjects["ParameterData"] as DbOperationParameterSettingModel : null;
			if(updateModel != null) {
				SetOperationHistoryModel(updateModel);
				if (HistoryDatas != null) {
					HistoryDatas.Clear();
					HistoryDatas.Add(CreateMonitoringRowData());
				}
				UpdateMonitorData();
			}
			RedisplayOperationPanel();
		}

		protected override void UpdateMonitorData() {
			LogUtil.d(logTag, $"{nameof(UpdateMonitorData)}() Start");

			// Placeholder rows are removed first, so only history and space rows remain when the
			// new rows are inserted.
			var monitoring = HistoryDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
			if (monitoring != null) {
				HistoryDatas.Remove(monitoring);
			}

			var empty = HistoryDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
			if (empty != null) {
				HistoryDatas.Remove(empty);
			}

			// The space row must be last. An empty list inserts it at 0; otherwise it is appended
			// at Count. Its height comes from the operation panel height.
			var space = HistoryDatas.LastOrDefault();
			if (space == null || space.DataType != ParameterMonitorData.MonitorDataType.SpaceRow) {
				var insertIndex = space == null ? 0 : HistoryDatas.Count;
				var panelStyle = PanelStyle as Fragment.Panel.OperationPanelStyle;
				var panelHeader = panelStyle.OperationPanelHeight;
				HistoryDatas.Insert(insertIndex, CreateSpaceRowData(panelHeader));
			}

			var newHistoryList = SortHistoryDataList();

			// Missing rows are inserted from the top in sorted order. Rows already present
			// (HistoryId equal to GetId()) are not moved. For example, with sorted A, B, C and
			// only B present, A goes to index 0 and C to 1, giving A, C, B.
			var insertCount = 0;
			foreach (var historyData in newHistoryList) {
				var target = HistoryDatas.FirstOrDefault((x) => x.HistoryId == historyData.GetId());
				if (target == null) {
					HistoryDatas.Insert(insertCount, CreateHistoryRowData(historyData));
					insertCount++;
				}
			}

			// With no history rows, the whole list is replaced by one empty row, and the space row
			// is dropped too.
			if (!HistoryDatas.Any((x) => x.DataType == ParameterMonitorData.MonitorDataType.HistoryData)) {
				HistoryDatas.Clear();
				HistoryDatas.Add(CreateEmptyRowData());
			}

			// When ShowDialogParameterNo is set, the matching row's detail parameters are sent
			// through SendNotifyToDialog so the dialog receives the refreshed data.
			if (!string.IsNullOrWhiteSpace(ShowDialogParameterNo)) {
				var target = HistoryDatas.FirstOrDefault((x) => x.ParameterNo == ShowDialogParameterNo);
				if (target != null) {
					var dictionary = CreateMonitorDetailParameter(target);
					SendNotifyToDialog(dictionary);
				}
			}
		}

		protected override void ExecuteEmptyMonitorData() {
			// With no placeholder, the list is cleared and holds only the empty row. Otherwise the
			// empty row takes the placeholder's index, and other rows stay put.
			var monitoring = HistoryDatas.FirstOrDefault((x) => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
			if(monitoring == null) {
				ClearParameterDatas(HistoryDatas);
				HistoryDatas.Add(CreateEmptyRowData());
			} else {
				var index = HistoryDatas.IndexOf(monitoring);
				HistoryDatas.Remove(monitoring);
				HistoryDatas.Insert(index, CreateEmptyRowData());
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (HistoryDatas != null) {
					ClearParameterDatas(HistoryDatas);
				}
				SortCommand = null;
				// The monitor run status is set to Stop during disposal.
				this.StatusMonitorRunStatus = InverterEnum.RunState.Stop;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The chosen label is mapped back to an ItemSort by comparing it with the same localized
		/// strings. A label that matches none leaves the default, No.
		/// </summary>
		private async void ShowSortKindListDialog() {
			var list = new List<string>();
			list.Add(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_param_no));
			list.Add(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_param_name));
			list.Add(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_product_name));
			list.Add(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_date));
			var title = ResourceUtil.GetString(ResourceDefine.dialog_sort_select_title);
			var cancel = ResourceUtil.GetString(ResourceDefine.dialog_button_cancel);
			var result = await ShowSelectActionSheetAsync(title, cancel, list.ToArray());

			// A blank result or the cancel label leaves the sort and the list unchanged.
			if (!string.IsNullOrWhiteSpace(result)) {
				if (result != cancel) {
					var sortState = ApplicationEnum.ItemSort.No;
					if (result.Equals(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_param_no))) {
						sortState = ApplicationEnum.ItemSort.No;
					} else if (result.Equals(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_param_name))) {
						sortState = ApplicationEnum.ItemSort.Name;
					} else if (result.Equals(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_product_name))) {
						sortState = ApplicationEnum.ItemSort.ModelNo;
					} else if (result.Equals(ResourceUtil.GetString(ResourceDefine.dialog_item_sort_select_date))) {
						sortState = ApplicationEnum.ItemSort.Date;
					}

					// If the sort is unchanged, nothing is rebuilt.
					if (sortState.Equals(GetSortState())) {
						return;
					}
					SetSortState(sortState);
					// Clearing first is needed because UpdateMonitorData never moves existing
					// rows, so only a full re-insert applies the new order.
					HistoryDatas.Clear();
					UpdateMonitorData();
				}
			}
		}

		protected async override void TappedParameterListView(ParameterMonitorData data) {
			// Taps with no row data are ignored.
			if(data != null) {
				await ShowParameterDialogForHistoryAsync(data);
			}
		}

		protected async override Task ReloadMonitorDataAsync() {
			await ReShowHistoryList();
		}

		private async Task ReShowHistoryList() {
			// The list goes back to the single monitoring placeholder while the operation data is
			// generated again.
			HistoryDatas.Clear();
			HistoryDatas.Add(CreateMonitoringRowData());
			await CreateOperationDataAsync();
		}
	}
}
