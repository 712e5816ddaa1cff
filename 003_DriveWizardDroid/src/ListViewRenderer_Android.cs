/*
 * Replaces the renderer for every Forms ListView in the app and clears any selected item when a
 * list is attached, so no row starts out highlighted.
 */
using DriveWizard.Droid;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.ListView), typeof(ListViewRenderer_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// リストビューレンダラー(Android)
    /// </summary>
    class ListViewRenderer_Android : ListViewRenderer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public ListViewRenderer_Android(Context context) : base(context) { }

        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            var listView = Element;
            // Skipped while detaching, because there is then no new element to reset.
            if (listView == null || e.NewElement == null)
                return;

            listView.SelectedItem = null;
        }
    }
}
