/*
 * Backs the detail screen for a single backup stored on the device, with the attached-document
 * area shown. Its menu offers upload, setting as active, remove, export and help. Initialize
 * records whether an "IsAskUpload" key was passed, and Loaded then opens the upload confirmation
 * once and clears the flag. Comment edits are written to the local database through
 * DbBackupParameterInfo, and the text is copied into the view and backup data only when that write
 * reports success.
 */
namespace DriveWizard.UI.Fragment.ParameterManager
{
    using DriveWizard.Application;
    using static DriveWizard.Application.ApplicationEnum;
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Component.Database;
    using DriveWizard.DependencyServices;
    using DriveWizard.UI.Fragment.ParameterManager.Base;
    using DriveWizard.Utils;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Ixbeza.Xamarin.Framework.Base;

    public class LocalBackupParameterDetailViewModel : BackupParameterDetailViewModelBase
    {
        #region Private fields.

        /// <summary>
        /// Set only by Initialize and consumed by the first following Loaded.
        /// </summary>
        private bool isAskUpload;

        #endregion

        #region Contstructor.

        public LocalBackupParameterDetailViewModel()
        {
            this.IsVisibleAttachedDocument = true;
            this.ContextMenuStyle = new ContextMenuStyleBase
            {
                new ContextMenuItem { Id="M0021", Text=ResourceUtil.GetString(Strings.option_menu_upload), Action = () => UploadToCloud() },
                new ContextMenuItem { Id="M0026", Text=ResourceUtil.GetString(Strings.option_menu_active_parameter_setting), Action = () => SetActiveParameter() },
                new ContextMenuItem { Id="M0022", Text=ResourceUtil.GetString(Strings.option_menu_remove_backup), Action = () => RemoveBackup() },
                new ContextMenuItem { Id="M0025", Text=ResourceUtil.GetString(Strings.option_menu_export), Action = () => ExportBackup() },
                new ContextMenuItem { Id="M0004", Text=ResourceUtil.GetString(Strings.option_menu_help), Action = () => ShowHelp() },
            };
        }

        #endregion

        public override void Initialize(System.Collections.Generic.Dictionary<string, object> param)
        {
            // Only the key's presence matters and its value is ignored, so a null param gives
            // false.
            this.isAskUpload = param != null && param.ContainsKey("IsAskUpload");
            // The flag is read before base initialization runs.
            base.Initialize(param);
        }

        #region VM Disp Method.

        public void Loaded()
        {
            if (this.isAskUpload)
            {
                this.UploadToCloud();
            }

            // Cleared even when no upload was asked, so later Loaded calls never prompt again.
            this.isAskUpload = false;
        }

        #endregion

        #region Command methods.

        protected override async Task UpdateBackupCommentAsync(string backupComment)
        {
            ShowProgressDialogNoneCancel(
                ResourceUtil.GetString(Strings.dialog_progress_update_during));

            // Waits ApplicationDefine.DialgDelay with the progress dialog showing before the
            // database write.
            await Task.Delay(ApplicationDefine.DialgDelay);
            // Local rows are keyed by appbackup_id, while the cloud screen uses cloudbackup_id.
            var result = DbBackupParameterInfo.UpdateUserComment(
                this.BackupParameterData.BackupItemDtail.appbackup_id, backupComment);
            CloseDialog();

            if (result)
            {
                this.BackupComment = backupComment;
                this.BackupParameterData.BackupComment = backupComment;
                this.BackupParameterData.BackupItemDtail.comment = backupComment;
            }
            else
            {
                // On failure the displayed comment and the backup data keep their old text.
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_comment_edit));
            }
        }

        #endregion

        #region Private methods.

        /// <summary>
        /// A declined confirmation exits, and the upload itself is started without awaiting.
        /// </summary>
        private async void UploadToCloud()
        {
            if (!(await ShowConfirmDialogAsync(Strings.dialog_confirm_upload)))
            {
                return;
            }

            ExecuteBackupUploadAsync(new System.Collections.Generic.List<BackupParameterData>
            {
                this.BackupParameterData
            });
        }

        /// <summary>
        /// Stores the backup's BackupNo through the global IPreference instance without asking for
        /// confirmation, then informs the user.
        /// </summary>
        private async void SetActiveParameter()
        {
            // ActiveParamKeyの設定
            DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance)
                .PutActiveParamKey(this.BackupParameterData.BackupNo);

            await ShowInformationDialogAsync(Strings.dialog_information_active_parameter_setting);
        }

        /// <summary>
        /// The removal result is compared directly. Success and Failed each get a dialog, other
        /// results get none, and the screen is left afterwards.
        /// </summary>
        protected async void RemoveBackup()
        {
            if (!(await ShowConfirmDialogAsync(Strings.dialog_confirm_backup_parametaer_delete)))
            {
                return;
            }

            var backupResult = ExecuteLocalBackupRemoveAsync(new System.Collections.Generic.List<BackupParameterData>
            {
                this.BackupParameterData
            });

            if (backupResult == ExecuteBackupResult.Success)
            {
                await ShowInformationDialogAsync(Strings.dialog_information_backup_parametaer_delete);
            }
            else if (backupResult == ExecuteBackupResult.Failed)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_delete);
            }

            GoBack();
        }

        private async void ExportBackup()
        {
            // Export of this single backup is handled entirely by the base class.
            await ExecuteBackupExportAsync(this.BackupParameterData);
        }

        #endregion
    }
}
