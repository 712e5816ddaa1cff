/*
 * Policy dialog view model used from settings. It loads the same URL built from the platform base
 * URL, but its OK button uses the generic label and closes with null instead of a response key.
 */
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using Prism.Commands;

namespace DriveWizard.UI.Dialog
{
    public class PolicySettingsDialogViewModel : Ixbeza.Xamarin.Framework.Base.DialogViewModelBase
    {
        public Xamarin.Forms.UrlWebViewSource Url { set; get; }

        public PolicySettingsDialogViewModel() : base()
        {
            Title = Utils.ResourceUtil.GetString(Strings.policy_title);

            PositiveButtonText = Utils.ResourceUtil.GetString(Strings.dialog_button_ok);

            var baseUrl = Xamarin.Forms.DependencyService.Get<IWebBaseUrl>().GetHtmlUrl();
            // The file name is appended directly to the base URL, so the base must end with a
            // separator.
            var url = baseUrl + "usedpolicy.html";
            Url = new Xamarin.Forms.UrlWebViewSource() { Url = url };

            this.PositiveCommand = new DelegateCommand(() =>
            {
                // A null result carries no accept or decline meaning, unlike
                // PolicyDialogViewModel's "1".
                CloseDialog(null);
            });
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Url = null;
            }
            base.Dispose(disposing);
        }
    }
}
