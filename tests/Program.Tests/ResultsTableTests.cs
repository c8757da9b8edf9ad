/*
 * Exercises ResultsStorableDataTable against a database and storage folder under a per-test
 * temporary directory. Items are added under keys with duplicate-key refusal, then removed,
 * reopened by list id and exported to xlsx; the default table's files are later read back by
 * DataRecoverer within a time window. Both tests set static storage paths, so the class runs in
 * the "Storage" collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Engine.MultiThreading;
using Engine.MultiThreading.Storage;
using Engine.MultiThreading.WebScraper;
using Xunit;

namespace Program.Tests
{
    [Collection("Storage")]
    public class ResultsTableTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rsdt-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private ResultsStorableDataTable Open(string listUniqueId)
        {
            // The database path is static and must be set before Init. A null listUniqueId makes
            // the table pick its own id, which the first test reads back to reopen the same list.
            WebScraperEngine.StorageDatabaseName = Path.Combine(folder, "storage.db");
            var table = new ResultsStorableDataTable { ListUniqueID = listUniqueId, ForcedStorageFolder = Path.Combine(folder, "ext") + "\\" };
            table.Init();
            table.AddColumn("URL", "Page");
            table.AddColumn("Value", "E-mail");
            return table;
        }

        [Fact]
        public void ItemsAreKeptOnceFoundRemovedReopenedAndExported()
        {
            string id, file = Path.Combine(folder, "results.xlsx");
            using (var table = Open(null))
            {
                id = table.ListUniqueID;
                Assert.Equal(0, table.AddItem("k0", "", new List<string> { "http://a", "a@a" }));
                Assert.Equal(1, table.AddItem("k1", "0", new List<string> { "http://b", "b@b" }));
                // While the hash list is on, a key already used (k0) is refused with -1; turning
                // it off lets the same key in as index 2.
                Assert.Equal(-1, table.AddItem("k0", "", new List<string> { "http://c", "c@c" }));
                table.IsEnabledHashList = false;
                Assert.Equal(2, table.AddItem("k0", "", new List<string> { "http://c", "c@c" }));
                table.IsEnabledHashList = true;
                // SaveDataRow stores a fourth row without registering its key, so
                // ContainsHash("k2") stays false.
                table.SaveDataRow("k2", "1", new List<string> { "http://d", "d@d" });
                Assert.Equal(4, table.ItemsCount);
                Assert.True(table.ContainsHash("k1"));
                Assert.False(table.ContainsHash("k2"));
                Assert.Equal("b@b", table.GetItemByKey("k1")["Value"]);

                table.RemoveItem("k1");
                Assert.Null(table.GetItemByKey("k1"));
                Assert.False(table.ContainsHash("k1"));
                Assert.Equal("http://c", table.GetItemByIndex(1)["URL"]);
                Assert.Equal(3, table.AddItem("k1", "", new List<string> { "x", "y" }));
            }

            using (var table = Open(id))
            {
                // The key k1 persisted with the list, so the reopened table refuses it.
                Assert.Equal(-1, table.AddItem("k1", "", new List<string> { "x", "y" }));
                table.OpenStreams();
                Assert.Equal(4, table.ItemsCount);
                // Load takes an inclusive range: 1..2 fills Rows[0] and Rows[1] with items 1 and
                // 2, so Rows[1] is d@d, and a range starting at 0 counts as not loaded.
                table.Load(1, 2, 0, false);
                Assert.True(table.IsAlreadyLoadedRows(1, 2));
                Assert.False(table.IsAlreadyLoadedRows(0, 2));
                Assert.Equal("d@d", table.Rows[1]["Value"]);
                table.Export(file, true);
            }
            using (var document = SpreadsheetDocument.Open(file, false))
            {
                var rows = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>()
                    .Select(r => string.Join("|", r.Elements<Cell>().Select(c => c.InnerText)));
                // The sheet holds a header of the ParentItemIndex column name and the two
                // captions, then every item in order; the key column is not exported.
                Assert.Equal(new[] { "ParentItemIndex|Page|E-mail", "|http://a|a@a", "|http://c|c@c", "1|http://d|d@d", "|x|y" }, rows);
            }
        }

        [Fact]
        public void DefaultObjectLivesInTheExtendedStorageAndRecoveryWritesTheChangedTables()
        {
            WebScraperEngine.StorageDatabaseName = Path.Combine(folder, "storage.db");
            string ext = Path.Combine(folder, "ext"), results = Directory.CreateDirectory(Path.Combine(folder, "results")).FullName;
            // CreateDefaultObject places its files in the ExtendedStorage setting, so the setting
            // is pointed at ext and restored in finally even when an assertion fails.
            EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.ExtendedStorage] = ext;
            try
            {
                using (var table = ResultsStorableDataTable.CreateDefaultObject())
                {
                    Assert.Equal(new[] { "Key", "ParentItemIndex", "Value" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
                    table.AddItem("k0", "", new List<string> { "a@a" });
                    table.AddItem("k1", "0", new List<string> { "b@b" });
                }
            }
            finally
            {
                EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.ExtendedStorage] = StorageConsts.Setting.Value.ExtendedStorage;
            }

            // A window starting tomorrow matches nothing and writes no file, while a window around
            // now writes one file of key-tab-value lines.
            new DataRecoverer(ext, results, DateTime.Now.AddDays(1), DateTime.Now.AddDays(2)).ExtractData();
            Assert.Empty(Directory.GetFiles(results));
            new DataRecoverer(ext, results, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)).ExtractData();
            Assert.Equal(new[] { "k0\ta@a", "k1\tb@b" }, File.ReadAllLines(Directory.GetFiles(results).Single()));
        }
    }
}
