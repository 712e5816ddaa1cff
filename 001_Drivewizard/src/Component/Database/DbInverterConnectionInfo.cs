/*
 * Keeps one record per inverter of serial number, password and time stamp in the
 * inverter_connection_history_manager table. The password is encrypted with AesUtil on the way in
 * and decrypted on the way out. Insertion first asks GetInverterPassword whether the serial number
 * already has a row: if it does, only the password is updated; otherwise a new row is added while
 * GetRecordCount is still below the row limit. DeleteOlderPassword removes the row with the
 * earliest time stamp, which makes room under that limit. Each method opens the database through
 * DbApi itself, logs and swallows exceptions, and reports failure through its return value.
 */
namespace DriveWizard.Component.Database
{
    using DriveWizard.Component.IO.InverterControl.Data;
    using DriveWizard.Utils;
    using System;
    using System.Text;

    /// <summary>
    /// Inverter connection history database processing class
    /// </summary>
    internal class DbInverterConnectionInfo
    {
        private static readonly string LogTag = typeof(DbInverterConnectionInfo).Name;

        /// <summary>
        /// Insert into inverter connection history information
        /// </summary>
        /// <param name="data">Inverter connection history information</param>
        /// <returns>Registration result(true : success, false : error)</returns>
        public static bool InsertInverterConnectionInfo(InverterConnectionHistoryData data)
        {
            // Stays false unless a path below sets it, so a logged exception and a failed insert
            // both report false.
            var bResult = false;

            //password is in existing data
            if (GetInverterPassword(data.SerialNo) != null)
            {
                bResult = DbInverterConnectionInfo.UpdatePassword(data);
                return bResult;
            }

            // Newly registered
            //Registration upper limit 100
            if (DbInverterConnectionInfo.GetRecordCount() >= DbConstantInfo.MaxTroubleshootHistory)
            {
                return false;
            }

            var db = DbApi.OpenDatabase();

            db.BeginTransaction();

            try
            {
                // The yyyy-MM-dd HH:mm:ss layout sorts as text in time order, which
                // DeleteOlderPassword relies on when it orders by time_stamp.
                var currentTime = DriveWizard.Component.Utils.SmartOperatorUtil.DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss");

                string password = data.Password;
                // Blank or whitespace-only passwords are stored without encryption.
                if (!string.IsNullOrWhiteSpace(password))
                {
                    password = AesUtil.EncryptString(password);
                }

                // Inserting into the inverter connection history management table
                var builder = new StringBuilder();
                builder.Append(" INSERT INTO");
                builder.Append("     inverter_connection_history_manager(");
                builder.Append("     serial_no,");
                builder.Append("     password,");
                builder.Append("     time_stamp");
                builder.Append("     )");
                builder.Append(" values");
                builder.Append("     (");
                builder.Append("     ? ,");
                builder.Append("     ? ,");
                builder.Append("     ?");
                builder.Append("     )");

                // Null serial numbers and passwords are bound as empty strings, so this path never
                // writes NULL into these columns.
                var insertCnt = db.ExecSQL(builder.ToString(), data.SerialNo ?? string.Empty, password ?? string.Empty, currentTime);

                if (insertCnt != -1)
                {
                    bResult = true;
                }

                // Reached whenever no exception occurred, so a reported count of -1 still marks
                // the transaction successful; only the return value reflects that count.
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "InsertInverterConnectionInfo() Exception" + e.Message);
            }
            finally
            {
                // Runs on every path, so an exception before SetTransactionSuccessful ends the
                // transaction without it being marked successful.
                db.EndTransaction();
            }

            return bResult;
        }

