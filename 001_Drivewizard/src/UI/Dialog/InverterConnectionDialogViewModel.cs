/*
 * Lets the user pick how to connect to the inverter: USB (or a stub device), Bluetooth LE, or
 * Wi-Fi, which is offered only in debug builds. The last saved choice from preferences preselects
 * a radio button. Every selection change and USB attach or detach re-runs CanExecuteConnection,
 * which enables the connect button and shows the IP fields for Wi-Fi. On connect, the choice is
 * validated and saved, and the dialog closes with its Id. Cancel closes with
 * InverterConnectType.None.
 */
using static DriveWizard.Application.InverterEnum;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Control;
using RadioButtonGroup = DriveWizard.UI.Control.RadioButtonGroup;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
	public class InverterConnectionDialogViewModel : DialogViewModelBase
	{
		public bool IsVisibleDebugMode { get; set; }

		public string Description { get; set; }

		public string ConnectionButtonText { get; set; }

		public RadioButtonGroup RadioButtonGroup { get; set; }

		private bool isVisibleIpAddress;
		public bool IsVisibleIpAddress
		{
			get { return this.isVisibleIpAddress; }
			set { this.SetProperty(ref this.isVisibleIpAddress, value); }
		}

		private string ipAddress0;
		public string IpAddress0
		{
			get { return this.ipAddress0; }
			set { this.SetProperty(ref this.ipAddress0, value); }
		}

		private string ipAddress1;
		public string IpAddress1
		{
			get { return this.ipAddress1; }
			set { this.SetProperty(ref this.ipAddress1, value); }
		}

		private string ipAddress2;
		public string IpAddress2
		{
			get { return this.ipAddress2; }
			set { this.SetProperty(ref this.ipAddress2, value); }
		}

		private string ipAddress3;
		public string IpAddress3
		{
			get { return this.ipAddress3; }
			set { this.SetProperty(ref this.ipAddress3, value); }
		}

		private bool isConnectionEnable;
		public bool IsConnectionEnable
		{
			get { return this.isConnectionEnable; }
			set { this.SetProperty(ref this.isConnectionEnable, value); }
		}

		public DelegateCommand ConnectionCommand { get; set; }

		public InverterConnectionDialogViewModel() : base()
		{
			// DebugBuildのみWiFi接続設定を表示する.
			IsVisibleDebugMode = DebugUtil.IsDebugMode();

			Title = ResourceUtil.GetString(Strings.dialog_inverter_connection_title);
			Description = ResourceUtil.GetString(Strings.dialog_inverter_connection_message);
			ConnectionButtonText = ResourceUtil.GetString(Strings.dialog_inverter_connection);
			NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

			// The saved value is matched against the radio Ids 0, 2 and 3 below; any other value
			// leaves no button checked.
			int lastConnectType = PreferenceUtil.GetInverterConnectTypeSelect();

			// ラジオボタンコントロールを生成.
			this.RadioButtonGroup = new RadioButtonGroup();
			if (DebugUtil.GetStubSetting())
			{
				// Stubでの動作テストの場合はmore optionを付与しない.
				RadioButtonGroup.Add(0, "StubDevice", (lastConnectType == 0));
			}
			else
			{
				RadioButtonGroup.Add(0, ResourceUtil.GetString(Strings.dialog_inverter_connection_usb) + new string(' ', 8), (lastConnectType == 0));
			}
			// Bluetooth LE also takes over a saved Wi-Fi choice when Wi-Fi is hidden. For example,
			// lastConnectType 3 in a non-debug build checks this button, and the Wi-Fi condition
			// below is false.
			RadioButtonGroup.Add(2, ResourceUtil.GetString(Strings.dialog_inverter_connection_bluetooth_le), ((lastConnectType == 2) || (!IsVisibleDebugMode && (lastConnectType == 3))));
			RadioButtonGroup.Add(3, ResourceUtil.GetString(Strings.dialog_inverter_connection_WiFi) + new string(' ', 6), ((lastConnectType == 3) && IsVisibleDebugMode));
			// The lambda reads ConnectionCommand when it runs, so assigning the command on the
			// next line is early enough. RaiseCanExecuteChanged makes the command call
			// CanExecuteConnection again.
			RadioButtonGroup.ChangeChackedAction = () => { ConnectionCommand.RaiseCanExecuteChanged(); };

			this.ConnectionCommand = new DelegateCommand(ExecuteConnection, CanExecuteConnection);

			NegativeCommand = new DelegateCommand(() =>
			{
				CloseDialog(InverterConnectType.None);
			});

			// USB接続状態が変更された場合, コマンドの実行可否をチェックする
			Action notifyUsbAttached = () => { CanExecuteConnection(); };
			// The return value is discarded; only the side effects on IsConnectionEnable and
			// IsVisibleIpAddress matter here.
			Action notifyUsbDetached = () => { CanExecuteConnection(); };
			UsbUtil.WatchConnectionUsbDevices(notifyUsbAttached, notifyUsbDetached);
		}

		/// <summary>
		/// USB watching is stopped whether or not disposing is true, before the managed members are
		/// released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// USB状態監視実施中の場合、停止する.
			UsbUtil.WatchEndConnectionUsbDevices();

			// リソースの破棄
			if (disposing)
			{
				RadioButtonGroup.Dispose();
				RadioButtonGroup = null;

				ConnectionCommand = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 接続ボタンを押下された時の動作.
		/// </summary>
		private void ExecuteConnection()
		{
			// 接続操作に入ったため、USB接続状態監視は解除する
			UsbUtil.WatchEndConnectionUsbDevices();

			var items = RadioButtonGroup.GetSelectedItem();
			if (items != null)
			{
				// Wi-Fi needs all four address parts to be non-blank; otherwise the dialog stays
				// open and nothing is saved.
				if (items.Id == 3)
				{
					//ラジオボタンでWiFiを選んでいる場合はIPアドレスの画面表示確認
					if (!CheckIpAddress())
					{
						//画面が全て入力されていない場合、ダイアログを抜ける
						return;
					}
					SaveInputIpAddress();
				}
				else if ((items.Id == 2) || (items.Id == 1))
				{
					// Ids 1 and 2 need Bluetooth support; without it a toast is shown and the
					// dialog stays open.
					if (!BluetoothUtil.IsBluetoothSupport())
					{
						ToastUtil.ShowToast(Strings.toast_bluetooth_not_support);
						return;
					}
				}

				// The choice is saved only after the checks pass, so the next dialog preselects
				// it.
				PreferenceUtil.PutInverterConnectTypeSelect(items.Id);

				this.CloseDialog(items.Id);
			}
		}

		/// <summary>
		/// IPアドレスが全て入力されているかどうか
		/// </summary>
		/// <returns>全て入力されている場合はtrue、そうでない場合はfalse</returns>
		private bool CheckIpAddress()
		{
			if (string.IsNullOrWhiteSpace(IpAddress0) || string.IsNullOrWhiteSpace(IpAddress1) || string.IsNullOrWhiteSpace(IpAddress2) || string.IsNullOrWhiteSpace(IpAddress3))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 入力されたIPアドレスを保存する
		/// </summary>
		private void SaveInputIpAddress()
		{
			// Parts a, b, c and d become "a.b.c.d" without any range checking.
			string ipAddress = IpAddress0 + "." + IpAddress1 + "." + IpAddress2 + "." + IpAddress3;
			DependencyService.Get<IPreference>().PutInverterIPAddress(ipAddress);
		}

		/// <summary>
		/// IPアドレスを画面へ表示する
		/// </summary>
		private void SetLoadedIpAddress()
		{
			string ipAddress = DependencyService.Get<IPreference>().GetInverterIPAddress();
			if (string.IsNullOrWhiteSpace(ipAddress))
			{
				// With no stored address, a fixed default address is shown.
				ipAddress = "192.168.0.1";
			}
			var ip = ipAddress.Split('.');
			// A stored value that does not split into exactly four parts leaves the fields as they
			// were.
			if (ip.Length == 4)
			{
				IpAddress0 = ip[0];
				IpAddress1 = ip[1];
				IpAddress2 = ip[2];
				IpAddress3 = ip[3];
			}
		}

		/// <summary>
		/// 接続ボタンが押下できるか判定する
		/// </summary>
		/// <returns></returns>
		private bool CanExecuteConnection()
		{
			bool canConnect = false;
			var connectButtonType = RadioButtonGroup.GetSelectedItem();
			// Both flags are reset on each call, so only the chosen case below changes them.
			IsVisibleIpAddress = false;
			IsConnectionEnable = true;

			switch (connectButtonType.Id)
			{
				case 0:
					// On iOS, USB can be used only with the stub setting; otherwise the button is
					// disabled.
					if (Device.RuntimePlatform == Device.iOS)
					{
						// Stubでの動作テストの場合のみUSBを接続可能とする
						if (DebugUtil.GetStubSetting())
						{
							canConnect = true;
						}
						else
						{
							canConnect = false;
							IsConnectionEnable = canConnect;
						}
					}
					else
					{
						if (DebugUtil.GetStubSetting())
						{
							//Stubでの動作テストの場合はUSBを押下させてOKにする
							canConnect = true;
						}
						else
						{
							// USB機器判定.
							canConnect = UsbUtil.IsConnectUsbDevices(ConnectionDeviceType.Inverter);
							// Without the stub, the button is enabled only while an inverter USB
							// device is attached.
							IsConnectionEnable = canConnect;
						}
					}
					break;

				case 1:
					if (Device.RuntimePlatform == Device.iOS)
					{
						canConnect = false;
					}
					else
					{
						canConnect = true;
					}
					break;

				case 2:
					canConnect = true;
					break;

				case 3:
					IsVisibleIpAddress = true;
					// Each call while Wi-Fi is selected reloads the stored address into the four
					// fields, replacing whatever is shown.
					SetLoadedIpAddress();
					canConnect = true;
					break;
			}

			return canConnect;
		}
	}
}
