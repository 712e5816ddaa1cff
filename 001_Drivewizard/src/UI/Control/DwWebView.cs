/*
 * A WebView with one bindable flag, IsEnableScroll, defaulting to true; the class stores the flag
 * but applies nothing itself.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class DwWebView : WebView
    {
        public static readonly BindableProperty IsEnableScrollProperty =
            BindableProperty.Create("IsEnableScroll",
                                    typeof(bool),
                                    typeof(DwWebView),
                                    true, BindingMode.OneWay);
        public bool IsEnableScroll
        {
            set { SetValue(IsEnableScrollProperty, value); }
            get { return (bool)GetValue(IsEnableScrollProperty); }
        }
    }
}
