/*
 * Lets the user type a new comment or edit an existing one in a dialog. Initialize picks the mode:
 * a Comment entry in the parameters switches to the edit title and loads that text; otherwise the
 * box is prefilled with a default message and the current local time. OK closes the dialog with
 * the Comment text and Cancel closes it with null, so a caller can tell a cancel apart from an
 * empty comment.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Text;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// 備考登録ダイアログVM
    /// </summary>
    public class NoteDialogViewModel : DialogViewModelBase
    {
        private string comment;
        /// <summary>
        /// コメント
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NoteDialogViewModel()
        {
            // ダイアログのタイトル
            Title = ResourceUtil.GetString(Strings.dialog_title_comment_regist);

            // ボタン テキスト、クリックイベント
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
            PositiveCommand = new DelegateCommand(() =>
            {
                // Comment is passed as it stands, so an empty string is a valid OK result, unlike
                // the null sent by Cancel.
                CloseDialog(Comment);
            });
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="param">[引数] コメント</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // A present key with a null value throws on ToString. Without the key, the
            // constructor's register title stays and the default text ends with a timestamp such
            // as 2024-01-31 13:05:09, in 24-hour format.
            if (param != null && param.ContainsKey("Comment"))
            {
                // コメント登録のダイアログのタイトル
                Title = ResourceUtil.GetString(Strings.dialog_title_comment_edit);

                // 取得したコメントを表示
                Comment = param["Comment"].ToString();
            }
            else
            {
                // デフォルトメッセージとユーザー時刻を表示
                Comment = string.Format(ResourceUtil.GetString(Strings.dialog_backup_default_message) + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
    }
}
