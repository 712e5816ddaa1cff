// Stand-in for the renderers of Xamarin.Forms.Platform.Android that 003's renderers derive from: each stands for
// its element type and creates the Android view of that type (the stand-in's views hold what they are set to).
// Nothing draws here.
using System.ComponentModel;
using Android.Content;
using Android.Views;
using AButton = Android.Widget.Button;
using AEditText = Android.Widget.EditText;
using AFrameLayout = Android.Widget.FrameLayout;
using AListView = Android.Widget.ListView;
using ASearchView = Android.Widget.SearchView;
using ATextView = Android.Widget.TextView;
using AView = Android.Views.View;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public class LabelRenderer : ViewRenderer<Label, ATextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override ATextView CreateNativeControl() => new ATextView(Context);
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override AButton CreateNativeControl() => new AButton(Context);
    }

    public class EditorRenderer : ViewRenderer<Editor, AEditText>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class EntryRenderer : ViewRenderer<Entry, AEditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, ASearchView>
    {
        public SearchBarRenderer(Context context) : base(context)
        {
        }

        protected override ASearchView CreateNativeControl() => new ASearchView(Context);
    }

    public class ListViewRenderer : ViewRenderer<ListView, AListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        protected override AListView CreateNativeControl() => new AListView(Context);
    }

    public class WebViewRenderer : ViewRenderer<WebView, AWebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override AWebView CreateNativeControl() => new AWebView(Context);
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>Makes the Android view of a ViewCell's row and hears the cell's property changes.</summary>
    public class ViewCellRenderer
    {
        /// <summary>The row's view: the view handed back for reuse, else a new frame for the cell.</summary>
        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context) =>
            convertView ?? new AFrameLayout(context);

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
