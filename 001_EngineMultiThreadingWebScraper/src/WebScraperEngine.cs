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
            get { return (string)contextSettings["FoundURLsUniqueId"]; }
            set { contextSettings["FoundURLsUniqueId"] = value; }
        }
        public string FoundURLsUniqueId
        {
            get { return _FoundURLsUniqueId; }
            set { _FoundURLsUniqueId = value; }
        }

        public string BadURLsUniqueId { get { return (string)contextSettings["BadURLsUniqueId"]; } set { contextSettings["BadURLsUniqueId"] = value; } }
        public string KeywordsForSearchEngines { set { keywordsForSearchEngines = value; contextSettings[Consts.SessionSettingNames.KeywordsForSearchEngines] = value; } }
        public SearchCustomDataCollection CustomDataCollection { get { return searchCustomDataCollection; } }
        public Dictionary<string, string> ParsedDataUniqueIDs { get { return parsedDataUniqueIDs; } }
        public IDispatcherStatusReceiver DispatcherStatusReceiver { set { dispatcherStatusReceiver = value; } }
        public ContextSettings Settings { get { return contextSettings; } }
        /// <summary>
        /// Reads the static storage controller, so every engine reports the same active session.
        /// </summary>
        public SessionInfo ActiveSessionInfo { get { return WebScraperEngine.storageController.ActiveSessionInfo; } }
        public int TaskSavedStatesInPercents { get { return storageController.TaskSavedStatesInPercents; } }
        public int TaskLoadedStatesInPercents { get { return storageController.TaskLoadedStatesInPercents; } }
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
            contextSettings = new ContextSettings();
            searchCustomDataCollection = new SearchCustomDataCollection();
            if (storageController == null)
            {
                storageController = new StorageController();
            }
            lastCreatedInstance = new WeakReference(this);
        }

        /// <summary>
        /// The flag controls whether the constructor checks for an engine instance that already
        /// exists.
        /// </summary>
        public WebScraperEngine(bool isCheckOneInstanceAlreadyCreated)
        {
            if (isCheckOneInstanceAlreadyCreated && lastCreatedInstance != null && lastCreatedInstance.IsAlive)
            {
                throw new InvalidOperationException("An engine instance has already been created.");
            }
            contextSettings = new ContextSettings();
            searchCustomDataCollection = new SearchCustomDataCollection();
            if (storageController == null)
            {
                storageController = new StorageController();
            }
            lastCreatedInstance = new WeakReference(this);
        }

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

        public void LoadSession(int sessionId)
        {
            storageController.LoadSession(sessionId);
            SetXml(GetSessionData(ActiveSessionInfo));
            context_SessionId = sessionId;
        }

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
            SaveActiveSession();
            storageController.CloseSession(isAborted);
        }

        public void InitSessionData()
        {
            // A new GUID and new result tables.
            contextSettings[Consts.SessionSettingNames.SessionGuid] = Guid.NewGuid().ToString();
            FoundURLsUniqueId = Guid.NewGuid().ToString();
            BadURLsUniqueId = Guid.NewGuid().ToString();
            parsedDataUniqueIDs.Clear();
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
            // Every setting with its type, the custom data collection (under its setting name) and
            // the table id of each parsed-data name.
            contextSettings[Consts.SessionSettingNames.SearchCustomDataCollection] = searchCustomDataCollection.GetXml();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = xmlDocument.CreateElement("WebScraperEngine");
            xmlDocument.AppendChild(root);
            foreach (KeyValuePair<string, object> setting in contextSettings)
            {
                if (setting.Value != null)
                {
                    System.Xml.XmlElement element = xmlDocument.CreateElement("Setting");
                    element.SetAttribute("Name", setting.Key);
                    element.SetAttribute("Type", setting.Value.GetType().FullName);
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
            contextSettings.Clear();
            foreach (System.Xml.XmlElement element in xmlDocument.DocumentElement.SelectNodes("Setting"))
            {
                Type type = Type.GetType(element.GetAttribute("Type"));
                contextSettings[element.GetAttribute("Name")] = type.IsEnum ? Enum.Parse(type, element.InnerText) : Convert.ChangeType(element.InnerText, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            parsedDataUniqueIDs.Clear();
            foreach (System.Xml.XmlElement element in xmlDocument.DocumentElement.SelectNodes("ParsedData"))
            {
                parsedDataUniqueIDs[element.GetAttribute("Name")] = element.GetAttribute("UniqueId");
            }
            searchCustomDataCollection.SetXml((string)contextSettings[Consts.SessionSettingNames.SearchCustomDataCollection]);
        }

        public void AddToPendingTasks(string refferer, string url)
        {
        }

        public void AddToStopRightNowSites(string regexSite)
        {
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
            SearchEnginesFile = Path.Combine(CommonAppDataPath, "SearchEngines.xml");
        }

        public static string GetResultFolderIncludeSessionGroup(string sessionGroup)
        {
            string resultFolder = Path.Combine(Properties.Settings.Default.ResultFolder, sessionGroup);
            Directory.CreateDirectory(resultFolder);
            return resultFolder;
        }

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
            return AddinLoader.LoadedAddins;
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
