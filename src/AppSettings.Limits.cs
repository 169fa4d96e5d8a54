/*
 * Extends the partial settings class with two integer limits, follow depth and number of pages.
 */
namespace WebsiteSecurityMonitor
{
    public partial class AppSettings
    {
        public int FollowDepthLimit { get; set; }
        public int NumberOfPageLimit { get; set; }
    }
}
