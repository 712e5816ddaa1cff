/*
 * Hosts a DwWkWebView in a native Android WebView. When the element is attached, the renderer sets
 * a session cookie, loads the source URL, configures the view and connects client callbacks back
 * to itself. Reload, forward and back requests come from shared code as MessagingCenter messages;
 * they are subscribed in OnElementChanged and removed in Dispose. MyWebViewClient asks
 * ShouldOverrideUrlLoadingCommon whether a navigation may stay in the WebView and reports back and
 * forward availability through FinishedLoadingAction, while MyWebChromeClient moves the shared
 * progress bar. Links that leave the start host, non-web schemes and downloads are passed to other
 * apps through an ACTION_VIEW intent.
 */
using System;
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using DriveWizard.Droid.Utils;
using DriveWizard.UI.Control;
using DriveWizard.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ProgressBar = Android.Widget.ProgressBar;
using WebView = Android.Webkit.WebView;

namespace DriveWizard.Droid
{
    /// <summary>
    /// WkWebView の操作(Android固有)
    /// </summary>
    class WkWebViewRenderer_Android : WebViewRenderer
    {
        private static readonly string logTag = typeof(WkWebViewRenderer_Android).Name;

        /// <summary>
        /// This is null when the attached element is not a DwWkWebView, so the methods that read it
        /// check for null first.
        /// </summary>
        public DwWkWebView DwWkWebView => Element as DwWkWebView;

        private Context mContext;
        /// <summary>
        /// The host of this start address decides which later navigations stay inside the WebView.
        /// </summary>
        private Android.Net.Uri mStartUri;

        public WkWebViewRenderer_Android(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // Setup waits until both the native control and a DwWkWebView element exist. The same
            // check skips the call made when the element is detached and Element becomes null.
            if (Control is null || DwWkWebView is null)
            {
                return;
            }
            mContext = Context;

            // This renderer is the subscriber, so Dispose must remove the same three message
            // names. No source filter is given, so a message from any DwWkWebView acts on this
            // control.
            MessagingCenter.Subscribe<DwWkWebView>(this, "RendererReload", (sender) => RendererReload());
            MessagingCenter.Subscribe<DwWkWebView>(this, "RendererGoForward", (sender) => RendererGoForward());
            MessagingCenter.Subscribe<DwWkWebView>(this, "RendererGoBack", (sender) => RendererGoBack());


            // The source must be a UrlWebViewSource; with any other source, as yields null and
            // reading Url on the next line throws.
            var urlWebViewSource = (DwWkWebView.Source as UrlWebViewSource);
            mStartUri = Android.Net.Uri.Parse(urlWebViewSource.Url);
            // The cookie is set before LoadUrl so that the first request already carries it.
            SetCookie(mStartUri.ToString());

            Control.LoadUrl(mStartUri.ToString());

            // Both clients share one progress bar: the chrome client sets its value, and the web
            // view client shows it when a page starts and hides it when the page finishes.
            var progressBar = new ProgressBar(mContext, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);
            progressBar.ProgressDrawable.SetColorFilter(Xamarin.Forms.Color.FromHex("#004BA1").ToAndroid(), PorterDuff.Mode.SrcIn);
            progressBar.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Color.FromHex("#004BA1").ToAndroid());

            Control.Settings.DomStorageEnabled = true;
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.LoadWithOverviewMode = true;
            Control.Settings.UseWideViewPort = true;
            Control.Settings.MixedContentMode = MixedContentHandling.CompatibilityMode;
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.DisplayZoomControls = false;

            Control.SetWebViewClient(new MyWebViewClient(mStartUri.ToString(), progressBar, ShouldOverrideUrlLoadingCommon, FinishedLoadingAction));
            Control.SetWebChromeClient(new MyWebChromeClient(progressBar));

