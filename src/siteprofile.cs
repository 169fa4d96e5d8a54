/*
 * Site profile records and their storage. SiteProfile holds per-site options and three manual rule
 * strings, each paired with an integer direction. ProfilesList saves and loads the whole list as a
 * single XML file in the data directory through the tools helper.
 */
using System.Collections.Generic;

namespace WebsiteSecurityMonitor
{   
    public class SiteProfile
    {
        public string Title { get; set; }
        
        public string SiteURL { get; set; }
        
        public int CheckCountLimit { get; set; }
        
        public string AdClientID { get; set; }

        public string ConsistencyPageURL { get; set; }

        public string ManualRule1 { get; set; }
        
        public int ManualRuleDir1 { get; set; }

        public string ManualRule2 { get; set; }
        
        public int ManualRuleDir2 { get; set; }

        public string ManualRule3 { get; set; }
        
        public int ManualRuleDir3 { get; set; }

        public SiteProfile()
        {
            // New profiles start with the URL scheme already filled in and a default ad client id.
            SiteURL = "http://";
            AdClientID = "pub-1234567890000000";
        }
    }

    public class ProfilesList : List<SiteProfile>
    {
        static public bool SaveList(ProfilesList list)
        {
            return Helper.SaveToXML(list.GetType(), list, strPath);
        }

        static public ProfilesList LoadList()
        {
            return (ProfilesList)Helper.LoadFromXML(typeof(ProfilesList), strPath);
        }

        static private IToolsHelper Helper = new ToolsHelper();
        /// <summary>
        /// The path is built once when the type is initialized, so a later change to the data
        /// directory is not picked up.
        /// </summary>
        static private string strPath = AppSettings.GetDataDirectory() + "\\ProfilesList.xml";
    }
}
