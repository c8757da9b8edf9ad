/*
 * Wraps one SQLiteEngine, which is created by Open and discarded by Close. Lock_IsOpen guards the
 * settings and the opening and closing of the engine. Lock_Execute serialises every statement and
 * every transaction call, so only one thread uses the engine at a time. Close takes both locks, so
 * it waits for a running statement to finish. The parameterised overloads bind their values to the
 * ? placeholders; the plain overrides pass no parameters.
 */
namespace Engine.MultiThreading.Storage
{
    using System;
    using System.Data;
    using Engine.MultiThreading.Common;
    using Engine.MultiThreading.SQLite;
    using System.Runtime.CompilerServices;
    internal class StorageProviderSQLite : StorageProvider, IDisposable
    {
        /// <summary>
        /// Null while closed; Open sets it, and Close or a failed open clears it.
        /// </summary>
        private SQLiteEngine engine = null;
        private ContextSettings settings = null;
        private object Lock_IsOpen = new object();
        /// <summary>
        /// Close takes Lock_IsOpen and then this lock; any code that takes both should keep that
        /// order.
        /// </summary>
        private object Lock_Execute = new object();
        public override ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Open reads Settings while already holding Lock_IsOpen, which works because C#
                // locks are reentrant for the same thread.
                lock (Lock_IsOpen)
                {
                    if (settings == null)
                    {
                        // Filled once from StorageConsts defaults; because Open reads these
                        // entries each time, changes made before Open take effect.
                        settings = new ContextSettings();
                        settings[StorageConsts.Setting.Name.FileName] = StorageConsts.Setting.Value.FileName;
                        settings[StorageConsts.Setting.Name.ExtendedStorage] = StorageConsts.Setting.Value.ExtendedStorage;
                        settings[StorageConsts.Setting.Name.IsEnabledSafeButSlowMode] = StorageConsts.Setting.Value.IsEnabledSafeButSlowMode;
                    }
                    return settings;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsOpen()
        {
            lock (Lock_IsOpen)
            {
                // An engine object can exist yet report itself closed, so both checks are needed.
                return engine != null && engine.IsOpen();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override OpenResult Open()
        {
            lock (Lock_IsOpen)
            {
                // Already open reports Success, so a caller treats the file as existing and only
                // applies patches.
                if (IsOpen())
                {
                    return OpenResult.Success;
                }
                string fileName = (string)Settings[StorageConsts.Setting.Name.FileName];
                // SQLite creates a missing file on open, so whether it is new is asked first.
                bool isNewFile = !System.IO.File.Exists(fileName);
                engine = new SQLiteEngine();
                // The setting must hold a bool, or this cast throws.
                engine.IsEnabledSafeButSlowMode = (bool)Settings[StorageConsts.Setting.Name.IsEnabledSafeButSlowMode];
                try
                {
                    engine.Open(fileName);
                }
                catch (Exception e)
                {
                    Log(e.Message);
                    // The engine is closed and dropped so that IsOpen stays false and a later Open
                    // can try again.
                    engine.Close();
                    engine = null;
                    return OpenResult.Failed;
                }
                return isNewFile ? OpenResult.MustCreateDatabase : OpenResult.Success;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close()
        {
            lock (Lock_IsOpen)
            {
                lock (Lock_Execute)
                {
                    if (engine != null)
                    {
                        // Changes still pending in a batch are kept, not rolled back.
                        engine.Commit();
                        engine.Close();
                        engine = null;
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartTransaction()
        {
            lock (Lock_Execute)
            {
                // Under Lock_Execute, a transaction boundary cannot fall in the middle of another
                // thread's statement.
                engine.Begin();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CommitTransaction()
        {
            lock (Lock_Execute)
            {
                engine.Commit();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RollbackTransaction()
        {
            lock (Lock_Execute)
            {
                engine.Rollback();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetScalar(string sql)
        {
            // Passing null as the params array means the statement is run with no parameters.
            return GetScalar(sql, null);
        }
        /// <summary>
        /// The parameterised forms bind their values in order to the ? placeholders of sql.
        /// </summary>
        public object GetScalar(string sql, params object[] parameters)
        {
            lock (Lock_Execute)
            {
                Log(sql);
                return engine.SelectScalar(sql, parameters);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute(string sql)
        {
            Execute(sql, null);
        }
        public void Execute(string sql, params object[] parameters)
        {
            lock (Lock_Execute)
            {
                Log(sql);
                // false asks for no inserted id; ExecuteWithGetLastInsertedId passes true and
                // returns the engine's result as the id.
                engine.Execute(sql, false, parameters);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecuteInNonTransaction(string sql)
        {
            lock (Lock_Execute)
            {
                Log(sql);
                // The text is run as given, with no parameters, and apart from the batched
                // transaction path.
                engine.InnerExecute(new System.Text.StringBuilder(sql), true);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ExecuteWithGetLastInsertedId(string sql)
        {
            return ExecuteWithGetLastInsertedId(sql, null);
        }
        public int ExecuteWithGetLastInsertedId(string sql, params object[] parameters)
        {
            lock (Lock_Execute)
            {
                Log(sql);
                return engine.Execute(sql, true, parameters);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Vacuum()
        {
            // SQLite cannot VACUUM inside a transaction, hence the non-transaction path.
            ExecuteInNonTransaction("VACUUM");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataRow GetRow(string sql)
        {
            return GetRow(sql, null);
        }
        /// <summary>
        /// The first row, or null when there is none.
        /// </summary>
        public DataRow GetRow(string sql, params object[] parameters)
        {
            DataTable table = GetTable(sql, parameters);
            // The whole result is read into a table, and only its first row is kept.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable GetTable(string sql)
        {
            return GetTable(sql, null);
        }
        public DataTable GetTable(string sql, params object[] parameters)
        {
            lock (Lock_Execute)
            {
                Log(sql);
                return engine.SelectTable(sql, parameters);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DateTime ConvertDateTimeFromSql(object sqlDateTime)
        {
            // The value must be a string in exactly this pattern, read with the invariant culture;
            // a non-string value or any other text throws.
            return DateTime.ParseExact((string)sqlDateTime, "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertDateTimeToSql(DateTime dateTime)
        {
            // SQLite's own text form of a date, which sorts and compares in date order.
            return Common.EngineUtils.DateTimeToProcessingFormat(dateTime);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string StringDoubleQuote(string value)
        {
            // Doubles each single quote, so the value can stand inside a '...' SQL literal.
            return value.Replace("'", "''");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Through Close, pending changes are committed before the engine is released.
            Close();
        }
    }
}
