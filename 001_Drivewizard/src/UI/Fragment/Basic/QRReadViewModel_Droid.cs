/*
 * Android version of the QR reading view model. It keeps the same QRCode and IsErrorQrView
 * navigation as QRReadViewModel and adds a guide message, a flash-capability flag and a torch
 * state that FalshCommand toggles. The constructor reads flash support once through CameraUtil,
 * starts with the torch off and wires the command. It then builds the header and the help menu.
 * Dispose drops the command reference only when disposing is true, then calls the base class.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Prism.Commands;
using DriveWizard.Base;
using DriveWizard.Utils;
using DriveWizard.Application;
using Xamarin.Forms.Xaml;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Control;

namespace DriveWizard.UI.Fragment.Basic
{
	public class QRReadViewModel_Droid : FragmentViewModelBase
	{
		/// <summary>
		/// The tag comes from QRReadViewModel, so log lines from this class carry that name.
		/// </summary>
		private static readonly string logTag = typeof(QRReadViewModel).Name;

		private bool hasTorch;
		private bool isTorch;

		private string qrCode;
		private bool isErrorQrView;

		/// <summary>
		/// バーコードスキャン完了メッセージ
		/// </summary>
		public string GuidMessage { get; set;  }

		/// <summary>
		/// フラッシュ制御可能
		/// </summary>
		public bool HasTorch
		{
			get { return hasTorch; }
			set { SetProperty(ref hasTorch, value, "HasTorch"); }
		}

		/// <summary>
		/// フラッシュ制御状態
		/// </summary>
		public bool IsTorch
		{
			get { return isTorch; }
			set { SetProperty(ref isTorch, value, "IsTorch"); }
		}

		/// <summary>
		/// QRコード (QRReadViewの１Viewのみ対応)
		/// </summary>
		public string QRCode
		{
			get { return qrCode; }
			set
			{
				// Storing the code is followed by home navigation on every assignment, whether or
				// not the value changed.
				SetProperty(ref qrCode, value, "QRCode");
				// QR読込完了 > 画面遷移...
				GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.QRRead);
			}
		}

		public bool IsErrorQrView
		{
			get { return isErrorQrView; }
			set
			{
				SetProperty(ref isErrorQrView, value, "IsErrorQrView");
				if(isErrorQrView == true)
				{
					// ログ
					LogUtil.d(logTag, "IsErrorQrView() Back pre-view from QRReadViewModel.");
					// 前画面に戻る
					GoBack(null);
				}
			}
		}

		/// <summary>
		/// フラッシュON/OFFコマンド
		/// </summary>
		public DelegateCommand FalshCommand { get; set; }

		public QRReadViewModel_Droid()
		{
			// >>>[iOSと異なる処理]
			//------------------------------
			// 文言を格納
			//------------------------------
			GuidMessage = ResourceUtil.GetString(ResourceDefine.Strings.qr_code_message);
			//------------------------------
			// フラッシュ初期化
			//------------------------------
			HasTorch = CameraUtil.HasFlash();
			// The torch starts off regardless of HasTorch. Each FalshCommand execution inverts it:
			// the first press gives true and the second gives false.
			IsTorch = false;
			//------------------------------
			// フラッシュON/OFF処理登録
			//------------------------------
			FalshCommand = new DelegateCommand(() => { IsTorch = !IsTorch; });
			// <<<[iOSと異なる処理]
			HeaderStyle = new QRHeaderStyle();  // 文字列は後で組み込み
												// コンテキストメニュー (ヘルプ)
			var menu = new ContextMenuStyle();
			menu.Add(new ContextMenuItem()
			{
				Id = "M0004",
				Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_help),
				Action = () => ShowHelp()
			});
			ContextMenuStyle = menu;

		}

		/// <summary>
		/// メモリ解放処理
		/// </summary>
		/// <param name="disposing">true : Managedリソース、Unmanagedリソースの開放</param>
		protected override void Dispose(bool disposing)
		{
			// Only disposal with disposing true clears the command; with false, control goes
			// straight to the base class.
			if (disposing)
			{
				// >>>[iOSと異なる処理]
				//------------------------------
				// フラッシュON/OFF登録解除
				//------------------------------
				if (FalshCommand != null) FalshCommand = null;
				// <<<[iOSと異なる処理]
			}
			base.Dispose(disposing);
		}
	}
}
