using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DriveWizard.Model.Basic
{
	/// <summary>
	/// QR情報データ
	/// </summary>
	public class QrInfoData
    {
        /// <summary>
        /// 日付
        /// </summary>
        public long Timestamp;

		/// <summary>
		/// ログインステータス(true=ログイン済)
		/// </summary>
		public bool IsLogin;
        /// <summary>
        /// QR情報通信データアイテム
        /// </summary>
        public List<QrInfoItem> Item = new List<QrInfoItem>();

		/// <summary>
		/// アカウントのFelloworksの
		/// 閲覧権限がTrueの場合、取得可能
		/// </summary>
		public List<QrInfoItem> MemberOnly = new List<QrInfoItem>();


		/// <summary>
		/// 型式
		/// </summary>
		public string ProductModel = String.Empty;
	
        /// <summary>
        /// QRコード
        /// </summary>
        public string QrCode = String.Empty;

	}

    /// <summary>
    /// QR情報アイテム
    /// </summary>
    public class QrInfoItem
    {

        /// <summary>
        /// 項目名
        /// </summary>
        public string Name = String.Empty;

        /// <summary>
        /// 項目値
        /// </summary>
        public string Value = String.Empty;
    }
}
