using System;

namespace DriveWizard.DependencyServices.USB
{
    /// <summary>
    /// USB機器(プラットフォーム実装)
    /// </summary>
    public interface IUsb
    {
        bool IsConnectUsbDevices(int connectDeviceType);
        void WatchConnectionUsbDevices(Action attachAction, Action detachAction);
        void WatchEndConnectionUsbDevices();
    }
}
