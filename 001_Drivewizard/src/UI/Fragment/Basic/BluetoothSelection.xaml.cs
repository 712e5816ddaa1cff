/*
 * Builds the Bluetooth LE selection page from its XAML, then calls the view model's Loaded
 * whenever the page's layout changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BluetoothLeSelection
	{
        public BluetoothLeSelection()
		{
			InitializeComponent ();

            // LayoutChanged can fire more than once, so Loaded may run repeatedly.
            LayoutChanged += (sender, e) =>
            {
                (GetViewModel() as BluetoothLeSelectionViewModel).Loaded();
            };
        }
	}
}
