/*
 * Dialog built from its compiled XAML markup, adding no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckSelectDialog : Ixbeza.Xamarin.Framework.Base.DialogBase
	{
		public CheckSelectDialog ()
		{
			// Loads the XAML layout, which must happen before any element it declares is used.
			InitializeComponent ();
		}
	}
}
