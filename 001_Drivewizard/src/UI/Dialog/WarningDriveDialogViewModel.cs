/*
 * View model for a dialog that shows a drive-warning page in a web view and asks the user to agree
 * to inverter control. The constructor sets up the localized texts, the page URL taken from the
 * IWebBaseUrl dependency service, and the two commands. OK records the agreement on the
 * InverterInformation instance and then closes the dialog with true. Cancel closes it with false
 * without recording anything, and Dispose drops the URL source.
 */
using System.Text;

using Prism.Commands;
using Xamarin.Forms;

using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;

using DriveWizard.Application;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// 運転警告ダイアログ ビューモデル.
    /// </summary>
    public class WarningDriveDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// 運転警告画像URL情報.
        /// </summary>
        public UrlWebViewSource Url { get; set; }

        /// <summary>
        /// レスポンスキー(OK).
        /// </summary>
        public const string ResponseKey_OK = "1";

        /// <summary>
        /// レスポンスキー(NG).
        /// </summary>
        public const string ResponseKey_NG = "0";

        /// <summary>
        /// 運転警告ボタン表示フラグ.
        /// </summary>
        /// <value>運転警告ボタン表示フラグ.</value>
        public bool IsVisibleWarningDriveButton { get; set; }

        /// <summary>
        /// OKボタン表示フラグ.
        /// </summary>
        /// <value>OKボタン表示フラグ.</value>
        public bool IsVisiblePositiveButton { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public WarningDriveDialogViewModel()
        {
            this.Title = ResourceUtil.GetString(ResourceDefine.Strings.dialog_warning_drive_title);
            this.PositiveButtonText = ResourceUtil.GetString(ResourceDefine.Strings.policy_ok);
            this.NegativeButtonText = ResourceUtil.GetString(ResourceDefine.Strings.policy_ng);

            // Only the warning button starts visible, and the positive button starts hidden.
            this.IsVisibleWarningDriveButton = true;
            this.IsVisiblePositiveButton = false;
            var webBaseUrl = DependencyService.Get<IWebBaseUrl>();
            // DependencyService.Get returns null when no platform implementation is registered,
            // which would make this call throw.
            var baseUrl = webBaseUrl.GetHtmlUrl();
            // Plain concatenation adds no separator: a base of "x/" gives "x/warning_drive.html",
            // while "x" would give "xwarning_drive.html".
            var homeMenuDriveUrl = baseUrl + "warning_drive.html";
            this.Url = new UrlWebViewSource()
            {
                Url = homeMenuDriveUrl
            };
            this.PositiveCommand = new DelegateCommand(() =>
            {
                this.PressOk();
            });
            this.NegativeCommand = new DelegateCommand(() =>
            {
                // Cancelling leaves the agreement flag untouched.
                this.CloseDialog(false);
            });
        }

        /// <summary>
        /// OKボタンの押下
        /// </summary>
        private void PressOk()
        {   // インバータの制御に対するユーザーの同意
            // The agreement is recorded before the dialog closes, so code that runs on a true
            // close result already sees it set.
            Drivewizard.Application.InverterInformation.GetInstance().SetAgreeInverterControl(true);
            // ダイアログを閉じる
            this.CloseDialog(true);
        }

        /// <summary>
        /// 開放処理.
        /// </summary>
        /// <param name="disposing">true:破棄, false:非破棄.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the web view source before the base class finishes disposal.
                this.Url = null;
            }
            base.Dispose(disposing);
        }
    }
}
