/*
 * Holds program settings with constructor defaults and saves them as Settings.xml through the XML
 * helper, in a WSM folder under the user's application data directory. SiteProcessor reads the
 * thread count, size and speed limits, IgnoreWWW and the partner list, while StopWordsChecker
 * reads CheckInappropriateContent and StopWords. Both lists start empty until AddDefaults fills
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace WebsiteSecurityMonitor
{
    public partial class AppSettings
    {
        public int NumberOfThreads
        {
            get;
            set;
        }
        /// <summary>
        /// Upper bound in kilobytes; a page whose measured Size exceeds it, e.g. 620.5 against 500,
        /// is reported as too big.
        /// </summary>
        public int PageSizeMax
        {
            get;
            set;
        }
        /// <summary>
        /// Lower bound in kilobytes per second; a page measured below it, e.g. 0.8 against 1, is
        /// reported as too slow.
        /// </summary>
        public int PageSpeedMin
        {
            get;
            set;
        }
        public bool IgnoreWWW
        {
            get;
            set;
        }
        /// <summary>
        /// Host names of trusted external sites; a link passes when its host equals an entry or
        /// ends with a dot plus the entry.
        /// </summary>
        public List<string> PartnerSites
        {
            get;
            set;
        }
        public List<string> StopWords
        {
            get;
            set;
        }
        public bool CheckInappropriateContent
        {
            get;
            set;
        }
        //==============================================
        public AppSettings()
        {
            FollowDepthLimit = 10;
            NumberOfPageLimit = 1000;
            NumberOfThreads = 10;
            PageSizeMax = 500;
            PageSpeedMin = 1;
            IgnoreWWW = true;
            CheckInappropriateContent = true;

            PartnerSites = new List<string>();
            StopWords = new List<string>();
        }
        //==============================================
        public void AddDefaults()
        {
            // partners
            PartnerSites.Add("vendor-home.example");
            // Entries are appended with no duplicate check, so a second call lists each host
            // twice.
            PartnerSites.Add("googlesyndication.com");
            PartnerSites.Add("googleadservices.com");
            PartnerSites.Add("feedburner.google.com");
            PartnerSites.Add("static.addtoany.com");
            PartnerSites.Add("wikipedia.org");
            PartnerSites.Add("facebook.com");
            PartnerSites.Add("twitter.com");
            PartnerSites.Add("feedburner.com");

            // words stop list
            StopWords.Add("my personal email address");
            StopWords.Add("my personal phone number");
            StopWords.Add("my admin password");
        }
        //==============================================
        static IToolsHelper Helper= new ToolsHelper(); 
        //==============================================
        static string strPath = GetDataDirectory() + "\\Settings.xml";
        //==============================================
        public static string GetDataDirectory()
        {
            string appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WSM");

            // The folder is created only when absent; because strPath is built by a static
            // initializer, this already happens on the class's first use.
            if (Directory.Exists(appDataPath) == false)
            {
                Directory.CreateDirectory(appDataPath);
            }

            return appDataPath;
        }
        //==============================================
        public static bool SaveSettings(AppSettings appSettings)
        {
            return Helper.SaveToXML(appSettings.GetType(), appSettings, strPath);
        }
        //==============================================
        public static AppSettings LoadSettings()
        {
            // The helper's result is cast directly, so anything other than an AppSettings or null
            // throws InvalidCastException.
            return (AppSettings)Helper.LoadFromXML(typeof(AppSettings), strPath);
        }
    }
}
