/*
 * Compiles its XAML at build time and calls the view model's Loaded whenever the layout changes.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.FlashWrite
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlashWrite : ContentBase
	{
		public FlashWrite()
		{
			InitializeComponent ();
		    // This fires on every layout pass, so Loaded can run many times; GetViewModel must
		    // then return a FlashWriteViewModel.
		    LayoutChanged += (sender, e) =>
		    {
		        ((GetViewModel() as FlashWriteViewModel)).Loaded();
		    };
        }
	}
}
