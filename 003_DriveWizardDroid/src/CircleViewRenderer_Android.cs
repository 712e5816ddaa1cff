/*
 * Draws a CircleView as a filled rounded rectangle with a border on top. Border width, border
 * color and the corner percentage come from the element's bindable properties, and the fill uses
 * the element's background color.
 */
using Android.Content;
using Android.Graphics;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    internal class CircleViewRenderer_Android : BoxRenderer
    {

        //このControlRendererのコンストラクタ
        public CircleViewRenderer_Android(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvasItem)
        {
            CircleView item = (CircleView)Element;

            int borderWidth = (int)item.GetValue(CircleView.BorderWidthProperty);

            Xamarin.Forms.Color borderColor = (Xamarin.Forms.Color)item.GetValue(CircleView.BorderColorProperty);

            float radius = (float)item.GetValue(CircleView.RadiusProperty);

            using (Paint paint = new Paint())
            {
                paint.Color = item.BackgroundColor.ToAndroid();

                // The rectangle is inset by the border width, so that half of the stroke falls
                // inside the view.
                RectF rect = new RectF(borderWidth, borderWidth, Width - borderWidth, Height - borderWidth);

                // Radius works as a percentage where 50 means half the width. For example, with
                // Width 200 and radius 50 the corner is 100, which draws a circle on a square
                // view; radius 25 gives 50.
                var roundedRectangleRadius = Width / 2 * (radius / 50);

                paint.SetStyle(Paint.Style.Fill);

                canvasItem.DrawRoundRect(rect, roundedRectangleRadius, roundedRectangleRadius, paint);

                paint.SetStyle(Paint.Style.Stroke);

                paint.Color = borderColor.ToAndroid();

                paint.StrokeWidth = borderWidth;

                // The border is drawn after the fill, with the same rectangle and corners, so it
                // lies on top of the fill edge.
                canvasItem.DrawRoundRect(rect, roundedRectangleRadius, roundedRectangleRadius, paint);
            }
        }
    }
}
