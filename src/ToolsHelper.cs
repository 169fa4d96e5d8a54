/*
 * Fetches a URL with HttpWebRequest. It then scans the HTML with three static patterns, one each
 * for anchor hrefs, script srcs and google_ad_client ids. Each found URL is resolved against the
 * page address and marked internal or external by host. The same helper reads and writes
 * XmlSerializer-ready objects as files, turns lists into line-per-item text and back, and tests
 * text against user patterns. Fetching, the XML methods and pattern tests report failure as false
 * or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Fetches pages, pulls links, scripts and ads out of their HTML, and keeps objects in XML
    /// files.
    /// </summary>
    class ToolsHelper : IToolsHelper
    {
        /// <summary>
        /// The url group takes a double-quoted, a single-quoted or a bare value that ends at
        /// whitespace or '&gt;'. The lazy [^&gt;]*? lets other attributes come first, as in &lt;a
        /// class="x" HREF='...'&gt;.
        /// </summary>
        static Regex LinkRegex = new Regex(@"<a\s[^>]*?href\s*=\s*(?:""(?<url>[^""]*)""|'(?<url>[^']*)'|(?<url>[^\s>]+))", RegexOptions.IgnoreCase);
        /// <summary>
        /// Same shape as LinkRegex, applied to the src of script tags, so inline scripts without
        /// src give no match.
        /// </summary>
        static Regex ScriptRegex = new Regex(@"<script\s[^>]*?src\s*=\s*(?:""(?<url>[^""]*)""|'(?<url>[^']*)'|(?<url>[^\s>]+))", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the quoted value assigned to google_ad_client in inline ad code, for example
        /// "pub-1111222233334444".
        /// </summary>
        static Regex AdClientRegex = new Regex(@"google_ad_client\s*=\s*[""'](?<id>[^""']*)[""']", RegexOptions.IgnoreCase);
        //==============================================
        public bool GetUrlContent(string url, ManualResetEvent eStopEvent, ref string strHTML, ref bool isHtml, ref double nSize, ref double nSpeed, ref string strStatusCode, ref string strContentType)
        {
            // Returns true only when the whole body was read. The ref outputs are set along the
            // way, so the status code and content type can be filled even when false comes back.
            // strHTML is left as passed unless the content is HTML.
            try
            {
                // The watch starts before the request, so the speed covers connecting and waiting
                // as well as reading.
                Stopwatch watch = Stopwatch.StartNew();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                // GetResponse throws a WebException for error statuses such as 404, and the first
                // catch handles it.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    strStatusCode = ((int)response.StatusCode).ToString();
                    strContentType = response.ContentType;

                    // The body is read in parts so that a stop request ends the download.
                    MemoryStream body = new MemoryStream();
                    byte[] buffer = new byte[8192];
                    using (Stream stream = response.GetResponseStream())
                    {
                        int nRead;
                        do
                        {
                            // WaitOne(0) only polls the event. A set event drops the partial body
                            // and returns false, leaving nSize, nSpeed and strHTML untouched.
                            if (eStopEvent.WaitOne(0))
                            {
                                return false;
                            }
                            nRead = stream.Read(buffer, 0, buffer.Length);
                            body.Write(buffer, 0, nRead);
                        }
                        while (nRead > 0);
                    }

                    // Size is in units of 1024 bytes, so a 2048-byte body gives 2.0; speed is that
                    // size per second.
                    nSize = body.Length / 1024.0;
                    nSpeed = nSize / watch.Elapsed.TotalSeconds;
                    // Any content type containing "html" counts, such as text/html or
                    // application/xhtml+xml.
                    isHtml = strContentType.IndexOf("html", StringComparison.OrdinalIgnoreCase) != -1;

                    if (isHtml)
                    {
                        // The body is decoded as UTF-8 whatever charset the content type names.
                        strHTML = Encoding.UTF8.GetString(body.ToArray());
                    }
                }

                return true;
            }
            catch (WebException e)
            {
                // An error status such as 404 still reports its code and content type.
                HttpWebResponse response = e.Response as HttpWebResponse;
                // Timeouts and failed connections carry no response, so only the false result
                // remains.
                if (response != null)
                {
                    strStatusCode = ((int)response.StatusCode).ToString();
                    strContentType = response.ContentType;
                    response.Close();
                }
            }
            catch
            {
            }

            return false;
        }
        //==============================================
        public bool IsValidURL(string url)
        {
            Uri uri;
            // Only absolute http and https addresses pass; relative paths and ftp: or mailto:
            // addresses fail.
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        //==============================================
        public LinkList ExtractLinks(string strLink, string strHTML, bool blIgnoreWWW)
        {
            return ExtractUrls(LinkRegex, strLink, strHTML, blIgnoreWWW);
        }
        //==============================================
        public LinkList ExtractScripts(string strLink, string strHTML, bool blIgnoreWWW)
        {
            return ExtractUrls(ScriptRegex, strLink, strHTML, blIgnoreWWW);
        }
        //==============================================
        private LinkList ExtractUrls(Regex regex, string strLink, string strHTML, bool blIgnoreWWW)
        {
            LinkList list = new LinkList();
            // An invalid or relative page address throws here, and nothing in this method catches
            // it.
            Uri baseUri = new Uri(strLink);
            string strBaseHost = GetHost(baseUri, blIgnoreWWW);

            foreach (Match m in regex.Matches(strHTML))
            {
                Uri uri;
                if (!Uri.TryCreate(baseUri, WebUtility.HtmlDecode(m.Groups["url"].Value.Trim()), out uri) || !IsValidURL(uri.AbsoluteUri))
                {
                    // mailto:, javascript: and other links that are not web pages
                    continue;
                }

                LinkItem item = new LinkItem();
                // The #fragment is dropped: page#top is the page itself.
                item.AbsoluteUrl = uri.GetLeftPart(UriPartial.Query);
                item.IsExternal = !string.Equals(GetHost(uri, blIgnoreWWW), strBaseHost, StringComparison.OrdinalIgnoreCase);

                if (item.IsExternal)
                {
                    list.ExternalCount++;
                }
                else
                {
                    list.InternalCount++;
                }
                // Duplicates are kept, so a URL linked twice adds two items and is counted twice.
                list.Add(item);
            }

            return list;
        }
        //==============================================
        private static string GetHost(Uri uri, bool blIgnoreWWW)
        {
            string strHost = uri.Host;
            return blIgnoreWWW && strHost.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? strHost.Substring(4) : strHost;
        }
        //==============================================
        public AdList ExtractGoogleAds(string strHTML)
        {
            AdList list = new AdList();

            foreach (Match m in AdClientRegex.Matches(strHTML))
            {
                // Each match gives one item in page order; an id that appears twice is listed
                // twice.
                list.Add(new AdItem() { ClientID = m.Groups["id"].Value });
            }

            return list;
        }
        //==============================================
        public bool SaveToXML(Type t, object obj, string path)
        {
            try
            {
                // The file is written for type t, and LoadFromXML needs that same type to read it
                // back.
                XmlSerializer serializer = new XmlSerializer(t);
                // The file is created or overwritten; a missing folder throws, which gives false.
                using (StreamWriter writer = new StreamWriter(path))
                {
                    serializer.Serialize(writer, obj);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        //==============================================
        public object LoadFromXML(Type t, string path)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(t);
                using (StreamReader reader = new StreamReader(path))
                {
                    // A missing file and XML that does not fit type t both give null, so a caller
                    // cannot tell the two apart.
                    return serializer.Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }
        }
        //==============================================
        public string ListToString(List<string> list)
        {
            return string.Join(Environment.NewLine, list);
        }
        //==============================================
        public List<string> StringToList(string str)
        {
            // Splitting on '\r' and '\n' separately makes \r\n leave an empty piece. That piece is
            // dropped along with blank lines after trimming, so "  a \r\n\r\nb\n" gives [a, b].
            return str.Split(new char[] { '\r', '\n' }).Select(s => s.Trim()).Where(s => s != "").ToList();
        }
        //==============================================
        public bool IsRegexpMatch(string strText, string strRegexp)
        {
            try
            {
                // The user's rule text is tested as a case-sensitive pattern with default options.
                return Regex.IsMatch(strText, strRegexp);
            }
            catch (ArgumentException)
            {
                // an invalid pattern
                return false;
            }
        }
    }
}
