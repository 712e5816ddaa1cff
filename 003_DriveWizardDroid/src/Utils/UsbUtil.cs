using System;
using DriveWizard.DependencyServices.USB;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.UsbUtil))]
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// USB機器(Android用)
    /// この端末にはインバータ・キーパッドのUSB機器がつながらないため、機器は見つからない
    /// </summary>
    class UsbUtil : IUsb
    {
        /// <summary>
        /// 接続監視中の通知先
        /// </summary>
        private Action mAttachAction = null;
        private Action mDetachAction = null;

        public bool IsConnectUsbDevices(int connectDeviceType)
        {
            return false;
        }

        public void WatchConnectionUsbDevices(Action attachAction, Action detachAction)
        {
            mAttachAction = attachAction;
            mDetachAction = detachAction;
        }

        public void WatchEndConnectionUsbDevices()
        {
            mAttachAction = null;
            mDetachAction = null;
        }
    }
}
