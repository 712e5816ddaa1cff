/*
 * Configures Android web views only for DwWebView elements that have scrolling turned off. On
 * first attach it enables JavaScript and pinch zoom without on-screen zoom buttons, hides
 * scrollbars, lays content out in one column and swallows drag gestures. It then installs a client
 * that, after each page load, copies the content height into the element's HeightRequest. Any
 * other element keeps the default renderer behaviour.
 */
using Android.Content;
using Android.Views;
using Android.Webkit;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    /// <summary>
    /// WebView の操作(共通)
    /// </summary>
    class WebViewRenderer_Android : WebViewRenderer
    {
        /// <summary>
        /// The current element, kept so the same instance can be handed to the client that later
        /// sets its height.
        /// </summary>
        private DwWebView mDwWebView;

        public WebViewRenderer_Android(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            mDwWebView = e.NewElement as DwWebView;
            // Everything below applies only to a DwWebView whose scrolling is disabled.
            if (mDwWebView is null || mDwWebView.IsEnableScroll)
            {
                return;
            }

            // A null OldElement means this renderer is attaching for the first time. Settings, the
            // Touch handler and the client are therefore added once rather than stacked on every
            // element change.
            if (e.OldElement == null)
            {
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = false;
                if (!mDwWebView.IsEnableScroll)
                {
                    Control.VerticalScrollBarEnabled = false;
                    Control.HorizontalScrollBarEnabled = false;
                    Control.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                    Control.Touch += OnTouch;
                }
                Control.SetWebViewClient(new DwWebViewClient(mDwWebView));
            }
        }

        void OnTouch(object sender, TouchEventArgs e)
        {
            // Only Move is marked handled, so drags never pan the native view. Down, Up and other
            // actions still reach it, so taps work.
            e.Handled = e.Event.Action == MotionEventActions.Move;
        }

        /// <summary>
        /// WebView の実行時コールバックアクションを規定
        /// </summary>
        private class DwWebViewClient : WebViewClient
        {
            private readonly DwWebView mDwWebView;

            public DwWebViewClient(DwWebView dwWebView)
            {
                mDwWebView = dwWebView;
            }

            /// <summary>
            /// Because the method is async void, control returns to Android at the first await. The
            /// base call then runs after the polling ends.
            /// </summary>
            public async override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                //WebView の描画が終わる前に、Height を取得し、 MainScriptPage の WebView の HeightRequest を設定し直す。
                //以前は、RendererReload() など、 WebView のロードの前に、表示したいコンテンツ文字列をセットして表示する方式だったため、
                //WebView のロードの後に表示したいコンテンツ文字列をセットする方式をとった。
                //表示したいコンテンツ文字列をセットするときに、WebView のロードが終了しているため、
                //下記のように，比較的短い Delay を置くと、表示したいコンテンツ文字列が完全に表示される前に、 Height を取得してしまっていた。
                //そのため、WebView のロードが終了する前に Height を取得するよう、 Delay しながら ContentHeight が０のときループするようにした。
                //なお、ContentHeight の取得は、 WebView の描画が終わった後に実施するという方法もあるが、
                //表示したい文字列は、改行を除くと１行が一定の長さに収まるため、WebView の描画の前でも、ContentHeight が計算できる。
                //そのため、比較的早いタイミングで実施できるようにするために、今回の方法をとっている。
                if (mDwWebView != null)
                {
                    int count = 10;
                    // Polls up to 10 times, 100 ms apart, so the wait is at most about one second.
                    // If the height is nonzero on the third check, the wait is 200 ms. If it is
                    // still 0 after ten tries, HeightRequest becomes 0.
                    while (view.ContentHeight == 0 && count-- > 0)
                    {
                        await System.Threading.Tasks.Task.Delay(100);
                    }

                    // Since the view cannot scroll, the Forms layout must grow it to the full
                    // content height.
                    mDwWebView.HeightRequest = view.ContentHeight;
                }
                base.OnPageFinished(view, url);
            }
        }
    }
}
