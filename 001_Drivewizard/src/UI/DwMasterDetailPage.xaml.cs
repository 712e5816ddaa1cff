/*
 * Code-behind for the master-detail page: InitializeComponent builds the XAML-defined page, then
 * the master pane is set to split beside the detail in portrait.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DwMasterDetailPage :
		Ixbeza.Xamarin.Framework.Base.MasterDetailPageBase
	{
		public DwMasterDetailPage()
		{
			InitializeComponent();

			MasterBehavior = MasterBehavior.SplitOnPortrait;
		}
	}
}
