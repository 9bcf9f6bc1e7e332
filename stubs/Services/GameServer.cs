// Stand-in for the game's server: HTTP on 127.0.0.1. A POST is answered with the XML file named after
// its "action" field from the ServerData folder; a GET serves a file from that folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServerStub
{
    public sealed class GameServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        public string DataFolder { get; private set; }
        public string Url { get; private set; }

        /// <summary>Starts on 127.0.0.1 at the given port (a free one when 0), serving ServerData or the given folder.</summary>
        public static GameServer Start(int port = 0, string dataFolder = null)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new GameServer { Url = "http://127.0.0.1:" + port + "/" };
            server.DataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "ServerData"));
            server.m_Listener.Prefixes.Add(server.Url);
            server.m_Listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        async Task Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_Listener.GetContextAsync(); }
                catch (Exception) { return; }
                string file = Path.Combine(DataFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
                if (context.Request.HttpMethod == "POST")
                {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string action = System.Web.HttpUtility.ParseQueryString(body)["action"] ?? string.Empty;
                    file = Path.Combine(DataFolder, Path.GetFileName(action) + ".xml");
                }
                bool found = File.Exists(file) && Path.GetFullPath(file).StartsWith(DataFolder);
                byte[] reply = found ? File.ReadAllBytes(file) : new byte[0];
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        public void Dispose() { m_Listener.Close(); }
    }
}
