/*
 * A WebView that carries a cookie container, back and forward flags and an integer page kind as
 * bindable properties. It does no navigation itself: Reload, GoForwardWebView and GoBackWebView
 * each send a MessagingCenter message with this view as sender and no payload, so the effect lies
 * with whatever subscribes to those messages. The two navigation flags default to false and are
 * only stored here; nothing in this class sets them.
 */
using Xamarin.Forms;
using System.Net;

namespace DriveWizard.UI.Control
{
    public class DwWkWebView : WebView
    {
        /// <summary>
        /// Defaults to null, but every instance gets a fresh container in the constructor.
        /// </summary>
        public static readonly BindableProperty CookiesProperty = BindableProperty.Create(
            "Cookies",
            typeof(CookieContainer),
            typeof(DwWkWebView),
            null,
            BindingMode.OneWay);

        public CookieContainer Cookies
        {
            set { SetValue(CookiesProperty, value); }
            get { return (CookieContainer)GetValue(CookiesProperty); }
        }

        public static readonly BindableProperty DwCanGoBackProperty =
            BindableProperty.Create("DwCanGoBack",
                                    typeof(bool),
                                    typeof(DwWkWebView),
                                    false, BindingMode.OneWay);

        public bool DwCanGoBack
        {
            set { SetValue(DwCanGoBackProperty, value); }
            get { return (bool)GetValue(DwCanGoBackProperty); }
        }

        public static readonly BindableProperty DwCanGoForwardProperty =
            BindableProperty.Create("DwCanGoForward",
                                    typeof(bool),
                                    typeof(DwWkWebView),
                                    false, BindingMode.OneWay);

        public bool DwCanGoForward
        {
            set { SetValue(DwCanGoForwardProperty, value); }
            get { return (bool)GetValue(DwCanGoForwardProperty); }
        }

        /// <summary>
        /// A plain integer whose values get no meaning in this class; it defaults to 0.
        /// </summary>
        public static readonly BindableProperty WebPageKindProperty =
           BindableProperty.Create("WebPageKind",
                                   typeof(int),
                                   typeof(DwWkWebView),
                                   default(int), BindingMode.OneWay);

        public int WebPageKind
        {
            set { SetValue(WebPageKindProperty, value); }
            get { return (int)GetValue(WebPageKindProperty); }
        }

        /// <summary>
        /// A new empty container is set per instance, so views never share cookies unless a binding
        /// assigns one.
        /// </summary>
        public DwWkWebView()
        {
            Cookies = new System.Net.CookieContainer();
        }

        /// <summary>
        /// Sends "RendererReload"; nothing happens unless something has subscribed to it for this
        /// sender type.
        /// </summary>
        public void Reload()
        {
            MessagingCenter.Send(this, "RendererReload");
        } 

        public void GoForwardWebView()
        {
            MessagingCenter.Send(this, "RendererGoForward");
        }

        public void GoBackWebView()
        {
            MessagingCenter.Send(this, "RendererGoBack");
        }

    }
}
