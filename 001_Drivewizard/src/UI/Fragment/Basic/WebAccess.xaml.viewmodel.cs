/*
 * Prepares a web screen from navigation parameters. Kind picks the target URL and the title
 * resource key, an optional cookie value is put in a container scoped to the target URL, and the
 * header gets a back icon, the title and an overflow button. The overflow button builds a context
 * menu whose reload, forward and back items send WebEvent messages to the view, with forward and
 * back enabled from CanGoForward and CanGoBack. Kinds 1 and 2 also get a help item.
 */
using static DriveWizard.Application.ApplicationEnum;
using DriveWizard.Base;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ResourceDefine.Strings;
using static DriveWizard.Component.IO.WebControl.WebControlDefine;

namespace DriveWizard.UI.Fragment.Basic
{
    public class WebAccessViewModel : FragmentViewModelBase
    {
        public string Url { get; set; }
        public CookieContainer Cookies { get; set; }
        public int Kind { get; set; }

        public bool CanGoBack
        {
            get
            {
                return canGoBack;
            }
            set
            {
                SetProperty(ref canGoBack, value);
            }
        }
        private bool canGoBack;

        public bool CanGoForward
        {
            get
            {
                return canGoForward;
            }
            set
            {
                SetProperty(ref canGoForward, value);
            }
        }
        private bool canGoForward;

        public WebAccessViewModel()
        {
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            string title = string.Empty;
            string url = string.Empty;
            System.Uri targetUrl = null;
            Cookie cookie = null;
            // Without a Kind entry the method returns at once, so Url, Cookies and HeaderStyle
            // stay unset.
            if (param == null || !param.ContainsKey("Kind"))
            {
                return;
            }

            Kind = (int)param["Kind"];
            if (param.ContainsKey("Url"))
            {
                url = (string)param["Url"];
            }
            if (param.ContainsKey("Cookie"))
            {
                var cookieValue = (string)param["Cookie"];
                // The cookie is only built here. It is attached further down against targetUrl,
                // which only kinds 2 to 5 set.
                cookie = new Cookie("iPlanetDirectoryPro", cookieValue);
            }

            var addParam = string.Empty;
            // Kinds 1 and 6 keep the passed Url unchanged. Kind 2 also parses it to get the cookie
            // scope. Kinds 3 and 4 build fixed URLs from HttpScheme and a constant host. Kind 5
            // treats the passed value as a host name. Any other kind leaves the title key empty.
            switch (Kind)
            {
                case 1:
                    addParam = title_qrinfo_manual;
                    break;
                case 2:
                    addParam = ixbeza_drive_cloud_firmware;
                    UriBuilder uri = new UriBuilder(url);
                    targetUrl = uri.Uri;
                    break;
                case 3:
                    addParam = ixbeza_drive_cloud_firmware;
                    UriBuilder registUrl = new UriBuilder(HttpScheme, IxbezaEmechaRegistrationUrl);
                    url = registUrl.ToString();
                    targetUrl = registUrl.Uri;
                    break;
                case 4:
                    addParam = ixbeza_drive_cloud_firmware;
                    UriBuilder notifiPassUrl = new UriBuilder(HttpScheme, IxbezaEmechaForgotPasswordUrl);
                    url = notifiPassUrl.ToString();
                    targetUrl = notifiPassUrl.Uri;
                    break;
                case 5:
                    addParam = ixbeza_drive_cloud_firmware;
                    UriBuilder infoUrl = new UriBuilder(HttpScheme, url);
                    url = infoUrl.ToString();
                    // UriBuilder's string form ends with a slash after the host when the path is
                    // empty. That slash is trimmed from Url only, while targetUrl keeps the
                    // untrimmed Uri.
                    if (url.EndsWith("/"))
                    {
                        url = url.Substring(0, url.Length - 1);
                    }
                    targetUrl = infoUrl.Uri;
                    break;
                case 6:
                    addParam = "IXBEZA Drive Manuals";
                    break;
            }

            // An empty key leaves the title as an empty string rather than looking up a resource.
            // Kind 6 passes a literal text as the key.
            if (!string.IsNullOrWhiteSpace(addParam))
            {
                title = ResourceUtil.GetString(addParam);
            }

            Url = url;
            // The container is only created when a cookie was passed, so Cookies keeps its
            // previous value otherwise.
            if (cookie != null)
            {
                CookieContainer container = new CookieContainer();
                container.Add(targetUrl, cookie);
                Cookies = container;
            }

            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = title,
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
            };
        }

        /// <summary>
        /// The menu is rebuilt each time it opens, so the forward and back items take the current
        /// CanGoForward and CanGoBack values at that moment.
        /// </summary>
        protected override void ShowContextMenu()
        {
            var contentMenu = new ContextMenuStyle();
            contentMenu.Add(
                new ContextMenuItem()
                {
                    Id = "M0001",
                    Text = ResourceUtil.GetString(option_menu_web_access_reload),
                    Action = () => { SendMessage(WebEvent.Reload); },
                });
            contentMenu.Add(
                new ContextMenuItem()
                {
                    Id = "M0002",
                    Text = ResourceUtil.GetString(option_menu_web_access_next),
                    IsEnabledMenu = CanGoForward,
                    Action = () => { SendMessage(WebEvent.Next); },
                });
            contentMenu.Add(
                new ContextMenuItem()
                {
                    Id = "M0003",
                    Text = ResourceUtil.GetString(option_menu_web_access_back),
                    IsEnabledMenu = CanGoBack,
                    Action = () => { SendMessage(WebEvent.Back); },
                });
            ContextMenuStyle = contentMenu;

            // The help item is appended to the menu object that was just assigned, so it comes
            // fourth. It passes the current Kind to ShowHelp.
            if (Kind == 2 || Kind == 1)
            {
                ContextMenuItem item = new ContextMenuItem()
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(option_menu_help),
                    Action = () => { ShowHelp(Kind); },
                };
                ((List<ContextMenuItem>)ContextMenuStyle).Add(item);
            }
            // The base call comes last so that it sees the menu with every item already added.
            base.ShowContextMenu();
        }
    }
}
