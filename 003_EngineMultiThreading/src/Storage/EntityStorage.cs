namespace Engine.MultiThreading.Storage
{
    using System;
    using System.Collections.Generic;
    using Engine.MultiThreading.Common;
    using System.Security.Cryptography;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Static holder, so the session and provider state below is shared process-wide by every
    /// thread that uses it.
    /// </summary>
    internal static class EntityStorage
    {
        internal static bool Enabled;
        /// <summary>
        /// Static and not guarded by a lock here, so all threads see and replace the same session
        /// object.
        /// </summary>
        internal static SessionInfo ActiveSessionInfo;
        internal static bool IsSessionWithoutContinuation = false;
        /// <summary>
        /// This is a public delegate field, not an event, so assigning with = replaces every
        /// handler already attached.
        /// </summary>
        public static SessionInfo.SessionSavingHandler SessionSaving;
        /// <summary>
        /// The schema version this code expects is 2. Being private const, it is fixed at compile
        /// time within this class.
        /// </summary>
        private const int CurrentDBschemaVersion = 2;
        /// <summary>
        /// A single provider instance is created when the type initializes and is shared by all
        /// callers of this class.
        /// </summary>
        private static StorageProviderSQLite storageProvider = new StorageProviderSQLite();
        internal static StorageProviderSQLite StorageProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(StorageProviderSQLite);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateDatabase()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyPatches()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCurrentSession()
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CreateNewSession(string title)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadSessionInfo(SessionInfo sessionInfo)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateSessionInfo(SessionInfo sessionInfo)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteSession(int sessionId, string extendedStoragePath, string folderForDownloadedPages)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Vacuum()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SessionCount()
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SessionInfo[] GetSessions(DateTime startDate, DateTime endDate, string filter)
        {
            return default(SessionInfo[]);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoadState(StorageEntity storageEntity)
        {
            return default(string);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveState(StorageEntity storageEntity, string state)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveState(StorageEntity storageEntity, string state, string tag)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateTag(int entityId, string tag)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteState(int stateEntityId)
        {
        }
        /// <summary>
        /// The caller owns the list passed in, and the results are reported through it instead of a
        /// return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadStateEntityChilds(int parentId, List<KeyValuePair<StorageEntity, string>> childs)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadChildsIdAndType(int parentId, string tag, Dictionary<int, string> childsIdAndType)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadChildsIdAndTypeWithLimit(int parentId, string tag, int limit, Dictionary<int, string> childsIdAndType)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CountAllChildsOfParent(int parentId)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearAllStatesInSession(SessionInfo sessionInfo)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AddStorableList(string uniqueListGuid)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddStorableListDetail(int storableListID, string detailHash, string detailValue, out int id)
        {
            // An out parameter must be assigned on every path, so id is set to 0 before returning.
            id = 0;
            return default(bool);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStorableListDetail(int storableListID, string detailHash, string newDetailValue)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteStorableListDetail(int storableListID, string detailHash)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteStorableListAndDetails(string listUniqueUID)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsHash(int storableListID, string detailHash, out string value)
        {
            // An out parameter must be assigned before returning, so value starts as null.
            value = null;
            return default(bool);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CountRowInStorableList(int storableListID)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStorableListDetailCount(int storableListID, int value)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetHashID(int storableListID, string detailHash)
        {
            return default(int);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetValueByHash(int storableListID, string detailHash)
        {
            return default(string);
        }
        /// <summary>
        /// Private, so session files are handled only from inside this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteSessionFiles(int sessionId, string extendedStoragePath, string folderForDownloadedPages)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteExtendedStorageFiles(int sessionId, string extendedStoragePath)
        {
        }
    }
}
