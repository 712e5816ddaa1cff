using System;
using System.Threading.Tasks;
using DriveWizard.Component.IO.ConnectControl;
using DriveWizard.DependencyServices.USB;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Component.IO.DeviceControl
{
    /// <summary>
    /// USB(インバータ、キーパッド)との通信路。
    /// 接続はIUsbで対象デバイスの接続を確かめる。デバイスがなければSTATUS_NONE_DEVICEで失敗する。
    /// IUsbには送受信の手段がないため、デバイスがあっても接続は成立しない(STATUS_CONNECT_FAIL)。
    /// </summary>
    public class UsbService : ConnectService
    {
        private static readonly string logTag = typeof(UsbService).Name;

        public override int Init()
        {
            this.SetStatus(ConnectService.STATUS_INIT);
            return 0;
        }

        public override async Task<bool> ConnectSync()
        {
            LogUtil.d(logTag, "ConnectSync start type:" + mConnectDeviceType);
            await Task.Delay(1);
            this.SetStatus(ConnectService.STATUS_CONNECTING);

            bool isConnect = DependencyService.Get<IUsb>(DependencyFetchTarget.GlobalInstance).IsConnectUsbDevices((int)mConnectDeviceType);
            if (!isConnect)
            {
                this.SetStatus(ConnectService.STATUS_NONE_DEVICE);
            }
            else
            {
                this.SetStatus(ConnectService.STATUS_CONNECT_FAIL);
            }
            LogUtil.d(logTag, "ConnectSync end status:" + this.GetStatus());
            return false;
        }

        /// <summary>
        /// Dropped: the service never reaches CONNECTED (see the class summary).
        /// </summary>
        public override void Send(int slaveAddress, int mainFuncCode, int subFuncCode, byte[] data)
        {
            return;
        }

        public override async Task StopAsync()
        {
            await Task.Delay(1);
            this.SetStatus(ConnectService.STATUS_NONE);
        }

        public override void SetConnectCallback(Action<byte[]> receiveDataCallback, Action<string> notifyMsgCallback, Action<int> notifyStatusCallback)
        {
            this.mReceiveDataCallback = receiveDataCallback;
            this.mNotifyMsgCallback = notifyMsgCallback;
            this.mNotifyStatusCallback = notifyStatusCallback;
        }

        public override void SetConnectListener(ConnectService.ConnectListener listener)
        {
            mServiceListener = listener;
        }

        public override void SetIpAddress(string ipAddress)
        {
            return;
        }
    }
}
