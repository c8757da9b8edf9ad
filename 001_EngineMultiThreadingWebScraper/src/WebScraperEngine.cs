using System;
using System.IO;

using System.Collections;
using System.Collections.Generic;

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

namespace Engine.MultiThreading.WebScraper
{
    public partial class WebScraperEngine : ITaskRouter, ISerializable, IDisposable
    {
        /// <summary>
        /// Write-only and static: the name applies to every engine in the process.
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
        public static string CommonAppDataPath = string.Empty;
        /// <summary>
        /// Static, so switching the mode affects every engine instance at once.
        /// </summary>
        public static bool IsEnabledSafeButSlowMode { get; set; }

        public static string ProxyServersFile { get; private set; }
        public static string SearchEnginesFile { get; private set; }

        public static string BadWordsInUrlFile;

        public static string BatchFolder = string.Empty;
        /// <summary>
        /// Private setter: only the engine itself changes this process-wide flag.
        /// </summary>
        public static bool IsCollectDomainsWithoutEmails { get; private set; }
        public static bool StopSiteOnFirstEmailFound { get; private set; }
        /// <summary>
        /// Initialised by the static constructor, so it is non-null from first use of the type.
        /// </summary>
        public static SavedResultStructure LastSavedResultStructure { get; private set; }

        /// <summary>
        /// Raised with the engine instance so handlers can adjust it before a crawl begins.
        /// </summary>
        public event Action<WebScraperEngine> BeforeStart;

        private int approximatelyPagesFoundPerSite;
        private SearchEngines searchEngines;
        private ISearchEngineUrlEmitter searchEngineUrlEmitter;
        /// <summary>
        /// Default thread counts shared by all instances. Requests get the most threads, then
        /// search-engine queries, then parsing.
        /// </summary>
        private static int ThreadsSearchEngines = 16;
        private static int ThreadsRequest = 32;
        private static int ThreadsParse = 4;
        /// <summary>
        /// Downloader buffer size in kilobytes. The default of 2048 is 2 MB.
        /// </summary>
        private static int bufferSizeKb = 2048;
        private int context_SessionId;
        /// <summary>
        /// Proxy use is off unless explicitly enabled.
        /// </summary>
        private static bool useProxyServers = false;

        private ContextSettings contextSettings;
        /// <summary>
        /// Shared by every engine instance. Members that read it, such as ActiveSessionInfo, need
        /// it assigned first.
        /// </summary>
        private static IStorageController storageController = null;
        private IDispatcherController dispatcherController;
        private IWebProcessors webProcessors;
        private static string databaseConnectionString = string.Empty;
        private ScraperContext cacheDatabase;
        private Random rnd;
        private List<string> urlKeywordsToPassEmailFilters;
        private PendingNewTasks pendingNewTasks;

        private string urlGlobalToSpider;
        private string urlGlobalToSpiderHost;
        private string urlGlobalToSpiderLastMatch;
        private Consts.UrlDepth urlDepth;
        private Consts.UrlDepthType urlDepthType;
        private bool isSearchUrl;
        private int urlDepthOrLevel;
        private int controlCount;
        /// <summary>
        /// Keyed by URL string, so a URL repeated in the queue maps to a single entry.
        /// </summary>
        private Dictionary<string, int> urlsFromQueue;
        private bool isSearchDomain;
        private bool isSearchMetaTag;

        private bool isSearchPhone;
        private bool isUseAddins;
        private CommonAddin selectedAddin;
        private int countNewTaskPushed;
        private string excludeWordsInUrls;
        private bool isIncludeTextOnPageInSearchResults;
        private bool isSearchTextOnPageAddInResults;
        /// <summary>
        /// Long rather than int, because byte totals for a long crawl can pass int.MaxValue, which
        /// is about 2 GB.
        /// </summary>
        private long bytesDownloaded;
        private long bytesTransfered;
        private int receivedPages;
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
        private int urlsLimit;
        /// <summary>
        /// One flag per occurrence threshold (1 to 5 times). They are independent booleans, not a
        /// single count.
        /// </summary>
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

        private string _FoundURLsUniqueId
        {
            get { return null; }
            set { }
        }
        public string FoundURLsUniqueId
        {
            get { return null; }
            set { }
        }

        public string BadURLsUniqueId { get { return null; } set { } }
        public string KeywordsForSearchEngines { set { } }
        public SearchCustomDataCollection CustomDataCollection { get { return null; } }
        public Dictionary<string, string> ParsedDataUniqueIDs { get { return null; } }
        public IDispatcherStatusReceiver DispatcherStatusReceiver { set { } }
        public ContextSettings Settings { get { return null; } }
        /// <summary>
        /// Reads the static storage controller, so every engine reports the same active session.
        /// </summary>
        public SessionInfo ActiveSessionInfo { get { return WebScraperEngine.storageController.ActiveSessionInfo; } }
        public int TaskSavedStatesInPercents { get { return 0; } }
        public int TaskLoadedStatesInPercents { get { return 0; } }
        private static string ExtendedStorage { get { return null; } }

        /// <summary>
        /// Runs once per AppDomain, before the first instance is created or any static member is
        /// used.
        /// </summary>
        static WebScraperEngine()
        {
            // The exception is logged and swallowed. If it escaped, the type would fail with
            // TypeInitializationException and stay unusable for the life of the AppDomain.
            try
            {
                // Add-ins are looked up in the process's current working directory, not the
                // executable's folder. The result depends on where the process was started.
                AddinLoader.Load(Directory.GetCurrentDirectory());
            }
            catch (Exception e)
            {
                MTLog.Exception(e);
            }

            // Placed after the try block so it is assigned even when add-in loading fails.
            LastSavedResultStructure = new SavedResultStructure();
        }

