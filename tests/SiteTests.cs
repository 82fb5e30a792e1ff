/*
 * Starts the test01 site under fastcgi-mono-server4 behind nginx and fetches its pages over HTTP.
 * SiteHost is a class fixture, so both tests share one server pair, started once and killed after
 * them, and one cookie container, so cookies set by a response go with later requests. The tests
 * check the rendered template and its image links, that each image buffer is served once, and that
 * a template path outside the site and a missing imgbin give nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace DriverTests
{
    /// <summary>
    /// Serves test01 with fastcgi-mono-server4 behind nginx on free loopback ports.
    /// </summary>
    public class SiteHost : IDisposable
    {
        readonly Process fastcgi;
        readonly Process nginx;
        public readonly string Url;
        public readonly CookieContainer Cookies = new CookieContainer();

        public SiteHost()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the folder holding QData.sln; trimming '/' makes
            // GetDirectoryName return the parent, and with no such folder it ends at null and
            // Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "QData.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string site = Path.Combine(root, "test01");
            // Each FreePort call binds port 0 so the system picks an unused loopback port, then
            // releases it for the server.
            int web = FreePort(), fcgi = FreePort();
            Url = "http://127.0.0.1:" + web + "/";

            ProcessStartInfo fs = new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + site + " /socket=tcp:127.0.0.1:" + fcgi);
            fs.UseShellExecute = false;
            // MONO_IOMAP=all lets Mono match file names regardless of case and path separators.
            fs.EnvironmentVariables["MONO_IOMAP"] = "all";
            fastcgi = Process.Start(fs);

            string conf = Path.Combine(Path.GetTempPath(), "test01-nginx" + web + ".conf");
            // nginx.conf is copied with its fixed ports and pid file replaced by the chosen ones,
            // one config per web port.
            File.WriteAllText(conf, File.ReadAllText(Path.Combine(site, "nginx.conf"))
                .Replace("127.0.0.1:8080", "127.0.0.1:" + web)
                .Replace("127.0.0.1:9000", "127.0.0.1:" + fcgi)
                .Replace("/tmp/test01-nginx.pid", conf + ".pid"));
            nginx = Process.Start(new ProcessStartInfo("nginx", "-p " + site + "/ -c " + conf + " -e stderr") { UseShellExecute = false });

            // The first request waits while ASP.NET starts and compiles the page.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    Get("WebForm1.aspx?xml=none");
                    return;
                }
                catch (WebException)
                {
                    // If the site never answers within 120 tries the constructor returns anyway,
                    // and the tests then fail on their own requests.
                    Thread.Sleep(1000);
                }
            }
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public byte[] Get(string path, out string contentType)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url + path);
            req.CookieContainer = Cookies;
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                res.GetResponseStream().CopyTo(ms);
                contentType = res.ContentType;
                return ms.ToArray();
            }
        }

        public string Get(string path)
        {
            string type;
            return Encoding.UTF8.GetString(Get(path, out type));
        }

        public void Dispose()
        {
            foreach (Process p in new Process[] { nginx, fastcgi })
            {
                // kill sends the default termination signal; each process then gets up to 10
                // seconds to exit, nginx first.
                Process.Start("kill", p.Id.ToString()).WaitForExit();
                p.WaitForExit(10000);
            }
        }
    }

    public class SiteTests : IClassFixture<SiteHost>
    {
        readonly SiteHost host;

        public SiteTests(SiteHost host)
        {
            this.host = host;
        }

        [Fact]
        public void PageShowsTheTemplateAndEachImageIsServedOnce()
        {
            string page = host.Get("WebForm1.aspx");
            Assert.Contains("<h2>学生成绩单</h2>", page);
            MatchCollection links = Regex.Matches(page, "<img src=\"(QImg.aspx\\?type=(\\w+)&imgbin=QImg\\d+)\">");
            Assert.Equal(4, links.Count);
            // Expected leading bytes of the four images in page order; the Compress link is
            // expected to be a bitmap. Code page 28591 maps each byte to the character of the same
            // value, so bytes compare one for one.
            string[] magic = { "\xFF\xD8", "BM", "GIF", "BM" };
            for (int i = 0; i < links.Count; i++)
            {
                string type, again;
                byte[] body = host.Get(links[i].Groups[1].Value, out type);
                Assert.StartsWith(magic[i], Encoding.GetEncoding(28591).GetString(body));
                Assert.Equal(links[i].Groups[2].Value == "Compress" ? "image/Bmp" : "image/" + links[i].Groups[2].Value, type);
                // A second fetch of the same link is empty: each buffer is served only once.
                Assert.Empty(host.Get(links[i].Groups[1].Value, out again));
            }
        }

        [Fact]
        public void TemplateOutsideTheFolderAndMissingImgbinGiveNothing()
        {
            string outside = Path.Combine(Path.GetTempPath(), "qsite" + Guid.NewGuid().ToString("n") + ".xml");
            File.WriteAllText(outside, "<report><text>OUTSIDE</text></report>");
            // The many ../ climb to the root before the absolute temp path, and the page must not
            // render that file.
            Assert.DoesNotContain("OUTSIDE", host.Get("WebForm1.aspx?xml=../../../../../../../../.." + outside));
            Assert.Equal(string.Empty, host.Get("QImg.aspx"));
        }
    }
}
