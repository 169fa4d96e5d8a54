// Stand-in for Google's toolbar PageRank lookup: that service no longer exists and nothing
// served here can compute a rank, so every page gets 0 (no rank known).
namespace WebsiteSecurityMonitor
{
    public static class GooglePageRank
    {
        public static int GetPageRank(string url)
        {
            return 0;
        }
    }
}
