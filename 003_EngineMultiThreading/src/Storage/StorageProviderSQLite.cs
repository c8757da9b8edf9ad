namespace Engine.MultiThreading.Storage
{
    using System;
    using System.Data;
    using Engine.MultiThreading.Common;
    using Engine.MultiThreading.SQLite;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Implements IDisposable, so whoever creates an instance should call Dispose when done with
    /// it.
    /// </summary>
    internal class StorageProviderSQLite : StorageProvider, IDisposable
    {
        /// <summary>
        /// The engine starts as null.
        /// </summary>
        private SQLiteEngine engine = null;
        private ContextSettings settings = null;
        /// <summary>
        /// There are two separate lock objects. Being private, no outside code can take these locks
        /// and contend with them.
        /// </summary>
        private object Lock_IsOpen = new object();
        private object Lock_Execute = new object();
        public override ContextSettings Settings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return default(ContextSettings); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsOpen()
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override OpenResult Open()
        {
            return default(OpenResult);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Close()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartTransaction()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CommitTransaction()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RollbackTransaction()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetScalar(string sql)
        {
            return default(object);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute(string sql)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ExecuteInNonTransaction(string sql)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int ExecuteWithGetLastInsertedId(string sql)
        {
            return default(int);
        }
        /// <summary>
        /// Vacuum is not declared on the base class. It can only be called through the concrete
        /// type, which is why EntityStorage exposes the provider typed as StorageProviderSQLite.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Vacuum()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataRow GetRow(string sql)
        {
            return default(DataRow);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTable GetTable(string sql)
        {
            return default(DataTable);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DateTime ConvertDateTimeFromSql(object sqlDateTime)
        {
            return default(DateTime);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertDateTimeToSql(DateTime dateTime)
        {
            return default(object);
        }
        /// <summary>
        /// This is a public helper outside the base contract, so it is available only on the SQLite
        /// provider.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string StringDoubleQuote(string value)
        {
            return default(string);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }
    }
}
