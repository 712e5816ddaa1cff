/*
 * Page built from compiled XAML that calls its view model's Loaded whenever the page's layout
 * changes.
 */
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppHome : ContentBase
    {
        public AppHome()
        {
            InitializeComponent();
            // LayoutChanged can fire repeatedly, so Loaded may run more than once.
            this.LayoutChanged += (sender, e) =>
            {
                (GetViewModel() as AppHomeViewModel).Loaded();
            };
        }
    }
}
