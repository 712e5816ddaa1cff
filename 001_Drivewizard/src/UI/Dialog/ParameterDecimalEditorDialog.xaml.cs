using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// パラメータ少数入力ダイアログ
    /// パラメータ編集ダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDecimalEditorDialog : DialogBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterDecimalEditorDialog()
        {
            // InitializeComponent must run first so the XAML-declared controls exist before use.
            // Builds the keypad from XAML; its buttons send "0"-"9", ".", "-/+", "X", "MIN",
            // "DEFAULT", "MAX" to InputButtonCommand.
            InitializeComponent();
        }
    }
}
