using System.Windows;
using System.Windows.Threading;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
