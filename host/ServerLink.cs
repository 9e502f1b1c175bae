using GameServerStandIn;

namespace Host
{
    /// <summary>The host's link to the server stand-in: started in-process on a free loopback port unless the settings name a server; `server LINE` runs its commands.</summary>
    public static class ServerLink
    {
        public static GameServer Server { get; private set; }

        /// <summary>The address to hand to the program: the one the settings name, else that of a stand-in started here.</summary>
        public static string Resolve(string server)
        {
            if (!string.IsNullOrEmpty(server)) return server;
            if (Server == null) Server = GameServer.Start(0);
            return "127.0.0.1:" + Server.Port;
        }

        /// <summary>The web proxy to hand to the engine: the one the settings name, else the web side of the stand-in started here.</summary>
        public static string ResolveWeb(string web)
        {
            if (!string.IsNullOrEmpty(web) || Server == null) return web;
            if (Web == null) Web = WebServer.Start(Server);
            return Web.Url;
        }

        static WebServer Web;

        public static string Command(string line)
        {
            return Server == null ? "no server stand-in in this process (the settings name the server)" : Server.Command(line);
        }
    }
}
