/*
 * Shows a policy web page in a dialog. The XAML-backed view pairs with a view model that builds
 * the page URL from a platform-supplied base URL, and its only command closes the dialog with the
 * "1" key.
 */
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyDialog : DialogBase
    {
        public PolicyDialog()
        {
            InitializeComponent();
        }
    }

    public class PolicyDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// String keys used as dialog results; the positive command passes ResponseKey_OK.
        /// </summary>
        public const string ResponseKey_OK = "1";
        public const string ResponseKey_NG = "0";
        public UrlWebViewSource Url { set; get; }

        public PolicyDialogViewModel() : base()
        {
            Title = Utils.ResourceUtil.GetString(Strings.policy_title);

            PositiveButtonText = Utils.ResourceUtil.GetString(Strings.policy_ok);

            // DependencyService resolves the platform's IWebBaseUrl. The file name is appended
            // with no separator, so the base must end with one: "base/" becomes
            // "base/usedpolicy.html".
            var baseUrl = DependencyService.Get<IWebBaseUrl>().GetHtmlUrl();
            var url = baseUrl + "usedpolicy.html";
            Url = new UrlWebViewSource() { Url = url };

            this.PositiveCommand = new DelegateCommand(() =>
            {
                CloseDialog(ResponseKey_OK);
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The web source is cleared only on managed disposal and before the base cleanup
                // runs.
                Url = null;
            }
            base.Dispose(disposing);
        }
    }
}
