/*
 * Platform view of a discovered Bluetooth LE device: its identity, signal strength, channel and
 * services, each service holding characteristics.
 */
using System.Collections.Generic;

namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// Bluetooth LE デバイス(プラットフォーム実装)
    /// </summary>
    public interface IDevice
    {
        string Id { get; }
        string Name { get; }
        int Rssi { get; }
        int Channel { get; }
        IList<IService> Services { get; }
    }
}
