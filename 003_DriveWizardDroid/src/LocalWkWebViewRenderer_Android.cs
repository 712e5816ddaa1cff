/*
 * Hosts the in-app browser: it loads the element's start URL into the Android WebView and lets the
 * Forms element drive it through MessagingCenter messages. Link taps go through
 * ShouldOverrideUrlLoadingCommon, which hands pages named in ReqHtmlList to the element's
 * UrlAction instead of loading them. MyWebViewClient and MyWebChromeClient drive one progress bar
 * drawn over the page and report back/forward availability after each load. The element's
 * IsDisposed flag is raised on first attachment and on Dispose, and OnLayout clears it through a
 * one-shot 200 ms timer guarded by clrDisposeLockObj.
 */
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DriveWizard.Droid;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(DriveWizard.UI.Control.DwLocalWkWebView), typeof(LocalWkWebViewRenderer_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// DriveWizard内部ブラウザレンダラー(Android)
    /// </summary>
    class LocalWkWebViewRenderer_Android : WebViewRenderer
    {
        /// <summary>
        /// Tag passed to LogUtil, taken from the class name.
        /// </summary>
        private static readonly string logTag = typeof(LocalWkWebViewRenderer_Android).Name;

        /// <summary>
        /// Typed view of Element; it is null when the element is not a DwLocalWkWebView, which is
        /// why OnElementChanged returns early in that case.
        /// </summary>
        public UI.Control.DwLocalWkWebView DwLocalWkWebView => Element as UI.Control.DwLocalWkWebView;
        /// <summary>
        /// One-shot timer started by OnLayout that clears IsDisposed; it is null when no clear is
        /// pending. It is read and replaced only under clrDisposeLockObj because its callback runs
        /// on a thread-pool thread.
        /// </summary>
        private Timer clrDisposeTimer;
        /// <summary>
        /// Lock shared by OnLayout, the timer callback and Dispose, so that one of them cannot
        /// change or dispose the timer while another is doing so.
        /// </summary>
        private Object clrDisposeLockObj;

        /// <summary>
        /// Context used to build the progress bar and to start activities in OpenUriApplication.
        /// </summary>
        private Context mContext;
        /// <summary>
        /// Parsed once from the element's source; its string form is used for the first load and is
        /// handed to MyWebViewClient.
        /// </summary>
        private Android.Net.Uri mStartUri;

        /// <summary>
        /// HTTリクエストが必要なページのリスト
        /// </summary>
        private readonly List<string> ReqHtmlList;

        /// <summary>
        /// リクエストURL実行ハンドラー
        /// </summary>
        private Action<string> reqUrlAction;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public LocalWkWebViewRenderer_Android(Context context) : base(context)
        {
            clrDisposeLockObj = new Object();
            // Substrings matched against each requested URL; a URL containing any of them goes to
            // reqUrlAction instead of loading in the WebView.
            ReqHtmlList = new List<string> { "old_get_value", "old_set_value", "new_get_value", "new_set_value", "start_autotuning", "end_setupwizard" };
        }

        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null || DwLocalWkWebView == null)
                return;

            // The flag is raised only on first attachment, when there is no previous element; the
            // next layout pass then starts the timer that clears it.
            if (e.OldElement == null)
                DwLocalWkWebView.IsDisposed = true;

            mContext = Context;

            // The element posts JavaScript here. CallHtml queues the evaluation with
            // BeginInvokeOnMainThread, so it runs on the main thread whichever thread sent the
            // message.
            MessagingCenter.Subscribe<UI.Control.DwLocalWkWebView, string>(this, "RendererResult", (sender, arg) =>
            {
                CallHtml(arg);
            });

            // Loads the given URL straight into the native WebView instead of through the
            // element's Source.
            MessagingCenter.Subscribe<UI.Control.DwLocalWkWebView, string>(this, "RendererLoadUrl", (sender, arg) =>
            {
                Control.LoadUrl(arg);
            });

            var source = DwLocalWkWebView.Source as UrlWebViewSource;
            // The start page must be given as a UrlWebViewSource; its Url is parsed here.
            mStartUri = Android.Net.Uri.Parse(source.Url);
            // The delegate is captured once here, so a UrlAction assigned to the element later is
            // not seen by ShouldOverrideUrlLoadingCommon.
            reqUrlAction = DwLocalWkWebView.UrlAction;

            //HTMLファイルの読み込み
            Control.LoadUrl(mStartUri.ToString());

            //プログレスバー実装
            var progressBar = new Android.Widget.ProgressBar(mContext, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);
            // The same blue is applied twice, as a colour filter on the bar's drawable and as its
            // tint list.
            progressBar.ProgressDrawable.SetColorFilter(Xamarin.Forms.Color.FromHex("#004BA1").ToAndroid(), PorterDuff.Mode.SrcIn);
            progressBar.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(Xamarin.Forms.Color.FromHex("#004BA1").ToAndroid());

            // Enables DOM storage and JavaScript, scales pages to the screen width with a wide
            // viewport, allows mixed HTTP/HTTPS content, and turns on pinch zoom while hiding the
            // on-screen zoom buttons.
            Control.Settings.DomStorageEnabled = true;
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.LoadWithOverviewMode = true;
            Control.Settings.UseWideViewPort = true;
            Control.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.DisplayZoomControls = false;
            // The client receives the progress bar and two callbacks into this renderer:
            // ShouldOverrideUrlLoadingCommon decides each navigation, and FinishedLoadingAction
            // receives the history state after each page.
            Control.SetWebViewClient(new MyWebViewClient(mStartUri.ToString(), progressBar, ShouldOverrideUrlLoadingCommon, FinishedLoadingAction));
            Control.SetWebChromeClient(new MyWebChromeClient(progressBar));
            // 一番上に表示されるよう最後に追加
            ((ViewGroup)Control).AddView(progressBar, 
                                         new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 
                                                                    10));
            // The WebView does not save downloads itself; the listener hands the URL to another
            // app through a view intent.
            Control.SetDownloadListener(new MyDwonLodListener());
        }

        /// <summary>
        /// WebViewのリロードを行います。
        /// </summary>
        private void RendererReload()
        {
            Control.Reload();
            LogUtil.d(logTag, "RendererReload()");
        }

        /// <summary>
        /// WebViewにて、進む操作を行います。
        /// </summary>
        private void RendererGoForward()
        {
            Control.GoForward();
            LogUtil.d(logTag, "RendererGoForward()");
        }

        /// <summary>
        /// WebViewにて、戻る操作を行います。
        /// </summary>
        private void RendererGoBack()
        {
            Control.GoBack();
            LogUtil.d(logTag, "RendererGoBack()");
        }

        /// <summary>
        /// 指定した引数をHTMLにて実行を行います。
        /// </summary>
        /// <param name="param">引数</param>
        private void CallHtml(string param) =>
            Device.BeginInvokeOnMainThread(() => DwLocalWkWebView.EvaluateJavaScriptAsync(param));

        /// <summary>
        /// アクティビティ解放時に呼ばれます。
        /// </summary>
        /// <param name="disposing">解放時の状態フラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Both message handlers are removed first, so no later message reaches a renderer
            // whose WebView is being released.
            MessagingCenter.Unsubscribe<UI.Control.DwLocalWkWebView, string>(this, "RendererResult");
            MessagingCenter.Unsubscribe<UI.Control.DwLocalWkWebView, string>(this, "RendererLoadUrl");

            // Any pending clear is cancelled under the lock; the timer callback checks for null,
            // so one that runs afterwards returns without touching the flag.
            lock (clrDisposeLockObj)
            {
                clrDisposeTimer?.Dispose();
                clrDisposeTimer = null;
            }

            // The flag is raised after the timer is gone, so nothing in this renderer clears it
            // again.
            DwLocalWkWebView.IsDisposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// 共通の遷移先指定処理
        /// </summary>
        /// <param name="reqUrl">遷移先URL</param>
        /// <returns>WebViewの履歴に残数(true)</returns>
        private bool ShouldOverrideUrlLoadingCommon(string reqUrl)
        {
            LogUtil.d(logTag, string.Format("ShouldOverrideUrlLoadingCommon() URL:{0}", reqUrl));
            // Example: a URL containing "start_autotuning" matches the fifth entry, goes to
            // reqUrlAction and returns true, so the WebView skips it. A URL that matches no entry
            // becomes the element's Source, and returning false lets the WebView load it. Matching
            // is a case-sensitive substring search.
            foreach (var item in ReqHtmlList)
            {
                if (0 <= reqUrl.IndexOf(item))
                {   // 指定したページはHTTPリクエストで通信を行う
                    reqUrlAction?.Invoke(reqUrl);
                    return true;
                }
            }

            // Keeps the element's Source in step with the page the WebView is about to show.
            DwLocalWkWebView.Source = reqUrl;
            return false;
        }

        /// <summary>
        /// インテントでの呼出し処理
        /// </summary>
        /// <param name="uri">指定URI</param>
        /// <returns>インテントの起動結果</returns>
        private bool OpenUriApplication(Android.Net.Uri uri)
        {
            // Stays true unless StartActivity throws, so having no app that can handle the URI
            // gives false instead of an exception.
            var rtnIntent = true;
            var intent = new Intent();
            intent.SetAction(Intent.ActionView);
            // SetDataAndNormalize lower-cases the URI scheme before setting it as the intent's
            // data.
            intent.SetDataAndNormalize(uri);

            try
            {
                mContext.StartActivity(intent);
            }
            catch
            {
                rtnIntent = false;
            }

            return rtnIntent;
        }

        /// <summary>
        /// 初回の読み込み動作を制御する処理
        /// </summary>
        /// <param name="canGoBack">戻る操作の是非</param>
        /// <param name="canGoForward">進む操作の是非</param>
        private void FinishedLoadingAction(bool canGoBack, bool canGoForward)
        {
            // Called by MyWebViewClient after each page finishes; it copies the WebView's history
            // state onto the element and skips this once the element is gone.
            if (DwLocalWkWebView != null)
            {
                DwLocalWkWebView.DwCanGoBack = canGoBack;
                DwLocalWkWebView.DwCanGoForward = canGoForward;
            }
        }

        /// <summary>
        /// レイアウトの作り直し時に呼ばれます。
        /// </summary>
        /// <param name="changed">レイアウト作られるかどうか</param>
        /// <param name="l">左</param>
        /// <param name="t">上</param>
        /// <param name="r">右</param>
        /// <param name="b">下</param>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Each layout pass while the flag is raised restarts the 200 ms timer, so the flag
            // clears only after 200 ms with no layouts; for example, passes at 0 and 150 ms clear
            // it at about 350 ms.
            if (DwLocalWkWebView.IsDisposed)
            {
                // Timer callback, run on a thread-pool thread; it clears the flag and releases the
                // timer that fired it.
                void ClrWkWebView(object state)
                {
                    lock(clrDisposeLockObj)
                    {
                        // Null means Dispose has already released the timer, so the flag is left
                        // raised.
                        if (clrDisposeTimer == null)
                            return;
                        // Stopped before disposal so that it cannot fire again.
                        clrDisposeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        DwLocalWkWebView.IsDisposed = false;
                        // 後始末です、一旦timerを止めて
                        clrDisposeTimer.Dispose();
                        clrDisposeTimer = null;
                    }
                }

                lock (clrDisposeLockObj)
                {
                    // Any earlier timer is stopped and disposed before a new one replaces it,
                    // which leaves at most one pending clear.
                    if (clrDisposeTimer != null)
                    {
                        clrDisposeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        clrDisposeTimer.Dispose();
                    }
                    // Due in 200 ms with an infinite period, so it fires at most once.
                    clrDisposeTimer = new Timer(ClrWkWebView, null, 200, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// ページ読み込みを扱うクライアント
        /// </summary>
        private class MyWebViewClient : WebViewClient
        {
            private string mUrl;
            private Android.Widget.ProgressBar mProgressBar;
            /// <summary>
            /// Decides each navigation; a true result cancels the WebView's own load.
            /// </summary>
            private Func<string, bool> mUrlLoadingAction;
            private Action<bool, bool> mLoadFinishedAction;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="url">開始URL</param>
            /// <param name="progressBar">プログレスバー</param>
            /// <param name="loadingAction">遷移先指定処理</param>
            /// <param name="finishedAction">読み込み完了時の処理</param>
            public MyWebViewClient(string url, Android.Widget.ProgressBar progressBar, Func<string, bool> loadingAction, Action<bool, bool> finishedAction)
            {
                mUrl = url;
                mProgressBar = progressBar;
                mUrlLoadingAction = loadingAction;
                mLoadFinishedAction = finishedAction;
            }

            /// <summary>
            /// ページ読み込み完了時の処理
            /// </summary>
            /// <param name="view">WebView</param>
            /// <param name="url">URL</param>
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Hides the bar when a page finishes; OnPageStarted shows it again for the next
                // load.
                mProgressBar.Visibility = ViewStates.Gone;
                if (mLoadFinishedAction != null)
                {
                    // Reports history state after every load, so back and forward controls match
                    // the page now shown.
                    mLoadFinishedAction(view.CanGoBack(), view.CanGoForward());
                }
            }

            /// <summary>
            /// ページ読み込み開始時の処理
            /// </summary>
            /// <param name="view">WebView</param>
            /// <param name="url">URL</param>
            /// <param name="favicon">アイコン</param>
            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                mProgressBar.Visibility = ViewStates.Visible;
            }

            /// <summary>
            /// 遷移先指定処理(旧API)
            /// </summary>
            /// <param name="view">WebView</param>
            /// <param name="url">遷移先URL</param>
            /// <returns>遷移を抑止する場合true</returns>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                // From Android 7.0 (API 24) the WebView calls the IWebResourceRequest overload
                // instead, so this string overload only does work on older versions and otherwise
                // lets the load proceed.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    return false;
                }
                if (mUrlLoadingAction != null)
                {
                    return mUrlLoadingAction(url);
                }
                return base.ShouldOverrideUrlLoading(view, url);
            }

            /// <summary>
            /// 遷移先指定処理
            /// </summary>
            /// <param name="view">WebView</param>
            /// <param name="request">リクエスト</param>
            /// <returns>遷移を抑止する場合true</returns>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                // Only the request's URL is used, so navigations on every API level reach the same
                // ShouldOverrideUrlLoadingCommon check.
                var reqUrl = request.Url.ToString();
                if (mUrlLoadingAction != null)
                {
                    return mUrlLoadingAction(reqUrl);
                }
                return base.ShouldOverrideUrlLoading(view, request);
            }
        }

        /// <summary>
        /// 読み込み進捗を扱うクライアント
        /// </summary>
        private class MyWebChromeClient : WebChromeClient
        {
            private Android.Widget.ProgressBar mProgressBar;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="progressBar">プログレスバー</param>
            public MyWebChromeClient(Android.Widget.ProgressBar progressBar)
            {
                mProgressBar = progressBar;
            }

            /// <summary>
            /// 進捗変更時の処理
            /// </summary>
            /// <param name="view">WebView</param>
            /// <param name="newProgress">進捗</param>
            public override void OnProgressChanged(Android.Webkit.WebView view, int newProgress)
            {
                // Any exception raised while updating the bar is caught and discarded, leaving the
                // bar at its previous value.
                try
                {
                    base.OnProgressChanged(view, newProgress);
                    // newProgress runs from 0 to 100, which matches the bar's default maximum.
                    mProgressBar.Progress = newProgress;
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// ファイル選択時の処理
            /// </summary>
            /// <param name="webView">WebView</param>
            /// <param name="filePathCallback">コールバック</param>
            /// <param name="fileChooserParams">パラメータ</param>
            /// <returns>処理結果</returns>
            public override bool OnShowFileChooser(Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
            {
                return base.OnShowFileChooser(webView, filePathCallback, fileChooserParams);
            }
        }

        /// <summary>
        /// ダウンロードを外部アプリで開くリスナー
        /// </summary>
        private class MyDwonLodListener : Java.Lang.Object, IDownloadListener
        {
            private static readonly string logTag = typeof(MyDwonLodListener).Name;

            /// <summary>
            /// ダウンロード開始時の処理
            /// </summary>
            /// <param name="url">URL</param>
            /// <param name="userAgent">ユーザーエージェント</param>
            /// <param name="contentDisposition">コンテンツ情報</param>
            /// <param name="mimetype">MIMEタイプ</param>
            /// <param name="contentLength">サイズ</param>
            public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
            {
                // Starts the viewer from the app's MainActivity instance; Android chooses which
                // app handles the URL.
                var activity = MainActivity.Instance;
                var intent = new Intent();
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndNormalize(Android.Net.Uri.Parse(url));

                try
                {
                    activity.StartActivity(intent);
                }
                catch (Exception e)
                {
                    // When no app can open the URL, the failure is only logged and the download is
                    // not handled.
                    LogUtil.e(logTag, "OnDownloadStart() Exception:", e);
                }
            }
        }
    }
}
