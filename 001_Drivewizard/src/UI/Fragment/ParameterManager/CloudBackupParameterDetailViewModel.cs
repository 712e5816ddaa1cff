/*
 * Backs the detail screen for a single backup stored on the cloud server. Its context menu offers
 * download, remove and help, and shows the active-parameter entry disabled. Editing the comment
 * logs in automatically, sends the new text to the server, and copies it locally only when the
 * result code matches none of the listed failures. Download and remove wrap the shown backup in a
 * one-element list and pass it to the base class's bulk helpers.
 */
namespace DriveWizard.UI.Fragment.ParameterManager
{
    using DriveWizard.Application;
    using static DriveWizard.Application.ApplicationEnum;
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Component.Database;
    using DriveWizard.Component.IO.WebControl.Rest.ResultData;
    using DriveWizard.IO.WebControl;
    using DriveWizard.UI.Fragment.ParameterManager.Base;
    using DriveWizard.Utils;
    using System.Threading.Tasks;
    using Ixbeza.Xamarin.Framework.Base;

    public class CloudBackupParameterDetailViewModel : BackupParameterDetailViewModelBase
    {
        #region Constructor.

        public CloudBackupParameterDetailViewModel()
        {
            // Hides the attached-document area, which the local detail screen shows.
            this.IsVisibleAttachedDocument = false;

            this.ContextMenuStyle = new ContextMenuStyleBase()
            {
                new ContextMenuItem{ Id="M0031", Text= ResourceUtil.GetString(Strings.option_menu_download), Action = () => DownloadToLocal() },
                new ContextMenuItem{ Id="M0023", Text=ResourceUtil.GetString(Strings.option_menu_active_parameter_setting), IsEnabledMenu = false },
                new ContextMenuItem{ Id="M0032", Text=ResourceUtil.GetString(Strings.option_menu_remove_backup), Action = () => RemoveBackup() },
                new ContextMenuItem{Id="M0004", Text=ResourceUtil.GetString(Strings.option_menu_help), Action = () => ShowHelp() },
            };
        }

        #endregion

        #region Command methods.

        protected override async Task UpdateBackupCommentAsync(string backupComment)
        {
            // If automatic login fails, nothing is sent and the comment stays as it was.
            if (!(await AutoLoginAsync()))
            {
                return;
            }

            ShowProgressDialogNoneCancel(
                ResourceUtil.GetString(Strings.dialog_progress_update_during));

            // The server identifies the backup by cloudbackup_id, not by the local appbackup_id.
            var cloudbackup_id = this.BackupParameterData.BackupItemDtail.cloudbackup_id;
            var webAccess = new WebControlInterface();
            var backupResult = await webAccess.EditBackupComment(cloudbackup_id, backupComment);
            // The progress dialog is closed before the result is checked, so any error dialog
            // below opens on its own.
            CloseDialog();

            // Result codes arrive as strings and are compared with each enum value's integer as
            // text, and Fail_Timeover and Fail_Version share the timeout message. Any code not
            // matched here, success included, falls through to the local update.
            if (backupResult.result == ((int)CloudServerResult.Fail_Timeover).ToString()
                    || backupResult.result == ((int)CloudServerResult.Fail_Version).ToString())
            {
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_timeout));
                return;
            }
            else if (backupResult.result == ((int)CloudServerResult.Fail_AccessViolation).ToString())
            {
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_cloud_access_violation_message));
                return;
            }
            else if (backupResult.result == ((int)CloudServerResult.Fail_Request).ToString())
            {
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_cloud_request_error_message));
                return;
            }
            else if (backupResult.result == ((int)CloudServerResult.Fail_Server).ToString())
            {
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_cloud_server_error_message));
                return;
            }
            else if (backupResult.result == ((int)CloudServerResult.Fail).ToString())
            {
                await ShowErrorMessageDialogAsync(ResourceUtil.GetString(Strings.dialog_error_comment_edit));
                return;
            }

            // Updates all three copies of the comment so the screen, the shared backup data and
            // its detail item agree.
            this.BackupComment = backupComment;
            this.BackupParameterData.BackupComment = backupComment;
            this.BackupParameterData.BackupItemDtail.comment = backupComment;
        }

        #endregion

        #region Private methods.

        /// <summary>
        /// Async void because it runs as a menu Action, and a declined confirmation exits before
        /// anything starts.
        /// </summary>
        private async void DownloadToLocal()
        {
            if (!(await ShowConfirmDialogAsync(Strings.dialog_confirm_download)))
            {
                return;
            }

            // Started without awaiting, so this method returns while the download may still be
            // running.
            ExecuteBackupDownload(new System.Collections.Generic.List<BackupParameterData>
            {
                this.BackupParameterData
            });
        }

        /// <summary>
        /// After confirmation, Success and Failed each get a dialog and any other result gets none.
        /// </summary>
        protected async void RemoveBackup()
        {
            if (!(await ShowConfirmDialogAsync(Strings.dialog_confirm_backup_parametaer_delete)))
            {
                return;
            }

            var backupResult = await ExecuteCloudBackupRemoveAsync(new System.Collections.Generic.List<BackupParameterData>
            {
                this.BackupParameterData
            });

            if (backupResult == ExecuteBackupResult.Success)
            {
                await ShowInformationDialogAsync(Strings.dialog_information_backup_parametaer_delete);
            }
            else if( backupResult == ExecuteBackupResult.Failed)
            {
                await ShowErrorDialogAsync(Strings.dialog_error_delete);
            }

            // Leaves the detail screen whatever the removal result was, once the user has
            // confirmed.
            GoBack();
        }

        #endregion
    }
}
