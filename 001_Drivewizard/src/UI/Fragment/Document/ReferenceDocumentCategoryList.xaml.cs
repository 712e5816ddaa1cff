/*
 * Code-behind for a view built from XAML compiled at build time; it adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceDocumentCategoryList : ContentBase
    {
        public ReferenceDocumentCategoryList()
        {
            // Builds the layout declared in the paired XAML; without this call that layout is
            // never created.
            InitializeComponent();
        }
    }
}
