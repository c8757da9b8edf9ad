/*
 * Runs a multi-threaded crawl for one storage session and keeps the session's settings in a
 * ContextSettings dictionary, which GetXml and SetXml turn into XML that the shared storage
 * controller saves and loads. Start reads those settings into fields, builds the tree of
 * ParsedText searches and their result tables, and seeds the run with search-engine, list or start
 * URLs. A new URL passes PushNewTask's filter, duplicate and limit checks into the PendingNewTasks
 * queue, and it becomes a WebPageTask for the requester only while request threads are free. The
 * dispatcher returns each task to TaskRoute after every stage, which sends it on to the
 * downloader, the parser or completion. TaskProcess, run by the parser, stores the page's data and
 * pushes its links. Start takes the session GUID and table ids from the settings that
 * CreateNewSession or LoadSession fill in.
 */
using System;
using System.IO;

using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using System.Web;
using System.Windows.Forms;

using Core2.Utils;
using Core2.Utils.Helpers;
using TALBELORPro.Addin.Common;
using TALBELORPro.Addin.Common.BLL;
using TALBELORPro.Addin.Common.Model.Abstract;
using Engine.MultiThreading.WebScraper.Pending;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Storage;
using static Engine.MultiThreading.Common.TaskShared;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.Web.Model;
using Engine.MultiThreading.Web.Abstract;
using Engine.MultiThreading.Web.Processors;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.IgnoreLinks;
using Engine.MultiThreading.WebScraper.Override;
using Engine.MultiThreading.WebScraper.RecentUrls;
using Engine.MultiThreading.WebScraper.Search;
using TALBELORPro.Addin.Common.Model;
using Plugins;

namespace Engine.MultiThreading.WebScraper
{
    public partial class WebScraperEngine : ITaskRouter, ISerializable, IDisposable
    {
        /// <summary>
        /// Write-only and static, so a new file name affects every engine in the process through
        /// the shared storage provider.
        /// </summary>
        public static string StorageDatabaseName
        {
            set
            {
                // The open file is closed, so the next user of the storage opens the new one.
                Engine.MultiThreading.Storage.EntityStorage.StorageProvider.Close();
                Engine.MultiThreading.Storage.EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.FileName] = value;
            }
        }
        public static string ApplicationName = null;
        public static string ApplicationTitle = null;
        public static string DomainName = string.Empty;
        /// <summary>
        /// Root of the default storage, result, downloaded-pages and batch folders and of the
        /// search-engines file. CreateUserFolders and GenerateStorageDatabaseName build their paths
        /// from it, so it has to be set before they run.
        /// </summary>
        public static string CommonAppDataPath = string.Empty;
        /// <summary>
        /// Init copies this into the storage provider's settings.
        /// </summary>
        public static bool IsEnabledSafeButSlowMode { get; set; }

        public static string ProxyServersFile { get; private set; }
        /// <summary>
        /// Set by CreateUserFolders and null before it runs. Start copies this file once per
        /// session when search engines or add-ins are used.
        /// </summary>
        public static string SearchEnginesFile { get; private set; }

        public static string BadWordsInUrlFile;

        /// <summary>
        /// Stays empty until CreateUserFolders gives it a default under CommonAppDataPath.
        /// </summary>
        public static string BatchFolder = string.Empty;
        public static bool IsCollectDomainsWithoutEmails { get; private set; }
        public static bool StopSiteOnFirstEmailFound { get; private set; }
        public static SavedResultStructure LastSavedResultStructure { get; private set; }

        /// <summary>
        /// Raised at the top of Start, before any setting is read, so a handler can still change
        /// Settings for the run.
        /// </summary>
        public event Action<WebScraperEngine> BeforeStart;

        private int approximatelyPagesFoundPerSite;
        private SearchEngines searchEngines;
        private ISearchEngineUrlEmitter searchEngineUrlEmitter;
        private static int ThreadsSearchEngines = 16;
        private static int ThreadsRequest = 32;
        private static int ThreadsParse = 4;
        /// <summary>
        /// The buffer size Start puts into PerformanceSettings.DownloaderBufferSize.
        /// </summary>
        private static int bufferSizeKb = 2048;
        /// <summary>
        /// Id of the active session, set by CreateNewSession and LoadSession.
        /// </summary>
        private int context_SessionId;
        private static bool useProxyServers = false;

        private ContextSettings contextSettings;
        /// <summary>
        /// Static, so every engine in the process shares one storage controller, and only the first
        /// constructor creates it.
        /// </summary>
        private static IStorageController storageController = null;
        private IDispatcherController dispatcherController;
        private IWebProcessors webProcessors;
        private static string databaseConnectionString = string.Empty;
        /// <summary>
        /// The cache of pages for the run, which Start creates in the session's subfolder of the
        /// downloaded-pages folder.
        /// </summary>
        private ScraperContext cacheDatabase;
        private Random rnd;
        private List<string> urlKeywordsToPassEmailFilters;
        /// <summary>
        /// Queue of URLs waiting for a free request thread. Start subscribes
        /// PendingNew_OnAddNewTaskData to its OnAddNewTaskData event.
        /// </summary>
        private PendingNewTasks pendingNewTasks;

        /// <summary>
        /// The start URL after NormalizeUrl. IsUrlAllowed compares candidate URLs with it as a
        /// prefix in either direction.
        /// </summary>
        private string urlGlobalToSpider;
        private string urlGlobalToSpiderHost;
        private string urlGlobalToSpiderLastMatch;
        private Consts.UrlDepth urlDepth;
        private Consts.UrlDepthType urlDepthType;
        private bool isSearchUrl;
        /// <summary>
        /// How many link levels are followed below a seed, with int.MaxValue for Offsite. If a
        /// depth's value were 3, this becomes 2. A seed at level 0 and its links at level 1 are
        /// then followed, while pages at level 2 are fetched but not followed, because 2 &lt; 2 is
        /// false.
        /// </summary>
        private int urlDepthOrLevel;
        private int controlCount;
        /// <summary>
        /// Every URL pushed in this run, mapped to its level. It serves as the duplicate check, and
        /// it is also the lock that guards countNewTaskPushed.
        /// </summary>
        private Dictionary<string, int> urlsFromQueue;
        private bool isSearchDomain;
        private bool isSearchMetaTag;

