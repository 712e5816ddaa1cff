/*
 * Code-behind for a XAML view compiled at build time, whose constructor only loads the
 * markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceDocumentHistoryListIndex
    {
        public ReferenceDocumentHistoryListIndex()
        {
            // Builds the XAML-defined elements; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
