/*
 * Platform Bluetooth LE adapter contract. The scanning and connection calls return nothing, and
 * their progress arrives through the six events. IsScanning and ConnectedDevice expose the current
 * state.
 */
using System;
using DriveWizard.DependencyServices.BluetoothLE.Events;

namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// Bluetooth LE アダプタ(プラットフォーム実装)
    /// </summary>
    public interface IAdapter
    {
        event EventHandler DeviceScanStarted;
        event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
        event EventHandler DeviceScanStop;
        event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
        event EventHandler<DeviceConnectionEventArgs> DeviceFailedToConnect;
        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;

        bool IsScanning { get; }
        IDevice ConnectedDevice { get; }

        void StartScanningForDevices();
        void StopScanningForDevices();
        /// <summary>
        /// The outcome is seen through the connection events or ConnectedDevice, not through a
        /// return value.
        /// </summary>
        void ConnectToDevice(IDevice device);
        void DisconnectDevice(IDevice device);
        void Dispose();
    }
}
