using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
        internal static readonly GameServer Srv = GameServer.Start(0);
        static readonly WebServer Web = WebServer.Start(Srv);
        static Table T { get { return Srv.Table; } }

        /// <summary>
        /// Drives one host process through its standard input and collects its standard output,
        /// where each `mark` command prints a line holding Mark.
        /// </summary>
        internal sealed class Client : IDisposable
        {
            const string Mark = "commands: click PATH";
            readonly Process p;
            readonly StringBuilder output = new StringBuilder();
            int marks, seen;

            public Client()
            {
                // Each client gets a fresh data folder under the temp path, named by a new GUID,
                // so no host process reads data left by another.
                var psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --server 127.0.0.1:{1} --web {2} --data \"{3}\"", typeof(HostApp).Assembly.Location,
                    Srv.Port, Web.Url, Path.Combine(Path.GetTempPath(), "table-tests-" + Guid.NewGuid().ToString("N")))) { RedirectStandardInput = true, RedirectStandardOutput = true };
                p = Process.Start(psi);
                // Output arrives on another thread, so the buffer is only touched under its own
                // lock. Each line is stored with a trailing newline.
                p.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data).Append('\n'); };
                p.BeginOutputReadLine();
                // Logs in and enters the room. The waits let each screen load before the next
                // click.
                Run("wait 0.5", "type Login/input_name test", "type Login/input_password 123456", "click Login/btn_login", "wait 4", "click server_item1", "wait 2");
            }

            // Runs the commands; returns what they printed.
            public string Run(params string[] commands)
            {
                // A `mark` follows every batch, so a batch is finished once its mark line has been
                // printed.
                foreach (string c in commands.Concat(new[] { "mark" })) p.StandardInput.WriteLine(c);
                marks++;
                // At most 1200 polls 50 ms apart, about 60 s, before a TimeoutException that
                // carries all the output so far.
                for (int i = 0; i < 1200; i++)
                {
                    lock (output)
                    {
                        string all = output.ToString();
                        // Marks from earlier batches stay in the buffer, so this compares the
                        // total count with the number of batches sent. For example, a third Run
                        // waits for three marks.
                        if (all.Split(Mark).Length - 1 >= marks)
                        {
                            // Only one batch is ever pending, so the last mark belongs to it. The
                            // result runs from the end of the previous mark line up to this mark.
                            int end = all.LastIndexOf(Mark);
                            string r = all.Substring(seen, end - seen);
                            // The mark line always ends in a newline because every line is stored
                            // with one. The next batch's output starts after it.
                            seen = all.IndexOf('\n', end) + 1;
                            return r;
                        }
                    }
                    Thread.Sleep(50);
                }
                throw new TimeoutException(output.ToString());
            }

            /// <summary>
            /// Asks the host to quit and waits at most 10 s.
            /// </summary>
            public void Dispose() { p.StandardInput.WriteLine("quit"); p.WaitForExit(10000); }
        }

        /// <summary>
        /// This is the tile's child name under a hand, as used in click paths and listed by `show`.
        /// </summary>
        internal static string Name(MjUICardType c) { MaJiangPai m = MaJiangPai.Convert(c); return m.MjType + "_" + m.MjValue; }
        /// <summary>
        /// Counts the table's received messages of one type, read under the list's lock while the
        /// server runs.
        /// </summary>
        internal static int Sent<TMsg>() { lock (T.Received) return T.Received.OfType<TMsg>().Count(); }
        static int Readies() { lock (Srv.Received) return Srv.Received.Count(r => r.Main == 3 && r.Sub == 82); }
        /// <summary>
        /// Counts non-overlapping occurrences. For example, Count("MJ a MJ", "MJ") is 2 because the
        /// split gives 3 pieces.
        /// </summary>
        static int Count(string s, string part) { return s.Split(part).Length - 1; }

        // Enter, ready, deal, change three (three tiles of one suit, confirmed): returns the client with the user (the banker) to play.
        internal static Client Dealt()
        {
            var c = new Client();
            Deal(c);
            Change(c);
            return c;
        }

        // Ready; returns the user's hand as shown once it is dealt and sorted.
        static string Deal(Client c)
        {
            c.Run("click PanelRoot/PrepareButton");
            // 14 tiles: the user is the banker, so it holds the drawn tile too.
            return Until(c, s => T.Hand(T.Seat).Count == 14 && Shown(s).SequenceEqual(Sorted()), "show PanelRoot/SELF/SHOU");
        }

        // The change three: the user gives its lowest three tiles of one suit, confirms and gets the hand the server holds.
        static void Change(Client c)
        {
            // Groups by suit (tens of the tile value, so 0–2 and 27–28 fall into groups 0 and 2).
            // It takes the lowest three distinct tiles of the first suit that has three. Each tile
            // is distinct because two clicks on the same path would play it. First throws if no
            // suit has three distinct tiles.
            var three = T.Hand(T.Seat).OrderBy(x => x).GroupBy(x => (int)x / 10).Select(g => g.Distinct().Take(3).ToList()).First(g => g.Count == 3);
            c.Run(three.Select(x => "click PanelRoot/SELF/SHOU/" + Name(x) + "/MJ").Concat(new[] { "click \"UI Root/Camera/ConfirmButton(Clone)\"" }).ToArray());
            // Both sides are sorted, so only which tiles are held is compared, not their places.
            Until(c, s => Shown(s).OrderBy(x => x).SequenceEqual(T.Hand(T.Seat).Select(Name).OrderBy(x => x)), "show PanelRoot/SELF/SHOU");
            c.Run("wait 1");
        }

        // Runs the commands until what they print holds (at most 40 tries, half a second apart); returns the last output.
        internal static string Until(Client c, Func<string, bool> ok, params string[] commands)
        {
            string s = "";
            // s starts empty and ok is checked first, so if ok accepts "" no command runs. If ok
            // never holds, the last output is still returned and the caller's assert fails.
            for (int i = 0; i < 40 && !ok(s); i++) s = c.Run(new[] { "wait 0.5" }.Concat(commands).ToArray());
            return s;
        }

        // the tiles a `show` of a hand lists, in order; the user's hand as the server deals it: the 13 sorted, the drawn tile apart
        static List<string> Shown(string s) { return Regex.Matches(s, @"^  (\w+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList(); }
        /// <summary>
        /// Needs at least 14 tiles in the server hand, since it reads index 13. Only the first 13
        /// are sorted, by tile value.
        /// </summary>
        static IEnumerable<string> Sorted() { var h = T.Hand(T.Seat); return h.Take(13).OrderBy(x => x).Append(h[13]).Select(Name); }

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
                // Two spaces of indent mean a direct child of PanelRoot in `show` output, so only
                // the button itself counts.
                Assert.Contains("\n  PrepareButton", seats);
                // Read before the click, so the check is of exactly one more ready message.
                int ready = Readies();
                string after = c.Run("click PanelRoot/PrepareButton", "show PanelRoot");
                Assert.Equal(ready + 1, Readies());
                Assert.Contains("Prepared_Self", after);
                Assert.DoesNotContain("\n  PrepareButton", after);
            }
        }

        [Fact]
        public void DealShowsTheOwnHandSortedOthersFaceDownAndTheWallCountFalls()
        {
            using (var c = new Client())
            {
                string own = Deal(c);
                // Repeats until the right seat's 13 backs have been dealt.
                string s = Until(c, x => Count(x, "sprite=back1") == 13, "show PanelRoot/RIGHT/SHOU", "show TopBar/RemainLabel");
                var hand = T.Hand(T.Seat);
                // face up, the 13 sorted by suit and value, the drawn tile (the server's last) apart at the end
                foreach (var x in hand) Assert.Contains("  " + Name(x) + "\n    MJ [MJPUIOp] sprite=" + MaJiangPai.Convert(x).getSpriteName() + "\n", own);
                // Sorted by type, then value, with the server's last tile kept at the end.
                Assert.Equal(hand.Take(13).OrderBy(x => MaJiangPai.Convert(x).MjType).ThenBy(x => MaJiangPai.Convert(x).MjValue).Append(hand[13]).Select(Name), Shown(own));
                Assert.Equal(13, Count(s, "sprite=back1"));
                Assert.Contains("RemainLabel label=\"剩余牌数：55\"", s);
                // after the change three the user discards, the three robots draw and discard: the wall falls by 4
                Change(c);
                // the robots' hidden hands went through the change three: 13 backs each, 14 while one holds its draw
                foreach (string seat in new[] { "RIGHT", "AGAINST", "LEFT" }) Assert.Equal(13, Count(c.Run("show PanelRoot/" + seat + "/SHOU"), "sprite=back1"));
                hand = T.Hand(T.Seat);
                // The first click raises the tile and the second plays it.
                c.Run("click PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ");
                Assert.Contains("RemainLabel label=\"剩余牌数：51\"", Until(c, x => x.Contains("：51"), "show TopBar/RemainLabel"));
                // A robot holding its draw shows 14 backs, so either count is accepted.
                foreach (string seat in new[] { "RIGHT", "AGAINST", "LEFT" }) Assert.InRange(Count(c.Run("show PanelRoot/" + seat + "/SHOU"), "sprite=back1"), 13, 14);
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
                // A single click only raises the tile, marked by cover2. Nothing is sent yet, as
                // the next asserts check.
                string raised = c.Run("click " + tile, "show PanelRoot/SELF/SHOU");
                Assert.Contains(Name(hand[0]) + "\n    MJ [MJPUIOp] sprite=" + MaJiangPai.Convert(hand[0]).getSpriteName() + "\n    cover2", raised); // focused
                Assert.Equal(played, Sent<MsgMjPlayCard>());
                c.Run("click " + tile);
                string river = Until(c, s => s.Contains("SELF\n  " + Name(hand[0])), "show PanelRoot/CENTER/SELF");
                Assert.Contains("SELF\n  " + Name(hand[0]), river);
                Assert.Equal(played + 1, Sent<MsgMjPlayCard>());
                // now a robot's turn: touching does nothing
                var rest = T.Hand(T.Seat);
                // Both clicks of a full discard, yet no play message may be sent.
                c.Run("click PanelRoot/SELF/SHOU/" + Name(rest[0]) + "/MJ", "click PanelRoot/SELF/SHOU/" + Name(rest[0]) + "/MJ");
                Assert.Equal(played + 1, Sent<MsgMjPlayCard>());
            }
        }

        // The user discards its first tile; the armed offer comes with the next robot discard.
        static string Offer(Client c, string what)
        {
            // The offer is armed before the discard, so it rides on the robot discard that
            // follows.
            Srv.Command("table offer " + what);
            string tile = "click PanelRoot/SELF/SHOU/" + Name(T.Hand(T.Seat)[0]) + "/MJ";
            // Two clicks play the tile, and the 3 s wait lets the robot discard arrive.
            return c.Run(tile, tile, "wait 3", "show PanelRoot/ButtonPanel(Clone)");
        }

        [Fact]
        public void GrabOfferShowsOnlyTheAllowedButtonsAndEachSendsItsRequest()
        {
            const string Panel = "PanelRoot/ButtonPanel(Clone)/";
            using (var c = Dealt())
            {
                string all = Offer(c, "peng gang hu");
                // Only the offered buttons appear, in this order, with Pass last.
                Assert.Contains("ButtonPanel(Clone)\n  PengButton\n  GangButton\n  HuButton\n  PassButton", all);
                int pengs = Sent<MsgMjUserPeng>();
                string meld = c.Run("click " + Panel + "PengButton", "wait 1", "show PanelRoot/SELF/PG", "show PanelRoot");
                Assert.Equal(pengs + 1, Sent<MsgMjUserPeng>());
                // The PG listing is printed before the PanelRoot listing, so cutting at "PanelRoot
                // [" counts only the pong's 3 tiles.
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
                // Compared as hus minus cancels, so the click must add one more hu than cancels.
                int hus = Sent<MsgMjUserHu>() - Sent<MsgMjUserCancelGrab>();
                string hu = c.Run("click " + Panel + "HuButton", "wait 1", "show PanelRoot");
                Assert.Equal(hus + 1, Sent<MsgMjUserHu>() - Sent<MsgMjUserCancelGrab>());
                Assert.Contains("message  MsgUserHu", hu);
                Assert.DoesNotContain("\n  ButtonPanel(Clone)", hu);
            }
        }

        [Fact]
        public void KongOfADiscardAndAConcealedKongMoveFourTilesIntoTheMeld()
        {
            using (var c = new Client())
            {
                // the hand holds 1-3 of characters (the lowest three: given in the change three), three 9 and four 8 of dots
                Srv.Command("table stack 0 1 2 28 28 28 27 27 27 27");
                Deal(c);
                Change(c);
                // a robot discards a tile the user holds three times: the kong offer
                Srv.Command("table offer gang");
                string last = "click PanelRoot/SELF/SHOU/" + Name(T.Hand(T.Seat).Last()) + "/MJ";
                c.Run(last, last);
                Assert.Contains("ButtonPanel(Clone)\n  GangButton\n  PassButton", Until(c, s => s.Contains("\n  GangButton"), "show PanelRoot/ButtonPanel(Clone)"));
                int gangs = Sent<MsgMjUserGang>();
                c.Run("click PanelRoot/ButtonPanel(Clone)/GangButton");
                // Polls until the kong's draw has reached the hand.
                string meld = Until(c, s => Count(s, "MJ [MJPUIOp]") == 11, "show PanelRoot/SELF");
                Assert.Equal(gangs + 1, Sent<MsgMjUserGang>());
                // The meld is counted from the PG node onward; IndexOf returning -1 would make
                // Substring throw.
                Assert.Equal(4, Count(meld.Substring(meld.IndexOf("\n  PG")), "    MJ sprite="));
                Assert.Equal(11, Count(meld, "MJ [MJPUIOp]")); // 13 after the discard, 3 to the kong, the kong's draw
                // the user's concealed kong of the four 8 of dots
                Srv.Command("table grab an " + T.Seat + " " + T.Seat + " 27");
                // 11 − 4 = 7 once the concealed kong leaves the hand.
                string an = Until(c, s => Count(s, "MJ [MJPUIOp]") == 7, "show PanelRoot/SELF");
                // Two kongs of 4 tiles each give 8 meld tiles.
                Assert.Equal(8, Count(an.Substring(an.IndexOf("\n  PG")), "    MJ sprite="));
                Assert.Equal(7, Count(an, "MJ [MJPUIOp]"));
                Assert.DoesNotContain("sprite=tong_8", an.Substring(0, an.IndexOf("\n  PG")));
            }
        }

        [Fact]
        public void SettlementShowsTheScoresAndHandsContinueDealsTheNextHandAndBackLeavesToTheHall()
        {
            using (var c = Dealt())
            {
                // the user wins on the next seat's 6 of characters; the server plays the user's draws and the hand runs to the wall's end
                int delay = T.RobotDelayMs;
                // A short robot delay lets the hand reach the wall's end within Settle's 60 tries.
                // The old value is restored in finally because other tests share the table.
                T.RobotDelayMs = 150;
                string count;
                // (Seat + 1) % 4 is the next seat, wrapping from 3 to 0.
                try { count = Settle(c, "table hu " + T.Seat + " " + (T.Seat + 1) % 4 + " 5"); } finally { T.RobotDelayMs = delay; }
                Assert.Contains("TotalFan label=\"6番\"", count);
                Assert.Contains("HuPaiObj\n    HuPai sprite=wan_6\n", count);
                // The increment runs after each page, including the fourth, so BtnRight is clicked
                // four times in all.
                for (int i = 0; i < 4; i++, count = c.Run("click \"UI Root/Camera/Count(Clone)/BtnRight\"", "wait 0.5", "show UI Root/Camera/Count(Clone)"))
                {
                    // Pages go seat by seat from the user's. Robots are named by their seat index.
                    int seat = (T.Seat + i) % 4; // each page: that seat's name and its own tiles
                    Assert.Contains("UserNickname label=\"" + (i == 0 ? "测试玩家" : "机器人" + seat) + "\"", count);
                    // Compared sorted, as sets of sprite names, from HandPaiObj onward.
                    Assert.Equal(T.Hand(seat).Select(x => MaJiangPai.Convert(x).getSpriteName()).OrderBy(x => x),
                        Regex.Matches(count.Substring(count.IndexOf("HandPaiObj")), "sprite=(\\w+)").Select(m => m.Groups[1].Value).OrderBy(x => x));
                }
                Srv.Command("table hucards 1 2 5"); // after the settlement the state is GameEnd: the hu tiles are not taken
                Assert.Contains("game end, not to send msg: MsgHuCardInfo", Until(c, s => s.Contains("MsgHuCardInfo"), "show PanelRoot"));
                // continue: ready is sent and the next hand is dealt
                int ready = Readies();
                c.Run("click \"UI Root/Camera/Count(Clone)/BtnContinue\"");
                // 14 tiles in the own hand mean the next hand was dealt to the banker.
                string next = Until(c, s => Count(s, "MJ [MJPUIOp]") == 14, "show UI Root/Camera", "show PanelRoot/SELF/SHOU");
                Assert.Equal(ready + 1, Readies());
                Assert.DoesNotContain("\n  Count(Clone)", next);
                Assert.Equal(14, Count(next, "MJ [MJPUIOp]"));
                foreach (var x in T.Hand(T.Seat)) Assert.Contains("  " + Name(x) + "\n", next);
                // a settlement while a robot's move is pending: one result, the user's page keeps its score
                Until(c, s => Shown(s).SequenceEqual(Sorted()), "show PanelRoot/SELF/SHOU");
                Change(c);
                Srv.Command("table hu " + T.Seat + " " + (T.Seat + 1) % 4 + " 5");
                c.Run("wait 1");
                Settle(c);
                Assert.Contains("TotalFan label=\"6番\"", c.Run(new[] { "wait 3" }.Concat(Enumerable.Repeat("click \"UI Root/Camera/Count(Clone)/BtnRight\"", 4)).Concat(new[] { "wait 0.5", "show UI Root/Camera/Count(Clone)" }).ToArray()));
                // `scene` prints the scene name last, so the output ends with it.
                Assert.EndsWith("RoomChoose\n", c.Run("click \"UI Root/Camera/Count(Clone)/BtnBack\"", "wait 2", "scene"));
            }
        }

        // the command (that ends the hand) then the settlement panel once it shows
        static string Settle(Client c, string command = "table settle")
        {
            Srv.Command(command);
            string count = "";
            // At most 60 one-second tries. The last output is returned even if the panel never
            // showed.
            for (int i = 0; i < 60 && !count.Contains("TotalFan label="); i++)
                count = c.Run("wait 1", "show UI Root/Camera/Count(Clone)");
            return count;
        }

        [Fact]
        public void LeaveByEscapeOrTheTopBarGoesToTheHallButNotDuringAMatch()
        {
            using (var c = new Client())
                Assert.EndsWith("RoomChoose\n", c.Run("key Escape", "wait 2", "scene"));
            using (var c = new Client())
            {
                Assert.EndsWith("RoomChoose\n", c.Run("click TopBar/button_leave", "wait 2", "scene"));
                // the match's table (MatchModule.IsCanLeaveGame): both stay, with the tip
                Srv.Command("match test fill");
                try
                {
                    // Waits for the match table's scene.
                    Assert.EndsWith("gaming\n", c.Run("wait 4", "scene"));
                    // Tries both Escape and the top-bar button in one batch.
                    string s = c.Run("key Escape", "wait 2", "click TopBar/button_leave", "wait 2", "show UI Root/Camera", "scene");
                    Assert.Contains("MatchPopTip label=\"比赛进行中, 不能离开\"", s);
                    Assert.EndsWith("gaming\n", s);
                }
                finally { Srv.Command("match test fail"); } // the match ends: the account's next table is an ordinary one
            }
            using (var c = new Client()) // kicked during a hand: the kick's own reason, not "not ready"
            {
                // Dealing first makes the kick fall during a hand.
                Deal(c);
                Srv.Command("table kick");
                Assert.Contains("Label label=\"您已被请离牌桌\"", Until(c, s => s.Contains("Label"), "show Dialog"));
            }
        }
    }
}
