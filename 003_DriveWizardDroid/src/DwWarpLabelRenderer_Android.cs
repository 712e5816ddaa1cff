/*
 * Renders DwWarpLabel through the shared label renderer and, after every size change of the native
 * view, copies the element's current Width into its WidthRequest.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using DriveWizard.Droid;
using DriveWizard.UI.Control;
using DriveWizard.Droid.OrgRenderer;

[assembly: ExportRenderer(typeof(DriveWizard.UI.Control.DwWarpLabel), typeof(DwWarpLabelRenderer_Android))]

namespace DriveWizard.Droid
{
    /// <summary>
    /// DwWarpLabelレンダラー(Android)
    /// </summary>
    class DwWarpLabelRenderer_Android : OrgLabelRenderer_Android
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public DwWarpLabelRenderer_Android(Context context) : base(context)
        {
        }

        /// <summary>
        /// サイズ変更時の処理
        /// </summary>
        /// <param name="w">横幅</param>
        /// <param name="h">高さ</param>
        /// <param name="oldw">旧横幅</param>
        /// <param name="oldh">旧高さ</param>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Pinning the request to the width just laid out makes later layout passes ask for
            // that same width; for example, a label laid out 240 wide afterwards requests 240.
            this.Element.WidthRequest = this.Element.Width;
        }
    }
}
