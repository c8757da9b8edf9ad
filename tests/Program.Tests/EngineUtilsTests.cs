/*
 * xUnit tests that pin EngineUtils behaviour with worked values. They cover formatting, date round
 * trips, folder and file name helpers, hashing, HTML stripping, list matching, text and
 * command-line conversions, XML attribute defaults, unzipping and timed runs. The folder and unzip
 * tests create and delete their own temp folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Engine.MultiThreading.Common;
using Xunit;

namespace Program.Tests
{
    public class EngineUtilsTests
    {
        [Fact]
        public void FormattersGiveTimesSizesAndNumbers()
        {
            // One day, 2 h, 3 min and 4 s gives 26:03:04, so days fold into the hour count.
            Assert.Equal("26:03:04", EngineUtils.FormatTimeSpan(new TimeSpan(1, 2, 3, 4)));
            Assert.Equal("500 B", EngineUtils.FormatNumberInBytes(500, EngineUtils.FormatNumberInBytesFlag.Size));
            // 3 × 1024 × 1024 bytes gives 3 MB/s, so units step by 1024 and the Speed flag adds
            // /s.
            Assert.Equal("3 MB/s", EngineUtils.FormatNumberInBytes(3 * 1024 * 1024, EngineUtils.FormatNumberInBytesFlag.Speed));
            Assert.Equal(42, EngineUtils.ToInt("42"));
            // Null and non-numeric text both give 0 rather than throwing.
            Assert.Equal(0, EngineUtils.ToInt(null));
            Assert.Equal(0, EngineUtils.ToInt("x"));
            Assert.NotEqual(EngineUtils.GenerateUniqueName(), EngineUtils.GenerateUniqueName());
        }

        [Fact]
        public void DatesGoToSqlAndProcessingFormatsAndBack()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9, 123);
            // The SQL format drops milliseconds.
            Assert.Equal("2024-05-06 07:08:09", EngineUtils.DateTimeToSQLFormat(date));
            // The processing format keeps milliseconds, since the round trip returns the exact 123
            // ms value.
            Assert.Equal(date, EngineUtils.ParseDateTime(EngineUtils.DateTimeToProcessingFormat(date)));
            // A string date is parsed first, then formatted, losing its .123.
            Assert.Equal("2024-05-06 07:08:09", EngineUtils.DateTimeToSQLFormat("2024-05-06 07:08:09.123"));
            Assert.Throws<FormatException>(() => EngineUtils.ParseDateTime("not a date"));
        }

        [Fact]
        public void FolderAndFileNameHelpers()
        {
            string root = Path.Combine(Path.GetTempPath(), EngineUtils.GenerateUniqueName());
            // CreateFolder creates the folder and returns its path ending with a separator.
            string folder = EngineUtils.CreateFolder(null, root);
            Assert.True(Directory.Exists(root));
            Assert.Equal(root + Path.DirectorySeparatorChar, folder);
            // A path that already ends with a separator is returned unchanged.
            Assert.Equal(folder, EngineUtils.AddSlashToFolderPath(folder));
            EngineUtils.CheckFolder(Path.Combine(root, "sub"));
            Assert.True(Directory.Exists(Path.Combine(root, "sub")));
            Directory.Delete(root, true);

            // Each of : * ? | becomes an underscore.
            Assert.Equal("a_b_c_d_.txt", EngineUtils.GetSafeFileName("a:b*c?d|.txt"));
            // A 300-character name is cut to MaxFileNameLength.
            Assert.Equal(EngineUtils.MaxFileNameLength, EngineUtils.GetSafeFileName(new string('x', 300)).Length);
        }

        [Fact]
        public void Md5OfUnicodeString()
        {
            Assert.Equal("ce1473cf80c6b3fda8e3dfc006adc315", EngineUtils.CalcMD5OfUnicodeString("abc"));
        }

        [Fact]
        public void RemoveHtmlTagsWithAndWithoutEscapeReplacement()
        {
            const string html = "<p>Tom&#39;s &amp; <b>Jerry</b>&nbsp;<center>ad</center>end</p>";
            // With escape replacement, entities become characters and &nbsp; becomes a space. The
            // center element is dropped together with its text.
            Assert.Equal("Tom's & Jerry end", EngineUtils.RemoveHTMLTags(html, false));
            // The third argument false keeps entities as written, yet the center text is still
            // dropped.
            Assert.Equal("Tom&#39;s &amp; Jerry&nbsp;end", EngineUtils.RemoveHTMLTags(html, false, false));
            // A hyperlink gives its URL in place of its text.
            Assert.Equal("see http://x.com/a?b=1&c=2 now", EngineUtils.RemoveHTMLTags("see <a href=\"http://x.com/a?b=1&amp;c=2\">link</a> now", true));
            // With true, &nbsp; becomes %20 instead of a space.
            Assert.Equal("a%20b", EngineUtils.ReplaceEscapeSymbols("a&nbsp;b", true));
        }

        [Fact]
        public void StringListMatching()
        {
            var list = new List<string> { ".jpg", "example" };
            // Equality ignores case but must match a whole item.
            Assert.True(EngineUtils.IsEqualToAnyStringItemInList(list, "EXAMPLE"));
            Assert.False(EngineUtils.IsEqualToAnyStringItemInList(list, "example.com"));
            Assert.True(EngineUtils.IsContainsAnyStringItemInList(list, "www.example.com"));
            Assert.False(EngineUtils.IsContainsAnyStringItemInList(list, "www.test.com"));
            // The suffix test ignores case, so .jpg matches photo.JPG.
            Assert.True(EngineUtils.IsEndsWithByAnyStringItemInList(list, "photo.JPG"));
            Assert.False(EngineUtils.IsEndsWithByAnyStringItemInList(list, "photo.png"));
        }

        [Fact]
        public void TextToolsConvertAndUnquote()
        {
            var args = new[] { "-mode=fast", "-session=abc" };
            // The matching argument's text after the prefix is returned; a missing prefix gives
            // null.
            Assert.Equal("abc", EngineUtils.ExtractCmdArgument("-session=", args));
            Assert.Null(EngineUtils.ExtractCmdArgument("-file=", args));
            // Lines are trimmed and blank ones dropped before joining with commas.
            Assert.Equal("a,b,c", EngineUtils.ConvertFromMultiLineToCommaSeparated("a\r\n b\n\nc"));
            // Items are trimmed, the empty tail after the last comma is dropped, and
            // Environment.NewLine joins them.
            Assert.Equal("a" + Environment.NewLine + "b", EngineUtils.ConvertFromCommaSeparatedToMultiLine("a, b,"));
            Assert.Matches(EngineUtils.NormalizeCustomDataRegex("x\r\ny"), "x[new_line]y");
            Assert.Equal("a b", EngineUtils.UnQuote("\"a b\""));
            // An unmatched quote is left in place.
            Assert.Equal("\"a", EngineUtils.UnQuote("\"a"));
            // "^book" matches "Books" ignoring case, which is enough for a true result.
            Assert.True(EngineUtils.IsGroupOrNameMatchToValue("Shops", "Books", "^book"));
            Assert.False(EngineUtils.IsGroupOrNameMatchToValue("Shops", "Books", "^cars$"));
        }

        [Fact]
        public void XmlAttributeReadersFallBackToDefaults()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<s on=\"true\" n=\"7\" bad=\"x\" />");
            XmlNode node = doc.DocumentElement;
            Assert.True(EngineUtils.XML.GetAttributeValueAsBool(node, "on", false));
            Assert.Equal(7, EngineUtils.XML.GetAttributeValueAsInt(node, "n", 1));
            // An unparsable value falls back to the default, as a missing one does.
            Assert.Equal(1, EngineUtils.XML.GetAttributeValueAsInt(node, "bad", 1));
            Assert.True(EngineUtils.XML.GetAttributeValueAsBool(node, "missing", true));
            Assert.Null(EngineUtils.XML.GetAttributeValue(node, "missing"));
        }

        [Fact]
        public void UnzipDataExtractsIntoFolderNamedAfterFile()
        {
            var zip = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable for ToArray after the archive is disposed.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(archive.CreateEntry("inner/a.txt").Open()))
            {
                writer.Write("hello");
            }
            string fileName = Path.Combine(Path.GetTempPath(), EngineUtils.GenerateUniqueName() + ".zip");
            // Entries are extracted into a folder named after the file without its extension,
            // keeping their subfolders.
            DirectoryInfo folder = EngineUtils.UnzipData(fileName, zip.ToArray());
            Assert.Equal(Path.ChangeExtension(fileName, null), folder.FullName);
            Assert.Equal("hello", File.ReadAllText(Path.Combine(folder.FullName, "inner", "a.txt")));
            folder.Delete(true);
        }

        [Fact]
        public void RunTimedRunsActionAndThrowsOnTimeout()
        {
            string seen = null;
            // The action receives "hi" and finishes well inside 5000 ms.
            EngineUtils.RunTimed(text => seen = text, "hi", 5000);
            Assert.Equal("hi", seen);
            // A 2000 ms sleep against a 50 ms limit must raise TimeoutException.
            Assert.Throws<TimeoutException>(() => EngineUtils.RunTimed(text => System.Threading.Thread.Sleep(2000), "x", 50));
        }
    }
}
