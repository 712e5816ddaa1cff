/*
 * Code-behind for a compiled XAML dialog built on DialogBase, with its layout defined in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// データバックアップに関するダイアログ
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupInformationDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
    {
        public BackupInformationDialog()
        {
            // Builds the dialog's elements from the paired XAML markup.
            InitializeComponent();
        }
    }
}
