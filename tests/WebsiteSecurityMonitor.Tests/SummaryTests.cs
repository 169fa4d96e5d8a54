/*
 * Checks that a PageItemInfo built from a checked PageItem exposes that page's details to a
 * property grid. It checks both the display names and the string values, in a fixed order.
 */
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace WebsiteSecurityMonitor.Tests
{
    /// <summary>
    /// The Summary pane shows a checked page's details as a property grid reads them.
    /// </summary>
    public class SummaryTests
    {
        [Fact]
        public void PageDetailsAreListedInPropertyOrder()
        {
            PageItem page = new PageItem("http://www.example.com/dir/index.html") { PageRank = 3, Size = 12.345, Speed = 40, StatusCode = "200", ContentType = "text/html" };
            page.SetPageHTML(CheckingTests.SampleHtml, true);
            PageItemInfo info = new PageItemInfo(page);

            // Properties are read through the type converter of the info object, the route a
            // property grid takes, so their order and display names are whatever that converter
            // supplies.
            PropertyDescriptorCollection properties = TypeDescriptor.GetConverter(info).GetProperties(info);

            Assert.Equal(new[] { "Page URL", "Page Rank", "Size (kb)", "Speed (kb/sec)", "Status Code", "Content Type", "Links", "Scripts", "Google Ads" },
                properties.Cast<PropertyDescriptor>().Select(p => p.DisplayName));
            Assert.Equal(new[] { "http://www.example.com/dir/index.html", "3", "12.35", "40.00   ", "200", "text/html", "1 / 2", "1 / 1", "1" },
                properties.Cast<PropertyDescriptor>().Select(p => (string)p.GetValue(info)));
        }
    }
}
