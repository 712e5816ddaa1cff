using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixbeza.Xamarin.Framework.Base;
using Prism.Mvvm;
using Ixbeza.Xamarin.Framework.Interfaces;
using Ixbeza.Xamarin.Framework.DataModels;
using Ixbeza.Xamarin.Framework.Helpers;
using Ixbeza.Xamarin.Framework.ViewModels;
using Prism.Services;
using Ixbeza.Xamarin.Framework.Exceptions;

using CarouselView.FormsPlugin.Abstractions;

namespace DriveWizard.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlickMenuPage : FlickMenuPageBase
    {
        public FlickMenuPage()
        {
            // InitializeComponent builds the XAML tree, which also creates the
            // FlickMenuPageViewModel binding context, so the FlickMenu binding resolves against
            // it.
            InitializeComponent();
        }
    }

    /// <summary>
    /// Empty subclass gives the XAML a concrete type to instantiate; menu content comes entirely
    /// from the base view model.
    /// </summary>
    public class FlickMenuPageViewModel : FlickMenuPageViewModelBase
    {
    }
}