            // The bar is added as a child of the WebView, full width and 10 pixels tall.
            Control.AddView(progressBar, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, 10));
            Control.SetDownloadListener(new MyDwonLodListener());

        }

        /// <summary>
        /// WebView のリロード
        /// </summary>
        private void RendererReload()
        {
            Control.Reload();
            LogUtil.d(logTag, "RendererReload()");
        }

        /// <summary>
        /// WebView の進む処理
        /// </summary>
        private void RendererGoForward()
        {
            Control.GoForward();
            LogUtil.d(logTag, "RendererGoForward()");
        }

        /// <summary>
        /// WebView の戻る処理
        /// </summary>
        private void RendererGoBack()
        {
            Control.GoBack();
            LogUtil.d(logTag, "RendererGoBack()");
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the subscriptions made in OnElementChanged before base disposal, so messages
            // no longer reach a disposed control.
            MessagingCenter.Unsubscribe<DwWkWebView>(this, "RendererReload");
            MessagingCenter.Unsubscribe<DwWkWebView>(this, "RendererGoForward");
            MessagingCenter.Unsubscribe<DwWkWebView>(this, "RendererGoBack");

            base.Dispose(disposing);
        }

        /// <summary>
        /// Cookie を設定する
        /// </summary>
        /// <param name="url"></param>
        private void SetCookie(string url)
        {
            CookieContainer cookies = null;
            // The code only checks Cookies for null and never reads what it holds, so a non-null
            // container just turns cookie setup on.
            if (DwWkWebView != null)
            {
                cookies = DwWkWebView.Cookies;
            }
            if (cookies != null)
            {
                CookieManager cookieManager = CookieManager.Instance;

                var pref = new PreferenceUtil();
                // API level 19 is the dividing line: levels 20 and above use RemoveAllCookies and
                // Flush, and lower levels use the older RemoveAllCookie.
                if (19 < (int)Build.VERSION.SdkInt)
                {
                    if (cookieManager.HasCookies)
                    {
                        cookieManager.RemoveAllCookies(null);
                    }

                    string ticket = pref.GetTicket();
                    // Existing cookies are cleared first, so this one, whose value comes from
                    // PreferenceUtil, is the only cookie for the URL.
                    cookieManager.SetCookie(url, string.Format("iPlanetDirectoryPro=" + ticket));

                    cookieManager.Flush();
                }
                else
                {
                    if (cookieManager.HasCookies)
                    {
                        cookieManager.RemoveAllCookie();
                    }

                    string ticket = pref.GetTicket();
                    cookieManager.SetCookie(url, string.Format("iPlanetDirectoryPro=" + ticket));
                }

                // The cookie is read back only to log whether it was stored; the result does not
                // change what happens.
                var gotCookie = cookieManager.GetCookie(url);
                if (!string.IsNullOrEmpty(gotCookie))
                {
                    LogUtil.d(logTag, "OnElementChanged() cookie set");
                }
            }
        }

        /// <summary>
        /// ユーザ操作で URL を読み込む場合に実行するコールバック
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool ShouldOverrideUrlLoadingCommon(String url)
        {
            // Returning true lets the WebView load the URL itself; false means the URL was already
            // opened in another app.
            if (DwWkWebView is null)
            {
                return true;
            }

            if (DwWkWebView.WebPageKind == EnumWebPageKind.HELP_WEB)   // ヘルプを開くとき場合はそのまま開くだけなので、条件の最初で判定する。
            {
                return true;
            }

            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            if (DwWkWebView.WebPageKind == EnumWebPageKind.WEBKAT_WEB || DwWkWebView.WebPageKind == EnumWebPageKind.WEBKAT_WEB_WITHOUT_AUTH)
            {
                // A URL is sent to another app when its text does not contain the start host
                // anywhere, or when its scheme contains neither http nor https. For example, a
                // mailto: link on a WEBKAT page fails the scheme test and goes to
                // OpenUriApplication.
                if (!uri.ToString().Contains(mStartUri.Host) || (!uri.Scheme.Contains("http") && !uri.Scheme.Contains("https")))
                {
                    // Loading stops before the hand-off. If no app takes the intent, the code
                    // falls through and returns true, so the WebView tries the URL itself.
                    Control.StopLoading();
                    if (OpenUriApplication(uri))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// ユーザ操作で URL を読み込む場合の事前アクション
        /// </summary>
        /// <param name="uri"></param>
        private bool OpenUriApplication(Android.Net.Uri uri)
        {
            bool status = true;

            Intent intent = new Intent();
            intent.SetAction(Intent.ActionView);
            // SetDataAndNormalize lower-cases the URI scheme before the intent is resolved.
            intent.SetDataAndNormalize(uri);   // URIを渡す

            try
            {
                mContext.StartActivity(intent); // ユーザ操作で URL を読み込む場合は、最後は他のアプリの起動に任せる
            }
            catch
            {
                // Any failure, such as no activity able to handle the URI, is reported as false.
                status = false;
            }

            return status;
        }

        /// <summary>
        /// 戻る進む操作可、不可を画面に通知させる
        /// </summary>
        /// <param name="canGoBack"></param>
        /// <param name="canGoForward"></param>
        private void FinishedLoadingAction(bool canGoBack, bool canGoForward)
        {
            // Runs after each finished page, so shared UI can enable or disable its back and
            // forward controls from DwCanGoBack and DwCanGoForward.
            if (DwWkWebView != null)
            {
                DwWkWebView.DwCanGoBack = canGoBack;
                DwWkWebView.DwCanGoForward = canGoForward;
            }
        }

        /// <summary>
        /// WicWebView の 実行時コールバックアクションを規定
        /// </summary>
        private class MyWebViewClient : WebViewClient
        {
            private string mUrl;
            private ProgressBar mProgressBar;
            private Func<string, bool> mUrlLoadingAction;
            private Action<bool, bool> mLoadFinishedAction;

            /// <summary>
            /// コールバックアクション用変数をセットする。
            /// </summary>
            /// <param name="url"></param>
            /// <param name="progressBar"></param>
            /// <param name="loadingAction"></param>
            /// <param name="finishedAction"></param>
            public MyWebViewClient(string url, ProgressBar progressBar, Func<string, bool> loadingAction, Action< bool, bool> finishedAction)
            {
                mUrl = url;
                mProgressBar = progressBar;
                mUrlLoadingAction = loadingAction;
                mLoadFinishedAction = finishedAction;
            }

            /// <summary>
            /// URL の読み込み完了時のコールバック
            /// </summary>
            /// <param name="view"></param>
            /// <param name="url"></param>
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                mProgressBar.Visibility = Android.Views.ViewStates.Gone;

                if (mLoadFinishedAction != null)
                {
                    mLoadFinishedAction(view.CanGoBack(), view.CanGoForward());
                }
            }

            /// <summary>
            /// URL の読み込み開始時のコールバック
            /// </summary>
            /// <param name="view"></param>
            /// <param name="url"></param>
            /// <param name="favicon"></param>
            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                mProgressBar.Visibility = Android.Views.ViewStates.Visible;
            }

            /// <summary>
            /// URLを読み込むときのコールバック
            /// </summary>
            /// <param name="view"></param>
            /// <param name="request"></param>
            /// <returns>　true：WebView で読み込む　　false：WebView 内で読み込まない</returns>
            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                var uriString = request.Url.ToString();

                // ユーザ操作で URL を読み込む場合に実行するコールバック
                if (mUrlLoadingAction != null)
                {
                    // For WebViewClient, returning true cancels loading in the WebView. So true is
                    // returned exactly when the callback has opened the URL elsewhere; otherwise
                    // the base decides, and the base lets the WebView load the URL.
                    if(!mUrlLoadingAction(uriString))
                    {
                        return true;
                    }
                }

                return base.ShouldOverrideUrlLoading(view, request);
            }
        }

        /// <summary>
        /// WebChrome の実行時コールバックアクションを規定
        /// </summary>
        private class MyWebChromeClient : WebChromeClient
        {
            ProgressBar mProgressBar;

            /// <summary>
            /// プログレスバーをセットする。
            /// </summary>
            /// <param name="progressBar"></param>
            public MyWebChromeClient(ProgressBar progressBar)
            {
                mProgressBar = progressBar;
            }

            /// <summary>
            /// 進捗バーの変更コールバック
            /// </summary>
            /// <param name="view"></param>
            /// <param name="newProgress"></param>
            public override void OnProgressChanged(WebView view, int newProgress)
            {
                // Any exception while updating the progress bar is swallowed, so it never
                // interrupts page loading.
                try
                {
                    base.OnProgressChanged(view, newProgress);
                    mProgressBar.Progress = newProgress;
                }
                catch (Exception)
                {
                }

            }

            /// <summary>
            /// ファイルチューザー起動コールバック
            /// </summary>
            /// <param name="webView"></param>
            /// <param name="filePathCallback"></param>
            /// <param name="fileChooserParams"></param>
            /// <returns></returns>
            public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
            {
                // The base does not show a chooser; it returns false.
                return base.OnShowFileChooser(webView, filePathCallback, fileChooserParams);
            }

        }

        /// <summary>
        /// WebView ダウンロードファイルリスナー
        /// </summary>
        private class MyDwonLodListener : Java.Lang.Object, IDownloadListener
        {
            private static readonly string logTag = typeof(MyDwonLodListener).Name;

            public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
            {
                // The download is not fetched here. The running MainActivity, not the renderer
                // context, hands its URL to another app with ACTION_VIEW.
                MainActivity activity = MainActivity.Instance;
                Intent intent = new Intent();
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndNormalize(Android.Net.Uri.Parse(url));   // URIを渡す
                try
                {
                    activity.StartActivity(intent); // ユーザ操作で URL を読み込む場合は、最後は他のアプリの起動に任せる
                }
                catch (Exception e)
                {
                    // If no app can be started, for example because none handles the URL, the
                    // error is logged and the download is dropped.
                    LogUtil.e(logTag, "OnDownloadStart() Exception:", e);
                }
            }
        }
    }
}
