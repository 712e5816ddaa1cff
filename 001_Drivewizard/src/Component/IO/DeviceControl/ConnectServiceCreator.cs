/*
 * Factory-method family for communication services. Each concrete creator's Create builds a new
 * ConnectService for one transport: Bluetooth LE, USB or network. Callers pick a creator once and
 * get a fresh service on every call without naming the service class.
 */
using DriveWizard.Component.IO.DeviceControl;

namespace DriveWizard.Component.IO.ConnectControl
{
    /// <summary>
    /// 通信路(ConnectService)の生成
    /// </summary>
    public abstract class ConnectServiceCreator
    {
        public abstract ConnectService Create();
    }

    public class BluetoothLeConnectServiceFactory : ConnectServiceCreator
    {
        public override ConnectService Create()
        {
            return new BluetoothLeService();
        }
    }

    public class USBConnectServiceFactory : ConnectServiceCreator
    {
        public override ConnectService Create()
        {
            return new UsbService();
        }
    }

    public class NetworkConnectServiceFactory : ConnectServiceCreator
    {
        public override ConnectService Create()
        {
            return new NetworkService();
        }
    }

    /// <summary>
    /// デバッグ用スタブ接続(インバータへのスタブ無線接続)。設定のIPアドレスへWi-Fi(MEMOBUS/TCP)で接続する。
    /// </summary>
    public class StubDeviceConnectServiceFactory : ConnectServiceCreator
    {
        /// <summary>
        /// Returns the same service type as NetworkConnectServiceFactory, so the stub connection
        /// runs over the ordinary network path.
        /// </summary>
        public override ConnectService Create()
        {
            return new NetworkService();
        }
    }
}
