/*
 * Shows the about window, filling its text block with the running assembly's version number.
 */
using System.Reflection;
using System.Windows;

namespace WebsiteSecurityMonitor
{
    public partial class AboutDlg : Window
    {
        public AboutDlg()
        {
            InitializeComponent();

            tbVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
