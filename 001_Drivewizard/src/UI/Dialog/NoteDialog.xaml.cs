/*
 * Code-behind for the comment dialog; its constructor only loads the compiled XAML through
 * InitializeComponent.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// 備考登録ダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteDialog : DialogBase
    {
        public NoteDialog()
        {
            InitializeComponent();
        }
    }
}
