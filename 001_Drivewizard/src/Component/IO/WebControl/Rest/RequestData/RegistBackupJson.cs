/*
 * Request body for registering a parameter backup. The DataMember attributes map each property to
 * a snake_case JSON key, and only members marked this way are written. ListDetailInfo nests the
 * per-parameter rows under list_detail_info, while BackupParam carries the whole backup as one
 * string. The class sets no values or defaults, so the caller fills every field before
 * serialization, and unset strings stay null.
 */
using System.Runtime.Serialization;

namespace DriveWizard.Component.IO.WebControl.Rest.RequestData
{
    [DataContract]
    public class RegistBackupJson
    {
        /// <summary>
        /// applicationの設定言語
        /// </summary>
        [DataMember(Name = "language")]
        public string Language { set; get; }
        /// <summary>
        /// バックアップ元バージョン
        /// </summary>
        [DataMember(Name = "appbackup_id")]
        public string AppBackupId { set; get; }

        /// <summary>
        /// 更新日時
        /// </summary>
        [DataMember(Name = "update_date")]
        public string UpdateDate { set; get; }

        /// <summary>
        /// 型式
        /// </summary>
        [DataMember(Name = "product_name")]
        public string ProductName { set; get; }

        /// <summary>
        /// Written as product_identify; like the other members, it is a plain string supplied by
        /// the caller.
        /// </summary>
        [DataMember(Name = "product_identify")]
        public string ProductIdentify { set; get; }

        /// <summary>
        /// 製造番号
        /// </summary>
        [DataMember(Name = "serial_no")]
        public string SerialNo { set; get; }

        /// <summary>
        /// ソフトバージョン
        /// </summary>
        [DataMember(Name = "soft_version")]
        public string SoftVersion { set; get; }

        /// <summary>
        /// コメント
        /// </summary>
        [DataMember(Name = "comment")]
        public string Comment { set; get; }

        /// <summary>
        /// ListDetailInfo
        /// </summary>
        [DataMember(Name = "list_detail_info")]
        public ListDetailInfo ListDetailInfo { get; set; }

        /// <summary>
        /// バックアップパラメータ情報
        /// </summary>
        [DataMember(Name = "backup_param")]
        public string BackupParam { set; get; }

        /// <summary>
        /// 製品形式
        /// </summary>
        [DataMember(Name = "product_type")]
        public string ProductType { set; get; }

        /// <summary>
        /// ニックネーム
        /// </summary>
        [DataMember(Name = "product_nickname")]
        public string ProductNickname { set; get; }

        /// <summary>
        /// 制御モード(A1 or Z1)
        /// </summary>
        [DataMember(Name = "control_mode")]
        public string ControlMode { set; get; }

        /// <summary>
        /// 容量
        /// </summary>
        [DataMember(Name = "capacity")]
        public string Capacity { set; get; }

        /// <summary>
        /// 初期化モード
        /// </summary>
        [DataMember(Name = "initialize_mode")]
        public string InitializeMode { set; get; }
    }
}
