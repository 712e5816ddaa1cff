/*
 * Defines a dialog whose layout comes from XAML compiled at build time, so its constructor only
 * loads that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// トレースバックトリガ設定画面のダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracebackTriggerSettingDialog : DialogBase
    {
        public TracebackTriggerSettingDialog()
        {
            // Named XAML controls stay null until this call builds them.
            InitializeComponent();
        }
    }
}
