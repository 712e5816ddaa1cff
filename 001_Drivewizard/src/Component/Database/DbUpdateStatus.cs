/*
 * Reads and writes the single etc_manager row with magic_number = 1, which holds a time stamp, an
 * update-status flag and a background product-info check date. Load reads the time stamp into the
 * static timestamp field and reports whether the flag equals NeedVersionUp. The two save overloads
 * write the flag together with the current DbUtil.Time(). One runs on a database the caller
 * supplies and opens no transaction; the other opens the database and wraps the update in its own
 * transaction. The check-date getter and setter read and write the remaining column the same way,
 * and each method logs its exceptions without rethrowing.
 */
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;
using System;
using System.Text;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// アプリケーションアップデート状態管理
    /// </summary>
    class DbUpdateStatus
    {
        /// <summary>
        /// ログ用タグ
        /// </summary>
        private const string LogTag = "DbUpdateStatus";

        /// <summary>
        /// 最新
        /// </summary>
        public const int LatestVersion = 0;
        /// <summary>
        /// バージョン更新が必要
        /// </summary>
        public const int NeedVersionUp = 1;

        /// <summary>
        /// サーバー側情報最終更新日時	
        /// </summary>
        public static long timestamp = 0;


        /// <summary>
        /// アプリケーションアップデート状態管理情報を取得する
        /// </summary>
        /// <returns>true:更新あり false:更新なし</returns>
        public static bool Load()
        {
            // 0 equals LatestVersion, so "no update" is the result when the row is missing or the
            // read fails.
            int updateStatus = 0;

            try
            {
                // Here the open is inside the try, so a failure to open is logged and Load returns
                // false.
                var db = DbApi.OpenDatabase();
                var sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   time_stamp,");
                sb.Append("   update_status");
                sb.Append(" FROM");
                sb.Append("   etc_manager");
                sb.Append(" WHERE");
                sb.Append("   magic_number = 1");
                string strSql = sb.ToString();
                // The loop keeps the values of the last row read. If no row exists, timestamp
                // keeps its previous value.
                foreach (VDbUpdateStatus vo in db.Query<VDbUpdateStatus>(strSql))
                {
                    timestamp = long.Parse(vo.time_stamp);
                    updateStatus = int.Parse(vo.update_status);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "Load() Exception:" + e.Message);
            }

            // Only the value 1 counts as needing an update. Any other stored value, such as 2,
            // gives false.
            bool isNeedUpdate = (updateStatus == NeedVersionUp);
            // The status is logged through the error-level call even when nothing failed.
            LogUtil.e(LogTag, "Load() needUpdate:" + updateStatus);

            return isNeedUpdate;
        }

        /// <summary>
        /// アプリケーションアップデート状態管理情報を更新する
        /// </summary>
        /// <param name="isUpdate">アプリケーションアップデート状態 true：更新 false：更新なし</param>
        /// <param name="db">DB</param>
        public static void save(Boolean isUpdate, SQLiteDB db)
        {
            // A false argument stores 0, which is LatestVersion.
            int updateStatus = 0;

            if (isUpdate)
            {
                updateStatus = NeedVersionUp;
            }

            try
            {
                var sb = new StringBuilder();
                sb.Append(" UPDATE");
                sb.Append("   etc_manager");
                sb.Append(" SET");
                // The value of DbUtil.Time() is written straight into the SQL and becomes the new
                // time stamp.
                sb.Append("   time_stamp =" + DbUtil.Time());
                sb.Append(" , update_status =" + updateStatus);
                sb.Append(" WHERE");
                sb.Append("   magic_number = 1");

                string strSql = sb.ToString();

                // Runs on the caller's database without starting a transaction, so the caller
                // decides whether and when the change is committed.
                db.ExecSQL(strSql);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "save() Exception:" + e.Message);
            }
        }

        /// <summary>
        /// アプリケーションアップデート状態管理情報を更新する
        /// </summary>
        /// <param name="isUpdate">アプリケーションアップデート状態 true：更新 false：更新なし</param>
        public static void save(Boolean isUpdate)
        {
            // db starts as null so the finally block can tell whether the open succeeded.
            SQLiteDB db = null;
            int updateStatus = 0;

            if (isUpdate)
            {
                updateStatus = NeedVersionUp;
            }

            try
            {
                db = DbApi.OpenDatabase();
                db.BeginTransaction();
                var sb = new StringBuilder();
                sb.Append(" UPDATE");
                sb.Append("   etc_manager");
                sb.Append(" SET");
                sb.Append("   time_stamp =" + DbUtil.Time());
                sb.Append(" , update_status =" + updateStatus);
                sb.Append(" WHERE");
                sb.Append("   magic_number = 1");
                string strSql = sb.ToString();
                db.ExecSQL(strSql);
                // The transaction is marked successful only when ExecSQL returned without
                // throwing.
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "save() Exception:" + e.Message);
            }
            finally
            {
                if (db != null)
                {
                    // Once the database was opened, EndTransaction runs on both success and
                    // failure. Without it, the transaction started above would stay open.
                    db.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Bg最終チェック日付取得
        /// </summary>
        /// <returns></returns>
        public static string GetBgProductInfoCheckDate()
        {
            // The empty string is returned if the query throws.
            string checkDate = string.Empty;
            try
            {
                var db = DbApi.OpenDatabase();
                var sb = new StringBuilder();
                sb.Append(" SELECT");
                sb.Append("   bg_product_info_check_date");
                sb.Append(" FROM");
                sb.Append("   etc_manager");
                sb.Append(" WHERE");
                sb.Append("   magic_number = 1");
                string strSql = sb.ToString();
                checkDate = db.ExecuteScalar<string>(strSql);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetBgProductInfoCheckDate() Exception:" + e.Message);
            }
            return checkDate;
        }

        /// <summary>
        /// Bg最終チェック日付セット
        /// </summary>
        public static void SetBgProductInfoCheckDate(string date)
        {
            SQLiteDB db = null;
            try
            {
                db = DbApi.OpenDatabase();
                db.BeginTransaction();
                var sb = new StringBuilder();
                sb.Append(" UPDATE");
                sb.Append("   etc_manager");
                sb.Append(" SET");
                // The date is bound as a parameter, unlike the values in the save methods.
                sb.Append(" bg_product_info_check_date = ?");
                sb.Append(" WHERE");
                sb.Append("   magic_number = 1");
                string strSql = sb.ToString();
                db.ExecSQL(strSql, date);
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SetBgProductInfoCheckDate() Exception:" + e.Message);
            }
            finally
            {
                if (db != null)
                {
                    // As in save, the transaction is ended in finally whether or not it was marked
                    // successful.
                    db.EndTransaction();
                }
            }
        }
    }
}
