/*
 * Renders DwViewCell rows in Android list views. It swaps a row's background between the cell's
 * SelectedBackgroundColor and its original background as selection changes, and can clear the list
 * selection on tap. GetCellCore stores the native view and its starting background in fields, and
 * OnCellPropertyChanged later uses them to restore the row.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

namespace DriveWizard.Droid
{
    /// <summary>
    /// ViewCell 処理
    /// </summary>
    class ViewCellRenderer_Android : ViewCellRenderer
    {
        private View mCellCore;
        private bool mSelected;
        private Drawable mUnselectedBackground;

        protected override View GetCellCore(
            Cell item,
            View convertView,
            ViewGroup parent,
            Context context
        )
        {
            mCellCore = base.GetCellCore(item, convertView, parent, context);
            mSelected = false;
            mUnselectedBackground = mCellCore.Background;

            // The cast assumes every cell rendered here is a DwViewCell; any other Cell type
            // throws InvalidCastException.
            if (((DwViewCell)item).IsDeselectRow)
            {
                //セルの選択を解除するためnullを渡す
                item.Tapped += (s, e) => ((s as DwViewCell).Parent as ListView).SelectedItem = null;
            }

            return mCellCore;
        }

        protected override void OnCellPropertyChanged(
            object sender,
            System.ComponentModel.PropertyChangedEventArgs e
        )
        {
            base.OnCellPropertyChanged(sender, e);

            if (e.PropertyName == "IsSelected")
            {
                // Selection is tracked by flipping a flag on each IsSelected notification instead
                // of reading the cell's value. This only stays correct if notifications alternate,
                // starting from the unselected state set in GetCellCore.
                mSelected = !mSelected;

                if (mSelected)
                {
                    mCellCore.SetBackgroundColor(((DwViewCell)sender).SelectedBackgroundColor.ToAndroid());
                }
                else
                {
                    mCellCore.SetBackground(mUnselectedBackground);
                }
            }
        }
    }
}
