// Stands for the android.widget views (Mono.Android) that 003's renderers and effects reach through a renderer's
// Control, and for android.util's ComplexUnitType and IAttributeSet that their members take: each holds what it
// is set to (text, lines, text size, drawables, selection, progress). Nothing draws here.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public interface IAttributeSet
    {
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType
        {
            Normal,
            Spannable,
            Editable,
        }

        private Drawable[] compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = string.Empty;

        public int MaxLines { get; private set; } = int.MaxValue;

        public int MinWidth { get; private set; }

        public TextUtils.TruncateAt? Ellipsize { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public float TextSize { get; private set; }

        public ComplexUnitType TextSizeUnit { get; private set; }

        public int CompoundDrawablePadding { get; set; }

        public void SetText(string text, BufferType type) => Text = text;

        /// <summary>
        /// A null sequence leaves Text null here, unlike Android, which treats a null text as
        /// empty.
        /// </summary>
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetMinWidth(int minPixels) => MinWidth = minPixels;

        /// <summary>
        /// Keeps the size in the unit given, so TextSize reads in that unit; Android converts it to
        /// pixels and reports the pixel size.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            TextSize = size;
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) =>
            compoundDrawables = new[] { left, top, right, bottom };

        /// <summary>Start and end are left and right: the stand-in lays out left to right.</summary>
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) =>
            SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);

        public Drawable[] GetCompoundDrawables() => (Drawable[])compoundDrawables.Clone();
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public InputTypes InputType { get; set; }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = Text?.Length ?? 0;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        public Drawable ProgressDrawable { get; } = new Drawable();

        public ColorStateList ProgressTintList { get; set; }

        /// <summary>
        /// Holds any value set; Android clamps the progress to the bar's range (0 to max by
        /// default).
        /// </summary>
        public int Progress { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context)
        {
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }
    }
}
