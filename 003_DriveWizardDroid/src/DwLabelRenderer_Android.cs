/*
 * Applies DwLabel's extra options to the native text view once, when the element is attached: an
 * underline when IsUnderLine is set, and middle ellipsis with a line limit when
 * IsWrapAndMiddleTruncation is set.
 */
using DriveWizard.Droid;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DriveWizard.Droid.OrgRenderer;

[assembly: ResolutionGroupName("DriveWizardForms")]
[assembly: ExportRenderer(typeof(DriveWizard.UI.Control.DwLabel), typeof(DwLabelRenderer_Android))]

namespace DriveWizard.Droid
{
    /// <summary>
    /// DwLabelレンダラー(Android)
    /// </summary>
    class DwLabelRenderer_Android : OrgLabelRenderer_Android
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public DwLabelRenderer_Android(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            var view = Element as UI.Control.DwLabel;
            // Returns before any setup when there is no native control or the element is not a
            // DwLabel.
            if (Control == null || view == null)
                return;

            if (view.IsUnderLine)
            {
                // OR-ing keeps whatever paint flags the view already has and only adds the
                // underline bit.
                Control.PaintFlags |= PaintFlags.UnderlineText;
            }

            if (view.IsWrapAndMiddleTruncation)
            {
                Control.Ellipsize = TextUtils.TruncateAt.Middle;
                // The ellipsis mode and the line limit are set together, and the limit is read
                // from the element's MaxLines only at this point.
                Control.SetMaxLines(view.MaxLines);
            }
        }
    }
}
