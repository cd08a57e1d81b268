// Stand-in for android.database.sqlite.SQLiteOpenHelper (Mono.Android): opens the database file
// StandIn.Phone.DataDir/databases/<name>, and creates or upgrades it by the version kept in the
// database's user_version.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.Database.Sqlite
{
    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        private static readonly Dictionary<string, SQLiteDatabase> open = new Dictionary<string, SQLiteDatabase>();
        private readonly string name;
        private readonly int version;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            if (version < 1) throw new ArgumentException("Version must be >= 1, was " + version);
            this.name = name;
            this.version = version;
        }

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                // A null name throws here, since Path.Combine rejects null, while Android opens an
                // in-memory database for it.
                string path = Path.GetFullPath(Path.Combine(StandIn.Phone.DataDir, "databases", name));
                SQLiteDatabase db;
                lock (open)
                {
                    // Every helper with the same path shares one database object here; on Android
                    // each helper opens and keeps its own.
                    if (!open.TryGetValue(path, out db))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        open[path] = db = new SQLiteDatabase(path);
                    }
                }
                lock (db.Gate)
                {
                    int old = db.Version;
                    if (old == version) return db;
                    if (old > version) throw new InvalidOperationException("Can't downgrade database from version " + old + " to " + version);
                    db.ExecSQL("BEGIN IMMEDIATE");
                    try
                    {
                        if (old == 0) OnCreate(db);
                        else OnUpgrade(db, old, version);
                        db.Version = version;
                        db.ExecSQL("COMMIT");
                    }
                    catch
                    {
                        db.ExecSQL("ROLLBACK");
                        throw;
                    }
                }
                return db;
            }
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        /// <summary>Closes every open database (when the app's process ends).</summary>
        internal static void CloseAll()
        {
            lock (open)
            {
                foreach (SQLiteDatabase db in open.Values) db.Close();
                open.Clear();
            }
        }
    }
}
