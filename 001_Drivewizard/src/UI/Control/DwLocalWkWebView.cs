/*
 * Extends WebView with bindable navigation state, a page kind, a URL callback and a disposed flag,
 * plus methods that forward commands as MessagingCenter messages. Each method sends this instance
 * as the sender with a fixed message name, and only the URL and script methods add a string
 * argument. The view performs no navigation itself, so a command takes effect only when something
 * has subscribed for DwLocalWkWebView senders under that exact name; with no subscriber the send
 * does nothing.
 */
using System;
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// ローカルWKWebView(XAMLからViewのロードやAssemblyファイルの読み込みを行えないWKWebView)
    /// </summary>
    public class DwLocalWkWebView : WebView
    {
        #region "コンストラクタ"

        public DwLocalWkWebView() { }

        /// <summary>
        /// The string is assigned to Source through WebViewSource's implicit conversion from a URL
        /// string.
        /// </summary>
        public DwLocalWkWebView(string url)
        {
            this.Source = url;
        }

        #endregion

        #region "プロパティ"

        /// <summary>
        /// 前画面へ戻れるか
        /// </summary>
        public static readonly BindableProperty DwCanGoBackProperty =
            BindableProperty.Create(nameof(DwCanGoBack), typeof(Boolean), typeof(DwLocalWkWebView), false, BindingMode.OneWay);

        /// <summary>
        /// These two flags are plain one-way properties defaulting to false; nothing here updates
        /// them when navigation happens.
        /// </summary>
        public bool DwCanGoBack
        {
            get { return (Boolean)GetValue(DwCanGoBackProperty); }
            set { SetValue(DwCanGoBackProperty, value); }
        }

        /// <summary>
        /// 次画面へ進めるか
        /// </summary>
        public static readonly BindableProperty DwCanGoForwardProperty =
            BindableProperty.Create(nameof(DwCanGoForward), typeof(Boolean), typeof(DwLocalWkWebView), false, BindingMode.OneWay);

        public bool DwCanGoForward
        {
            get { return (Boolean)GetValue(DwCanGoForwardProperty); }
            set { SetValue(DwCanGoForwardProperty, value); }
        }

        /// <summary>
        /// テキスト区分
        /// 0 = ドキュメント, 1=ヘルプ, 2=リリースノート
        /// </summary>
        public static readonly BindableProperty WebPageKindProperty =
           BindableProperty.Create(nameof(WebPageKind), typeof(Int32), typeof(DwLocalWkWebView), 0, BindingMode.OneWay);

        public Int32 WebPageKind
        {
            get { return (Int32)GetValue(WebPageKindProperty); }
            set { SetValue(WebPageKindProperty, value); }
        }

        /// <summary>
        /// 遷移URLの処理を行うAction
        /// </summary>
        public static readonly BindableProperty UrlActionProperty =
           BindableProperty.Create(nameof(UrlAction), typeof(Action<String>), typeof(DwLocalWkWebView), null, BindingMode.OneWay);

        /// <summary>
        /// Defaults to null; nothing in this class invokes it.
        /// </summary>
        public Action<String> UrlAction
        {
            get { return (Action<String>)GetValue(UrlActionProperty); }
            set { SetValue(UrlActionProperty, value); }
        }

        /// <summary>
        /// Disposeされたことをチェックするためのフラグ
        /// </summary>
        public static readonly BindableProperty DwIsDisposedProperty =
           BindableProperty.Create(nameof(IsDisposed), typeof(bool), typeof(DwLocalWkWebView), false, BindingMode.OneWay);

        /// <summary>
        /// Registered under the name IsDisposed rather than the field's name, so bindings and
        /// styles refer to it as IsDisposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return (Boolean)GetValue(DwIsDisposedProperty); }
            set { SetValue(DwIsDisposedProperty, value); }
        }

        #endregion

        #region "メソッド"
        /// <summary>
        /// Rendererへリロード要求を送信
        /// </summary>
        public void Reload()
        {
            // Sent without an argument, so a subscriber tells the three navigation commands apart
            // only by message name.
            MessagingCenter.Send<DwLocalWkWebView>(this, "RendererReload");
        }

        /// <summary>
        /// Rendererへ次画面表示の要求を送信
        /// </summary>
        public void GoForwardWebView()
        {
            MessagingCenter.Send<DwLocalWkWebView>(this, "RendererGoForward");
        }

        /// <summary>
        /// Rendererへ前画面表示の要求を送信
        /// </summary>
        public void GoBackWebView()
        {
            MessagingCenter.Send<DwLocalWkWebView>(this, "RendererGoBack");
        }

        /// <summary>
        /// HTML文字列からJavaScriptを実行
        /// </summary>
        /// <param name="script"></param>
        public void CallHtml(string script)
        {
            // The message name is RendererResult, which does not match the method name; the script
            // string travels as the message argument.
            MessagingCenter.Send<DwLocalWkWebView, string>(this, "RendererResult", script);
        }


        /// <summary>
        /// Rendererへ遷移要求を送信
        /// </summary>
        public void LoadUrl(string url)
        {
            // Unlike the constructor, this does not set Source, so the bindable Source property
            // keeps its old value.
            MessagingCenter.Send<DwLocalWkWebView, string>(this, "RendererLoadUrl", url);
        }

        #endregion
    }
}
