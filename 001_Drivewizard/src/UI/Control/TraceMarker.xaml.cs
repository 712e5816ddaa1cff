/*
 * Shows a marker whose label mirrors the bindable Text property: any change to Text, through the
 * setter or a binding, runs the property-changed callback, which copies the new value into
 * MarkerLabel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Control
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraceMarker : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text", typeof(string), typeof(TraceMarker), string.Empty,
            BindingMode.OneWay, null, (bindable, oldValue, newValue) => {
                (bindable as TraceMarker).MarkerLabel.Text = newValue != null ? newValue.ToString() : null;
            });


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TraceMarker()
        {
            InitializeComponent();
        }        
    }
}
