/*
 * The fixture starts one HTTP server per test class on a free loopback port and makes a
 * RecordingProxy the process-wide default proxy. Every library web request is then answered from
 * files the tests write into its folder, and the URLs asked for are recorded. Server tests drive
 * clsNetwork against those files; local tests use only loopback sockets and name resolution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ElvoRix.Stubs;
using Xunit;

namespace ElvoRix.Tests
{
    /// <summary>
    /// The vendor's server stand-in, started once on a free loopback port, serving a folder that the
    /// tests write. The proxy setting sends the library's URLs to it.
    /// </summary>
    public class VendorServerFixture : IDisposable
    {
        /// <summary>
        /// A GUID keeps the folder unique, and Dispose removes it with everything the server wrote.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public readonly RecordingProxy Proxy;
        private readonly VendorServer _server;

        public VendorServerFixture()
        {
            var port = FreePort();
            Directory.CreateDirectory(Folder);
            _server = new VendorServer(port, Folder);
            _server.Start();
            // DefaultWebProxy is process-wide, so it applies to every WebRequest made without its
            // own proxy, in every test.
            WebRequest.DefaultWebProxy = Proxy = new RecordingProxy("http://127.0.0.1:" + port);
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped again so the server
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Writes a file at a path of the served folder, or deletes it when content is null.
        /// </summary>
        public string Serve(string path, string content)
        {
            var file = Path.Combine(Folder, path);
            // Parent folders are created so nested paths like "mobil/konfigurator/version.txt" can
            // be served.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Null deletes the file, so the server answers 404 for that path.
            if (content == null)
                File.Delete(file);
            else
                File.WriteAllText(file, content);
            return file;
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// The proxy setting that sends requests to the stand-in, recording the URLs asked for.
    /// </summary>
    public class RecordingProxy : WebProxy, IWebProxy
    {
        public readonly List<Uri> Asked = new List<Uri>();

        public RecordingProxy(string address) : base(address) { }

        /// <summary>
        /// Re-listing IWebProxy in the base list lets this explicit method replace WebProxy's own
        /// mapping. Requests calling through the interface are recorded here, then routed by the
        /// base class.
        /// </summary>
        Uri IWebProxy.GetProxy(Uri destination)
        {
            Asked.Add(destination);
            return GetProxy(destination);
        }
    }

    public class clsNetworkServerTests : IClassFixture<VendorServerFixture>
    {
        private readonly VendorServerFixture _server;
        /// <summary>
        /// xUnit builds a new test object for each test, so every test starts with a fresh
        /// clsNetwork while sharing the fixture.
        /// </summary>
        private readonly clsNetwork _network = new clsNetwork();

        public clsNetworkServerTests(VendorServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void CheckHttpsFallsBackToHttpAndTriesHttpsAgainOnTheNextCheck()
        {
            // Precondition: Ssl3 is not among the enabled protocols.
            Assert.Equal(0, (int)(ServicePointManager.SecurityProtocol & SecurityProtocolType.Ssl3));
            // Over the proxy an HTTPS request becomes CONNECT; the server parses no form for it,
            // "what" is null, and it answers 400. That failure is what leads to the fallback to
            // http.
            _network.CheckHttps();

            Assert.False(_network._bUseHttps);
            Assert.Equal("http://", _network._sHttp);
            Assert.Equal("http://config.vendor.example/x.php", _network.GetUrl("config.vendor.example/x.php"));

            // Clearing the log shows that the next check asks the https URL again rather than
            // keeping http.
            _server.Proxy.Asked.Clear();
            _network.CheckHttps();
            Assert.Equal("https://config.vendor.example/mobil/httporhttps.php", _server.Proxy.Asked[0].ToString());
            Assert.False(_network._bUseHttps);
        }

        [Fact]
        public void SetBoxOnlineStatusRecordsTheBoxAndAReportAgainReplacesIt()
        {
            _network.CheckHttps();
            _network.SetBoxOnlineStatus("box7", "2.1.0", "15");
            _network.SetBoxOnlineStatus("box8", "2.0.0", "3");
            _network.SetBoxOnlineStatus("box7", "2.2.0", "16");

            // The server drops box7's earlier line and appends the new one, so box8 comes first.
            Assert.Equal(new[] { "box8;2.0.0;3", "box7;2.2.0;16" }, File.ReadAllLines(Path.Combine(_server.Folder, "boxes.txt")));
        }

        [Fact]
        public void GetKeysReturnsTheKeysFileOrNothing()
        {
            _network.CheckHttps();
            _server.Serve("keys.txt", "KEY1=abc\nKEY2=def\n");
            Assert.Equal("KEY1=abc\nKEY2=def\n", _network.GetKeys());

            _server.Serve("keys.txt", null);
            // A missing file gives a 404, which GetKeys turns into "".
            Assert.Equal("", _network.GetKeys());
        }

        [Fact]
        public void CheckUpdateAndCheckMyUpdateReadTheirOwnVersionFile()
        {
            // Lines starting with "#" are ignored even when they hold "version=" or "datum=". Each
            // method reads its own path.
            _server.Serve("mobil/pi/pi_config/update/version.txt", "# version=0.0.1\r\nversion=2.3.4\r\ndatum=01.12.2026\r\n");
            _server.Serve("mobil/konfigurator/version.txt", "version=1.5.0\r\n#datum=x\r\ndatum=02.12.2026\r\n");
            Assert.Equal(new[] { "2.3.4", "01.12.2026" }, _network.CheckUpdate());
            Assert.Equal(new[] { "1.5.0", "02.12.2026" }, _network.CheckMyUpdate());

            _server.Serve("mobil/pi/pi_config/update/version.txt", null);
            _server.Serve("mobil/konfigurator/version.txt", null);
            // Without the file, both values come back as "-1".
            Assert.Equal(new[] { "-1", "-1" }, _network.CheckUpdate());
            Assert.Equal(new[] { "-1", "-1" }, _network.CheckMyUpdate());
        }

        [Fact]
        public void DownloadNewVersionSavesTheServedFile()
        {
            // The program file's name as the class names it.
            var name = (string)typeof(clsNetwork).GetField("tipesmobil", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_network);
            var served = _server.Serve("mobil/pi/pi_config/update/" + name, "program\u0001bytes");
            _network.CheckHttps();
            try
            {
                Assert.True(_network.DownloadNewVersion());
                // The download is saved under the same name in the current directory.
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(name));

                File.Delete(served);
                // Once the served file is gone, the 404 makes the download report false.
                Assert.False(_network.DownloadNewVersion());
            }
            finally
            {
                File.Delete(name);
            }
        }
    }

    public class clsNetworkLocalTests
    {
        // A name with a label longer than 63 characters fails to resolve without asking a name server.
        private static readonly string _unresolvable = new string('a', 64) + ".example";
        private readonly clsNetwork _network = new clsNetwork();

        [Fact]
        public void LocalIpAddressIsALanAddress()
        {
            var ip = _network.LocalIpAddress();

            Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily);
            // Rejects loopback, 127.x.
            Assert.NotEqual(127, ip.GetAddressBytes()[0]);
            // Rejects link-local, 169.x; the test needs a machine with a LAN IPv4 address.
            Assert.NotEqual(169, ip.GetAddressBytes()[0]);
        }

        [Fact]
        public void GetIpAddressFromHostNameResolvesNamesAndAddresses()
        {
            IPAddress ip;
            Assert.True(_network.GetIpAddressFromHostName("localhost", out ip));
            Assert.Equal(IPAddress.Loopback, ip);
            Assert.True(_network.GetIpAddressFromHostName("127.0.0.2", out ip));
            Assert.Equal(IPAddress.Parse("127.0.0.2"), ip);
            Assert.False(_network.GetIpAddressFromHostName(_unresolvable, out ip));
            // On failure the out address is null.
            Assert.Null(ip);
        }

        [Fact]
        public void IsPortOpenAndTryPingFindTheBoxOnlyOnAnOpenPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                IPAddress ip;
                Assert.True(_network.IsPortOpen("localhost", port, 1000, out ip));
                Assert.Equal(IPAddress.Loopback, ip);
                // TryPing is expected to succeed on the listening port and fail on a closed one,
                // so its result depends on the port, not only on the host.
                Assert.True(_network.TryPing(ip, port, 1000));
            }
            finally
            {
                listener.Stop();
            }
            IPAddress closed;
            // FreePort returns a port that was just released, so nothing listens there.
            Assert.False(_network.IsPortOpen("localhost", VendorServerFixture.FreePort(), 1000, out closed));
            Assert.False(_network.TryPing(IPAddress.Loopback, VendorServerFixture.FreePort(), 1000));
        }

        [Fact]
        public void CheckInternetConnectionPingsTheHost()
        {
            // Expected true for localhost and false for the name that cannot resolve.
            Assert.True(_network.CheckInternetConnection("localhost", 1, 1000));
            Assert.False(_network.CheckInternetConnection(_unresolvable, 1, 1000));
        }
    }
}
