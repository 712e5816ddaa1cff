/*
 * Gives each DwEntry's native field a rounded light-gray border and lets shared code select its
 * text. When a DwEntry sends "RendererSelectAll", only the renderer whose element is that sender
 * trims trailing whitespace from the text and then selects all of it.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


using DriveWizard.UI.Control;
using DriveWizard.Droid.OrgRenderer;

[assembly: ExportRenderer(typeof(DriveWizard.UI.Control.DwEntry), typeof(DriveWizard.Droid.EntryRenderer_Android))]

namespace DriveWizard.Droid
{
    /// <summary>
    /// DwEntryレンダラー(Android)
    /// </summary>
    public class EntryRenderer_Android : OrgEntryRenderer_Android
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
		public EntryRenderer_Android(Context context) : base(context)
		{
        }

        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Builds a rectangle with 10-pixel corners and a 2-pixel light-gray stroke, which
            // replaces the field's default background.
            var border = new GradientDrawable();
            border.SetShape(ShapeType.Rectangle);
            border.SetCornerRadius(10f);
            border.SetStroke(2, Color.LightGray.ToAndroid());
            Control.Background = border;

            MessagingCenter.Subscribe<DwEntry>(this, "RendererSelectAll", (sender) => 
                                                                                          { 
                                                                                              // Every subscribed renderer receives the message, so
                                                                                              // the reference check makes only this renderer's own
                                                                                              // element react.
                                                                                              if (ReferenceEquals(sender, Element))
                                                                                                  RendererSelectAll();
                                                                                          });
        }

        /// <summary>
        /// TextBoxの文字列を選択状態にします。
        /// </summary>
        private void RendererSelectAll()
        {
            if (Control != null)
            {
                // Trailing whitespace is removed before selecting; for example, "123  " becomes
                // "123", so the selection covers only the visible characters.
                Control.Text = Control.Text.TrimEnd();
                Control.SelectAll();
            }
        }
    }
}
