/*
 * Code-behind for the license dialog view; its constructor only builds the layout declared in the
 * paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// ライセンスダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseDialog : DialogBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseDialog()
        {
            InitializeComponent();
        }
    }
}
