using AvalonDock;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Interaction logic for LinksCtrl.xaml
    /// </summary>
    public partial class LinksCtrl : DockableContent
    {
        public LinksCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the links of a page; null clears the list.
        /// </summary>
        public void SetPageData(LinkList list)
        {
            lvLinks.ItemsSource = list;
        }
    }
}
