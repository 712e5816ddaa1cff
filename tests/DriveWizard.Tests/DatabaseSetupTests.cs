using System.Linq;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using Xamarin.Forms;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// The start's database set-up (DbApi.Setup) on the Android head.
    /// </summary>
    [Collection(AndroidHostCollection.Name)]
    public class DatabaseSetupTests
    {
        [Fact]
        public void SetupOnANewFileCreatesEveryTableAndTheSeedRows()
        {
            AndroidHostCollection.Start();
            AndroidHostCollection.DeleteDatabase();

            Assert.True(DbApi.Setup());

            var db = DbApi.OpenDatabase();
            var names = db.Query<TableName>("SELECT name FROM sqlite_master WHERE type = 'table'").Select(t => t.name);
            Assert.Empty(DatabaseTests.Tables.Except(names));
            Assert.Equal(1, db.ExecuteScalar<int>("SELECT count(*) FROM etc_manager WHERE magic_number = 1"));
            Assert.Equal(DbApi.NOW_DB_VERSION, DependencyService.Get<IPreference>().GetDatabaseVersion());

            // Step 11 fails on the current schema (admin_mode_manager exists) and InitDb rebuilds it:
            // the stored version follows, so the next Setup keeps the data instead of wiping it again.
            DependencyService.Get<IPreference>().PutDatabaseVersion(DbApi.DB_VERSION10);
            Assert.True(DbApi.Setup());
            Assert.Equal(DbApi.NOW_DB_VERSION, DependencyService.Get<IPreference>().GetDatabaseVersion());
            DbApi.OpenDatabase().ExecSQL("INSERT INTO master_locale_manager (locale_name) VALUES ('eng')");
            Assert.True(DbApi.Setup());
            Assert.Equal(1, DbApi.OpenDatabase().ExecuteScalar<int>("SELECT count(*) FROM master_locale_manager"));
        }

        private class TableName
        {
            public string name { get; set; }
        }
    }
}
