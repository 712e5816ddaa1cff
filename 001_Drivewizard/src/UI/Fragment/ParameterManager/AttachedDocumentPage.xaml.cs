/*
 * Code-behind for a XAML-compiled ContentView; the constructor only loads the markup declared for
 * this view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachedDocumentPage : ContentView
    {
        public AttachedDocumentPage()
        {
            InitializeComponent();
        }
    }
}
