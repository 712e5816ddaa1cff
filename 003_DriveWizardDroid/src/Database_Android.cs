/*
 * Supplies the SQLite database for a Xamarin.Forms dependency service. GetMainDatabase first opens
 * the database through an SQLiteOpenHelper at schema version 11, which runs the helper's upgrade
 * step when needed. It then opens a sqlite-net connection to the same file. The table-creation and
 * insert SQL scripts are read as text from the app assets. When the helper upgrades from a version
 * older than 10, it moves the stored account password from the old encryption to AES in the
 * preferences.
 */
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database.Sqlite;
using DriveWizard.DependencyServices;
using DriveWizard.Droid.Utils;
using DriveWizard.Utils;
using SQLite;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Database_Android))]
namespace DriveWizard.Droid
{
    class Database_Android : IData
    {
        private static readonly string LogTag = typeof(Database_Android).Name;

        public SQLiteConnection GetMainDatabase()
        {
            var dbPath = Android.App.Application.Context.GetDatabasePath(FileControlUtil.GetDatabaseName()).AbsolutePath;
            SQLiteConnection connection = null;
            try
            {
                // Opening WritableDatabase makes SQLiteOpenHelper create or upgrade the file to
                // version 11 before sqlite-net touches it; the returned handle itself is not used
                // afterwards.
                var db = new MySQLiteOpenHelper().WritableDatabase;
                // The third argument turns on sqlite-net's storeDateTimeAsTicks, so DateTime
                // values are stored as ticks.
                connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite, true);
            }
            catch (System.Exception ex)
            {
                // Open or upgrade failures reach the caller; no partial connection is returned.
                throw ex;
            }
            return connection;
        }

        /// <summary>
        /// copy&更新
        /// </summary>
        public void CopyDatabase()
        {
            // Androidでは特に何もしない
            return;
        }

        public string GetCreateScript()
        {
            AssetManager assets = Android.App.Application.Context.Assets;
            // Combining with an empty first segment gives the relative asset path
            // database/create/createTable.sql.
            var filePath = Path.Combine("", "database", "create", "createTable.sql");
            string create;
            using (var sr = new StreamReader(assets.Open(filePath)))
            {
                create = sr.ReadToEnd();
            }

            return create;
        }

        public string GetInsertScript()
        {
            AssetManager assets = Android.App.Application.Context.Assets;
            var filePath = Path.Combine("", "database", "insert", "insertData.sql");
            string insert;
            using (var sr = new StreamReader(assets.Open(filePath)))
            {
                insert = sr.ReadToEnd();
            }
            return insert;
        }
    }


    class MySQLiteOpenHelper : SQLiteOpenHelper
    {
        private static readonly string LogTag = typeof(MySQLiteOpenHelper).Name;

        /// <summary>
        /// Version 11 is the schema version the helper checks against the version stored in the
        /// file to decide whether OnUpgrade runs.
        /// </summary>
        public MySQLiteOpenHelper() : base(Android.App.Application.Context, FileControlUtil.GetDatabaseName(), null, 11)
        {
        }

        public override void OnCreate(SQLiteDatabase db)
        {

        }

        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            // 旧DBバージョン10未満からアップデートの場合に旧DBから新DBにデータを入れ替える
            if (oldVersion < 10)
            {
                // Devices coming from version 10 upward skip the preference migration.
                this.UpdatePreference(oldVersion);
            }
        }

        private void UpdatePreference(int oldDbVersion)
        {
            var preference = new PreferenceUtil();

            try
            {
                // The old version is stored first, so it is recorded even if the password
                // conversion below fails.
                preference.PutDatabaseVersion(oldDbVersion);

                // パスワードをセット
                var account = preference.GetAccount();
                var password = preference.GetPassword();
                var encryptedPassword = string.Empty;

                if(!string.IsNullOrWhiteSpace(password))
                {
                    var encryption = new Encryption_Android();
                    // The password is decrypted with the Android encryption helper and
                    // re-encrypted with AesUtil; an empty or whitespace password is stored as an
                    // empty string.
                    encryptedPassword = DriveWizard.Utils.AesUtil.EncryptString(encryption.Decrypt(password));
                }
                preference.PutAccount(account, encryptedPassword);
            }
            catch (System.Exception ex)
            {
                LogUtil.e(LogTag, "UpdatePreference() Exception", ex);
                // Any failure clears both account and password, so the user has to sign in again
                // instead of keeping a half-converted value.
                preference.PutAccount(string.Empty, string.Empty);
            }
        }
    }
}
