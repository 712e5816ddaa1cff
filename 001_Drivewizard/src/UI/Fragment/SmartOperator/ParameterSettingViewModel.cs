/*
 * Drives the smart operator parameter-setting screen: one swipe page per database category, each
 * listing subcategories of which at most one is expanded to show live parameter rows. Loaded waits
 * for the parameter database, builds the pages and selects page 0; each SwipPosition change runs
 * ChangeCategory, which picks the first subcategory and calls ChangeSubCategory to rebuild rows
 * and restart monitoring. Results come back through UpdateMonitorData, which swaps a Monitoring
 * placeholder row for parameter rows, or through ExecuteEmptyMonitorData when there are none.
 * CategoryId and mSubCategoryId are the shared state that every rebuild and GetPageViewModel
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using System.Linq;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using DriveWizard.Application;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.Fragment.Panel;
using DriveWizard.Component.Database;
using Drivewizard.Application;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.FlickMenu;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterSettingViewModel : SmartOperatorViewModelBase
    {
        private static readonly string logTag = typeof(ParameterSettingViewModel).Name;

        #region Bind to Page

        private string categoryName = null;
        /// <summary>
        /// カテゴリー名
        /// /// </summary>
        public string CategoryName
        {
            get
            {
                // The getter appends a full-width space and a down-arrow mark to the stored name,
                // so reading CategoryName never returns the plain value that was set.
                return categoryName + "　▼";
            }
            set
            {
                SetProperty(ref categoryName, value);
            }
        }

        private int swipPosition;
        /// <summary>
        /// SwipeViewのポジション
        /// </summary>
        public int SwipPosition
        {
            get { return swipPosition; }
            set
            {
                // An unchanged position is ignored only when it is above zero; setting 0 always
                // goes on to ChangeCategory, which lets Loaded select the first page even though
                // the field already starts at 0.
                if (0 < value && swipPosition == value)
                {
                    return;
                }
                SetProperty(ref swipPosition, value);
                // Out-of-range values are still stored but load no category.
                if (0 <= value && value < SwipItemSource.Count)
                {
                    ParameterSettingPageViewModel vm = SwipItemSource[value];
                    if (vm != null)
                    {
                        ChangeCategory(vm);
                    }
                }
            }
        }

        /// <summary>
        /// One page view model per category, added in the order of CategoryParameterList, so a
        /// swipe position doubles as an index into that list.
        /// </summary>
        public ObservableCollection<ParameterSettingPageViewModel> SwipItemSource { get; set; }

        public ParameterSettingPageSelector SwipPageSelector { get; set; }
        #endregion

        #region Command

        public DelegateCommand CategorySelectCommand { get; set; }

        #endregion

        #region Initialize

        /// <summary>
        /// When true, ShowCategoryListDialog returns without showing the category list.
        /// </summary>
        private bool mIsFilterKeyword = false;
        /// <summary>
        /// Key of the expanded subcategory; empty string after the expanded one is collapsed, and
        /// null until the first category is loaded.
        /// </summary>
        private string mSubCategoryId = null;
        #endregion


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterSettingViewModel() : base()
        {
            SwipItemSource = new ObservableCollection<ParameterSettingPageViewModel>();
            SwipPageSelector = new ParameterSettingPageSelector();

            CategorySelectCommand = new DelegateCommand(() =>
            {
                ShowCategoryListDialog();
            });

            // Header actions: the navigation icon opens the flick menu, function 1 opens the
            // context menu built below, and function 2 opens the parameter filter bar with the
            // header title.
            this.HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => { OpenFlickMenu(); },
                Title = string.Format(ResourceUtil.GetString(ResourceDefine.Strings.action_bar_title_smart_operation)
                                         + "\n" + ResourceUtil.GetString(ResourceDefine.Strings.title_parameter_setting)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => { ChangeFilterBar(ApplicationEnum.FilterType.Parameter, HeaderStyle.Title, true); },
                IsBackKeyForAndroid = false
            };
            
            this.FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () => { ExecuteHomeBack(); }
            };

            var contextMenuStyle = new ContextMenuStyle();
            // The undo item starts disabled and UndoParameter disables it again after a successful
            // undo; its async lambda runs as a fire-and-forget Action.
            contextMenuStyle.Add(new ContextMenuItem()
            {
                IsEnabledMenu = false,
                Id = "M0007",
                Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_undo),
                Action = new Action(async () => { await UndoParameter(); })
            });
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_inverter_info),
                Action = new Action(async () =>
                {
                    // Shows a non-cancelable progress dialog for ApplicationDefine.DialgDelay,
                    // then opens dialog D0128 with the edit flag and the current InverterModel.
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_acquisition_of_data), string.Empty);
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    CloseDialog(null);
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("Edit", true); // 編集ボタン表示フラグ設定
                    data.Add("InverterModel", InverterModel);
                    ShowDialog("D0128", data);
                })
            });
            contextMenuStyle.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_help),
                Action = new Action(() => { ShowHelp(); })
            });
            this.ContextMenuStyle = contextMenuStyle;
        }

        /// <summary>
        /// 画面表示時の初期化
        /// </summary>
        public async void Loaded()
        {
            RedisplayOperationPanel();
            InverterInformation invInfo = InverterInformation.GetInstance();
            if (invInfo.GetInverterDbData().GetParameterParameterMap() == null)
            {
                // DBの作成完了を待つ
                LogUtil.d(logTag, "InitializeAsync() wait DB create Start");
                ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_acquisition_of_data), string.Empty);
                // Polls every 100 ms for at most 300 rounds, so the wait ends after roughly 30
                // seconds even if the map never appears; the loop runs on a worker task while the
                // progress dialog stays up.
                int delay = 100;
                int maxWait = 300;
                await Task.Run(async () =>
                {
                    for (int i = 0; i < maxWait; i++)
                    {
                        if (InverterInformation.GetInstance().GetInverterDbData().GetParameterParameterMap() != null)
                        {
                            break;
                        }
                        await Task.Delay(delay);
                    }
                });
                CloseDialog(null);
                LogUtil.d(logTag, "InitializeAsync() wait DB create End");
            }

            // Checked again because the poll can time out; with no map the screen shows an error
            // and returns to the app home instead of building empty pages.
            if (invInfo.GetInverterDbData().GetParameterParameterMap() == null)
            {
                await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_monitoring);
                GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.None);
                return;
            }

            CategoryParameterList = InverterInformation.GetInstance().GetInverterDbData().GetCategoryNameList().categoryList;
            InitializeParameterData(false);
            // The selector is filled with every category ID before the matching pages are added,
            // so each page has a template once it is selected.
            SwipPageSelector.Initialize(CategoryParameterList);
            foreach (var category in CategoryParameterList)
            {
                // Each page shares this view model's tap, long-tap and favorite commands, so row
                // events on any page are handled here.
                SwipItemSource.Add(new ParameterSettingPageViewModel()
                {
                    CategoryId = category.categoryId,
                    ItemTappedCommand = ItemTappedCommand,
                    ItemLongTappedCommand = ItemLongTappedCommand,
                    FavoriteClickCommand = FavoriteClickCommand,
                });
            }
            // Selecting page 0 triggers ChangeCategory for the first category, which builds its
            // rows and starts monitoring.
            SwipPosition = 0;
        }

        /// <summary>
        /// ページ遷移のパラメータを元に、表示を初期化
        /// </summary>
        /// <param name="response">ページ遷移のパラメータ</param>
        /// <returns></returns>
        public override async Task ActiveAsync(Object response)
        {
            // Any running inverter task is cancelled and awaited before monitoring is started
            // again below.
            InverterModel.TaskCancel();
            await InverterModel.WaitTaskCancel();

            mGroupPosition = -1;
            // Index of the expanded subcategory row in the page list, passed to
            // StartMonitoringParameterData; for rows [S1, S2] with S2 matching mSubCategoryId it
            // is 1, and it stays 0 when nothing matches.
            int suscriptNo = 0;
            ParameterSettingPageViewModel pageVm = GetPageViewModel();
            var selectDt = pageVm.ParameterDatas.FirstOrDefault((x) =>
            {
                return (x.DataType == ParameterMonitorData.MonitorDataType.SubCategory) && (x.ParameterNo == mSubCategoryId);
            });
            if (selectDt != null)
            {
                suscriptNo = pageVm.ParameterDatas.IndexOf(selectDt);
            }
            // 全モニタリングボタン押下時にお気に入りが差し戻されていた場合再設定を行う
            var paraNoList = DbPagerParameterSetting.GetFavoriteAll();
            // Each row's flag is set to whether its parameter number is in the stored favorite
            // list, so rows missing from the list are cleared as well as set.
            foreach (var paramData in pageVm.ParameterDatas)
            {
                paramData.IsFavorite = paraNoList.Contains(paramData.ParameterNo);
            }


            InitializeParameterData(false);
            StartMonitoringParameterData(SwipPosition, suscriptNo);
            RedisplayOperationPanel();
        }

        /// <summary>
        /// パラメータ監視データを更新する。
        /// </summary>
        protected override void UpdateMonitorData()
        {
            // isScroll is set only when a Monitoring placeholder is replaced, so the list scrolls
            // to the expanded subcategory on the first result after a change and not on every
            // refresh.
            var isScroll = false;
            ParameterSettingPageViewModel pageVm = GetPageViewModel();
            if (pageVm == null) { return; }
            var pos = SwipPosition;
            var paramList = GetParameterDataLists(pos);
            // If any received line's parameter number lacks the current subcategory prefix, the
            // result belongs to a previous subcategory and is dropped.
            if (paramList.Any<ParameterLineData>((x) =>
            {
                return !(x.GetParameterNo().StartsWith(mSubCategoryId));
            }))
            {
                // サブカテゴリーを切り替えた時の表示
                return;
            }

            var subCatExpand = pageVm.ParameterDatas.FirstOrDefault((x) =>
            {
                return x.ParameterNo == mSubCategoryId;
            });
            // Nothing is merged when no row carries the current subcategory key.
            if (subCatExpand == null)
            {
                return;
            }

            var monitoringMode = pageVm.ParameterDatas.FirstOrDefault((x) =>
            {
                return x.DataType == ParameterMonitorData.MonitorDataType.Monitoring;
            });
            if (monitoringMode != null)
            {
                // 監視モードを削除
                pageVm.ParameterDatas.Remove(monitoringMode);
                isScroll = true;
            }

            var emptyRow = pageVm.ParameterDatas.FirstOrDefault((x) =>
            {
                return x.DataType == ParameterMonitorData.MonitorDataType.Empty;
            });
            if (emptyRow != null)
            {
                // 空行を削除
                pageVm.ParameterDatas.Remove(emptyRow);
            }

            // The placeholder rows are gone by now, so index starts just below the subcategory row
            // and advances past each kept or inserted row; e.g. subcategory at 2 and two new
            // enabled lines insert at 3 and 4.
            int index = pageVm.ParameterDatas.IndexOf(subCatExpand) + 1;
            foreach (ParameterLineData lineData in paramList)
            {
                // 元々の一覧にあるか
                var paramData = pageVm.ParameterDatas.FirstOrDefault((x) =>
                {
                    return x.ParameterNo == lineData.GetParameterNo();
                });

                // Enabled lines are inserted or refreshed, disabled lines have their existing row
                // removed, and a disabled line with no row is ignored.
                if (lineData.IsEnabled() && paramData == null) //有効状態であり、元の一覧にない
                {
                    var param = this.CreateParameterRowData(lineData);
                    pageVm.ParameterDatas.Insert(index, param);
                    index++;
                }
                else if (lineData.IsEnabled() && paramData != null)
                {
                    //項目名が空、初期値の場合は更新する
                    if (string.IsNullOrEmpty(paramData.ParameterTitle) || paramData.ParameterTitle != lineData.GetParameterName())
                    {
                        paramData.ParameterTitle = lineData.GetParameterName();
                    }

                    // The value text is refreshed on every update, even when unchanged, and its
                    // colour is then set from the line data.
                    paramData.ParameterValue = ConvertParameterDisplayValue(lineData);

                    this.UpdateParameterTextColor(lineData, paramData);

                    index++;
                }
                else if (lineData.IsEnabled() == false && paramData != null)
                {
                    pageVm.ParameterDatas.Remove(paramData);
                }
            }
            
            // When no parameter rows remain, an Empty row is placed where the next row would go,
            // below the subcategory.
            if (!pageVm.ParameterDatas.Any((x) => x.DataType == ParameterMonitorData.MonitorDataType.MonitorData))
            {
                pageVm.ParameterDatas.Insert(index, CreateEmptyRowData());
            }
            
            if (isScroll)
            {
                pageVm.ScrollToExpandSubCategory();
            }
        }

        /// <summary>
        /// 監視対象データを製作する。
        /// </summary>
        protected override void ExecuteEmptyMonitorData()
        {
            // Handles a monitoring result with no data: either rebuilds the subcategory list with
            // an Empty row under the expanded key, or swaps the Monitoring placeholder for an
            // Empty row at the same index.
            ParameterSettingPageViewModel vm = GetPageViewModel();
            if (vm == null) { return; }

            var monitorMode = vm.ParameterDatas.FirstOrDefault((x) =>
            {
                return x.DataType == ParameterMonitorData.MonitorDataType.Monitoring;
            });
            if (monitorMode == null)
            {
                // 監視モード以外のデータがある場合
                ClearParameterDatas(vm.ParameterDatas);

                // Keys are filtered by the category ID prefix and sorted, giving the same
                // subcategory order as ChangeSubCategory.
                foreach (var subParam in SubParameterMap.Where(x => x.Key.StartsWith(vm.CategoryId)).OrderBy(x => x.Key))
                {
                    var paramData = new ParameterMonitorData()
                    {
                        DataType = ParameterMonitorData.MonitorDataType.SubCategory,
                        ParameterNo = subParam.Key,
                        ParameterTitle = string.Format(subParam.Key + " : " + subParam.Value),
                        IsExpand = false,
                    };
                    vm.ParameterDatas.Add(paramData);

                    if (subParam.Key == mSubCategoryId)
                    {
                        paramData.IsExpand = true;
                        vm.ParameterDatas.Add(CreateEmptyRowData());
                    }
                }
            }
            else
            {
                // The index is read before removal so the Empty row takes the placeholder's exact
                // position.
                var index = vm.ParameterDatas.IndexOf(monitorMode);
                vm.ParameterDatas.Remove(monitorMode);
                vm.ParameterDatas.Insert(index, CreateEmptyRowData());
            }
        }

        #region Destructors

        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <param name="disposing">Disposingフラグ</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CategorySelectCommand = null;
                SwipPageSelector = null;
                if (SwipItemSource != null)
                {
                    // Child page view models are disposed before the collection is cleared, and
                    // the run status is set to Stop before the base class releases its resources.
                    foreach (ParameterSettingPageViewModel vm in SwipItemSource)
                    {
                        vm.Dispose();
                    }
                    SwipItemSource.Clear();
                    SwipItemSource = null;
                }

                StatusMonitorRunStatus = InverterEnum.RunState.Stop;
            }

            base.Dispose(disposing);
        }

        #endregion
        #region Event hander

        /// <summary>
        /// リストのアイテムが押下された場合
        /// </summary>
        /// <param name="data">リストの押下アイテム</param>
        protected async override void TappedParameterListView(ParameterMonitorData data)
        {
            if (data != null)
            {
                if (data.DataType == ParameterMonitorData.MonitorDataType.SubCategory)
                {
                    ParameterSettingPageViewModel vm = GetPageViewModel();
                    if (vm != null)
                    {
                        // Before expanding a collapsed subcategory, any other expanded row is
                        // collapsed, so at most one subcategory is open at a time.
                        if (!data.IsExpand)
                        {
                            // 展開している場合は閉じる処理を行う
                            if (vm.ParameterDatas.Any((x) =>
                            {
                                return x.IsExpand;
                            }))
                            {
                                var expandItm = vm.ParameterDatas.First((x) => { return x.IsExpand; });
                                expandItm.IsExpand = false;
                            }
                        }

                        // Tapping the open subcategory collapses it and sets mSubCategoryId to
                        // empty; ChangeSubCategory then rebuilds without a Monitoring row and does
                        // not restart monitoring.
                        data.IsExpand = !data.IsExpand;
                        mSubCategoryId = data.IsExpand ? data.ParameterNo : string.Empty;
                        ChangeSubCategory(vm);
                        if (data.IsExpand)
                        {
                            vm.ScrollToExpandSubCategory();
                        }
                    }
                }
                else
                {
                    // Any other row type opens the parameter edit dialog for that row.
                    await ShowParameterDialogForParameterSettingAsync(data);
                }
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// 監視処理を再度開始する。
        /// </summary>
        protected override void RestartMonitor()
        {
            // Same as ActiveAsync without cancelling the inverter task: monitoring restarts from
            // the expanded subcategory's row index, or 0 if none.
            mGroupPosition = -1;
            int suscriptNo = 0;
            ParameterSettingPageViewModel pageVm = GetPageViewModel();
            var selectDt = pageVm.ParameterDatas.FirstOrDefault((x) => 
            {
                return (x.DataType == ParameterMonitorData.MonitorDataType.SubCategory) && (x.ParameterNo == mSubCategoryId); 
            });
            if (selectDt != null)
            {
                suscriptNo = pageVm.ParameterDatas.IndexOf(selectDt);
            }
            StartMonitoringParameterData(SwipPosition, suscriptNo);
        }

        /// <summary>
        /// パラメータをアンドゥする。
        /// </summary>
        private async Task UndoParameter()
        {
            // Does nothing when there is no saved undo data.
            if (UndoLineData != null)
            {
                int pdDialogType = UndoLineData.GetDialogType();
                int pdNumberDisplayFormat = UndoLineData.GetNumberDisplayFormat();

                ShowProgressDialogNoneCancel(ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_undo), string.Empty);
                // Writes the stored old value back to the inverter while a progress dialog is
                // shown.
                int response = await WriteParameter(UndoLineData.GetParameterNo(), UndoLineData.GetParameterOldValue());
                CloseDialog();

                switch (response)
                {
                    case Component.Memobus.Constants.Result.Success:
                        // On success the write is recorded in history, the undo data is discarded
                        // and menu item M0007 is disabled, so one change can be undone only once.
                        RegistWriteParamHistory(UndoLineData.GetParameterSrgKey(), UndoLineData.GetParameterValue().ToString(), UndoLineData.GetParameterOldValue().ToString(), pdDialogType,
                            UndoLineData.GetUnitId(), UndoLineData.GetDecimalPoint(), pdNumberDisplayFormat, UndoLineData.IsZeroPadding(), UndoLineData.GetNumberOfDigits());
                        UndoLineData = null;
                        // アンドゥメニュー操作不可
                        ContextMenuStyle.FirstOrDefault((x) =>
                        {
                            return x.Id == "M0007";
                        }).IsEnabledMenu = false;
                        break;
                    // A failure shows an error; any other result code is ignored and the undo data
                    // is kept.
                    case Component.Memobus.Constants.Result.Failure:
                        await ShowErrorDialogAsync(ResourceDefine.Strings.dialog_error_parameter_write_inverter);
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// カテゴリー一覧のダイアログを表示する
        /// </summary>
        private async void ShowCategoryListDialog()
        {
            if (mIsFilterKeyword)
            {
                return;
            }

            List<string> datas = new List<string>();
            foreach (var monitorData in CategoryParameterList)
            {
                // Each entry reads "categoryId : categoryName", the same text ChangeCategory
                // builds for the title.
                string categoryData = string.Format(monitorData.categoryId + " : " + monitorData.categoryName);
                datas.Add(categoryData);
            }

            var title = ResourceUtil.GetString(ResourceDefine.Strings.dialog_title_category_select);
            string canacel = ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel);
            var active = await ShowSelectActionSheetAsync(title, canacel, datas.ToArray());
            // Empty, cancel or unchanged selections are ignored.
            if (!String.IsNullOrWhiteSpace(active) && active != canacel && active != CategoryName)
            {
                // Only the first character of the chosen entry is taken as the category ID, so
                // this matches only categories whose ID is one character long.
                string categoryId = active.Substring(0, 1);
                DbPagerCategoryModel.Item item = CategoryParameterList.FirstOrDefault((x) => { return x.categoryId == categoryId; });
                if (item != null)
                {
                    // Setting the position switches the swipe page and, through the setter, loads
                    // that category.
                    SwipPosition = CategoryParameterList.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// カテゴリーを変更したときの処理
        /// </summary>
        /// <param name="vm">対象ViewModel</param>
        private void ChangeCategory(ParameterSettingPageViewModel vm)
        {
            // Only a page whose category is in CategoryParameterList changes CategoryId and the
            // title.
            var check = CategoryParameterList.FirstOrDefault((x) => { return x.categoryId == vm.CategoryId; });
            if (check != null)
            {
                CategoryId = check.categoryId;
                CategoryName = string.Format(check.categoryId + " : " + check.categoryName);
                // サブカテゴリーを初期化
                foreach (var monitorVM in SwipItemSource)
                {
                    // Rows of every page are cleared, so only the newly selected page holds rows.
                    ClearParameterDatas(monitorVM.ParameterDatas);
                }
                // サブカテゴリーIDの取得
                var subParam = SubParameterMap.OrderBy(x => x.Key).Where(x => x.Key.StartsWith(vm.CategoryId)).First();
                mSubCategoryId = subParam.Key;
                // サブカテゴリー変更処理
                ChangeSubCategory(vm);
            }
        }

        /// <summary>
        /// サブカテゴリー変更処理
        /// </summary>
        /// <param name="vm">対象ViewModel</param>
        private async void ChangeSubCategory(ParameterSettingPageViewModel vm)
        {
            // Runs as async void, so callers continue before monitoring starts; the rows are
            // rebuilt synchronously before the first await.
            ClearParameterDatas(vm.ParameterDatas);
            foreach (var subParam in SubParameterMap.Where(x => x.Key.StartsWith(vm.CategoryId)).OrderBy(x => x.Key))
            {
                var paramData = new ParameterMonitorData()
                {
                    DataType = ParameterMonitorData.MonitorDataType.SubCategory,
                    ParameterNo = subParam.Key,
                    ParameterTitle = string.Format(subParam.Key + " : " + subParam.Value),
                    IsExpand = false,
                    ItemTappedCommand = this.ItemTappedCommand,
                };
                vm.ParameterDatas.Add(paramData);

                // Only the current subcategory is expanded, with a Monitoring placeholder row
                // under it that UpdateMonitorData later replaces.
                if (subParam.Key == mSubCategoryId)
                {
                    paramData.IsExpand = true;
                    vm.ParameterDatas.Add(CreateMonitoringRowData());
                }
            }

            // group is the index of the expanded row, or 0 when mSubCategoryId matches no row.
            int group = 0;
            foreach(var dt in vm.ParameterDatas)
            {
                if (dt.ParameterNo == mSubCategoryId)
                {
                    group = vm.ParameterDatas.IndexOf(dt);
                    break;
                }
            }

            // The previous monitoring task is cancelled and awaited before a new one starts for
            // this subcategory.
            InverterModel.TaskCancel();
            await InverterModel.WaitTaskCancel();
            if (!vm.ParameterDatas.Any((x) =>
            {
                return x.DataType == ParameterMonitorData.MonitorDataType.SpaceRow;
            }))
            {
                // 末尾にスペースを設定
                double height = (this.PanelStyle as OperationPanelStyle).OperationPanelHeight;
                // Its height equals the operation panel height, and the Any check keeps it to one
                // space row.
                vm.ParameterDatas.Add(CreateSpaceRowData(height));
            }
            
            // With no expanded subcategory the list stays without monitoring.
            if (string.IsNullOrWhiteSpace(mSubCategoryId)){ return; }
            StartMonitoringParameterData(SwipPosition, group);
        }

        /// <summary>
        /// カテゴリーページを変更する。
        /// </summary>
        /// <param name="categoryId">カテゴリーID</param>
        protected override void ChangeCategoryPage(string categoryId)
        {
            // Looks the category up in CategoryMonitorList and uses its index there as the swipe
            // position, which loads that category through the setter.
            var check = CategoryMonitorList.FirstOrDefault((x) => { return x.categoryId == categoryId; });

            if (check != null)
            {
                SwipPosition = CategoryMonitorList.IndexOf(check);
            }
        }

        /// <summary>
        /// カテゴリーデータを取得する。
        /// </summary>
        /// <returns>取得したカテゴリー</returns>
        private ParameterSettingPageViewModel GetPageViewModel()
        {
            // Returns the page whose ID equals CategoryId as last set by ChangeCategory; null
            // after disposal or when no page matches.
            if (SwipItemSource == null) { return null; }

            return SwipItemSource.FirstOrDefault((x) =>
            {
                return x.CategoryId == CategoryId;
            });
        }

        #endregion
    }
}
