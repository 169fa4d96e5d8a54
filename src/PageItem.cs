/*
 * Holds one crawled page's address, download measurements, analysis result and the links, scripts
 * and ads extracted from its HTML.
 */
using System;


namespace WebsiteSecurityMonitor
{
    //--------------------------
    public class PageItem
    {
        public Uri PageUri;
        public string StatusCode = "";
        public string ContentType = "";
        public int PageRank;
        public double Size; // in Kb
        public double Speed; // Kb/sec
        public bool HasError;
        public string Description;
        public LinkList PageLinks = new LinkList();
        public LinkList PageScripts = new LinkList();
        public AdList PageAds = new AdList();
        //
        private IToolsHelper Helper = new ToolsHelper(); 
        //=============================================
        public PageItem(string url)
        {
            // Throws when url cannot be parsed as an absolute URI.
            PageUri = new Uri(url);
        }
        //==============================================
        public void SetPageHTML(string strHTML, bool IgnoreWWW)
        {
            lock (PageLinks)
            {
                // The three lists are replaced, not appended to, on each call.
                PageLinks = Helper.ExtractLinks(PageUri.ToString(), strHTML, IgnoreWWW);
                PageScripts = Helper.ExtractScripts(PageUri.ToString(), strHTML, IgnoreWWW);
                PageAds = Helper.ExtractGoogleAds(strHTML);
            }
        }
    }
}
