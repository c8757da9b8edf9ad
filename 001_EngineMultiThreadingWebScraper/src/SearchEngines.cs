using System;
using System.Collections.Generic;
using System.IO;
using TALBELORPro.Addin.Common.Model;
using TALBELORPro.Addin.Common.Model.Abstract;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// The search engines of the search-engines file: one search URL a line, with {0} where the
    /// keyword goes. The engine's default URL emitter.
    /// </summary>
    public class SearchEngines : ISearchEngineUrlEmitter
    {
        private readonly List<string> searchUrls = new List<string>();
        private readonly string[] keywords;

        public SearchEngines(string searchEnginesFile, string keywordsForSearchEngines)
        {
            foreach (string line in File.ReadAllLines(searchEnginesFile))
                if (line.Trim().Length > 0)
                    searchUrls.Add(line.Trim());
            keywords = (keywordsForSearchEngines ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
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
            for (CurrentSearchEngineIndex = 0; CurrentSearchEngineIndex < searchUrls.Count; CurrentSearchEngineIndex++)
                foreach (string keyword in keywords)
                    urls.Add(new SearchEngineUrl { Url = searchUrls[CurrentSearchEngineIndex].Replace("{0}", Uri.EscapeDataString(keyword.Trim())) });
            return urls.ToArray();
        }

        /// <summary>
        /// A result is a link to another site than the search engine's.
        /// </summary>
        public bool IsValidHyperLinkFromSearchEngineResultPage(AddinHyperLink addinHyperLink, out string updatedUrl)
        {
            updatedUrl = addinHyperLink.Url;
            Uri url;
            return Uri.TryCreate(addinHyperLink.Url, UriKind.Absolute, out url) && url.Host != new Uri(addinHyperLink.BaseUrl).Host;
        }

        public SearchEngineResult Parse(Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body)
        {
            SearchEngineResult result = new SearchEngineResult(referrerSearchEngineUri, downloadedUri, cachedBodyFileName, body);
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
