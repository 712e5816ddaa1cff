namespace DriveWizard.Application
{
    /// <summary>
    /// 最終セッションを保存するクラス
    /// </summary>
    public class InverterLastSessionData
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public InverterLastSessionData()
        {
            // Starts as None with an empty address, so a new instance means that no connection is
            // saved.
            ConnectType = InverterEnum.InverterConnectType.None;
            DeviceAddress = string.Empty;
        }

        /// <summary>
        /// ConnectType
        /// </summary>
        public InverterEnum.InverterConnectType ConnectType { get; set; }

        /// <summary>
        /// 機器へのアドレス（IPアドレスか、bluetoothのMACアドレス）
        /// 無線以外の場合は設定しない
        /// </summary>
        public string DeviceAddress { get; set; }

    }
}
