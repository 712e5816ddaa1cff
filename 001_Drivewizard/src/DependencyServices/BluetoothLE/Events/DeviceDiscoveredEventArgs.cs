/*
 * Event data that hands a Bluetooth LE device found during discovery to handlers.
 */
using System;

namespace DriveWizard.DependencyServices.BluetoothLE.Events
{
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        public DeviceDiscoveredEventArgs(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; set; }
    }
}
