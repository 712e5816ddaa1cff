/*
 * Pairs a compiled-XAML page with an empty view model that inherits everything from its base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;
using Prism.Mvvm;
using Prism.Services;

using CarouselView.FormsPlugin.Abstractions;

namespace DriveWizard.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlickMenuPage : FlickMenuPageBase
    {
        public FlickMenuPage()
        {
            // Builds the page from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }

    public class FlickMenuPageViewModel : FlickMenuPageViewModelBase
    {
    }
}
