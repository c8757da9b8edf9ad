/*
 * Checks WebScraperEngine: add-ins loaded from the test folder and their input-file naming rules,
 * settings written to XML and read back from a session file, refusal of a second engine, and the
 * licence refusal of calls needing user settings. In ScraperStorageTests a session is created,
 * listed, saved and reloaded through the database set in StorageDatabaseName.
 */
using System;
using System.ComponentModel;
using System.IO;
using Engine.MultiThreading;
using Engine.MultiThreading.WebScraper;
using TALBELORPro.Addin.Common;
using TALBELORPro.Addin.Common.BLL;
using Xunit;
using Names = Engine.MultiThreading.WebScraper.Consts.SessionSettingNames;

namespace Program.Tests
{
    public class ScraperEngineTests
    {
        /// <summary>
        /// Creates an empty directory with a unique name under the temp path; other test classes
        /// use it too.
        /// </summary>
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "scraper-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void AddinsLoadFromFolderAndParseTheirInputFile()
        {
            WebScraperEngine.GetAvailableAddins();
            AddinLoader.Load(AppDomain.CurrentDomain.BaseDirectory);
            // After loading from the test's base directory, exactly one add-in is available:
            // KeywordSearch.
            CommonAddin addin = Assert.Single(WebScraperEngine.GetAvailableAddins());
            Assert.Equal("KeywordSearch", addin.AddinName);

            string input = Path.Combine(NewFolder(), "keywords.txt");
            File.WriteAllText(input, "red shoes\nblue hats\n");
            addin.InputFile = input;
            addin.ParseInputFile();
            // The output file takes the input's name with .Result before the extension
            // (keywords.Result.txt) and is created by the parse, and an input without an extension
            // gets .Result appended.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(input), "keywords.Result.txt"), addin.OutputFile);
            Assert.True(File.Exists(addin.OutputFile));
            addin.InputFile = Path.ChangeExtension(input, null);
            File.WriteAllText(addin.InputFile, "red shoes\n");
            addin.ParseInputFile();
            Assert.Equal(addin.InputFile + ".Result", addin.OutputFile);

            // A null input and a path that does not exist both throw a plain Exception, checked by
            // exact type and message text.
            addin.InputFile = null;
            Assert.Equal("Input file is not set", Assert.Throws<Exception>(() => addin.ParseInputFile()).Message);
            addin.InputFile = input + ".missing";
            Assert.StartsWith("File does not exsit", Assert.Throws<Exception>(() => addin.ParseInputFile()).Message);
        }

        [Fact]
        public void SettingsRoundTripThroughASavedSessionFile()
        {
            WebScraperEngine engine = new WebScraperEngine();
            // The quotes and ampersand in the URL must survive the XML written by GetXml.
            engine.Settings[Names.StartUrl] = "http://site.example/?a=1&b=\"2\"";
            engine.Settings[Names.UrlDepth] = Consts.UrlDepth.Depth3;
            engine.Settings[Names.IsSearchEmail] = true;
            engine.Settings[Names.FixedNumberOfPages] = 250;
            engine.KeywordsForSearchEngines = "red shoes, blue hats";
            engine.InitSessionData();
            engine.ParsedDataUniqueIDs["Email"] = "email-table";
            engine.CustomDataCollection.Add(new SearchCustomData("Price") { DataStarts = "$", DataEnds = "." });
            string file = Path.Combine(NewFolder(), "session.xml");
            File.WriteAllText(file, engine.GetXml());

            WebScraperEngine loaded = new WebScraperEngine();
            loaded.LoadSessionFromFile(file);
            // Only these settings are compared one by one; the URL list ids, the parsed-data id
            // and the custom data are checked separately below.
            foreach (string name in new[] { Names.StartUrl, Names.UrlDepth, Names.IsSearchEmail, Names.FixedNumberOfPages, Names.KeywordsForSearchEngines, Names.SessionGuid })
            {
                Assert.Equal(engine.Settings[name], loaded.Settings[name]);
            }
            Assert.Equal(engine.FoundURLsUniqueId, loaded.FoundURLsUniqueId);
            Assert.Equal(engine.BadURLsUniqueId, loaded.BadURLsUniqueId);
            Assert.Equal("email-table", loaded.ParsedDataUniqueIDs["Email"]);
            SearchCustomData price = Assert.Single(loaded.CustomDataCollection);
            Assert.Equal("Price", price.DataName);
            Assert.Equal("$", price.DataStarts);
        }

        [Fact]
        public void SecondEngineIsRefusedWhileOneIsAlive()
        {
            WebScraperEngine first = new WebScraperEngine();
            // Constructing with true while another engine exists throws InvalidOperationException,
            // and GC.KeepAlive keeps first reachable until after the check.
            Assert.Throws<InvalidOperationException>(() => new WebScraperEngine(true));
            GC.KeepAlive(first);
        }

        [Fact]
        public void JobsNeedingUserSettingsEndAtTheLicenceCheck()
        {
            WebScraperEngine engine = new WebScraperEngine();
            Action[] jobs =
            {
                engine.Init,
                WebScraperEngine.CreateUserFolders,
                () => WebScraperEngine.GetResultFolderIncludeSessionGroup("group"),
                () => WebScraperEngine.SearchEnginesFileForSession("guid"),
                () => engine.DeleteSession(1),
            };
            // Each job, instance or static, must fail in a type initializer with a
            // LicenseException inside.
            foreach (Action job in jobs)
            {
                Assert.IsType<LicenseException>(Assert.Throws<TypeInitializationException>(job).InnerException);
            }
        }
    }

    /// <summary>
    /// Sets the static StorageDatabaseName, so it runs in the "Storage" collection, serially with
    /// the other classes there.
    /// </summary>
    [Collection("Storage")]
    public class ScraperStorageTests
    {
        [Fact]
        public void SessionIsCreatedListedSavedAndLoaded()
        {
            string root = ScraperEngineTests.NewFolder();
            WebScraperEngine.StorageDatabaseName = Path.Combine(root, "sessions.db");

            WebScraperEngine engine = new WebScraperEngine();
            engine.Settings[Names.StartUrl] = "http://site.example/";
            int id = engine.CreateNewSession("group", "title");
            Assert.Equal(id, engine.ActiveSessionInfo.Id);
            // Sessions are listed by time window, so a window of an hour either side of now must
            // include the new one.
            SessionInfo listed = Assert.Single(engine.LoadSessionsInfo(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)), s => s.Id == id);
            Assert.Equal("title", listed.SessionTitle);
            Assert.Equal("group", listed.SessionGroup);

            engine.ParsedDataUniqueIDs["Email"] = Guid.NewGuid().ToString();
            engine.Settings[Names.StartUrl] = "http://site.example/saved";
            engine.SaveActiveSession();
            // After a save the reported saved state is 100 percent.
            Assert.Equal(100, engine.TaskSavedStatesInPercents);

            WebScraperEngine loaded = new WebScraperEngine();
            loaded.LoadSession(id);
            Assert.Equal("http://site.example/saved", loaded.Settings[Names.StartUrl]);
            Assert.Equal(engine.ParsedDataUniqueIDs["Email"], loaded.ParsedDataUniqueIDs["Email"]);
            // The reloaded engine's stored session data equals the XML of the engine that saved
            // it.
            Assert.Equal(engine.GetXml(), loaded.GetSessionData(loaded.ActiveSessionInfo));
            loaded.CloseSession(false);
            Assert.Null(loaded.ActiveSessionInfo);
        }
    }
}
