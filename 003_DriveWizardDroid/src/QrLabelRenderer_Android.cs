/*
 * Android renderer for the QR label that pins the native text size at 13 device-independent
 * pixels. The size is applied when a Forms element is attached and again after the base renderer
 * handles each property change, so a font update from the element does not leave a different size
 * in place.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Widget;

using DriveWizard.Droid.OrgRenderer;
using DriveWizard.UI.Control;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    /// <summary>
    /// QrLabelのAndroid実装
    /// </summary>
    public class QrLabelRenderer_Android : OrgLabelRenderer_Android
    {
        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // 定数

        private const float FontSize = 13f;

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // フィールド変数

        private ElementChangedEventArgs<Label> QrLabelElement;

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // コンストラクタ

        public QrLabelRenderer_Android(Context context) : base(context)
        {
        }

        // -+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-
        // プロテクトメソッド

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            this.QrLabelElement = e;

            // Dip units keep the label the same physical size across screen densities.
            this.Control.SetTextSize(Android.Util.ComplexUnitType.Dip, FontSize);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            this.Control.SetTextSize(Android.Util.ComplexUnitType.Dip, FontSize);
        }
    }
}
