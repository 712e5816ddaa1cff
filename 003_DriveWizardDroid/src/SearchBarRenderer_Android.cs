/*
 * Replaces the magnifier icon inside the native Android search bar with the app's own drawable.
 * This runs each time the Forms element changes, but only once the native control exists.
 */
using Android.Content;
using Android.Widget;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriveWizard.Droid
{
    /// <summary>
    /// デバイス用：SearchBarの操作
    /// </summary>
    class SearchBarRenderer_Android : SearchBarRenderer
    {
        public SearchBarRenderer_Android(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The qualified name carries both package and type, so the other two arguments are
                // null. The framework id is resolved by name at runtime.
                int searchViewId = Control.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                (Control.FindViewById(searchViewId) as ImageView).SetImageResource(Resource.Drawable.ic_menu_search_mtrl_alpha);
            }
        }
    }
}
