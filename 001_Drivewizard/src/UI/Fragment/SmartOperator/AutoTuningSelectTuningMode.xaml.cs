using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.Fragment.SmartOperator.Base;

using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AutoTuningSelectTuningMode : ContentBase
	{
		private bool _loadedCalled;

		public AutoTuningSelectTuningMode()
		{
			InitializeComponent();
			// Fires on every layout pass, but Loaded() runs only on the first one; the view model must be
			// an AutoTuningViewModelBase.
			LayoutChanged += (sender, e) =>
			{
				if (_loadedCalled)
					return;
				_loadedCalled = true;
				(GetViewModel() as AutoTuningViewModelBase).Loaded();
			};
		}
	}
}
