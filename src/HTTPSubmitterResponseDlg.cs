namespace WebsiteSecurityMonitor
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for HTTPSubmitterResponseDlg.xaml
	/// </summary>
	public partial class HTTPSubmitterResponseDlg : Window
	{
		/// <summary>
		/// Callers fill tbHeader and teContent directly; this window adds no logic.
		/// </summary>
		public HTTPSubmitterResponseDlg()
		{
			InitializeComponent();
		}
	}
}
