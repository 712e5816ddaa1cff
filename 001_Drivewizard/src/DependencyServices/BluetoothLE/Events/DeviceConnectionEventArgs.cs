/*
 * Event data carrying a Bluetooth LE device. The constructor leaves ErrorMessage null for the
 * raiser to set.
 */
using System;

namespace DriveWizard.DependencyServices.BluetoothLE.Events
{
    public class DeviceConnectionEventArgs : EventArgs
    {
        public DeviceConnectionEventArgs(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; set; }
        public string ErrorMessage { get; set; }
    }
}
