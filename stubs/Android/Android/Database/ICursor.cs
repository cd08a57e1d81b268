// Stand-in for android.database.Cursor (Mono.Android's ICursor) and the rows a query gives: the
// stand-in reads all rows at once, so no reader stays open on the database.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }

        bool IsAfterLast { get; }

        bool MoveToFirst();

        bool MoveToNext();

        /// <summary>Index of the column with this name (case-insensitive), or -1.</summary>
        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);

        int GetInt(int columnIndex);

        void Close();
    }

    internal sealed class RowsCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] columns;
        private readonly List<object[]> rows;
        private int position = -1;

        internal RowsCursor(string[] columns, List<object[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public int Count => rows.Count;

        public bool IsAfterLast => rows.Count == 0 || position == rows.Count;

        public bool MoveToFirst() => MoveTo(0);

        /// <summary>The rows were read at once, so nothing stays open.</summary>
        public void Close() { }

        public bool MoveToNext() => MoveTo(position + 1);

        private bool MoveTo(int p)
        {
            position = Math.Min(Math.Max(p, -1), rows.Count);
            return position >= 0 && position < rows.Count;
        }

        public int GetColumnIndex(string columnName)
            => Array.FindIndex(columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));

        // Values convert as SQLite converts them: numbers to their text, text to its leading number.
        public string GetString(int columnIndex)
        {
            object v = rows[position][columnIndex];
            return v switch
            {
                null => null,
                byte[] b => System.Text.Encoding.UTF8.GetString(b),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => v.ToString(),
            };
        }

        public int GetInt(int columnIndex)
        {
            object v = rows[position][columnIndex];
            if (v is long l) return (int)l;
            if (v is double d) return (int)d;
            string s = GetString(columnIndex)?.Trim() ?? "";
            int n = 0;
            while (n < s.Length && (char.IsAsciiDigit(s[n]) || (n == 0 && (s[0] == '-' || s[0] == '+')))) n++;
            return long.TryParse(s.Substring(0, n), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long r) ? (int)r : 0;
        }
    }
}