        /// <summary>
        /// Get the registered password of an inverter
        /// </summary>
        /// <param name="serialNo">Serial number</param>
        /// <returns>Decrypted password (null : not registered)</returns>
        public static string GetInverterPassword(string serialNo)
        {
            string strPassword = null;

            try
            {
                var db = DbApi.OpenDatabase();

                var builder = new StringBuilder();
                builder.Append(" SELECT");
                builder.Append("     inverterHistoryMng.password");
                builder.Append(" FROM");
                builder.Append("     inverter_connection_history_manager inverterHistoryMng");
                builder.Append(" where");
                builder.Append("     inverterHistoryMng.serial_no = ?");
                // Only the first matching row's value is used. A null serial number is matched as
                // an empty string, the same substitution the insert makes.
                strPassword = db.ExecuteScalar<string>(builder.ToString(), serialNo ?? string.Empty);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetInverterPassword() Exception" + e.Message);
            }

            // Only non-blank values are decrypted, so a stored empty password comes back as an
            // empty string rather than null, and InsertInverterConnectionInfo still treats that
            // serial as registered.
            if (!string.IsNullOrWhiteSpace(strPassword))
            {
                strPassword = AesUtil.DecryptString(strPassword);
            }

            return strPassword;
        }

        /// <summary>
        /// Replaces the password on every row with the caller's serial number, encrypting non-blank
        /// values first. Returns false when the update reports -1 or throws; in both cases finally
        /// ends the transaction without it being marked successful.
        /// </summary>
        private static bool UpdatePassword(InverterConnectionHistoryData data)
        {
            var db = DbApi.OpenDatabase();

            string password = data.Password;
            string serialNo = data.SerialNo;
            try
            {
                if (!string.IsNullOrWhiteSpace(password))
                {
                    password = AesUtil.EncryptString(password);
                }

                db.BeginTransaction();

                var builder = new StringBuilder();
                builder.Append(" UPDATE");
                builder.Append("     inverter_connection_history_manager");
                builder.Append(" SET");
                builder.Append("     password = ?");
                builder.Append(" WHERE");
                builder.Append("     serial_no = ?");

                if (db.ExecSQL(builder.ToString(), password ?? string.Empty, serialNo ?? string.Empty) == -1)
                {
                    return false;
                }

                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UpdatePassword() Exception" + e.Message);
                return false;
            }
            finally
            {
                db.EndTransaction();
            }

            return true;
        }

        /// <summary>
        /// Delete older password
        /// </summary>
        /// <returns>Deletion result(true : one record deleted, false : otherwise)</returns>
        public static bool DeleteOlderPassword()
        {
            var db = DbApi.OpenDatabase();
            long deleteCnt = -1;
            try
            {
                db.BeginTransaction();

                var builder = new StringBuilder();
                // Picks the serial number of the row with the smallest time_stamp. When several
                // rows tie, the query does not fix which one is chosen.
                builder.Append("select serial_no from inverter_connection_history_manager order by time_stamp asc limit 1");
                var serialNo = db.ExecuteScalar<string>(builder.ToString());

                var whereValue = new System.Collections.Generic.Dictionary<string, string>();
                builder = new StringBuilder();
                whereValue.Add("serial_no", serialNo);
                // Deletes by serial number, so every row with that serial goes. Success is
                // reported only when exactly one row was removed; two deleted rows still return
                // false.
                deleteCnt = db.Delete("inverter_connection_history_manager", whereValue);

                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteOlderPassword() Exception" + e.Message);
                deleteCnt = -1;
            }
            finally
            {
                db.EndTransaction();
            }

            return deleteCnt == 1;
        }

        /// <summary>
        /// Get the number of registered inverter connection histories
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCount()
        {
            int count = 0;
            try
            {
                var db = DbApi.OpenDatabase();

                var builder = new StringBuilder();
                builder.Append(" SELECT");
                builder.Append("     COUNT(*)");
                builder.Append(" FROM");
                builder.Append("     inverter_connection_history_manager");

                // If the query throws, the count stays 0. InsertInverterConnectionInfo then sees
                // room under its limit.
                count = db.ExecuteScalar<int>(builder.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetRecordCount() Exception" + e.Message);
            }

            return count;
        }
    }
}
