/*
 * Keeps sessions, a parent/child tree of entity states, and keyed hash lists in one SQLite
 * database shared by the whole process, all through a single StorageProviderSQLite. Open must run
 * before any other call, because every other method sends SQL through the provider's engine, and
 * that engine exists only after Open. A new entity state is filed under ActiveSessionInfo, so that
 * field must be set before the first SaveState of an unsaved entity. DeleteSession chains through
 * DeleteSessionFiles and DeleteExtendedStorageFiles. These read the session row to find the lists
 * and tables the session names, and only then delete the state rows and the session row.
 */
namespace Engine.MultiThreading.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using Engine.MultiThreading.Common;
    using System.Security.Cryptography;
    using System.Runtime.CompilerServices;
    internal static class EntityStorage
    {
        internal static bool Enabled;
        /// <summary>
        /// SaveState stores every new entity under this session's Id, so it must be non-null before
        /// an entity with id 0 is saved.
        /// </summary>
        internal static SessionInfo ActiveSessionInfo;
        internal static bool IsSessionWithoutContinuation = false;
        /// <summary>
        /// UpdateSessionInfo calls this with the same object just before writing it, so any field
        /// the handler changes is what gets saved; when it is null the call is skipped.
        /// </summary>
        public static SessionInfo.SessionSavingHandler SessionSaving;
        /// <summary>
        /// CreateDatabase stamps this into user_version and ApplyPatches compares against it;
        /// raising it makes every older file rerun CreateDatabase on its next open.
        /// </summary>
        private const int CurrentDBschemaVersion = 2;
        /// <summary>
        /// Created once by the static initializer and used for the whole process, so all callers
        /// share one connection and its locks.
        /// </summary>
        private static StorageProviderSQLite storageProvider = new StorageProviderSQLite();
        internal static StorageProviderSQLite StorageProvider
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return storageProvider;
            }
        }
        /// <summary>
        /// The storage is shared: whoever needs it first opens it, creating or patching the
        /// database file.
        /// </summary>
        internal static void Open()
        {
            // The provider's Open repeats this check under its own lock, so an already open
            // provider is not reopened.
            if (!StorageProvider.IsOpen())
            {
                // Failed falls to the default branch, so a database that cannot be opened throws
                // instead of returning.
                switch (StorageProvider.Open())
                {
                    case Engine.MultiThreading.Storage.StorageProvider.OpenResult.MustCreateDatabase:
                        // A file that did not exist before opening gets the full schema and the
                        // version stamp.
                        CreateDatabase();
                        break;
                    case Engine.MultiThreading.Storage.StorageProvider.OpenResult.Success:
                        // An existing file is brought up to the current schema version.
                        ApplyPatches();
                        break;
                    default:
                        throw new InvalidOperationException("The storage database could not be opened.");
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateDatabase()
        {
            // IF NOT EXISTS lets ApplyPatches run this on an older file to add what it lacks.
            StorageProvider.Execute("CREATE TABLE IF NOT EXISTS Session (Id INTEGER PRIMARY KEY AUTOINCREMENT, RootEntityId INTEGER NOT NULL DEFAULT 0, SessionGroup TEXT, SessionTitle TEXT, SessionData TEXT, DateTimeStarted TEXT NOT NULL, DateTimePaused TEXT NOT NULL, DateTimeStopped TEXT NOT NULL)");
            StorageProvider.Execute("CREATE TABLE IF NOT EXISTS EntityState (Id INTEGER PRIMARY KEY AUTOINCREMENT, SessionId INTEGER NOT NULL, ParentId INTEGER NOT NULL, EntityType TEXT, State TEXT, Tag TEXT)");
            // Lets the child lookups by ParentId (LoadStateEntityChilds, LoadChildsIdAndType,
            // CountAllChildsOfParent) use an index instead of scanning the table.
            StorageProvider.Execute("CREATE INDEX IF NOT EXISTS EntityStateParentId ON EntityState (ParentId)");
            // NOCASE makes ids that differ only in letter case the same list; AddStorableList's
            // INSERT OR IGNORE and its lookup both rely on this uniqueness.
            StorageProvider.Execute("CREATE TABLE IF NOT EXISTS StorableList (Id INTEGER PRIMARY KEY AUTOINCREMENT, UniqueGuid TEXT NOT NULL UNIQUE COLLATE NOCASE, DetailCount INTEGER NOT NULL DEFAULT 0)");
            // Allows one row per hash within a list; AddStorableListDetail checks for the hash
            // before inserting.
            StorageProvider.Execute("CREATE TABLE IF NOT EXISTS StorableListDetail (Id INTEGER PRIMARY KEY AUTOINCREMENT, StorableListId INTEGER NOT NULL, Hash TEXT NOT NULL, Value TEXT, UNIQUE (StorableListId, Hash))");
            // The stamp comes last, so if a statement above throws, the file keeps its old version
            // and ApplyPatches runs all of this again on the next open.
            StorageProvider.Execute("PRAGMA user_version = " + CurrentDBschemaVersion);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyPatches()
        {
            // The schema version is kept in SQLite's user_version; an older file gets the tables
            // it lacks and the current version.
            if (Convert.ToInt32(StorageProvider.GetScalar("PRAGMA user_version")) < CurrentDBschemaVersion)
            {
                // For example, a file stamped 1 is below 2, so it gets the missing tables and is
                // stamped 2; a file already stamped 2 is left alone.
                CreateDatabase();
            }
        }
        /// <summary>
        /// The stop marker is DateTime.MinValue in the same text that CreateNewSession writes, so
        /// the match depends on ConvertDateTimeToSql giving identical text for both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCurrentSession()
        {
            // The newest session that was never stopped, or 0 when there is none.
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT Id FROM Session WHERE DateTimeStopped = ? ORDER BY Id DESC LIMIT 1", StorageProvider.ConvertDateTimeToSql(DateTime.MinValue)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CreateNewSession(string title)
        {
            // The text of DateTime.MinValue marks paused and stopped as not yet happened;
            // GetCurrentSession finds open sessions by this value.
            object never = StorageProvider.ConvertDateTimeToSql(DateTime.MinValue);
            // SessionData starts empty and RootEntityId takes its schema default of 0; the new
            // row's id is returned.
            return StorageProvider.ExecuteWithGetLastInsertedId("INSERT INTO Session (SessionTitle, SessionData, DateTimeStarted, DateTimePaused, DateTimeStopped) VALUES (?, ?, ?, ?, ?)", title, string.Empty, StorageProvider.ConvertDateTimeToSql(DateTime.Now), never, never);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadSessionInfo(SessionInfo sessionInfo)
        {
            // The id must exist: GetRow returns null for a missing row, and FillSessionInfo
            // indexes into the row it is given.
            FillSessionInfo(sessionInfo, StorageProvider.GetRow("SELECT * FROM Session WHERE Id = ?", sessionInfo.Id));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateSessionInfo(SessionInfo sessionInfo)
        {
            if (SessionSaving != null)
            {
                SessionSaving(sessionInfo);
            }
            // Every column is rewritten from the object, with the dates converted to text, so
            // fields left unset on the object overwrite the stored values.
            StorageProvider.Execute("UPDATE Session SET RootEntityId = ?, SessionGroup = ?, SessionTitle = ?, SessionData = ?, DateTimeStarted = ?, DateTimePaused = ?, DateTimeStopped = ? WHERE Id = ?", sessionInfo.RootEntityId, sessionInfo.SessionGroup, sessionInfo.SessionTitle, sessionInfo.SessionData, StorageProvider.ConvertDateTimeToSql(sessionInfo.DateTimeStarted), StorageProvider.ConvertDateTimeToSql(sessionInfo.DateTimePaused), StorageProvider.ConvertDateTimeToSql(sessionInfo.DateTimeStopped), sessionInfo.Id);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteSession(int sessionId, string extendedStoragePath, string folderForDownloadedPages)
        {
            // Files go first because DeleteExtendedStorageFiles loads this session's row to learn
            // which lists and tables to remove.
            DeleteSessionFiles(sessionId, extendedStoragePath, folderForDownloadedPages);
            // The schema declares no foreign keys, so a session's states must be deleted
            // explicitly or they would remain.
            StorageProvider.Execute("DELETE FROM EntityState WHERE SessionId = ?", sessionId);
            StorageProvider.Execute("DELETE FROM Session WHERE Id = ?", sessionId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Vacuum()
        {
            // Runs through ExecuteInNonTransaction, since SQLite cannot VACUUM inside a
            // transaction.
            StorageProvider.Vacuum();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SessionCount()
        {
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT COUNT(*) FROM Session"));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SessionInfo[] GetSessions(DateTime startDate, DateTime endDate, string filter)
        {
            // Sessions started within the range; a filter, when given, is looked for in the title
            // or the group.
            string like = string.IsNullOrEmpty(filter) ? null : "%" + filter + "%";
            // Each ? binds in order, so like is passed three times; a null like makes "? IS NULL"
            // true and every session in the range matches. For a filter of abc the pattern is
            // %abc%. Both range ends are inclusive, and the comparison is on the sortable date
            // text.
            DataTable table = StorageProvider.GetTable("SELECT * FROM Session WHERE DateTimeStarted >= ? AND DateTimeStarted <= ? AND (? IS NULL OR SessionTitle LIKE ? OR SessionGroup LIKE ?) ORDER BY Id", StorageProvider.ConvertDateTimeToSql(startDate), StorageProvider.ConvertDateTimeToSql(endDate), like, like, like);
            SessionInfo[] sessions = new SessionInfo[table.Rows.Count];
            // Builds one SessionInfo per row, in Id order.
            for (int i = 0; i < sessions.Length; i++)
            {
                sessions[i] = new SessionInfo();
                FillSessionInfo(sessions[i], table.Rows[i]);
            }
            return sessions;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoadState(StorageEntity storageEntity)
        {
            // Gives null both when the row is missing and when its State is null.
            return StorageProvider.GetScalar("SELECT State FROM EntityState WHERE Id = ?", storageEntity.EntityId) as string;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveState(StorageEntity storageEntity, string state)
        {
            // A null tag stores a new entity untagged and leaves a stored entity's tag unchanged.
            SaveState(storageEntity, state, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveState(StorageEntity storageEntity, string state, string tag)
        {
            // A new entity (id 0) is stored in the active session and gets its id; a stored one is
            // updated, keeping its tag when none is given.
            if (storageEntity.EntityId == 0)
            {
                // The new row takes the entity's parent and type, and its id is written back, so
                // later saves of the same entity update instead of inserting.
                storageEntity.EntityId = StorageProvider.ExecuteWithGetLastInsertedId("INSERT INTO EntityState (SessionId, ParentId, EntityType, State, Tag) VALUES (?, ?, ?, ?, ?)", ActiveSessionInfo.Id, storageEntity.ParentEntityId, storageEntity.EntityType, state, tag);
            }
            else
            {
                // COALESCE keeps the existing tag when tag is null; UpdateTag is the way to clear
                // one.
                StorageProvider.Execute("UPDATE EntityState SET State = ?, Tag = COALESCE(?, Tag) WHERE Id = ?", state, tag, storageEntity.EntityId);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateTag(int entityId, string tag)
        {
            // Unlike SaveState, a null tag here clears the stored tag.
            StorageProvider.Execute("UPDATE EntityState SET Tag = ? WHERE Id = ?", tag, entityId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteState(int stateEntityId)
        {
            // Only this row is removed; rows whose ParentId is this id are not touched.
            StorageProvider.Execute("DELETE FROM EntityState WHERE Id = ?", stateEntityId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadStateEntityChilds(int parentId, List<KeyValuePair<StorageEntity, string>> childs)
        {
            // Children come in Id order, which is insertion order under AUTOINCREMENT, with no
            // filter on tag; rows are appended to the caller's list, which is not cleared first.
            foreach (DataRow row in StorageProvider.GetTable("SELECT Id, EntityType, State FROM EntityState WHERE ParentId = ? ORDER BY Id", parentId).Rows)
            {
                StorageEntity storageEntity = new StorageEntity();
                storageEntity.EntityId = (int)row[0];
                storageEntity.EntityType = row[1] as string;
                // The parent id comes from the argument, because the query does not select it.
                storageEntity.ParentEntityId = parentId;
                childs.Add(new KeyValuePair<StorageEntity, string>(storageEntity, row[2] as string));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadChildsIdAndType(int parentId, string tag, Dictionary<int, string> childsIdAndType)
        {
            // A negative LIMIT is no limit in SQLite.
            LoadChildsIdAndTypeWithLimit(parentId, tag, -1, childsIdAndType);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadChildsIdAndTypeWithLimit(int parentId, string tag, int limit, Dictionary<int, string> childsIdAndType)
        {
            // IS compares like =, and also matches a null tag with untagged children.
            foreach (DataRow row in StorageProvider.GetTable("SELECT Id, EntityType FROM EntityState WHERE ParentId = ? AND Tag IS ? ORDER BY Id LIMIT ?", parentId, tag, limit).Rows)
            {
                // The indexer overwrites any key already in the caller's dictionary instead of
                // throwing, and the dictionary is not cleared first. With a limit of 10, at most
                // the ten lowest ids are added.
                childsIdAndType[(int)row[0]] = row[1] as string;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CountAllChildsOfParent(int parentId)
        {
            // Counts children with any tag, including untagged ones.
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT COUNT(*) FROM EntityState WHERE ParentId = ?", parentId));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearAllStatesInSession(SessionInfo sessionInfo)
        {
            // Removes only the state rows; the session row and its files stay.
            StorageProvider.Execute("DELETE FROM EntityState WHERE SessionId = ?", sessionInfo.Id);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AddStorableList(string uniqueListGuid)
        {
            // A list already stored under this id is reused.
            StorageProvider.Execute("INSERT OR IGNORE INTO StorableList (UniqueGuid) VALUES (?)", uniqueListGuid);
            // Returns the id whether the row was just inserted or already existed; under NOCASE,
            // ids that differ only in case give the same row.
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT Id FROM StorableList WHERE UniqueGuid = ?", uniqueListGuid));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddStorableListDetail(int storableListID, string detailHash, string detailValue, out int id)
        {
            id = 0;
            // A hash already in the list is not added again; id is then the stored one.
            id = GetHashID(storableListID, detailHash);
            // AUTOINCREMENT ids start at 1, so 0 can only mean that no row has this hash.
            if (id != 0)
            {
                return false;
            }
            // Returns true with the new row's id.
            id = StorageProvider.ExecuteWithGetLastInsertedId("INSERT INTO StorableListDetail (StorableListId, Hash, Value) VALUES (?, ?, ?)", storableListID, detailHash, detailValue);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStorableListDetail(int storableListID, string detailHash, string newDetailValue)
        {
            // When no row has this hash, nothing changes and no error is raised.
            StorageProvider.Execute("UPDATE StorableListDetail SET Value = ? WHERE StorableListId = ? AND Hash = ?", newDetailValue, storableListID, detailHash);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteStorableListDetail(int storableListID, string detailHash)
        {
            StorageProvider.Execute("DELETE FROM StorableListDetail WHERE StorableListId = ? AND Hash = ?", storableListID, detailHash);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteStorableListAndDetails(string listUniqueUID)
        {
            // Details are deleted first because the subquery finds the list's Id through its
            // StorableList row, which the next statement removes.
            StorageProvider.Execute("DELETE FROM StorableListDetail WHERE StorableListId IN (SELECT Id FROM StorableList WHERE UniqueGuid = ?)", listUniqueUID);
            StorageProvider.Execute("DELETE FROM StorableList WHERE UniqueGuid = ?", listUniqueUID);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsHash(int storableListID, string detailHash, out string value)
        {
            value = null;
            DataRow row = StorageProvider.GetRow("SELECT Value FROM StorableListDetail WHERE StorableListId = ? AND Hash = ?", storableListID, detailHash);
            // A missing row returns false; a row whose Value is null returns true with a null
            // value, a case GetValueByHash cannot tell apart from a missing row.
            if (row == null)
            {
                return false;
            }
            value = row[0] as string;
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CountRowInStorableList(int storableListID)
        {
            // Counts the rows themselves; the stored DetailCount column changes only through
            // UpdateStorableListDetailCount.
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT COUNT(*) FROM StorableListDetail WHERE StorableListId = ?", storableListID));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStorableListDetailCount(int storableListID, int value)
        {
            StorageProvider.Execute("UPDATE StorableList SET DetailCount = ? WHERE Id = ?", value, storableListID);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetHashID(int storableListID, string detailHash)
        {
            // No row gives null, which converts to 0.
            return Convert.ToInt32(StorageProvider.GetScalar("SELECT Id FROM StorableListDetail WHERE StorableListId = ? AND Hash = ?", storableListID, detailHash));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetValueByHash(int storableListID, string detailHash)
        {
            return StorageProvider.GetScalar("SELECT Value FROM StorableListDetail WHERE StorableListId = ? AND Hash = ?", storableListID, detailHash) as string;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteSessionFiles(int sessionId, string extendedStoragePath, string folderForDownloadedPages)
        {
            // Runs while the session row still exists, because DeleteExtendedStorageFiles loads
            // that row.
            DeleteExtendedStorageFiles(sessionId, extendedStoragePath);
            // The session's pages are kept in a subfolder named by its id; an empty setting means
            // no pages were kept.
            string pagesFolder = string.IsNullOrEmpty(folderForDownloadedPages) ? null : Path.Combine(folderForDownloadedPages, sessionId.ToString());
            if (pagesFolder != null && Directory.Exists(pagesFolder))
            {
                // Recursive, so everything under the session's folder is removed with it.
                Directory.Delete(pagesFolder, true);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteExtendedStorageFiles(int sessionId, string extendedStoragePath)
        {
            // A temporary SessionInfo with only its Id set, so that LoadSessionInfo can fill in
            // SessionData.
            SessionInfo sessionInfo = new SessionInfo();
            sessionInfo.Id = sessionId;
            LoadSessionInfo(sessionInfo);
            // The session's data names its result tables and hash lists; null means it names none.
            string[] uniqueUIDs = sessionInfo.ExtractTableAndHashUniqueUIDs();
            if (uniqueUIDs == null)
            {
                return;
            }
            foreach (string uniqueUID in uniqueUIDs)
            {
                // Each id is passed both to the table-file delete and to the hash-list delete.
                StorableDataTable.DeleteFiles(extendedStoragePath, uniqueUID);
                StorableHashList.DeleteListAndDetails(uniqueUID);
            }
        }

        /// <summary>
        /// Columns are read by name, so this works on any SELECT * row from Session; the dates are
        /// parsed back from the text ConvertDateTimeToSql wrote.
        /// </summary>
        private static void FillSessionInfo(SessionInfo sessionInfo, DataRow row)
        {
            sessionInfo.Id = (int)row["Id"];
            sessionInfo.RootEntityId = (int)row["RootEntityId"];
            sessionInfo.SessionGroup = row["SessionGroup"] as string;
            sessionInfo.SessionTitle = row["SessionTitle"] as string;
            sessionInfo.SessionData = row["SessionData"] as string;
            sessionInfo.DateTimeStarted = StorageProvider.ConvertDateTimeFromSql(row["DateTimeStarted"]);
            sessionInfo.DateTimePaused = StorageProvider.ConvertDateTimeFromSql(row["DateTimePaused"]);
            sessionInfo.DateTimeStopped = StorageProvider.ConvertDateTimeFromSql(row["DateTimeStopped"]);
        }
    }
}
