using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.Fragment.SmartOperator.Base;

using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AutoTuningSelectTuningMode : ContentBase
	{
		public AutoTuningSelectTuningMode()
		{
			InitializeComponent();
			// Fires on every layout pass, so Loaded() may run repeatedly; the view model must be
			// an AutoTuningViewModelBase.
			LayoutChanged += (sender, e) =>
			{
				(GetViewModel() as AutoTuningViewModelBase).Loaded();
			};
		}
	}
}
