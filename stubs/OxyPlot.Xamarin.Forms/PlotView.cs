// Stand-in for OxyPlot.Xamarin.Forms.PlotView: the Forms view that shows a PlotModel. Nothing is drawn, but
// the model is updated and laid out on the view's size as a real view does when it renders (axes get their
// ranges and transforms, PlotArea gets its rectangle), so code that reads them or converts screen points works.
using OxyPlot;
using XForms = Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : XForms.View, IPlotView
    {
        public static readonly XForms.BindableProperty ModelProperty = XForms.BindableProperty.Create(
            nameof(Model), typeof(PlotModel), typeof(PlotView), null, propertyChanged: OnModelChanged);

        private readonly LayoutRenderContext mRenderContext = new LayoutRenderContext();
        private IController mDefaultController;

        /// <summary>Set by the platform's PlotViewRenderer.Init.</summary>
        public static bool IsRendererInitialized { get; set; }

        /// <summary>The plot shown.</summary>
        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public PlotModel ActualModel => Model;

        Model IView.ActualModel => Model;

        public IController ActualController => mDefaultController ?? (mDefaultController = new PlotController());

        public OxyRect ClientArea => new OxyRect(0, 0, System.Math.Max(0, Width), System.Math.Max(0, Height));

        private static void OnModelChanged(XForms.BindableObject bindable, object oldValue, object newValue)
        {
            var view = (PlotView)bindable;
            ((IPlotModel)oldValue)?.AttachPlotView(null);
            ((IPlotModel)newValue)?.AttachPlotView(view);
            view.InvalidatePlot(true);
        }

        /// <summary>Updates the model (its data too when <paramref name="updateData"/>) and lays it out on the view.</summary>
        public void InvalidatePlot(bool updateData = true)
        {
            var model = Model;
            if (model == null) return;
            lock (model.SyncRoot)
            {
                ((IPlotModel)model).Update(updateData);
                if (Width > 0 && Height > 0)
                {
                    ((IPlotModel)model).Render(mRenderContext, ClientArea);
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidatePlot(false);
        }

        // The tracker, the zoom rectangle, the cursor and the clipboard are screen feedback: there is no screen.
        public void HideTracker() { }

        public void ShowTracker(TrackerHitResult trackerHitResult) { }

        public void SetClipboardText(string text) { }

        public void SetCursorType(CursorType cursorType) { }

        public void HideZoomRectangle() { }

        public void ShowZoomRectangle(OxyRect rectangle) { }
    }
}
