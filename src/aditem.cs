namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// An AdSense ad unit found on a page, with the client id written in its code.
    /// </summary>
    public class AdItem
    {
        public string ClientID { get; set; }
    }
}
