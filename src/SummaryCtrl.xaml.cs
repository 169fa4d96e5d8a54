/*
 * Dockable pane that shows a selected page's properties in the grid through a PageItemInfo
 * wrapper, plus its URL and description; passing null clears all three.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock;


namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Interaction logic for SummaryCtrl.xaml
    /// </summary>
    public partial class SummaryCtrl : DockableContent
    {
        public SummaryCtrl()
        {
            InitializeComponent();
        }
        public void SetPage(PageItem page)
        {
            if (page != null)
            {
                pgSummary.Instance = new PageItemInfo(page);
                tbUrl.Text = page.PageUri.ToString();
                tbDescription.Text = page.Description;
            }
            else
            {
                pgSummary.Instance = null;
                tbUrl.Text = null;
                tbDescription.Text = null;
            }
        }
    }
}