        private bool isSearchPhone;
        private bool isUseAddins;
        private CommonAddin selectedAddin;
        /// <summary>
        /// URLs accepted by PushNewTask in this run, compared with urlsLimit.
        /// </summary>
        private int countNewTaskPushed;
        private string excludeWordsInUrls;
        private bool isIncludeTextOnPageInSearchResults;
        private bool isSearchTextOnPageAddInResults;
        /// <summary>
        /// Added to with Interlocked from processor threads, and read with Interlocked.Read for the
        /// speed sample.
        /// </summary>
        private long bytesDownloaded;
        private long bytesTransfered;
        private int receivedPages;
        private SpeedSample speedSample;
        private WebScraperDispatcherStatusInfo dispatcherStatusInfo;
        /// <summary>
        /// The top-level searches. Each node's Children search the values that the node itself
        /// found.
        /// </summary>
        private List<ParsedText> parsedTextTree;
        /// <summary>
        /// One table per parsed-data name, keyed by the same names as ParsedDataUniqueIDs.
        /// </summary>
        private Dictionary<string, ResultsStorableDataTable> parsedDataTables;
        private ResultsStorableDataTable foundUrlsTable;
        private ResultsStorableDataTable badUrlsTable;
        /// <summary>
        /// Finds the links of a page, the ones the crawl follows.
        /// </summary>
        private static readonly ParsedText linkText = new ParsedText("Link", @"(?i)href\s*=\s*[""']?(?<value>[^""'\s>]+)", null);
        private string urlEmail;
        private string urlPhone;
        private EmailFilter emailFilter;
        private FaxPhoneFilter faxPhoneFilter;
        private UrlFilter urlFilter;
        private string urlFilterStringForFile;
        private bool isSearchEmail;
        private bool isFollowUrlParamsAffiliate;
        private bool isResultsWithUniqueEmail;
        private bool isResultsWithUniqueDomains;
        private bool isUseDefaultUserAgent;
        private string userAgent;
        private bool isUseSearchEngines;
        private int clearCookieEveryXPages;
        private string searchEngine;
        private string keywordsForSearchEngines;
        private bool searchEnginesDepthLevelIsKeywords;
        private bool isReverseUrlLinksToProcessing;
        /// <summary>
        /// The page cap for the run; 0 means no cap.
        /// </summary>
        private int urlsLimit;
        private bool searchFilterEmailsAppeared1Time;
        private bool searchFilterEmailsAppeared2Times;
        private bool searchFilterEmailsAppeared3Times;
        private bool searchFilterEmailsAppeared4Times;
        private bool searchFilterEmailsAppeared5Times;
        private bool isScheduleStop;
        private bool isScheduleCalculateAverageSpeedDuration;
        private string httpLoginAndPassword;
        private string sessionGroup;
        private SearchCustomDataCollection searchCustomDataCollection;
        private bool isUseUrlRegExpAsExclude;
        private ProcessorsContext processorsContext;
        private bool isSearchPageForVacancyEmail;

        /// <summary>
        /// Kept inside contextSettings rather than in a field, so the id travels with GetXml and
        /// SetXml.
        /// </summary>
        private string _FoundURLsUniqueId
        {
            get { return (string)contextSettings["FoundURLsUniqueId"]; }
            set { contextSettings["FoundURLsUniqueId"] = value; }
        }
        public string FoundURLsUniqueId
        {
            get { return _FoundURLsUniqueId; }
            set { _FoundURLsUniqueId = value; }
        }

        public string BadURLsUniqueId { get { return (string)contextSettings["BadURLsUniqueId"]; } set { contextSettings["BadURLsUniqueId"] = value; } }
        /// <summary>
        /// Write-only: Start reads the keywords back from the settings, not from a field.
        /// </summary>
        public string KeywordsForSearchEngines { set { contextSettings[Consts.SessionSettingNames.KeywordsForSearchEngines] = value; } }
        public SearchCustomDataCollection CustomDataCollection { get { return searchCustomDataCollection; } }
        public Dictionary<string, string> ParsedDataUniqueIDs { get { return parsedDataUniqueIDs; } }
        /// <summary>
        /// Start reads this when it creates the WebDispatcher, so a value set later does not reach
        /// a dispatcher that is already running.
        /// </summary>
        public IDispatcherStatusReceiver DispatcherStatusReceiver { set { dispatcherStatusReceiver = value; } }
        public ContextSettings Settings { get { return contextSettings; } }
        /// <summary>
        /// Comes from the shared static controller, so it is the session last created or loaded by
        /// any engine in the process.
        /// </summary>
        public SessionInfo ActiveSessionInfo { get { return WebScraperEngine.storageController.ActiveSessionInfo; } }
        public int TaskSavedStatesInPercents { get { return storageController.TaskSavedStatesInPercents; } }
        public int TaskLoadedStatesInPercents { get { return storageController.TaskLoadedStatesInPercents; } }
        /// <summary>
        /// The user's storage folder, which CreateUserFolders fills in when it is empty.
        /// </summary>
        private static string ExtendedStorage { get { return Properties.Settings.Default.StorageFolder; } }

        /// <summary>
        /// The last engine created; a constructor asked to check refuses while it is alive.
        /// </summary>
        private static WeakReference lastCreatedInstance;
        /// <summary>
        /// Unique id of the result table of each parsed-data name.
        /// </summary>
        private Dictionary<string, string> parsedDataUniqueIDs = new Dictionary<string, string>();
        private IDispatcherStatusReceiver dispatcherStatusReceiver;

        /// <summary>
        /// Runs once per process. A failure to load add-ins is only logged, so the type still
        /// initializes.
        /// </summary>
        static WebScraperEngine()
        {
            try
            {
                AddinLoader.Load(Directory.GetCurrentDirectory());
            }
            catch (Exception e)
            {
                MTLog.Exception(e);
            }

            LastSavedResultStructure = new SavedResultStructure();
        }

        public WebScraperEngine() : this(false)
        {
        }

        /// <summary>
        /// With the check on, a second engine is refused while the last one created is still
        /// reachable. The weak reference lets a dropped engine be collected, and after that
        /// creation succeeds again.
        /// </summary>
        public WebScraperEngine(bool isCheckOneInstanceAlreadyCreated)
        {
            if (isCheckOneInstanceAlreadyCreated && lastCreatedInstance != null && lastCreatedInstance.IsAlive)
            {
                throw new InvalidOperationException("An engine instance has already been created.");
            }
            contextSettings = new ContextSettings();
            searchCustomDataCollection = new SearchCustomDataCollection();
            // Only the first engine creates the shared controller; later engines reuse it.
            if (storageController == null)
            {
                storageController = new StorageController();
            }
            lastCreatedInstance = new WeakReference(this);
        }

