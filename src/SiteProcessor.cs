/*
 * Crawls a website on the thread pool, starting at the profile's site URL and following internal
 * links, and checks each page against size, speed, ad ID, partner, word and regex rules. Every URL
 * becomes a queued work item that runs GetPageData, which registers the page once in siteStats,
 * downloads it and hands the HTML to a callback; the link callback extracts content, analyzes it
 * and queues the page's internal links. nJobsCount rises when an item is queued and falls when it
 * finishes, and IsWorking reads it. notifyWindow and OnLinkProcessed must be set before
 * ProcessSite, since results reach the UI through its dispatcher.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Threading;


namespace WebsiteSecurityMonitor
{
    public class SiteProcessor
    {
        private IToolsHelper Helper = new ToolsHelper(); 
        public SiteStatistics                 siteStats = new SiteStatistics();
        public Control                  notifyWindow;
        public OnLinkProcessedDelegate  OnLinkProcessed;
        // sync
        private ManualResetEvent eStopEvent = new ManualResetEvent(false);
        private int              nThreadsCount;
        private int              nJobsCount;
        private StopWordsChecker wordsChecker = new StopWordsChecker();
        //==============================================
        private SiteProfile profile
        {
            get;
            set;
        }
        private AppSettings appSettings
        {
            get;
            set;
        }
        //=================================================
        public void ProcessSite(SiteProfile _profile, AppSettings _settings)
        {
            profile = _profile;
            appSettings = _settings;

            // init thread pool
            ThreadPool.SetMaxThreads(appSettings.NumberOfThreads, 100);
            //
            siteStats.ClearStats();
            // Clears an earlier Abort so the new crawl's items are not skipped.
            eStopEvent.Reset();
            // Word lists are reloaded on every run, so settings changes apply to the next crawl.
            wordsChecker.Init(appSettings);

            // Set after ClearStats, which nulls it.
            siteStats.strSiteURL = profile.SiteURL;

            // consistency check
            ProcessConsistencyCheck();
            //
            ProcessLink(profile.SiteURL); // start page
        }
        //==============================================
        public void Abort()
        {
            // Queued and running items check this event and it is also passed to downloads; it
            // stays set until the next ProcessSite resets it.
            eStopEvent.Set();
        }
        //==============================================
        public bool IsWorking
        {
            // Counts queued plus running items, so it is true from the moment work is queued until
            // the last item finishes.
            get { return nJobsCount > 0; }
        }
        //==============================================
        #region Get Page Data Functions
        private delegate void ProcessPageData(PageItem page, string html);

        /// <summary>
        /// Shared body of every work item: processPageData runs only for a page newly registered in
        /// this crawl whose download succeeded with non-empty HTML.
        /// </summary>
        private void GetPageData(string strLink, ProcessPageData processPageData)
        {
            Interlocked.Increment(ref nThreadsCount);

            // WaitOne(1) waits up to one millisecond and returns true once Abort has set the
            // event, in which case the item only notifies and releases its count.
            if (!eStopEvent.WaitOne(1))
            {
                // A CheckCountLimit of -1 means no limit; with a limit of 50, no page is
                // registered once 50 are stored.
                if (profile.CheckCountLimit == -1 || siteStats.GetPageCount() < profile.CheckCountLimit)
                {
                    PageItem page = null;

                    // Returns false when the URL, after www stripping if enabled, is already
                    // stored, so a page queued twice is downloaded once.
                    if (siteStats.TryAddNewPage(strLink, appSettings.IgnoreWWW, ref page))
                    {
                        string strHTML = null;
                        Boolean blHtml = true;
                        // Fills the page's size, speed, status code and content type through ref
                        // parameters, and sets blHtml to false for non-HTML responses.
                        bool res = Helper.GetUrlContent(strLink, eStopEvent, ref strHTML, ref blHtml, ref page.Size, ref page.Speed, ref page.StatusCode, ref page.ContentType);
                        //
                        if (res)
                        {
                            if (blHtml)
                            {
                                if (!string.IsNullOrEmpty(strHTML))
                                {
                                    processPageData(page, strHTML);
                                }
                            }
                            else
                            {
                                page.Description = "Non-HTML content. Ignored.";
                            }
                        }
                        else
                        {
                            // A failed download marks the page but does not add to ErrorCount.
                            page.HasError = true;
                            page.Description = "Unable to open the URL.\n" + strLink;
                        }

                        NotifyUI(page, siteStats.GetPageCount());
                    }
                }
            }

            // Every item, including skipped and duplicate ones, posts a null page as a progress
            // tick before its count is released.
            NotifyUI(null, siteStats.GetPageCount());
            Interlocked.Decrement(ref nJobsCount);
            Interlocked.Decrement(ref nThreadsCount);
        }
        #endregion
        #region Consistency Check
        //==============================================
        private void ProcessConsistencyCheck()
        {
            if (!string.IsNullOrEmpty(profile.ConsistencyPageURL))
            {
                // Counted before queueing so IsWorking is already true while the item waits in the
                // pool.
                Interlocked.Increment(ref nJobsCount);
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessConsistencyCheckThreadProc), profile.ConsistencyPageURL);
            }
        }

        private void ProcessConsistencyCheckThreadProc(Object stateInfo)
        {
            string strLink = (string)stateInfo;

            // The consistency page is only searched for the marker; it is not analyzed and its
            // links are not followed.
            GetPageData(strLink, delegate(PageItem page, string html)
            {
                // if the page does not contain 'VerificationPassed'
                int nPos = html.IndexOf("VerificationPassed", StringComparison.CurrentCultureIgnoreCase);

                // The search ignores case under the current culture, so any casing of the marker
                // passes.
                if (nPos == -1)
                {
                    page.Description = "Consistency check failed.\nThe page does not contain 'VerificationPassed' string.";
                    page.HasError = true;
                    Interlocked.Increment(ref siteStats.ErrorCount);
                }
            });
        }
        #endregion
        #region Process Site Links
        //==============================================
        private void ProcessLink(string strLink)
        {
            try
            {
                // A quick pre-check by exact Uri equality; TryAddNewPage later applies the
                // www-aware check under lock, so duplicates queued meanwhile are still dropped. A
                // URL that Uri cannot parse throws here and reaches the catch without being queued
                // or counted.
                if (!siteStats.IsPageExists(strLink))
                {
                    Interlocked.Increment(ref nJobsCount);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessLinkThreadProc), strLink);
                }
            }
            catch
            {
                NotifyUI(null, siteStats.GetPageCount());
            }
        }

        //==============================================
        private void ProcessLinkThreadProc(Object stateInfo)
        {
            string strLink = (string)stateInfo;

            GetPageData(strLink, delegate(PageItem page, string html)
            {
                // Must run before AnalyzePage, which reads the links, scripts and ads this fills.
                page.SetPageHTML(html, appSettings.IgnoreWWW);
                // check page Google rank
                page.PageRank = GooglePageRank.GetPageRank(strLink);

                AnalyzePage(page, html);

                // process nested links
                foreach (LinkItem l in page.PageLinks)
                {
                    // Only internal links are followed, so the crawl stays on the site and ends
                    // when no new internal pages remain, the page limit is reached or Abort is
                    // called.
                    if (!l.IsExternal)
                    {
                        ProcessLink(l.AbsoluteUrl);
                    }
                }
            });
        }
        #endregion
        #region Notify UI
        private void NotifyUI(PageItem page, int nProcessed)
        {
            try
            {
                // BeginInvoke posts OnLinkProcessed to the UI thread with siteStats and the page
                // without waiting; any failure, such as an unset notifyWindow, is swallowed.
                notifyWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, OnLinkProcessed, siteStats, page);
            }
            catch
            {
            }
        }
        #endregion
        #region Analyze Page
        /// <summary>
        /// Runs every check in turn; each failure overwrites Description and adds one to
        /// ErrorCount, so a page both too big and too slow shows only the speed message but adds 2
        /// errors.
        /// </summary>
        private void AnalyzePage(PageItem page, string strHTML)
        {
            string strErr = "";

            if (page.Size > appSettings.PageSizeMax)
            {
                page.Description = "The page size is too big." +
                    "\nPage size: " + page.Size.ToString("0.00") + " kb." +
                    "\nExpected: " + appSettings.PageSizeMax + " kb max." +
                    "\nYou can set the page size limits in the 'Program Settings' dialog.";
                page.HasError = true;
                // Interlocked because several pool threads analyze pages at once.
                Interlocked.Increment(ref siteStats.ErrorCount);
            }

            if (page.Speed < appSettings.PageSpeedMin)
            {
                page.Description = "The page load speed is too slow." +
                    "\nPage speed: " + page.Speed.ToString("0.00") + " kb/sec" +
                    "\nExpected: " + appSettings.PageSpeedMin + " kb/sec min." +
                    "\nYou can set the page load speed limits in the 'Program Settings' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
            //
            if (!CheckPageAds(page.PageAds, ref strErr))
            {
                page.Description = "Unknown Google AdSense ID." +
                    "\nFound: " + strErr +
                    "\nExpected: " + profile.AdClientID +
                    "\nYou can set your Google AdSense ID in the 'Site Manager' -> 'Site Profile' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
            //
            if (!CheckPageLinks(page.PageLinks, ref strErr))
            {
                page.Description = "Unknown link(s): \n" + strErr +
                    "\nYou can manage the list of partner websites in the 'Program Settings' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
            //
            if (!CheckPageLinks(page.PageScripts, ref strErr))
            {
                page.Description = "Unknown script(s): \n" + strErr +
                    "\nYou can manage the list of partner websites in the 'Program Settings' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
            //
            if (wordsChecker.CheckText(strHTML, ref strErr))
            {
                // CheckText returns true when bad words are found, the reverse sense of the other
                // checks.
                page.Description = "Bad word(s): \n" + strErr +
                    "\nYou can manage the list of bad words in the 'Program Settings' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
            //
            if (!CheckManualRules(strHTML, ref strErr))
            {
                page.Description = "Manual check failed: \n" + strErr +
                    "\nYou can manage the list of manual rules in the 'Site Manager' -> 'Site Profile' dialog.";
                page.HasError = true;
                Interlocked.Increment(ref siteStats.ErrorCount);
            }
        }
        #endregion
        #region Helpers
        //==============================================
        private bool CheckPageAds(AdList list, ref string strErrDesc)
        {
            // An empty AdClientID turns the check off; otherwise the first ad whose client ID
            // differs, ignoring case, is reported.
            strErrDesc = "";

            if (!string.IsNullOrEmpty(profile.AdClientID))
            {
                foreach (AdItem a in list)
                {
                    if (!a.ClientID.Equals(profile.AdClientID, StringComparison.CurrentCultureIgnoreCase))
                    {
                        strErrDesc = a.ClientID;
                        return false;
                    }
                }
            }

            return true; // no ads
        }
        //==============================================
        private bool CheckPageLinks(LinkList list, ref string strErrDesc)
        {
            // Unlike the ad check, every unknown external link is collected and marked IsUnknow,
            // e.g. two give "a", a line break, a space and "b"; internal links are never flagged.
            bool blRes = true;

            strErrDesc = "";

            foreach (LinkItem l in list)
            {
                if (l.IsExternal)
                {
                    // is it partner?
                    if (!IsTrustedDomain(l.AbsoluteUrl))
                    {
                        l.IsUnknow = true;
                        strErrDesc += strErrDesc == "" ? l.AbsoluteUrl : "\r\n " + l.AbsoluteUrl;
                        blRes = false;
                    }
                }
            }

            return blRes;
        }
        //==============================================
        private bool CheckManualRules(string strHTML, ref string strErrDesc)
        {
            strErrDesc = "";

            // Direction 0 requires the pattern to match the HTML and 1 forbids a match, while any
            // other direction skips the rule; rules run in order and the first failure's label is
            // returned.
            if (!string.IsNullOrEmpty(profile.ManualRule1))
            {
                // Set before testing so a failing return carries the label; the reset at the end
                // clears it when all rules pass.
                strErrDesc = "Rule #1";
                if (profile.ManualRuleDir1 == 0 && !Helper.IsRegexpMatch(strHTML, profile.ManualRule1))
                {
                    return false;
                }
                else if (profile.ManualRuleDir1 == 1 && Helper.IsRegexpMatch(strHTML, profile.ManualRule1))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(profile.ManualRule2))
            {
                strErrDesc = "Rule #2";
                if (profile.ManualRuleDir2 == 0 && !Helper.IsRegexpMatch(strHTML, profile.ManualRule2))
                {
                    return false;
                }
                else if (profile.ManualRuleDir2 == 1 && Helper.IsRegexpMatch(strHTML, profile.ManualRule2))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(profile.ManualRule3))
            {
                strErrDesc = "Rule #3";
                if (profile.ManualRuleDir3 == 0 && !Helper.IsRegexpMatch(strHTML, profile.ManualRule3))
                {
                    return false;
                }
                else if (profile.ManualRuleDir3 == 1 && Helper.IsRegexpMatch(strHTML, profile.ManualRule3))
                {
                    return false;
                }
            }

            strErrDesc = "";
            return true;
        }
        //==============================================
        private bool IsTrustedDomain(string strURL)
        {
            // Only the host is compared: ads.googlesyndication.com passes through the
            // googlesyndication.com entry, while notfacebook.com does not match facebook.com
            // because the suffix test needs the leading dot.
            string strUrlHost = new Uri(strURL).Host;

            foreach (string strHost in appSettings.PartnerSites)
            {
                // The partner must be the URL's host or a domain above it; the path and query
                // are not searched.
                if (strUrlHost.Equals(strHost, StringComparison.OrdinalIgnoreCase) || strUrlHost.EndsWith("." + strHost, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
