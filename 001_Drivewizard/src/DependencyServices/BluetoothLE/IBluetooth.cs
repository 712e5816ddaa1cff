/*
 * Platform check and switch for Bluetooth: support, enabled state, and an asynchronous enable
 * request that returns an int result.
 */
using System.Threading.Tasks;

namespace DriveWizard.DependencyServices.BluetoothLE
{
    /// <summary>
    /// Bluetooth設定(プラットフォーム実装)
    /// </summary>
    public interface IBluetooth
    {
        bool IsBluetoothSupport();
        bool IsBluetoothEnable();
        Task<int> SetBluetoothEnable();
    }
}
