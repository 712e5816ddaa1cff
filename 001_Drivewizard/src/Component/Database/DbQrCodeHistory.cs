/*
 * Stores and reads the QR scan history in the qr_history_manager table. AddHistory deletes any
 * rows with the same serial number and inserts the new scan inside one transaction. It reads
 * values by position from a QrInfoData built by DbQrCode2ProductInfoModel. GetHistory returns the
 * newest rows by read_time_stamp as QrHistoryItem objects, which convertHistory2QrCodeInfo can
 * turn back into QrInfoData. All three public methods log failures instead of throwing, and only
 * AddHistory reports failure, through its return value.
 */
using DriveWizard.Component.Database.Data;
using DriveWizard.Model.Basic;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 継承禁止のクラス
    /// </summary>
    public sealed class DbQrCodeHistory
    {
        private const string LogTag = "DbQrCodeHistory";

        // QR読み取りヒストリー履歴格納数
        private const int HistoryMax = 20;     // 20件保存

        ///////////////////////////

        private DbQrCodeHistory()
        {
        }

        ////////////////////////////////////////////////
        /// <summary>
        /// ＤＢに記録する処理
        /// 注：この処理では既に登録されているシリアルを検索し、あれば削除してから、再登録処理を行う。
        /// </summary>
        /// <param name="qrInfo"></param>
        /// <returns></returns>
        public static bool AddHistory(QrInfoData qrInfo)
        {
            // Stays true unless the catch runs. A -1 from Insert is turned into an exception, so
            // it takes the same path to false.
            bool result = true;

            // The deletes and the insert share this connection and transaction, which is why
            // DeleteQRCodeHistory takes db as an argument.
            SQLiteDB db = DbApi.OpenDatabase();
            db.BeginTransaction();
            // SetTransactionSuccessful is reached only after the insert has succeeded. Any
            // exception skips it and jumps to the catch, and EndTransaction runs in finally on
            // both paths.
            try
            {
                // 古いデータを正常完了時に削除する場合こちらを使用
                // 1.古いデータを特定
                foreach (VDbQrHistoryId bdto in db.Query<VDbQrHistoryId>("SELECT _id FROM qr_history_manager WHERE serial_no = ?", new String[] { qrInfo.Item[1].Value }))
                {
                    // qr_history_manager._id                   
                    // 2.古いレコード削除
                    DeleteQRCodeHistory(db, Int64.Parse(bdto._id));
                }

                // Item[0..6] and MemberOnly[0..6] are read by position, in the order
                // GetProductDetail adds them. For example, Item[1] is the serial number that drove
                // the delete above. A list with fewer than seven entries throws here, and
                // AddHistory returns false.
                Dictionary<string, string> contentValues = new Dictionary<string, string>();
                // GetHistory parses read_time_stamp with long.Parse, so the stored text must be a
                // whole number or reading the history fails.
                contentValues.Add("read_time_stamp", qrInfo.Timestamp.ToString());
                contentValues.Add("qr_code", qrInfo.QrCode);
                contentValues.Add("product_id", qrInfo.Item[0].Value);
                contentValues.Add("serial_no", qrInfo.Item[1].Value);
                contentValues.Add("product_model", qrInfo.Item[2].Value);
                contentValues.Add("product_series", qrInfo.Item[3].Value);
                contentValues.Add("voltage_class", qrInfo.Item[4].Value);
                contentValues.Add("capacity", qrInfo.Item[5].Value);
                contentValues.Add("shipped_firm_version", qrInfo.Item[6].Value);
                // Without a login, the seven member-only columns are left out of the insert and
                // receive no value from this call.
                if (qrInfo.IsLogin == true)
                {
                    contentValues.Add("current_firm_version", qrInfo.MemberOnly[0].Value);
                    contentValues.Add("update_time", qrInfo.MemberOnly[1].Value);
                    contentValues.Add("update_user", qrInfo.MemberOnly[2].Value);
                    contentValues.Add("product_name", qrInfo.MemberOnly[3].Value);
                    contentValues.Add("comment", qrInfo.MemberOnly[4].Value);
                    contentValues.Add("application_name", qrInfo.MemberOnly[5].Value);
                    contentValues.Add("application_code", qrInfo.MemberOnly[6].Value);
                }

                // 3.新データを投入
                if (db.Insert("qr_history_manager", null, contentValues) == -1)
                {
                    // The message is only logged by the catch below; callers see nothing but
                    // false.
                    throw new ArgumentException("QrHistory save error");
                }

                // 保存を完了
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "AddHistory() Exception:" + e.Message);
                result = false;
            }
            finally
            {
                db.EndTransaction();
            }

            return result;
        }

        /// <summary>
        /// Errors are logged and swallowed, so the caller cannot tell whether the history was
        /// cleared.
        /// </summary>
        public static void ClearHistory()
        {
            SQLiteDB db = DbApi.OpenDatabase();
            db.BeginTransaction();
            try
            {
                // No where-values are passed, so no row filter reaches Delete, unlike
                // DeleteQRCodeHistory, which restricts by _id.
                db.Delete("qr_history_manager", null);
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "ClearHistory() Exception:" + e.Message);
            }
            finally
            {
                db.EndTransaction();
            }
        }

        ///////////////////////////////////////////
        /// <summary>
        /// ＤＢから取得した履歴をModelに格納
        /// </summary>
        /// <returns></returns>
        public static QrHistoryData GetHistory()
        {
            // Reads outside any transaction. historyData is created before the try, so it is
            // returned even when the query fails, and an empty table gives an empty ItemList.
            SQLiteDB db = DbApi.OpenDatabase();
            QrHistoryData historyData = new QrHistoryData();

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(" select");
                sql.Append("     _id,");
                sql.Append("     qr_code,");
                sql.Append("     read_time_stamp,");
                sql.Append("     product_id,");
                sql.Append("     serial_no,");
                sql.Append("     product_model,");
                sql.Append("     product_series,");
                sql.Append("     voltage_class,");
                sql.Append("     capacity,");
                sql.Append("     shipped_firm_version,");
                sql.Append("     current_firm_version,");
                sql.Append("     update_time,");
                sql.Append("     update_user,");
                sql.Append("     product_name,");
                sql.Append("     comment,");
                sql.Append("     application_name,");
                sql.Append("     application_code");
                sql.Append(" from");
                sql.Append("     qr_history_manager");
                sql.Append(" order by");
                sql.Append("     read_time_stamp desc ");
                // At most HistoryMax rows come back, newest first. AddHistory does not trim the
                // table, so older rows stay stored but are not returned. For example, after 25
                // scans of different serials, only the latest 20 appear.
                sql.Append(" limit " + HistoryMax + " offset 0 ");

                // リストヒストリー格納
                foreach (VDbQrHistory dto in db.Query<VDbQrHistory>(sql.ToString()))
                {
                    // 新Model
                    QrHistoryItem item = new QrHistoryItem();
                    // 履歴ID
                    item.HistoryId = long.Parse(dto._id);
                    // QRデータ
                    item.QrCode = dto.qr_code;
                    // 時間
                    item.TimeStamp = long.Parse(dto.read_time_stamp);
                    // 製品ＩＤ
                    item.ProductId = dto.product_id;
                    // シリアル
                    item.SerialNo = dto.serial_no;
                    // 機種
                    item.ProductModel = dto.product_model;
                    // シリーズ
                    item.ProductSeries = dto.product_series;
                    // 電圧
                    item.VoltageClass = dto.voltage_class;
                    // 容量
                    item.Capacity = dto.capacity;
                    // 出荷 VER
                    item.ShippedFirmver = dto.shipped_firm_version;
                    // 現行 VER
                    item.CurrentFirmver = dto.current_firm_version;
                    // 更新日
                    item.UpdateTime = dto.update_time;
                    // 作成者
                    item.UpdateUser = dto.update_user;
                    // 製品名
                    item.ProductName = dto.product_name;
                    // コメント
                    item.Comment = dto.comment;
                    // 適用装置名
                    item.ApplicationName = dto.application_name;
                    // 用途
                    item.ApplicationCode = dto.application_code;
                    // Modelに追加
                    historyData.ItemList.Add(item);
                }
            }
            catch (Exception e)
            {
                // If a row fails to parse, such as one with a non-numeric _id or read_time_stamp,
                // the items added before it stay in historyData and the rest are skipped, so the
                // caller may get a partial list.
                LogUtil.e(LogTag, "GetHistory() Exception:" + e.Message);
            }

            // 何もデータなかった場合も、historyDataが帰る
            return historyData;
        }

        //////////////////////////////////////////

        private static void DeleteQRCodeHistory(SQLiteDB db, long historyId)
        {
            // Removes one row by its primary key. It runs inside the transaction of the db it is
            // given, which for AddHistory keeps the delete and the new insert together.
            Dictionary<string, string> whereValues = new Dictionary<string, string>();
            whereValues.Add("_id", historyId.ToString());

            db.Delete("qr_history_manager", whereValues);
        }
    }
}
