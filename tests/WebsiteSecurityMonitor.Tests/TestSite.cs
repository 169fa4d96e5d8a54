/*
 * Serves fixed responses from an HttpListener on a free loopback port, so tests can fetch HTML,
 * binary and missing pages without an outside network. The constructor picks the port, starts the
 * listener and launches a background loop that answers one request at a time until Dispose closes
 * the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WebsiteSecurityMonitor.Tests
{
    /// <summary>
    /// A small web site on 127.0.0.1: /page.html is HTML, /file.zip is binary, anything else is 404.
    /// </summary>
    sealed class TestSite : IDisposable
    {
        public const string Html = "<html><body><a href=\"about.html\">About</a></body></html>";

        private readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public TestSite()
        {
            // Binding port 0 lets the operating system pick a free port; the probe only reads that
            // number and is stopped so the HttpListener can register the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContextAsync throw, which ends the
                // loop.
                try { context = await listener.GetContextAsync(); }
                catch { return; }

                HttpListenerResponse response = context.Response;
                byte[] body = new byte[0];
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/page.html":
                        response.ContentType = "text/html; charset=utf-8";
                        body = Encoding.UTF8.GetBytes(Html);
                        break;
                    case "/file.zip":
                        response.ContentType = "application/zip";
                        body = new byte[2048];
                        break;
                    default:
                        response.StatusCode = 404;
                        response.ContentType = "text/plain";
                        break;
                }
                // For the 404 case the body stays empty, so nothing is written before closing.
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
