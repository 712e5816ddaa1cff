/*
 * Gives MainActivity a reference to the Forms MainPage each time that page appears.
 */
using DriveWizard.Droid;
using DriveWizard.UI;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(MainPage), typeof(MainPageRenderer))]
namespace DriveWizard.Droid
{
	public class MainPageRenderer : PageRenderer
	{

		public MainPageRenderer(Android.Content.Context context) : base(context)
		{

		}


		protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			var activity = this.Context as MainActivity;
			// A weak reference keeps the Appearing handler, which lives as long as the page, from
			// holding the activity alive; if Context is not a MainActivity, the target is null and
			// nothing is set.
			var weakRef = new WeakReference<MainActivity>(activity);
			e.NewElement.Appearing += (_, __) =>
			{
				MainActivity target;
				if (weakRef.TryGetTarget(out target))
				{
					target.MainPage = e.NewElement;
				}
			};
		}
	}
}
