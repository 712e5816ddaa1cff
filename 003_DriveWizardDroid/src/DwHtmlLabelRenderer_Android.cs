/*
 * A label renderer that shows the DwHtmlLabel text as Android HTML-styled text. The HTML is parsed
 * whenever Text or the Renderer property changes. If parsing fails, the exception message is shown
 * in red in place of the text. Height changes keep the label from staying shorter than its
 * MinimumHeightRequest.
 */
#region using defined

using System;
using System.ComponentModel;
using Android.Content;
using Android.Text;
using Android.Widget;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using DwOrgAndroid = DriveWizard.Droid.OrgRenderer;

#endregion

namespace DriveWizard.Droid
{
	/// <summary>
	/// HTMLラベルレンダラ
	/// </summary>
	internal class DwHtmlLabelRenderer_Android : DwOrgAndroid.OrgLabelRenderer_Android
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
        public DwHtmlLabelRenderer_Android(Context context) : base(context)
        {
		}
		#endregion

		#region method

		/// <summary>
		/// 要素プロパティ変更時処理
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベントパラメータ</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			var label = sender as DwHtmlLabel;
			if ((label == null) || (this.Control == null))
			{
				return;
			}

			// The HTML is parsed when the Renderer or Text property changes.
			if ((e.PropertyName == "Renderer") || (e.PropertyName == "Text"))
			{
				try
				{
					ISpanned spanned;

					// API 24 and later use the overload with FromHtmlOptions.ModeLegacy; older
					// versions only have the single-argument form.
					if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
					{
						// Null text becomes an empty string, so the label is cleared instead of
						// failing.
						spanned = Html.FromHtml(label.Text ?? string.Empty, FromHtmlOptions.ModeLegacy);
					}
					else
					{
						spanned = Html.FromHtml(label.Text ?? string.Empty);
					}

					if ((this.Control != null) && (spanned != null))
					{
						this.Control.SetText(spanned, TextView.BufferType.Spannable);
					}
				}
				catch (Exception ex)
				{
					this.Control.SetText(ex.Message, TextView.BufferType.Spannable);
					// The text color stays red after a failure until the element's color is set
					// again.
					label.TextColor = Color.Red;
				}
			}
			else if (e.PropertyName == "Height")
			{
				// Heights of -1, which Xamarin.Forms uses before layout, are ignored. For example,
				// Height 12 with MinimumHeightRequest 20 sets HeightRequest to 20, while Height 25
				// changes nothing.
				if (-1 < label.Height && label.Height < label.MinimumHeightRequest)
				{
					label.HeightRequest = label.MinimumHeightRequest;
				}
			}
		}

		#endregion
	}
}
