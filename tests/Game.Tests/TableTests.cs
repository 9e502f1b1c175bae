using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Eldeto.Game.MaJiang.Base;
using GameServerStandIn;
using Host;
using Xunit;

namespace Game.Tests
{
    // The mahjong table from the host's start (log in, enter a room) against the server stand-in's table: one host process
    // a test, driven command by command while the test reads the server stand-in of this process.
    public class TableTests
    {
        static readonly GameServer Srv = GameServer.Start(0);
        static readonly WebServer Web = WebServer.Start(Srv);
        static Table T { get { return Srv.Table; } }

        sealed class Client : IDisposable
        {
            const string Mark = "commands: click PATH";
            readonly Process p;
            readonly StringBuilder output = new StringBuilder();
            int marks, seen;

            public Client()
            {
                var psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --server 127.0.0.1:{1} --web {2} --data \"{3}\"", typeof(HostApp).Assembly.Location,
                    Srv.Port, Web.Url, Path.Combine(Path.GetTempPath(), "table-tests-" + Guid.NewGuid().ToString("N")))) { RedirectStandardInput = true, RedirectStandardOutput = true };
                p = Process.Start(psi);
                p.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data).Append('\n'); };
                p.BeginOutputReadLine();
                Run("wait 0.5", "type Login/input_name test", "type Login/input_password 123456", "click Login/btn_login", "wait 4", "click server_item1", "wait 2");
            }

            // Runs the commands; returns what they printed.
            public string Run(params string[] commands)
            {
                foreach (string c in commands.Concat(new[] { "mark" })) p.StandardInput.WriteLine(c);
                marks++;
                for (int i = 0; i < 1200; i++)
                {
                    lock (output)
                    {
                        string all = output.ToString();
                        if (all.Split(Mark).Length - 1 >= marks)
                        {
                            int end = all.LastIndexOf(Mark);
                            string r = all.Substring(seen, end - seen);
                            seen = all.IndexOf('\n', end) + 1;
                            return r;
                        }
                    }
                    Thread.Sleep(50);
                }
                throw new TimeoutException(output.ToString());
            }

            public void Dispose() { p.StandardInput.WriteLine("quit"); p.WaitForExit(10000); }
        }

        static string Name(MjUICardType c) { MaJiangPai m = MaJiangPai.Convert(c); return m.MjType + "_" + m.MjValue; }
        static int Sent<TMsg>() { lock (T.Received) return T.Received.OfType<TMsg>().Count(); }
        static int Readies() { lock (Srv.Received) return Srv.Received.Count(r => r.Main == 3 && r.Sub == 82); }
        static int Count(string s, string part) { return s.Split(part).Length - 1; }

        // Enter, ready, deal: returns the client with the user (the banker) to play.
        static Client Dealt()
        {
            var c = new Client();
            c.Run("send PanelRoot Prepare", "wait 8");
            return c;
        }

        [Fact]
        public void EnterShowsTheFourSeatsAndReadySendsReadyAndShowsThePreparedMarks()
        {
            using (var c = new Client())
            {
                string seats = c.Run("show GameRootPanel", "show PanelRoot");
                Assert.Contains("Header_Self\n    name label=\"测试玩家\"\n    money label=\"10000\"", seats);
                Assert.Contains("Header_Right\n    name label=\"机器人1\"\n    money label=\"11000\"", seats);
                Assert.Contains("Header_Against\n    name label=\"机器人2\"\n    money label=\"12000\"", seats);
                Assert.Contains("Header_Left\n    name label=\"机器人3\"\n    money label=\"13000\"", seats);
                Assert.Contains("Prepared_Right", seats); // the robots are ready
                Assert.DoesNotContain("Prepared_Self", seats);
                Assert.Contains("PrepareButton", seats);
                int ready = Readies();
                string after = c.Run("send PanelRoot Prepare", "show PanelRoot");
                Assert.Equal(ready + 1, Readies());
                Assert.Contains("Prepared_Self", after);
                Assert.DoesNotContain("PrepareButton", after);
            }
        }

        [Fact]
        public void DealShowsTheOwnHandFaceUpOthersFaceDownAndTheWallCountFalls()
        {
            using (var c = Dealt())
            {
                string s = c.Run("show PanelRoot/SELF/SHOU", "show PanelRoot/RIGHT/SHOU", "show TopBar/RemainLabel");
                var hand = T.Hand(T.Seat);
                Assert.Equal(14, hand.Count);
                foreach (var g in hand.GroupBy(Name)) Assert.Equal(g.Count(), Count(s, "  " + g.Key + "\n"));
                Assert.Equal(13, Count(s, "sprite=back1"));
                Assert.Contains("RemainLabel label=\"剩余牌数：55\"", s);
                // the user discards, the three robots draw and discard: the wall falls by 4
                c.Run("click PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ", "wait 6");
                Assert.Contains("RemainLabel label=\"剩余牌数：51\"", c.Run("show TopBar/RemainLabel"));
            }
        }

        [Fact]
        public void DiscardRaisesThenPlaysTheTileToTheRiverAndOutOfTurnDoesNothing()
        {
            using (var c = Dealt())
            {
                var hand = T.Hand(T.Seat);
                int played = Sent<MsgMjPlayCard>();
                string tile = "PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ";
                string raised = c.Run("click " + tile, "show PanelRoot/SELF/SHOU");
                Assert.Contains(Name(hand[0]) + "\n    MJ [MJPUIOp] sprite=" + MaJiangPai.Convert(hand[0]).getSpriteName() + "\n    cover2", raised); // focused
                Assert.Equal(played, Sent<MsgMjPlayCard>());
                string river = c.Run("click " + tile, "wait 1", "show PanelRoot/CENTER/SELF");
                Assert.Contains("SELF\n  " + Name(hand[0]), river);
                Assert.Equal(played + 1, Sent<MsgMjPlayCard>());
                // now a robot's turn: touching does nothing
                var rest = T.Hand(T.Seat);
                c.Run("click PanelRoot/SELF/SHOU/" + Name(rest[0]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(rest[0]) + "/MJ");
                Assert.Equal(played + 1, Sent<MsgMjPlayCard>());
            }
        }

        // The user discards its first tile; the armed offer comes with the next robot discard.
        static string Offer(Client c, string what)
        {
            Srv.Command("table offer " + what);
            string tile = "click PanelRoot/SELF/SHOU/" + Name(T.Hand(T.Seat)[0]) + "/MJ";
            return c.Run(tile, tile, "wait 3", "show PanelRoot/ButtonPanel(Clone)");
        }

        [Fact]
        public void GrabOfferShowsOnlyTheAllowedButtonsAndEachSendsItsRequest()
        {
            const string Panel = "PanelRoot/ButtonPanel(Clone)/";
            using (var c = Dealt())
            {
                string all = Offer(c, "peng gang hu");
                Assert.Contains("ButtonPanel(Clone)\n  PengButton\n  GangButton\n  HuButton\n  PassButton", all);
                int pengs = Sent<MsgMjUserPeng>();
                string meld = c.Run("click " + Panel + "PengButton", "wait 1", "show PanelRoot/SELF/PG", "show PanelRoot");
                Assert.Equal(pengs + 1, Sent<MsgMjUserPeng>());
                Assert.Equal(3, Count(meld.Substring(0, meld.IndexOf("PanelRoot [")), "    MJ sprite="));
                Assert.DoesNotContain("\n  ButtonPanel(Clone)", meld);
                // after the pong the user plays; then a pass offer
                string pass = Offer(c, "peng");
                Assert.Contains("ButtonPanel(Clone)\n  PengButton\n  PassButton", pass);
                int cancels = Sent<MsgMjUserCancelGrab>();
                Assert.DoesNotContain("\n  ButtonPanel(Clone)", c.Run("click " + Panel + "PassButton", "show PanelRoot"));
                Assert.Equal(cancels + 1, Sent<MsgMjUserCancelGrab>());
                // the robots play on until the user's turn; then a hu offer
                c.Run("wait 4");
                Assert.Contains("ButtonPanel(Clone)\n  HuButton\n  PassButton", Offer(c, "hu"));
                int hus = Sent<MsgMjUserHu>() - Sent<MsgMjUserCancelGrab>();
                string hu = c.Run("click " + Panel + "HuButton", "wait 1", "show PanelRoot");
                Assert.Equal(hus + 1, Sent<MsgMjUserHu>() - Sent<MsgMjUserCancelGrab>());
                Assert.Contains("message  MsgUserHu", hu);
                Assert.DoesNotContain("\n  ButtonPanel(Clone)", hu);
            }
        }

        [Fact]
        public void SettlementShowsTheScoresAndHandsAndEscapeLeavesToTheHall()
        {
            using (var c = Dealt())
            {
                Srv.Command("table settle");
                string count = "";
                for (int i = 0; i < 30 && !count.Contains("TotalFan label="); i++)
                    count = c.Run("wait 1", "show UI Root/Camera/Count(Clone)");
                Assert.Contains("UserNickname label=\"测试玩家\"", count);
                Assert.Matches("TotalFan label=\"-?\\d+番\"", count);
                Assert.Equal(13, Count(count, "sprite=") - Count(count, "HeadImg sprite") - Count(count, "CoinSymbol sprite") - Count(count, "CoinNum sprite"));
                Assert.EndsWith("RoomChoose\n", c.Run("key Escape", "wait 2", "scene"));
            }
            using (var c = new Client())
                Assert.EndsWith("RoomChoose\n", c.Run("click TopBar/button_leave", "wait 2", "scene"));
        }
    }
}
