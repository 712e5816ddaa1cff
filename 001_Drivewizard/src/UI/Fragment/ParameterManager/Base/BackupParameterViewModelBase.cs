/*
 * Backs a screen that lists saved parameter backups. UpdateBuckupParameter turns
 * BackupParameterItem records into rows kept in OrgBackupParameterList, and SortBackupCategory
 * draws them into the bound BackupParameters collection, either flat or under collapsible header
 * rows grouped by device name or serial number. FilterBackupParameter narrows the full list by a
 * keyword and stores that keyword in NowFilterKeyword, so that ExpandBackupParameterList
 * re-inserts only matching rows when a header is reopened. The Execute methods run batch actions
 * on chosen rows: upload to the cloud after a product-registration check, local or cloud removal,
 * export of one backup as a zip for sharing, and download of cloud backups into the local
 * database. Each shows a progress dialog, stops at the first failing item and reports an
 * ExecuteBackupResult; the three cloud actions first call AutoLoginAsync.
 */
using static DriveWizard.Application.ApplicationEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using WebControlData = DriveWizard.Component.IO.WebControl.WebControlData;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Xml;
using DriveWizard.DependencyServices;
using DriveWizard.IO.WebControl;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Parameter;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.ParameterManager.Base
{
    /// <summary>
    /// Shared base for backup list fragments. Two lists are kept apart: OrgBackupParameterList is
    /// the unfiltered model, and BackupParameters is what the view shows, header rows included.
    /// Derived classes override the virtual hooks to change how rows are grouped, expanded and
    /// opened.
    /// </summary>
    public class BackupParameterViewModelBase : FragmentViewModelBase
    {
        /// <summary>
        /// Both lists are created here, before any update can run, because UpdateBuckupParameter
        /// and SortBackupCategory use them without a null check on the full list.
        /// </summary>
        public BackupParameterViewModelBase()
            : base()
        {
            this.OrgBackupParameterList = new List<BackupParameterData>();
            this.BackupParameters = new System.Collections.ObjectModel.ObservableCollection<BackupParameterData>();

            // A tap on a header row opens or closes its group. A tap on any other row goes to
            // ShowBackParameterDetail. If the argument is not an ItemTappedEventArgs, or its Item
            // is not a BackupParameterData, the tap is ignored.
            this.ItemTappedCommand = new DelegateCommand<object>(p => {
                Xamarin.Forms.ItemTappedEventArgs args = p as Xamarin.Forms.ItemTappedEventArgs;
                BackupParameterData param = args?.Item as BackupParameterData;
                if (param != null)
                {
                    if (param.DataType == BackupParameterData.RowDataType.HeaderRow)
                    {
                        this.ExpandBackupParameterList(param);
                    }
                    else
                    {
                        this.ShowBackParameterDetail(param);
                    }
                }
            });
        }


        // 現在選択されているグルーピングタイプを維持する
        protected GroupingType NowGroupingType;
        // 全バックアップファイル表現
        protected List<BackupParameterData> OrgBackupParameterList;

        /// <summary>
        /// Holds the lowercased keyword from the last FilterBackupParameter call, or the blank
        /// keyword exactly as passed. ExpandBackupParameterList reads it so that reopened groups
        /// show only the rows that pass the current filter.
        /// </summary>
        private string NowFilterKeyword = string.Empty;

        /// <summary>
        /// Grouping modes that GetNextGroupingType cycles through. None is the default value, so a
        /// new instance starts with a flat list.
        /// </summary>
        protected enum GroupingType
        {
            None,
            DeviceName,
            SerialNo,
        }

        // 親画面から小周りしたい
        // 親画面へのバインドdata
        public string BackupCategoryName
        {
            get { return this.backupCategoryName; }
            set { this.SetProperty(ref this.backupCategoryName, value); }
        }
        private string backupCategoryName;

        // 親画面を更新させるためのdata
        public bool IsVisibleSortButton
        {
            get { return this.isVisibleSortButton; }
            set { this.SetProperty(ref this.isVisibleSortButton, value); }
        }
        private bool isVisibleSortButton;

        // 表示画面からバインドされたデータ
        // View リスト
        public System.Collections.ObjectModel.ObservableCollection<BackupParameterData> BackupParameters { get; set; }


        public DelegateCommand CategorySortCommand { get; set; }

        public DelegateCommand<object> ItemTappedCommand { get; set; }

        /// <summary>
        /// Rebuilds the full model from the given items and redraws the view with the current
        /// grouping. It does nothing once Disposing has set BackupParameters to null. A null
        /// backupList leaves an empty model, so the view is cleared.
        /// </summary>
        protected void UpdateBuckupParameter(IList<BackupParameterItem> backupList)
        {
            if (this.BackupParameters == null)
            {
                return;
            }
            // The old rows are dropped first, so each call replaces the model instead of adding to
            // it.
            this.OrgBackupParameterList.Clear();
            if (backupList != null)
            {
                foreach(BackupParameterItem item in backupList)
                {
                    BackupParameterData data = new BackupParameterData()
                        {
                            DataType = BackupParameterData.RowDataType.BackupRarameterRow, 
                            BackupNo = item.appbackup_id,
                            CloudBackupNo = item.cloudbackup_id,
                            DeviceName = item.product_name,
                            SerialNo = item.serial_no,
                            BackupComment = item.comment,
                            BackupDateTime = item.update_date,
                            BackupData = item.backupData,
                            DwezBackupdata = item.dwezBackupData,
                            BackupItemDtail = item,
                            IsChecked = false
                        };
                    this.OrgBackupParameterList.Add(data);
                }
            }
            // Redraws with the grouping already in use, so a data refresh does not reset the
            // user's grouping choice.
            this.SortBackupCategory(this.NowGroupingType, this.OrgBackupParameterList);
        }


        /// <summary>
        /// Cycles None → DeviceName → SerialNo → None. Any value outside these three restarts at
        /// None.
        /// </summary>
        protected GroupingType GetNextGroupingType()
        {
            GroupingType groupType = GroupingType.None;
            switch (this.NowGroupingType)
            {
                case GroupingType.None:
                    groupType = GroupingType.DeviceName;
                    break;
                case GroupingType.DeviceName:
                    groupType = GroupingType.SerialNo;
                    break;
                case GroupingType.SerialNo:
                    groupType = GroupingType.None;
                    break;
                default:
                    groupType = GroupingType.None;
                    break;
            }
            return groupType;
        }

        /// <summary>
        /// Clears the view and rebuilds it from backupList, then records groupType as the current
        /// grouping. For None (and any unknown value) the rows are added flat, in list order. For
        /// the grouped modes, each distinct key gets one header row, opened, followed by that
        /// group's rows ordered by BackupDateTime string, descending. Groups appear in the order
        /// their key first occurs. Example: A(X), B(Y), C(X) gives header X, then A and C newest
        /// first, then header Y, then B.
        /// </summary>
        protected virtual void SortBackupCategory(GroupingType groupType , IList<BackupParameterData> backupList)
        {
            this.BackupParameters.Clear();
            switch(groupType)
            {
                case GroupingType.None:
                default:
                    foreach (BackupParameterData data in backupList)
                    {
                        this.BackupParameters.Add(data);
                    }
                    // The current grouping is stored on every path, so later expand and collapse
                    // calls match what is on screen.
                    this.NowGroupingType = GroupingType.None;
                    break;
                case GroupingType.DeviceName:
                    // Rows with the same DeviceName string share one group; a null DeviceName also
                    // forms its own group.
                    var deviceList = from x in backupList
                              group x by x.DeviceName into g
                              select g;
                    foreach (var group in deviceList)
                    {
                        // Header rows are new objects that are never added to
                        // OrgBackupParameterList. IsExpand starts true because every row of the
                        // group is added right below the header.
                        this.BackupParameters.Add(new BackupParameterData() { DataType = BackupParameterData.RowDataType.HeaderRow, DeviceName = group.Key , IsExpand = true});
                        foreach (BackupParameterData data in group.OrderByDescending(x => x.BackupDateTime))
                        {
                            this.BackupParameters.Add(data);
                        }                        
                    }
                    this.NowGroupingType = GroupingType.DeviceName;
                    break;
                case GroupingType.SerialNo:
                    var serialList = from x in backupList
                              group x by x.SerialNo into g
                              select g;
                    foreach (var group in serialList)
                    {
                        // A serial-number header keeps the serial number in DeviceName.
                        // ExpandBackupParameterList depends on this: it compares member SerialNo
                        // against the header's DeviceName.
                        this.BackupParameters.Add(new BackupParameterData() { DataType = BackupParameterData.RowDataType.HeaderRow, DeviceName = group.Key, IsExpand = true });
                        foreach (BackupParameterData data in group.OrderByDescending(x => x.BackupDateTime))
                        {
                            this.BackupParameters.Add(data);
                        }
                    }
                    this.NowGroupingType = GroupingType.SerialNo;
                    break;
            }
        }

        /// <summary>
        /// Toggles the header's IsExpand first and then acts on the new state. Opening inserts the
        /// group's rows right under the header; closing removes them from the view. Group members
        /// come from OrgBackupParameterList, not the view, so rows hidden by a collapse can be
        /// found again. With grouping None, neither branch matches, so only the flag changes.
        /// </summary>
        protected virtual void ExpandBackupParameterList(BackupParameterData data)
        {
            // 一旦トグルする
            data.IsExpand = !data.IsExpand;

            // Headers start opened after SortBackupCategory, so the first tap on a header closes
            // it.
            if (data.IsExpand == true)
            {
                // フィルタロジックを生かすためにキーワードを抽出
                string keyword = this.NowFilterKeyword;
                // 追加データを抽出
                List<BackupParameterData> backupList = new List<BackupParameterData>();
                // Viewの挿入位置を抽出
                int insertIndex = this.BackupParameters.IndexOf(data) + 1;

                // デバイスグルーピングならデバイス情報で抽出
                if (this.NowGroupingType == GroupingType.DeviceName)
                {
                    // Device grouping: every model row whose DeviceName equals the header's key
                    // belongs to the group. The HeaderRow check keeps header objects out.
                    foreach (BackupParameterData target in OrgBackupParameterList.Where(x => x.DataType != BackupParameterData.RowDataType.HeaderRow && x.DeviceName == data.DeviceName))
                    {
                        backupList.Add(target);
                    }
                }
                else if (this.NowGroupingType == GroupingType.SerialNo)
                {
                    // Serial grouping: the header's key is read from its DeviceName field, where
                    // SortBackupCategory stored the serial number.
                    foreach (BackupParameterData target in OrgBackupParameterList.Where(x => x.DataType != BackupParameterData.RowDataType.HeaderRow && x.SerialNo == data.DeviceName))
                    {
                        backupList.Add(target);
                    }
                }

                // 該当データであったらViewに挿入
                foreach (BackupParameterData param in backupList)
                {
                    // A blank keyword means no filter is active, so every group member is put
                    // back.
                    if (string.IsNullOrWhiteSpace(keyword) == false)
                    {
                        // 現在表示対象のキーワードで判定しアイテムをフィルタリングする
                        string key = param.ToString();
                        // Matching follows FilterBackupParameter: the stored keyword is already
                        // lowercased and is compared against the lowercased date, device name and
                        // comment. Example: keyword "pump" keeps a row whose device is "PUMP-01".
                        string date = param.BackupDateTime.ToLower();
                        string device = param.DeviceName.ToLower();
                        string comment = param.BackupComment.ToLower();

                        // どれにも該当しないものは対象外とする
                        if (date.Contains(keyword) == false &&
                            device.Contains(keyword) == false &&
                            comment.Contains(keyword) == false)
                        {
                            // A row that matches none of the three fields stays hidden, just as it
                            // was after the filter was applied.
                            continue;
                        }
                    }

                    // Viewに表示
                    this.BackupParameters.Insert(insertIndex, param);
                    // The index moves past each inserted row, so rows appear under the header in
                    // the order they have in OrgBackupParameterList instead of in reverse.
                    insertIndex++;
                }
            }
            else
            {
                // Closing removes every model row of the group, including rows the filter never
                // showed. ObservableCollection.Remove returns false for an item it does not hold,
                // so those calls have no effect.
                if (NowGroupingType == GroupingType.DeviceName)
                {
                    foreach (BackupParameterData target in OrgBackupParameterList.Where(x => x.DataType != BackupParameterData.RowDataType.HeaderRow && x.DeviceName == data.DeviceName))
                    {
                        this.BackupParameters.Remove(target);
                    }
                }
                else if(this.NowGroupingType == GroupingType.SerialNo)
                {
                    foreach (BackupParameterData target in OrgBackupParameterList.Where(x => x.DataType != BackupParameterData.RowDataType.HeaderRow && x.SerialNo == data.DeviceName))
                    {
                        this.BackupParameters.Remove(target);
                    }
                }
            }
        }

        /// <summary>
        /// Called for taps on non-header rows. The base implementation does nothing; derived
        /// screens override it to open the row.
        /// </summary>
        protected virtual void ShowBackParameterDetail(BackupParameterData data)
        {
            
        }

        // バックアップファイルフィルタリング
        protected IList<BackupParameterData> FilterBackupParameter(string keyword, GroupingType groupingType)
        {
            // Builds a new list instead of changing OrgBackupParameterList, so the full model
            // stays available for later filters and expansions.
            List<BackupParameterData> backupList = new List<BackupParameterData>();

            // A blank keyword (null, empty or whitespace) selects every row and is stored as
            // passed, which turns the filter off for later expansions.
            if (string.IsNullOrWhiteSpace(keyword) == false)
            {
                // 現在表示対象のキーワードで判定しアイテムをフィルタリングする
                string key = keyword.ToLower();
                // The keyword is stored lowercased so that ExpandBackupParameterList can compare
                // it directly with lowercased fields.
                this.NowFilterKeyword = key;
                foreach(BackupParameterData data in OrgBackupParameterList)
                {
                    string all = data.ToString();
                    string date = data.BackupDateTime.ToLower();
                    string device = data.DeviceName.ToLower();
                    string comment = data.BackupComment.ToLower();
                    // A row is kept if the keyword appears in its date, device name or comment,
                    // ignoring case; SerialNo is not searched.
                    if (date.Contains(key) ||
                        device.Contains(key) ||
                        comment.Contains(key) )
                    {
                        backupList.Add(data);
                    }
                }
            }
            else
            {
                this.NowFilterKeyword = keyword;
                foreach (BackupParameterData data in OrgBackupParameterList)
                {
                    backupList.Add(data);
                }
            }

            // The view is redrawn from the filtered rows with the requested grouping, so headers
            // appear only for groups that still have matches.
            this.SortBackupCategory(groupingType, backupList);

            // The returned list holds only data rows and no header rows, in OrgBackupParameterList
            // order.
            return backupList;
        }



        /// <summary>
        /// Uploads in two passes. First, each row's serial number is checked with GetProductInfo;
        /// any error, or a product with no current_firmver, ends the call before anything is
        /// uploaded. Second, each row's parameters are read from the local database and sent with
        /// RegistBackup, stopping at the first failure. Declining login returns Cancel. An empty
        /// list leaves isSuccess false, skips the second pass and returns Failed.
        /// </summary>
        protected async System.Threading.Tasks.Task<ExecuteBackupResult> ExecuteBackupUploadAsync(List<BackupParameterData> backupParameterList)
        {
            // 自動ログイン機構を呼び出す。
            if ((await this.AutoLoginAsync()) == false)
            {
                // ログイン処理は何もしていないのでキャンセル扱い 
                return ExecuteBackupResult.Cancel;
            }

            // The progress dialog cannot be cancelled, so the whole first pass runs unless a check
            // fails.
            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_title_qr_troubleshoot), ResourceUtil.GetString(Strings.dialog_progress_download_message));

            bool isSuccess = false;
            string errorCode = string.Empty;
            // One WebControlInterface instance serves both passes.
            WebControlInterface web = new WebControlInterface();


            // isSuccess is reset for each item, so after this loop it is true only if the last
            // check succeeded; any failure has already returned.
            foreach (BackupParameterData item in backupParameterList)
            {
                isSuccess = false;
                ProductInfoResult result = await web.GetProductInfo(item.SerialNo);
                // The result code comes back as a string and is read with int.Parse, then mapped
                // to a message key used by the error dialog below.
                int code = int.Parse(result.result);
                switch (code)
                {
                    case (int)WebControlInterface.YamUploadResult.Sucsess:
                        isSuccess = true;
                        break;
                    case (int)WebControlInterface.YamUploadResult.TimeOutError:
                    case (int)WebControlInterface.YamUploadResult.AccessError:
                        errorCode = Strings.dialog_error_timeout;
                        break;
                    case (int)WebControlInterface.YamUploadResult.ServerError:
                        errorCode = Strings.dialog_error_cloud_access_violation_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.RequestError:
                        errorCode = Strings.dialog_error_cloud_request_error_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.SossverError:
                        errorCode = Strings.dialog_error_cloud_server_error_message;
                        break;
                    // SystemError leaves errorCode empty, so the call ends without an error
                    // dialog.
                    case (int)WebControlInterface.YamUploadResult.SystemError:
                        // エラーコードなし扱い
                        break;
                    // Any code not listed here gets a generic troubleshooting failure message.
                    default:
                        errorCode = Strings.dialog_error_qr_troubleshoot_failed;
                        break;
                }

                // 製品情報取得に失敗したら終わり
                if (isSuccess == false)
                {
                    // エラーはここで
                    this.CloseDialog();
                    // The error dialog is shown only when a message key was set; the result is
                    // FailedShownMessage either way.
                    if (string.IsNullOrWhiteSpace(errorCode) == false)
                    {
                        await this.ShowErrorDialogAsync(errorCode);
                    }

                    // ここで終了
                    return ExecuteBackupResult.FailedShownMessage;
                }

                // 製品登録していないなら製品登録するか聞く
                if (string.IsNullOrWhiteSpace(result.product_info.current_firmver) == true)
                {
                    this.CloseDialog();
                    // An unregistered product stops the upload. If the user confirms, registration
                    // is started without being awaited, and Cancel is returned whatever the
                    // choice.
                    if ((await this.ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.dialog_confirm)
                                                          , ResourceUtil.GetString(Strings.dialog_confirm_registration_product)
                                                          , ResourceUtil.GetString(Strings.dialog_button_ok)
                                                          , ResourceUtil.GetString(Strings.dialog_button_cancel))) == true)
                    {
                        // TransRegistProductInfo runs on its own after this point; the upload does
                        // not wait for it.
                        TransRegistProductInfo(item.SerialNo);
                    }

                    // 判定後にここでおわり
                    return ExecuteBackupResult.Cancel;
                }
            }

            // アップロードのために一旦閉じて再宣言する
            this.CloseDialog();

            // 製品情報取得に失敗したら終わり
            if (isSuccess == true)
            {
                // The first pass closed its dialog just above; a new one is opened with the upload
                // title for the second pass.
                this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_upload), string.Empty);

                // isSuccess is reset for each item, so a break leaves it false and the method
                // returns Failed.
                foreach (BackupParameterData item in backupParameterList)
                {
                    isSuccess = false;

                    // データベースからバックアップデータを引っ張る
                    DbBackupParameterInfoModel upLoadData = DbBackupParameterInfo.GetBackupUpLoadData(item.BackupItemDtail.appbackup_id);
                    // The list stays empty when the database has no record for the backup id.
                    List<WebControlData.BackupDetailData> backupParamList = new List<WebControlData.BackupDetailData>();

                    // パラメータ引っ張ってくる
                    if (upLoadData != null)
                    {
                        // Each stored parameter becomes an upload entry. Its register address is
                        // derived from the parameter number by MemobusUtils, and kind is the
                        // numeric parameterType written as text.
                        foreach (DbBackupParameterInfoModel.Item dbParam in upLoadData.backupParameterList)
                        {
                            WebControlData.BackupDetailData addParam = new WebControlData.BackupDetailData()
                            {
                                param_no = dbParam.parameterNo,
                                param_name = dbParam.parameterName,
                                value = dbParam.parameterValue.Trim(),    // 保存する時点で10進数変換しているので生を使う
                                address = MemobusUtils.ConvertParamNo2NewRegisterNo(dbParam.parameterNo).ToString(),
                                unit = dbParam.unitsName,
                                select_setting = dbParam.selectSetting,
                                kind = dbParam.parameterType.ToString()
                            };
                            backupParamList.Add(addParam);
                        }
                    }

                    // The row's own BackupParameterItem is changed: it gets the current language
                    // setting before the upload.
                    BackupParameterItem itemData = item.BackupItemDtail;
                    itemData.language = LocaleUtil.GetLanguageSetting();

                    // Sends the item's metadata, the converted parameter list and the raw backup
                    // data from the same database record.
                    var uploadResult = await web.RegistBackup(itemData.language, itemData.appbackup_id, itemData.update_date, itemData.product_identify, itemData.product_type
                            , itemData.product_name, itemData.product_nickname, itemData.serial_no, itemData.software_version, itemData.capacity, itemData.control_mode, itemData.initialize_mode
                            , itemData.comment, backupParamList, upLoadData.backUpData);


                    // This switch has no default, so an unlisted code leaves isSuccess false with
                    // no message. The first pass never sets errorCode when it succeeds, so no
                    // error dialog is shown in that case.
                    int code = int.Parse(uploadResult.result);
                    switch (code)
                    {
                        case (int)WebControlInterface.YamUploadResult.Sucsess:
                            isSuccess = true;
                            break;
                        case (int)WebControlInterface.YamUploadResult.TimeOutError:
                        case (int)WebControlInterface.YamUploadResult.AccessError:
                            errorCode = Strings.dialog_error_timeout;
                            break;
                        case (int)WebControlInterface.YamUploadResult.ServerError:
                            errorCode = Strings.dialog_error_cloud_access_violation_message;
                            break;
                        case (int)WebControlInterface.YamUploadResult.RequestError:
                            errorCode = Strings.dialog_error_cloud_request_error_message;
                            break;
                        case (int)WebControlInterface.YamUploadResult.SossverError:
                            errorCode = Strings.dialog_error_cloud_server_error_message;
                            break;
                    }

                    // アップロード処理に失敗
                    if (isSuccess == false)
                    {
                        // エラーはここで
                        this.CloseDialog();
                        // A failed item shows its error and stops the loop; items uploaded earlier
                        // stay on the server.
                        if (string.IsNullOrWhiteSpace(errorCode) == false)
                        {
                            await this.ShowErrorDialogAsync(errorCode);
                        }
                        // Leaving the loop with isSuccess false makes the method return Failed.
                        break;
                    }
                }
            }

            // Closes the upload dialog on success. On the failure path it was already closed
            // before the error dialog.
            this.CloseDialog();

            // Success is true only if every item in both passes succeeded; only then is the
            // upload-complete message shown.
            ExecuteBackupResult ret = isSuccess ? ExecuteBackupResult.Success : ExecuteBackupResult.Failed;

            if (ret == ExecuteBackupResult.Success)
            {
                // アップロードしましたアラートを表示する
                await this.ShowInformationDialogAsync(Strings.dialog_infomation_upload);
            }

            return ret;
        }

        /// <summary>
        /// Deletes the chosen backups from the local database one by one, synchronously, along with
        /// their attached files and view rows. It stops at the first deletion that fails; items
        /// deleted before it stay deleted and out of the view. An empty list returns Failed because
        /// isSuccess never becomes true.
        /// </summary>
        protected ExecuteBackupResult ExecuteLocalBackupRemoveAsync(List<BackupParameterData> backupParameterList)
        {
            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.option_menu_remove_backup), string.Empty);

            bool isSuccess = false;
            foreach (BackupParameterData item in backupParameterList)
            {
                // 削除対象バックアップ情報の情報を取得
                DbBackupParameterInfoModel upLoadData = DbBackupParameterInfo.GetBackupUpLoadData(item.BackupItemDtail.appbackup_id);

                // The record was read just above, before this delete, so its attachedDocuments
                // value can still be used for the file cleanup below.
                isSuccess = DbBackupParameterInfo.DeleteBackupParameterInfo(item.BackupItemDtail.appbackup_id);

                // 添付資料削除
                if (isSuccess == false)
                {
                    break;
                }

                // Only records with a non-blank attachedDocuments value start the file cleanup.
                if (string.IsNullOrWhiteSpace(upLoadData.attachedDocuments) == false)
                {
                    // 資料が添付されていたら削除試行
                    string dirPath = DependencyService.Get<IFileControl>().GetAppFileDirPath(); // 添付ファイル配置ディレクトリ
                    string attachedDir = FileControlUtil.GetAttachedDirName(); // 添付ファイル格納ディレクトリ
                    string backupAttachDirPath = Path.Combine(dirPath, attachedDir);
                    // 添付ファイルリスト取得
                    char[] separator = { ':' };
                    // Entries are separated by ':'. For each one, the part after its last '/' is
                    // taken as the file name inside the app's attached folder. Example:
                    // "docs/a.pdf:img/b.png" removes a.pdf and b.png.
                    string[] docuList = upLoadData.attachedDocuments.Split(separator);

                    // 1つでもあったら削除し試行
                    if (docuList != null && docuList.Length != 0)
                    {
                        // The same separator array is used again, now with '/' to split each entry
                        // into path parts.
                        separator[0] = '/';
                        foreach (string url in docuList)
                        {
                            string[] urlParts = url.Split(separator);
                            // An entry with no '/' is used whole as the file name.
                            string fileName = urlParts[urlParts.Length - 1];
                            FileControlUtil.DeleteAttachedDocument(backupAttachDirPath, fileName);
                        }
                    }
                }

                // The row leaves the view only after its database record was deleted; the model
                // list is not changed here.
                this.BackupParameters.Remove(item);
            }

            this.CloseDialog();

            // isSuccess reflects the last item processed: true only if no delete failed.
            if (isSuccess == false)
            {
                return ExecuteBackupResult.Failed;
            }
            return ExecuteBackupResult.Success;
        }

        /// <summary>
        /// Deletes cloud backups by cloudbackup_id, removing each row from the view as soon as its
        /// delete succeeds. A failed login returns Failed, not Cancel. The first failing item shows
        /// its error, if it has one, and stops the loop; earlier deletions remain. An empty list
        /// returns FailedRemove.
        /// </summary>
        protected async System.Threading.Tasks.Task<ExecuteBackupResult> ExecuteCloudBackupRemoveAsync(List<BackupParameterData> backupParameterList)
        {
            // 自動ログイン機構を呼び出す。
            if ((await this.AutoLoginAsync()) == false)
            {
                // ログイン判定に失敗しているので、ここで落とす
                return ExecuteBackupResult.Failed;
            }

            // The progress dialog cannot be cancelled, so the loop runs until it finishes or hits
            // an error.
            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.option_menu_remove_backup), string.Empty);

            bool isSuccess = false;
            string errorCode = string.Empty;
            WebControlInterface web = new WebControlInterface();

            foreach (BackupParameterData item in backupParameterList)
            {
                isSuccess = false;
                // The result code comes back as a string and is read with int.Parse before it is
                // mapped.
                var result = await web.DeleteBackup(item.BackupItemDtail.cloudbackup_id);
                int code = int.Parse(result.result);
                switch (code)
                {
                    case (int)WebControlInterface.YamUploadResult.Sucsess:
                        isSuccess = true;
                        // The row is removed here, right after a successful delete, so a later
                        // failure still leaves the view matching the server.
                        this.BackupParameters.Remove(item);
                        break;
                    case (int)WebControlInterface.YamUploadResult.ServerError:
                        errorCode = Strings.dialog_error_cloud_access_violation_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.RequestError:
                        errorCode = Strings.dialog_error_cloud_request_error_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.SossverError:
                        errorCode = Strings.dialog_error_cloud_server_error_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.TimeOutError:
                    case (int)WebControlInterface.YamUploadResult.AccessError:
                        errorCode = Strings.dialog_error_timeout;
                        break;
                    // Unlisted codes clear errorCode, so the failure path closes the dialog
                    // without showing an error.
                    default:
                        errorCode = string.Empty;
                        break;
                }

                if (isSuccess == false)
                {
                    // エラーはここで
                    this.CloseDialog();
                    if (string.IsNullOrWhiteSpace(errorCode) == false)
                    {
                        await this.ShowErrorDialogAsync(errorCode);
                    }
                    break;
                }
            }

            this.CloseDialog();

            // A single failed item makes the whole call return FailedRemove.
            return isSuccess ? ExecuteBackupResult.Success : ExecuteBackupResult.FailedRemove;
        }



        // バックアップファイルエクスポート
        protected async System.Threading.Tasks.Task<ExecuteBackupResult> ExecuteBackupExportAsync(BackupParameterData backupParameter)
        {
            string prgMsg = ResourceUtil.GetString(Strings.dialog_message_exporting_file);
            string filePath = string.Empty;

            string dialogTitle = string.Empty;
            bool isExport = true;
            // The dialog callback receives a bool. A false value marks the export as cancelled,
            // but it is only read after the zip has been built.
            this.ShowProgressDialog(prgMsg, dialogTitle, (object res) =>
            {
                if (res != null)
                {
                    bool result = (bool)res;
                    if (result == false)
                    {
                        isExport = false;
                    }
                }
            });


            // The file work runs on a background task. The send folder is cleared, the backup's
            // parameter and monitor lists are loaded from the database, XML is written,
            // attachments are copied, and everything is zipped. Any failed step returns
            // FailedShownMessage. filePath is captured so the share step below can use the zip
            // path.
            ExecuteBackupResult ret = await System.Threading.Tasks.Task.Run(() => {

                // 現状文書削除しておく
                FileControlUtil.DeleteSendBackupDir();

                BackupParameterItem sendParam = backupParameter.BackupItemDtail;
                // 通信パラメータ、モニタパラメータ情報をデータベースから取得する
                DbBackupParameterInfoModel backupModel = DbBackupParameterInfo.GetBackupParameterInfo(backupParameter.BackupItemDtail.appbackup_id, false);
                // The database is read twice for the same backup id: false gives the parameter
                // list and true gives the monitor list. Both are stored on the shared
                // BackupItemDtail before the XML is built.
                sendParam.backupParameterList = backupModel.backupParameterList;
                backupModel = DbBackupParameterInfo.GetBackupParameterInfo(sendParam.appbackup_id, true);
                sendParam.backupMonitorList = backupModel.backupParameterList;

                // Xml 生成
                string backupXmlDirPath = XmlCreator.CreateBackupXml(backupParameter);
                // A blank path from XmlCreator means the XML could not be written.
                if (string.IsNullOrWhiteSpace(backupXmlDirPath))
                {
                    return ExecuteBackupResult.FailedShownMessage;
                }

                // 添付ファイルコピー
                string dirPath = DependencyService.Get<IFileControl>().GetAppFileDirPath(); // 添付ファイル配置ディレクトリ
                if (sendParam.attached_documents != null && sendParam.attached_documents.Length != 0)
                {
                    foreach (string docName in sendParam.attached_documents)
                    {
                        string fromFilePath = Path.Combine(dirPath, docName);
                        string fileName = Path.GetFileName(fromFilePath);
                        // Attachments are copied into an "attached" folder next to the location
                        // returned by CreateBackupXml, so the zip step can include them.
                        string toDirPath = Path.Combine(Path.GetDirectoryName(backupXmlDirPath), "attached");

                        // A blank return from Copy means that file failed; the whole export stops
                        // on it.
                        string copyPath = FileControlUtil.Copy(fromFilePath, toDirPath, fileName);
                        if (string.IsNullOrWhiteSpace(copyPath))
                        {
                            // 添付ファイルのコピーに失敗したら、ここで終わる
                            return ExecuteBackupResult.FailedShownMessage;
                        }
                    }
                }

                // xml と添付ファイルをまとめて zip 化する
                filePath = FileControlUtil.ZipBackup();
                // A blank zip path means zipping failed.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return ExecuteBackupResult.FailedShownMessage;
                }

                // The cancel flag set from the dialog is read only here, after all file work is
                // done, so cancelling cannot stop the work partway.
                if (isExport == false)
                {
                    return ExecuteBackupResult.Cancel;
                }

                return ExecuteBackupResult.Success;
            });
            
            // プログレスダイアログは確実に閉じる ( 協調アプリケーション選択ダイアログが残っている場合がある )
            this.CloseDialog();

            // Failures show a toast. Cancel shows nothing.
            if (ret == ExecuteBackupResult.FailedShownMessage)
            {
                ToastUtil.ShowToast(Strings.toast_error_exporting_file);
            }
            else if (ret == ExecuteBackupResult.Success)
            {
                // 共通アプリを起動して共有プロバイダ一覧を表示する
                bool isSend = AppCollaborationUtil.SendFile(filePath);
                // 起動失敗
                if (isSend == false)
                {
                    // If no app can receive the zip, a toast is shown, but the method still
                    // returns Success because the zip was created.
                    ToastUtil.ShowToast(Strings.toast_error_collabo_app_not_find);
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies each chosen cloud backup into the local database. For each item, the cloud detail
        /// is fetched, a database model is built from the row's metadata plus the fetched values,
        /// and it is inserted. A fetch error shows a dialog and returns FailedShownMessage. A
        /// failed insert stops the loop and returns Failed; backups inserted earlier stay.
        /// Declining login returns Cancel, and an empty list returns Failed.
        /// </summary>
        protected async System.Threading.Tasks.Task<ExecuteBackupResult> ExecuteBackupDownload(List<BackupParameterData> backupParameterList)
        {
            // 自動ログイン機構を呼び出す。
            if ((await this.AutoLoginAsync()) == false)
            {
                // ログイン処理をキャンセルしているので、ここで落とす
                return ExecuteBackupResult.Cancel;
            }

            this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_download_message), string.Empty);

            bool isSuccess = false;
            string errorCode = string.Empty;
            WebControlInterface web = new WebControlInterface();

            foreach (BackupParameterData checkItem in backupParameterList)
            {
                isSuccess = false;
                // The detail request sends both the cloud id and the local id of the backup.
                BackupDetailResult result = await web.GetBackupDetail(checkItem.BackupItemDtail.cloudbackup_id, checkItem.BackupItemDtail.appbackup_id);
                int code = int.Parse(result.result);
                switch (code)
                {
                    case (int)WebControlInterface.YamUploadResult.Sucsess:
                        isSuccess = true;
                        break;
                    case (int)WebControlInterface.YamUploadResult.Datanotexist:
                        errorCode = Strings.dialog_error_data;
                        break;
                    case (int)WebControlInterface.YamUploadResult.ServerError:
                        errorCode = Strings.dialog_error_cloud_access_violation_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.SossverError:
                        errorCode = Strings.dialog_error_cloud_server_error_message;
                        break;
                    case (int)WebControlInterface.YamUploadResult.TimeOutError:
                    case (int)WebControlInterface.YamUploadResult.AccessError:
                        errorCode = Strings.dialog_error_timeout;
                        break;
                    // Every failure path sets a message key, so the error dialog below always has
                    // text.
                    default:
                        errorCode = Strings.dialog_error_data;
                        break;
                }

                if (isSuccess == false)
                {
                    // エラーはここで
                    this.CloseDialog();
                    // The progress dialog is closed before the error dialog so the two do not
                    // overlap.
                    await this.ShowErrorDialogAsync(errorCode);
                    // ここで終了
                    return ExecuteBackupResult.FailedShownMessage;
                }
                
                // 個別バックアップ処理
                BackupParameterItem backupItem = checkItem.BackupItemDtail;
                // The local record copies the row's metadata; the raw backup data comes from the
                // cloud response.
                DbBackupParameterInfoModel backupData = new DbBackupParameterInfoModel();
                backupData.backUpData = result.backup_param;
                backupData.inverterId = backupItem.product_identify;
                backupData.backupTime = backupItem.update_date;
                backupData.backUpKey = backupItem.appbackup_id;
                backupData.cloudBackupKey = backupItem.cloudbackup_id;
                backupData.modelNo = backupItem.product_name;
                backupData.serialNo = backupItem.serial_no;
                backupData.softVersion = backupItem.software_version;
                backupData.productFormat = backupItem.product_type;
                backupData.selectInverterUnit = backupItem.capacity;
                backupData.inverterName = backupItem.product_nickname;
                backupData.selectControlMode = backupItem.control_mode;
                backupData.selectInitializeMode = backupItem.initialize_mode;
                backupData.userComment = backupItem.comment;
                // Downloaded backups are stored with no attached documents.
                backupData.attachedDocuments = "";              // ※現状 普通 にクラウドは添付できない

                // やはり防御的にコピー詰め替え
                List<DbBackupParameterInfoModel.Item> paramList = new List<DbBackupParameterInfoModel.Item>();
                // Each cloud parameter is copied into a new database item instead of reusing the
                // response objects.
                foreach (BackupDetailResult.DetailInfo param in result.parameter_info)
                {
                    DbBackupParameterInfoModel.Item newItem = new DbBackupParameterInfoModel.Item();
                    newItem.parameterNo = param.param_no;
                    newItem.parameterName = param.param_name;
                    newItem.unitsName = param.unit;
                    newItem.parameterValue = param.value;
                    newItem.selectSetting = param.select_setting;
                    // T vs U だけとれば良い
                    if (param.param_no.ToLower().StartsWith("u"))
                    {
                        // A parameter number starting with "u" or "U" gets type 0; all others get
                        // type 1. Example: "U1-01" → 0, "b1-01" → 1.
                        newItem.parameterType = 0;
                    }
                    else
                    {
                        // The display value is computed after the type is set, from this item and
                        // the inverter id.
                        newItem.parameterType = 1;
                    }
                    // 表示用値を登録する
                    newItem.parameterDisplayValue = MemobusUtils.ConvertDisplayValueByCloudAttribute(newItem, backupData.inverterId);

                    paramList.Add(newItem);
                }
                // The converted list replaces the model's parameter list before the insert.
                backupData.backupParameterList = paramList;

                // 登録を試行
                isSuccess = DbBackupParameterInfo.InsertBackupParameterInfo(backupData);
                // isSuccess now reflects the insert, so a break here makes the method return
                // Failed.
                if (isSuccess == false)
                {
                    break;
                }
            }

            this.CloseDialog();

            // Success requires every fetch and every insert to succeed.
            return isSuccess ? ExecuteBackupResult.Success : ExecuteBackupResult.Failed; ;
        }


        protected virtual async void ImportBackup()
        {
            await this.ShowErrorDialogAsync("インポート", "工事中", "OK");
        }

        /// <summary>
        /// Shows a progress dialog while the inverter disconnects, then returns to the app home
        /// screen. The using block disposes the InverterModel after the navigation call.
        /// </summary>
        protected async void ExecuteHomeBack()
        {
            using (InverterModel model = new InverterModel())
            {
                this.ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_inverter_disconnect), string.Empty);
                // Disconnecting is awaited before the dialog closes and before navigation.
                await model.DisconnectInverterAsync(false);
                this.CloseDialog();
                GoBackAppHome(GoBackAppHomeResponse.None);
            }
        }

        /// <summary>
        /// Clears and then nulls both lists and both commands. After this, UpdateBuckupParameter
        /// does nothing because BackupParameters is null.
        /// </summary>
        protected override void Disposing()
        {
            this.OrgBackupParameterList?.Clear();
            this.OrgBackupParameterList = null;
            this.BackupParameters?.Clear();
            this.BackupParameters = null;
            this.CategorySortCommand = null;
            this.ItemTappedCommand = null;
        }

        /// <summary>
        /// Runs AutoLoginAsync with a callback that builds the product registration URL from the
        /// serial number, the language setting and the stored ticket, then moves to screen "G0601"
        /// with that URL. It is async void, so callers such as ExecuteBackupUploadAsync do not wait
        /// for it.
        /// </summary>
        private async void TransRegistProductInfo(string serialNo)
        {

            await this.AutoLoginAsync(() =>
            {
                string ticket = DependencyService.Get<IPreference>().GetTicket();
                string language = LocaleUtil.GetLanguageSetting();
                // The host format string takes serial number, language and ticket as arguments 0,
                // 1 and 2.
                string urlString = string.Format(WebControlDefine.IxbezaCloudProductRegistrationUrlHost, serialNo, language, ticket);
                // The next screen receives the access kind and the URL in the parameter dictionary
                // under the keys "Kind" and "Url".
                this.GoNext("G0601", new Dictionary<string, object>
                    {
                        {"Kind", WebAccessKind.ProductRegist},
                        {"Url", urlString }
                    });
            });
        }
    }
}
