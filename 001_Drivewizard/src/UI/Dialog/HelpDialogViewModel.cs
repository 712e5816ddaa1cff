/*
 * Backs the help dialog. The constructor makes the negative command close the dialog with no
 * result. Initialize builds the page address from the platform HTML base plus the "html"
 * parameter, and Dispose releases that source.
 */
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// ヘルプ画面ダイアログModelクラス
    /// </summary>
    public class HelpDialogViewModel : DialogViewModelBase
    {
        public string NavigationIcon { get; set; } = null;

        public UrlWebViewSource Url { get; set; }

        public HelpDialogViewModel() : base()
        {
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            NavigationIcon = "ic_menu_back.png";
            Title = ResourceUtil.GetString(Strings.option_menu_help);

            // param must hold the key "html", or the indexer throws; a null value throws on
            // ToString. The two parts are joined as plain strings, so any separator must already
            // be in one of them.
            string url = DependencyService.Get<IWebBaseUrl>().GetHtmlUrl() + param["html"].ToString();
            Url = new Xamarin.Forms.UrlWebViewSource() { Url = url };
        }

        protected override void Dispose(bool disposing)
        {
            // The web source is dropped before base disposal so the closed dialog no longer holds
            // it.
            Url = null;
            base.Dispose(disposing);
        }
    }
}
