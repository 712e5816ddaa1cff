/*
 * Reuses the backup dialog for a restore confirmation with only the first switch. Its Initialize
 * replaces the base version entirely and never calls it, so the "EzBackup" parameter is ignored.
 * As a result, Yes always closes with a single bool and the second switch can never be toggled.
 */
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// リストア情報ダイアログのViewModelです
    /// </summary>
    public class BackupRestoreInformationDialogViewModel : BackupInformationDialogViewModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BackupRestoreInformationDialogViewModel() : base()
        {
        }

        /// <summary>
        /// ダイアログを開く際の準備処理
        /// </summary>
        /// <param name="param">インスタンス生成時に必要な引数群</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // The title and message set here replace the backup text that the base constructor
            // loaded. Message2 keeps its backup text but is bound to a switch that stays hidden.
            this.Title = ResourceUtil.GetString(Strings.dialog_confirm_restore_implementation_message);
            this.Message = ResourceUtil.GetString(Strings.dialog_confirm_backup_need_message);

            this.Switch2Visible = false;
        }
    }
}
