/*
 * Code-behind for a page that builds its compiled XAML layout and notifies its setup-wizard view
 * model whenever the page's layout changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupWizardHtmlSelect : ContentBase
    {
        public SetupWizardHtmlSelect()
        {
            InitializeComponent();
            // Layout can change repeatedly, so Loaded may run more than once per page, not only on
            // first display.
            LayoutChanged += (sender, e) => (GetViewModel() as SetupWizardHtmlSelectViewModel).Loaded();
        }
    }
}
