/*
 * Builds a read-only, all-string snapshot of one PageItem for property display. DisplayName and
 * Category attributes label and group each property, and PropertySorter orders them by
 * PropertyOrder. The constructor copies the values once, so later changes to the PageItem are not
 * reflected.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;

namespace WebsiteSecurityMonitor
{
    [DisplayName("Page Details")]
    [TypeConverter(typeof(PropertySorter))]
    class PageItemInfo
    {
        /// <summary>
        /// PropertyOrder values are numbered by group: 10s for Main, 20s for HTTP Details, 40s for
        /// Resources and 50s for Misc, which leaves room to insert properties inside a group.
        /// </summary>
        [DisplayName("Page URL")]
        [Category("Main")]
        [PropertyOrder(10)]
        public string PageURL { get; set; }

        [DisplayName("Page Rank")]
        [PropertyOrder(11)]
        [Category("Main")]
        public string PageRank { get; set; }

        [PropertyOrder(12)]
        [DisplayName("Size (kb)")]
        [Category("Main")]
        public string Size { get; set; }

        [PropertyOrder(13)]
        [Category("Main")]
        [DisplayName("Speed (kb/sec)")]
        public string Speed { get; set; }

        // http

        [PropertyOrder(20)]
        [Category("HTTP Details")]
        [DisplayName("Status Code")]
        public string StatusCode { get; set; }

        [DisplayName("Content Type")]
        [PropertyOrder(21)]
        [Category("HTTP Details")]
        public string ContentType { get; set; }

        [Category("Resources")]
        [PropertyOrder(40)]
        [DisplayName("Links")]
        public string Links { get; set; }

        [Category("Resources")]
        [DisplayName("Scripts")]
        [PropertyOrder(41)]
        public string Scripts { get; set; }

        [PropertyOrder(50)]
        [DisplayName("Google Ads")]
        [Category("Misc")]
        public string GoogleAds { get; set; }
        
        /// <summary>
        /// Link and script collections are reduced to counts in the form "external / internal". For
        /// example, 3 external and 12 internal links give "3 / 12". Each collection is walked
        /// twice, once per filter.
        /// </summary>
        public PageItemInfo(PageItem page)
        {
            PageURL = page.PageUri.ToString();
            PageRank = page.PageRank.ToString();
            // The custom format rounds to two decimals, so a size of 12.5 shows as "12.50".
            Size = page.Size.ToString("0.00");
            // The literal spaces in this custom format are appended to the text, so 8.1 becomes
            // "8.10" followed by three spaces.
            Speed = page.Speed.ToString("0.00   ");
            StatusCode = page.StatusCode;
            ContentType = page.ContentType;

            int nExternalLinks = page.PageLinks.Where(link => link.IsExternal).Count();
            int nInternalLinks = page.PageLinks.Where(link => !link.IsExternal).Count();
            Links = string.Format("{0} / {1}", nExternalLinks, nInternalLinks);

            int nExternalScripts = page.PageScripts.Where(link => link.IsExternal).Count();
            int nInternalScripts = page.PageScripts.Where(link => !link.IsExternal).Count();
            Scripts = string.Format("{0} / {1}", nExternalScripts, nInternalScripts);

            // Only the number of ads is shown, not the ads themselves.
            GoogleAds = page.PageAds.Count.ToString();
        }
    }
}
