/*
 * A renderer for DwFlashButton that draws a white rounded border and switches between on, off,
 * highlighted and disabled images based on the element's HasTouch and IsTouch flags. At creation
 * it shows Image when HasTouch is true and FlashDisabledImage otherwise. While HasTouch is true,
 * Down shows the highlighted image for the current on or off state, and Up or Cancel shows the
 * normal image for that state. The bound command runs on Up. With HasTouch false, touches change
 * nothing and never run the command.
 */
#region using defined

using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DwOrgAndroid = DriveWizard.Droid.OrgRenderer;

#endregion

namespace DriveWizard.Droid
{
	/// <summary>
	/// フラッシュボタンレンダラ
	/// </summary>
	internal class DwFlashButtonRenderer_Android : DwOrgAndroid.OrgButtonRenderer_Android
	{
		#region const

		#endregion

		#region field

		#endregion

		#region propertie

		#endregion

		#region constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="context">コンテキスト</param>
		public DwFlashButtonRenderer_Android(Context context) : base(context)
		{
		}
		#endregion

		#region method

        /// <summary>
        /// 要素変更時処理
        /// </summary>
        /// <param name="e">要素変更時パラメータ</param>
		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			var flashButton = this.Element as DwFlashButton;
			if ((this.Control == null) || (flashButton == null))
			{
				return;
			}

			// Removing before adding prevents a duplicate handler when the element changes on an
			// existing control.
			this.Control.Touch -= this.OnTouchControl;
			this.Control.Touch += this.OnTouchControl;

			var background = new GradientDrawable();
			background.SetShape(ShapeType.Rectangle);
			background.SetStroke(6, Xamarin.Forms.Color.White.ToAndroid());
			background.SetCornerRadius(6);
			// The custom background replaces the native button background, with a 6-pixel white
			// stroke and 6-pixel corners.
			this.Control.Background = background;

			// 画像セット
			FileImageSource flashDisabledImage = (FileImageSource)flashButton.FlashDisabledImage;
			// The image is chosen only here and in the touch handler; later changes to HasTouch
			// alone do not redraw it.
			FileImageSource source = (flashButton.HasTouch) ? flashButton.Image : flashDisabledImage;
			this.SetImage(flashButton, source);
		}

		/// <summary>
		/// 要素プロパティ変更時処理
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントパラメータ</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			var flashButton = sender as DwFlashButton;
			if (flashButton == null)
			{
				return;
			}

			// Beyond the base handling, no property change is acted on here.
			if (this.Control == null)
			{
				return;
			}
		}

		/// <summary>
		/// 破棄処理
		/// </summary>
		/// <param name="disposing">呼び元フラグ</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.Control != null))
			{
				this.Control.Touch -= this.OnTouchControl;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// タッチ処理
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントパラメータ</param>
		private void OnTouchControl(object sender, Android.Views.View.TouchEventArgs e)
		{
			var flashButton = this.Element as DwFlashButton;
			if ((flashButton != null) && flashButton.HasTouch)
			{
				if (e.Event.Action == MotionEventActions.Down)
				{
					flashButton.Highlighted = true;
					// IsTouch picks the on or off variant. For example, with IsTouch true Down
					// shows FlashOnHighlightedImage, and Up shows FlashOnImage.
					this.SetImage(flashButton, (FileImageSource)(flashButton.IsTouch ? flashButton.FlashOnHighlightedImage : flashButton.FlashOffHighlightedImage));
				}
				else if (e.Event.Action == MotionEventActions.Up
						|| e.Event.Action == MotionEventActions.Cancel)
				{
					flashButton.Highlighted = false;
					this.SetImage(flashButton, (FileImageSource)(flashButton.IsTouch ? flashButton.FlashOnImage : flashButton.FlashOffImage));
				}
			}

			// The command runs on Up only with HasTouch, with no inside test.
			if ((flashButton != null) && flashButton.HasTouch && (e.Event.Action == MotionEventActions.Up))
			{
				// A null Command is skipped; the parameter is passed through unchanged.
				flashButton.Command?.Execute(flashButton.CommandParameter);
			}
		}

		/// <summary>
		/// 画像セット処理
		/// </summary>
		/// <param name="source">画像情報</param>
		private void SetImage(DwFlashButton button, FileImageSource source)
		{
			var img = Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(this.Context, source?.File);
			// Without text the image is shown above, with padding removed; with text ContentLayout
			// decides its side and spacing.
			if (string.IsNullOrEmpty(button.Text))
			{
				this.Control.SetPadding(0, 0, 0, 0);
				this.Control.SetCompoundDrawablesWithIntrinsicBounds(null, img, null, null);
				img?.Dispose();
				return;
			}

			var layout = button.ContentLayout;
			this.Control.CompoundDrawablePadding = (int)layout.Spacing;
			switch (layout.Position)
			{
				case Button.ButtonContentLayout.ImagePosition.Top:
					this.Control.SetCompoundDrawablesWithIntrinsicBounds(null, img, null, null);
					break;
				case Button.ButtonContentLayout.ImagePosition.Bottom:
					this.Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, img);
					break;
				case Button.ButtonContentLayout.ImagePosition.Right:
					this.Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, img, null);
					break;
				default:
					this.Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(img, null, null, null);
					break;
			}
			img?.Dispose();
		}
		#endregion
	}
}
