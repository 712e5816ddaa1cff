using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// パラメータ少数入力ダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDecimalEditorDialog : DialogBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterDecimalEditorDialog()
        {
            // Builds the keypad from XAML; its buttons send "0"-"9", ".", "-/+", "X", "MIN",
            // "DEFAULT", "MAX" to InputButtonCommand.
            InitializeComponent();
        }
    }
}
