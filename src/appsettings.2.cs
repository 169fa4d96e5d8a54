using System;
using System.Collections.Generic;
using System.IO;

namespace WebsiteSecurityMonitor
{
    public class AppSettings
    {
        public int NumberOfThreads { get; set; }
        public int FollowDepthLimit { get; set; }
        public int NumberOfPageLimit { get; set; }
        public int PageSizeMax { get; set; }
        public int PageSpeedMin { get; set; }
        public List<string> PartnerSites { get; set; }
        public List<string> StopWords { get; set; }
        public bool IgnoreWWW { get; set; }
        public bool CheckInappropriateContent { get; set; }        

        /// <summary>
        /// Defaults for a first run: depth 10, 1000 pages, 10 threads, size limit 100 kb, speed
        /// floor 5 kb/sec.
        /// </summary>
        public AppSettings()
        {
            FollowDepthLimit = 10;
            NumberOfPageLimit = 1000;
            NumberOfThreads = 10;
            PageSizeMax = 100;
            PageSpeedMin = 5;
            PartnerSites = new List<string>();
            StopWords = new List<string>();

            CheckInappropriateContent = false;
        }                     

        /// <summary>
        /// Serialized to Settings.xml in the data directory; the result is whatever
        /// Helper.SaveToXML reports.
        /// </summary>
        public static bool SaveSettings(AppSettings settings)
        {
            string strApplicationDataPath = AppSettings.GetDataDirectory();
            string strPath = strApplicationDataPath + "\\Settings.xml";
            return Helper.SaveToXML(settings.GetType(), settings, strPath);
        }

        /// <summary>
        /// A fresh instance is built only to supply the type; its default values are not what gets
        /// returned.
        /// </summary>
        public static AppSettings LoadSettings()
        {
            string strApplicationDataPath = AppSettings.GetDataDirectory();
            string strPath = strApplicationDataPath + "\\Settings.xml";
            AppSettings s = new AppSettings();
            return (AppSettings)Helper.LoadFromXML(s.GetType(), strPath);            
        }

        /// <summary>
        /// Creates the folder under the user's ApplicationData on first call, so callers can write
        /// into it right away.
        /// </summary>
        public static string GetDataDirectory()
        {
            string strApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            strApplicationDataPath += "\\Website Security Monitor";

            if (!Directory.Exists(strApplicationDataPath))
            {
                Directory.CreateDirectory(strApplicationDataPath);
            }

            return strApplicationDataPath;
        }

        static private IToolsHelper Helper = new ToolsHelper();
    }
}
