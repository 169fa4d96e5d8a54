/*
 * Row model for one page result: numeric rank, size and speed, link and script fields held as
 * strings, an error flag with its text, and the source PageItem.
 */
namespace WebsiteSecurityMonitor
{
    public class DataItem
    {
        public int ID { get; set; }
        
        public string URL { get; set; }

        public int PageRank { get; set; }

        public double Size { get; set; }

        public double Speed { get; set; }

        public string StatusCode { get; set; }

        public string InternalLinks { get; set; }

        public string ExternalLinks { get; set; }

        public string InternalScripts { get; set; }

        public string ExternalScripts { get; set; }

        /// <summary>
        /// HasError and ErrorDesc are set independently; nothing here keeps them consistent.
        /// </summary>
        public bool HasError { get; set; }
        
        public string ErrorDesc { get; set; }
    
        public PageItem Page { get; set; }
    }
}
