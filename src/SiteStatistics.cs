/*
 * Holds one crawl's results: the site URL, every registered page, and warning and error counters
 * that are public fields updated elsewhere. Each method here locks sitePages, so pool threads can
 * query and add pages at the same time.
 */
using System;
using System.Collections.Generic;


namespace WebsiteSecurityMonitor
{
    #region Supporting Classes
    public class AdList : List<AdItem>
    {
    }
    #endregion
    //--------------------------
    public class SiteStatistics
    {
        public string strSiteURL;
        public List<PageItem> sitePages = new List<PageItem>();
        public int                  WarningCount;
        public int                  ErrorCount;
        //
        private IToolsHelper Helper= new ToolsHelper(); 
        //=============================================
        public void ClearStats()
        {
            lock (sitePages)
            {
                strSiteURL = null;
                sitePages.Clear();
                WarningCount = 0;
                ErrorCount = 0;
            }
        }
        //==============================================
        public bool IsPageExists(string strURL)
        {
            bool blRes = false;
            Uri url = new Uri(strURL);

            lock (sitePages)
            {
                // Exact Uri equality with no www handling.
                blRes = sitePages.Exists(p => p.PageUri.Equals(url));
            }
            return blRes;
        }
        //==============================================
        public bool TryAddNewPage(string strURL, bool blIgnoreWWW, ref PageItem page)
        {
            bool blRes = false;
            Uri url_new = new Uri(strURL);
            string url1 = blIgnoreWWW ? url_new.AbsoluteUri.Replace("www.", "") : url_new.AbsoluteUri;
            //
            Predicate<PageItem> FindFunc = delegate(PageItem p)
            {
                string url2 = blIgnoreWWW ? p.PageUri.AbsoluteUri.Replace("www.", "") : p.PageUri.AbsoluteUri;
                return url1 == url2;
            };
            
            // Find and Add share one lock, so two threads given the same URL cannot both add it;
            // the later one gets the stored page through page and a false result.
            lock (sitePages)
            {
                page = sitePages.Find(FindFunc);

                if (page == null)
                {
                    page = new PageItem(strURL);
                    sitePages.Add(page);
                    blRes = true; // new page!
                }
            }

            return blRes;
        }
        //==============================================
        public int GetPageCount()
        {
            int nCount = 0;

            lock (sitePages)
            {
                nCount = sitePages.Count;
            }

            return nCount;
       }
    }
}
