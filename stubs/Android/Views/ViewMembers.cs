// Stands for what 003's renderers and effects call on android.view's View and ViewGroup (Mono.Android), and for
// MotionEvent and ViewStates: a view holds its bounds, padding, background and visibility, hands touches and
// clicks to its listeners, and a group holds its children. Nothing draws or lays out by itself here.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float x;
        private float y;

        public MotionEventActions Action { get; private set; }

        /// <summary>
        /// Down time, event time and meta state are dropped here; Android keeps them on the event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent { Action = action, x = x, y = y };

        public float GetX() => x;

        public float GetY() => y;
    }

    public partial class View
    {
        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>
        /// Starts at 0 here; Android starts a view at NO_ID (-1), and its FindViewById never
        /// matches that id, while here FindViewById(0) finds any view left unnumbered.
        /// </summary>
        public int Id { get; set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int MinimumWidth { get; private set; }

        public Drawable Background { get; set; }

        public ViewStates Visibility { get; set; } = ViewStates.Visible;

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        public bool IsFocused { get; private set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Resources Resources => Context.Resources;

        /// <summary>Places the view; a new size is told through OnSizeChanged, then OnLayout follows.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width;
            int oldHeight = Height;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (Width != oldWidth || Height != oldHeight)
            {
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>Nothing draws here.</summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public void SetBackground(Drawable background) => Background = background;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// Always takes the focus and returns true here; Android returns false when the view cannot
        /// take focus, such as when it is not focusable or not visible.
        /// </summary>
        public bool RequestFocus() => IsFocused = true;

        public void ClearFocus() => IsFocused = false;

        /// <summary>This view if its id matches; a group looks through its children.</summary>
        public virtual View FindViewById(int id) => Id == id ? this : null;

        /// <summary>Calls the click listener; false when there is none.</summary>
        public bool CallOnClick()
        {
            var click = Click;
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        /// <summary>Hands a touch to the touch listener; true when it handled it.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            // Only the touch listener sees the event here; Android passes a touch the listener
            // leaves unhandled on to the view's own touch handling.
            var args = new TouchEventArgs(false, e);
            Touch?.Invoke(this, args);
            return args.Handled;
        }

        /// <summary>Calls the long-click listener; true when it handled the press.</summary>
        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(false);
            LongClick?.Invoke(this, args);
            return args.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public abstract partial class ViewGroup
    {
        private readonly List<View> children = new List<View>();

        public void AddView(View child, LayoutParams @params)
        {
            // A child that already has a parent is added again here; Android throws in that case.
            child.LayoutParameters = @params;
            children.Add(child);
        }

        public override View FindViewById(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }
        }
    }
}
