/*
 * Exercises the SQLite-backed storage through xUnit: hash lists kept apart by a unique ID, batched
 * commits, sessions with their per-entity states, the provider's open results, and the patching of
 * an older file. Each test points the static WebScraperEngine.StorageDatabaseName at a file in its
 * own temporary folder. The tests then reach the opened database through StorableHashList, through
 * EntityStorage.StorageProvider, or through a second StorageProviderSQLite that reads the same
 * file. The Storage collection keeps these tests from running in parallel with each other, because
 * they all set the same static name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.MultiThreading;
using Engine.MultiThreading.Storage;
using Engine.MultiThreading.WebScraper;
using Xunit;

namespace Program.Tests
{
    [Collection("Storage")]
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// The Guid formatted with "N" gives 32 hex digits without dashes, and xUnit creates one
        /// instance per test, so every test gets a fresh folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "storage-tests-" + Guid.NewGuid().ToString("N"));

        public StorageTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Deletes recursively, so the database files a test leaves behind go with the folder
            // when xUnit disposes the instance after the test.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Sets UniqueID before calling Init. Lists with different IDs share one database file but
        /// keep separate contents, as the count of zero for the Other list shows.
        /// </summary>
        private static StorableHashList OpenList(string uniqueId)
        {
            var list = new StorableHashList { UniqueID = uniqueId };
            list.Init();
            return list;
        }

        [Fact]
        public void HashListKeepsItsHashesAndValuesInTheSessionDatabase()
        {
            string file = Path.Combine(folder, "storage.db");
            WebScraperEngine.StorageDatabaseName = file;
            // Checks that CalculateHash is deterministic and tells a from b, so the three hashes
            // can serve as distinct keys.
            string a = StorableHashList.CalculateHash("a"), b = StorableHashList.CalculateHash("b"), c = StorableHashList.CalculateHash("c");
            Assert.Equal(a, StorableHashList.CalculateHash("a"));
            Assert.NotEqual(a, b);

            var list = OpenList("Emails");
            // Adding a new hash returns true and gives back its ID. Adding a again returns false
            // with the ID it already had, and the count stays at 3.
            Assert.True(list.AddHashAndValue(a, "it's a", out int idA));
            Assert.True(list.AddHash(b, out int idB));
            Assert.True(list.AddHashAndValue(c, "c", out int idC));
            Assert.False(list.AddHash(a, out int again));
            Assert.Equal(idA, again);
            Assert.Equal(3, list.Count);
            list.Close();

            // A new name closes the open file, so the next list reads it back from disk.
            WebScraperEngine.StorageDatabaseName = file;
            list = OpenList("Emails");
            Assert.Equal(3, list.Count);
            // After reopening, a hash added with a value reads back that value, one added by
            // AddHash alone reads back null, and an unknown hash gives false.
            Assert.True(list.ContainsHash(a, out string value));
            Assert.Equal("it's a", value);
            Assert.True(list.ContainsHash(b, out value));
            Assert.Null(value);
            Assert.False(list.ContainsHash(StorableHashList.CalculateHash("x"), out value));
            Assert.Equal(idB, list.GetHashID(b));
            // The values it's a and c'2 contain apostrophes, which must survive both the insert
            // and the update.
            list.UpdateHashValue(c, "c'2");
            Assert.Equal("c'2", list.GetValueByHash(c));
            // Deleting the same hash twice must not throw. The count drops only once, from 3 to 2,
            // and GetHashID then answers 0 for b.
            list.DeleteHash(b);
            list.DeleteHash(b);
            Assert.Equal(2, list.Count);
            Assert.Equal(0, list.GetHashID(b));
            Assert.Equal(0, OpenList("Other").Count);
            list.Dispose();

            // DeleteListAndDetails is static and works by unique ID, so a list opened again under
            // Emails starts empty. A user_version of 2 is the schema version the file is expected
            // to carry.
            StorableHashList.DeleteListAndDetails("Emails");
            Assert.Equal(0, OpenList("Emails").Count);
            Assert.Equal(2, Convert.ToInt32(EntityStorage.StorageProvider.GetScalar("PRAGMA user_version")));
        }

        [Fact]
        public void HashListCommitsInBatchesAndOnClose()
        {
            string file = Path.Combine(folder, "storage.db");
            WebScraperEngine.StorageDatabaseName = file;
            var list = OpenList("Batch");
            // Exactly MAX_EXECUTED_SQL_IN_ONE_TRANSACTION additions fill one batch, which the test
            // expects to be committed already.
            for (int i = 0; i < PerformanceConsts.MAX_EXECUTED_SQL_IN_ONE_TRANSACTION; i++)
            {
                list.AddHash("h" + i, out int id);
            }
            // The second provider has its own connection to the same file, so its count shows only
            // committed rows.
            using (var reader = new StorageProviderSQLite())
            {
                reader.Settings[StorageConsts.Setting.Name.FileName] = file;
                Assert.Equal(StorageProvider.OpenResult.Success, reader.Open());
                Func<int> stored = () => Convert.ToInt32(reader.GetScalar("SELECT COUNT(*) FROM StorableListDetail"));
                Assert.Equal(PerformanceConsts.MAX_EXECUTED_SQL_IN_ONE_TRANSACTION, stored());
                // With a batch size of N, the reader sees N, then still N after one more addition,
                // and N + 1 only after Close commits the open batch.
                list.AddHash("one more", out int last);
                Assert.Equal(PerformanceConsts.MAX_EXECUTED_SQL_IN_ONE_TRANSACTION, stored());
                list.Close();
                Assert.Equal(PerformanceConsts.MAX_EXECUTED_SQL_IN_ONE_TRANSACTION + 1, stored());
            }
        }

        [Fact]
        public void SessionsAndTheirStatesAreKeptInTheSessionDatabase()
        {
            WebScraperEngine.StorageDatabaseName = Path.Combine(folder, "storage.db");
            EntityStorage.Open();
            // The ID returned by CreateNewSession stays the current session until the session is
            // stopped.
            int id = EntityStorage.CreateNewSession("Crawl");
            Assert.Equal(id, EntityStorage.GetCurrentSession());
            var session = new SessionInfo { Id = id };
            EntityStorage.LoadSessionInfo(session);
            session.SessionGroup = "Group";
            session.DateTimeStopped = DateTime.Now;
            // The hook gets the session during UpdateSessionInfo, and the SessionData it sets is
            // what the later query reads back. It is reset to null so later saves skip it.
            EntityStorage.SessionSaving = s => s.SessionData = "saved";
            EntityStorage.UpdateSessionInfo(session);
            EntityStorage.SessionSaving = null;
            // A stopped session is no longer the current one; a filter looks in the title or the group.
            Assert.Equal(0, EntityStorage.GetCurrentSession());
            // The filter rou matches the group Group, while none matches nothing. A window from
            // one to two hours ahead excludes the session even with a null filter.
            Assert.Equal("saved", Assert.Single(EntityStorage.GetSessions(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), "rou")).SessionData);
            Assert.Empty(EntityStorage.GetSessions(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), "none"));
            Assert.Empty(EntityStorage.GetSessions(DateTime.Now.AddHours(1), DateTime.Now.AddHours(2), null));

            // Sets the active session before any SaveState, so these states belong to the session
            // that ClearAllStatesInSession later empties.
            EntityStorage.ActiveSessionInfo = session;
            var root = new StorageEntity { EntityType = "Dispatcher" };
            EntityStorage.SaveState(root, "root");
            // root.EntityId is read only after the first SaveState of root, which is expected to
            // have assigned it.
            var first = new StorageEntity { EntityType = "Task", ParentEntityId = root.EntityId };
            var second = new StorageEntity { EntityType = "Task", ParentEntityId = root.EntityId };
            // The third argument is a tag: first is saved as pending and second is saved untagged.
            // Saving first again replaces its state text.
            EntityStorage.SaveState(first, "first", "pending");
            EntityStorage.SaveState(second, "second");
            EntityStorage.SaveState(first, "first again");
            Assert.Equal("first again", EntityStorage.LoadState(first));

            var pending = new Dictionary<int, string>();
            // Only first is tagged pending here, so one child is found. The dictionary maps each
            // entity ID to its entity type.
            EntityStorage.LoadChildsIdAndType(root.EntityId, "pending", pending);
            Assert.Equal("Task", Assert.Single(pending).Value);
            EntityStorage.UpdateTag(second.EntityId, "pending");
            pending.Clear();
            // Both children are now pending, so a limit of 1 leaves one entry, and the test
            // expects it to be first.
            EntityStorage.LoadChildsIdAndTypeWithLimit(root.EntityId, "pending", 1, pending);
            Assert.Equal(first.EntityId, Assert.Single(pending).Key);
            var childs = new List<KeyValuePair<StorageEntity, string>>();
            EntityStorage.LoadStateEntityChilds(root.EntityId, childs);
            // Children come back in the order first, then second, and first carries its latest
            // state.
            Assert.Equal(new[] { "first again", "second" }, childs.ConvertAll(p => p.Value));
            EntityStorage.DeleteState(second.EntityId);
            Assert.Equal(1, EntityStorage.CountAllChildsOfParent(root.EntityId));
            // Clearing the session also removes the root's state, so LoadState returns null.
            EntityStorage.ClearAllStatesInSession(session);
            Assert.Null(EntityStorage.LoadState(root));
        }

        [Fact]
        public void OpenAnswersMustCreateForANewFileSuccessForAnOldOneAndFailedWhereItCannotWrite()
        {
            string file = Path.Combine(folder, "other.db");
            using (var provider = new StorageProviderSQLite())
            {
                provider.Settings[StorageConsts.Setting.Name.FileName] = file;
                // A file that does not exist yet answers MustCreateDatabase, and the same file,
                // once created, answers Success.
                Assert.Equal(StorageProvider.OpenResult.MustCreateDatabase, provider.Open());
                provider.Close();
                Assert.Equal(StorageProvider.OpenResult.Success, provider.Open());
                provider.Close();
                // This path puts a folder under other.db, which is a file, so the open answers
                // Failed and leaves the provider closed.
                provider.Settings[StorageConsts.Setting.Name.FileName] = Path.Combine(file, "no-folder", "x.db");
                Assert.Equal(StorageProvider.OpenResult.Failed, provider.Open());
                Assert.False(provider.IsOpen());
            }
        }

        [Fact]
        public void AnOlderFileIsPatchedAndBadSqlOrAnUnopenableFileThrows()
        {
            string file = Path.Combine(folder, "old.db");
            // SQLite treats an empty file as a blank database. Opening a list on it brings
            // user_version up to 2, the same as for a new file.
            File.WriteAllBytes(file, new byte[0]);
            WebScraperEngine.StorageDatabaseName = file;
            Assert.Equal(0, OpenList("Old").Count);
            Assert.Equal(2, Convert.ToInt32(EntityStorage.StorageProvider.GetScalar("PRAGMA user_version")));
            // SQLite's own error text is expected to reach the caller in the exception message.
            var e = Assert.ThrowsAny<Exception>(() => EntityStorage.StorageProvider.GetScalar("SELECT * FROM Missing"));
            Assert.Contains("no such table", e.Message);

            WebScraperEngine.StorageDatabaseName = Path.Combine(folder, "no-folder", "x.db");
            // When the file cannot be opened, Init of the list is expected to throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => OpenList("Old"));
        }
    }
}
