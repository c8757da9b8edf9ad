/*
 * Covers the scraper's data helpers: XML round trips of saved-result options and custom-data
 * definitions, and the regular expressions built from custom-data parts and by the visual
 * expression builder. It also covers the static batch session list walked from start to stop, and
 * how GUIInvoker and WebScraperDispatcherStatusReceiver marshal calls to a window's thread. Each
 * window runs on its own STA thread made by CreateOnGuiThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.WebScraper;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The batch test changes the static WebScraperEngine.BatchFolder, so the class runs serially
    /// with the other classes of the "Storage" collection.
    /// </summary>
    [Collection("Storage")]
    public class ScraperDataTests
    {
        [Fact]
        public void SavedResultStructureRoundTripsAndReadsAbsentOrBadAttributesAsDefaults()
        {
            var saved = new SavedResultStructure { SaveRemoveLineBreaks = true, SaveDoubleQuotes = true, SaveAppendToFile = true, UseSingleLineMerge = true, LastSavedFileName = "r \"1\".xlsx", ExportToExcelFile = true, SplitSize = 500 };
            saved.FieldTitles.Add("E-mail");
            saved.FieldTitles.Add("URL & <page>");

            var read = new SavedResultStructure();
            read.SetXml(saved.GetXml());
            // Comparing the copy's XML with the original checks every field, including the quotes
            // in the file name and the ampersand and angle brackets in a title.
            Assert.Equal(saved.GetXml(), read.GetXml());
            Assert.True(read.SaveAppendToFile && read.ExportToExcelFile);
            Assert.Equal(500, read.SplitSize);
            Assert.Equal(new[] { "E-mail", "URL & <page>" }, read.FieldTitles);

            // Reading again starts from the defaults: absent and unreadable values stay at them.
            read.SetXml("<SavedResultStructure SaveDoubleQuotes=\"yes\" SplitSize=\"x\" UseSingleLineMerge=\"True\" />");
            // Before this read ExportToExcelFile was true and SplitSize 500, and both are back at
            // false and 0.
            Assert.False(read.SaveDoubleQuotes || read.SaveRemoveLineBreaks || read.ExportToExcelFile);
            Assert.True(read.UseSingleLineMerge);
            Assert.Equal(0, read.SplitSize);
            Assert.Equal("", read.LastSavedFileName);
            Assert.Empty(read.FieldTitles);
        }

        [Fact]
        public void CustomDataCollectionRoundTripsItsItems()
        {
            var collection = new SearchCustomDataCollection
            {
                new SearchCustomData("Price") { DataStarts = "<b>\r\n$", DataEnds = "</b>", IsMatchCase = true, IsRemoveDuplicates = true },
                new SearchCustomData("Sku") { DataContains = "\"id\"", IsGetRedirectedUrl = true, IsMatchNewLine = true, IsRemoveHtmlTags = true },
            };
            var read = new SearchCustomDataCollection();
            // The CR LF and quote characters in the parts must survive the XML, and flags left
            // unset, such as IsMatchCase on Sku, must read back as false.
            read.SetXml(collection.GetXml());

            Assert.Equal(2, read.Count);
            Assert.Equal(collection.GetXml(), read.GetXml());
            Assert.Equal("<b>\r\n$", read[0].DataStarts);
            Assert.True(read[1].IsGetRedirectedUrl && read[1].IsRemoveHtmlTags && !read[1].IsMatchCase);
        }

        [Fact]
        public void CustomDataRegExpsFollowThePartsAndMatchFlags()
        {
            var data = new SearchCustomData("Price") { DataStarts = "Price: $", DataContains = "1.5", DataEnds = "." };
            const string text = "x PRICE: $1.50.\nPrice: $2\n.";
            // Matching is case-insensitive by default and . does not cross a line break, so the
            // block runs from PRICE: $ to the first period, and the Price: $2 block fails because
            // its period follows a newline.
            Assert.Equal(new[] { "PRICE: $1." }, Found(text, data.DataBlockAsRegExp));
            // In ContainsAsRegExp the period of 1.5 is literal, so 1x50 does not match.
            Assert.Matches(data.ContainsAsRegExp, "PRICE: $1.50.");
            Assert.DoesNotMatch(data.ContainsAsRegExp, "PRICE: $1x50.");

            data.IsMatchNewLine = true;
            // IsMatchNewLine lets the block span the newline before its period; IsMatchCase then
            // drops the uppercase PRICE block.
            Assert.Equal(new[] { "PRICE: $1.", "Price: $2\n." }, Found(text, data.DataBlockAsRegExp));
            data.IsMatchCase = true;
            Assert.Equal(new[] { "Price: $2\n." }, Found(text, data.DataBlockAsRegExp));
        }

        static string[] Found(string text, string pattern)
        {
            var found = new List<string>();
            foreach (Match match in Regex.Matches(text, pattern)) found.Add(match.Value);
            return found.ToArray();
        }

        [Fact]
        public void VisualExpressionBuilderFindsTheTextBetweenTheParts()
        {
            var result = new VisualExpressionBuilderResult("<td class=\"price\">Price: ", "</td>");

            // The tag's attributes become a wildcard, shown as <td*> in the GUI patterns, so id=7
            // class="p" still matches, and the text between the parts is captured as group 1.
            Assert.Equal("12.50", Regex.Match("<tr><td id=7 class=\"p\">Price: 12.50</td>", result.RegexPattern).Groups[1].Value);
            // When the text between the parts holds a tag, here <b>1</b>, there is no match.
            Assert.False(Regex.IsMatch("<td>Price: <b>1</b></td>", result.RegexPattern));
            Assert.Equal("<td*>Price: ", result.RegexGUIPatternBefore);
            Assert.Equal("</td*>", result.RegexGUIPatternAfter);
        }

        [Fact]
        public void BatchAddsLoadsAndWalksItsSessionsToTheEnd()
        {
            // BatchFolder is static, so it is set to a new folder before any session is added.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.WriteAllText(Path.Combine(folder, "a.xml"), "<a/>");
            File.WriteAllText(Path.Combine(folder, "b.xml"), "<b/>");
            WebScraperEngine.BatchFolder = folder;
            var events = new List<string>();
            // Each handler logs its event with the sender's group or file name, so the final list
            // checks both which events fired and their order.
            BatchSessions.OnSessionAdded += (s, e) => events.Add("added " + ((BatchSession)s).Group);
            BatchSessions.OnNextSessionMustStarted += (s, e) => events.Add("next " + Path.GetFileName(((BatchSession)s).FileName));
            BatchSessions.OnStopped += (s, e) => events.Add("stopped");
            BatchSessions.AddBatchSession("g1", Path.Combine(folder, "a.xml"));
            BatchSessions.AddBatchSession("g1", Path.Combine(folder, "b.xml"));
            BatchSessions.AddBatchSession("g2", Path.Combine(folder, "a.xml"));
            BatchSessions.Filter = "g1";
            BatchSessions.Load();
            Assert.Equal(2, BatchSessions.Items.Count);
            Assert.All(BatchSessions.Items, s => Assert.Equal("g1", s.Group));
            var names = BatchSessions.Items.ConvertAll(s => Path.GetFileName(s.FileName));

            // Start makes the first session current and raises OnNextSessionMustStarted for it.
            BatchSessions.Start();
            Assert.True(BatchSessions.IsRunning);
            BatchSessions.AppendToResultFile("emails.txt", "x@y.z");
            BatchSessions.AppendToResultFile("emails.txt", "u@v.w");
            // Each call appends one line to the named file in the current session's results
            // folder, and CR is stripped so the check holds for either line ending.
            Assert.Equal("x@y.z\nu@v.w\n", File.ReadAllText(Path.Combine(BatchSessions.CurrentSessionResultsFolderName, "emails.txt")).Replace("\r", ""));
            BatchSessions.Next();
            Assert.Equal(names[1], Path.GetFileName(BatchSessions.CurrentSession.FileName));
            // Calling Next on the last session ends the batch: it raises OnStopped and clears
            // CurrentSession and IsRunning. Deleting one of the three saved sessions and clearing
            // Filter then leaves two.
            BatchSessions.Next();
            Assert.False(BatchSessions.IsRunning);
            Assert.Null(BatchSessions.CurrentSession);
            Assert.Equal(new[] { "added g1", "added g1", "added g2", "next " + names[0], "next " + names[1], "stopped" }, events);

            BatchSessions.DeleteSession(BatchSessions.Items[0]);
            BatchSessions.Filter = "";
            BatchSessions.Load();
            Assert.Equal(2, BatchSessions.Items.Count);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Records each receiver call and marks it when it arrives off the window's own thread, so
        /// the expected list without marks shows the calls were marshalled.
        /// </summary>
        class StatusForm : Form, IDispatcherStatusReceiverGUI
        {
            public readonly List<string> Calls = new List<string>();
            void Note(string call) { Calls.Add(call + (InvokeRequired ? " off the GUI thread" : "")); }
            public void OnBeforeStart(object sender, EventArgs e) { Note("start"); }
            public void OnAfterFinish(object sender, EventArgs e) { Note("finish"); }
            public void OnAfterAbort(object sender, EventArgs e) { Note("abort"); }
            public void OnGetStatusInfo(DispatcherStatusInfo statusInfo) { Note("status " + statusInfo.TotalTasksCount); }
        }

        /// <summary>
        /// Creates the control on a new STA thread and reads Handle so the window exists before
        /// Invoke is used. It then signals the caller and runs a message loop, and being a
        /// background thread it cannot keep the test process alive.
        /// </summary>
        static T CreateOnGuiThread<T>(Func<T> create) where T : Control
        {
            T control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() => { control = create(); var handle = control.Handle; ready.Set(); Application.Run(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        [Fact]
        public void GUIInvokerRunsOnTheControlsThreadFromAnotherThreadElseDirectly()
        {
            var control = CreateOnGuiThread(() => new Control());
            int guiThreadId = (int)control.Invoke(new Func<int>(() => Thread.CurrentThread.ManagedThreadId));
            int ranOn = 0;
            // The argument 1 is passed through to the delegate, so ranOn is the running thread's
            // id times 1.
            GUIInvoker.Invoke(control, new Action<int>(factor => ranOn = factor * Thread.CurrentThread.ManagedThreadId), 1);
            Assert.Equal(guiThreadId, ranOn);
            control.Invoke(new Action(Application.ExitThread));

            // A control without a window cannot marshal a call, so the call runs here.
            GUIInvoker.Invoke(new Control(), new Action(() => ranOn = Thread.CurrentThread.ManagedThreadId));
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
        }

        [Fact]
        public void StatusReceiverHandsEveryEventToItsWindowOnTheWindowsThread()
        {
            var form = CreateOnGuiThread(() => new StatusForm());
            var receiver = new WebScraperDispatcherStatusReceiver(form);
            var worker = new Thread(() =>
            {
                receiver.OnBeforeStart(this, EventArgs.Empty);
                receiver.OnGetStatusInfo(new DispatcherStatusInfo { TotalTasksCount = 3 });
                receiver.OnAfterAbort(this, EventArgs.Empty);
                receiver.OnAfterFinish(this, EventArgs.Empty);
            });
            worker.Start();
            worker.Join();
            form.Invoke(new Action(Application.ExitThread));
            Assert.Equal(new[] { "start", "status 3", "abort", "finish" }, form.Calls);
        }
    }
}
