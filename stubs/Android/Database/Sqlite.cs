// Stands for android.database.sqlite (Mono.Android) over sqlite-net: SQLiteOpenHelper opens the database file
// of Context.GetDatabasePath(name) and versions it in PRAGMA user_version, as Android does (OnCreate for a new
// file, OnUpgrade when the stored version is lower).
using SQLite;

namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
        public interface ICursorFactory
        {
        }

        internal SQLiteDatabase(SQLiteConnection connection)
        {
            Connection = connection;
        }

        internal SQLiteConnection Connection { get; }

        public int Version
        {
            get => Connection.ExecuteScalar<int>("PRAGMA user_version");
            internal set => Connection.Execute("PRAGMA user_version = " + value);
        }
    }

    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        private readonly Content.Context context;
        private readonly string name;
        private readonly int version;
        private SQLiteDatabase database;

        protected SQLiteOpenHelper(Content.Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            this.context = context;
            this.name = name;
            // The version is not checked here, while Android's constructor rejects a version below
            // 1 with IllegalArgumentException.
            this.version = version;
        }

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database != null)
                {
                    return database;
                }
                string path = context.GetDatabasePath(name).AbsolutePath;
                var db = new SQLiteDatabase(new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true));
                int current = db.Version;
                if (current != version)
                {
                    db.Connection.RunInTransaction(() =>
                    {
                        if (current == 0)
                        {
                            OnCreate(db);
                        }
                        else if (current < version)
                        {
                            OnUpgrade(db, current, version);
                        }
                        else
                        {
                            // Android throws SQLiteException here, from an OnDowngrade that a
                            // subclass can override; this stub has no such hook.
                            throw new System.InvalidOperationException("Can't downgrade database from version " + current + " to " + version);
                        }
                        db.Version = version;
                    });
                }
                database = db;
                return db;
            }
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
    }
}
