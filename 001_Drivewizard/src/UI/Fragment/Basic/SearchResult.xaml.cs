/*
 * Code-behind for a build-time compiled XAML view whose constructor only loads its markup.
 */
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Basic {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResult :Ixbeza.Xamarin.Framework.Base.ContentBase{

        public SearchResult() {
            // Named XAML elements stay null until this builds them.
            InitializeComponent();
        }
    }
}
