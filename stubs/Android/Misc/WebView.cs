// Stands for android.webkit's WebView, its settings and clients, and CookieManager (Mono.Android) as 003's
// renderers use them: a WebView holds its settings, clients and the history of the urls it is told to load;
// the cookie manager keeps cookies per host in memory. Nothing loads or draws a page here.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Webkit
{
    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
        CompatibilityMode = 2,
    }

    public class WebSettings : Java.Lang.Object
    {
        public enum LayoutAlgorithm
        {
            Normal,
            SingleColumn,
            NarrowColumns,
            TextAutosizing,
        }

        private LayoutAlgorithm layoutAlgorithm = LayoutAlgorithm.Normal;

        public bool JavaScriptEnabled { get; set; }

        public bool DomStorageEnabled { get; set; }

        public bool BuiltInZoomControls { get; set; }

        public bool DisplayZoomControls { get; set; } = true;

        public bool LoadWithOverviewMode { get; set; }

        public bool UseWideViewPort { get; set; }

        public MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;

        public void SetLayoutAlgorithm(LayoutAlgorithm algorithm) => layoutAlgorithm = algorithm;

        public LayoutAlgorithm GetLayoutAlgorithm() => layoutAlgorithm;
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public interface IDownloadListener
    {
        void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        /// <summary>False: the WebView loads the url itself.</summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        /// <summary>False: the WebView loads the url itself.</summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public abstract class FileChooserParams : Java.Lang.Object
        {
        }

        public virtual void OnProgressChanged(WebView view, int newProgress)
        {
        }

        /// <summary>False: the client shows no file chooser.</summary>
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
    }

    public class WebView : ViewGroup
    {
        private readonly List<string> history = new List<string>();
        private int current = -1;

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        public WebChromeClient WebChromeClient { get; private set; }

        public IDownloadListener DownloadListener { get; private set; }

        public string Url => current < 0 ? null : history[current];

        /// <summary>No page is laid out here, so its content has no height.</summary>
        public int ContentHeight => 0;

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;

        /// <summary>The url becomes the current history entry; entries ahead of it are dropped.</summary>
        public void LoadUrl(string url)
        {
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(url);
            current++;
        }

        public bool CanGoBack() => current > 0;

        public bool CanGoForward() => current < history.Count - 1;

        public void GoBack()
        {
            if (CanGoBack())
            {
                current--;
            }
        }

        public void GoForward()
        {
            if (CanGoForward())
            {
                current++;
            }
        }

        /// <summary>Nothing loads here: the current entry stays.</summary>
        public void Reload()
        {
        }

        /// <summary>Nothing loads here, so there is no load to stop.</summary>
        public void StopLoading()
        {
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        private readonly Dictionary<string, List<string>> cookies = new Dictionary<string, List<string>>();

        private CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        public bool HasCookies
        {
            get { lock (cookies) return cookies.Values.Any(c => c.Count > 0); }
        }

        /// <summary>Sets "name=value[; attributes]" for the url's host, replacing a cookie of the same name.</summary>
        public void SetCookie(string url, string value)
        {
            string pair = value.Split(';')[0].Trim();
            string name = pair.Split('=')[0];
            lock (cookies)
            {
                if (!cookies.TryGetValue(HostOf(url), out var list))
                {
                    list = new List<string>();
                    cookies.Add(HostOf(url), list);
                }
                list.RemoveAll(c => c.Split('=')[0] == name);
                list.Add(pair);
            }
        }

        /// <summary>"name=value; ..." of the url's host; null when it has none.</summary>
        public string GetCookie(string url)
        {
            lock (cookies)
            {
                return cookies.TryGetValue(HostOf(url), out var list) && list.Count > 0 ? string.Join("; ", list) : null;
            }
        }

        /// <summary>Removes every cookie; the callback (may be null) is not told here.</summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
            RemoveAllCookie();
        }

        public void RemoveAllCookie()
        {
            lock (cookies) cookies.Clear();
        }

        /// <summary>Cookies are kept in memory only here, so there is nothing to write.</summary>
        public void Flush()
        {
        }

        private static string HostOf(string url) =>
            System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri) ? uri.Host : url;
    }
}
