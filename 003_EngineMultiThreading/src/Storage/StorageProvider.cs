/*
 * Defines the contract that a storage backend meets: opening, transactions, SQL execution and date
 * conversion to and from the stored form. EntityStorage works through the SQLite implementation of
 * it.
 */
namespace Engine.MultiThreading.Storage
{
    using System.Data;
    using System;
    using Engine.MultiThreading.Common;
    using System.Runtime.CompilerServices;
    internal abstract class StorageProvider
    {
        /// <summary>
        /// MustCreateDatabase means the file opened but was new and needs its schema.
        /// </summary>
        internal enum OpenResult
        {
            Failed,
            Success,
            MustCreateDatabase,
        }
        /// <summary>
        /// Off by default; Log writes nothing until this is set.
        /// </summary>
        internal bool IsEnabledLog = false;
        public abstract ContextSettings Settings { get; }
        public abstract bool IsOpen();
        public abstract OpenResult Open();
        public abstract void Close();
        public abstract void StartTransaction();
        public abstract void CommitTransaction();
        public abstract void RollbackTransaction();
        public abstract object GetScalar(string sql);
        public abstract void Execute(string sql);
        public abstract void ExecuteInNonTransaction(string sql);
        public abstract int ExecuteWithGetLastInsertedId(string sql);
        public abstract DataRow GetRow(string sql);
        public abstract DataTable GetTable(string sql);
        public abstract DateTime ConvertDateTimeFromSql(object sqlDateTime);
        public abstract object ConvertDateTimeToSql(DateTime dateTime);
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Log(string message)
        {
            // Written through System.Diagnostics.Trace, so the caller's trace listeners receive it.
            if (IsEnabledLog)
            {
                System.Diagnostics.Trace.WriteLine(message, "Storage");
            }
        }
    }
}
