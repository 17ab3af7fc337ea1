// Stand-in for the exercise catalogue server, which can't be had here: it serves the catalogue
// of exercises-all.json at GET /exercises-all on loopback.
//   dotnet run --project stubs/FitnessApi -- --port P
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.FitnessApi
{
    public sealed class CatalogueServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public CatalogueServer(int port)
        {
            Url = string.Format("http://127.0.0.1:{0}/exercises-all", port);
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public static int Main(string[] args)
        {
            var portIndex = Array.IndexOf(args, "--port");
            var port = portIndex >= 0 && portIndex + 1 < args.Length ? int.Parse(args[portIndex + 1]) : 5080;
            using (var server = new CatalogueServer(port))
            {
                Console.WriteLine("Serving " + server.Url + " until stopped.");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }

                var found = context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/exercises-all";
                var body = found
                    ? File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "exercises-all.json"))
                    : Encoding.UTF8.GetBytes("Not found");
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.ContentType = found ? "application/json" : "text/plain";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
