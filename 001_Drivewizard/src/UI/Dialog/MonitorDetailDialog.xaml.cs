/*
 * Declares a dialog deriving from DialogBase whose XAML is compiled at build time, and whose
 * constructor only builds the view that the markup defines.
 */
using DriveWizard.UI.Control;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;


namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// モニター詳細情報ダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonitorDetailDialog : DialogBase
    {
        // コンストラクタ
        public MonitorDetailDialog()
        {
            // Creates the controls declared in the paired XAML file; without this call the dialog
            // would have no content.
            InitializeComponent();
        }
    }
}
