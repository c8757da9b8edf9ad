using System.ComponentModel;
using EO.WebBrowser.WinForm;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Constants sets
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Max requester threads count. It`s not recomended to change this value. You can run more than one threads for requesting in the same time
        /// </summary>
        public const int MaxThreadsRequester = 32;

        /// <summary>
        /// Max downloader threads count. It`s not recomended to change this value. You can run more than one threads for downloading in the same time
        /// </summary>
        public const int MaxThreadsDownloader = 32;

        /// <summary>
        /// Max parser threads count. It`s not recomended to change this value. You can run more than one threads for parsing content in the same time
        /// </summary>
        public const int MaxThreadsParser = 6;

        /// <summary>
        /// Ajax delay in seconds
        /// </summary>
        public const int DEFAULT_AJAX_DELAY_IN_SECONDS = 2;

        /// <summary>
        /// Url result depth
        /// </summary>
        public enum UrlDepth
        {
            /// <summary>
            /// Nones this instance.
            /// </summary>
            [Description("None")]
            None = -1,
            /// <summary>
            /// Ones the page.
            /// </summary>
            [Description("One Page")]
            OnePage = 0,
            /// <summary>
            /// Offsites the specified instance.
            /// </summary>
            [Description("Any Address")]
            Offsite = 1,
            /// <summary>
            /// Depth 1.
            /// </summary>
            [Description("1")]
            Depth1 = 2,
            /// <summary>
            /// Depth 2.
            /// </summary>
            [Description("2")]
            Depth2 = 3,
            /// <summary>
            /// Depth 3.
            /// </summary>
            [Description("3")]
            Depth3 = 4,
            /// <summary>
            /// Depth 4.
            /// </summary>
            [Description("4")]
            Depth4 = 5,
            /// <summary>
            /// Depth 5.
            /// </summary>
            [Description("5")]
            Depth5 = 6,
            /// <summary>
            /// Depth 6.
            /// </summary>
            [Description("6")]
            Depth6 = 7,
            /// <summary>
            /// Depth 7.
            /// </summary>
            [Description("7")]
            Depth7 = 8,
            /// <summary>
            /// Depth 8.
            /// </summary>
            [Description("8")]
            Depth8 = 9,
            /// <summary>
            /// Depth 9.
            /// </summary>
            [Description("9")]
            Depth9 = 10,
            /// <summary>
            /// Depth 10.
            /// </summary>
            [Description("10")]
            Depth10 = 11,
            /// <summary>
            /// Depth 11.
            /// </summary>
            [Description("11")]
            Depth11 = 12,
        }

        /// <summary>
        /// Depth strategy
        /// </summary>
        public enum UrlDepthType
        {
            /// <summary>
            /// As the first member, None is 0 here, while UrlDepth.None and ConnectionSpeed.bNone
            /// are -1, so a zero-initialized UrlDepthType field reads as None.
            /// </summary>
            None,
            /// <summary>
            /// Only url increasing
            /// </summary>
            Positive,
            /// <summary>
            /// Only url decreasing
            /// </summary>
            Negative,
            /// <summary>
            /// Both url increacing and decreasing - recursive 
            /// </summary>
            Both,
        }

        /// <summary>
        /// Internet connection types
        /// </summary>
        public enum ConnectionSpeed
        {
            /// <summary>
            /// The b none
            /// </summary>
            bNone = -1,
            /// <summary>
            /// The KB512
            /// </summary>
            Kb512 = 0,
            /// <summary>
            /// The MB1
            /// </summary>
            Mb1 = 1,
            /// <summary>
            /// The MB4
            /// </summary>
            Mb4 = 2,
            /// <summary>
            /// The custom
            /// </summary>
            Custom = 3,
        }

        /// <summary>
        /// Result csv encoding names
        /// </summary>
        public enum ResultCSVEncoding
        {
            /// <summary>
            /// Uses -1 to mark an unset encoding, outside the real values 0 and 1.
            /// </summary>
            Null = -1,
            Unicode = 0,
            UTF8 = 1,
        }

        /// <summary>
        /// Plain names for WebScaper settings
        /// </summary>
        public static class SessionSettingNames
        {
            /// <summary>
            /// The session id
            /// </summary>
            public const string SessionId = "SessionId";
            /// <summary>
            /// The string values are setting keys, so changing a value changes which key is looked
            /// up. The constant names can be renamed freely.
            /// </summary>
            public const string SessionGuid = "SessionGuid";
            public const string SessionGroup = "SessionGroup";
            public const string SessionTitle = "SessionTitle";
            public const string IsContinueSavedSession = "IsContinueSavedSession";

            public const string UserAgent = "UserAgent";
            public const string InitialReferer = "InitialReferer";
            public const string UseJsEngine = "UseJsEngine";
            public const string AjaxDelayInSeconds = "AjaxDelayInSeconds";
            /// <summary>
            /// The doubled "r" is part of the key text, so a corrected spelling would be a
            /// different key.
            /// </summary>
            public const string TreatRredirectedURLLikeError = "TreatRredirectedURLLikeError";

            /// <summary>
            /// StartUrl and Url are separate keys and are not interchangeable.
            /// </summary>
            public const string StartUrl = "StartUrl";
            public const string Url = "Url";
            public const string UrlDepth = "UrlDepth";
            public const string UrlDepthType = "UrlDepthType";

            /// <summary>
            /// The flag, the page limit and the count of pages already processed are kept under
            /// three separate keys.
            /// </summary>
            public const string IsFixedNumberOfPages = "IsFixedNumberOfPages";
            public const string FixedNumberOfPages = "FixedNumberOfPages";
            public const string FixedNumberOfPagesProcessed = "FixedNumberOfPagesProcessed";

            public const string IsUseProxyServers = "IsUseProxyServers";

            public const string IsUseSearchEngines = "IsUseSearchEngines";
            public const string IsUseAddins = "IsUseAddins";
            public const string ActiveAddin = "ActiveAddin";
            /// <summary>
            /// These two index keys store a current position in the search engine list and the
            /// keyword list.
            /// </summary>
            public const string CurrentSearchEngineIndex = "CurrentSearchEngineIndex";
            public const string CurrentKeywordIndexForSearchEngines = "CurrentKeywordIndexForSearchEngines";
            public const string KeywordsForSearchEngines = "KeywordsForSearchEngines";

            public const string IsUseOfflineFolder = "IsUseOfflineFolder";
            public const string IsUseUrlList = "IsUseUrlList";
            /// <summary>
            /// The list index and the current and next file positions are stored as separate keys.
            /// </summary>
            public const string CurrentUrlListIndex = "CurrentUrlListIndex";
            public const string UrlListCurrentFilePosition = "UrlListCurrentFilePosition";
            public const string UrlListNextFilePosition = "UrlListNextFilePosition";
            public const string UrlListFile = "UrlListFile";   
            public const string OfflineFolder = "OfflineFolder";

            // Filters
            public const string UrlFilter = "UrlFilter";
            public const string EmailFilter = "EmailFilter";
            public const string FaxPhoneFilter = "FaxPhoneFilter";

            public const string DataTree = "DataTree";

            // содержит имя файла результата для текущей сессии
            public const string ResultFileName = "ResultFileName";

            public const string IsEnabledWriteToResultFile = "IsEnabledWriteToResultFile";
            public const string IsIncludeUrlsInResults = "IsIncludeUrlsInResults";
            public const string IsIncludeDomainsInResults = "IsIncludeDomainsInResults";
            public const string IsIncludeTitlesInResults = "IsIncludeTitlesInResults";
            /// <summary>
            /// The constant is named CSVEncoding, but its key is "ResultCSVEncoding". Refer to it
            /// through the constant, not a literal.
            /// </summary>
            public const string CSVEncoding = "ResultCSVEncoding";

            public const string ConnectionSpeed = "ConnectionSpeed";
            public const string IsUseProxy = "IsUseProxy";
            public const string MarkNonRespondingProxiesLikeInactiveAutomatically = "MarkNonRespondingProxiesLikeInactiveAutomatically";

            /// <summary>
            /// "Authentification" is spelled this way in both the names and the key text. Keep that
            /// spelling so the keys still match.
            /// </summary>
            public const string IsFirstPageAuthentification = "IsFirstPageAuthentification";
            public const string UserName = "UserName";
            /// <summary>
            /// This key names the stored password value.
            /// </summary>
            public const string UserPassword = "UserPassword";
            public const string IsAuthentificated = "IsAuthentificated";

            public const string IsSearchEmail = "IsSearchEmail";
            public const string IsSearchUrl = "IsSearchUrl";
            public const string IsSearchDomain = "IsSearchDomain";
            public const string IsSearchMetaTag = "IsSearchMetaTag";
            public const string IsSearchPhone = "IsSearchPhone";
            public const string IsSearchFax = "IsSearchFax";
            public const string IsSearchProxy = "IsSearchProxy";

            public const string IsSearchCustomData = "IsSearchCustomData";
            public const string SearchCustomDataCollection = "SearchCustomDataCollection";

            /// <summary>
            /// This key is separate from IsContinueSavedSession, which is declared above.
            /// </summary>
            public const string IsSessionWithoutContinuation = "IsSessionWithoutContinuation";

            /// <summary>
            /// These keys hold per-session thread counts, next to the MaxThreads constants declared
            /// in Consts.
            /// </summary>
            public const string CustomThreadsRequester = "CustomThreadsRequester";
            public const string CustomThreadsDownloader = "CustomThreadsDownloader";
            public const string CustomThreadsParser = "CustomThreadsParser";
            public const string CustomDownloaderBufferSize = "CustomDownloaderBufferSize";
        }
    }
}
