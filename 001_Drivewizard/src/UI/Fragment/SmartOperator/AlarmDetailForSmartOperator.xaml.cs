/*
 * Code-behind whose constructor only loads the compiled XAML layout for this page.
 */
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AlarmDetailForSmartOperator : ContentBase
	{
		public AlarmDetailForSmartOperator()
		{
			InitializeComponent();
		}
	}
}
