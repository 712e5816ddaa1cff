/*
 * A resource dictionary compiled from XAML; its constructor loads the entries declared in markup.
 */
using Xamarin.Forms; using Xamarin.Forms.Xaml;
namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AutoTuningTemplate : ResourceDictionary
	{
		public AutoTuningTemplate ()
		{
			// Skipping this call leaves the XAML-declared entries unloaded.
			InitializeComponent ();
		}
	}
}
