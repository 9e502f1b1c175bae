using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
    public static class Program
    {
        // Usage: Host [--server HOST:PORT] [--web URL] [--data DIR] [--resources DIR] [--scene NAME] [--platform NAME]; then commands on stdin, one a line.
        public static int Main(string[] args)
        {
            var settings = HostSettings.From(args);
            settings.Echo = true;
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.Add("quit");
            }) { IsBackground = true };
            using (var app = HostApp.Start(settings))
            {
                reader.Start();
                while (!app.Quit)
                {
                    if (lines.TryTake(out var line)) app.Run(line);
                    else app.Pump(1.0 / 30);
                }
            }
            return 0;
        }
    }
}
