/*
 * Dialog whose content is declared in XAML, compiled at build time and loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescriptionDialog : DialogBase
    {
        public DescriptionDialog()
        {
            // Builds the controls declared in the XAML; without this call the dialog shows none of
            // them.
            InitializeComponent();
        }
    }
}
