/*
 * Shows the message of an unhandled dispatcher exception and sets Handled, so WPF does not end the
 * application over it.
 */
using System.Windows;
using System.Windows.Threading;

namespace WebsiteSecurityMonitor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
            e.Handled = true;
        }
    }
}
