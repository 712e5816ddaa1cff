/*
 * Lists the user's cloud backups and lets them be sorted by category, filtered, downloaded,
 * removed or opened in detail. The list is fetched from the server through ParameterModel when the
 * view loads and each time it becomes active again. Filter mode is held in mIsFilter and
 * mFilterBackupParameterList. Opening the search bar copies the full list into the filter list and
 * sets the flag, a "BackupFilter" notification replaces its contents with the matches, and
 * "HeaderClose" clears both. Sort, download and remove act on the filtered list while the flag is
 * set, and otherwise on OrgBackupParameterList. Tapping a backup fetches its parameters from the
 * server, splits them into monitor and normal lists, and navigates to the detail screen.
 */
namespace DriveWizard.UI.Fragment.ParameterManager
{
    using DriveWizard.Application;
    using static DriveWizard.Application.ApplicationEnum;
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Component.Database;
    using DriveWizard.Component.IO.WebControl.Rest.ResultData;
    using DriveWizard.IO.WebControl;
    using DriveWizard.Model.Parameter;
    using DriveWizard.UI.Fragment.Header;
    using DriveWizard.UI.Fragment.ParameterManager.Base;
    using DriveWizard.UI.FlickMenu;
    using DriveWizard.UI.Control;
    using DriveWizard.Utils;
    using global::Ixbeza.Xamarin.Framework.Base;
    using Prism.Commands;
    using DriveWizard.Component.Memobus.Utils;

    public class CloudBackupParameterViewModel : BackupParameterViewModelBase
    {
        #region Private fields.

        /// <summary>
        /// True from opening the filter bar until a "HeaderClose" notification, and selects which
        /// list the commands use.
        /// </summary>
        private bool mIsFilter;
        /// <summary>
        /// Created once in the constructor and then only cleared and refilled in place, never
        /// replaced.
        /// </summary>
        private System.Collections.Generic.List<BackupParameterData> mFilterBackupParameterList;
        #endregion

        #region Constructor.

        public CloudBackupParameterViewModel()
        {
            this.mFilterBackupParameterList = new System.Collections.Generic.List<BackupParameterData>();

            this.BackupCategoryName = ResourceUtil.GetString(Strings.left_draw_item_cloud);

            this.CategorySortCommand = new DelegateCommand(() =>
                {
                    // Advances to the next grouping type, then sorts whichever list is currently
                    // in view.
                    GroupingType nextType = this.GetNextGroupingType();

                    var backupList = this.mIsFilter ? mFilterBackupParameterList : this.OrgBackupParameterList;
                    SortBackupCategory(nextType, backupList);
                });

            this.IsVisibleSortButton = true;

            // The navigation icon opens the flick menu, Function1 opens the context menu and
            // Function2 opens the filter bar.
            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => this.OpenFlickMenu(),
                Title = string.Format($"{ResourceUtil.GetString(Strings.action_bar_title_parameter_manager)}\n{ResourceUtil.GetString(Strings.title_backup_manager)}"),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => ShowContextMenu(),
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => this.ShowBackupFilterBar(),
                IsBackKeyForAndroid = false
            };

            this.FlickMenuStyle = new ParameterManagerMenuStyle
            {
                HomeBackAction = () => ExecuteHomeBack()
            };

            this.ContextMenuStyle = new ContextMenuStyle
            {
                new ContextMenuItem { Id="M0031", Text=ResourceUtil.GetString(Strings.option_menu_download), Action = () => DownloadToLocal() },
                new ContextMenuItem { Id="M0032", Text=ResourceUtil.GetString(Strings.option_menu_remove_backup), Action = () => RemoveBackup() },
                new ContextMenuItem { Id="M0004", Text=ResourceUtil.GetString(Strings.option_menu_help), Action = () => ShowHelp() },
            };
        }

        #endregion

        /// <summary>
        /// Does nothing: the list is loaded in Loaded and Active instead.
        /// </summary>
        public override void Initialize(System.Collections.Generic.Dictionary<string, object> param)
        {
        }

