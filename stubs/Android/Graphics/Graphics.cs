// Stands for android.graphics and android.graphics.drawable (Mono.Android) as 003's renderers use them, and
// android.content.res.ColorStateList: colours, paints, shapes and drawables hold what they are given. Nothing
// draws here: a Canvas takes the drawing calls and puts nothing on a screen.
using System;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Transparent => new Color(0, 0, 0, 0);
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke,
        }

        private Style style = Style.Fill;

        /// <summary>
        /// A new Paint's colour is all zero here, which is transparent; Android's new Paint starts
        /// opaque black.
        /// </summary>
        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public void SetStyle(Style style) => this.style = style;

        public Style GetStyle() => style;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// The sides are fixed at construction here, whereas Android's RectF lets each side be set
        /// afterwards.
        /// </summary>
        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }
    }

    public class Canvas : Java.Lang.Object
    {
        /// <summary>Nothing draws here.</summary>
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            SrcIn = 5,
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }

        public PorterDuff.Mode Mode { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public enum ShapeType
    {
        Rectangle = 0,
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public float CornerRadius { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(Android.Graphics.Color color)
        {
            DefaultColor = color;
        }

        public Android.Graphics.Color DefaultColor { get; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
    }
}
