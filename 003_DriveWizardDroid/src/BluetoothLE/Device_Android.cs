/*
 * Holds one scanned device's address as Id, plus its name and signal strength, all fixed at
 * construction, and a Services list that the adapter's GATT callback fills after connecting.
 * DiscoverServices only raises ServiceDiscovered with a null argument.
 */
using System;
using System.Collections.Generic;
using DriveWizard.DependencyServices.BluetoothLE;
using DriveWizard.DependencyServices.BluetoothLE.Events;

namespace DriveWizard.Droid.BluetoothLE
{
    class Device_Android : IDevice
    {
        public event EventHandler<ServiceDiscoveredEventArgs> ServiceDiscovered;

        public int Channel { get; }
        public string Id { get; }

        public string Name { get; }

        public object NativeDevice { get; }

        public int Rssi { get; }

        public IList<IService> Services { get; }

        public DeviceState State { get; }

        /// <summary>
        /// Every property keeps its default here, so Id, Name and Services are null.
        /// </summary>
        public Device_Android()
        {
        }

        public Device_Android(string address, string name, int rssi)
        {
            this.Channel = 0;
            this.Id = address;
            this.Name = name;
            this.Rssi = rssi;

            this.Services = new List<IService>();
        }

        public void DiscoverServices()
        {
            if (this.ServiceDiscovered != null)
            {
                ServiceDiscovered(this, new ServiceDiscoveredEventArgs(null));
            }
        }

        public void Disconnect()
        {
        }

        public void Dispose()
        {
        }
    }
}
