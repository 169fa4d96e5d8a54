/*
 * Tests round trips of AppSettings and a ProfilesList through SaveToXML and LoadFromXML. It also
 * tests the null and false answers for a missing file or folder, and the text form of lists. xUnit
 * makes a new instance for each test and disposes it afterwards. Each test therefore gets its own
 * random folder under the temp path, created in the constructor and deleted with its contents in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WebsiteSecurityMonitor.Tests
{
    /// <summary>
    /// Program Settings and the Site Manager keep their data as XML files and edit lists as text.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly ToolsHelper helper = new ToolsHelper();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SettingsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedBack()
        {
            AppSettings settings = new AppSettings() { PageSizeMax = 250, IgnoreWWW = false };
            settings.AddDefaults();
            string path = Path.Combine(folder, "Settings.xml");

            Assert.True(helper.SaveToXML(settings.GetType(), settings, path));
            AppSettings loaded = (AppSettings)helper.LoadFromXML(typeof(AppSettings), path);

            Assert.Equal(250, loaded.PageSizeMax);
            Assert.False(loaded.IgnoreWWW);
            // The lists are compared item by item, so their order must survive the round trip as
            // well.
            Assert.Equal(settings.PartnerSites, loaded.PartnerSites);
            Assert.Equal(settings.StopWords, loaded.StopWords);
        }

        [Fact]
        public void SiteProfilesAreSavedAndLoadedBack()
        {
            ProfilesList list = new ProfilesList();
            // A negative limit and a nonzero rule direction check that these values are written
            // and read back unchanged.
            list.Add(new SiteProfile() { Title = "Home", SiteURL = "http://example.com/", CheckCountLimit = -1, ManualRule2 = "<title>", ManualRuleDir2 = 1 });
            string path = Path.Combine(folder, "ProfilesList.xml");

            Assert.True(helper.SaveToXML(list.GetType(), list, path));
            SiteProfile loaded = Assert.Single((ProfilesList)helper.LoadFromXML(typeof(ProfilesList), path));

            Assert.Equal("Home", loaded.Title);
            Assert.Equal("http://example.com/", loaded.SiteURL);
            Assert.Equal(-1, loaded.CheckCountLimit);
            // AdClientID was never set, so this value is SiteProfile's default and is kept through
            // the round trip.
            Assert.Equal("pub-1234567890000000", loaded.AdClientID);
            Assert.Equal("<title>", loaded.ManualRule2);
            Assert.Equal(1, loaded.ManualRuleDir2);
        }

        [Fact]
        public void AMissingOrUnwritableFileGivesNullOrFalse()
        {
            Assert.Null(helper.LoadFromXML(typeof(ProfilesList), Path.Combine(folder, "none.xml")));
            // The folder "none" does not exist, so the writer cannot create the file.
            Assert.False(helper.SaveToXML(typeof(ProfilesList), new ProfilesList(), Path.Combine(folder, "none", "list.xml")));
        }

        [Fact]
        public void ListsAreEditedAsOneItemALine()
        {
            List<string> sites = new List<string>() { "example.com", "wikipedia.org" };

            Assert.Equal(sites, helper.StringToList(helper.ListToString(sites)));
            // Surrounding spaces, the blank line, \r\n and the trailing \n all drop out, leaving
            // the same two items.
            Assert.Equal(sites, helper.StringToList("  example.com \r\n\r\nwikipedia.org\n"));
        }
    }
}
