/*
 * Event data carrying a discovered Bluetooth LE service, which is fixed at construction.
 */
using System;

namespace DriveWizard.DependencyServices.BluetoothLE.Events
{
    public class ServiceDiscoveredEventArgs : EventArgs
    {
        public ServiceDiscoveredEventArgs(IService service)
        {
            Service = service;
        }

        public IService Service { get; }
    }
}
