/*
 * Collects a password in a dialog. Initialize sets the title from an optional "Title" entry and
 * the localized placeholder and button texts. The OK command closes the dialog with the entered
 * text, and Cancel closes it with null.
 */
using System.Collections.Generic;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class PasswordInputDialogViewModel : DialogViewModelBase
    {
        public string PasswordPlaceholder
        {
            set;
            get;
        }

        string password;

        public string Password
        {
            set
            {
                // Goes through SetProperty rather than a plain assignment so the bound entry field
                // can be notified of the new value.
                SetProperty(ref this.password, value);
            }

            get
            {
                return this.password;
            }
        }

        public PasswordInputDialogViewModel() : base()
        {
            PositiveCommand = new DelegateCommand(ClickPositiveButton);
            NegativeCommand = new DelegateCommand(() =>
            {
                // Cancel passes null, so a caller can tell it apart from OK with an empty
                // password, which passes "".
                CloseDialog(null);
            });
        }

        /// <summary>
        /// Initialize the dialog view model with a dictionary with key prameters.
        /// </summary>
        /// <param name="param"></param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // get title
            string title = param.ContainsKey("Title") ? param["Title"].ToString() : string.Empty;

            Title = title;
            PasswordPlaceholder = ResourceUtil.GetString(Strings.dialog_login_password);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);
        }

        private void ClickPositiveButton()
        {
            // A null password becomes an empty string, so OK never closes with null. For example,
            // pressing OK before typing anything returns "".
            string textToReturn = Password ?? "";
            CloseDialog(textToReturn);
        }
    }
}
