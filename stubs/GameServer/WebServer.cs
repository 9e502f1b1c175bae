// Stand-in for the game's web servers (config.example ...): an HTTP server on 127.0.0.1 serving the pages the client
// fetches (WWW sends every request here, keeping its path), built from the game server's state.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
    public class WebServer
    {
        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
        private readonly GameServer m_game;
        private TcpListener m_listener;

        public static WebServer Start(GameServer game, int port = 0)
        {
            var w = new WebServer(game);
            w.m_listener = new TcpListener(IPAddress.Loopback, port);
            w.m_listener.Start();
            w.Port = ((IPEndPoint)w.m_listener.LocalEndpoint).Port;
            new Thread(w.Loop) { IsBackground = true }.Start();
            return w;
        }

        private WebServer(GameServer game) { m_game = game; }

        public void Stop() { m_listener.Stop(); }

        // One request a connection: the request line's path (any Host) gives the page.
        private void Loop()
        {
            while (true)
            {
                TcpClient c;
                try { c = m_listener.AcceptTcpClient(); } catch (Exception) { return; }
                using (c)
                using (var reader = new StreamReader(c.GetStream()))
                {
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string line;
                    int len = 0;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine())) if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) len = int.Parse(line.Substring(15));
                    var buf = new char[len];
                    for (int n = 0, r = 1; n < len && r > 0; n += r) r = reader.Read(buf, n, len - n);
                    Uri uri = request.Length > 1 ? new Uri("http://x" + request[1]) : null;
                    string page = uri != null ? Page(uri.AbsolutePath) ?? m_game.Side.Page(uri, new string(buf)) : null;
                    byte[] body = Encoding.UTF8.GetBytes(page ?? "not found");
                    byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                        page == null ? "404 Not Found" : "200 OK", body.Length));
                    c.GetStream().Write(head, 0, head.Length);
                    c.GetStream().Write(body, 0, body.Length);
                }
            }
        }

        /// <summary> The page at a path, or null. </summary>
        public string Page(string path)
        {
            if (path.EndsWith("/gameConfig.xml"))
            {
                // the room list's base scores: one node a room level of the game server's first three rooms
                var sb = new StringBuilder("<config>");
                for (int i = 0; i < Math.Min(3, m_game.Rooms.Count); i++)
                {
                    sb.AppendFormat("<room level=\"{0}\" baseScore=\"{1}\" minPoint=\"{2}\" condition=\"{2}\"/>", i + 1, m_game.Rooms[i].BaseScore, m_game.Rooms[i].LowLimit);
                }
                return sb.Append("</config>").ToString();
            }
            return m_game.Shop.Page(path);
        }
    }
}
