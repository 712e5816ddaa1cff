/*
 * Checks the SQLite wrapper against a database file made by the app's own start and against the
 * bundled create script. Each test first makes sure the app process exists (it starts once per
 * run, under a lock). It then deletes the database file and opens a new wrapper, so every test
 * begins on a new file, and Dispose closes that wrapper. The shared collection runs these tests
 * one after another with the other tests on the same process and file. Tables is also the list the
 * set-up tests check against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DriveWizard.Component.Database;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Xamarin.Forms;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// The database wrapper on the Android head's database file and the bundled create/insert scripts.
    /// </summary>
    [Collection(AndroidHostCollection.Name)]
    public class DatabaseTests : IDisposable
    {
        /// <summary>The tables the SQL of 001 uses.</summary>
        internal static readonly string[] Tables =
        {
            "admin_mode_manager", "alarm_type_manager", "backup_parameter_detail", "backup_parameter_manager",
            "etc_manager", "favorite_parameter_info_manager", "inverter_connection_history_manager",
            "master_alarm_info_manager", "master_category_manager", "master_division_const_detail",
            "master_division_const_manager", "master_inverter_manager", "master_language", "master_locale_manager",
            "master_sub_category_manager", "master_sub_division_const_detail", "master_units",
            "monitor_info_bit_manager", "monitor_info_manager", "parameter_info_manager",
            "parameter_info_manager_history", "qr_history_manager", "reference_document_detail_manager",
            "reference_document_history_manager", "reference_document_image_manager",
            "reference_document_list_manager", "reference_document_sub_list_manager",
            "reference_document_version_manager",
        };

        private readonly SQLiteDB db;

        public DatabaseTests()
        {
            AndroidHostCollection.Start();
            // The file must be gone before the wrapper opens, so that the wrapper has to create it
            // and reports it as new.
            AndroidHostCollection.DeleteDatabase();
            db = new SQLiteDB();
        }

        public void Dispose()
        {
            db.Dispose();
        }

        [Fact]
        public void InitDatabaseOnANewFileCreatesEveryTableAndTheSeedRows()
        {
            Assert.True(db.isNew);
            db.InitDatabase();

            var names = db.Query<TableName>("SELECT name FROM sqlite_master WHERE type = 'table'").Select(t => t.name);
            Assert.Empty(Tables.Except(names));
            // InitDatabase also runs the insert script: the etc_manager row with magic_number 1
            // starts with image_update 0.
            Assert.Equal(0, db.ExecuteScalar<int>("SELECT image_update FROM etc_manager WHERE magic_number = 1"));
            Assert.Equal(1, db.ExecuteScalar<int>("SELECT count(*) FROM admin_mode_manager WHERE _id = 1"));
            // A second wrapper opened on the file that now exists must not report it as new; the
            // using closes it before Dispose closes the first.
            using (var reopened = new SQLiteDB())
            {
                Assert.False(reopened.isNew);
            }
        }

        [Fact]
        public void CreateScriptSplitOnSemicolonGivesOnlyStatements()
        {
            // ClearAllDb runs every piece of the split create script without skipping blank ones.
            var pieces = DependencyService.Get<IData>().GetCreateScript().Split(';');
            // Equal counts mean the script ends without a trailing semicolon: one would leave an
            // empty last piece, which ClearAllDb would run as a statement.
            Assert.Equal(Tables.Length, pieces.Length);
            Assert.All(pieces, p => Assert.StartsWith("CREATE TABLE", p.Trim()));
        }

        [Fact]
        public void FailedNestedTransactionRollsTheOuterOneBack()
        {
            db.InitDatabase();
            db.BeginTransaction();
            db.ExecSQL("INSERT INTO master_locale_manager (locale_name) VALUES (?)", "eng");
            db.BeginTransaction();
            db.ExecSQL("INSERT INTO master_locale_manager (locale_name) VALUES (?)", "jpn");
            // The inner end comes without SetTransactionSuccessful. The test expects this to fail
            // the whole transaction, so the outer success mark and end commit neither insert.
            db.EndTransaction();
            db.SetTransactionSuccessful();
            db.EndTransaction();

            Assert.False(db.connection.IsInTransaction);
            Assert.Equal(0, db.ExecuteScalar<int>("SELECT count(*) FROM master_locale_manager"));
        }

        [Fact]
        public void InsertReturnsTheRowidOfTheNewRow()
        {
            db.InitDatabase();
            db.ExecSQL("INSERT INTO master_locale_manager (_id, locale_name) VALUES (7, 'eng')");

            // The null argument and the dictionary of column to value give an insert of
            // locale_name only, so SQLite picks the _id itself.
            int id = db.Insert("master_locale_manager", null, new Dictionary<string, string> { { "locale_name", "jpn" } });

            // SQLite gives a new row the largest rowid plus one: 7 is taken, so the result is 8.
            Assert.Equal(8, id);
            Assert.Equal("jpn", db.ExecuteScalar<string>("SELECT locale_name FROM master_locale_manager WHERE _id = ?", id));
        }

        private class TableName
        {
            public string name { get; set; }
        }
    }

    /// <summary>
    /// Tests that use the Android stand-in's one app process (Application.Context, its database file)
    /// run one after another.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AndroidHostCollection
    {
        public const string Name = "AndroidHost";

        private static readonly object StartLock = new object();

        /// <summary>The app's process as the start makes it (MyApplication, MainActivity), once per test run.</summary>
        public static void Start()
        {
            lock (StartLock)
            {
                // A null context means no start has run in this process yet; later calls reuse the
                // first start's data folder.
                if (Android.App.Application.Context == null)
                {
                    DriveWizard.Example.Start.Run(Path.Combine(Path.GetTempPath(), "dw-data-" + Guid.NewGuid().ToString("N")), _ => { });
                }
            }
        }

        /// <summary>Removes the app's database file, so the next open starts a new one.</summary>
        public static void DeleteDatabase()
        {
            // File.Delete does not throw when the file is absent, so this also works before the
            // first open.
            File.Delete(Android.App.Application.Context.GetDatabasePath(FileControlUtil.GetDatabaseName()).AbsolutePath);
        }
    }
}
