// Stand-in for the vendor's web server (config.vendor.example) that clsNetwork calls. It serves one
// folder over plain HTTP on a port of this machine; the proxy setting points the library's URLs at it.
// GET gives the file at the request's path; POST answers what=HTTPS, records what=SETBOXVER in
// boxes.txt and gives keys.txt for what=GETKEYS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;

namespace ElvoRix.Stubs
{
    public class VendorServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public VendorServer(int port, string folder)
        {
            _folder = folder;
            _listener.Prefixes.Add("http://*:" + port + "/");
        }

        /// <summary>
        /// VendorServer.exe PORT FOLDER serves FOLDER until it is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            new VendorServer(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("Serving {0} on port {1}", args[1], args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod == "GET")
            {
                Send(response, Path.Combine(_folder, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
                return;
            }
            var form = new System.Collections.Specialized.NameValueCollection();
            if (request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
            }
            switch (form["what"])
            {
                case "HTTPS":
                    break;
                case "SETBOXVER":
                    Record(form["box"], form["version"], form["build"]);
                    break;
                case "GETKEYS":
                    Send(response, Path.Combine(_folder, "keys.txt"));
                    break;
                default:
                    response.StatusCode = 400;
                    break;
            }
        }

        private static void Send(HttpListenerResponse response, string file)
        {
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            var content = File.ReadAllBytes(file);
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }

        /// <summary>
        /// boxes.txt holds a line "box;version;build" a box; a box that reports again replaces its line.
        /// </summary>
        private void Record(string box, string version, string build)
        {
            var path = Path.Combine(_folder, "boxes.txt");
            var lines = File.Exists(path) ? File.ReadAllLines(path).Where(line => line.Split(';')[0] != box).ToList() : new List<string>();
            lines.Add(box + ";" + version + ";" + build);
            File.WriteAllLines(path, lines);
        }
    }
}
