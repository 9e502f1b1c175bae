using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Host;
using Xunit;

namespace Game.Tests
{
    // Start, login, guest register, the hall's room list and entering a room: the host program (one process a start, as
    // a person runs it) driven by its commands against the server and web stand-ins of this process.
    public class HallTests
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, read back as Srv.Port. One server serves every
        /// test in this class, so accounts and received requests pile up.
        /// </summary>
        static readonly GameServer Srv = GameServer.Start(0);
        static readonly WebServer Web = WebServer.Start(Srv);

        static string NewData() { return Path.Combine(Path.GetTempPath(), "hall-tests-" + Guid.NewGuid().ToString("N")); }

        // Runs the host on the data folder with the commands; returns what it printed.
        static string Host(string data, params string[] commands)
        {
            var psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --server 127.0.0.1:{1} --web {2} --data \"{3}\"",
                typeof(HostApp).Assembly.Location, Srv.Port, Web.Url, data)) { RedirectStandardInput = true, RedirectStandardOutput = true };
            using (Process host = Process.Start(psi))
            {
                // The added "quit" ends the host. Without it, ReadToEnd would wait forever.
                foreach (string c in commands.Concat(new[] { "quit" })) host.StandardInput.WriteLine(c);
                // Carriage returns are dropped so that splitting on '\n' and multi-line matches
                // work on every platform.
                string output = host.StandardOutput.ReadToEnd().Replace("\r", "");
                host.WaitForExit();
                return output;
            }
        }

        static string[] Login(string name, string psw)
        {
            // The 4 s wait covers the login round trip. "scene" prints the scene name that Scenes
            // picks out.
            return new[] { "wait 0.5", "type Login/input_name " + name, "type Login/input_password " + psw, "click Login/btn_login", "wait 4", "scene" };
        }

        static string[] Scenes(string output)
        {
            // Only lines that are exactly one of these names count; labels or other output that
            // contain them don't.
            return output.Split('\n').Where(l => l == "Start" || l == "Connecting" || l == "RoomChoose" || l == "gaming").ToArray();
        }

        [Fact]
        public void LoginShowsTheHallAndAWrongPasswordOrEmptyNameIsRefused()
        {
            string output = Host(NewData(), Login("", "123456").Concat(new[] { "show Dialog", "click Dialog/btn_ok" })
                .Concat(Login("test", "wrong")).Concat(new[] { "show Dialog", "click Dialog/btn_ok", "wait 1", "scene" })
                .Concat(Login("test", "123456")).Concat(new[] { "show" }).ToArray());
            Assert.Contains("用户名不能为空", output);
            // n occurrences of the marker split the text into n + 1 pieces.
            Assert.Equal(2, output.Split(new[] { "Dialog [DialogXlch]" }, StringSplitOptions.None).Length - 1); // empty name, wrong password
            // One entry per "scene". The empty name stays at Start, the wrong password is still
            // Connecting after 4 s and back at Start after the extra wait, and the right one
            // reaches the hall.
            Assert.Equal(new[] { "Start", "Connecting", "Start", "RoomChoose" }, Scenes(output));
            Assert.Contains("Label_username label=\"测试玩家\"", output);
            Assert.Contains("m_lblScore label=\"10000\"", output);
            Assert.Contains("server_item1 [ClickRoom]", output);
        }

        [Fact]
        public void GuestRegistersLogsInAndTheNextStartUsesTheSavedAccount()
        {
            string data = NewData();
            int before = Srv.Accounts.Count;
            string first = Host(data, "wait 0.5", "click Login/btn_guest", "wait 4", "scene", "show userInfo");
            Assert.Contains("RoomChoose", first);
            // The newest account has the highest UserId, so it is the guest just made.
            Account guest = Srv.Accounts.Values.OrderBy(a => a.UserId).Last();
            Assert.Equal(before + 1, Srv.Accounts.Count);
            Assert.StartsWith("GOLD_", guest.Name); // the login name the client knows guests by: it shows the guide
            Assert.Contains("UserGuide [GuideUser]", first);
            // the next start logs in with the saved account by itself
            string output = Host(data, "wait 4", "scene", "show Label_username");
            Assert.Equal(new[] { "RoomChoose" }, Scenes(output));
            Assert.Contains("Label_username label=\"" + guest.NickName + "\"", output);
        }

        [Fact]
        public void RoomListShowsBaseScoresAndLocksRoomsAboveTheMoney()
        {
            string output = Host(NewData(), Login("test", "123456").Concat(new[] { "show server_info1", "show server_info2", "show server_item1", "show server_item2", "show server_item3",
                "click server_item3", "wait 0.5", "show" }).ToArray());
            Assert.Contains("server_info1 label=\"" + Srv.Rooms[0].BaseScore + "\"", output);
            Assert.Contains("server_info2 label=\"" + Srv.Rooms[1].BaseScore + "\"", output);
            // only the third room's (3,130) limit (20000, as the web config's) is above the test account's 10000; touched, it names its own
            Assert.Contains("server_item1 [ClickRoom]\nserver_item2 [ClickRoom]\nserver_item3 [ClickRoom]\n  room_lock(Clone)\n    lock_bg sprite=suo3\n", output);
            Assert.Contains("Text label=\"底分" + Srv.Rooms[2].BaseScore + "的房间需要" + Srv.Rooms[2].LowLimit + "金币以上才能进入\"", output);
            // under the second room's limit (5000): rooms 2 and 3 locked, room 2's refusal
            Srv.AddAccount("hall_poor", "123456", "hall_poor").Money = Srv.Rooms[1].LowLimit - 1;
            output = Host(NewData(), Login("hall_poor", "123456").Concat(new[] { "show server_item1", "show server_item2", "show server_item3", "click server_item2", "wait 0.5", "show" }).ToArray());
            Assert.Contains("server_item1 [ClickRoom]\nserver_item2 [ClickRoom]\n  room_lock(Clone)\n    lock_bg sprite=suo2\nserver_item3 [ClickRoom]\n  room_lock(Clone)", output);
            Assert.Contains("Text label=\"底分" + Srv.Rooms[1].BaseScore + "的房间需要" + Srv.Rooms[1].LowLimit + "金币以上才能进入\"", output);
        }

        [Fact]
        public void EnteringARoomShowsTheLoadingAndOpensTheGame()
        {
            Assert.StartsWith("refusing", Srv.Command("refuse 5 房间人数已满")); // the first try is refused: dialog, still in the hall
            string output = Host(NewData(), Login("test", "123456").Concat(new[] { "click server_item1", "wait 3", "scene", "show Dialog", "show server_item1", "click Dialog/btn_ok",
                "click server_item1", "show server_item1", "wait 3", "scene", "key Escape", "wait 2", "click server_item2", "wait 3", "scene" }).ToArray());
            Assert.Contains("Label label=\"进入房间失败 房间人数已满\"", output);
            Assert.Contains("server_item1 [ClickRoom]\nclicked Dialog/btn_ok", output); // the loading is gone
            Assert.Contains("loading(Clone)", output);
            Assert.Equal(new[] { "RoomChoose", "RoomChoose", "gaming", "gaming" }, Scenes(output));
            // each button its own server: novice 101 (twice: refused, then entered), then normal 102
            lock (Srv.Received) Assert.Equal(new uint[] { 101, 101, 102 }, Srv.Received.Where(r => r.Main == 8 && r.Sub == 96).Select(r => ((Eldeto.Common.WPServer_EnterRoomReq)r.Msg).serverID).TakeLast(3));
        }
    }
}
