using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Bravemex.Data.Common;
using Bravemex.Shared;
using Engine.MultiThreading;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;
using Xunit;

namespace Program.Tests
{
    public class EngineContextTests
    {
        [Fact]
        public void ContextSettingsStoreImportAndEnumerate()
        {
            var settings = new ContextSettings();
            settings["a"] = 1;
            settings["b"] = "old";
            Assert.Null(settings["missing"]);
            Assert.True(settings.Contains("a"));
            var source = new ContextSettings();
            source["b"] = "new";
            source["c"] = 3;
            settings.ImportSettings(source);
            Assert.Equal("new", settings["b"]);
            Assert.Equal(new[] { "a", "b", "c" }, settings.Select(pair => pair.Key).OrderBy(key => key));
            settings.Clear();
            Assert.False(settings.Contains("a"));
        }

        [Fact]
        public void CheckNameRefusesReservedColumnNames()
        {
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
            info.Dispose();
            Assert.Null(info.TaskStatusInfoList);
            Assert.Single(clone.TaskStatusInfoList);
        }

        [Fact]
        public void StateEntitySupportedTypesEndsInLicenceRefusal()
        {
            var e = Assert.Throws<TypeInitializationException>(() => StateEntity.SupportedTypes);
            Assert.IsType<LicenseException>(e.InnerException.InnerException);
        }

        [Fact]
        public void InitAndCloseLeaveLogFileInDataFolder()
        {
            string marker = Guid.NewGuid().ToString();
            EngineMultiThreading.Init();
            FileLogger.WriteError(marker);
            EngineMultiThreading.Close();
            string folder = Path.Combine(EnginePart.Instance.AppPath, "data");
            Assert.Contains(Directory.GetFiles(folder, "engine_*.log"), file => File.ReadAllText(file).Contains(marker));
            Assert.NotNull(EngineMultiThreading.ServicePort);
        }

        private static string ExtractOfflineUrls(params string[] rows)
        {
            CommonStorageFactory.DatabaseFileName = Path.GetTempFileName();
            try
            {
                using (var db = new DB(CommonStorageFactory.CreateStorage(null), false, DB.CpuSwitcher.Off, null))
                {
                    foreach (string row in rows)
                    {
                        db.SelectDataFromSql("INSERT INTO webpage (uniqueName, RemoteUrl, RealRemoteUrl, HasNotOffLineLink, IsInLinks, NoFollow, MetaRobots, RemoteUrlHostFormId) VALUES (" + row + ")");
                    }
                }
                var session = new SessionInfo { SessionData = "{\"RootPage\":{\"RemoteUrl\":\"http://example.com/\"}}\0" };
                return session.ExtractOfflineUrlList();
            }
            finally
            {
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
            Assert.Equal("\"http://example.com/a\"\n\"http://real/b\"\n", list);
        }

        [Fact]
        public void ExtractOfflineUrlListWithEveryRowFlaggedOrNone()
        {
            // Every row flagged adds the filter that leaves them out; an empty table lists nothing.
            Assert.Equal(string.Empty, ExtractOfflineUrls("'p1', '/a', '', 1, 1, 0, '', 1", "'p2', '', 'http://real/b', 1, 1, 0, '', 1"));
            Assert.Equal(string.Empty, ExtractOfflineUrls());
        }
    }
}
