/*
 * Handles the program's client-side networking: HTTP(S) POSTs and downloads against one configured
 * server, plus local reachability checks. Each server call builds its address through GetUrl,
 * which puts the shared _sHttp scheme in front of a path; _sHttp is kept in step with _bUseHttps.
 * CheckHttps probes the server over HTTPS and falls back to plain HTTP when that fails.
 * CheckUpdate and CheckMyUpdate run that probe first, while the other server calls use whatever
 * scheme was last set. The constructor installs a certificate check and TLS versions on the
 * process-wide ServicePointManager, and most methods swallow exceptions and return a fallback
 * value.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ElvoRix
{
    public class clsNetwork
    {
        #region Properties

        /// <summary>
        /// Nutze Https
        /// </summary>
        public bool _bUseHttps
        {
            get { return bUseHttps; }
            set 
            { 
                bUseHttps = value;
                if (bUseHttps == true)
                    _sHttp = "https://";
                else
                    _sHttp = "http://";
            }
        }

        #endregion

        #region Fields
        private String updateUri = "config.vendor.example/mobil/pi/pi_config/update/";
        public String MyupdateUri = "config.vendor.example/mobil/konfigurator/";
        private String updateTxt = "version.txt";
        private String tipesmobil = "TIPESmobil.exe";
        public String _sFuncsUri = "config.vendor.example/mobil/pi/func/config_funcs_v26.php";
        public String _sCheckUri = "config.vendor.example/mobil/httporhttps.php";
        private String data_method = "POST";

        /// <summary>
        /// Aktuelles http[s] Protokoll
        /// </summary>
        public String _sHttp = "https://";

        /// <summary>
        /// Https nutzen
        /// </summary>
        private bool bUseHttps = true;
        #endregion Fields

        #region Ctor
        public clsNetwork()
        {
            // Goes through the property rather than the field, so _sHttp is set together with the
            // flag.
            _bUseHttps = true;
            // The handler is added to a static, process-wide callback. It therefore also judges
            // certificates for requests made outside this class, and each new instance adds one
            // more copy.
            ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
            // Replaces the process-wide protocol set rather than adding to it.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                | SecurityProtocolType.Tls11
                | SecurityProtocolType.Tls12;
        }
        #endregion Ctor

        #region Methods

        /// <summary>
        /// Validation for https
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="cert"></param>
        /// <param name="chain"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        private bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            // A certificate is accepted only when the platform reported no SSL policy errors. A
            // name mismatch, an untrusted chain or a missing certificate makes the HTTPS request
            // fail with a WebException.
            if (error == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            // If validation failed, dont allow sender to connect.
            return false;
        }


        /// <summary>
        /// CheckUrl path for http/https
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public string GetUrl(string url)
        {
            return _sHttp + url;
        }

        /// <summary>
        /// CheckHttps
        /// </summary>
        public void CheckHttps()
        {
            WebClient wb = new WebClient();

            try
            {

                // The reply body is ignored; only whether the POST completes decides the scheme.
                NameValueCollection outValues = new NameValueCollection();
                outValues.Add("what", "HTTPS");

                _bUseHttps = true;
                string url = GetUrl(_sCheckUri);

                // create the POST method data
                wb.UploadValues(url, data_method, outValues);
                outValues = null;
            }
            catch (WebException)
            {
                // Any failure of the probe leaves the instance on plain HTTP for all later calls
                // until CheckHttps runs again or the property is set. This includes a certificate
                // rejected by ValidateRemoteCertificate or an error status from the server.
                _bUseHttps = false;
            }
            catch (Exception)
            {
                _bUseHttps = false;
            }
            finally
            {
                wb.Dispose();
            }
            
        }

        /// <summary>
        /// Get local Lan-Adresse
        /// </summary>
        /// <returns></returns>
        public IPAddress LocalIpAddress()
        {
            // Returns null when no network is available or no suitable address is found.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    // Only IPv4 addresses are considered, in the order DNS reports them for the
                    // local host name.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        switch (ip.GetAddressBytes()[0])
                        {
                            case 127:
                            case 169:
                                continue;

                            default:
                                return ip;
                        }                        
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Check Connection
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="_ip"></param>
        /// <returns></returns>
        public bool IsPortOpen(string ip, int port, int portScanTimeout, out IPAddress _ip)
        {
            try
            {
                // The resolved address is reported only through _ip. The connect test is given the
                // original string, which selects the string overload of TryPing.
                if (GetIpAddressFromHostName(ip, out _ip))
                {
                    return TryPing(ip, port, portScanTimeout);
                }
            }
            catch
            {
                _ip = null;
                return false;
            }

            // Reached when resolution fails; _ip is null on every false result.
            _ip = null;
            return false;
        }

        /// <summary>
        /// Try a SocketConnection with IpAddress and Port
        /// </summary>
        /// <param name="strIpAddress"></param>
        /// <param name="intPort"></param>
        /// <returns></returns>
        public bool TryPing(IPAddress strIpAddress, int intPort, int nTimeoutMsec)
        {
            Socket s_Socket = null;

            try
            {
                // This is an IPv4 stream socket, so an IPv6 address makes BeginConnect throw and
                // the method returns false.
                s_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                s_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                var result = s_Socket.BeginConnect(strIpAddress, intPort, null, null);

                // Waits at most nTimeoutMsec for the connect. The wait result is ignored and
                // Connected decides, so a connect still pending after the timeout counts as
                // closed.
                result.AsyncWaitHandle.WaitOne(nTimeoutMsec, true);

                return s_Socket.Connected;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (s_Socket != null)
                {
                    // The socket is closed on every path. A true result only means the port
                    // accepted a TCP connection at that moment.
                    s_Socket.Close();
                }
            }
        }

        /// <summary>
        /// Try a SocketConnection with IpAddress and Port
        /// </summary>
        /// <param name="strIpAddress"></param>
        /// <param name="intPort"></param>
        /// <returns></returns>
        public bool TryPing(string strIpAddress, int intPort, int nTimeoutMsec)
        {
            // Same as the IPAddress overload, except that BeginConnect resolves the host name
            // itself.
            Socket s_Socket = null;

            try
            {
                s_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                s_Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, false);
                var result = s_Socket.BeginConnect(strIpAddress, intPort, null, null);

                result.AsyncWaitHandle.WaitOne(nTimeoutMsec, true);

                return s_Socket.Connected;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (s_Socket != null)
                {
                    s_Socket.Close();
                }
            }
        }

        /// <summary>
        /// Get IP-Address from a hostname
        /// </summary>
        /// <param name="hostname"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public  bool GetIpAddressFromHostName(string hostname, out IPAddress ip)
        {
            bool bRes = false;
            IPHostEntry ipHost = null;

            IPAddress ipOut = null;

            try
            {
                //Try parse IpAddress
                if (IPAddress.TryParse(hostname, out ipOut) == false)
                {
                    //Try get HostInformations
                    ipHost = Dns.GetHostEntry(hostname);

                    if (ipHost != null && ipHost.AddressList != null && ipHost.AddressList.Length != 0)
                    {
                        // A single DNS result is taken whatever its address family, so this branch
                        // can yield an IPv6 address.
                        if (ipHost.AddressList.Length == 1)
                        {
                            ipOut = ipHost.AddressList[0];
                            bRes = true;
                        }
                        else
                        {
                            // With several results, only the first IPv4 address counts. If none is
                            // IPv4, bRes stays false and ip is null.
                            foreach (IPAddress ipa in ipHost.AddressList)
                            {
                                if (ipa.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    ipOut = ipa;
                                    bRes = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    bRes = true;
                }

            }
            catch
            {
                bRes = false;
                ipOut = null;
            }
            finally
            {
                // Assigning in finally sets the out parameter on every path, including after an
                // exception.
                ip = ipOut;
            }

            return bRes;

        }

        /// <summary>
        /// Checkt ob eine Verbindung zum Internet besteht indem ein Ping ausgeführt wird
        /// </summary>
        /// <param name="url">definiert die Internetseite, die angepingt wird</param>
        /// <param name="versuche">definiert die Anzahl der Versuche, wie oft eine Abfrage gemacht wird</param>
        /// <param name="timeout">definiert den Timeout (int), wie schnell eine Antwort von der Website vorliegen muss, damit eine Verbindung als vorhanden angenommen wird</param>
        /// <returns></returns>
        public bool CheckInternetConnection(string url = "vendor.example", int versuche = 3, int timeout = 3*1000)
        {
            bool bResult = false;

            Ping pingSender = new Ping();
            
            try
            {
                // Makes up to versuche pings; a zero or negative versuche returns false without
                // pinging.
                for (int i = 0; i < versuche; i++)
                {

                    try
                    {
                        if (pingSender.Send(url, timeout).Status == IPStatus.Success)
                        {
                            bResult = true;
                            // Setting the counter to versuche ends the loop after the first
                            // success.
                            i = versuche;

                        }
                        else
                        {
                           // A fixed 3 second pause follows each failed attempt, including the
                           // last. With the defaults, three failures can take about (3 s timeout +
                           // 3 s pause) x 3 = 18 s.
                           System.Threading.Thread.Sleep(3000);
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions from Send, such as an unresolvable host name, count as a
                        // failed attempt and get the same pause.
                        System.Threading.Thread.Sleep(3000);
                    }

                } //for
               
                return bResult;

            }
            catch (Exception)
            {

                return bResult;
            }
            finally { pingSender.Dispose(); }
        }
        
        /// <summary>
        /// SetBoxOnlineStatus to server
        /// </summary>
        /// <param name="box"></param>
        /// <param name="version"></param>
        /// <param name="build"></param>
        public void SetBoxOnlineStatus(string box, string version, string build)
        {
            WebClient wb = new WebClient();
            // All errors are swallowed, so the caller gets no sign of whether the server received
            // the status.
            try
            {
                NameValueCollection outValues = new NameValueCollection();
                outValues.Add("what", "SETBOXVER");
                outValues.Add("box", box);
                outValues.Add("version", version);
                outValues.Add("build", build);

                // Uses whatever scheme is current, since this method does not call CheckHttps.
                string url = GetUrl(this._sFuncsUri);

                // create the POST method data
                wb.UploadValues(url, data_method, outValues);
                outValues = null;
                
            }
            catch
            {
                
            }
            finally
            {
                wb.Dispose();
            }
        }

        /// <summary>
        /// Try To Get DefaultKeys
        /// </summary>
        public string GetKeys()
        {
            // Stays empty when the request fails, so an empty result does not tell a failure apart
            // from an empty reply.
            string res = "";
            
            WebClient wb = new WebClient();

            try
            {
                NameValueCollection outValues = new NameValueCollection();
                outValues.Add("what", "GETKEYS");

                string url = GetUrl(this._sFuncsUri);

                // create the POST method data
                byte[] response = wb.UploadValues(url, data_method, outValues);
                outValues = null;

                // The reply bytes are decoded as ASCII, so any byte above 127 becomes '?'.
                res = Encoding.ASCII.GetString(response);

            }
            catch
            {
                
            }
            finally
            {
                wb.Dispose();
            }

            return res;
        }

        /// <summary>
        /// Gibt die aktuelle Programm Version zurück
        /// </summary>
        /// <returns></returns>
        public String[] CheckUpdate() 
        {
            // Probes the scheme first, so the version file is fetched over HTTPS when possible,
            // and the chosen scheme stays set for later calls.
            CheckHttps();
            String serverUrl = updateUri;
            String txtUrl = updateTxt;
            String txtFullUrl = null;

            // updateUri ends in '/', so appending the file name gives a path ending in
            // update/version.txt.
            txtFullUrl = GetUrl(serverUrl) + txtUrl;

            string line = string.Empty;
            string updateversion = null;
            string datum = null;
            WebClient wc = new WebClient();
            try
            {
                
                StreamReader stream = new StreamReader(wc.OpenRead(txtFullUrl));
                while ((line = stream.ReadLine()) != null)
                {
                    // Any line containing '#' anywhere is skipped entirely, not just from the '#'
                    // onward.
                    if (line.IndexOf('#') == -1)
                    {
                        // The key match is a case-insensitive substring test, and the value is
                        // everything after the first '=', trimmed. So "Version= 2.6 " yields
                        // "2.6", and a later matching line overwrites an earlier one.
                        if (line.ToLower().IndexOf("version=") > -1)
                        {
                            updateversion = line.Substring(line.IndexOf('=') + 1).Trim();
                        }
                        if (line.ToLower().IndexOf("datum=") > -1)
                        {
                            datum = line.Substring(line.IndexOf('=') + 1).Trim();
                        }
                    }
                }
                stream.Close();

            }
            catch
            {
                // On any failure both entries are "-1". When the file loads but lacks a key, that
                // entry stays null instead.
                updateversion = "-1";
                datum = "-1";
            }
            finally { wc.Dispose(); }
            // Index 0 holds the version and index 1 the date string.
            return new String[] { updateversion, datum };
        }

        /// <summary>
        /// Lädt die neue Programmversion herunter
        /// </summary>
        /// <returns></returns>
        public bool DownloadNewVersion()
        {
            string exeFullUrl = null;
            string file = tipesmobil;

            // Path.Combine adds no separator because the URL already ends in '/', so the file name
            // is simply appended. The scheme comes from the last CheckHttps or property write,
            // since this method does not probe.
            exeFullUrl = Path.Combine(GetUrl(updateUri), tipesmobil);
                     
            WebClient client = new WebClient();
            try
            {
               Uri exeUri = new Uri(exeFullUrl);

                client.Headers.Add("Accept: text/html, application/xhtml+xml, */*");
                client.Headers.Add("User-Agent: Mozilla/5.0 (compatible; MSIE 10.6; Windows NT 6.1; Trident/5.0; InfoPath.2; SLCC1; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; .NET CLR 2.0.50727) 3gpp-gba UNTRUSTED/1.0");
                // Saves under the bare file name, i.e. relative to the current working directory,
                // replacing any existing file of that name.
                client.DownloadFile(exeUri, file);
            }
            catch
            {
                // Any failure, including a URI that cannot be parsed, returns false.
                return false;
            }
            finally { client.Dispose(); }
            return true;
        }

        /// <summary>
        /// Gibt die aktuelle Version vom Konfigurator zurück
        /// </summary>
        /// <returns></returns>
        public String[] CheckMyUpdate()
        {
            // Same flow as CheckUpdate, but reads version.txt from the MyupdateUri folder.
            CheckHttps();
            string serverUrl = MyupdateUri;
            string txtUrl = updateTxt;
            string txtFullUrl = null;

            txtFullUrl = GetUrl(serverUrl) + txtUrl;
            string line = string.Empty;
            string updateversion = null;
            string datum = null;
            WebClient wc = new WebClient();
            try
            {
                StreamReader stream = new StreamReader(wc.OpenRead(txtFullUrl));
                while ((line = stream.ReadLine()) != null)
                {
                    if (line.IndexOf('#') == -1)
                    {
                        if (line.ToLower().IndexOf("version=") > -1)
                        {
                            updateversion = line.Substring(line.IndexOf('=') + 1).Trim();
                        }
                        if (line.ToLower().IndexOf("datum=") > -1)
                        {
                            datum = line.Substring(line.IndexOf('=') + 1).Trim();
                        }
                    }
                }
                stream.Close();
            }
            catch
            {
            // Same failure convention as CheckUpdate: "-1" for both entries on error, and null for
            // a missing key.
            updateversion = "-1";
            datum = "-1";
            }
            finally { wc.Dispose(); }
            return new String[] { updateversion, datum };
        }
        #endregion
    }
}
