/*
 * A numeric-keypad dialog view model that checks an entered password against one handed to
 * Initialize under PASS_KEY. The digit and backspace commands edit EzPassword, which starts as a
 * nine-zero default. The first keypress after Initialize replaces or clears that default instead
 * of editing it. OK closes with Success on a match; otherwise it counts a mistake and shows a
 * toast, closing with Error on the third mistake. Cancel closes with Close.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using System.Text;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class BackupEzPasswordInputDialogViewModel : DialogViewModelBase
    {
        public enum EnumEzPasswordInputResult
        {
            None,
            Success,
            Close,
            Error
        }

        private string ezPassword = string.Empty;
        public string EzPassword
        {
            get
            {
                return ezPassword;
            }
            set
            {
                SetProperty(ref ezPassword, value);
            }
        }

        public DelegateCommand BackspaceCommand { get; set; }
        public DelegateCommand<string> NumButtonCommand { get; set; }

        public BackupEzPasswordInputDialogViewModel()
        {
            Title = ResourceUtil.GetString(Strings.dialog_input_ez_password_title);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            PositiveCommand = new DelegateCommand(() =>
             {
                 if (EzPassword == mPassword)
                 {
                     CloseDialog(EnumEzPasswordInputResult.Success);
                     return;
                 }

                 // With MAX_MISTAKE_PASS_COUNT at 3, the first and second mismatches only show the
                 // toast, and the third closes the dialog with Error.
                 MistakePassCount++;
                 if (MistakePassCount >= MAX_MISTAKE_PASS_COUNT)
                 {
                     CloseDialog(EnumEzPasswordInputResult.Error);
                     return;
                 }

                 ToastUtil.ShowToast(Strings.toast_error_ez_password_mismatch);
             }
               );
            NegativeCommand = new DelegateCommand(() =>
             {
                 CloseDialog(EnumEzPasswordInputResult.Close);
             }
               );
            BackspaceCommand = new DelegateCommand(() =>
             {
                 // The first backspace after Initialize wipes the whole default value rather than
                 // removing only its last character.
                 if (isFirstInput)
                 {
                     isFirstInput = false;
                     EzPassword = string.Empty;
                     return;
                 }

                 // This guard keeps Substring from being called with a length of -1 on an empty
                 // string.
                 if (!string.IsNullOrWhiteSpace(EzPassword))
                 {
                     EzPassword = EzPassword.Substring(0, EzPassword.Length - 1);
                 }
             });
            NumButtonCommand = new DelegateCommand<string>(NumDelegateCommand);

        }

        /// <summary>
        /// If param is null or lacks PASS_KEY, mPassword keeps whatever value it already held.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            if (param != null)
            {
                if (param.ContainsKey(PASS_KEY))
                {
                    mPassword = (string)param[PASS_KEY];
                }
            }

            // Resetting these three fields lets a reused instance start with a fresh default,
            // mistake count and first-input state.
            EzPassword = PASSWORD_DEFAULT_VALUE;
            MistakePassCount = 0;
            isFirstInput = true;
        }

        #region EzPassword確認
        public const string PASS_KEY = "Pass";
        private const int PASSWORD_MAX_LENGTH = 9;
        private const string PASSWORD_DEFAULT_VALUE = "000000000";
        private const int MAX_MISTAKE_PASS_COUNT = 3;
        private string mPassword = string.Empty;
        private int MistakePassCount;
        private bool isFirstInput;

        public void NumDelegateCommand(string value)
        {
            // Null or empty input is ignored and leaves isFirstInput set, so the default stays in
            // place.
            if (value == null || value == string.Empty) { return; }

            if (isFirstInput)
            {
                isFirstInput = false;
                EzPassword = value;
                return;
            }

            // Once EzPassword holds nine characters, further digits are dropped.
            if (EzPassword.Length < PASSWORD_MAX_LENGTH)
            {
                EzPassword = new StringBuilder().Append(EzPassword).Append(value).ToString();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing these drops the view model's references to the keypad commands before
                // the base class disposes.
                BackspaceCommand = null;
                NumButtonCommand = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
