/*
 * Plain holder for one USB receive: bulkBuffer carries the received bytes and recvSize their
 * count, both freely settable by whoever fills it.
 */
using DriveWizard.DependencyServices.USB;

namespace DriveWizard.Droid.USB
{
    /// <summary>
    /// USB受信データクラス(Android用)
    /// </summary>
    class UsbReceiveData_Android : IUsbReceiveData
    {
        /// <summary>
        /// 受信データバッファ
        /// </summary>
        public byte[] bulkBuffer
        {
            get;
            set;
        }

        /// <summary>
        /// 受信データサイズ
        /// </summary>
        public int recvSize
        {
            get;
            set;
        }
    }
}
