/*
 * Dialog page built on DialogBase, with its whole layout declared in XAML that is compiled at
 * build time.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionInformationDialog : DialogBase
    {
        public VersionInformationDialog()
        {
            // Builds the XAML-declared elements; named controls are null until this call has run.
            InitializeComponent();
        }
    }
}
