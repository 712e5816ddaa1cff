/*
 * A XAML page that calls Loaded on its view model whenever its layout changes, if that view model
 * is a cloud or local backup-parameter view model.
 */
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupParameter : Ixbeza.Xamarin.Framework.Base.ContentBase
    {
        public BackupParameter()
        {
            InitializeComponent();

            // This handler runs on every layout pass, so Loaded can be called many times.
            LayoutChanged += (sender, e) =>
            {
                // The cloud type is checked first; any other view model type, or none, is ignored.
                if (GetViewModel() is CloudBackupParameterViewModel)
                {
                    (GetViewModel() as CloudBackupParameterViewModel).Loaded();
                }
                else if (GetViewModel() is LocalBackupParameterViewModel)
                {
                    (GetViewModel() as LocalBackupParameterViewModel).Loaded();
                }
            };
        }
    }
}
