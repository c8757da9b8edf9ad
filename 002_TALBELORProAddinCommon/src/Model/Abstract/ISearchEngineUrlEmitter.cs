using System;

namespace TALBELORPro.Addin.Common.Model.Abstract
{
    public interface ISearchEngineUrlEmitter
    {
        /// <summary>
        /// Emits all search engine URLs that are to be generated during job
        /// </summary>
        SearchEngineUrl[] EmitSearchEngineUrls();

        /// <summary>
        /// Checks if hyperlink from search engine result page should be included in final results
        /// </summary>
        bool IsValidHyperLinkFromSearchEngineResultPage(AddinHyperLink addinHyperLink, out string updatedUrl);

        int CurrentSearchEngineIndex { get; }

        IKeywordGenerator KeywordGenerator { get; set; }

        /// <summary>
        /// Write-only, so an emitter can be given a fallback emitter to delegate to.
        /// </summary>
        ISearchEngineUrlEmitter DefaultUrlEmitter { set; }

        SearchEngineResult Parse(Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body);

        event Action<SearchEngineResult> ResultParsing;

        bool DoesUrlRequireAuthorization(string url);

        bool DidBodyAuthorize(string url, string body);

        /// <summary>
        /// Returns true when the body redirects; redirectedUrl then carries the target.
        /// </summary>
        bool HasBodyRedirect(string url, string body, ref string redirectedUrl);
    }
}
