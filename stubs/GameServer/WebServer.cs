// Stand-in for the game's web servers (config.example ...): an HTTP server on 127.0.0.1 serving the pages the client
// fetches (WWW sends every request here, keeping its path), built from the game server's state.
using System;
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
        /// <summary> Base score and entry condition (money) of the room levels novice, normal, advanced. </summary>
        public int[] BaseScores = { 10, 50, 200 };
        public int[] MinPoints = { 1000, 5000, 20000 };
        private readonly GameServer m_game;
        private readonly HttpListener m_listener = new HttpListener();

        public static WebServer Start(GameServer game, int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var w = new WebServer(game) { Port = port };
            w.m_listener.Prefixes.Add(w.Url);
            w.m_listener.Start();
            new Thread(w.Loop) { IsBackground = true }.Start();
            return w;
        }

        private WebServer(GameServer game) { m_game = game; }

        public void Stop() { m_listener.Close(); }

        private void Loop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_listener.GetContext(); } catch (Exception) { return; }
                string page = Page(ctx.Request.Url.AbsolutePath);
                byte[] body = Encoding.UTF8.GetBytes(page ?? "not found");
                ctx.Response.StatusCode = page == null ? 404 : 200;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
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
                    sb.AppendFormat("<room level=\"{0}\" baseScore=\"{1}\" minPoint=\"{2}\" condition=\"{2}\"/>", i + 1, BaseScores[i], MinPoints[i]);
                }
                return sb.Append("</config>").ToString();
            }
            return null;
        }
    }
}
