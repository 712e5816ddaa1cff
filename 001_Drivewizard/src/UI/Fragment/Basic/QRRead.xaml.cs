/*
 * Provides a XAML page and its view model for reading a QR code. The view model sets up a QR
 * header and a help context menu with one item, then navigates in response to two bound
 * properties. Assigning QRCode stores the value and returns to the app home with the QRRead
 * response. Setting IsErrorQrView to true logs and goes back to the previous screen. Initialize
 * sets that flag to false, so the screen stays open.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using System.Collections.Generic;
using Prism.Commands;
using DriveWizard.Base;
using DriveWizard.Utils;
using DriveWizard.Application;
using Xamarin.Forms.Xaml;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Control;

namespace DriveWizard.UI.Fragment.Basic
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QRRead : ContentBase
	{
		public QRRead()
		{
			InitializeComponent();
		}
	}

	public class QRReadViewModel : FragmentViewModelBase
	{
		private static readonly string logTag = typeof(QRReadViewModel).Name;

		private string qrCode;
		private bool isErrorQrView;
		/// <summary>
		/// QRコード (QRReadViewの１Viewのみ対応)
		/// </summary>
		public string QRCode
		{
			get { return qrCode; }
			set
			{
				// The home navigation below runs on every assignment, even when SetProperty finds
				// the value unchanged, because its result is not checked.
				SetProperty(ref qrCode, value);
				// QR読込完了 > 画面遷移...
				GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.QRRead);
			}
		}

		public bool IsErrorQrView
		{
			get { return isErrorQrView; }
			set
			{
				SetProperty(ref isErrorQrView, value);
				// Only true triggers the back navigation; assigning false, as Initialize does,
				// just stores the flag.
				if (isErrorQrView == true)
				{
					// ログ
					LogUtil.d(logTag, "IsErrorQrView() Back pre-view from QRReadViewModel.");
					// 前画面に戻る
					GoBack(null);
				}
			}
		}

		public QRReadViewModel()
		{
			HeaderStyle = new QRHeaderStyle();	// 文字列は後で組み込み

			// コンテキストメニュー (ヘルプ)
			var menu = new ContextMenuStyle();
			menu.Add(new ContextMenuItem()
			{
				Id = "M0004",
				Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_help),
				Action = () => ShowHelp()// 直接指定もできることを説明したかったエピソード
			});
			ContextMenuStyle = menu;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="param">パラメータ</param>
		public override void Initialize(Dictionary<string, object> param)
		{
			//------------------------------
			// カメラ画面表示切替
			//------------------------------
			IsErrorQrView = false;
		}

		/// <summary>
		/// メモリ解放処理
		/// </summary>
		/// <param name="disposing">true : Managedリソース、Unmanagedリソースの開放</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

	}
}
