namespace Engine.MultiThreading.SQLite
{
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;
    using System.Text;

    internal class SQLiteEngine
    {
        private IntPtr DB;
        /// <summary>
        /// Standard SQLite result codes: 0 means success, 100 means a row is ready and 101 means
        /// the statement has finished.
        /// </summary>
        private const int SQLITE_DONE = 101;
        private const int SQLITE_OK = 0;
        private const int SQLITE_ROW = 100;
        /// <summary>
        /// Standard SQLite column type codes, ranging from 1 to 5. They are public so that callers
        /// can compare them with column types.
        /// </summary>
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_BLOB = 4;
        public const int SQLITE_NULL = 5;
        public const int SQLITE_CHAR = 848945;
        private const int SQLITE_TIMEOUT = 500;
        private int _errCode;
        private string _version;
        /// <summary>
        /// A public field, so it can be toggled at any time, including while the database is open.
        /// </summary>
        public bool IsEnabledSafeButSlowMode;

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteEngine()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsOpen()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Open(string filename)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Begin()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Commit()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Rollback()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(string sql)
        {
        }

        /// <summary>
        /// The flag asks for the last inserted row id to be returned instead of the default 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Execute(string sql, bool isGetLastInsertedRowId)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(StringBuilder sql)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Execute(StringBuilder sql, bool isGetLastInsertedRowId)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InnerExecute(StringBuilder sql)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InnerExecute(StringBuilder sql, bool isNonTransctionalQuery)
        {
        }

        /// <summary>
        /// The shared worker behind the public Execute overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int InnerExecute(StringBuilder sql, bool m, bool n)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object SelectScalar(string sql)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable SelectTable(string sql)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object MyCOLDEF(IntPtr stmt, int icol)
        {
            return null;
        }

        /// <summary>
        /// Converts a SQLite type code, such as SQLITE_INTEGER, into a .NET Type for a DataTable
        /// column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type MapTypeName(int typevar)
        {
            return null;
        }
    }
}
