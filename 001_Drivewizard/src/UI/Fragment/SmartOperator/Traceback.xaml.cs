/*
 * Code-behind for a page that, on each layout change, gives its view model the scroll area's
 * height and a callback for scrolling to one of eight trace views, then calls Loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Unity;

using DriveWizard.UI.Control;
using Ixbeza.Xamarin.Framework.Base;

using DriveWizard.UI.Fragment.SmartOperator;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Traceback : ContentBase
	{
		public Traceback()
		{
			InitializeComponent();
            // This runs on every layout change, so Loaded may be called many times. The bound view
            // model must be a TracebackViewModel.
            this.LayoutChanged += (sender, e) => {
                var viewModel = GetViewModel() as TracebackViewModel;
                viewModel.TraceAresFullSize = ScrollView.Height;
                viewModel.TraceViewScrollToAction = ScrollToTraceView;
                viewModel.Loaded();
            };
		}

        private void ScrollToTraceView(int index)
        {
            TraceView traceView = null;

            // Indexes are 1-based: 3 selects TraceView3, while 0, 9 or any other value leaves
            // traceView null and nothing scrolls.
            switch (index)
            {
                case 1: { traceView = TraceView1; } break;
                case 2: { traceView = TraceView2; } break;
                case 3: { traceView = TraceView3; } break;
                case 4: { traceView = TraceView4; } break;
                case 5: { traceView = TraceView5; } break;
                case 6: { traceView = TraceView6; } break;
                case 7: { traceView = TraceView7; } break;
                case 8: { traceView = TraceView8; } break;
            }

            if (traceView != null)
            {
                ScrollView.ScrollToAsync(traceView, ScrollToPosition.MakeVisible, false);
            }
        }
	}
}
