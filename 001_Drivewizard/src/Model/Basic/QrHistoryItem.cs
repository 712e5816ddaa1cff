using System.Collections.Generic;
using Newtonsoft.Json;

namespace DriveWizard.Model.Basic
{
	/// <summary>
	/// QR履歴データ
	/// </summary>
	public class QrHistoryData
	{

		/// <summary>
		/// QR履歴データ
		/// </summary>
		public List<QrHistoryItem> ItemList = new List<QrHistoryItem>();
	}

    /// <summary>
    /// QR履歴データアイテム
    /// </summary>
    public class QrHistoryItem
    {
		/// <summary>
		/// QR履歴ID
		/// </summary>
		public long HistoryId;

		/// <summary>
		/// 取得時Timestamp
		/// </summary>
		public long TimeStamp;

        /// <summary>
        /// QRコード
        /// </summary>
        public string QrCode;

        /// <summary>
        /// 商品ID
        /// </summary>
        public string ProductId;

        /// <summary>
        /// シリアル番号
        /// </summary>
        public string SerialNo;

        /// <summary>
        /// 型式
        /// </summary>
        public string ProductModel;

		/// <summary>
		/// 製品シリーズ
		/// </summary>
		public string ProductSeries;

		/// <summary>
		/// 直流電圧クラス
		/// </summary>
		public string VoltageClass;

		/// <summary>
		/// 容量
		/// </summary>
		public string Capacity;

		/// <summary>
		/// 出荷時ソフトウェアVer
		/// </summary>
		public string ShippedFirmver;

		/// <summary>
		/// 現在適用中ソフトウェアVer
		/// </summary>
		public string CurrentFirmver;

        /// <summary>
        /// 情報更新時刻
        /// </summary>
        public string UpdateTime;

		/// <summary>
		/// 情報更新者
		/// </summary>
		public string UpdateUser;

		/// <summary>
		/// 製品名
		/// </summary>
		public string ProductName;

		/// <summary>
		/// コメント
		/// </summary>
		public string Comment;

		/// <summary>
		/// 取得時アプリケーション名称
		/// </summary>
		public string ApplicationName;

		/// <summary>
		/// 取得時アプリケーションコード
		/// </summary>
		public string ApplicationCode;
	}
}
