/*
 * Tests the steps of a site check: fetching from a local test site, extraction through
 * PageItem.SetPageHTML, de-duplication in SiteStatistics, stop-word detection and manual-rule
 * matching. Fetch wraps GetUrlContent with a stop event that starts set or unset, and writes the
 * results straight into a PageItem's fields. SampleHtml gathers the markup cases the extractors
 * must resolve or skip.
 */
using System.Linq;
using System.Threading;
using Xunit;

namespace WebsiteSecurityMonitor.Tests
{
    /// <summary>
    /// What a site check does with each page: fetch it, pull out its links, scripts and ads, count
    /// it once, look for bad words and apply the manual rules.
    /// </summary>
    public class CheckingTests
    {
        /// <summary>
        /// ToolsHelper's only fields are static patterns, so sharing one instance carries nothing
        /// between tests.
        /// </summary>
        private readonly ToolsHelper helper = new ToolsHelper();

        private bool Fetch(string url, bool stop, ref string html, ref bool isHtml, PageItem page)
        {
            // A set event makes GetUrlContent return before its first read; the event is disposed
            // after the call.
            using (ManualResetEvent stopEvent = new ManualResetEvent(stop))
            {
                // The PageItem fields are passed by ref, so the fetch fills the page directly.
                return helper.GetUrlContent(url, stopEvent, ref html, ref isHtml, ref page.Size, ref page.Speed, ref page.StatusCode, ref page.ContentType);
            }
        }

        [Fact]
        public void FetchingAnHtmlPageFillsThePage()
        {
            using (TestSite site = new TestSite())
            {
                PageItem page = new PageItem(site.Url + "page.html");
                string html = null;
                bool isHtml = false;

                Assert.True(Fetch(site.Url + "page.html", false, ref html, ref isHtml, page));
                Assert.True(isHtml);
                // The body comes back exactly as served, decoded as UTF-8.
                Assert.Equal(TestSite.Html, html);
                Assert.Equal("200", page.StatusCode);
                Assert.Equal("text/html; charset=utf-8", page.ContentType);
                // Size is the text length divided by 1024, compared to six decimals; this matches
                // the byte count only when every character takes one byte in UTF-8.
                Assert.Equal(TestSite.Html.Length / 1024.0, page.Size, 6);
                Assert.True(page.Speed > 0);
            }
        }

        [Fact]
        public void FetchingOtherContentAMissingPageOrAfterStop()
        {
            using (TestSite site = new TestSite())
            {
                PageItem page = new PageItem(site.Url + "file.zip");
                string html = null;
                // isHtml starts true so that the assert shows the fetch set it to false.
                bool isHtml = true;
                Assert.True(Fetch(site.Url + "file.zip", false, ref html, ref isHtml, page));
                Assert.False(isHtml);
                // html stays null because non-HTML content is never decoded.
                Assert.Null(html);
                // 2.0 here means the file served is 2048 bytes long.
                Assert.Equal(2.0, page.Size, 6);

                page = new PageItem(site.Url + "missing.html");
                // A 404 gives false but still reports its status code from the WebException's
                // response.
                Assert.False(Fetch(site.Url + "missing.html", false, ref html, ref isHtml, page));
                Assert.Equal("404", page.StatusCode);

                page = new PageItem(site.Url + "page.html");
                // With the stop event already set, the fetch ends before reading, and html keeps
                // the null left by the earlier calls.
                Assert.False(Fetch(site.Url + "page.html", true, ref html, ref isHtml, page));
                Assert.Null(html);

                // A connection to port 1 of the local host fails, and false comes back instead of
                // an exception.
                Assert.False(Fetch("http://127.0.0.1:1/", false, ref html, ref isHtml, page));
            }
        }

        /// <summary>
        /// The sample has a relative and an external script, an inline ad id, a relative link, and
        /// an uppercase single-quoted HREF with &amp;amp; and a fragment. It also has an external
        /// link, plus mailto, javascript and name-only anchors that must yield nothing.
        /// </summary>
        public const string SampleHtml =
            "<html><head><script src=\"/js/app.js\"></script>" +
            "<script type='text/javascript' src='https://cdn.example.net/lib.js'></script>" +
            "<script type=\"text/javascript\">google_ad_client = \"pub-1111222233334444\";</script></head><body>" +
            "<a href=\"about.html\">About</a> <a class=\"x\" HREF='http://example.com/contact?a=1&amp;b=2#form'>Contact</a>" +
            "<a href=\"https://partner.example.org/\">Partner</a>" +
            "<a href=\"mailto:me@example.com\">Mail</a> <a href=\"javascript:void(0)\">Menu</a> <a name=\"top\">Top</a>" +
            "</body></html>";

