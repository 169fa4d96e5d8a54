using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace WebsiteSecurityMonitor
{
    #region object types
    

    #region IToolsHelper
    /// <summary>
    /// Lower-level operations used by site processing: fetching pages, pulling out links, scripts
    /// and ads, XML persistence and regex matching.
    /// </summary>
    interface IToolsHelper
    {
        /// <summary>
        /// Gets the content of a desired URL
        /// </summary>
        /// <param name="url"></param>
        /// <param name="strHTML"></param>
        /// <param name="isHtml">Are we dealing with an HTML page</param>
        /// <param name="nSize">Size of the request (in kb)</param>
        /// <param name="nSpeed">Speed of the request (average kb/sec)</param>
        /// <param name="strStatusCode">Status Code</param>
        /// <param name="strContentType">Content Type</param>
        /// <returns>success</returns>
        bool GetUrlContent(string url, System.Threading.ManualResetEvent eStopEvent, ref string strHTML, ref bool isHtml, ref double nSize, ref double nSpeed, ref string strStatusCode, ref string strContentType);

        /// <summary>
        /// Test if a URL is valid
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        bool IsValidURL(string url);

        /// <summary>
        /// Takes a content of a URL and returns a set of links (a href tags) to other site location
        /// </summary>
        /// <param name="strLink">base link for relative locations</param>
        /// <param name="strHTML">HTML of the base link</param>
        /// <param name="blIgnoreWWW">Ignore the prefixed 'www' if we're processing a link with/without the 'www'</param>
        /// <returns>list of site links</returns>
        LinkList ExtractLinks(string strLink, string strHTML, bool blIgnoreWWW);

        /// <summary>
        /// Takes a content of a URL and returns a set of JavaScripts on the site location
        /// </summary>
        /// <param name="strLink">base link for relative locations</param>
        /// <param name="strHTML">HTML of the base link</param>
        /// <param name="blIgnoreWWW">Ignore the prefixed 'www' if we're processing a link with/without the 'www'</param>
        /// <returns>list of site scripts</returns>
        LinkList ExtractScripts(string strLink, string strHTML, bool blIgnoreWWW);

        /// <summary>
        /// Takes a content of a URL and returns a set of google ads
        /// </summary>
        /// <param name="strHTML">HTML of the base link</param>
        /// <returns>list of adds</returns>
        AdList ExtractGoogleAds(string strHTML);

        /// <summary>
        /// Saves an object to an xml file
        /// </summary>
        /// <returns></returns>
        bool SaveToXML(Type t, object obj, string path);

        /// <summary>
        /// Loads an object from an xml file
        /// </summary>
        /// <returns></returns>
        object LoadFromXML(Type t, string path);

        /// <summary>
        /// This and StringToList convert between a list and a single string, e.g. for storing a
        /// list as one setting value.
        /// </summary>
        string ListToString(List<string> list);

        List<string> StringToList(string str);

        /// <summary>
        /// Determines if a given string matches a regexp pattern
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="strRegexp"></param>
        /// <returns></returns>
        bool IsRegexpMatch(string strText, string strRegexp);
        
    }
    #endregion

    #endregion



    #region Delegates
    /// <summary>
    /// Signature for the link processed event 
    /// </summary>
    /// <param name="siteStats"></param>
    /// <param name="page"></param>
    public delegate void OnLinkProcessedDelegate(SiteStatistics siteStats, PageItem page);
    #endregion 

    #region Enums
    /// <summary>
    /// State of a site processor
    /// </summary>
    public enum ProcessorState
    {
        /// <summary>
        /// Ready is both the idle state and the default value of this enum.
        /// </summary>
        Ready = 0,
        Starting = 1,
        /// <summary>
        /// The status bar shows text only for these four states; a new member would need its own
        /// case in UpdateStatusBar.
        /// </summary>
        Analyzing = 2,
        Stopping = 3
    }
    #endregion

}
