/*
 * Sends one HTTP request built from the window's controls and shows the reply in a second dialog.
 * Button_Click passes the URL text to GetUrlContent, which fills header and content only for a
 * text response. Any failure, including error statuses that GetResponse throws for, is shown in a
 * message box and returns false, so no dialog opens.
 */
namespace WebsiteSecurityMonitor
{
	using System;
	using System.Data;
	using System.IO;
	using System.Net;
	using System.Linq;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for HTTPSubmitterDlg.xaml
	/// </summary>
	public partial class HTTPSubmitterDlg : Window
	{
		public HTTPSubmitterDlg()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			string header = "";
			string content = "";
			if (GetUrlContent(tbUrl.Text, ref header, ref content))
			{
				var dlg = new HTTPSubmitterResponseDlg()
				{
					tbHeader = { Text = header }, 
					teContent = { Text = content }
				};

				dlg.ShowDialog();
			}
		}

		public bool GetUrlContent(string url, ref string header, ref string content)
		{
			try
			{
				// This is a static setting, so it affects every later request in the process:
				// bodies go out without waiting for a 100-Continue reply.
				System.Net.ServicePointManager.Expect100Continue = false;

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = this.cbMethod.Text;
				request.UserAgent = this.cbUserAgent.Text;
				request.AllowAutoRedirect = true;
				request.MaximumAutomaticRedirections = 4;
				request.Credentials = CredentialCache.DefaultCredentials;

				if (!string.IsNullOrEmpty(tbRequestHeaders.Text))
				{
					// Each line must be a "Name: value" pair; a malformed or restricted header
					// makes Add throw, which ends the request.
					string[] lines = tbRequestHeaders.Text.Trim().Replace("\r\n", "\n").Split('\n');

					foreach (string line in lines)
					{
						request.Headers.Add(line);
					}
				}

				if (!string.IsNullOrEmpty(tbRequestContent.Text))
				{
					request.ContentType = cbContentType.Text; 
					// This is the UTF-8 byte count, matching the bytes written below, so "é"
					// counts as 2.
					request.ContentLength = Encoding.UTF8.GetByteCount(tbRequestContent.Text);

					using ( Stream postData = request.GetRequestStream() )
					{
						// re: UTF8, see http://stackoverflow.com/questions/8439512/set-charset-when-posting-to-webservice
						byte[] bytes = System.Text.UTF8Encoding.UTF8.GetBytes(tbRequestContent.Text);
						postData.Write(bytes, 0, bytes.Length);
					}
				}

				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					//  content_type=(text/html; charset=UTF-8)
					string contentType = response.ContentType.Trim().ToLower(); //Content-Type: text/html; charset=UTF-8

					// This is a substring test: "text/html; charset=UTF-8" passes, while
					// "application/json" throws.
					bool isText = contentType.Contains("text");

					if (!isText)
						throw new Exception("Non-HTML Content.");

					header = response.Headers.ToString();

					using (Stream stream = response.GetResponseStream())
					{
						using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
						{
							// The body is decoded as UTF-8, whatever charset the header names.
							content = reader.ReadToEnd();
						}
					}
				}

				return true;
			}
			catch (Exception error)
			{
				MessageBox.Show(error.Message);
			}

			return false;
		}
	}
}
