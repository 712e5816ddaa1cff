/*
 * Reads the admin-mode password stored in row 1 of the admin_mode_manager table and decrypts it
 * with AesUtil before returning it. If the query throws, the exception is logged and null is
 * returned. A null, empty or whitespace-only value is returned as it is, without decryption.
 */
using System;
using System.Text;
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;

namespace DriveWizard.Component.Database
{
    internal class DbAdminModeInfo
    {
        private static readonly string LogTag = typeof(DbAdminModeInfo).Name;

        public static string GetAdminModePassword()
        {
            string pass = null;
            try
            {
                SQLiteDB db = DbApi.OpenDatabase();
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT");
                sbSql.Append("     adminModeMng.password");
                sbSql.Append(" FROM");
                sbSql.Append("     admin_mode_manager adminModeMng");
                sbSql.Append(" where");
                sbSql.Append("     adminModeMng._id = 1");
                pass = db.ExecuteScalar<string>(sbSql.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetInverterPassword() Exception" + e.Message);
            }

            // Decryption runs only on a non-blank value, so a missing row or a failed query never
            // reaches AesUtil.
            if (!string.IsNullOrWhiteSpace(pass))
            {
                pass = AesUtil.DecryptString(pass);
            }
            return pass;
        }
    }
}
