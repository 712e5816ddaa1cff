namespace DriveWizard.DependencyServices.USB
{
    /// <summary>
    /// USB受信データ(プラットフォーム実装)
    /// </summary>
    public interface IUsbReceiveData
    {
        /// <summary>
        /// 受信データバッファ
        /// </summary>
        byte[] bulkBuffer { get; set; }

        /// <summary>
        /// 受信データサイズ
        /// </summary>
        int recvSize { get; set; }
    }
}
