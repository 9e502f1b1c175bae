// Stand-in for the game's servers: `GameServer [port]` (0 = a free port) listens on 127.0.0.1, prints the port,
// then runs the commands typed on standard input (`help` lists them) until `quit` or the end of input.
using System;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameServer srv = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            srv.Verbose = true;
            Console.WriteLine("GameServer listening on 127.0.0.1:{0}", srv.Port);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0) Console.WriteLine(srv.Command(line));
            }
            srv.Stop();
        }
    }
}
