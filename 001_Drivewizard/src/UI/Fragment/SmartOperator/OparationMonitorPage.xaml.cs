/*
 * Shows a monitored parameter list; once bound to its view model, it hands that model a callback
 * that scrolls the list to an item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OparationMonitorPage : ContentView
	{
		public OparationMonitorPage ()
		{
			this.InitializeComponent ();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (this.BindingContext is OparationMonitorPageViewModel vm)
			{
				vm.ScrollToDataAction = (v) =>
				{
					// Puts the item at the top, without animation.
					this.ParameterListView.ScrollTo(v, ScrollToPosition.Start, false);
				};
			}
		}
	}
}
