namespace Engine.MultiThreading.SQLite
{
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Text;

    internal class SQLiteEngine
    {
        /// <summary>
        /// Native connection handle; IntPtr.Zero means closed, which IsOpen reports and Close
        /// restores.
        /// </summary>
        private IntPtr DB;
        private const int SQLITE_DONE = 101;
        private const int SQLITE_OK = 0;
        private const int SQLITE_ROW = 100;
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_BLOB = 4;
        public const int SQLITE_NULL = 5;
        public const int SQLITE_CHAR = 848945;
        private const int SQLITE_TIMEOUT = 500;
        /// <summary>
        /// Result code of the latest native call; Open, the execute paths and the select paths each
        /// overwrite it.
        /// </summary>
        private int _errCode;
        private string _version;
        private string _fileName;
        /// <summary>
        /// Read only inside Open, so it must be set before Open to take effect.
        /// </summary>
        public bool IsEnabledSafeButSlowMode;

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _fileName; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteEngine()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsOpen()
        {
            return DB != IntPtr.Zero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Open(string filename)
        {
            IntPtr name = SQLiteImports.StringToPointerUTF8(filename);
            try
            {
                _errCode = SQLiteImports.sqlite3_open(name, out DB);
            }
            finally
            {
                SQLiteImports.FreePointerUTF8(name);
            }
            if (_errCode != SQLITE_OK)
            {
                // A failed open still hands back a handle, which must be closed.
                string message = SQLiteImports.PointerUTF8ToString(SQLiteImports.sqlite3_errmsg(DB));
                // The message is read before Close, because Close resets DB to zero and the
                // connection's error text would then be lost.
                Close();
                throw new Exception(message + " (" + filename + ")");
            }
            // Set only after a successful open, so a failed Open leaves the previous name in
            // place.
            _fileName = filename;
            // Safe mode keeps SQLite's full syncing to disk; otherwise writes are left to the OS.
            Execute("PRAGMA synchronous = " + (IsEnabledSafeButSlowMode ? "FULL" : "OFF"));
            Execute("PRAGMA busy_timeout = " + SQLITE_TIMEOUT);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            SQLiteImports.sqlite3_close(DB);
            // Clearing the handle after the native close turns IsOpen false.
            DB = IntPtr.Zero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Begin()
        {
            // The connection is shared, so an already open transaction is joined, not nested.
            if (SQLiteImports.sqlite3_get_autocommit(DB) != 0)
            {
                Execute("BEGIN");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Commit()
        {
            // sqlite3_get_autocommit returns 0 while a transaction is open, so COMMIT runs only
            // then, and Commit with no open transaction does nothing.
            if (SQLiteImports.sqlite3_get_autocommit(DB) == 0)
            {
                Execute("COMMIT");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Rollback()
        {
            if (SQLiteImports.sqlite3_get_autocommit(DB) == 0)
            {
                Execute("ROLLBACK");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(string sql)
        {
            InnerExecute(sql, false, false, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Execute(string sql, bool isGetLastInsertedRowId)
        {
            return InnerExecute(sql, false, isGetLastInsertedRowId, null);
        }

        /// <summary>
        /// The values are bound in order to the statement's ? placeholders.
        /// </summary>
        public int Execute(string sql, bool isGetLastInsertedRowId, object[] parameters)
        {
            return InnerExecute(sql, false, isGetLastInsertedRowId, parameters);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(StringBuilder sql)
        {
            InnerExecute(sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Execute(StringBuilder sql, bool isGetLastInsertedRowId)
        {
            return InnerExecute(sql, false, isGetLastInsertedRowId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InnerExecute(StringBuilder sql)
        {
            InnerExecute(sql, false, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InnerExecute(StringBuilder sql, bool isNonTransctionalQuery)
        {
            InnerExecute(sql, isNonTransctionalQuery, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int InnerExecute(StringBuilder sql, bool m, bool n)
        {
            return InnerExecute(sql.ToString(), m, n, null);
        }

        /// <summary>
        /// m: the statement cannot run inside a transaction (VACUUM), so an open one is committed
        /// first. n: answer the last inserted row id instead of 0.
        /// </summary>
        private int InnerExecute(string sql, bool m, bool n, object[] parameters)
        {
            // The commit happens before Prepare, so the open transaction's earlier statements are
            // kept even if this statement then fails.
            if (m)
            {
                Commit();
            }
            IntPtr stmt = Prepare(sql, parameters);
            try
            {
                // Only one step runs: a statement that yields rows counts as done at its first row
                // (SQLITE_ROW), and the rows are not read.
                _errCode = SQLiteImports.sqlite3_step(stmt);
                if (_errCode != SQLITE_DONE && _errCode != SQLITE_ROW)
                {
                    // Error is built before the finally block finalizes stmt, so the message still
                    // describes this statement's failure.
                    throw Error(sql);
                }
            }
            finally
            {
                SQLiteImports.sqlite3_finalize(stmt);
            }
            // Example: an INSERT that created row 7 returns 7 when n is true and 0 when n is
            // false.
            return n ? SQLiteImports.sqlite3_last_insert_rowid(DB) : 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object SelectScalar(string sql)
        {
            return SelectScalar(sql, null);
        }

        /// <summary>
        /// The first column of the first row; null when there is no row.
        /// </summary>
        public object SelectScalar(string sql, object[] parameters)
        {
            IntPtr stmt = Prepare(sql, parameters);
            try
            {
                _errCode = SQLiteImports.sqlite3_step(stmt);
                // Only the first row is read; any further rows are dropped when the statement is
                // finalized.
                if (_errCode == SQLITE_ROW)
                {
                    return MyCOLDEF(stmt, 0);
                }
                if (_errCode != SQLITE_DONE)
                {
                    throw Error(sql);
                }
                // A query with no rows gives null, unlike a NULL column value, which MyCOLDEF
                // returns as DBNull.Value.
                return null;
            }
            finally
            {
                SQLiteImports.sqlite3_finalize(stmt);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable SelectTable(string sql)
        {
            return SelectTable(sql, null);
        }

        /// <summary>
        /// Column types come from the first row's values (object when there is no row).
        /// </summary>
        public DataTable SelectTable(string sql, object[] parameters)
        {
            DataTable table = new DataTable();
            IntPtr stmt = Prepare(sql, parameters);
            try
            {
                int columnCount = SQLiteImports.sqlite3_column_count(stmt);
                // The first step runs before the columns are made, because sqlite3_column_type
                // reports a value's type only while a row is current.
                _errCode = SQLiteImports.sqlite3_step(stmt);
                for (int i = 0; i < columnCount; i++)
                {
                    // Example: a first row (5, 'a', NULL) gives columns typed int, string and
                    // object; with no row every column is object.
                    table.Columns.Add(SQLiteImports.PointerUTF8ToString(SQLiteImports.sqlite3_column_name(stmt, i)), MapTypeName(_errCode == SQLITE_ROW ? SQLiteImports.sqlite3_column_type(stmt, i) : SQLITE_NULL));
                }
                while (_errCode == SQLITE_ROW)
                {
                    object[] values = new object[columnCount];
                    for (int i = 0; i < columnCount; i++)
                    {
                        values[i] = MyCOLDEF(stmt, i);
                    }
                    table.Rows.Add(values);
                    // Each step overwrites _errCode, so after the loop it holds SQLITE_DONE on
                    // success or the failing code.
                    _errCode = SQLiteImports.sqlite3_step(stmt);
                }
                if (_errCode != SQLITE_DONE)
                {
                    throw Error(sql);
                }
            }
            finally
            {
                SQLiteImports.sqlite3_finalize(stmt);
            }
            return table;
        }

        /// <summary>
        /// Prepares one statement and binds the values to its ? placeholders: null as NULL, int and
        /// bool as integers, anything else as text.
        /// </summary>
        private IntPtr Prepare(string sql, object[] parameters)
        {
            IntPtr stmt;
            IntPtr text = SQLiteImports.StringToPointerUTF8(sql);
            try
            {
                // Length -1 makes SQLite read up to the terminating zero; the tail pointer is not
                // requested, so only the first statement in sql is compiled and any text after it
                // never runs.
                _errCode = SQLiteImports.sqlite3_prepare_v2(DB, text, -1, out stmt, IntPtr.Zero);
            }
            finally
            {
                SQLiteImports.FreePointerUTF8(text);
            }
            if (_errCode != SQLITE_OK)
            {
                throw Error(sql);
            }
            // Placeholders are numbered from 1, hence i + 1. Example: {5, null, "x"} binds 5 as an
            // integer to ?1, NULL to ?2 and "x" as text to ?3; true binds as 1.
            for (int i = 0; parameters != null && i < parameters.Length; i++)
            {
                object value = parameters[i];
                if (value == null || value is DBNull)
                {
                    SQLiteImports.sqlite3_bind_null(stmt, i + 1);
                }
                else if (value is int || value is bool)
                {
                    SQLiteImports.sqlite3_bind_int(stmt, i + 1, Convert.ToInt32(value));
                }
                else
                {
                    // Other types become invariant-culture text, so 1.5 is bound as "1.5" whatever
                    // the current culture is.
                    text = SQLiteImports.StringToPointerUTF8(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    // The -1 destructor is SQLite's transient marker, so SQLite copies the text
                    // and the buffer can be freed on the next line.
                    SQLiteImports.sqlite3_bind_text(stmt, i + 1, text, -1, new IntPtr(-1));
                    SQLiteImports.FreePointerUTF8(text);
                }
            }
            return stmt;
        }

        private Exception Error(string sql)
        {
            // sqlite3_errmsg describes the connection's most recent failure, so this must be
            // called before any other native call on DB.
            return new Exception(SQLiteImports.PointerUTF8ToString(SQLiteImports.sqlite3_errmsg(DB)) + " (" + sql + ")");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object MyCOLDEF(IntPtr stmt, int icol)
        {
            // INTEGER comes back as int, FLOAT as double, TEXT as string, BLOB as byte[], and NULL
            // or any other code as DBNull.Value.
            switch (SQLiteImports.sqlite3_column_type(stmt, icol))
            {
                case SQLITE_INTEGER:
                    return SQLiteImports.sqlite3_column_int(stmt, icol);
                case SQLITE_FLOAT:
                    return SQLiteImports.sqlite3_column_double(stmt, icol);
                case SQLITE_TEXT:
                    return SQLiteImports.PointerUTF8ToString(SQLiteImports.sqlite3_column_text(stmt, icol));
                case SQLITE_BLOB:
                    IntPtr data = SQLiteImports.sqlite3_column_blob(stmt, icol);
                    // The length is read after sqlite3_column_blob, the order SQLite needs for the
                    // byte count to match the returned pointer.
                    byte[] blob = new byte[SQLiteImports.sqlite3_column_bytes(stmt, icol)];
                    // An empty blob may come back as a null pointer, so the copy is skipped and an
                    // empty array is returned.
                    if (blob.Length > 0)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(data, blob, 0, blob.Length);
                    }
                    return blob;
                default:
                    return DBNull.Value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type MapTypeName(int typevar)
        {
            // Uses the same mapping as MyCOLDEF, for DataTable column types; SQLITE_NULL and any
            // other code give object, so such a column can hold any value.
            switch (typevar)
            {
                case SQLITE_INTEGER:
                    return typeof(int);
                case SQLITE_FLOAT:
                    return typeof(double);
                case SQLITE_TEXT:
                    return typeof(string);
                case SQLITE_BLOB:
                    return typeof(byte[]);
                default:
                    return typeof(object);
            }
        }
    }
}
