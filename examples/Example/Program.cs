// A caller's part of the three libraries: the add-ins, a scraper session whose results are kept on
// disk and exported to .xlsx, the sessions of today, and a scraper run.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Engine.MultiThreading;
using Engine.MultiThreading.WebScraper;
using TALBELORPro.Addin.Common;
using TALBELORPro.Addin.Common.BLL;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: mono Example.exe <work folder> <url>");
                return 2;
            }
            string work = Path.GetFullPath(args[0]) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(work);

            // 1. The add-ins beside the example (the engine loads the current folder's on first use).
            WebScraperEngine.ApplicationName = "Example";
            AddinLoader.Load(AppDomain.CurrentDomain.BaseDirectory);
            foreach (CommonAddin addin in WebScraperEngine.GetAvailableAddins())
            {
                Console.WriteLine("add-in: " + addin.AddinName + " (" + addin.AddinDescription + ")");
            }

            // 2. A session in the work folder's storage, with three results, one of them a duplicate.
            WebScraperEngine.StorageDatabaseName = work + "example.db";
            WebScraperEngine engine = new WebScraperEngine();
            int sessionId = engine.CreateNewSession("Example", "Example session");
            Console.WriteLine("session created: " + sessionId);
            using (ResultsStorableDataTable results = new ResultsStorableDataTable { ForcedStorageFolder = work })
            {
                results.Init();
                results.AddColumn("Email", "E-mail");
                foreach (string email in new[] { "info@example.com", "sales@example.com", "info@example.com" })
                {
                    bool kept = results.AddItem(email, string.Empty, new List<string> { email }) >= 0;
                    Console.WriteLine((kept ? "result kept: " : "duplicate refused: ") + email);
                }
                results.Export(work + "results.xlsx", false);
                Console.WriteLine("exported: " + work + "results.xlsx");
            }
            engine.SaveActiveSession();

            // 3. The sessions of today; then the one made here is deleted.
            foreach (SessionInfo session in engine.LoadSessionsInfo(DateTime.Today, DateTime.Today.AddDays(1)))
            {
                Console.WriteLine("session of today: " + session.Id + " " + session.SessionGroup + " / " + session.SessionTitle);
            }
            try
            {
                engine.DeleteSession(sessionId);
                Console.WriteLine("session deleted: " + sessionId);
            }
            catch (TypeInitializationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("session not deleted, refused by the licence check: " + e.InnerException.Message);
            }

            // 4. A scraper run on the given URL.
            engine.Settings[Consts.SessionSettingNames.StartUrl] = args[1];
            try
            {
                engine.Start(waiting => Console.WriteLine(waiting ? "run: starting" : "run: started"));
                Console.WriteLine("run started on " + args[1]);
                // The crawl runs on background threads: wait for its end, then keep the session.
                while (!engine.IsDone())
                    System.Threading.Thread.Sleep(500);
                engine.CloseSession(false);
                engine.Dispose();
                Console.WriteLine("run ended: session " + sessionId + " closed");
                return 0;
            }
            catch (TypeInitializationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("run refused by the licence check (no key ships): " + e.InnerException.Message);
                return 1;
            }
        }
    }
}
