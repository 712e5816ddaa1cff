/*
 * Settings page that builds its XAML content and calls Loaded on the view model from GetViewModel
 * whenever its layout changes.
 */
using DriveWizard.UI.Control;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : Ixbeza.Xamarin.Framework.Base.ContentBase
    {
        public Settings()
        {
            InitializeComponent();
            // Loaded can run on every layout change rather than once, and nothing happens unless
            // the view model is a SettingsViewModel.
            LayoutChanged += (sender, e) =>
            {
                if (this.GetViewModel() is SettingsViewModel)
                {
                    (this.GetViewModel() as SettingsViewModel).Loaded();
                }
            };
        }
    }
}
