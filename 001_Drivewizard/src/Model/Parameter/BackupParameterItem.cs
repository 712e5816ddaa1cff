using System.Collections.Generic;
using DriveWizard.Component.Database;

namespace DriveWizard.Model.Parameter
{
    /// <summary>
    /// BackUpパラメータ用クラスです
    /// </summary>
    public class BackupParameterItem
    {
        /// <summary>
        /// ローカルのバックアップキー(例：DWEZ(王年月日) - 001)
        /// </summary>
        public string appbackup_id;
        /// <summary>
        /// 未バックアップ時のクラウドのバックアップキー(例：DWEZ(王年月日) - 001)
        /// </summary>
        public string cloudbackup_id;
        /// <summary>
        /// 言語
        /// </summary>
        public string language;
        /// <summary>
        /// バックアップ日時
        /// </summary>
        public string update_date;
        /// <summary>
        /// 機種名(予備)
        /// </summary>
        public string product_name;
        /// <summary>
        /// 機種型名
        /// </summary>
        public string product_identify;
        /// <summary>
        /// 製品製造番号
        /// </summary>
        public string serial_no;
        /// <summary>
        /// ファームVer
        /// </summary>
        public string software_version;
        /// <summary>
        /// コメント
        /// </summary>
        public string comment;
        /// <summary>
        /// 会員IDのユーザID
        /// </summary>
        public string user_id;
        /// <summary>
        /// 製品ニックネーム
        /// </summary>
        public string nickname;
        /// <summary>
        /// 製品フォーマット
        /// </summary>
        public string product_type;
        /// <summary>
        /// 機器ニックネーム
        /// </summary>
        public string product_nickname;
        /// <summary>
        /// 制御方式("Vf" or "CLVf" or "OLV" or "CLV" or "AOLV" or "OLV/PM" or "AOLV/PM" or "CLV/PM" or "EZOLV")
        /// </summary>
        public string control_mode;
        /// <summary>
        /// 電源(kVA)
        /// </summary>
        public string capacity;
        /// <summary>
        /// 初期化モード
        /// </summary>
        public string initialize_mode;
        /// <summary>
        /// 付属資料情報
        /// </summary>
        public string[] attached_documents;
        /// <summary>
        /// Lite標準のバックアップデータ
        /// </summary>
        public string backupData;
        /// <summary>
        /// DB-Editor作成のバックアップデータ
        /// </summary>
        public string dwezBackupData;
        /// <summary>
        /// バックアップパラメータ一覧
        /// </summary>
        public List<DbBackupParameterInfoModel.Item> backupParameterList = new List<DbBackupParameterInfoModel.Item>();
        /// <summary>
        /// バックアップモニタ一覧
        /// </summary>
        public List<DbBackupParameterInfoModel.Item> backupMonitorList = new List<DbBackupParameterInfoModel.Item>();


    }
}
