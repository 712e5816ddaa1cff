/*
 * A Xamarin.Forms view that holds only bindable properties: a QR code string, an error flag and
 * two attached size values. In this class it has no drawing or behavior of its own.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class QRReadView : Xamarin.Forms.View
    {
        /// <summary>
        /// The attached properties are registered under the names "Width" and "Height" and default
        /// to 0.0.
        /// </summary>
        public static readonly BindableProperty ViewSizeWidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(QRReadView), 0.0);
        public static readonly BindableProperty ViewSizeHeightProperty = BindableProperty.CreateAttached("Height", typeof(double), typeof(QRReadView), 0.0);

        /// <summary>
        /// No default value is given, so QRCodeString reads as null until it is set.
        /// </summary>
        public static readonly BindableProperty QRCodeStringProperty = BindableProperty.Create("QRCodeString", typeof(string), typeof(QRReadView));
        public string QRCodeString
        {
            get { return (string)GetValue(QRCodeStringProperty); }
            set { SetValue(QRCodeStringProperty, value); }
        }
        /// <summary>
        /// ErrorQrView defaults to false.
        /// </summary>
        public static readonly BindableProperty ErrorQrViewProperty = BindableProperty.Create("ErrorQrView", typeof(bool), typeof(QRReadView), false);
        public bool ErrorQrView
        {
            get { return (bool)GetValue(ErrorQrViewProperty); }
            set { SetValue(ErrorQrViewProperty, value); }
        }
        public QRReadView() : base()
        {
        }
    }
}
