/*
 * xUnit tests for settings import, reserved column names, status snapshot cloning, log file setup
 * and two SessionInfo extractors. ExtractOfflineUrls builds a throwaway SQLite page database
 * through the DB stub and reads the offline URL list back. The two offline URL tests therefore
 * depend on the static CommonStorageFactory.DatabaseFileName.
 */
using System;
using System.IO;
using System.Linq;
using Bravemex.Data.Common;
using Bravemex.Shared;
using Engine.MultiThreading;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;
using Xunit;

namespace Program.Tests
{
    public class EngineContextTests
    {
        [Fact]
        public void ImportSettingsReplacesEntriesOfTheSameName()
        {
            var settings = new ContextSettings();
            settings["a"] = 1;
            settings["b"] = "old";
            var source = new ContextSettings();
            source["b"] = "new";
            // Only "b" is in source, so "a" keeps 1 while "b" takes "new".
            settings.ImportSettings(source);
            Assert.Equal(1, settings["a"]);
            Assert.Equal("new", settings["b"]);
        }

        [Fact]
        public void CheckNameRefusesReservedColumnNames()
        {
            // Passing without an exception means "Email" is allowed; the key column name and "URL"
            // must throw.
            ServiceDataColumns.CheckName("Email");
            Assert.Throws<ArgumentException>(() => ServiceDataColumns.CheckName(ServiceDataColumns.KeyColumnName));
            Assert.Throws<ArgumentException>(() => ServiceDataColumns.CheckName("URL"));
        }

        [Fact]
        public void DispatcherStatusInfoCloneHasItsOwnList()
        {
            var info = new DispatcherStatusInfo { CurrentTasksCount = 2 };
            info.Init();
            info.TaskStatusInfoList.Add(null);
            var clone = (DispatcherStatusInfo)info.Clone();
            Assert.Equal(2, clone.CurrentTasksCount);
            Assert.NotSame(info.TaskStatusInfoList, clone.TaskStatusInfoList);
            // Disposing the original nulls its list, while the clone keeps its one entry, proving
            // the clone's list is separate.
            info.Dispose();
            Assert.Null(info.TaskStatusInfoList);
            Assert.Single(clone.TaskStatusInfoList);
        }

        [Fact]
        public void InitAndCloseLeaveLogFileInDataFolder()
        {
            // A fresh GUID means only a line written by this run can match, whatever older logs
            // the data folder holds.
            string marker = Guid.NewGuid().ToString();
            EngineMultiThreading.Init();
            FileLogger.WriteError(marker);
            EngineMultiThreading.Close();
            string folder = Path.Combine(EnginePart.Instance.AppPath, "data");
            Assert.Contains(Directory.GetFiles(folder, "engine_*.log"), file => File.ReadAllText(file).Contains(marker));
        }

        [Fact]
        public void ExtractTableAndHashUniqueUIDsSkipsDefaultAndBlankIds()
        {
            var session = new SessionInfo { SessionData = "{\"my_unique_id\":\"Table\",\"tables\":[{\"hash_unique_id\":\"DEFAULT\"},{\"hash_unique_id\":\" \"},{\"hash_unique_id\":\"table\"},{\"hash_unique_id\":\"Found\"}]}" };
            // DEFAULT and blank ids are dropped and ids come back lowercased; "Table" and "table"
            // yield one entry.
            Assert.Equal(new[] { "found", "table" }, session.ExtractTableAndHashUniqueUIDs().OrderBy(id => id));
            // Without a tables array the extractor gives null, not an empty list.
            Assert.Null(new SessionInfo { SessionData = "{\"hash_unique_id\":\"Found\"}" }.ExtractTableAndHashUniqueUIDs());
        }

        private static string ExtractOfflineUrls(params string[] rows)
        {
            // A temp file stands in for the page database; CreateStorage(null) then falls back to
            // this setting.
            CommonStorageFactory.DatabaseFileName = Path.GetTempFileName();
            try
            {
                using (var db = new DB(CommonStorageFactory.CreateStorage(null), false, DB.CpuSwitcher.Off, null))
                {
                    foreach (string row in rows)
                    {
                        // SelectDataFromSql runs each INSERT as a reader; MetaNoFollow is left at
                        // its default of 0.
                        db.SelectDataFromSql("INSERT INTO webpage (uniqueName, RemoteUrl, RealRemoteUrl, HasNotOffLineLink, IsInLinks, NoFollow, MetaRobots, RemoteUrlHostFormId) VALUES (" + row + ")");
                    }
                }
                // The root page URL is what relative RemoteUrl values such as /a resolve against.
                var session = new SessionInfo { SessionData = "{\"RootPage\":{\"RemoteUrl\":\"http://example.com/\"}}\0" };
                return session.ExtractOfflineUrlList();
            }
            finally
            {
                // The temp database is deleted even if extraction throws.
                File.Delete(CommonStorageFactory.DatabaseFileName);
            }
        }

        [Fact]
        public void ExtractOfflineUrlListWithSomeRowsFlagged()
        {
            string list = ExtractOfflineUrls(
                "'p1', '/a', 'http://real/a', 1, 1, 0, '', 1",
                "'p2', '', 'http://real/b', 0, 1, 0, '', 1",
                "'p3', '/c', '', 0, 0, 0, '', 1",
                "'p4', '/d', '', 0, 1, 1, 'NOFOLLOW', 1",
                "'p5', '/e', '', 0, 1, 0, '', 2");
            // p1 resolves against the root, and p2 has no RemoteUrl so RealRemoteUrl is used. p3
            // (not in links), p4 (nofollow) and p5 (host form 2) are left out. Each URL is quoted
            // and followed by \n.
            Assert.Equal("\"http://example.com/a\"\n\"http://real/b\"\n", list);
        }

        [Fact]
        public void ExtractOfflineUrlListWithEveryRowFlaggedOrNone()
        {
            // Every row flagged adds the filter that leaves them out; an empty table lists nothing.
            Assert.Equal(string.Empty, ExtractOfflineUrls("'p1', '/a', '', 1, 1, 0, '', 1", "'p2', '', 'http://real/b', 1, 1, 0, '', 1"));
            // An empty table gives an empty string, not null.
            Assert.Equal(string.Empty, ExtractOfflineUrls());
        }
    }
}
