/*
 * Runs the game as a console program that takes typed commands. HostSettings takes its defaults
 * from environment variables and lets command-line pairs override them. HostApp.Start holds a
 * process-wide semaphore until Dispose, ending any session still open. It then sets Player's
 * output, platform, folders and web proxy, resolves the server addresses and hands them to the
 * game code through reflection, loads the first scene and runs one frame. After that, Run carries
 * out one command against the scene objects and returns what was written meanwhile. Pump advances
 * frames at about 30 a second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

namespace Host
{
    public class HostSettings
    {
        public string Server;                       // game server (center, register and proxy); none: a stand-in in-process
        public string Web;                          // web stand-in that every HTTP(S) request is sent to, e.g. http://127.0.0.1:8080
        public string Data;                         // data folder (persistentDataPath, PlayerPrefs)
        public string Resources;                    // Resources folder (default: next to the program)
        public string FirstScene = "Start";
        public string Platform;                     // the platform Unity reports (RuntimePlatform name, e.g. Android); none: WindowsPlayer
        public bool Echo;                           // also write the output to the console

        public static HostSettings From(string[] args)
        {
            var s = new HostSettings
            {
                Server = Environment.GetEnvironmentVariable("GAME_SERVER"),
                Web = Environment.GetEnvironmentVariable("GAME_WEB"),
                Data = Environment.GetEnvironmentVariable("GAME_DATA"),
                Platform = Environment.GetEnvironmentVariable("GAME_PLATFORM"),
            };
            // Options come in pairs, and a lone last word is skipped because its value would be
            // out of range, e.g. "--scene Login --x" sets FirstScene to Login and ignores "--x";
            // an unknown option within a pair throws.
            for (int i = 0; i + 1 < args.Length; i += 2)
                switch (args[i])
                {
                    case "--server": s.Server = args[i + 1]; break;
                    case "--web": s.Web = args[i + 1]; break;
                    case "--data": s.Data = args[i + 1]; break;
                    case "--resources": s.Resources = args[i + 1]; break;
                    case "--scene": s.FirstScene = args[i + 1]; break;
                    case "--platform": s.Platform = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            return s;
        }
    }

    /// <summary>The engine set up for the program, its first scene loaded, and the commands a person types. One at a time per process.</summary>
    public sealed class HostApp : IDisposable
    {
        /// <summary>
        /// This is about 33 ms, and Pump sleeps so that frames start no closer together than this.
        /// </summary>
        const float FrameSeconds = 1f / 30f;
        /// <summary>
        /// The single permit is taken in Start and given back only in Dispose, so no two sessions
        /// run at once.
        /// </summary>
        static readonly SemaphoreSlim one = new SemaphoreSlim(1, 1);
        /// <summary>
        /// This is the last session started, which Start disposes when it finds the permit taken.
        /// </summary>
        static HostApp current;
        bool disposed;
        readonly Sink sink;
        readonly Stopwatch clock = Stopwatch.StartNew();
        /// <summary>
        /// This holds the clock seconds at the last frame, from which the next frame's time step is
        /// measured.
        /// </summary>
        double lastFrame;

        HostApp(Sink sink) { this.sink = sink; }

        public static HostApp Start(HostSettings settings)
        {
            // Wait(0) only tries; when the permit is held, disposing the open session releases it
            // and the blocking Wait then takes it.
            if (!one.Wait(0)) { current?.Dispose(); one.Wait(); } // a new start ends a session left open
            // The app is created before the try, so a failure anywhere below disposes it and the
            // permit is released.
            var app = current = new HostApp(new Sink(settings.Echo));
            try
            {
                Player.Output = app.sink;
                // The name is matched ignoring case, so "android" gives RuntimePlatform.Android;
                // an unknown name throws and the session is disposed.
                Player.Platform = settings.Platform != null ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), settings.Platform, true) : RuntimePlatform.WindowsPlayer;
                if (settings.Data != null) Player.DataFolder = settings.Data;
                if (settings.Resources != null) Player.ResourcesFolder = settings.Resources;
                settings.Server = ServerLink.Resolve(settings.Server);
                settings.Web = ServerLink.ResolveWeb(settings.Web);
                Player.WebProxy = settings.Web;
                // The resolved addresses are written back to the variables that HostSettings.From
                // reads.
                Environment.SetEnvironmentVariable("GAME_SERVER", settings.Server);
                Environment.SetEnvironmentVariable("GAME_WEB", settings.Web);
                HandServerAddress(settings.Server);
                SceneTable.Install();
                Player.LoadScene(settings.FirstScene);
                // One frame is run so the first scene has been stepped once before any command
                // arrives.
                app.Frame();
                return app;
            }
            catch
            {
                app.Dispose();
                throw;
            }
        }

        // The server address goes to the program through its own setter (Pub.SetSvrIpPort, reached by name so the host builds before the network code does).
        static void HandServerAddress(string server)
        {
            var parts = server.Split(':');
            int port = parts.Length > 1 ? int.Parse(parts[1]) : 5170;
            // The type is looked up in the assembly named Game; if it or the setter is absent, the
            // address is only logged and the start goes on.
            var pub = Type.GetType("Eldeto.Common.Pub, Game");
            var set = pub?.GetMethod("SetSvrIpPort");
            if (set == null) { UnityEngine.Debug.Log("[host] Pub.SetSvrIpPort not in the build: server address " + server + " not handed over"); return; }
            // 60 combines Instance, Static, Public and NonPublic.
            const System.Reflection.BindingFlags all = (System.Reflection.BindingFlags)60;
            // This reads a static field of that name, else a static property, else the given
            // default.
            object Get(string n, object def) => pub.GetField(n, all)?.GetValue(null) ?? pub.GetProperty(n, all)?.GetValue(null) ?? def;
            // The same host and port are passed twice, followed by game id, channel and version;
            // any exception from the call is logged rather than thrown, so Start still succeeds.
            try { set.Invoke(null, new object[] { parts[0], port, parts[0], port, Convert.ToUInt16(Get("GAME_ID", 0)), (string)Get("ChannelName", ""), Convert.ToUInt32(Get("ClientVersionUint", 20160701u)) }); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        /// <summary>
        /// This is set by the quit command or when the player asks to quit after a frame, and it is
        /// never cleared; Pump stops on it.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>Runs one command and returns what it printed (with the log written meanwhile).</summary>
        public string Run(string command)
        {
            // Everything appended after this offset, log lines from other threads included,
            // becomes the returned text.
            int start = sink.Length;
            // A failing command becomes an "error:" line instead of an exception, so the command
            // loop keeps running.
            try { Execute(command.Trim()); }
            catch (Exception e) { sink.WriteLine("error: " + e.Message); }
            return sink.Since(start);
        }

        /// <summary>Runs frames at real-time pace for the given time.</summary>
        public void Pump(double seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!Quit && clock.Elapsed.TotalSeconds < end)
            {
                // The wait is measured from the last frame, whoever ran it, so that 10.010 s now
                // after a frame at 10.000 s sleeps about 0.023 s; when already late, the frame
                // runs at once.
                double wait = lastFrame + FrameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                Frame();
            }
        }

        void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            // The step is capped at 0.25 s, so after a 2 s pause the game sees one 0.25 s step
            // instead of a 2 s one.
            Player.RunFrame((float)Math.Min(now - lastFrame, 0.25));
            lastFrame = now;
            if (Player.QuitRequested) Quit = true;
        }

        void Execute(string line)
        {
            // Blank lines and lines starting with # do nothing.
            if (line == "" || line.StartsWith("#")) return;
            // a PATH that holds a space ("UI Root/...") is written in double quotes
            var m = System.Text.RegularExpressions.Regex.Match(line.Trim(), "^(\\S+)(?:\\s+(\"[^\"]*\"|\\S+))?(?:\\s+(.*))?$");
            // Empty parts are dropped, so arg gives null for anything not typed.
            var words = new[] { m.Groups[1].Value, m.Groups[2].Value.Trim('"'), m.Groups[3].Value }.Where(w => w != "").ToArray();
            string arg(int i) => words.Length > i ? words[i] : null;
            switch (words[0])
            {
                case "click":
                    // Click returns false for an inactive object or one whose collider is off, and
                    // the text says so.
                    sink.WriteLine(UICamera.Click(Find(arg(1))) ? "clicked " + arg(1) : "not clickable: " + arg(1));
                    Frame();
                    break;
                case "send":
                    // The first word of the rest names the method, and whatever follows the first
                    // space goes as one string argument, or null if there is none.
                    Find(arg(1)).SendMessage(arg(2).Split(' ')[0], arg(2).Contains(' ') ? arg(2).Substring(arg(2).IndexOf(' ') + 1) : null, SendMessageOptions.RequireReceiver);
                    Frame();
                    break;
                case "type":
                    // Setting value fires the field's onChange before Submit fires onSubmit, and a
                    // missing text sets the field to "".
                    var input = Find(arg(1)).GetComponents<UIInput>().FirstOrDefault() ?? throw new InvalidOperationException("no input on " + arg(1));
                    input.value = arg(2) ?? "";
                    input.Submit();
                    Frame();
                    break;
                case "key":
                    // Key names are matched ignoring case, so "return" gives KeyCode.Return.
                    Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg(1), true));
                    Frame(); Frame();
                    break;
                case "wait":
                    // Seconds are read with the invariant culture, so "0.5" works whatever the
                    // machine's locale.
                    Pump(double.Parse(arg(1), System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    // The path is the whole rest of the line after "show ", so an unquoted path
                    // with spaces works here too; with no path, every root is shown.
                    foreach (var g in words.Length > 1 ? new[] { Find(line.Substring(5).Trim().Trim('"')) } : Player.Roots().ToArray())
                        Show(g.transform, 0);
                    break;
                case "server":
                    // The rest of the line after "server" is handed over as it is, and the reply
                    // is printed.
                    sink.WriteLine(ServerLink.Command(line.Substring(6)));
                    break;
                case "scene":
                    sink.WriteLine(Application.loadedLevelName);
                    break;
                case "quit":
                    Quit = true;
                    break;
                default:
                    // Any other first word prints this list.
                    sink.WriteLine("commands: click PATH | send PATH Method [arg] | type PATH TEXT | key KEY | wait SECONDS | show [PATH] | scene | quit");
                    break;
            }
        }

        /// <summary>An object by its path from the scene root (first part: a root object's name); nothing is created.</summary>
        public static GameObject Find(string path)
        {
            // An empty path throws before any search.
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("no path given");
            var parts = path.Trim('/').Split('/');
            // Roots with the first name are tried, active ones first, so an inactive object is
            // returned only when no active root leads to the path.
            foreach (var root in Player.Roots().Where(r => r.name == parts[0]).OrderBy(r => r.activeInHierarchy ? 0 : 1))
            {
                var t = root.transform;
                foreach (var p in parts.Skip(1))
                {
                    // Each later part picks the first direct child of that name; once a step
                    // misses, t stays null and the next root is tried.
                    t = t?.Cast<Transform>().FirstOrDefault(c => c.name == p);
                }
                if (t != null) return t.gameObject;
            }
            throw new ArgumentException("no object " + path);
        }

        void Show(Transform t, int depth)
        {
            // Inactive objects are left out together with all their children.
            if (!t.gameObject.activeInHierarchy) return;
            var b = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            // Only scripts that are not engine types are listed, by class name.
            var scripts = t.GetComponents<MonoBehaviour>().Where(m => !Player.IsEngineType(m.GetType())).Select(m => m.GetType().Name).ToArray();
            if (scripts.Length > 0) b.Append(" [").Append(string.Join(", ", scripts)).Append(']');
            // Each label, input, sprite or toggle adds its state, and Escape keeps every object on
            // one output line.
            foreach (var c in t.GetComponents<Component>())
            {
                if (c is UILabel l) b.Append(" label=\"").Append(Escape(l.text)).Append('"');
                else if (c is UIInput i) b.Append(" input=\"").Append(Escape(i.value)).Append('"');
                else if (c is UISprite s) b.Append(" sprite=").Append(s.spriteName);
                else if (c is UIToggle g) b.Append(" toggle=").Append(g.value ? "on" : "off");
            }
            sink.WriteLine(b.ToString());
            // Each level is indented by two more spaces.
            foreach (Transform c in t) Show(c, depth + 1);
        }

        /// <summary>
        /// Carriage returns are dropped and line feeds written as \n, and null gives "".
        /// </summary>
        static string Escape(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }

        public void Dispose()
        {
            // A second call does nothing, so the permit is released only once.
            if (disposed) return;
            disposed = true;
            try { Player.Quit(); }
            finally
            {
                // Unity ends the process after a quit; here SySocket's static stop signal (set by StopRecvThread) would end the next session's receive thread at once.
                (Type.GetType("Eldeto.Common.SySocket, Game")?.GetField("m_evtWillStop", (System.Reflection.BindingFlags)40)?.GetValue(null) as ManualResetEvent)?.Reset();
                // likewise the config version checks still waiting for their answer (ConfigVersionHelper's static list) would be answered by the next session's login, each asking again
                (Type.GetType("ConfigVersionHelper, Game")?.GetField("mHandleList", (System.Reflection.BindingFlags)40)?.GetValue(null) as System.Collections.IDictionary)?.Clear();
                // Output goes back to the console, so later writes no longer land in this
                // session's text.
                Player.Output = Console.Out;
                // Releasing lets a waiting or later Start proceed.
                one.Release();
            }
        }

        /// <summary>Collects the output (from any thread) and echoes it to the console when asked.</summary>
        sealed class Sink : TextWriter
        {
            /// <summary>
            /// Writes can come from any thread, so every read and append of this builder takes its
            /// lock.
            /// </summary>
            readonly StringBuilder text = new StringBuilder();
            readonly bool echo;
            public Sink(bool echo) { this.echo = echo; }
            public override Encoding Encoding { get { return Encoding.UTF8; } }
            public int Length { get { lock (text) return text.Length; } }
            public string Since(int start) { lock (text) return text.ToString(start, text.Length - start); }
            /// <summary>
            /// Single characters go through the string overload, so they are stored and echoed the
            /// same way.
            /// </summary>
            public override void Write(char value) { Write(value.ToString()); }
            public override void Write(string value)
            {
                lock (text) text.Append(value);
                if (echo) Console.Write(value);
            }
            public override void WriteLine(string value) { Write(value + Environment.NewLine); }
        }
    }
}
