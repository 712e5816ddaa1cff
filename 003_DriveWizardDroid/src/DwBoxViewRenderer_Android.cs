/*
 * Draws a DwBoxView as a rounded rectangle filled with its background color, then strokes a border
 * of the box's width, color and corner radius over it. Elements of any other type draw nothing.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using DriveWizard.UI.Control;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    internal class DwBoxViewRenderer_Android : BoxRenderer
    {
        public DwBoxViewRenderer_Android(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            var box = Element as DwBoxView;
            if (box == null)
                return;

            using (var paint = new Paint())
            {
                paint.SetStyle(Paint.Style.Fill);
                paint.Color = box.BackgroundColor.ToAndroid();
                // The rectangle is inset by the border width on each side. For example, a 100 by
                // 40 view with border width 2 gives the rectangle (2, 2, 98, 38).
                var rect = new RectF(box.BorderWidth,
                                    box.BorderWidth,
                                    Width - box.BorderWidth,
                                    Height - box.BorderWidth);
                var radius = box.Radius;

                canvas.DrawRoundRect(rect, radius, radius, paint);

                paint.SetStyle(Paint.Style.Stroke);
                paint.Color = box.BorderColor.ToAndroid();
                paint.StrokeWidth = box.BorderWidth;

                // The stroke reuses the fill rectangle and radius, so the border follows the
                // fill's outline.
                canvas.DrawRoundRect(rect, radius, radius, paint);
            }
        }
    }
}
