/*
 * Checks the crawl pieces of the scraper without network traffic. Starting an engine against a
 * local HTTP listener must stop at the licence check before any request is sent.
 * BuildParsedTextTree must yield nodes whose Search finds e-mails, phones, faxes, links, domains,
 * meta tags and keywords in a fixed page through the given filters. SearchEngines must build one
 * query URL per engine and keyword and judge result-page links by host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Engine.MultiThreading.WebScraper;
using TALBELORPro.Addin.Common.Model;
using Xunit;

namespace Program.Tests
{
    public class ScraperCrawlTests
    {
        private const string Page = @"<html><head><meta name=""description"" content=""Acme tools""></head><body>
Write to sales@example.com or info@example.org, not to spam@other.net.
Tel: +1 (555) 123-4567, Phone: 020 7946 0000, Fax: 555-987-6543, tel: 12.
<a href=""http://example.com/contact"">c</a> <a href=""https://www.example.org/about"">a</a> <a href=""http://other.net/x"">x</a>
</body></html>";

        /// <summary>
        /// Prefixes are matched regardless of case (Tel:, Phone:, Fax:), and "tel: 12" is never
        /// found with NumberLength 6.
        /// </summary>
        private static readonly FaxPhoneFilter Numbers = new FaxPhoneFilter { PhonePrefixes = "tel, phone", FaxPrefixes = "fax", NumberLength = 6 };

        private static string[] Found(ParsedText parsedText, string text)
        {
            return parsedText.Search(text).Select(found => found.Value).ToArray();
        }

        [Fact]
        public void StartOnLocalPageEndsInLicenceRefusalBeforeAnyRequest()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                // A pending BeginGetContext completes only if a request arrives, so IsCompleted
                // stays false when the engine sent nothing.
                IAsyncResult request = listener.BeginGetContext(null, null);
                bool? waiting = null;
                WebScraperEngine engine = new WebScraperEngine();
                engine.InitSessionData();
                engine.Settings[Consts.SessionSettingNames.StartUrl] = "http://127.0.0.1:" + port + "/contact";
                engine.Settings[Consts.SessionSettingNames.UrlDepth] = Consts.UrlDepth.Depth1;
                engine.Settings[Consts.SessionSettingNames.IsSearchEmail] = true;

                // The callback passed to Start sets waiting, so it still being null shows the
                // engine never reported waiting before the licence refusal.
                TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => engine.Start(show => waiting = show));

                Assert.IsType<LicenseException>(e.InnerException);
                Thread.Sleep(300);
                Assert.False(request.IsCompleted);
                Assert.Null(waiting);
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void TreeFindsEmailsPhonesFaxesLinksDomainsAndMetaTagsThroughTheFilters()
        {
            List<ParsedText> tree = WebScraperEngine.BuildParsedTextTree(true, new EmailFilter { Pattern = "example" }, Numbers, new UrlFilter { Pattern = "example" },
                true, true, true, true, true, false, false, false, false, null);
            Dictionary<string, ParsedText> nodes = tree.ToDictionary(node => node.Name);

            Assert.Equal(new[] { ParsedText.Email, ParsedText.Url, ParsedText.MetaTag, ParsedText.Phone, ParsedText.Fax }, tree.Select(node => node.Name));
            Assert.Equal(new[] { "sales@example.com", "info@example.org" }, Found(nodes[ParsedText.Email], Page));
            Assert.Equal(new[] { "+1 (555) 123-4567", "020 7946 0000" }, Found(nodes[ParsedText.Phone], Page));
            Assert.Equal(new[] { "555-987-6543" }, Found(nodes[ParsedText.Fax], Page));
            Assert.Equal(new[] { "Acme tools" }, Found(nodes[ParsedText.MetaTag], Page));
            string[] urls = Found(nodes[ParsedText.Url], Page);
            Assert.Equal(new[] { "http://example.com/contact", "https://www.example.org/about" }, urls);
            ParsedText domain = Assert.Single(nodes[ParsedText.Url].Children);
            Assert.Equal(new[] { "example.com", "example.org" }, urls.SelectMany(url => Found(domain, url)));
        }

        [Fact]
        public void FiltersAndKindsFollowTheSession()
        {
            // The phone filter's Pattern ^\+ keeps only the number that starts with a plus sign.
            List<ParsedText> tree = WebScraperEngine.BuildParsedTextTree(true, new EmailFilter(), new FaxPhoneFilter { Pattern = "^\\+", PhonePrefixes = "tel, phone", FaxPrefixes = "fax", NumberLength = 6 }, new UrlFilter(),
                false, true, false, true, false, true, true, true, false, "acme, tools");
            Dictionary<string, ParsedText> nodes = tree.ToDictionary(node => node.Name);

            // With these flags the URL, meta tag and fax nodes are absent and Domain, Proxy and
            // TextOnPage appear; the empty e-mail filter keeps all three addresses.
            Assert.Equal(new[] { ParsedText.Email, ParsedText.Domain, ParsedText.Phone, ParsedText.Proxy, ParsedText.TextOnPage }, tree.Select(node => node.Name));
            Assert.Equal(new[] { "sales@example.com", "info@example.org", "spam@other.net" }, Found(nodes[ParsedText.Email], Page));
            Assert.Equal(new[] { "example.com", "example.org", "other.net" }, Found(nodes[ParsedText.Domain], Page));
            Assert.Equal(new[] { "+1 (555) 123-4567" }, Found(nodes[ParsedText.Phone], Page));
            // The keywords "acme, tools" are split at the comma and found regardless of case in
            // the meta content.
            Assert.Equal(new[] { "Acme", "tools" }, Found(nodes[ParsedText.TextOnPage], Page));
            // A false first argument gives an empty tree even with a kind flag and keywords set.
            Assert.Empty(WebScraperEngine.BuildParsedTextTree(false, null, null, null, false, false, false, false, false, false, true, false, false, "acme"));
        }

        [Fact]
        public void SearchEnginesEmitAUrlPerEngineAndKeywordAndKeepLinksToOtherHosts()
        {
            string file = Path.Combine(ScraperEngineTests.NewFolder(), "SearchEngines.xml");
            File.WriteAllText(file, "<SearchEngines><SearchEngine Country=\"us\" Url=\"https://a.example/?q={0}\"/><SearchEngine Country=\"de\" Url=\"https://b.example/s/{0}\"/></SearchEngines>");
            // Keywords are split at commas and line breaks and trimmed, giving "red shoes" and
            // "blue".
            SearchEngines searchEngines = new SearchEngines(file, "red shoes,\nblue");

            // URLs come engine by engine in file order, each keyword put in place of {0} with its
            // space encoded as %20.
            Assert.Equal(new[] { "https://a.example/?q=red%20shoes", "https://a.example/?q=blue", "https://b.example/s/red%20shoes", "https://b.example/s/blue" },
                searchEngines.EmitSearchEngineUrls().Select(url => url.Url));
            string updatedUrl;
            // A link to another host is accepted and handed back as the URL to follow, while a
            // link to the engine's own host, such as a further results page, is refused.
            Assert.True(searchEngines.IsValidHyperLinkFromSearchEngineResultPage(new AddinHyperLink("https://a.example/?q=blue", true, false, "http://shop.example/", 0), out updatedUrl));
            Assert.Equal("http://shop.example/", updatedUrl);
            Assert.False(searchEngines.IsValidHyperLinkFromSearchEngineResultPage(new AddinHyperLink("https://a.example/?q=blue", true, false, "https://a.example/?q=blue&page=2", 0), out updatedUrl));
        }
    }
}