        public void Loaded()
        {
            RefreshBackupParameterList();
        }

        /// <summary>
        /// Restores the title and sort button, which filtering changes, before fetching the list
        /// again.
        /// </summary>
        public override void Active(object responce)
        {
            this.BackupCategoryName = ResourceUtil.GetString(Strings.left_draw_item_cloud);
            this.IsVisibleSortButton = true;

            RefreshBackupParameterList();
        }

        /// <summary>
        /// Reacts to the filter bar: "BackupFilter" carries the search text, and "HeaderClose" ends
        /// filtering.
        /// </summary>
        public override void ReceiveNotify(string notifyType, object message)
        {
            // フィルタ
            if (notifyType == "BackupFilter" && message != null)
            {
                // Matches are taken under the current grouping and stored so sort, download and
                // remove work on them. Sorting is hidden while filtered results are shown.
                var filterList = FilterBackupParameter(message.ToString(), this.NowGroupingType);

                this.mFilterBackupParameterList.Clear();
                this.mFilterBackupParameterList.AddRange(filterList);

                this.BackupCategoryName = ResourceUtil.GetString(Strings.category_title_filtering);
                this.IsVisibleSortButton = false;
            }
            else if (notifyType == "HeaderClose")
            {
                this.mIsFilter = false;
                this.mFilterBackupParameterList.Clear();
                // Filtering runs again with empty text after the filter state is cleared, and its
                // return value is not used here.
                FilterBackupParameter(string.Empty, this.NowGroupingType);
                this.BackupCategoryName = ResourceUtil.GetString(Strings.left_draw_item_cloud);
                this.IsVisibleSortButton = true;
            }
        }

