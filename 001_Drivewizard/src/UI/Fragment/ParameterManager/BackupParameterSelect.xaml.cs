/*
 * Code-behind for a XAML-compiled view whose constructor only builds the markup's element tree.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BackupParameterSelect : ContentBase
	{
		public BackupParameterSelect()
		{
			// Controls named in the XAML exist only after this call, so later constructor code
			// must follow it.
			InitializeComponent(); ;
		}
	}
}
