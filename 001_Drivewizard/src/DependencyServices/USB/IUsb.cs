/*
 * Declares USB access to one opened device at a time: attach and detach watching through
 * callbacks, a connection check and open by device type, bulk write and read, and close. The bulk
 * calls take no device argument, so they act on whatever OpenUsbDevice opened last.
 */
using System;
using System.Threading.Tasks;

namespace DriveWizard.DependencyServices.USB
{
    /// <summary>
    /// USB機器(プラットフォーム実装)
    /// </summary>
    public interface IUsb
    {
        bool IsConnectUsbDevices(int connectDeviceType);
        /// <summary>
        /// The two actions run on attach and detach; WatchEndConnectionUsbDevices is the matching
        /// call that ends this watching.
        /// </summary>
        void WatchConnectionUsbDevices(Action attachAction, Action detachAction);
        void WatchEndConnectionUsbDevices();

        /// <summary>
        /// 接続機器の種別に合うUSB機器を開く(使用許可がなければ求める)
        /// </summary>
        Task<bool> OpenUsbDevice(int connectDeviceType);

        /// <summary>
        /// 開いたUSB機器へバルク転送で送る。送ったバイト数、失敗時は-1を返す
        /// </summary>
        int BulkTransferWrite(byte[] buffer, int length, int timeout);

        /// <summary>
        /// 開いたUSB機器からバルク転送で受ける。受信サイズは失敗・時間切れで-1
        /// </summary>
        IUsbReceiveData BulkTransferRead(int length, int timeout);

        /// <summary>
        /// 開いたUSB機器を閉じる
        /// </summary>
        void CloseUsbDevice();
    }
}
