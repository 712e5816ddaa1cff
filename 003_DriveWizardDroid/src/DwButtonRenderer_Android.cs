/*
 * A button renderer for DwButton that handles touch itself, drawing the pressed state and raising
 * the click. On Down it marks the touch as inside and shows the highlight image. If there is no
 * highlight image and the button has no triggers, it drops the opacity to 0.5 instead. On Move and
 * similar events it changes the look only when the finger crosses the control's bounds. On Up it
 * restores the normal look and calls the click only if the last position was inside. Enabling or
 * disabling the button swaps between its normal and disabled images.
 */
#region using defined

using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using DwOrgAndroid = DriveWizard.Droid.OrgRenderer;

#endregion

namespace DriveWizard.Droid
{
	internal class DwButtonRenderer_Android : DwOrgAndroid.OrgButtonRenderer_Android
	{
		#region const

		#endregion

		#region field

		/// <summary>
		/// Holds whether the latest touch position was inside the control; this lets the look
		/// change only on transitions and decides whether Up raises the click.
		/// </summary>
		private bool mIsTouchPointInside =false;

		#endregion

		#region propertie

		#endregion

		#region constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="context">コンテキスト</param>
		public DwButtonRenderer_Android(Context context)
			: base(context)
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

			DwButton button = this.Element as DwButton;

			if ((this.Control == null) || (button == null))
			{
				return;
			}

			// Unsubscribing first keeps the handler from being attached twice when
			// OnElementChanged runs again on the same control.
			this.Control.Touch -= this.OnTouchControl;
			this.Control.Touch += this.OnTouchControl;

			if(button.Image == null)
            {
				// Without an image the native minimum width and padding are cleared, so the button
				// can be as narrow as its text.
				this.Control.SetMinWidth(0);
				this.Control.SetMinimumWidth(0);
				this.Control.SetPadding(0, 0, 0, 0);
				
			}

			this.Control.SetSingleLine(true);
			// Long text stays on one line and is shortened in the middle with an ellipsis.
			this.Control.Ellipsize = TextUtils.TruncateAt.Middle;
			// トリガーがセットされていない場合、画像を表示しないため、背景を透明にする
			if (!button.Triggers.Any())
			{
				// ボタン背景に標準ボタンスタイルを適用しません。
				this.Control.SetBackgroundColor(AColor.Transparent);
			}
		}

		/// <summary>
		/// 要素プロパティ変更時処理
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントパラメータ</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			DwButton button = sender as DwButton;

			if ((button == null) || (this.Control == null))
			{
				return;
			}

			if (e.PropertyName == DwButton.IsEnabledProperty.PropertyName)
			{
				// A disabled button shows DisableImage; turning it back on restores Image.
				FileImageSource source = button.IsEnabled ? button.Image : button.DisableImage;
				this.SetImage(button, source);
			}
		}

		/// <summary>
		/// タッチ処理
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントパラメータ</param>
		private void OnTouchControl(object sender, Android.Views.View.TouchEventArgs e)
		{
			DwButton button = this.Element as DwButton;
			if (button != null)
			{
				if (e.Event.Action == MotionEventActions.Down)
				{
					// Pressing sets both the tracked inside state and the element's Highlighted
					// flag.
					this.mIsTouchPointInside = button.Highlighted = true;
					if (button.HighlightImage != null)
					{
						this.SetImage(button, button.HighlightImage);
					}
					else
					{
						// トリガーがセットされていない場合、ハイライト画像を表示しないため、不透明度を変更する
						if (!button.Triggers.Any())
						{
							// Opacity is used only without triggers, because triggers may already
							// style the pressed state.
							button.Opacity = 0.5;
						}
					}
				}
				else if (e.Event.Action == MotionEventActions.Up)
				{
					button.Highlighted = false;
					if (button.HighlightImage != null)
					{
						this.SetImage(button, button.Image);
					}
					else
					{
						// ハイライト状態を解除する
						if (!button.Triggers.Any())
						{
							button.Opacity = 1;
						}
					}
				}
				else
				{
					int x = (int)e.Event.GetX();
					int y = (int)e.Event.GetY();
					// The inside test includes the edges.
					button.Highlighted =  this.IsTouchPointWithIn(x, y, this.Control.Left, this.Control.Right, this.Control.Top, this.Control.Bottom);
					// バーチャルパッドボタンは、ボタンの状態が変わった場合に処理を行うように変更する									
					if (button.Highlighted != this.mIsTouchPointInside)
					{
						this.mIsTouchPointInside = button.Highlighted;
						if (button.HighlightImage != null)
						{
							this.SetImage(button, (this.mIsTouchPointInside ? button.HighlightImage : button.Image));
						}
						else
						{
							// トリガーがセットされていない場合、ハイライト画像を表示しないため、不透明度を変更する
							if (!button.Triggers.Any())
							{
								button.Opacity = (this.mIsTouchPointInside ? 0.5 : 1);
							}
						}
					}
				}
			}

			// バーチャルパッドはUpの場合のみプレスする
			if(e.Event.Action == MotionEventActions.Up && mIsTouchPointInside)
			{
				// The click is raised here, only on Up and only if the last known position was
				// inside.
				this.Control.CallOnClick();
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
				// Control may already be null at dispose time, so it is checked first.
				this.Control.Touch -= this.OnTouchControl;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 画像セット処理
		/// </summary>
		/// <param name="source">画像情報</param>
		private void SetImage(DwButton button, FileImageSource source)
		{
			// A null image source gives a null file name, which clears the drawable.
			var img = Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(this.Context, source?.File);
			// A button without text shows its image centred above, with the padding removed.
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
					// Left and any other position use the relative start slot, so in right-to-left
					// layouts the image sits on the right.
					this.Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(img, null, null, null);
					break;
			}
			img?.Dispose();
		}

		/// <summary>
		/// タッチ座標が矩形内かどうか？
		/// </summary>
		/// <param name="x">ｘ座標</param>
		/// <param name="y">ｙ座標</param>
		/// <param name="left">left座標</param>
		/// <param name="right">rの座標</param>
		/// <param name="top">top座標</param>
		/// <param name="bottom">bottom座標</param>
		/// <returns>true:矩形内/false:矩形内ではない</returns>
		bool IsTouchPointWithIn(int x, int y, int left, int right, int top, int bottom)
		{
			// For example, with left 0 and right 100, x = 100 still counts as inside.
			return ((x <= right) && (x >= left) && (y <= bottom) && (y >= top));
		}

		#endregion
	}
}
