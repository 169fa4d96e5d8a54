/*
 * Shows a site check as a tree. AddSiteItem creates a root row for a profile, and each AddPageItem
 * copies a page's figures into a row beneath the root stored last. AddSiteItem must therefore run
 * before any page is added. Any selection change raises SelectedPageChanged, after which listeners
 * read SelectedPage.
 */
using System.Windows;
using System.Windows.Controls;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// The pages of a site check: the site as the root row, each checked page as a row under it.
    /// </summary>
    public partial class TreeListCtrl : UserControl
    {
        /// <summary>
        /// The event is registered as a bubbling routed event, so handlers can be attached on this
        /// control or on any element above it.
        /// </summary>
        public static readonly RoutedEvent SelectedPageChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedPageChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(TreeListCtrl));

        public event RoutedEventHandler SelectedPageChanged
        {
            add { AddHandler(SelectedPageChangedEvent, value); }
            remove { RemoveHandler(SelectedPageChangedEvent, value); }
        }

        /// <summary>
        /// This is the last root added; a second AddSiteItem call sends later pages to the new
        /// root.
        /// </summary>
        private TreeViewItem siteItem;

        public TreeListCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null for the site row or when nothing is selected.
        /// </summary>
        public PageItem SelectedPage
        {
            get
            {
                DataItem item = tvPages.SelectedItem as DataItem;
                return item != null ? item.Page : null;
            }
        }

        public void AddSiteItem(SiteProfile profile)
        {
            siteItem = new TreeViewItem() { Header = profile.Title + " - " + profile.SiteURL, IsExpanded = true };
            tvPages.Items.Add(siteItem);
        }

        public void AddPageItem(PageItem page)
        {
            DataItem item = new DataItem();
            // IDs count from 1 under the current root, so the third page added gets 3.
            item.ID = siteItem.Items.Count + 1;
            item.URL = page.PageUri.ToString();
            item.PageRank = page.PageRank;
            item.Size = page.Size;
            item.Speed = page.Speed;
            item.StatusCode = page.StatusCode;
            item.InternalLinks = page.PageLinks.InternalCount.ToString();
            item.ExternalLinks = page.PageLinks.ExternalCount.ToString();
            item.InternalScripts = page.PageScripts.InternalCount.ToString();
            item.ExternalScripts = page.PageScripts.ExternalCount.ToString();
            item.HasError = page.HasError;
            item.ErrorDesc = page.Description;
            // The page itself is kept so that SelectedPage can return it.
            item.Page = page;

            siteItem.Items.Add(item);
        }

        private void tvPages_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The event is raised for every change, including selecting the root row, where
            // SelectedPage gives null.
            RaiseEvent(new RoutedEventArgs(TreeListCtrl.SelectedPageChangedEvent));
        }
    }
}
