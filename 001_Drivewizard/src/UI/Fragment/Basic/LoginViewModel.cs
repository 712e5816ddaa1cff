/*
 * Backs the login screen. The constructor fills the button, guide and link texts from string
 * resources and sets up the header. Initialize then builds the two commands, and the two tap
 * handlers open the registration or password-reset page in a browser. Both logging in and skipping
 * login lead to screen "G0401", but the login path gets there only after the dialog reports
 * success.
 */
using DriveWizard.Application;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// ログイン画面ViewModel
    /// </summary>
    public class LoginViewModel : DriveWizard.Base.FragmentViewModelBase
    {
        #region 固定値
        // ParamKey
        /// <summary>
        /// パラメータKey：アカウント
        /// </summary>
        public const string ParamKey_Account = "Account";
        /// <summary>
        /// パラメータKey：パスワード
        /// </summary>
        public const string ParamKey_Password = "Password";

        // ResponseKey
        /// <summary>
        /// レスポンスKey：結果
        /// </summary>
        public const string ResponseKey_Status = "OperationResule";
        /// <summary>
        /// レスポンスKey：アカウント
        /// </summary>
        public const string ResponseKey_Account = "Account";
        /// <summary>
        /// レスポンスKey：パスワード
        /// </summary>
        public const string ResponseKey_Password = "Password";
        #endregion

        #region プロパティ
        /// <summary>
        /// ログインボタンタイトル
        /// </summary>
        public string LoginButtonTitle { get; set; }
        /// <summary>
        /// ログインボタンアイコン
        /// </summary>
        public string LoginButtonIcon { get; set; }
        /// <summary>
        /// ガイドメッセージ
        /// </summary>
        public string GuideText { get; set; }
        /// <summary>
        /// リンク1ボタンタイトル
        /// </summary>
        public string LinkButton1Title { get; set; }
		/// <summary>
		/// リンク2ボタンタイトル
		/// </summary>
		public string LinkButton2Title { get; set; }
        /// <summary>
        /// ログインしないボタンタイトル
        /// </summary>
        public string NonLoginButtonTitle { get; set; }
        /// <summary>
        /// ログインしないボタンアイコン
        /// </summary>
        public string NonLoginButtonIcon { get; set; }
        /// <summary>
        /// ログイン命令
        /// </summary>
        public DelegateCommand LoginCommand { get; set; }
        /// <summary>
        /// ログインしない命令
        /// </summary>
        public DelegateCommand NonLoginCommand { get; set; }
        #endregion

        #region コンストラクタ
        public LoginViewModel()
        {
            // Text properties are plain auto-properties with no change notification, so they are
            // set here, before the view binds to them.
            LoginButtonTitle = ResourceUtil.GetString(ResourceDefine.Strings.login_login);
            GuideText = ResourceUtil.GetString(ResourceDefine.Strings.login_message);
            LinkButton1Title = ResourceUtil.GetString(ResourceDefine.Strings.login_registration);
            LinkButton2Title = ResourceUtil.GetString(ResourceDefine.Strings.login_forgot_password);
            NonLoginButtonTitle = ResourceUtil.GetString(ResourceDefine.Strings.login_continue);
            // Both buttons use the same icon file.
            LoginButtonIcon = "ic_list_link.png";
            NonLoginButtonIcon = "ic_list_link.png";
            // The header gets the login title, with IsBackKeyForAndroid set to false.
            HeaderStyle = new ActionBarStyle()
            {
                Title = ResourceUtil.GetString(ResourceDefine.Strings.login_title),
                IsBackKeyForAndroid = false
            };
        }
        #endregion

        #region 初期化
        /// <summary>
        /// The param dictionary is not read. The commands are built here rather than in the
        /// constructor, so they stay null until Initialize runs.
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            LoginCommand = new DelegateCommand(async () =>
            {
                // The callback gets a bool. When it is false, no navigation happens and the login
                // screen stays.
                await ShowLoginDialogAsync(p =>
                {
                    if (p)
                    {
                        GoNext("G0401", null);
                    }
                });
            });

            // Skipping login goes straight to the same screen, with no parameters and no dialog.
            NonLoginCommand = new DelegateCommand(() =>
            {
                GoNext("G0401", null);
            });
        }
        #endregion

        #region イベント
        /// <summary>
        /// 会員登録リンクタップイベント
        /// </summary>
        public void TappedRegistration()
        {
            // ブラウザで会員登録ページに遷移する
            ShowWebBrowser(ApplicationEnum.WebAccessKind.MemberRegist);
        }

        /// <summary>
        /// パスワードリセットリンクタップイベント
        /// </summary>
        public void TappedForgetPassword()
        {
            // ブラウザでパスワードリセットページに遷移する
            ShowWebBrowser(ApplicationEnum.WebAccessKind.ForgetPassword);
        }
        #endregion

        #region Disposable
        /// <summary>
        /// Nulling the commands drops the lambdas that capture this view model. base.Dispose runs
        /// whether disposing is true or false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LoginCommand = null;
                NonLoginCommand = null;
           }

            base.Dispose(disposing);
        }
        #endregion
    }
}
