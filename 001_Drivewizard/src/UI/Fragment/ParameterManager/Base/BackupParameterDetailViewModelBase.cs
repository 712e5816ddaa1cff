/*
 * Drives a detail screen for one stored parameter backup. Initialize reads the backup record from
 * the navigation parameters and turns it into display strings, sorted parameter and monitor rows,
 * and up to three attachment slots. SwipPosition is the index of the current slot, and it decides
 * the indicator icons, the prev and next buttons, and whether the operation button attaches or
 * deletes. Adding a document from the camera, storage or photos, or deleting one, edits the slot
 * at SwipPosition and then rewrites the saved path list in the database. The in-memory backup
 * record takes that list only when the write succeeds.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;


namespace DriveWizard.UI.Fragment.ParameterManager.Base
{
    /// <summary>
    /// View model for one backup's detail page. Its display fields are filled by Initialize, and
    /// the attachment slots are kept in step with the database as documents are added or removed.
    /// </summary>
    public class BackupParameterDetailViewModelBase : BackupParameterViewModelBase
    {
        #region property


        /// <summary>
        /// Each Title/value pair works the same way: the Title holds a localized label set in the
        /// constructor, and the value is set in Initialize. These are plain auto-properties that
        /// raise no change notification, so a later assignment would not reach a view that is
        /// already bound.
        /// </summary>
        public string CreateDateTimeTitle { get; set; }

        public string CreateDateTime { get; set; }

        public string ProductSeriesTitle { get; set; }

        public string ProductSeries { get; set; }

        public string ProductModelTitle { get; set; }

        public string ProductModel { get; set; }

        public string ProductNameTitle { get; set; }

        public string ProductName { get; set; }

        public string SerialNoTitle { get; set; }

        public string SerialNo { get; set; }

        public string SoftwareVersionTitle { get; set; }

        public string SoftwareVersion { get; set; }

        public string ControlModeTitle { get; set; }

        public string ControlMode { get; set; }

        public string DwezTitle { get; set; }

        public string Dwez { get; set; }

        public string BackupCommentTitle { get; set; }

        private string backupComment;
        /// <summary>
        /// Unlike the fields above, this value notifies through SetProperty, so a comment changed
        /// after binding still reaches the view.
        /// </summary>
        public string BackupComment
        {
            get { return backupComment; }
            set { SetProperty(ref backupComment, value); }
        }

        public string AttachedDocumentTitle { get; set; }

        private bool isVisibleAttachedDocument;
        public bool IsVisibleAttachedDocument
        {
            get { return isVisibleAttachedDocument; }
            set { SetProperty(ref isVisibleAttachedDocument, value); }
        }

        private double attachedDocumentAreaHeight;
        /// <summary>
        /// Switches between the two heights fixed in the constructor: 120 when the only slot is the
        /// empty placeholder, and 250 otherwise.
        /// </summary>
        public double AttachedDocumentAreaHeight
        {
            get { return attachedDocumentAreaHeight; }
            set { SetProperty(ref attachedDocumentAreaHeight, value); }
        }

        /// <summary>
        /// Attachment slots, never more than mAttachedFileNum of them. When fewer than three
        /// documents exist, the last slot is an empty AttachedDocumentData placeholder that the
        /// operation button fills.
        /// </summary>
        public ObservableCollection<AttachedDocumentData> AttachedDocuments { get; set; }

        public AttachedDocumentPageSelector AttachedDocumentPageSelector { get; set; }

        private int swipPosition;
        /// <summary>
        /// Index into AttachedDocuments. UpdateAttachedDocument, DeleteAttachedDocument and the
        /// attach/delete choice all act on the slot at this position.
        /// </summary>
        public int SwipPosition
        {
            get
            {
                return swipPosition;
            }
            set
            {
                // Out-of-range values are dropped silently. The prev command at index 0 (which
                // asks for -1) and the next command on the last slot therefore do nothing, and no
                // value is accepted while the slot list is empty.
                if ((AttachedDocuments != null) && AttachedDocuments.Any() && (0 <= value) && (value < AttachedDocuments.Count))
                {
                    SetProperty(ref swipPosition, value);
                    // Called on every accepted set, even when the value did not change, so the
                    // indicators always match the position.
                    RefreshIndicator(value);
                }
            }
        }

        private string attachedDocumentOperationIcon;
        /// <summary>
        /// Holds an image name: the attach icon while the current slot has no SavePath, and the
        /// delete icon once it has one (set in RefreshIndicator).
        /// </summary>
        public string AttachedDocumentOperationIcon
        {
            get { return attachedDocumentOperationIcon; }
            set { SetProperty(ref attachedDocumentOperationIcon, value); }
        }


        private bool isVisiblePrevButton;
        public bool IsVisiblePrevButton
        {
            get { return isVisiblePrevButton; }
            set { SetProperty(ref isVisiblePrevButton, value); }
        }

        private bool isVisibleNextButton;
        public bool IsVisibleNextButton
        {
            get { return isVisibleNextButton; }
            set { SetProperty(ref isVisibleNextButton, value); }
        }

        private string indicator1Icon;
        /// <summary>
        /// Indicator icons switch between the on and off images, one per slot. Indicators 2 and 3
        /// are hidden when those slots do not exist.
        /// </summary>
        public string Indicator1Icon
        {
            get { return indicator1Icon; }
            set { SetProperty(ref indicator1Icon, value); }
        }


        private string indicator2Icon;
        public string Indicator2Icon
        {
            get { return indicator2Icon; }
            set { SetProperty(ref indicator2Icon, value); }
        }

        private string indicator3Icon;
        public string Indicator3Icon
        {
            get { return indicator3Icon; }
            set { SetProperty(ref indicator3Icon, value); }
        }

        private bool isVisibleIndicator2;
        public bool IsVisibleIndicator2
        {
            get { return isVisibleIndicator2; }
            set { SetProperty(ref isVisibleIndicator2, value); }
        }

        private bool isVisibleIndicator3;
        public bool IsVisibleIndicator3
        {
            get { return isVisibleIndicator3; }
            set { SetProperty(ref isVisibleIndicator3, value); }
        }

        public string TabName1 { get; set; }

        public string TabName2 { get; set; }

        private bool isSelectedTab1;
        /// <summary>
        /// Tab selection flags. RefreshBackupParameterList sets them as a pair, so exactly one is
        /// true after a valid tab switch.
        /// </summary>
        public bool IsSelectedTab1
        {
            get { return isSelectedTab1; }
            set { SetProperty(ref isSelectedTab1, value); }
        }

        private bool isSelectedTab2;
        public bool IsSelectedTab2
        {
            get { return isSelectedTab2; }
            set { SetProperty(ref isSelectedTab2, value); }
        }

        /// <summary>
        /// The rows currently shown. They are refilled from either mBackupParameterList or
        /// mBackupMonitorList on each tab switch.
        /// </summary>
        public ObservableCollection<BackupParameterDetailLineData> BackupParameterDetails { get; set; }

        public DelegateCommand BackupCommentEditCommad { get; set; }

        public DelegateCommand AttachedDocumentOperationComamnd { get; set; }

        public DelegateCommand PrevButtonCommand { get; set; }

        public DelegateCommand NextButtonCommand { get; set; }

        #endregion


        #region private readonly

        /// <summary>
        /// Largest number of attachment slots, including the placeholder.
        /// </summary>
        private readonly int mAttachedFileNum;
        /// <summary>
        /// Size limit in bytes for a camera photo.
        /// </summary>
        private readonly long mAttachedFileSizeMax;

        private readonly double mAttachedDocumentHeight;
        private readonly double mNoneAttachedDocumentHeight;

        #endregion


        #region private property

        private string mAppFilePath;

        /// <summary>
        /// Parameter rows sorted by ParameterNo, kept so that tab switches can refill
        /// BackupParameterDetails without rebuilding the rows.
        /// </summary>
        private List<BackupParameterDetailLineData> mBackupParameterList;

        /// <summary>
        /// Monitor rows sorted by ParameterNo. When the backup holds none, this list holds one
        /// message row instead.
        /// </summary>
        private List<BackupParameterDetailLineData> mBackupMonitorList;

        #endregion


        #region protected property

        /// <summary>
        /// The backup record passed in through Initialize. Its attached_documents array is
        /// overwritten after each successful database update of the attachment paths.
        /// </summary>
        protected BackupParameterData BackupParameterData;

        #endregion



        #region constructor/deStructor

        public BackupParameterDetailViewModelBase()
        {
            mAttachedFileNum = 3;
            // 3 * 1024 * 1024 = 3,145,728 bytes. ExecuteCamera divides it by 1024 * 1024 again so
            // that the error message shows 3.
            mAttachedFileSizeMax = 3 * 1024 * 1024;

            mAttachedDocumentHeight = 250;
            mNoneAttachedDocumentHeight = 120;

            // Root directory that stored relative attachment paths are joined to, for display,
            // preview, external viewing and deletion.
            mAppFilePath = DependencyService.Get<IFileControl>().GetAppFileDirPath();

            CreateDateTimeTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_date);
            ProductSeriesTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_model_no);
            ProductModelTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_product_format);
            ProductNameTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_inverter_name);
            SerialNoTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_sirial_no);
            SoftwareVersionTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_soft_version);
            ControlModeTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_select_control_mode);
            DwezTitle = ResourceUtil.GetString(Strings.bakuup_detail_label_ezparam);
            BackupCommentTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_user_comment);
            AttachedDocumentTitle = ResourceUtil.GetString(Strings.parameter_detail_backup_attached_document);

            TabName1 = ResourceUtil.GetString(Strings.parameter_detail_backup_parameter);
            TabName2 = ResourceUtil.GetString(Strings.parameter_detail_backup_monitor_parameter);

            // The collections are created here, so they are not null before Initialize runs; they
            // stay non-null until Disposing clears and releases them.
            AttachedDocuments = new ObservableCollection<AttachedDocumentData>();
            BackupParameterDetails = new ObservableCollection<BackupParameterDetailLineData>();
            AttachedDocumentPageSelector = new AttachedDocumentPageSelector();
            AttachedDocumentPageSelector.Template = new DataTemplate(typeof(AttachedDocumentPage));

            BackupCommentEditCommad = new DelegateCommand(() => { ShowNoteDialog(); });
            AttachedDocumentOperationComamnd = new DelegateCommand(() => { AttachedDocumentOperationAction(); });
            // Prev and next just step SwipPosition by one. The setter's range check stops them at
            // either end.
            PrevButtonCommand = new DelegateCommand(() => { SwipPosition--; });
            NextButtonCommand = new DelegateCommand(() => { SwipPosition++; });

            // Action bar with a back button and a two-line title (manager name over the detail
            // subtitle); its overflow button opens the context menu.
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                NavigationAction = () => { GoBack(null); },
                Title = string.Format(ResourceUtil.GetString(Strings.action_bar_title_parameter_manager) + "\n" + ResourceUtil.GetString(Strings.sub_title_backup_parameter_detail)),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
            };

        }

        #endregion


        #region public method

        /// <summary>
        /// Fills every display field from the "BackupParameterData" entry in param. It then builds
        /// the attachment slots with a trailing placeholder, sorts both row lists, selects the
        /// first slot and shows the parameter tab.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            // A missing key, or a value of another type, leaves BackupParameterData null.
            BackupParameterData = (param != null && param.ContainsKey("BackupParameterData")) ? param["BackupParameterData"] as BackupParameterData : null;

            var mngData = ConvertBackupParameterDetailData(BackupParameterData);
            if (mngData != null)
            {
                CreateDateTime = mngData.BackupDateTime;
                ProductSeries = mngData.ProductSeries;
                ProductModel = mngData.ProductModel;
                ProductName = mngData.ProductName;
                SerialNo = mngData.SerialNo;
                SoftwareVersion = mngData.SoftwareVersion;
                ControlMode = mngData.ControlMode;
                Dwez = mngData.IsDwezBackup ? ResourceUtil.GetString(Strings.bakuup_detail_exist_ezparam) : ResourceUtil.GetString(Strings.bakuup_detail_not_exist_ezparam);
                BackupComment = mngData.BackupComment;

                // Cleared first so that running Initialize again does not add the same slots
                // twice.
                AttachedDocuments.Clear();
                foreach (var x in mngData.AttachedDocumentList)
                {
                    // Each stored document gets this view model's tap handlers: a tap previews
                    // bitmaps, and a long tap opens the file in another app.
                    x.TappedAction = (res) => TappedAttachedDocument(res);
                    x.LongTappedAction = (res) => LongTappedAttachedDocument(res);
                    AttachedDocuments.Add(x);
                }
                // Adds the placeholder slot. For example, 0 stored documents give 1 empty slot, 2
                // give 3 slots with the last one empty, and 3 give 3 full slots with no
                // placeholder.
                if (mngData.AttachedDocumentList.Count < mAttachedFileNum)
                {
                    AttachedDocuments.Add(new AttachedDocumentData());
                }
                // Sets the visibility first; RefreshIndicator below recomputes it from the slot
                // count and position.
                IsVisibleIndicator2 = 1 < AttachedDocuments.Count;
                IsVisibleIndicator3 = 2 < AttachedDocuments.Count;

                mBackupParameterList = new List<BackupParameterDetailLineData>();
                mBackupParameterList.AddRange(mngData.BackupParameterList.OrderBy(x => x.ParameterNo));

                mBackupMonitorList = new List<BackupParameterDetailLineData>();
                mBackupMonitorList.AddRange(mngData.MonitorParameterList.OrderBy(x => x.ParameterNo));
                // With no monitor rows, one message row is added so the second tab does not show
                // an empty list.
                if (!mBackupMonitorList.Any())
                {
                    mBackupMonitorList.Add(new BackupParameterDetailLineData(ResourceUtil.GetString(Strings.parameter_detail_backup_no_monitor_parameter_message)));
                }

                // Selects the first slot. The explicit RefreshIndicator call also sets the
                // operation icon for slot 0.
                SwipPosition = 0;
                RefreshIndicator(SwipPosition);

                // The parameter tab (index 0) is shown first.
                RefreshBackupParameterList(0);
            }

            // Collapses the area only in the no-documents case. For example, [placeholder] gives
            // 120, while [doc] or [doc, placeholder] give 250.
            AttachedDocumentAreaHeight = ((AttachedDocuments.Count == 1) && AttachedDocuments.Any((AttachedDocumentData x) => x.IsEmpty)) ? mNoneAttachedDocumentHeight : mAttachedDocumentHeight;
        }


        /// <summary>
        /// Empties and releases the row lists, the slot and row collections, and the commands, then
        /// hands off to the base class.
        /// </summary>
        protected override void Disposing()
        {
            if (mBackupParameterList != null)
            {
                mBackupParameterList.Clear();
                mBackupParameterList = null;
            }

            if (mBackupMonitorList != null)
            {
                mBackupMonitorList.Clear();
                mBackupMonitorList = null;
            }

            if (AttachedDocuments != null)
            {
                AttachedDocuments.Clear();
                AttachedDocuments = null;
            }

            if (BackupParameterDetails != null)
            {
                BackupParameterDetails.Clear();
                BackupParameterDetails = null;
            }

            BackupCommentEditCommad = null;
            AttachedDocumentOperationComamnd = null;
            PrevButtonCommand = null;
            NextButtonCommand = null;

            base.Disposing();
        }


        /// <summary>
        /// Copies the raw backup record into a flat BackupParameterDetailData: header strings, an
        /// attachment list and two row lists. The rows keep their stored order; sorting happens in
        /// Initialize.
        /// </summary>
        private BackupParameterDetailData ConvertBackupParameterDetailData(BackupParameterData mngData)
        {
            var backupItem = mngData.BackupItemDtail;

            // The EZ-parameter label depends only on whether dwezBackupData holds any
            // non-whitespace text.
            var isDwezBackup = true;
            if (String.IsNullOrWhiteSpace(mngData.BackupItemDtail.dwezBackupData))
            {
                isDwezBackup = false;
            }

            var detail = new BackupParameterDetailData()
            {
                BackupDateTime = mngData.BackupDateTime,
                ProductSeries = mngData.DeviceName,
                ProductModel = backupItem.product_type,
                ProductName = backupItem.product_nickname,
                SerialNo = mngData.SerialNo,
                SoftwareVersion = backupItem.software_version,
                ControlMode = backupItem.control_mode,
                BackupComment = mngData.BackupComment,
                IsDwezBackup = isDwezBackup
            };

            if (mngData.BackupItemDtail.attached_documents != null)
            {
                foreach (var attachedDocument in mngData.BackupItemDtail.attached_documents)
                {
                    // Bitmaps are shown from their absolute path under the app directory, and
                    // other file types get a generic icon. saveInfo keeps the stored relative
                    // path, which later database updates and deletion use, and fileName is that
                    // path's last segment.
                    var testPath = FileControlUtil.IsBitmap(attachedDocument) ? Path.Combine(mAppFilePath, attachedDocument) : "unknown_attached_document.png";
                    var saveInfo = attachedDocument;
                    var fileName = Path.GetFileName(attachedDocument);
                    detail.AttachedDocumentList.Add(new AttachedDocumentData(testPath, saveInfo, fileName));
                }
            }

            foreach (var param in backupItem.backupParameterList)
            {
                var no = param.parameterNo;
                var name = param.parameterName;
                var displayVal = param.parameterDisplayValue;
                detail.BackupParameterList.Add(new BackupParameterDetailLineData(no, name, displayVal));
            }

            foreach (var param in backupItem.backupMonitorList)
            {
                var no = param.parameterNo;
                var name = param.parameterName;
                var displayVal = param.parameterDisplayValue;
                detail.MonitorParameterList.Add(new BackupParameterDetailLineData(no, name, displayVal));
            }

            return detail;
        }


        /// <summary>
        /// Opens dialog D0124 preloaded with the current comment. A non-null result is handed to
        /// UpdateBackupCommentAsync.
        /// </summary>
        public void ShowNoteDialog()
        {
            var param = new Dictionary<string, object>()
            {
                { "Comment", BackupComment }
            };

            ShowDialog("D0124", param, async (res) =>
            {
                // A null result means nothing is saved and BackupComment stays as it is.
                if (res != null)
                {
                    var result = res?.ToString();
                    await UpdateBackupCommentAsync(result);
                }
            });
        }

        /// <summary>
        /// Virtual hook that receives the edited comment text from ShowNoteDialog. This base
        /// version does no work.
        /// </summary>
        protected virtual Task UpdateBackupCommentAsync(string backupComment)
        {
            return null;
        }

        /// <summary>
        /// Shows one of the two row lists: tabIndex 0 shows the sorted parameters, and 1 shows the
        /// monitor rows.
        /// </summary>
        public void RefreshBackupParameterList(int tabIndex)
        {
            // Cleared before the branch, so any tabIndex other than 0 or 1 leaves the list empty
            // and the tab flags unchanged.
            BackupParameterDetails.Clear();

            if (tabIndex == 0)
            {
                IsSelectedTab1 = true;
                IsSelectedTab2 = false;
                foreach (var data in mBackupParameterList)
                {
                    BackupParameterDetails.Add(data);
                }
            }
            else if (tabIndex == 1)
            {
                IsSelectedTab1 = false;
                IsSelectedTab2 = true;
                foreach (var data in mBackupMonitorList)
                {
                    BackupParameterDetails.Add(data);
                }
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// A tap on a slot. An empty path means the placeholder, so nothing happens. A bitmap opens
        /// preview dialog D0141 with its absolute path, and other file types are ignored on tap.
        /// </summary>
        private void TappedAttachedDocument(string path)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return;
            }

            if (FileControlUtil.IsBitmap(path))
            {
                var param = new Dictionary<string, object>()
                {
                    { "ImagePath", Path.Combine(mAppFilePath, path) }
                };

                ShowDialog("D0141", param, null);
            }
        }

        /// <summary>
        /// A long tap hands the absolute path to an external viewer. A toast is shown when ViewFile
        /// reports that no app could open it.
        /// </summary>
        private void LongTappedAttachedDocument(string path)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return;
            }

            var result = AppCollaborationUtil.ViewFile(Path.Combine(mAppFilePath, path));
            if (!result)
            {
                ToastUtil.ShowToast(Strings.toast_error_collabo_app_not_find);
            }
        }

        /// <summary>
        /// Runs the operation button for the slot at SwipPosition. An empty slot offers a source to
        /// attach from, and a filled slot asks before deleting its document.
        /// </summary>
        private async void AttachedDocumentOperationAction()
        {
            if (AttachedDocuments[SwipPosition].IsEmpty)
            {
                var title = ResourceUtil.GetString(Strings.dialog_title_select);
                var cancelIcon = ResourceUtil.GetString(Strings.dialog_button_cancel);

                var items = new string[] { ResourceUtil.GetString(Strings.dialog_item_camera), ResourceUtil.GetString(Strings.dialog_item_storage) };
                // The photo-library choice is offered only on iOS.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    items = new string[] { ResourceUtil.GetString(Strings.dialog_item_camera), ResourceUtil.GetString(Strings.dialog_item_storage), ResourceUtil.GetString(Strings.dialog_item_photos) };
                }

                // The returned label is compared with each localized item. Cancel, or anything
                // that matches none of them, does nothing.
                var select = await ShowSelectActionSheetAsync(title, cancelIcon, items);
                if (select == ResourceUtil.GetString(Strings.dialog_item_camera))
                {
                    ExecuteCamera();
                }
                else if (select == ResourceUtil.GetString(Strings.dialog_item_storage))
                {
                    ExecuteStorage();
                }
                else if (select == ResourceUtil.GetString(Strings.dialog_item_photos))
                {
                    ExecutePhotos();
                }
            }
            else
            {
                var title = ResourceUtil.GetString(Strings.dialog_confirm);
                var text = ResourceUtil.GetString(Strings.dialog_confirm_delete_detail_backup_attached_document);
                var okIcon = ResourceUtil.GetString(Strings.dialog_button_ok);
                var cancelIcon = ResourceUtil.GetString(Strings.dialog_button_cancel);

                var res = await ShowConfirmDialogAsync(title, text, okIcon, cancelIcon);
                if (!res)
                {
                    return;
                }

                // When the file deletion fails, an error dialog is shown and the slots stay as
                // they were.
                var deleteResult = DeleteAttachedDocument();
                if (!deleteResult)
                {
                    await ShowErrorDialogAsync(Strings.dialog_error_delete);
                }
            }
        }


        /// <summary>
        /// Takes a photo once camera permission is Available. It stores the photo under the
        /// attached directory with a timestamp name, rejects anything over the size limit, and
        /// fills the current slot.
        /// </summary>
        private async void ExecuteCamera()
        {
            var permission = await DependencyService.Get<IPermission>().AcquireCameraPermission();
            if (permission != IPermission.PermissionReturnValue.Available)
            {
                // On iOS a ResolutionRequired result, and on other platforms a
                // NecessityConfirmationRequired result, returns quietly. Any other non-Available
                // value first shows a toast naming the camera function. Every non-Available result
                // ends the flow.
                var infoRequired = false;
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    if (permission != IPermission.PermissionReturnValue.ResolutionRequired)
                    {
                        infoRequired = true;
                    }
                }
                else
                {
                    if (permission != IPermission.PermissionReturnValue.NecessityConfirmationRequired)
                    {
                        infoRequired = true;
                    }
                }

                if (infoRequired)
                {
                    var function = ResourceUtil.GetString(Strings.toast_permission_function_camera);
                    ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), function));
                }

                return;
            }

            var fileName = GetNewAttachedFileName(".jpg");
            var media = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions() { Name = fileName, PhotoSize = PhotoSize.Medium });
            // A null result ends the flow without changing any slot.
            if (media == null)
            {
                return;
            }

            var length = media.GetStream().Length;
            // For example, a 3,200,000-byte photo exceeds 3,145,728, so its file is deleted and
            // the error shows the limit as 3.
            if (mAttachedFileSizeMax < length)
            {
                FileControlUtil.DeleteAttachedDocument(media.Path, fileName);
                var size = mAttachedFileSizeMax / (1024 * 1024);
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_attached_document_size_over, size));
                return;
            }

            // The stream is written under the attached directory. The slot stores the relative
            // path, which UpdateAttachedDocument joins with mAppFilePath for display.
            FileControlUtil.SaveAttachedImage(FileControlUtil.GetAttachedDirName(), fileName, media.GetStream());

            var path = Path.Combine(FileControlUtil.GetAttachedDirName(), fileName);
            UpdateAttachedDocument(path, fileName);
        }

        /// <summary>
        /// Copies a file chosen in the document picker into the attached directory under a new
        /// timestamp name, then fills the current slot. Only a NecessityConfirmationRequired
        /// permission result skips the toast, with no platform split.
        /// </summary>
        private async void ExecuteStorage()
        {
            var permission = await DependencyService.Get<IPermission>().AcquireReadExternalStoragePermission();
            if (permission != IPermission.PermissionReturnValue.Available)
            {
                if (permission != IPermission.PermissionReturnValue.NecessityConfirmationRequired)
                {
                    var function = ResourceUtil.GetString(Strings.toast_permission_function_storage);
                    ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), function));
                }

                return;
            }

            var filePath = await AppCollaborationUtil.ShowDocumentPicker();
            if (String.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            // Only the extension is kept. For example, a picked "manual.pdf" is stored as the
            // timestamp name followed by ".pdf".
            var extension = Path.GetExtension(filePath);
            var fileName = GetNewAttachedFileName(extension);
            var resultPath = FileControlUtil.CopyAttachedDocument(filePath, fileName);
            // An empty result from the copy leaves the slot unchanged.
            if (String.IsNullOrWhiteSpace(resultPath))
            {
                return;
            }

            var path = Path.Combine(FileControlUtil.GetAttachedDirName(), fileName);
            UpdateAttachedDocument(path, fileName);
        }

        /// <summary>
        /// Picks from the photo library after a synchronous permission check. A ResolutionRequired
        /// result returns without a toast, and other non-Available results show one.
        /// </summary>
        private async void ExecutePhotos()
        {
            var permission = DependencyService.Get<IPermission>().CheckPhotosPermission();
            if (permission != IPermission.PermissionReturnValue.Available)
            {
                if (permission != IPermission.PermissionReturnValue.ResolutionRequired)
                {
                    var function = ResourceUtil.GetString(Strings.dialog_item_photos);
                    ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), function));
                }

                return;
            }

            // The picked image keeps its original orientation because RotateImage is false.
            var media = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions() { RotateImage = false });
            if (media == null)
            {
                return;
            }

            var extension = Path.GetExtension(media.Path);
            var fileName = GetNewAttachedFileName(extension);

            FileControlUtil.CopyAttachedDocument(media.Path, fileName);
            var path = Path.Combine(FileControlUtil.GetAttachedDirName(), fileName);
            UpdateAttachedDocument(path, fileName);
        }


        /// <summary>
        /// Builds the name from the local time in the pattern yyyyMMdd_HH_mm_ss, then an
        /// underscore, then the milliseconds padded to three digits, then the extension. For
        /// example, millisecond 7 becomes "_007". Names differ only down to the millisecond.
        /// </summary>
        private string GetNewAttachedFileName(string extension)
        {
            var now = DateTime.Now;
            var fileName = string.Format(now.ToString("yyyyMMdd_HH_mm_ss") + "_" + now.Millisecond.ToString("000") + extension);

            return fileName;
        }

        /// <summary>
        /// Turns the slot at SwipPosition into a real document with the given relative path. It
        /// then adds a placeholder if there is room, refreshes the indicators and height, and saves
        /// the full path list.
        /// </summary>
        private void UpdateAttachedDocument(string filePath, string fileName)
        {
            AttachedDocuments[SwipPosition].IsEmpty = false;
            // The same display rule as in ConvertBackupParameterDetailData: an absolute path for
            // bitmaps, and the generic icon otherwise.
            AttachedDocuments[SwipPosition].ImagePath = FileControlUtil.IsBitmap(filePath) ? Path.Combine(mAppFilePath, filePath) : "unknown_attached_document.png";
            AttachedDocuments[SwipPosition].SavePath = filePath;
            AttachedDocuments[SwipPosition].FileName = fileName;
            AttachedDocuments[SwipPosition].TappedAction = (res) => TappedAttachedDocument(res);
            AttachedDocuments[SwipPosition].LongTappedAction = (res) => LongTappedAttachedDocument(res);

            // Regrows the placeholder. For example, filling the placeholder of [A, empty] gives
            // [A, B, empty], while filling it in [A, B, empty] gives [A, B, C] with no new slot.
            if (AttachedDocuments.Count < mAttachedFileNum)
            {
                AttachedDocuments.Add(new AttachedDocumentData());
            }
            RefreshIndicator(SwipPosition);
            AttachedDocumentAreaHeight = ((AttachedDocuments.Count == 1) && AttachedDocuments.Any((AttachedDocumentData x) => x.IsEmpty)) ? mNoneAttachedDocumentHeight : mAttachedDocumentHeight;

            string[] paths = new string[0];

            // Paths are gathered in slot order from the filled slots only. With none filled, an
            // empty array is written.
            if (AttachedDocuments.Any(x => !x.IsEmpty))
            {
                paths = AttachedDocuments.Where(x => !x.IsEmpty).Select(x => x.SavePath).ToArray();
            }

            // The database row is keyed by appbackup_id here. The in-memory record changes only
            // when the write succeeds.
            var updateDbResult = DbBackupParameterInfo.UpdateAttachedDocuments(BackupParameterData.BackupItemDtail.appbackup_id, paths);
            if (updateDbResult)
            {
                BackupParameterData.BackupItemDtail.attached_documents = paths;
            }
        }

        /// <summary>
        /// Deletes the current slot's file and then the slot itself. It returns false only when the
        /// file deletion fails; the result of the database update does not change the return value.
        /// </summary>
        private bool DeleteAttachedDocument()
        {
            var data = AttachedDocuments[SwipPosition];
            var fileName = data.FileName;
            // The stored path is joined with mAppFilePath and reduced to its directory, so the
            // file is located by directory and file name.
            var dirPath = Path.GetDirectoryName(Path.Combine(mAppFilePath, data.SavePath));
            var result = FileControlUtil.DeleteAttachedDocument(dirPath, fileName);

            if (!result)
            {
                return false;
            }

            // Removes the slot, then adds a placeholder if none is left. For example, deleting
            // index 1 of [A, B, C] gives [A, C], and the added placeholder makes [A, C, empty];
            // SwipPosition 1 then shows C.
            AttachedDocuments.RemoveAt(SwipPosition);
            if (!AttachedDocuments.Any(x => x.IsEmpty))
            {
                AttachedDocuments.Add(new AttachedDocumentData());
            }

            RefreshIndicator(SwipPosition);
            AttachedDocumentAreaHeight = ((AttachedDocuments.Count == 1) && AttachedDocuments.Any((AttachedDocumentData x) => x.IsEmpty)) ? mNoneAttachedDocumentHeight : mAttachedDocumentHeight;

            string[] paths = new string[0];

            if (AttachedDocuments.Any(x => !x.IsEmpty))
            {
                paths = AttachedDocuments.Where(x => !x.IsEmpty).Select(x => x.SavePath).ToArray();
            }

            // The database row is keyed by BackupNo here, and attached_documents is updated only
            // on success.
            var updateDbResult = DbBackupParameterInfo.UpdateAttachedDocuments(BackupParameterData.BackupNo, paths);
            if (updateDbResult)
            {
                BackupParameterData.BackupItemDtail.attached_documents = paths;
            }

            return true;
        }


        /// <summary>
        /// Sets the prev/next buttons, the three indicator icons and the operation icon from the
        /// slot count and swipPosition. A single slot hides both buttons and the extra indicators.
        /// </summary>
        public void RefreshIndicator(int swipPosition)
        {
            if (AttachedDocuments.Count == 1)
            {
                IsVisiblePrevButton = false;
                IsVisibleNextButton = false;
                Indicator1Icon = "bit_on.png";
                IsVisibleIndicator2 = false;
                IsVisibleIndicator3 = false;
            }
            else if (1 < AttachedDocuments.Count)
            {
                // Handles positions 0 to 2 only, which covers every index the three-slot limit
                // allows.
                if (swipPosition == 0)
                {
                    IsVisiblePrevButton = false;
                    IsVisibleNextButton = true;
                    Indicator1Icon = "bit_on.png";
                    Indicator2Icon = "bit_off.png";
                    Indicator3Icon = "bit_off.png";
                    IsVisibleIndicator2 = true;
                    IsVisibleIndicator3 = 2 < AttachedDocuments.Count;
                }
                else if (swipPosition == 1)
                {
                    IsVisiblePrevButton = true;
                    // At position 1, next appears only when a third slot exists.
                    IsVisibleNextButton = 2 < AttachedDocuments.Count;
                    Indicator1Icon = "bit_off.png";
                    Indicator2Icon = "bit_on.png";
                    Indicator3Icon = "bit_off.png";
                    IsVisibleIndicator2 = true;
                    IsVisibleIndicator3 = 2 < AttachedDocuments.Count;
                }
                else if (swipPosition == 2)
                {
                    IsVisiblePrevButton = true;
                    IsVisibleNextButton = false;
                    Indicator1Icon = "bit_off.png";
                    Indicator2Icon = "bit_off.png";
                    Indicator3Icon = "bit_on.png";
                    IsVisibleIndicator2 = true;
                    IsVisibleIndicator3 = true;
                }
            }

            // Indexes AttachedDocuments directly, so swipPosition must be a valid slot index when
            // this is called.
            AttachedDocumentOperationIcon = String.IsNullOrWhiteSpace(AttachedDocuments[swipPosition].SavePath) ? "ic_menu_attach.png" : "ic_menu_delete.png";
        }

        #endregion
    }
}