        public WebScraperEngine()
        {
        }

        /// <summary>
        /// The flag controls whether the constructor checks for an engine instance that already
        /// exists.
        /// </summary>
        public WebScraperEngine(bool isCheckOneInstanceAlreadyCreated)
        {
        }

        public void Init()
        {
        }

        public string GetSessionData(SessionInfo sessionInfo)
        {
            return null;
        }

        public SessionInfo[] LoadSessionsInfo(DateTime startDate, DateTime endDate)
        {
            return null;
        }

        public void LoadSession(int sessionId)
        {
        }

        public void LoadSessionFromFile(string fileName)
        {
        }

        public void DeleteSession(int sessionId)
        {
        }

        public void Vacuum()
        {
        }

        public int CreateNewSession(string sessionGroup, string sessionTitle)
        {
            return 0;
        }

        public void SaveActiveSession()
        {
        }

        public void CancelActiveSession()
        {
        }

        public void CloseSession(bool isAborted)
        {
        }

        public void InitSessionData()
        {
        }

        /// <summary>
        /// The callback receives true or false so the caller can show or hide a waiting indicator
        /// while startup runs.
        /// </summary>
        public void Start(Action<bool> showHideWaiting)
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Stop()
        {
        }

        public bool IsDone()
        {
            return true;
        }

        public void LoadDispatcherStatusInfo()
        {
        }

        public void AsyncCollectStatusInfo(object state, AsyncCallback asyncCallback)
        {
        }

        public void TaskRoute(Task task)
        {
        }

        public System.String GetXml()
        {
            return null;
        }

        public void SetXml(System.String xml)
        {
        }

        public void AddToPendingTasks(string refferer, string url)
        {
        }

        public void AddToStopRightNowSites(string regexSite)
        {
        }

        public static void CreateUserFolders()
        {
        }

        public static string GetResultFolderIncludeSessionGroup(string sessionGroup)
        {
            return null;
        }

        public static string GetBatchFolderIncludeSessionGroup(string sessionGroup)
        {
            string batchFolder = null;

            return batchFolder;
        }

        public static string GenerateStorageDatabaseName(string processName)
        {
            // One database per program, in the common application data folder.
            return Path.Combine(CommonAppDataPath, processName + ".db");
        }

        public static string SearchEnginesFileForSession(string sessionGuid)
        {
            return null;
        }

        /// <summary>
        /// Static and driven only by its arguments, so it can build the parse tree without an
        /// engine instance.
        /// </summary>
        public static System.Collections.Generic.List<ParsedText> BuildParsedTextTree(bool isSearchEmail, EmailFilter emailFilter, FaxPhoneFilter faxPhoneFilter, UrlFilter urlFilter, bool isSearchUrl, bool isSearchDomain, bool isSearchMetaTag, bool isSearchPhone, bool isSearchFax, bool isSearchProxy, bool isSearchTextOnPageAddInResults, bool isUseSearchEngines, bool isUseAddins, string keywordsForSearchEngines)
        {
            List<ParsedText> parsedTextTreeList = null;

            return parsedTextTreeList;
        }

        public static IEnumerable<CommonAddin> GetAvailableAddins()
        {
            return null;
        }

        private void PendingNew_OnAddNewTaskData(SessionInfo sessionInfo)
        {
        }

        private static List<string> GetUrlKeywordsToPassEmailFilters(string urlFilterStringForFile, bool searchFilterEmailsAppeared1Time)
        {
            List<string> listKeywords = null;

            return listKeywords;
        }

        private void TaskError(Task task)
        {
        }

        private void TaskProcess(Task task)
        {
        }

        private string AddorUpdateDomain(string urlHost)
        {
            return null;
        }

        private void TaskCompleted(Task task)
        {
        }

        private void SearchAndStoreDownloadedResults(Task task, string url, WebScraperDispatcherStatusInfo context)
        {
        }

        private void SearchParsedTextResults(ParsedText parent, WebScraperTaskStatusInfo context)
        {
        }

        private void OnDispatcherCompletedTask(int threadNumber)
        {
        }

        private bool IsUrlAllowed(string url)
        {
            return true;
        }

        private static string NormalizeUrl(string url)
        {
            return null;
        }

        private int GetActiveTasksCount()
        {
            return 0;
        }

        private void ResetStatistics()
        {
        }

        /// <summary>
        /// Returns whether the task was accepted. The overload taking NewTaskData carries the same
        /// fields as one object.
        /// </summary>
        private bool PushNewTask(string url, RequestInfo requestInfo, string refferer, string urlHost, bool isFollowed, string taskId, int level, string searchKeyword, bool isSearchEngineUrl)
        {
            return true;
        }

        private bool PushNewTask(NewTaskData newTaskData)
        {
            return true;
        }

        private bool IsMatchFilter(string text, string url, string pattern, bool isExclude)
        {
            return true;
        }

        private bool SaveFoundResult(string url, string value, bool isUnique, WebScraperDispatcherStatusInfo dispatcherStatusInfo, WebScraperTaskStatusInfo context)
        {
            return true;
        }

        private void AnalyzeDownloaderResult(IWebPageData webPageData)
        {
        }

        public void Dispose()
        {
        }
    }
}
