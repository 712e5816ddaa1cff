/*
 * Code-behind for a compiled-XAML panel whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Panel
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class OperationPanel : Ixbeza.Xamarin.Framework.Base.PanelBase
	{
		public OperationPanel()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent();
		}
	}
}
