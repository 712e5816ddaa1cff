/*
 * Hosts a QR-only camera scanner under a caller-supplied overlay and publishes each decoded code.
 * The scanner is built anew on every binding context change, so until the first change the torch,
 * focus and IsQRScanning calls have nothing to act on. Several scanner states are bound by path to
 * the inherited binding context, while a decoded result flows back through the QRCodeString
 * property and an application-wide store. After one result, scanning stops until something sets
 * IsScanning or IsQRScanning again.
 */
using DriveWizard.Application;
using DriveWizard.Utils;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;
namespace DriveWizard.UI.Control
{
    public class QRReadView_Droid : ContentView
    {
        private ZXingScannerView mZxing;
        public static readonly BindableProperty OverlayProperty = BindableProperty.Create(nameof(Overlay),
            typeof(ContentView), typeof(QRReadView_Droid), null, BindingMode.TwoWay);

        public static readonly BindableProperty QRCodeStringProperty = BindableProperty.Create(nameof(QRCodeString),
            typeof(string), typeof(QRReadView_Droid), null, BindingMode.TwoWay);

        public static readonly BindableProperty ErrorQrViewProperty = BindableProperty.Create(nameof(ErrorQrView),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay);

        /// <summary>
        /// Setting this forwards the value straight to the scanner. Before the first binding context
        /// change builds the scanner, the value is not forwarded.
        /// </summary>
        public static readonly BindableProperty IsQRScanningProperty = BindableProperty.Create(nameof(IsQRScanning),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { var scanner = ((QRReadView_Droid)bindable).mZxing; if (scanner != null) scanner.IsScanning = (bool)newValue; });

        /// <summary>
        /// Any change of value, true or false, toggles the torch once, so the torch state follows
        /// the number of changes rather than the bound value.
        /// </summary>
        public static readonly BindableProperty IsTouchProperty = BindableProperty.Create(nameof(IsTouch),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { ((QRReadView_Droid)bindable).ToggleTorch(); });

        public static readonly BindableProperty IsTorchOnProperty = BindableProperty.Create(nameof(IsTorchOn),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay);

        public static readonly BindableProperty HasTorchProperty = BindableProperty.Create(nameof(HasTorch),
            typeof(bool), typeof(QRReadView_Droid), false, BindingMode.TwoWay);

        public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result),
            typeof(Result), typeof(QRReadView_Droid), null, BindingMode.TwoWay);

        public ContentView Overlay
        {
            get { return (ContentView)GetValue(OverlayProperty); }
            set { SetValue(OverlayProperty, value); }
        }

        public string QRCodeString
        {
            get { return (string)GetValue(QRCodeStringProperty); }
            set { SetValue(QRCodeStringProperty, value); }
        }

        public bool ErrorQrView
        {
            get { return (bool)GetValue(ErrorQrViewProperty); }
            set { SetValue(ErrorQrViewProperty, value); }
        }

        public bool IsQRScanning
        {
            get { return (bool)GetValue(IsQRScanningProperty); }
            set { SetValue(IsQRScanningProperty, value); }
        }

        public bool IsTouch
        {
            get { return (bool)GetValue(IsTouchProperty); }
            set { SetValue(IsTouchProperty, value); }
        }

        public bool IsTorchOn
        {
            get { return (bool)GetValue(IsTorchOnProperty); }
            set { SetValue(IsTorchOnProperty, value); }
        }

        public bool IsAnalyzing
        {
            get { return (bool)GetValue(IsAnalyzingProperty); }
            set { SetValue(IsAnalyzingProperty, value); }
        }
        
        public bool IsScanning
        {
            get { return (bool)GetValue(IsScanningProperty); }
            set { SetValue(IsScanningProperty, value); }
        }
        
        public bool HasTorch
        {
            get { return (bool)GetValue(HasTorchProperty); }
            set { SetValue(HasTorchProperty, value); }
        }

        public Result Result
        {
            get { return (Result)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public QRReadView_Droid()
        {
        }

        /// <summary>
        /// Overlay must already be set when this runs, since its gesture recognizers are used
        /// without a null check. Each call replaces the scanner and the whole Content grid.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            mZxing = new ZXingScannerView()
            {
                AutomationId = ResourceUtil.GetString(ResourceDefine.Strings.app_home_name),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Clearing first and adding only QR_CODE makes the scanner ignore every other barcode
            // format.
            mZxing.Options.PossibleFormats.Clear();
            mZxing.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);

            // These bindings have no Source, so they resolve against the binding context the
            // scanner inherits from this view, not against this control's own properties of the
            // same names.
            mZxing.SetBinding(ZXingScannerView.IsTorchOnProperty, new Binding("IsTorchOn"));
            mZxing.SetBinding(ZXingScannerView.IsAnalyzingProperty, new Binding("IsAnalyzing"));
            mZxing.SetBinding(ZXingScannerView.IsScanningProperty, new Binding("IsScanning"));
            mZxing.SetBinding(ZXingScannerView.HasTorchProperty, new Binding("HasTorch"));
            mZxing.SetBinding(ZXingScannerView.ResultProperty, new Binding("Result"));

            mZxing.OnScanResult += result =>
            {
                // The handler's work is moved to the UI thread because it changes the scanner and
                // a bindable property that UI bindings observe.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Stopping first means one code is reported per scan session; for example, a
                    // second QR code held in view is not read until scanning is restarted.
                    mZxing.IsScanning = false;
                    var _qr = result.ToString();
                    ApplicationInformation.GetInstance().TemporaryQrCode = _qr;
                    // QRCodeString binds two-way, so this assignment also pushes the code to the
                    // bound source.
                    QRCodeString = _qr;
                });
            };

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                this.AutoFocus();
            };
            // A tap anywhere on the overlay requests a camera focus, because the overlay lies over
            // the scanner and receives the touches.
            Overlay.GestureRecognizers.Add(tap);


            var mainGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            mainGrid.Children.Add(mZxing);
            // Added after the scanner, the overlay is drawn on top of the camera preview in the
            // same grid cell.
            mainGrid.Children.Add(Overlay);
            Content = mainGrid;
            // Scanning starts only after the scanner is placed in the content tree.
            mZxing.IsScanning = true;

        }
        public void ToggleTorch()
        {
            // Null-conditional, so calls that arrive before the scanner exists do nothing.
            mZxing?.ToggleTorch();           
        }
        public void AutoFocus()
        {
            // Focuses at point (0, 0) and not at the tapped position.
            mZxing?.AutoFocus(0, 0);
        }
    }
}
