/*
 * A list of LinkItem with two separate counters that start at zero; the list's own methods do not
 * update them.
 */
using System.Collections.Generic;

namespace WebsiteSecurityMonitor
{
    public class LinkList : List<LinkItem>
    {
        public int InternalCount { get; set; }
        public int ExternalCount { get; set; }

        public LinkList()
        {
            InternalCount = 0;
            ExternalCount = 0;
        }
    }
}
