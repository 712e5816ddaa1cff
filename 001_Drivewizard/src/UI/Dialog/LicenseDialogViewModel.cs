/*
 * View model for the license dialog. It shows a local license page in a web view, with the page
 * address taken from the platform's base HTML location. All content is set in the constructor, and
 * the single OK button closes the dialog without a result.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// ライセンスWebページViewModel
    /// </summary>
    public class LicenseDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// URL
        /// </summary>
        public UrlWebViewSource Url { get; set; } = null;

        /// <summary>
        /// 閉じるボタン表示
        /// </summary>
        public bool IsVisiblePositiveButton { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseDialogViewModel()
        {
            Title = ResourceUtil.GetString(Strings.verinfo_opensource);

            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            IsVisiblePositiveButton = true;

            // The platform implementation of IWebBaseUrl is looked up at run time, so each
            // platform can place the bundled HTML in its own location.
            string htmlUrl = DependencyService.Get<IWebBaseUrl>().GetHtmlUrl();
            // Plain concatenation, so the base must end with a separator: "base/" gives
            // "base/license.html".
            string linkUrl = htmlUrl + "license.html";

            Url = new UrlWebViewSource()
            {
                Url = linkUrl
            };

            PositiveCommand = new DelegateCommand(() => 
            { 
                // Passes null because this dialog only informs and has no choice to report.
                CloseDialog(null); 
            });
        }

        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal is the web source reference dropped; the base class is
            // called in either case.
            if (disposing)
            {
                Url = null;
            }
            base.Dispose(disposing);
        }
    }
}