        protected override async void ShowBackParameterDetail(BackupParameterData data)
        {
            // The detail request runs only inside the AutoLoginAsync callback.
            await AutoLoginAsync(async () =>
                {
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));

                    var backupParameterItem = data.BackupItemDtail;
                    var webAccess = new WebControlInterface();
                    BackupDetailResult backupDetailResult = await webAccess.GetBackupDetail(backupParameterItem.cloudbackup_id, backupParameterItem.appbackup_id);

                    // The server's result string is parsed as an integer before it is matched
                    // against CloudServerResult.
                    switch (int.Parse(backupDetailResult.result))
                    {
                        case (int)CloudServerResult.Success:
                            // パラメータ
                            var normalParamItems = new System.Collections.Generic.List<DbBackupParameterInfoModel.Item>();
                            // モニタパラメータ
                            var monitorParamItems = new System.Collections.Generic.List<DbBackupParameterInfoModel.Item>();

                            foreach (var info in backupDetailResult.parameter_info)
                            {
                                var item = new DbBackupParameterInfoModel.Item();
                                // The lower-cased number is used only for the prefix test. For
                                // example, "U1-01" becomes "u1-01" and goes to the monitor list,
                                // while "A1-02" goes to the normal list.
                                string pno_low = info.param_no.ToLower();
                                item.parameterNo = info.param_no;
                                item.parameterName = info.param_name;
                                item.unitsName = info.unit;
                                item.parameterValue = info.value;
                                item.selectSetting = info.select_setting;
                                // The display value is derived from the item together with the
                                // backup's product_identify.
                                item.parameterDisplayValue = MemobusUtils.ConvertDisplayValueByCloudAttribute(item, backupParameterItem.product_identify);
                                if (pno_low.StartsWith("u"))
                                {
                                    monitorParamItems.Add(item);
                                }
                                else
                                {
                                    normalParamItems.Add(item);
                                }
                            }

                            CloseDialog();
                            // The lists are attached to the tapped backup's detail item, so the
                            // next screen receives them inside "BackupParameterData".
                            data.BackupItemDtail.backupMonitorList = monitorParamItems;
                            data.BackupItemDtail.backupParameterList = normalParamItems;

                            var param = new System.Collections.Generic.Dictionary<string, object>
                                {
                                    { "BackupParameterData", data }
                                };

                            GoNext("G540102", param);
                            break;

                        case (int)CloudServerResult.Success_NoData:
                            CloseDialog();
                            await ShowErrorDialogAsync(Strings.dialog_error_data);
                            break;

                        case (int)CloudServerResult.Fail_AccessViolation:
                            CloseDialog();
                            await ShowErrorDialogAsync(Strings.dialog_error_cloud_access_violation_message);
                            break;

                        case (int)CloudServerResult.Fail_Server:
                            CloseDialog();
                            await ShowErrorDialogAsync(Strings.dialog_error_cloud_server_error_message);
                            break;

                        // Any other code, including Fail_Request and the timeout codes, shows the
                        // generic data error.
                        default:
                            CloseDialog();
                            await ShowErrorDialogAsync(Strings.dialog_error_data);
                            break;
                    }
                });
        }
        #region Private methods.

        /// <summary>
        /// Clears the displayed collection before fetching, so old entries never stay visible while
        /// the request runs.
        /// </summary>
        private async void RefreshBackupParameterList()
        {
            this.BackupParameters.Clear();
            ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));

            using(ParameterModel model = new ParameterModel())
            {
                BackupListRersult listResult =await model.GetCloudBackupParameter();
                
                bool isError = false;
                string errorMsg = string.Empty;
                // isError becomes true only in the two success cases. The dialog below therefore
                // appears only for a failure code with a message, and a code with no case leaves
                // errorMsg empty and shows nothing.
                switch (int.Parse(listResult.result))
                {
                    case (int)CloudServerResult.Success:
                        UpdateBuckupParameter(listResult.list_info);
                        isError = true;
                        break;

                    case (int)CloudServerResult.Success_NoData:
                        // Success_NoData passes null rather than an empty list.
                        UpdateBuckupParameter(null);
                        isError = true;
                        break;

                    case (int)CloudServerResult.Fail_AccessViolation:
                        errorMsg = Strings.dialog_error_cloud_access_violation_message;
                        break;

                    case (int)CloudServerResult.Fail_Request:
                        errorMsg = Strings.dialog_error_cloud_request_error_message;
                        break;

                    case (int)CloudServerResult.Fail_Server:
                        errorMsg = Strings.dialog_error_cloud_server_error_message;
                        break;

                    case (int)CloudServerResult.Fail_Version:
                    case (int)CloudServerResult.Fail_Timeover:
                        errorMsg = Strings.dialog_error_timeout;
                        break;
                }
                CloseDialog();

                if( !isError && !string.IsNullOrWhiteSpace(errorMsg))
                {
                    await ShowErrorDialogAsync(errorMsg);
                }
            }
        }

        /// <summary>
        /// Seeds the filter list with every backup, so sort, download or remove used before any
        /// text is entered still cover the full list.
        /// </summary>
        private void ShowBackupFilterBar()
        {
            ChangeBackupFilterBar();
            this.mFilterBackupParameterList.Clear();
            this.mFilterBackupParameterList.AddRange(this.OrgBackupParameterList);
            this.mIsFilter = true;
        }

        /// <summary>
        /// Passes the list currently in view and this fragment's id to "G5102". RemoveBackup passes
        /// the same data, and the two differ only in MenuId.
        /// </summary>
        private void DownloadToLocal()
        {
            var param = new System.Collections.Generic.Dictionary<string, object>
                {
                    {"FragmentId", FragmentId},
                    {"MenuId","M0031"},
                    {"BackupParameter",this.mIsFilter ? this.mFilterBackupParameterList : this.OrgBackupParameterList},
                };

            GoNext("G5102", param);
        }

        private void RemoveBackup()
        {
            System.Collections.Generic.Dictionary<string, object> param = new System.Collections.Generic.Dictionary<string, object>
                {
                    {"FragmentId", FragmentId},
                    {"MenuId","M0032"},
                    {"BackupParameter",this.mIsFilter ? this.mFilterBackupParameterList : this.OrgBackupParameterList},
                };

            GoNext("G5102", param);
        }

        #endregion
    }
}
