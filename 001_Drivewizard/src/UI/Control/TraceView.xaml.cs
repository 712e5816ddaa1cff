namespace DriveWizard.UI.Control
{
	using Ixbeza.Xamarin.Framework;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Trace view.
	/// </summary>
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class TraceView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DriveWizard.UI.Control.TraceView"/> class.
		/// </summary>
		public TraceView()
		{
			InitializeComponent();

			// Each layout pass copies the marker's measured size into the view model, so marker
			// placement can use it; the chart is then redrawn with refreshed data.
			this.LayoutChanged += (s, e) => 
			{
				// Null if BindingContext is not a TraceViewModel.
				var vm = this.GetViewModel();

				vm.TraceMarkerHeight = TraceMarker.Height;
				vm.TraceMarkerWidth = TraceMarker.Width;
				vm.PlotModel?.InvalidatePlot(true);
			};
		}

		/// <summary>
		/// Gets the view model.
		/// </summary>
		/// <returns>The view model.</returns>
		public TraceViewModel GetViewModel()
		{
			return this.BindingContext as TraceViewModel;
		}
	}
}
