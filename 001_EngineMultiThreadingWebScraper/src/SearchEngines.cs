/*
 * Search-engine URL emission for the engine: the constructor reads every SearchEngine element and
 * the keyword list once. EmitSearchEngineUrls then builds one result-page URL for each pair of
 * engine and keyword. IsValidHyperLinkFromSearchEngineResultPage keeps only links that lead away
 * from the search engine's host. Parse wraps a downloaded result page and lets ResultParsing
 * subscribers work on it before returning it. The authorization and redirect hooks say that no
 * page needs a login, that every body is accepted and that no body redirects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TALBELORPro.Addin.Common.Model;
using TALBELORPro.Addin.Common.Model.Abstract;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The search engines of the search-engines file, the engine's default URL emitter. The file
    /// holds &lt;SearchEngines&gt;&lt;SearchEngine Country="..." Url="..." /&gt;...&lt;/SearchEngines&gt;,
    /// each Url with {0} where the keyword goes.
    /// </summary>
    public class SearchEngines : ISearchEngineUrlEmitter
    {
        private readonly XmlNodeList searchEngines;
        private readonly string[] keywords;

        public SearchEngines(string searchEnginesFile, string keywordsForSearchEngines)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(searchEnginesFile);
            searchEngines = xmlDocument.DocumentElement.SelectNodes("SearchEngine");
            // Keywords are split on commas and line breaks, and empty pieces are dropped; a null
            // list gives no keywords, and then no URLs. For example, "shoes, hats\r\nbags" gives
            // "shoes", " hats" and "bags", which are trimmed when the URLs are built.
            keywords = (keywordsForSearchEngines ?? string.Empty).Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public int CurrentSearchEngineIndex { get; private set; }

        public IKeywordGenerator KeywordGenerator { get; set; }

        /// <summary>
        /// This is the default emitter itself: it has none to hand work to.
        /// </summary>
        public ISearchEngineUrlEmitter DefaultUrlEmitter { set { } }

        public event Action<SearchEngineResult> ResultParsing;

        public SearchEngineUrl[] EmitSearchEngineUrls()
        {
            List<SearchEngineUrl> urls = new List<SearchEngineUrl>();
            // The public property serves as the loop counter, so it shows which engine is being
            // expanded, and after the call it equals the engine count.
            for (CurrentSearchEngineIndex = 0; CurrentSearchEngineIndex < searchEngines.Count; CurrentSearchEngineIndex++)
            {
                XmlElement searchEngine = (XmlElement)searchEngines[CurrentSearchEngineIndex];
                // The result is ordered engine by engine; for example, 2 engines and 3 keywords
                // give 6 URLs.
                foreach (string keyword in keywords)
                    urls.Add(new SearchEngineUrl { Country = searchEngine.GetAttribute("Country"), Url = searchEngine.GetAttribute("Url").Replace("{0}", Uri.EscapeDataString(keyword.Trim())) });
            }
            return urls.ToArray();
        }

        /// <summary>
        /// A result is a link to another site than the search engine's.
        /// </summary>
        public bool IsValidHyperLinkFromSearchEngineResultPage(AddinHyperLink addinHyperLink, out string updatedUrl)
        {
            updatedUrl = addinHyperLink.Url;
            Uri url;
            // Host comparison is exact, so a subdomain of the engine counts as another site; a Url
            // that is relative or cannot be parsed is rejected, and BaseUrl must be absolute or
            // the Uri constructor throws.
            return Uri.TryCreate(addinHyperLink.Url, UriKind.Absolute, out url) && url.Host != new Uri(addinHyperLink.BaseUrl).Host;
        }

        public SearchEngineResult Parse(Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body)
        {
            SearchEngineResult result = new SearchEngineResult(referrerSearchEngineUri, downloadedUri, cachedBodyFileName, body);
            // Subscribers can fill in the result before it is returned to the caller.
            if (ResultParsing != null)
                ResultParsing(result);
            return result;
        }

        public bool DoesUrlRequireAuthorization(string url)
        {
            return false;
        }

        public bool DidBodyAuthorize(string url, string body)
        {
            return true;
        }

        public bool HasBodyRedirect(string url, string body, ref string redirectedUrl)
        {
            return false;
        }
    }
}