        [Fact]
        public void SetPageHTMLExtractsLinksScriptsAndAds()
        {
            PageItem page = new PageItem("http://www.example.com/dir/index.html");
            page.SetPageHTML(SampleHtml, true);

            // The fragment #form is cut and &amp; is decoded; the mailto, javascript and href-less
            // anchors leave no items.
            Assert.Equal(new[] { "http://www.example.com/dir/about.html", "http://example.com/contact?a=1&b=2", "https://partner.example.org/" },
                page.PageLinks.Select(l => l.AbsoluteUrl));
            Assert.Equal(new[] { false, false, true }, page.PageLinks.Select(l => l.IsExternal));
            Assert.Equal(2, page.PageLinks.InternalCount);
            Assert.Equal(1, page.PageLinks.ExternalCount);

            Assert.Equal(new[] { "http://www.example.com/js/app.js", "https://cdn.example.net/lib.js" }, page.PageScripts.Select(l => l.AbsoluteUrl));
            Assert.Equal(new[] { false, true }, page.PageScripts.Select(l => l.IsExternal));

            Assert.Equal("pub-1111222233334444", Assert.Single(page.PageAds).ClientID);

            // Without IgnoreWWW, example.com is another host than www.example.com.
            page.SetPageHTML(SampleHtml, false);
            // Now only about.html stays internal, so the internal count drops to 1.
            Assert.Equal(new[] { false, true, true }, page.PageLinks.Select(l => l.IsExternal));
            Assert.Equal(1, page.PageLinks.InternalCount);
        }

        [Fact]
        public void APageIsCountedOnceWithOrWithoutWWW()
        {
            SiteStatistics stats = new SiteStatistics();
            PageItem first = null, second = null;

            // With IgnoreWWW the two spellings map to one page, so the second call returns false
            // and hands back the first PageItem.
            Assert.True(stats.TryAddNewPage("http://www.example.com/a", true, ref first));
            Assert.False(stats.TryAddNewPage("http://example.com/a", true, ref second));
            Assert.Same(first, second);
            // Without IgnoreWWW the same address is new, so a second page is created.
            Assert.True(stats.TryAddNewPage("http://example.com/a", false, ref second));
            Assert.NotSame(first, second);
            Assert.Equal(2, stats.GetPageCount());
        }

        [Fact]
        public void BadWordsFromTheListAddUpToThree()
        {
            StopWordsChecker checker = new StopWordsChecker();
            // Default AppSettings give a word list that holds casino and roulette, as the asserts
            // below show.
            checker.Init(new AppSettings());
            string badWords = null;

            // Matching ignores case and the surrounding markup; found words are joined, each
            // followed by a space.
            Assert.True(checker.CheckText("<p>Play Casino roulette tonight</p>", ref badWords));
            Assert.Equal("casino roulette ", badWords);
            // A word counts once however often it is repeated.
            Assert.False(checker.CheckText("casino casino casino", ref badWords));
            // When nothing is found, badWords is reset to an empty string.
            Assert.False(checker.CheckText("<p>Fresh bread from our bakery</p>", ref badWords));
            Assert.Equal("", badWords);
        }

        [Fact]
        public void ACustomStopPhraseIsFoundWithoutTheList()
        {
            AppSettings settings = new AppSettings() { CheckInappropriateContent = false };
            settings.StopWords.Add("my admin password");
            StopWordsChecker checker = new StopWordsChecker();
            checker.Init(settings);
            string badWords = null;

            // The phrase is found across three words regardless of case and is reported without a
            // trailing space.
            Assert.True(checker.CheckText("Here is My Admin Password: 1234", ref badWords));
            Assert.Equal("my admin password", badWords);
            // With CheckInappropriateContent false, the built-in words are not looked for.
            Assert.False(checker.CheckText("Play casino roulette tonight", ref badWords));

            // The next crawl, after the phrase was removed in the settings, no longer flags it.
            settings.StopWords.Clear();
            // Calling Init again picks up the emptied list.
            checker.Init(settings);
            Assert.False(checker.CheckText("Here is My Admin Password: 1234", ref badWords));
        }

        [Fact]
        public void ManualRulesMatchRegularExpressions()
        {
            Assert.True(helper.IsRegexpMatch("<title>Home</title>", "<title>\\w+</title>"));
            Assert.False(helper.IsRegexpMatch("<title></title>", "<title>\\w+</title>"));
            // An invalid pattern such as "([" is caught and counts as no match.
            Assert.False(helper.IsRegexpMatch("([", "(["));
        }
    }
}
