/*
 * Backs a login dialog. Initialize seeds the keep-logged-in checkbox from stored preferences and
 * takes the account, password and a status code from the caller's parameters, and the status code
 * picks the guidance text. The login button saves preference flags before closing. Every exit path
 * goes through Close, which returns the outcome as an int, plus the current account and password,
 * in a dictionary.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ApplicationEnum;

namespace DriveWizard.UI.Dialog
{
    public class LoginDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Keys Initialize reads from its parameter dictionary; when the dictionary is non-null,
        /// all three must be present.
        /// </summary>
        public const string ParamKey_Account = "Account";
        public const string ParamKey_Password = "Password";
        public const string ParamKey_Guide = "Guide";

        /// <summary>
        /// Keys of the dictionary passed to CloseDialog; the account and password keys have the
        /// same strings as the parameter keys.
        /// </summary>
        public const string ResponseKey_Status = "OperationResule";
        public const string ResponseKey_Account = "Account";
        public const string ResponseKey_Password = "Password";

        /// <summary>
        /// Int form of a LoginStatus value; it is LoginOK unless the caller passes one under
        /// ParamKey_Guide.
        /// </summary>
        private int guideId;

        private string account;
        private string password;

        /// <summary>
        /// Image file name chosen by the checkbox setter, not set directly.
        /// </summary>
        private string switchIcon;

        /// <summary>
        /// Checked means the login button stores auto-logout as false.
        /// </summary>
        private bool isChaeckedLoginSave;

        public string TitleIcon { get; set; }

        public string Guide { get; set; } 

        public string AccountPlaceholder { get; set; }
        public string PasswordPlaceholder { get; set; }

        public string LoginSave { get; set; }

        public string MemberUnregist { get; set; }
        public string ForgetPassword { get; set; }

        public string Account
        {
            get => account;
            set => SetProperty(ref account, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public string SwitchIcon
        {
            get => switchIcon;
            set => SetProperty(ref switchIcon, value);
        }

        public bool IsChaeckedLoginSave
        {
            get => isChaeckedLoginSave;
            set
            {
                SetProperty(ref isChaeckedLoginSave, value);
                // Runs on every assignment, even when SetProperty sees no change, so the icon also
                // matches the value first set in Initialize.
                SwitchIcon
                    = value
                    ? "btn_radio_slide_press.png"
                    : "btn_radio_slide.png";
            }
        }

        public LoginDialogViewModel()
        {
            Title = ResourceUtil.GetString(ResourceDefine.Strings.dialog_login_title);
            AccountPlaceholder = ResourceUtil.GetString(ResourceDefine.Strings.dialog_login_id);
            PasswordPlaceholder = ResourceUtil.GetString(ResourceDefine.Strings.dialog_login_password);
            LoginSave = ResourceUtil.GetString(ResourceDefine.Strings.dialog_login_logoutcheck);
            MemberUnregist = ResourceUtil.GetString(ResourceDefine.Strings.login_registration);
            ForgetPassword = ResourceUtil.GetString(ResourceDefine.Strings.login_forgot_password);
            PositiveButtonText = ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_login);
            NegativeButtonText = ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel);

            TitleIcon = "ic_dialog_login_title.png";

            // Stores preferences before Close, so the flags are saved before the dialog's response
            // goes out.
            PositiveCommand = new DelegateCommand(() =>
            {
                var preference = DependencyService.Get<IPreference>();

                // Stored inverted: a checked box saves false, an unchecked box saves true.
                preference.PutAutoLogout(!IsChaeckedLoginSave);
                // Saved as true on every login, whatever the checkbox state.
                preference.PutSaveAccount(true);
                     
                Close(LoginOperationResult.Login);
            });

            // Cancel also returns whatever account and password are currently entered.
            NegativeCommand = new DelegateCommand(() =>
            {
                Close(LoginOperationResult.Cancel);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            var preference = DependencyService.Get<IPreference>();
             
            // Example: a stored auto-logout of true leaves the box unchecked; a stored false
            // checks it.
            var autoLoginOut = !preference.GetAutoLogout();
            // With no stored value, the box defaults to checked.
            if (!preference.ContainsAutoLogout()) autoLoginOut = true; 

            IsChaeckedLoginSave = autoLoginOut;
            guideId = (int) LoginStatus.LoginOK;
            // The Dictionary indexer throws if any of the three keys is missing, and the int cast
            // throws unless Guide holds a boxed int; a null account or password value stays null.
            if (param != null)
            {
                Account = param[ParamKey_Account]?.ToString();
                Password = param[ParamKey_Password]?.ToString();
                guideId = (int)param[ParamKey_Guide];
                
            } 
            DisplayGuideMessage(guideId);
        }

        public void TappedLoginSave()
        {
            // Goes through the property setter, so SwitchIcon follows the new state.
            IsChaeckedLoginSave = !IsChaeckedLoginSave;
        }

        public void TappedRegistration()
        {
            // Registration and forgot-password close the dialog through the same response shape as
            // login.
            Close(LoginOperationResult.MemberRegist);
        }

        public void TappedForgetPassword()
        {
            Close(LoginOperationResult.ForgetPassword);
        }

        /// <summary>
        /// Maps an int-cast LoginStatus to a resource key and loads its text. LoginOK, or any
        /// unlisted value, shows the normal login guidance. Guide does not raise a change
        /// notification, so this must run before the view binds, as it does in Initialize.
        /// </summary>
        private void DisplayGuideMessage(int guideId)
        {
            string message;
            switch (guideId)
            {
                case (int)LoginStatus.IdError:
                    message = "dialog_error_no_id";
                    break;
                case (int)LoginStatus.PasswordError:
                    message = "dialog_error_no_password";
                    break;
                case (int)LoginStatus.NoNetwork:
                     message = "dialog_error_no_network_login";
                    break;
                case (int)LoginStatus.WrongIdPass:
                    message = "dialog_error_wrong_id_pass";
                    break;
                case (int)LoginStatus.NetworkTimeout:
                    message = "dialog_error_timeout";
                    break;
                case (int)LoginStatus.LoginFailed:
                    message = "dialog_error_login_failed";
                    break;
                case (int)LoginStatus.ServiceUrlAccessViolation:
                    message = "dialog_error_cloud_access_violation_message";
                    break;
                case (int)LoginStatus.ServiceUrlServerError:
                    message = "dialog_error_cloud_server_error_message";
                    break;
                default:
                    message = "dialog_login_guidemessage";
                    break;
            }
            // Takes the key as a plain string, unlike the constructor, which passes ResourceDefine
            // constants.
            Guide = ResourceUtil.GetString(message);
        }

        private void Close(LoginOperationResult result)
        {
            // The status is boxed as an int, so a reader must cast it back to
            // LoginOperationResult.
            var response = new Dictionary<string, object>
            {
                {ResponseKey_Status, (int)result},
                {ResponseKey_Account, Account},
                {ResponseKey_Password, Password},
            };
              
            CloseDialog(response);
        }
    }
}
