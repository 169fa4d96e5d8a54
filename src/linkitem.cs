/*
 * Holds one link's absolute URL with IsExternal and IsUnknow flags; a new item has a null URL and
 * both flags false.
 */
using System.Windows;


namespace WebsiteSecurityMonitor
{
    public class LinkItem
    {
        public string AbsoluteUrl { get; set; }

        public bool IsExternal { get; set; }
        
        public bool IsUnknow { get; set; }

        public LinkItem()
        {
            AbsoluteUrl = null;
            IsExternal = false;
            IsUnknow = false;
        }
    }   
}
