/*
 * Code-behind for a compiled XAML view whose constructor only loads its markup.
 */
using Ixbeza.Xamarin.Framework.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductInfo : ContentBase
	{
		public ProductInfo ()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent ();
		}
	}
}
