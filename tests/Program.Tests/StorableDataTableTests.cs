/*
 * Checks the file-backed StorableDataTable, the PendingTasks queue that spills to JSON files, and
 * DataTableMerger. Tables are written row by row under a temporary store folder, then reopened by
 * UniqueID to page rows into memory, filtered, cleaned, exported and deleted. PendingTasks must
 * return each item once and in order, and the merger joins detail rows to their parent by index as
 * one combined row or one row each, optionally into xlsx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Engine.MultiThreading.Export;
using Engine.MultiThreading.Storage;
using Xunit;

namespace Program.Tests
{
    public class StorableDataTableTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sdt-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Init comes first, so a null uniqueId keeps the UniqueID the table holds after Init,
        /// which lets the first test reopen the same files. The three service columns give rows
        /// Key, ParentItemIndex and Value.
        /// </summary>
        private StorableDataTable Open(string uniqueId)
        {
            var table = new StorableDataTable();
            table.Init();
            table.UniqueID = uniqueId ?? table.UniqueID;
            table.StorageFolder = Path.Combine(folder, "store");
            table.AddColumn(ServiceDataColumns.KeyColumnName, "Key");
            table.AddColumn(ServiceDataColumns.ParentItemIndexColumnName, "Parent");
            table.AddColumn(ServiceDataColumns.DefaultColumnName, "E-mail");
            return table;
        }

        private static void Append(StorableDataTable table, string value)
        {
            var row = table.NewRow();
            row["Value"] = value;
            table.AppendRowToEndOfFile(row);
        }

        private static IEnumerable<string> Lines(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray));
        }

        [Fact]
        public void RowsAppendedAreReopenedPagedRemovedExportedAndDeleted()
        {
            string id;
            using (var table = Open(null))
            {
                id = table.UniqueID;
                for (var i = 0; i < 3000; i++)
                {
                    var row = table.NewRow();
                    table.SetValue(row, "Key", "k" + i);
                    row["ParentItemIndex"] = i % 7;
                    row["Value"] = "v" + i + (i == 5 ? " é" : "");
                    // AppendRowToEndOfFile returns the new row's index, 0 to 2999 here, and row 5
                    // carries a non-ASCII character to check the encoding on reopen.
                    Assert.Equal(i, table.AppendRowToEndOfFile(row));
                }
            }
            using (var table = Open(id))
            {
                // Load's range is inclusive: 1000..1049 puts 50 rows in memory while
                // TotalItemsCount still counts all 3000 in the file.
                table.Load(1000, 1049, 0, false);
                Assert.Equal(3000, table.TotalItemsCount);
                Assert.Equal(50, table.RowCount);
                Assert.Equal("v1000", table.GetValue(table.Rows[0], "Value"));
                Assert.Equal("v1049", table.Rows[49]["Value"]);
                Assert.Equal("v5 é", table.GetItemFromFileByIndex(5)["Value"]);

                // After index 1000 is removed the later rows shift down, so loading 999..1000
                // gives k999 (999 % 7 = 5) and k1001 (1001 % 7 = 0).
                table.RemoveRow(1000);
                Assert.Equal(2999, table.TotalItemsCount);
                table.Load(999, 1000, 0, false);
                Assert.Equal(new[] { "k999|5|v999", "k1001|0|v1001" }, Lines(table.Table));

                var file = Path.Combine(folder, "export.txt");
                table.ExportToFile(file, true, false);
                var lines = File.ReadAllLines(file);
                Assert.Equal(2999, lines.Length);
                Assert.Equal("k0\tv0", lines[0]);
                Assert.Equal("k1001\tv1001", lines[1000]);
                table.ExportToFile(file, false, true);
                Assert.Equal("k2999\t3\tv2999", File.ReadAllLines(file).Last());
            }
            StorableDataTable.DeleteFiles(Path.Combine(folder, "store"), id);
            Assert.Equal(new[] { "export.txt" }, Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }

        /// <summary>
        /// Three rows have indices 0 to 2, so a negative start, an end before the start and an end
        /// past the last row must each throw exactly Exception.
        /// </summary>
        [Theory]
        [InlineData(-1, 0)]
        [InlineData(2, 1)]
        [InlineData(0, 3)]
        public void LoadOutsideTheRowsThrows(int start, int end)
        {
            using (var table = Open(null))
            {
                for (var i = 0; i < 3; i++) Append(table, "v" + i);
                Assert.Throws<Exception>(() => table.Load(start, end, 0, false));
            }
        }

        [Fact]
        public void FilterShowsMatchingRowsAndLoadTrimsAndCleansCells()
        {
            using (var table = Open(null))
            {
                foreach (var value in new[] { "Apple pie", "banana", "pineapple\u0001\n\n\nend" }) Append(table, value);
                // The filter matches regardless of case and is counted in TotalItemsCount after
                // OpenStreamsIfNeed: two of the three rows contain apple.
                table.Filter = "APPLE";
                table.OpenStreamsIfNeed();
                Assert.Equal(2, table.TotalItemsCount);
                // With 9 as the third argument both values come back cut to nine characters:
                // "Apple pie" whole and "pineapple" without its tail.
                table.Load(0, 1, 9, false);
                Assert.Equal(new[] { "||Apple pie", "||pineapple" }, Lines(table.Table));
                table.Load(1, 1, 0, true);
                Assert.Equal("pineapple \r\nend", table.Rows[0]["Value"]);

                table.Filter = null;
                table.OpenStreamsIfNeed();
                Assert.Equal(3, table.TotalItemsCount);
            }
        }

        [Fact]
        public void PendingItemsComeBackOnceInOrderAcrossMemoryAndFiles()
        {
            var guid = Guid.NewGuid().ToString();
            var taken = new List<int>();
            using (var pending = new PendingTasks<int>(folder, guid))
            {
                for (var i = 0; i < 12000; i++) pending.Add(i);
                Assert.NotEmpty(Directory.GetFiles(folder, guid + "_*.json"));

                // Refused (odd) items are handed out but do not count towards the portion.
                pending.GetItems(6000, i => { taken.Add(i); return i % 2 == 0; });
                // Only even items count, so reaching 6000 takes 0 through 11998, which hands out
                // 11999 items and leaves only item 11999.
                Assert.Equal(11999, taken.Count);
                Assert.False(PendingTasks.IsReadyForNextPortionOfTasks());
                PendingTasks.LetBeReadyForNextPortionOfTasks();
                Assert.True(PendingTasks.IsReadyForNextPortionOfTasks());

                for (var i = 12000; i < 15000; i++) pending.Add(i);
                pending.GetItems(int.MaxValue, i => { taken.Add(i); return true; });
                PendingTasks.LetBeReadyForNextPortionOfTasks();
            }
            Assert.Equal(Enumerable.Range(0, 15000), taken);
            // Once every item has been taken, disposing leaves no files behind, whereas items left
            // unread keep their files until DeleteAllFiles.
            Assert.Empty(Directory.GetFiles(folder));

            var other = Guid.NewGuid().ToString();
            using (var pending = new PendingTasks<string>(folder, other))
            {
                for (var i = 0; i < 9000; i++) pending.Add("u" + i);
            }
            Assert.NotEmpty(Directory.GetFiles(folder, other + "_*.json"));
            PendingTasks.DeleteAllFiles(folder, other);
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void MergeJoinsDetailRowsToTheirOriginalRowAndWritesXlsx()
        {
            var urls = new DataTable();
            urls.Columns.Add("Key");
            urls.Columns.Add("URL");
            urls.Rows.Add("a", "http://a");
            urls.Rows.Add("b", "http://b");
            urls.Rows.Add("c", "http://c");
            var emails = new DataTable();
            emails.Columns.Add("Key");
            emails.Columns.Add("ParentItemIndex");
            emails.Columns.Add("Email").Caption = "E-mail";
            emails.Rows.Add("x", "0", "x@a");
            emails.Rows.Add("y", "2", "y@c");
            emails.Rows.Add("z", "0", "z@a");
            var columns = new List<string> { "Email", "URL" };
            var merger = new DataTableMerger();

            // With the single-line flag true, each URL row gets its e-mails joined with ", " by
            // ParentItemIndex (rows 0 and 2), row b gets an empty cell, and columns follow the
            // list order.
            var single = merger.Merge(null, true, "Key", "ParentItemIndex", urls, columns, new[] { emails }, null);
            Assert.Equal(new[] { "x@a, z@a|http://a", "|http://b", "y@c|http://c" }, Lines(single));

            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "merged.xlsx");
            DataTable merged;
            using (var excel = new AsyncExcelFileCreator(file))
            {
                // With the flag false each detail row becomes its own row and a parent without
                // details keeps one; the same rows go to the xlsx, under a header of column
                // captions.
                merged = merger.Merge(null, false, "Key", "ParentItemIndex", urls, columns, new[] { emails }, excel);
            }
            Assert.Equal(new[] { "x@a|http://a", "z@a|http://a", "|http://b", "y@c|http://c" }, Lines(merged));
            Assert.Equal("c", merger.LastSavedRow);
            using (var document = SpreadsheetDocument.Open(file, false))
            {
                var rows = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>()
                    .Select(r => string.Join("|", r.Elements<Cell>().Select(c => c.InnerText)));
                Assert.Equal(new[] { "E-mail|URL" }.Concat(Lines(merged)), rows);
            }

            // The state is kept per table: urls reads back 3, and a table never set reads 0.
            merger.RememberDataOwnerState(urls, 3);
            Assert.Equal(3, merger.GetDataOwnerState(urls));
            Assert.Equal(0, merger.GetDataOwnerState(emails));
        }
    }
}
