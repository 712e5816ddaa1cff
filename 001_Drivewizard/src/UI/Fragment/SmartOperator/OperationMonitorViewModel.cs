/*
 * Drives the operation monitor screen, where Loaded builds one page view model for each category
 * in CategoryMonitorList. Moving SwipPosition, whether by swipe, by the category action sheet or
 * by a requested category, calls ChangeCategory. That method clears every page, shows a monitoring
 * row on the chosen page, cancels the inverter's running task and restarts monitoring. The
 * overrides UpdateMonitorData and ExecuteEmptyMonitorData merge fresh parameter lines into the
 * current page, which is found by matching CategoryId. Loaded reads the category and parameter
 * number stored by Initialize, and a stored parameter number is consumed when its row is first
 * inserted, scrolling the list to it.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.FlickMenu;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// オペレーションモニタViewModel.
    /// </summary>
    public class OperationMonitorViewModel : SmartOperatorViewModelBase
    {
        /// <summary>
        /// ログタグ.
        /// </summary>
        private static readonly string logTag = typeof(OperationMonitorViewModel).Name;


        /// <summary>
        /// キーワード検索かどうか.
        /// </summary>
        private bool mIsFilterKeyword;

        /// <summary>
        /// 指定するカテゴリ.
        /// </summary>
        private string mSpecifyCategory;

        /// <summary>
        /// 指定するパラメータNo.
        /// </summary>
        private string mSpecifyParameterNo;

        #region UI Logic

        /// <summary>
        /// カテゴリ名.
        /// </summary>
        private string categoryName;

        /// <summary>
        /// カテゴリ名プロパティ.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return categoryName + "　▼";
            }

            set
            {
                SetProperty(ref categoryName, value);
            }
        }

        /// <summary>
        /// スワイプ位置.
        /// </summary>
        private int swipPosition;

        /// <summary>
        /// スワイプ位置プロパティ.
        /// </summary>
        public int SwipPosition
        {
            get
            {
                return swipPosition;
            }

            set
            {
                // Re-selecting the same positive position is ignored, but position 0 always
                // passes. This lets the first SwipPosition = 0 in Loaded still trigger
                // ChangeCategory, although the field already starts at 0.
                if (0 < value && this.swipPosition == value)
                {
                    return;
                }

                SetProperty(ref swipPosition, value);

                // Out-of-range values are stored but load no category; for example, with three
                // pages the value 3 is kept without calling ChangeCategory.
                if (0 <= value && value < SwipItemSource.Count)
                {
                    OparationMonitorPageViewModel vm = SwipItemSource[value];
                    if (vm != null)
                    {
                        ChangeCategory(vm);
                    }
                }
            }
        }

        /// <summary>
        /// スワイプのリストを取得.
        /// </summary>
        public ObservableCollection<OparationMonitorPageViewModel> SwipItemSource { get; set; }

        /// <summary>
        /// スワイプのページセレクタを取得.
        /// </summary>
        public OparationMonitorPageSelector SwipPageSelector { get; set; }

        /// <summary>
        /// カテゴリを選択するコマンドを取得.
        /// </summary>
        public DelegateCommand CategorySelectCommand { get; set; }

        /// <summary>
        /// オペレーションモニタ画面処理クラス.
        /// </summary>
        public OperationMonitorViewModel()
        {
            mSpecifyCategory = string.Empty;
            mSpecifyParameterNo = string.Empty;
            SwipItemSource = new ObservableCollection<OparationMonitorPageViewModel>();
            SwipPageSelector = new OparationMonitorPageSelector();

            // The command does nothing while keyword filtering is active, because
            // ShowCategoryListDialog returns early in that case.
            CategorySelectCommand = new DelegateCommand(() =>
            {
                ShowCategoryListDialog();
            });

            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => OpenFlickMenu(),
                Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_smart_operation) + "\n" + ResourceUtil.GetString(Strings.title_monitor)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => ShowContextMenu(),
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => ChangeFilterBar(Application.ApplicationEnum.FilterType.Monitor, HeaderStyle.Title, true),
                IsBackKeyForAndroid = false,
            };

            this.FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () => ExecuteHomeBack(),
            };

            ContextMenuStyle = new ContextMenuStyle()
            {
                // Monitor Option Menu.
                new ContextMenuItem
                {
                    Id = "M0006",
                    Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                    Action = async () =>
                        {
                            // Shows a non-cancellable progress dialog for
                            // ApplicationDefine.DialgDelay, then opens dialog D0128 with Edit set
                            // to true and the current InverterModel.
                            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
                            await Task.Delay(ApplicationDefine.DialgDelay);
                            CloseDialog();
                            Dictionary<string, object> dict = new Dictionary<string, object>();
                            dict.Add("Edit", true);
                            dict.Add("InverterModel", InverterModel);
                            ShowDialog("D0128", dict);
                        },
                },

                new ContextMenuItem
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = () => ShowHelp(),
                },
            };
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        /// <param name="param">パラメータ.</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);

            if (param != null)
            {
                // A missing key leaves an empty string. A present key is turned into text with
                // ToString, so its value must not be null.
                mSpecifyCategory = param.ContainsKey("Category") ? param["Category"].ToString() : string.Empty;
                mSpecifyParameterNo = param.ContainsKey("ParameterNo") ? param["ParameterNo"].ToString() : string.Empty;
            }
        }

        /// <summary>
        /// 画面ロードイベント.
        /// </summary>
        public async void Loaded()
        {
            // 操作パネルの再表示.
            RedisplayOperationPanel();

            Drivewizard.Application.InverterInformation invInfo = Drivewizard.Application.InverterInformation.GetInstance();
            if (invInfo.GetInverterDbData().GetParameterParameterMap() == null)
            {
                // Monitoringの場合、先にパラメータデータベースの生成が非同期で行われているため、パラメータマップが生成されるのを確認して進める.
                LogUtil.d(logTag, "InitializeAsync() wait DB create Start");
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
                // With a 100 ms delay, maxWait is 300 polls, so the wait ends after about 30
                // seconds at most, or as soon as the map appears.
                int delay = 100;
                int maxWait = 30000 / delay;
                // The polling runs on a thread-pool task while the progress dialog stays up, and
                // it re-fetches the singleton on each pass.
                await Task.Run(async () =>
                {
                    for (int i = 0; i < maxWait; i++)
                    {
                        if (Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetParameterParameterMap() != null)
                        {
                            break;
                        }

                        await Task.Delay(delay);
                    }
                });
                CloseDialog();
                LogUtil.d(logTag, "InitializeAsync() wait DB create End");
            }

            // The map is checked again because the wait can time out; without a map the screen
            // shows an error and returns to the app home instead of building pages.
            if (invInfo.GetInverterDbData().GetParameterParameterMap() == null)
            {
                await ShowErrorDialogAsync(Application.ResourceDefine.Strings.dialog_error_monitoring);
                GoBackAppHome(GoBackAppHomeResponse.None);
                return;
            }

            // 監視情報初期化.
            CategoryMonitorList = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetPagerCategoryList().categoryList;
            InitializeMonitorData(false);

            // The selector and SwipItemSource are both built from CategoryMonitorList in its
            // order, so a list index is also a page index. ShowCategoryListDialog and
            // ChangeCategoryPage rely on this when they set SwipPosition from IndexOf.
            SwipPageSelector.Initialize(CategoryMonitorList);
            foreach (DbPagerCategoryModel.Item item in CategoryMonitorList)
            {
                var vm = new OparationMonitorPageViewModel();
                vm.CategoryId = item.categoryId;
                // Every page shares this view model's tap, long-tap and favorite commands, so the
                // handling stays here whichever page raised it.
                vm.ItemTappedCommand = ItemTappedCommand;
                vm.ItemLongTappedCommand = ItemLongTappedCommand;
                vm.FavoriteClickCommand = FavoriteClickCommand;
                SwipItemSource.Add(vm);
            }

            // カテゴリ移動.
            if (!string.IsNullOrWhiteSpace(mSpecifyCategory))
            {
                // A requested category moves the pager, and the SwipPosition setter then loads
                // that category.
                ChangeCategoryPage(mSpecifyCategory);
            }
            else if (!string.IsNullOrWhiteSpace(mSpecifyCategory) && !string.IsNullOrWhiteSpace(mSpecifyParameterNo))
            {
                ChangeCategoryPage(mSpecifyCategory, mSpecifyParameterNo);
            }
            else
            {
                // Without a request the first category is shown; position 0 passes the setter's
                // same-value check.
                SwipPosition = 0;
            }
        }

        /// <summary>
        /// 復帰処理.
        /// </summary>
        /// <param name="response">Changed Response.</param>
        public override async Task ActiveAsync(object response)
        {
            // The running inverter task is cancelled and awaited before the page is touched, so no
            // update runs against the list while favorites and data are refreshed.
            InverterModel.TaskCancel();
            await InverterModel.WaitTaskCancel();

            // 表示中のモニタに対してお気に入り設定を更新する.
            List<string> parameterNos = DbPagerMonitorParameter.GetFavoriteAll();
            // Favorites are re-read from the database and applied only to the current page's rows,
            // because ChangeCategory leaves every other page empty.
            foreach (var item in SwipItemSource[SwipPosition].ParameterDatas)
            {
                item.IsFavorite = parameterNos.Contains(item.ParameterNo);
            }

            mPageNo = -1;

            // 監視情報を更新.
            InitializeParameterData(false);

            // パラメータ監視を開始.
            StartMonitoringMonitorData(SwipPosition);

            // 上下ボタンを再描画する.
            RedisplayOperationPanel();
        }
        #endregion

        /// <summary>
        /// モニタパラメータを更新する.
        /// </summary>
        protected override void UpdateMonitorData()
        {
            OparationMonitorPageViewModel vm = GetPageViewModel();
            if (vm == null)
            {
                return;
            }

            // Stays null unless the row requested through mSpecifyParameterNo is inserted in this
            // pass; that row is scrolled to at the end, once the list is final.
            ParameterMonitorData specifyData = null;

            // モニタ中のパラメータがある場合 削除する.
            ParameterMonitorData monitorData = vm.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (monitorData != null)
            {
                vm.ParameterDatas.Remove(monitorData);
            }

            // エラー情報がある場合 削除する.
            ParameterMonitorData emptyData = vm.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Empty);
            if (emptyData != null)
            {
                vm.ParameterDatas.Remove(emptyData);
            }

            // 最後のデータが空白かどうか チェックする.
            ParameterMonitorData lastData = vm.ParameterDatas.LastOrDefault();
            // Makes sure the list ends with a spacer row whose height is the operation panel's
            // height. On an empty list the spacer goes at index 0; otherwise it goes after the
            // last row.
            if (lastData == null || lastData.DataType != ParameterMonitorData.MonitorDataType.SpaceRow)
            {
                // 空白データ追加.
                int insetIndex = (lastData == null) ? 0 : vm.ParameterDatas.Count;
                double panelHeight = (PanelStyle as OperationPanelStyle).OperationPanelHeight;
                vm.ParameterDatas.Insert(insetIndex, CreateSpaceRowData(panelHeight));
            }

            // 監視中のパラメータ情報を取得.
            int position = SwipPosition;
            List<Utils.DataItem.ParameterLineData> monitorDataLists = GetMonitorDataLists(position);
            // i is the insert point for new rows. It counts the rows already matched or inserted,
            // so lines keep their monitor-list order ahead of the spacer. For example, with lines
            // A (new), B (shown) and C (new) and rows [B, spacer], A goes to 0, giving [A, B,
            // spacer] and i=1. B then makes i=2, and C goes to 2, giving [A, B, C, spacer].
            int i = 0;
            foreach (Utils.DataItem.ParameterLineData lineData in monitorDataLists)
            {
                ParameterMonitorData data = vm.ParameterDatas.FirstOrDefault(x => x.ParameterNo == lineData.GetParameterNo());

                // Rows are matched by ParameterNo. A disabled line with no row is skipped and does
                // not advance i.
                if (lineData.IsEnabled() && data == null)
                {
                    // 新規データ追加.
                    ParameterMonitorData insertData = CreateParameterRowData(lineData);
                    vm.ParameterDatas.Insert(i, insertData);
                    i++;

                    if (!string.IsNullOrWhiteSpace(mSpecifyParameterNo) && mSpecifyParameterNo.Equals(lineData.GetParameterNo()))
                    {
                        specifyData = insertData;
                        // Cleared at once so the scroll to the requested parameter happens only on
                        // its first insert, not on every refresh.
                        mSpecifyParameterNo = string.Empty;
                    }
                }
                else if (lineData.IsEnabled() && data != null)
                {
                    // タイトルを更新.
                    if (string.IsNullOrEmpty(data.ParameterTitle) || data.ParameterTitle != lineData.GetParameterName())
                    {
                        data.ParameterTitle = lineData.GetParameterName(); 
                    }

                    // パラメータ値を更新.
                    data.ParameterValue = ConvertParameterDisplayValue(lineData);

                    // パラメータ値を更新.
                    data.ParameterBaseValue = lineData.GetParameterDisplayValue();

                    // Matched rows also advance i, so later new lines are inserted after them.
                    i++;
                }
                else if (!lineData.IsEnabled() && data != null)
                {
                    // 無効になったデータを削除.
                    vm.ParameterDatas.Remove(data);
                }
            }

            // If no parameter row survives, the page is cleared, spacer included, and shows just
            // the error row.
            if (vm.ParameterDatas.Any(x => x.DataType == ParameterMonitorData.MonitorDataType.MonitorData) == false)
            {
                vm.ParameterDatas.Clear();

                // [エラーメッセージ]
                vm.ParameterDatas.Add(CreateEmptyRowData());
            }

            // パラメータダイアログ表示状態のモニタ情報更新.
            if (!string.IsNullOrWhiteSpace(ShowDialogParameterNo))
            {
                // While a parameter dialog is open for ShowDialogParameterNo, it receives that
                // row's refreshed data on each update. If the row is gone, nothing is sent.
                ParameterMonitorData targetData = vm.ParameterDatas.FirstOrDefault(x => x.ParameterNo == ShowDialogParameterNo);
                if (targetData != null)
                {
                    Dictionary<string, object> monitorParam = CreateMonitorDetailParameter(targetData);
                    SendNotifyToDialog(monitorParam);
                }
            }

            if (specifyData != null)
            {
                vm.ScrollToDataAction(specifyData);
            }
        }

        /// <summary>
        /// モニタ情報が無い場合.
        /// </summary>
        protected override void ExecuteEmptyMonitorData()
        {
            OparationMonitorPageViewModel vm = GetPageViewModel();
            if (vm == null)
            {
                return;
            }

            // The Monitoring row is the placeholder that ChangeCategory adds while it waits for
            // the first data.
            ParameterMonitorData inverterInfoData = vm.ParameterDatas.FirstOrDefault(x => x.DataType == ParameterMonitorData.MonitorDataType.Monitoring);
            if (inverterInfoData == null)
            {
                // モニタレポートを総クリア.
                ClearParameterDatas(vm.ParameterDatas);

                // [エラーメッセージ]
                vm.ParameterDatas.Add(CreateEmptyRowData());
            }
            else
            {
                // モニタ中のパラメータのみクリア.
                int monitoringIndex = vm.ParameterDatas.IndexOf(inverterInfoData);
                // The placeholder is replaced at the same index, so the rows around it keep their
                // positions.
                vm.ParameterDatas.Remove(inverterInfoData);

                // [エラーメッセージ]
                vm.ParameterDatas.Insert(monitoringIndex, CreateEmptyRowData());
            }
        }

        /// <summary>
        /// モニタパラメータリストをタップした場合.
        /// </summary>
        /// <param name="data">データ.</param>
        protected override void TappedParameterListView(ParameterMonitorData data)
        {
            if (data != null)
            {
                ShowParameterDialogForMonitor(data);
            }
        }

        /// <summary>
        /// 破棄処理.
        /// </summary>
        /// <param name="disposing">破棄フラグ.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CategorySelectCommand = null;
                SwipPageSelector = null;
                if (SwipItemSource != null)
                {
                    // Each page is disposed before the collection is cleared and released. After
                    // that GetPageViewModel returns null, so later updates return early.
                    foreach (OparationMonitorPageViewModel model in SwipItemSource)
                    {
                        model.Dispose();
                    }

                    SwipItemSource.Clear();
                    SwipItemSource = null;
                }

                // モニタリング状態をクリア.
                StatusMonitorRunStatus = DriveWizard.Application.InverterEnum.RunState.Stop;
            }

            // Base disposal runs last, after this class has released its pages and reset the run
            // status to Stop.
            base.Dispose(disposing);
        }

        /// <summary>
        /// カテゴリリストダイアログを表示する.
        /// </summary>
        private async void ShowCategoryListDialog()
        {
            if (mIsFilterKeyword)
            {
                // フィルターパーツが表示中の場合は何も行わない.
                return;
            }

            List<string> list = new List<string>();
            foreach (DbPagerCategoryModel.Item item in CategoryMonitorList)
            {
                // Each entry reads "id : name", the same shape that ChangeCategory writes into
                // CategoryName.
                list.Add(string.Format(item.categoryId + " : " + item.categoryName));
            }

            string dialogTitle = ResourceUtil.GetString(Strings.dialog_title_category_select);
            string canacel = ResourceUtil.GetString(Strings.dialog_button_cancel);
            string result = await ShowSelectActionSheetAsync(dialogTitle, canacel, list.ToArray());
            if (!string.IsNullOrWhiteSpace(result))
            {
                if (result != canacel && result != CategoryName)
                {
                    // The category id is taken as the first two characters of the chosen entry, so
                    // "05 : Name" gives "05". That id is then looked up in CategoryMonitorList,
                    // and an unknown id changes nothing.
                    string categoryId = result.Substring(0, 2);
                    DbPagerCategoryModel.Item item = CategoryMonitorList.FirstOrDefault(x => x.categoryId == categoryId);
                    if (item != null)
                    {
                        // 選択されたカテゴリ情報を表示するためにページ移動する.
                        SwipPosition = CategoryMonitorList.IndexOf(item);
                    }
                }
            }
        }

        /// <summary>
        /// 指定したカテゴリに変更する.
        /// </summary>
        /// <param name="vm">ページView.</param>
        private async void ChangeCategory(OparationMonitorPageViewModel vm)
        {
            // Looks up the category by the page's CategoryId; if no item matches, the title and
            // monitoring stay unchanged.
            DbPagerCategoryModel.Item item = CategoryMonitorList.FirstOrDefault(x => x.categoryId == vm.CategoryId);
            if (item != null)
            {
                // 選択したカテゴリをタイトルに設定.
                CategoryId = item.categoryId;
                // The CategoryId assigned just above is what GetPageViewModel later matches to
                // find the current page.
                CategoryName = string.Format($"{item.categoryId} : {item.categoryName}");

                // カテゴリの情報表示をクリア.
                foreach (OparationMonitorPageViewModel pageViewModel in SwipItemSource)
                {
                    ClearParameterDatas(pageViewModel.ParameterDatas);
                }

                // Every page is cleared first, so only the selected page holds rows. Its
                // Monitoring row shows until data arrives, when UpdateMonitorData removes it or
                // ExecuteEmptyMonitorData replaces it.
                vm.ParameterDatas.Add(CreateMonitoringRowData());

                // The previous monitoring task is cancelled and awaited, so monitoring for the new
                // SwipPosition starts only after that task has ended.
                InverterModel.TaskCancel();
                await InverterModel.WaitTaskCancel();

                // パラメータ監視を開始.
                StartMonitoringMonitorData(SwipPosition);
            }
        }

        /// <summary>
        /// カテゴリページを変更.
        /// </summary>
        /// <param name="categoryId">カテゴリID.</param>
        protected override void ChangeCategoryPage(string categoryId)
        {
            DbPagerCategoryModel.Item item = CategoryMonitorList.FirstOrDefault(x => x.categoryId == categoryId);
            if (item != null)
            {
                // Only moves the pager, and the setter then calls ChangeCategory. An unknown id
                // does nothing.
                SwipPosition = CategoryMonitorList.IndexOf(item);
            }
        }

        /// <summary>
        /// 指定したカテゴリのパラメータまでスクロールする.
        /// </summary>
        /// <param name="categoryId">カテゴリ番号.</param>
        /// <param name="parameterNo">パラメータ番号.</param>
        protected override void ChangeCategoryPage(string categoryId, string parameterNo)
        {
            // CategoryId holds the current page's category; when the ids are equal the rows may
            // already be shown, so the scroll happens at once.
            if (CategoryId.Equals(categoryId))
            {
                // パラメータのスクロール.
                OparationMonitorPageViewModel vm = GetPageViewModel();
                if (vm == null)
                {
                    return;
                }

                ParameterMonitorData data = vm.ParameterDatas.FirstOrDefault(x => x.ParameterNo == parameterNo);
                if (data != null)
                {
                    // スクロールアクション実行.
                    vm.ScrollToDataAction(data);
                }
            }
            else
            {
                // パラメータ番号のみ保持し、カテゴリ切り替え処理でスクロールする.
                mSpecifyParameterNo = parameterNo;
                DbPagerCategoryModel.Item item = CategoryMonitorList.FirstOrDefault(x => x.categoryId == categoryId);
                if (item != null)
                {
                    // Switching pages restarts monitoring. UpdateMonitorData scrolls to
                    // mSpecifyParameterNo when that row is first inserted, then clears it.
                    SwipPosition = CategoryMonitorList.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Viewモデルを取得.
        /// </summary>
        /// <returns>Viewモデル.</returns>
        private OparationMonitorPageViewModel GetPageViewModel()
        {
            if (SwipItemSource == null)
            {
                return null;
            }

            // Returns the page whose CategoryId equals the current CategoryId, or null when none
            // matches or the pages have been disposed.
            return SwipItemSource.FirstOrDefault(x => x.CategoryId == CategoryId);
        }
    }
}
