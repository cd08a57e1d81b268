// Stand-in for android.database.sqlite.SQLiteDatabase (Mono.Android), handed on to Microsoft.Data.Sqlite:
// one connection a database file, shared by every helper in the process and used under a lock, so
// the UI thread and services' timer threads can use it together.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Android.Content;

namespace Android.Database.Sqlite
{
    public sealed class SQLiteDatabase : Java.Lang.Object
    {
        public interface ICursorFactory : Android.Runtime.IJavaObject
        {
        }

        private readonly SqliteConnection connection;

        internal SQLiteDatabase(string path)
        {
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            connection.Open();
        }

        /// <summary>Held around every use of the connection (and around a helper's create/upgrade).</summary>
        internal object Gate => connection;

        internal int Version
        {
            get { return Convert.ToInt32(Scalar("PRAGMA user_version", null)); }
            set { Execute("PRAGMA user_version = " + value, null); }
        }

        public void ExecSQL(string sql) => ExecSQL(sql, null);

        public void ExecSQL(string sql, Java.Lang.Object[] bindArgs)
        {
            // Each bind argument is bound as its ToString text, and null as NULL; Android binds
            // numbers and blobs by their type. Microsoft.Data.Sqlite also runs every statement in
            // the text, while Android's ExecSQL takes a single statement.
            Execute(sql, bindArgs?.Select(a => a?.ToString()));
        }

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs,
            string groupBy, string having, string orderBy)
        {
            var sql = new StringBuilder("SELECT ");
            sql.Append(columns != null && columns.Length > 0 ? string.Join(", ", columns) : "*");
            sql.Append(" FROM ").Append(table);
            Clause(sql, " WHERE ", selection);
            Clause(sql, " GROUP BY ", groupBy);
            Clause(sql, " HAVING ", having);
            Clause(sql, " ORDER BY ", orderBy);
            lock (Gate)
            {
                using SqliteCommand command = Command(sql.ToString(), selectionArgs);
                using SqliteDataReader reader = command.ExecuteReader();
                string[] names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
                return new RowsCursor(names, rows);
            }
        }

        /// <summary>The new row's id, or -1 when the insert fails (a constraint, say), as on Android.</summary>
        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            var v = values?.Values ?? new Dictionary<string, string>();
            string sql = v.Count > 0
                ? "INSERT INTO " + table + "(" + string.Join(", ", v.Keys) + ") VALUES (" + string.Join(", ", v.Keys.Select(k => "?")) + ")"
                : "INSERT INTO " + table + "(" + nullColumnHack + ") VALUES (NULL)";
            try
            {
                return (long)Scalar(sql + "; SELECT last_insert_rowid()", v.Values);
            }
            catch (SqliteException e)
            {
                StandIn.Phone.Log("E/SQLiteDatabase: Error inserting into " + table + ": " + e.Message);
                return -1;
            }
        }

        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            if (values == null || values.Values.Count == 0) throw new ArgumentException("Empty values");
            var sql = new StringBuilder("UPDATE " + table + " SET " + string.Join(", ", values.Values.Keys.Select(k => k + " = ?")));
            Clause(sql, " WHERE ", whereClause);
            return Execute(sql.ToString(), values.Values.Values.Concat(whereArgs ?? new string[0]));
        }

        public int Delete(string table, string whereClause, string[] whereArgs)
        {
            var sql = new StringBuilder("DELETE FROM " + table);
            Clause(sql, " WHERE ", whereClause);
            return Execute(sql.ToString(), whereArgs);
        }

        internal void Close() { lock (Gate) connection.Dispose(); }

        private static void Clause(StringBuilder sql, string keyword, string text)
        {
            if (!string.IsNullOrEmpty(text)) sql.Append(keyword).Append(text);
        }

        private int Execute(string sql, IEnumerable<string> args)
        {
            lock (Gate)
            {
                using SqliteCommand command = Command(sql, args);
                return command.ExecuteNonQuery();
            }
        }

        private object Scalar(string sql, IEnumerable<string> args)
        {
            lock (Gate)
            {
                using SqliteCommand command = Command(sql, args);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A command with the values bound, in order, to the SQL's "?" marks: each mark outside quotes
        /// becomes "?N", which Microsoft.Data.Sqlite binds by name.
        /// </summary>
        private SqliteCommand Command(string sql, IEnumerable<string> args)
        {
            // Closed when its process ended: a thread the app left running (a service's timer) stops
            // here, as it dies with the process on Android, instead of failing on the closed file.
            if (connection.State != System.Data.ConnectionState.Open)
            {
                if (StandIn.UiLoop.IsUiThread) throw new StandIn.ProcessEnd();
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            var text = new StringBuilder();
            char quote = '\0';
            int n = 0;
            foreach (char c in sql)
            {
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"' || c == '`') quote = c;
                else if (c == '[') quote = ']';
                else if (c == '?') { text.Append('?').Append(++n); continue; }
                text.Append(c);
            }
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = text.ToString();
            int i = 0;
            foreach (string a in args ?? Enumerable.Empty<string>())
                command.Parameters.AddWithValue("?" + ++i, (object)a ?? DBNull.Value);
            return command;
        }
    }
}
