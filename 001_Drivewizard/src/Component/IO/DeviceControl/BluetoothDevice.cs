/*
 * Plain data holder for a Bluetooth device's address and name strings, both freely settable.
 */
using System;

namespace DriveWizard.Component.IO.DeviceControl
{
	public class BluetoothDevice
	{
		public string Address { get; set; }
		public string Name { get; set; }

		public void ConnectGatt(bool autoConnect, Action callback)
		{
		}
	}
}