        /// <summary>
        /// The folders are filled in first because ExtendedStorage reads the storage folder, which
        /// CreateUserFolders may set.
        /// </summary>
        public void Init()
        {
            CreateUserFolders();
            // The storage keeps the result tables in the user's storage folder, in the mode chosen.
            Engine.MultiThreading.Storage.EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.ExtendedStorage] = ExtendedStorage;
            Engine.MultiThreading.Storage.EntityStorage.StorageProvider.Settings[StorageConsts.Setting.Name.IsEnabledSafeButSlowMode] = IsEnabledSafeButSlowMode;
        }

        public string GetSessionData(SessionInfo sessionInfo)
        {
            // The settings XML (GetXml) saved with the session.
            return storageController.GetSessionData(sessionInfo);
        }

        public SessionInfo[] LoadSessionsInfo(DateTime startDate, DateTime endDate)
        {
            return storageController.LoadSessionsInfo(startDate, endDate);
        }

        /// <summary>
        /// The controller makes the session active first, because GetSessionData is read for
        /// ActiveSessionInfo; only then do the saved settings replace the current ones.
        /// </summary>
        public void LoadSession(int sessionId)
        {
            storageController.LoadSession(sessionId);
            SetXml(GetSessionData(ActiveSessionInfo));
            context_SessionId = sessionId;
        }

        /// <summary>
        /// Replaces the settings with the GetXml output stored in the file. The active session and
        /// context_SessionId stay as they are.
        /// </summary>
        public void LoadSessionFromFile(string fileName)
        {
            SetXml(File.ReadAllText(fileName));
        }

        public void DeleteSession(int sessionId)
        {
            storageController.DeleteSession(sessionId, ExtendedStorage, Properties.Settings.Default.FolderForDownloadedPages);
        }

        public void Vacuum()
        {
            storageController.Vacuum();
        }

        /// <summary>
        /// The id, group and title go into the settings, then InitSessionData makes a new GUID and
        /// new table ids, and only then is the session saved, so the stored XML already holds all
        /// of them.
        /// </summary>
        public int CreateNewSession(string sessionGroup, string sessionTitle)
        {
            context_SessionId = storageController.CreateNewSession(sessionGroup, sessionTitle);
            contextSettings[Consts.SessionSettingNames.SessionId] = context_SessionId;
            contextSettings[Consts.SessionSettingNames.SessionGroup] = sessionGroup;
            contextSettings[Consts.SessionSettingNames.SessionTitle] = sessionTitle;
            InitSessionData();
            SaveActiveSession();
            return context_SessionId;
        }

        public void SaveActiveSession()
        {
            // The ids of the result tables go with the settings: the found-URL table first, then
            // the bad-URL table and the table of each parsed-data name.
            List<string> uniqueIds = new List<string> { FoundURLsUniqueId, BadURLsUniqueId };
            uniqueIds.AddRange(parsedDataUniqueIDs.Values);
            storageController.SaveActiveSession(GetXml(), uniqueIds);
        }

        public void CancelActiveSession()
        {
            storageController.CancelActiveSession();
        }

        public void CloseSession(bool isAborted)
        {
            // Settings and table ids are saved while the session is still active in the
            // controller, before it is closed.
            SaveActiveSession();
            if (selectedAddin != null)
                selectedAddin.SaveResultsData();
            selectedAddin = null;
            storageController.CloseSession(isAborted);
        }

        public void InitSessionData()
        {
            // A new GUID and new result tables.
            contextSettings[Consts.SessionSettingNames.SessionGuid] = EngineUtils.GenerateUniqueName();
            FoundURLsUniqueId = EngineUtils.GenerateUniqueName();
            BadURLsUniqueId = EngineUtils.GenerateUniqueName();
            // Names from an earlier run lose their ids; Start gives each name of the next run a
            // fresh id.
            parsedDataUniqueIDs.Clear();
        }

        /// <summary>
        /// showHideWaiting(true) runs first and showHideWaiting(false) runs in the finally block,
        /// so the waiting state is cleared even when reading settings or files throws.
        /// </summary>
        public void Start(Action<bool> showHideWaiting)
        {
            Properties.Settings userSettings = Properties.Settings.Default;
            showHideWaiting(true);
            try
            {
                if (BeforeStart != null)
                    BeforeStart(this);
                ContextSettings settings = Settings;
                string sessionGuid = Convert.ToString(settings[Consts.SessionSettingNames.SessionGuid]);
                // An empty user agent in the session means the one in the user settings is used.
                isUseDefaultUserAgent = string.IsNullOrEmpty(Convert.ToString(settings[Consts.SessionSettingNames.UserAgent]));
                // The user setting starts with a label in brackets, e.g. "[IE 11 Windows] Mozilla/5.0 ...".
                userAgent = Regex.Replace(isUseDefaultUserAgent ? userSettings.UserAgent : Convert.ToString(settings[Consts.SessionSettingNames.UserAgent]), @"^\[.*?\]\s*", "");
                // Normalized the same way as every pushed URL, so the prefix checks in
                // IsUrlAllowed compare URLs of the same form.
                urlGlobalToSpider = NormalizeUrl(Convert.ToString(settings[Consts.SessionSettingNames.StartUrl]));
                urlDepth = SettingAsEnum<Consts.UrlDepth>(settings[Consts.SessionSettingNames.UrlDepth]);
                urlDepthType = SettingAsEnum<Consts.UrlDepthType>(settings[Consts.SessionSettingNames.UrlDepthType]);
                // OnePage keeps the start page only, DepthN follows links N levels deep.
                urlDepthOrLevel = urlDepth == Consts.UrlDepth.Offsite ? int.MaxValue : Math.Max((int)urlDepth - 1, 0);
                // With a fixed number of pages set, that number caps PushNewTask; otherwise the
                // limit is 0, which means no cap.
                urlsLimit = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsFixedNumberOfPages]) ? Convert.ToInt32(settings[Consts.SessionSettingNames.FixedNumberOfPages]) : 0;
                isSearchEmail = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchEmail]);
                isSearchUrl = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchUrl]);
                isSearchDomain = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchDomain]);
                isSearchMetaTag = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchMetaTag]);
                isSearchPhone = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchPhone]);
                isUseSearchEngines = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsUseSearchEngines]);
                isUseAddins = Convert.ToBoolean(settings[Consts.SessionSettingNames.IsUseAddins]);
                keywordsForSearchEngines = Convert.ToString(settings[Consts.SessionSettingNames.KeywordsForSearchEngines]);
                emailFilter = new EmailFilter { Pattern = Convert.ToString(settings[Consts.SessionSettingNames.EmailFilter]) };
                faxPhoneFilter = new FaxPhoneFilter { Pattern = Convert.ToString(settings[Consts.SessionSettingNames.FaxPhoneFilter]), PhonePrefixes = userSettings.PhonePrefixes, FaxPrefixes = userSettings.FaxPrefixes, NumberLength = userSettings.PhoneFaxNumberLength };
                urlFilterStringForFile = Convert.ToString(settings[Consts.SessionSettingNames.UrlFilter]);
                urlFilter = new UrlFilter { Pattern = urlFilterStringForFile };
                urlKeywordsToPassEmailFilters = GetUrlKeywordsToPassEmailFilters(urlFilterStringForFile, searchFilterEmailsAppeared1Time);

                // The fax and proxy flags are read only here and are not kept in fields.
                parsedTextTree = BuildParsedTextTree(isSearchEmail, emailFilter, faxPhoneFilter, urlFilter, isSearchUrl, isSearchDomain, isSearchMetaTag, isSearchPhone,
                    Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchFax]), Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchProxy]),
                    isSearchTextOnPageAddInResults, isUseSearchEngines, isUseAddins, keywordsForSearchEngines);
                // Custom data blocks become top-level nodes after the built-in ones, and each
                // keeps the user's duplicate setting as IsUnique.
                if (Convert.ToBoolean(settings[Consts.SessionSettingNames.IsSearchCustomData]))
                    foreach (SearchCustomData customData in CustomDataCollection)
                        parsedTextTree.Add(new ParsedText(customData.DataName, customData.DataBlockAsRegExp, customData.ContainsAsRegExp) { IsUnique = customData.IsRemoveDuplicates });
                // The column order matches the lists that AnalyzeDownloaderResult and TaskError
                // add.
                foundUrlsTable = CreateResultsTable(FoundURLsUniqueId, ServiceDataColumns.StandardColumnURL, "Redirected URL", "Title", "Level", "Referrer", "Size");
                badUrlsTable = CreateResultsTable(BadURLsUniqueId, ServiceDataColumns.StandardColumnURL, "Referrer", "Error");
                parsedDataTables = new Dictionary<string, ResultsStorableDataTable>();
                List<ParsedText> parsedTexts = new List<ParsedText>(parsedTextTree);
                // A breadth-first walk: the list grows while it is read, so i also reaches the
                // children added by earlier nodes, and every node in the tree gets a table id. For
                // example, the tree [Email, Url{Domain}] becomes the list [Email, Url, Domain].
                for (int i = 0; i < parsedTexts.Count; i++)
                {
                    parsedTexts.AddRange(parsedTexts[i].Children);
                    // A new kind of data gets its table id here, so the session keeps it.
                    if (!ParsedDataUniqueIDs.ContainsKey(parsedTexts[i].Name))
                        ParsedDataUniqueIDs[parsedTexts[i].Name] = EngineUtils.GenerateUniqueName();
                }
                // A table is made for every known id, including names carried over from a loaded
                // session that this run no longer searches.
                foreach (KeyValuePair<string, string> parsedData in ParsedDataUniqueIDs)
                    parsedDataTables[parsedData.Key] = CreateResultsTable(parsedData.Value, ServiceDataColumns.StandardColumnURL, ServiceDataColumns.StandardColumnValue);

                // The user's thread counts are capped by the maxima in Consts.
                processorsContext = new ProcessorsContext
                {
                    Performance = new PerformanceSettings
                    {
                        ThreadsRequester = Math.Min(userSettings.CustomThreadsRequester, Consts.MaxThreadsRequester),
                        ThreadsDownloader = Math.Min(userSettings.CustomThreadsDownloader, Consts.MaxThreadsDownloader),
                        ThreadsParser = Math.Min(userSettings.CustomThreadsParser, Consts.MaxThreadsParser),
                        DownloaderBufferSize = bufferSizeKb
                    },
                    // The session's pages are kept in a subfolder named by its id.
                    Cache = cacheDatabase = new ScraperContext(Path.Combine(userSettings.FolderForDownloadedPages, Convert.ToString(settings[Consts.SessionSettingNames.SessionId]))),
                    TaskProcess = TaskProcess
                };
                // Created before ResetStatistics, which initializes it.
                dispatcherStatusInfo = new WebScraperDispatcherStatusInfo();
                ResetStatistics();
                // The WebDispatcher is both the controller (start, pause, task counts) and the
                // holder of the requester, downloader and parser.
                WebDispatcher webDispatcher = new WebDispatcher(processorsContext, this, dispatcherStatusReceiver);
                dispatcherController = webDispatcher;
                webProcessors = webDispatcher;
                // This needs dispatcherController to be set, and it opens the speed sample's first
                // period.
                LoadDispatcherStatusInfo();
                // Must exist before any seed is pushed below, because PushNewTask adds to it.
                pendingNewTasks = new PendingNewTasks(userSettings.StorageFolder, sessionGuid, ActiveSessionInfo);
                pendingNewTasks.OnAddNewTaskData += PendingNew_OnAddNewTaskData;

                // Search engines or an add-in seed the run with result pages; otherwise a URL list
                // file seeds it, or else the start URL alone.
                if (isUseSearchEngines || isUseAddins)
                {
                    // The session keeps the search engines it started with.
                    string searchEnginesFile = SearchEnginesFileForSession(sessionGuid);
                    // An existing copy is kept, so a reloaded session keeps the engines it started
                    // with even if the shared file has changed.
                    if (!File.Exists(searchEnginesFile))
                        File.Copy(SearchEnginesFile, searchEnginesFile);
                    searchEngines = new SearchEngines(searchEnginesFile, keywordsForSearchEngines);
                    string activeAddin = Convert.ToString(settings[Consts.SessionSettingNames.ActiveAddin]);
                    selectedAddin = null;
                    // If several add-ins share the active name, the last one in the list is
                    // selected.
                    foreach (CommonAddin addin in GetAvailableAddins())
                        if (isUseAddins && addin.AddinName == activeAddin)
                            selectedAddin = addin;
                    if (selectedAddin != null)
                        selectedAddin.ParseInputFile();
                    // The selected add-in's emitter is used when there is one, with the search
                    // engines as its default emitter.
                    searchEngineUrlEmitter = selectedAddin != null ? selectedAddin.UrlEmitter : searchEngines;
                    searchEngineUrlEmitter.DefaultUrlEmitter = searchEngines;
                    // Result pages are pushed as search-engine URLs: they skip IsUrlAllowed, have
                    // no host, sit at level 0, and are followed so that TaskProcess reads their
                    // links.
                    foreach (SearchEngineUrl searchEngineUrl in searchEngineUrlEmitter.EmitSearchEngineUrls())
                        PushNewTask(searchEngineUrl.Url, new RequestInfo { UserAgent = userAgent }, null, null, true, null, 0, null, true);
                }
                else if (Convert.ToBoolean(settings[Consts.SessionSettingNames.IsUseUrlList]))
                {
                    // Each line is trimmed, and AddToPendingTasks drops lines that are not
                    // absolute URLs.
                    foreach (string url in File.ReadAllLines(Convert.ToString(settings[Consts.SessionSettingNames.UrlListFile])))
                        AddToPendingTasks(null, url.Trim());
                }
                else
                    AddToPendingTasks(null, urlGlobalToSpider);
                // The dispatcher starts only after the seeds are queued.
                dispatcherController.Start();
            }
            finally
            {
                showHideWaiting(false);
            }
        }

        public void Pause()
        {
            dispatcherController.Pause();
        }

        public void Resume()
        {
            dispatcherController.Resume();
        }

        public void Stop()
        {
            dispatcherController.Stop();
        }

        /// <summary>
        /// Also true before Start, when no dispatcher exists yet.
        /// </summary>
        public bool IsDone()
        {
            return dispatcherController == null || dispatcherController.IsDone();
        }

        /// <summary>
        /// Hands the dispatcher the run's status, with the counters and the download speed since
        /// the last call, for the next status snapshot.
        /// </summary>
        public void LoadDispatcherStatusInfo()
        {
            // Speed covers the period since the previous call. The end values are taken now, a
            // speed is computed only once a begin point exists, and the end becomes the next
            // begin. For example, 1,000,000 bytes at one call and 3,000,000 bytes two seconds
            // later give a sample of 2,000,000 bytes over those two seconds.
            speedSample.EndSampleTime = DateTime.UtcNow;
            speedSample.EndDownloadedSize = Interlocked.Read(ref bytesDownloaded);
            if (speedSample.IsSampled)
                dispatcherStatusInfo.Speed = speedSample.GetSpeedInBytesByPeriod();
            speedSample.BeginSampleTime = speedSample.EndSampleTime;
            speedSample.BeginDownloadedSize = speedSample.EndDownloadedSize;
            speedSample.IsSampled = true;
            dispatcherStatusInfo.BytesDownloaded = speedSample.EndDownloadedSize;
            dispatcherStatusInfo.ReceivedPages = receivedPages;
            dispatcherController.DispatcherStatusInfo = dispatcherStatusInfo;
        }

        /// <summary>
        /// Refreshes the counters first, so the snapshot the dispatcher collects holds current
        /// values.
        /// </summary>
        public void AsyncCollectStatusInfo(object state, AsyncCallback asyncCallback)
        {
            LoadDispatcherStatusInfo();
            dispatcherController.AsyncCollectStatusInfo(state, asyncCallback);
        }

        /// <summary>
        /// Each processor leaves a task with its own status: requested pages go to the downloader,
        /// downloaded ones to the parser, parsed ones are done.
        /// </summary>
        public void TaskRoute(Task task)
        {
            IWebPageData page = ((WebPageTask)task).Page;
            // The error check comes first, so a failed task goes to TaskError whatever state its
            // page is in.
            if (task.LastException != null)
                TaskError(task);
            else if (page.Info.State == StatusKeys.RequestStatus)
                webProcessors.Downloader.AddTask(task);
            else if (page.Info.State == StatusKeys.DownloadedStatus)
            {
                // The page is recorded among the found URLs before parsing. This sets
                // ParentObjectUniqueNumber, which SaveFoundResult uses as the parent of the page's
                // data rows.
                AnalyzeDownloaderResult(page);
                webProcessors.Parser.AddTask(task);
            }
            else
                TaskCompleted(task);
        }

        public System.String GetXml()
        {
            // Every setting with its type, the custom data collection (under its setting name) and
            // the table id of each parsed-data name.
            contextSettings[Consts.SessionSettingNames.SearchCustomDataCollection] = searchCustomDataCollection.GetXml();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = xmlDocument.CreateElement("WebScraperEngine");
            xmlDocument.AppendChild(root);
            foreach (KeyValuePair<string, object> setting in contextSettings)
            {
                // Null settings are left out, so after SetXml such a key is absent rather than
                // null.
                if (setting.Value != null)
                {
                    System.Xml.XmlElement element = xmlDocument.CreateElement("Setting");
                    element.SetAttribute("Name", setting.Key);
                    // The full type name lets SetXml rebuild the value with Type.GetType.
                    element.SetAttribute("Type", setting.Value.GetType().FullName);
                    // The invariant culture makes numbers and dates read back the same under any
                    // locale.
                    element.InnerText = Convert.ToString(setting.Value, System.Globalization.CultureInfo.InvariantCulture);
                    root.AppendChild(element);
                }
            }
            foreach (KeyValuePair<string, string> parsedData in parsedDataUniqueIDs)
            {
                System.Xml.XmlElement element = xmlDocument.CreateElement("ParsedData");
                element.SetAttribute("Name", parsedData.Key);
                element.SetAttribute("UniqueId", parsedData.Value);
                root.AppendChild(element);
            }
            return xmlDocument.OuterXml;
        }

        public void SetXml(System.String xml)
        {
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(xml);
            // The settings are replaced entirely, so keys missing from the XML are removed.
            contextSettings.Clear();
            foreach (System.Xml.XmlElement element in xmlDocument.DocumentElement.SelectNodes("Setting"))
            {
                Type type = Type.GetType(element.GetAttribute("Type"));
                // Enums are rebuilt from their names with Enum.Parse, and other types through
                // Convert.ChangeType.
                contextSettings[element.GetAttribute("Name")] = type.IsEnum ? Enum.Parse(type, element.InnerText) : Convert.ChangeType(element.InnerText, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            parsedDataUniqueIDs.Clear();
            foreach (System.Xml.XmlElement element in xmlDocument.DocumentElement.SelectNodes("ParsedData"))
            {
                parsedDataUniqueIDs[element.GetAttribute("Name")] = element.GetAttribute("UniqueId");
            }
            searchCustomDataCollection.SetXml((string)contextSettings[Consts.SessionSettingNames.SearchCustomDataCollection]);
        }

        /// <summary>
        /// The URL starts a site of its own, like the start URL.
        /// </summary>
        public void AddToPendingTasks(string refferer, string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                PushNewTask(url, new RequestInfo { UserAgent = userAgent }, refferer, AddorUpdateDomain(uri.Host), 0 < urlDepthOrLevel, null, 0, null, false);
        }

        public void AddToStopRightNowSites(string regexSite)
        {
            processorsContext.AddStopRightNowSite(regexSite);
        }

        public static void CreateUserFolders()
        {
            // The user's storage, result, downloaded-pages and batch folders, each under
            // CommonAppDataPath unless the user chose one, and the search-engines file there.
            Properties.Settings settings = Properties.Settings.Default;
            if (string.IsNullOrEmpty(settings.StorageFolder))
            {
                settings.StorageFolder = Path.Combine(CommonAppDataPath, "Storage");
            }
            if (string.IsNullOrEmpty(settings.ResultFolder))
            {
                settings.ResultFolder = Path.Combine(CommonAppDataPath, "Results");
            }
            if (string.IsNullOrEmpty(settings.FolderForDownloadedPages))
            {
                settings.FolderForDownloadedPages = Path.Combine(CommonAppDataPath, "Pages");
            }
            if (string.IsNullOrEmpty(BatchFolder))
            {
                BatchFolder = Path.Combine(CommonAppDataPath, "Batch");
            }
            Directory.CreateDirectory(settings.StorageFolder);
            Directory.CreateDirectory(settings.ResultFolder);
            Directory.CreateDirectory(settings.FolderForDownloadedPages);
            Directory.CreateDirectory(BatchFolder);
            // Set on every call, even when the folders already existed.
            SearchEnginesFile = Path.Combine(CommonAppDataPath, "SearchEngines.xml");
        }

        /// <summary>
        /// Creates the group's subfolder when needed; an empty group gives the result folder
        /// itself.
        /// </summary>
        public static string GetResultFolderIncludeSessionGroup(string sessionGroup)
        {
            string resultFolder = Path.Combine(Properties.Settings.Default.ResultFolder, sessionGroup);
            Directory.CreateDirectory(resultFolder);
            return resultFolder;
        }

        /// <summary>
        /// Same as the result folder above, but under BatchFolder.
        /// </summary>
        public static string GetBatchFolderIncludeSessionGroup(string sessionGroup)
        {
            string batchFolder = null;

            batchFolder = Path.Combine(BatchFolder, sessionGroup);
            Directory.CreateDirectory(batchFolder);
            return batchFolder;
        }

        public static string GenerateStorageDatabaseName(string processName)
        {
            // One database per program, in the common application data folder.
            return Path.Combine(CommonAppDataPath, processName + ".db");
        }

        public static string SearchEnginesFileForSession(string sessionGuid)
        {
            // The session's own copy of the search-engines file, in the storage folder.
            return Path.Combine(ExtendedStorage, sessionGuid + "_" + Path.GetFileName(SearchEnginesFile));
        }

        /// <summary>
        /// The order of the list is the order of searching and storing: e-mail, then URL with
        /// domain as its child (or domain alone), then meta tags, phone, fax, proxy and keywords.
        /// </summary>
        public static System.Collections.Generic.List<ParsedText> BuildParsedTextTree(bool isSearchEmail, EmailFilter emailFilter, FaxPhoneFilter faxPhoneFilter, UrlFilter urlFilter, bool isSearchUrl, bool isSearchDomain, bool isSearchMetaTag, bool isSearchPhone, bool isSearchFax, bool isSearchProxy, bool isSearchTextOnPageAddInResults, bool isUseSearchEngines, bool isUseAddins, string keywordsForSearchEngines)
        {
            List<ParsedText> parsedTextTreeList = new List<ParsedText>();
            if (isSearchEmail)
                parsedTextTreeList.Add(new ParsedText(ParsedText.Email, @"[\w.%+-]+@[\w-]+(?:\.[\w-]+)*\.[A-Za-z]{2,}", emailFilter.Pattern));
            // Domains are taken from the URLs found, or from the page when URLs are not searched.
            ParsedText domain = new ParsedText(ParsedText.Domain, @"(?i)https?://(?:www\.)?(?<value>[\w.-]+)", null);
            if (isSearchUrl)
            {
                ParsedText url = new ParsedText(ParsedText.Url, @"(?i)https?://[^\s""'<>()]+", urlFilter.Pattern);
                if (isSearchDomain)
                    url.Children.Add(domain);
                parsedTextTreeList.Add(url);
            }
            else if (isSearchDomain)
                parsedTextTreeList.Add(domain);
            // Captures the content of a title, description or keywords meta tag only when name
            // comes before content.
            if (isSearchMetaTag)
                parsedTextTreeList.Add(new ParsedText(ParsedText.MetaTag, @"(?i)<meta\s+name\s*=\s*[""'](?:title|description|keywords)[""']\s+content\s*=\s*[""'](?<value>[^""']*)", null));
            // Phone and fax numbers share the filter's pattern and differ only in their prefixes.
            if (isSearchPhone)
                parsedTextTreeList.Add(new ParsedText(ParsedText.Phone, faxPhoneFilter.GetNumberPattern(faxPhoneFilter.PhonePrefixes), faxPhoneFilter.Pattern));
            if (isSearchFax)
                parsedTextTreeList.Add(new ParsedText(ParsedText.Fax, faxPhoneFilter.GetNumberPattern(faxPhoneFilter.FaxPrefixes), faxPhoneFilter.Pattern));
            if (isSearchProxy)
                parsedTextTreeList.Add(new ParsedText(ParsedText.Proxy, @"\b(?:\d{1,3}\.){3}\d{1,3}:\d{2,5}\b", null));
            // The keywords of a search engine or add-in run, found in the pages it reaches.
            string[] keywords = (keywordsForSearchEngines ?? string.Empty).Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // For example, the keywords "red shoes, boots" give the pattern (?i)\b(?:red\
            // shoes|boots)\b, with each keyword trimmed and escaped.
            if (isSearchTextOnPageAddInResults && (isUseSearchEngines || isUseAddins) && keywords.Length > 0)
                parsedTextTreeList.Add(new ParsedText(ParsedText.TextOnPage, @"(?i)\b(?:" + string.Join("|", Array.ConvertAll(keywords, keyword => Regex.Escape(keyword.Trim()))) + @")\b", null));

            return parsedTextTreeList;
        }

        public static IEnumerable<CommonAddin> GetAvailableAddins()
        {
            return AddinLoader.LoadedAddins;
        }

        /// <summary>
        /// A URL joined the session's pending queue: it becomes a task now if a request thread is
        /// free.
        /// </summary>
        private void PendingNew_OnAddNewTaskData(SessionInfo sessionInfo)
        {
            // Free threads are the requester threads minus this run's tasks; for example, 32
            // threads with 30 tasks lets 2 queued URLs out.
            OnDispatcherCompletedTask(processorsContext.Performance.ThreadsRequester - GetActiveTasksCount());
        }

        /// <summary>
        /// The comma-separated words of the URL filter, when the session keeps e-mails seen once: a
        /// page whose URL holds one of them passes the filters whatever their patterns say.
        /// </summary>
        private static List<string> GetUrlKeywordsToPassEmailFilters(string urlFilterStringForFile, bool searchFilterEmailsAppeared1Time)
        {
            List<string> listKeywords = new List<string>();
            if (searchFilterEmailsAppeared1Time)
                foreach (string keyword in urlFilterStringForFile.Split(','))
                    if (keyword.Trim().Length > 0)
                        listKeywords.Add(keyword.Trim());

            return listKeywords;
        }

        /// <summary>
        /// The failed URL is stored with its referrer and error, keyed by the URL. BadUrls is
        /// counted, and the task is then completed like any other, which frees its slot.
        /// </summary>
        private void TaskError(Task task)
        {
            WebScraperTaskStatusInfo info = ((WebPageTask)task).Page.Info;
            info.State = StatusKeys.ErrorStatus;
            info.ErrorMessage = task.LastException.Message;
            BadUrlInfo badUrlInfo = new BadUrlInfo
            {
                OriginalUrl = info.Url,
                ReferrerUrl = info.ReferrerUrl,
                ErrorMessage = info.ErrorMessage,
                TaskUniqueName = info.TaskUniqueName,
                ParentTaskUniqueName = info.ParentTaskUniqueName,
                DownloadedSize = info.DownloadedSize,
                UrlSize = info.UrlSize
            };
            badUrlsTable.AddItem(badUrlInfo.OriginalUrl, null, new List<string> { badUrlInfo.OriginalUrl, badUrlInfo.ReferrerUrl, badUrlInfo.ErrorMessage });
            dispatcherStatusInfo.BadUrls++;
            TaskCompleted(task);
        }

        /// <summary>
        /// The parse processor's work on a downloaded page: its data is searched and stored, and its
        /// links become new tasks while the depth allows.
        /// </summary>
        private void TaskProcess(Task task)
        {
            IWebPageData page = ((WebPageTask)task).Page;
            // Search-engine result pages are not searched for data; only their links are used.
            if (!page.Data.IsSearchEngineUrl)
                SearchAndStoreDownloadedResults(task, page.Info.Url, dispatcherStatusInfo);
            // Pages at the depth limit stop here, after their data is stored.
            if (!page.Data.IsFollowed)
                return;
            // Links are resolved against the redirected URL, the address the body actually came
            // from.
            Uri pageUri = new Uri(page.Info.RedirectedUrl);
            foreach (HashAndValue link in linkText.Search(page.Info.Body))
            {
                Uri uri;
                string updatedUrl;
                if (!Uri.TryCreate(pageUri, link.Value, out uri))
                    continue;
                // The links of a result page start new sites.
                if (page.Data.IsSearchEngineUrl)
                {
                    // The emitter decides which result links count as sites and may rewrite them
                    // into updatedUrl. That URL becomes a new seed at level 0 with the result page
                    // as its referrer.
                    if (searchEngineUrlEmitter.IsValidHyperLinkFromSearchEngineResultPage(new AddinHyperLink(page.Info.Url, true, false, uri.ToString(), 0), out updatedUrl))
                        AddToPendingTasks(page.Info.Url, updatedUrl);
                }
                else if (urlDepth == Consts.UrlDepth.Offsite || AddorUpdateDomain(uri.Host) == page.Data.UrlHost)
                    PushNewTask(uri.ToString(), page.Data.RequestInfo, page.Info.Url, page.Data.UrlHost, page.Data.Level + 1 < urlDepthOrLevel, task.UniqueName, page.Data.Level + 1, page.Data.SearchKeyword, false);
            }
        }

        /// <summary>
        /// Gives the domain of the host: the host without "www.".
        /// </summary>
        private string AddorUpdateDomain(string urlHost)
        {
            string domain = urlHost.ToLowerInvariant();
            if (domain.StartsWith("www."))
                domain = domain.Substring(4);
            return domain;
        }

        /// <summary>
        /// The task leaves the run: pending URLs take its place.
        /// </summary>
        private void TaskCompleted(Task task)
        {
            ((WebPageTask)task).Page.Info.State = StatusKeys.DoneStatus;
            // Both counters drop before the queue is drained, so the freed slot is counted in the
            // number of free threads. The task is disposed last, once nothing else uses it.
            dispatcherController.DecCurrentTasksCount();
            Interlocked.Decrement(ref controlCount);
            OnDispatcherCompletedTask(processorsContext.Performance.ThreadsRequester - GetActiveTasksCount());
            task.Dispose();
        }

        private void SearchAndStoreDownloadedResults(Task task, string url, WebScraperDispatcherStatusInfo context)
        {
            WebScraperTaskStatusInfo info = ((WebPageTask)task).Page.Info;
            // Every search runs first, filling ParsedData for every node. The values are stored
            // only afterwards, depth-first: a node's values, then its children's.
            foreach (ParsedText parsedText in parsedTextTree)
            {
                info.ParsedData[parsedText.Name] = parsedText.Search(info.Body);
                SearchParsedTextResults(parsedText, info);
            }
            // Declared before it is assigned, so the lambda can call itself for the children.
            Action<ParsedText> store = null;
            store = parsedText =>
            {
                // Tells SaveFoundResult which table the following values belong to.
                info.ParserGroupName = parsedText.Name;
                foreach (HashAndValue found in info.ParsedData[parsedText.Name])
                    SaveFoundResult(url, found.Value, parsedText.IsUnique, context, info);
                parsedText.Children.ForEach(store);
            };
            parsedTextTree.ForEach(store);
        }

        /// <summary>
        /// Each child of the node searches every value the node found.
        /// </summary>
        private void SearchParsedTextResults(ParsedText parent, WebScraperTaskStatusInfo context)
        {
            foreach (ParsedText child in parent.Children)
            {
                List<HashAndValue> found = new List<HashAndValue>();
                foreach (HashAndValue value in context.ParsedData[parent.Name])
                    found.AddRange(child.Search(value.Value));
                context.ParsedData[child.Name] = found;
                SearchParsedTextResults(child, context);
            }
        }

        /// <summary>
        /// threadNumber request threads are free: as many pending URLs become tasks.
        /// </summary>
        private void OnDispatcherCompletedTask(int threadNumber)
        {
            // The queued items go to the NewTaskData overload of PushNewTask, which makes the
            // tasks.
            pendingNewTasks.GetItems(threadNumber, PushNewTask);
        }

        /// <summary>
        /// A web URL that passes the URL filter and, by the depth type, lies below the start URL
        /// (Positive) or above it (Negative).
        /// </summary>
        private bool IsUrlAllowed(string url)
        {
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return false;
            if (urlDepthType == Consts.UrlDepthType.Positive && !url.StartsWith(urlGlobalToSpider, StringComparison.OrdinalIgnoreCase))
                return false;
            if (urlDepthType == Consts.UrlDepthType.Negative && !urlGlobalToSpider.StartsWith(url, StringComparison.OrdinalIgnoreCase))
                return false;
            // The URL serves both as the text and as the URL checked for pass keywords.
            return IsMatchFilter(url, url, urlFilter.Pattern, isUseUrlRegExpAsExclude);
        }

        /// <summary>
        /// Without its fragment and closing slash, so one page has one URL.
        /// </summary>
        private static string NormalizeUrl(string url)
        {
            int fragment = url.IndexOf('#');
            return (fragment < 0 ? url : url.Substring(0, fragment)).Trim().TrimEnd('/');
        }

        /// <summary>
        /// The run's tasks not yet completed (the dispatcher's count covers every run of the process).
        /// </summary>
        private int GetActiveTasksCount()
        {
            return controlCount;
        }

        private void ResetStatistics()
        {
            bytesDownloaded = 0;
            bytesTransfered = 0;
            receivedPages = 0;
            countNewTaskPushed = 0;
            controlCount = 0;
            // A new set each run, so URLs from a previous run can be pushed again.
            urlsFromQueue = new Dictionary<string, int>();
            speedSample = new SpeedSample();
            speedSample.Init();
            dispatcherStatusInfo.Init();
        }

        private bool PushNewTask(string url, RequestInfo requestInfo, string refferer, string urlHost, bool isFollowed, string taskId, int level, string searchKeyword, bool isSearchEngineUrl)
        {
            url = NormalizeUrl(url);
            // False when a URL is refused: not allowed, already pushed in this run, or over the
            // limit. Search-engine URLs skip IsUrlAllowed but not the duplicate and limit checks.
            if (!isSearchEngineUrl && !IsUrlAllowed(url))
                return false;
            // The check and the add sit under one lock, so two threads pushing the same URL add it
            // only once, and the count never passes urlsLimit. With a limit of 100, the 101st new
            // URL is refused.
            lock (urlsFromQueue)
            {
                if (urlsFromQueue.ContainsKey(url) || (urlsLimit > 0 && countNewTaskPushed >= urlsLimit))
                    return false;
                urlsFromQueue.Add(url, level);
                countNewTaskPushed++;
            }
            // Added outside the lock, because the queue's event may start tasks right away.
            pendingNewTasks.Add(new NewTaskData { Url = url, RequestInfo = requestInfo, Refferer = refferer, UrlHost = urlHost, IsFollowed = isFollowed, TaskId = taskId, Level = level, SearchKeyword = searchKeyword, IsSearchEngineUrl = isSearchEngineUrl });
            return true;
        }

        private bool PushNewTask(NewTaskData newTaskData)
        {
            // A new unique name, with TaskId as the parent, ties a page to the task that found it.
            WebPageTask task = new WebPageTask(EngineUtils.GenerateUniqueName(), newTaskData.TaskId);
            task.Page = new WebPageData(newTaskData, new WebScraperTaskStatusInfo
            {
                Url = newTaskData.Url,
                ReferrerUrl = newTaskData.Refferer ?? string.Empty,
                Level = newTaskData.Level,
                TaskUniqueName = task.UniqueName,
                ParentTaskUniqueName = task.ParentUniqueName
            });
            // The counters rise before the requester gets the task, so a fast completion cannot
            // decrement them first.
            dispatcherController.IncCurrentTasksCount();
            Interlocked.Increment(ref controlCount);
            webProcessors.Requester.AddTask(task);
            return true;
        }

        /// <summary>
        /// Whether the text matches the pattern, or does not when isExclude. An empty pattern, or a
        /// URL holding one of the pass keywords, always matches.
        /// </summary>
        private bool IsMatchFilter(string text, string url, string pattern, bool isExclude)
        {
            return EngineUtils.IsContainsAnyStringItemInList(urlKeywordsToPassEmailFilters, url) || string.IsNullOrEmpty(pattern) || Regex.IsMatch(text, pattern) != isExclude;
        }

        /// <summary>
        /// Stores the value in the table of its kind (context.ParserGroupName), under the page's row
        /// of the found URLs. A unique value is stored once per run, others once per page; false
        /// when it was there already.
        /// </summary>
        private bool SaveFoundResult(string url, string value, bool isUnique, WebScraperDispatcherStatusInfo dispatcherStatusInfo, WebScraperTaskStatusInfo context)
        {
            // The table refuses a key it holds already.
            if (parsedDataTables[context.ParserGroupName].AddItem(isUnique ? value : url + " " + value, context.ParentObjectUniqueNumber.ToString(), new List<string> { url, value }) < 0)
                return false;
            // Interlocked, because several parser threads may store results at once.
            Interlocked.Increment(ref dispatcherStatusInfo.FoundResults);
            return true;
        }

        /// <summary>
        /// A downloaded page is a found URL: counted, and kept in the found URLs with a NewUrlInfo.
        /// </summary>
        private void AnalyzeDownloaderResult(IWebPageData webPageData)
        {
            WebScraperTaskStatusInfo info = webPageData.Info;
            // Interlocked, because downloads finish on several threads.
            Interlocked.Add(ref bytesDownloaded, info.DownloadedSize);
            Interlocked.Increment(ref receivedPages);
            NewUrlInfo newUrlInfo = new NewUrlInfo(info.TaskUniqueName, info.Url, info.RedirectedUrl, info.Title, info.Level)
            {
                ReferrerUrl = info.ReferrerUrl,
                DownloadedSize = info.DownloadedSize,
                UrlSize = info.UrlSize,
                PageBodyFileName = info.BodyFileName
            };
            // The returned row number becomes the parent of the page's data rows in
            // SaveFoundResult.
            info.ParentObjectUniqueNumber = foundUrlsTable.AddItem(newUrlInfo.OriginalUrl, null, new List<string> { newUrlInfo.OriginalUrl, newUrlInfo.RedirectedUrl, newUrlInfo.Title, newUrlInfo.Level.ToString(), newUrlInfo.ReferrerUrl, newUrlInfo.DownloadedSize.ToString() });
        }

        private ResultsStorableDataTable CreateResultsTable(string uniqueId, params string[] columns)
        {
            // Init runs before the columns are added.
            ResultsStorableDataTable table = new ResultsStorableDataTable { ListUniqueID = uniqueId };
            table.Init();
            foreach (string column in columns)
                table.AddColumn(column, column);
            return table;
        }

        /// <summary>
        /// A setting stored as an enum's name or number; the enum's zero value when unset.
        /// </summary>
        private static T SettingAsEnum<T>(object value) where T : struct
        {
            T result;
            // For example, "Offsite" parses by name; null turns into an empty string, so TryParse
            // fails and the zero value is returned.
            Enum.TryParse(Convert.ToString(value), out result);
            return result;
        }

        public void Dispose()
        {
            // Each member is checked because Dispose may run before Start created it. The shared
            // static storage controller is left open.
            if (dispatcherController != null)
                dispatcherController.Dispose();
            if (pendingNewTasks != null)
                pendingNewTasks.Dispose();
            if (parsedDataTables != null)
                foreach (ResultsStorableDataTable table in parsedDataTables.Values)
                    table.Dispose();
            if (foundUrlsTable != null)
                foundUrlsTable.Dispose();
            if (badUrlsTable != null)
                badUrlsTable.Dispose();
        }
    }
}
