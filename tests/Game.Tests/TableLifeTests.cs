using System;
using System.Linq;
using System.Text;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TableTests;
using Client = Game.Tests.TableTests.Client;

namespace Game.Tests
{
    // The table's other events (pig, chat and faces, trust, reconnect, base score, tips) from the host's start, each sent by
    // the server stand-in's `table ...` command with the values the test chooses (host process a test, as TableTests).
    public class TableLifeTests
    {
        [Fact]
        public void FlowerPigShowsThePigAtTheUsersSeatUntilItIsLifted()
        {
            using (var c = Dealt())
            {
                Assert.DoesNotContain("Pig(Clone)", c.Run("show UI Root/Camera"));
                Srv.Command("table pig 1");
                // the pig slides in and keeps its horn
                Assert.Contains("Pig(Clone) [PigAnimation] sprite=pig_horn", Until(c, s => s.Contains("pig_horn"), "show UI Root/Camera"));
                Srv.Command("table pig 0");
                Assert.DoesNotContain("Pig(Clone)", Until(c, s => s != "" && !s.Contains("Pig(Clone)"), "show UI Root/Camera"));
            }
        }

        static void Poll(Func<bool> ok) { for (int i = 0; i < 100 && !ok(); i++) System.Threading.Thread.Sleep(100); }

        static int Got(byte main, byte sub, string text = "")
        {
            lock (Srv.Received) return Srv.Received.Count(r => r.Main == main && r.Sub == sub && (text == "" || Encoding.UTF8.GetString((byte[])r.Msg).Contains(text)));
        }

        [Fact]
        public void ChatAndFacesShowTheirBubbleAtTheSendersSeatAndReachTheServerOnce()
        {
            Wallet w = Srv.Shop.Of("test");
            lock (w) { w.Vip = 201; w.VipExpired = (int)Utils.NowSeconds + 3600; } // a VIP has the faces
            using (var c = new Client())
            try
            {
                const string Hello = "大家好，我是新手，请多多指教！";
                int chats = Got(3, 86, Hello);
                string s = c.Run("click TopBar/button_chat", "show panChatFace", "click panChatFace/panChat/Template(Clone)", "show UI Root/Camera", "show panChatFace");
                Assert.Contains("Label label=\"快没金币了，你们都输给我吧！\"", s); // the eleven phrases
                Assert.Contains("Speak(Clone) [Speak]\n    pre_self label=\"[74dcff]" + Hello + "[-]\"", s); // the seat before the deal
                Assert.DoesNotContain("panChatFace [panChatFace]", s.Substring(s.IndexOf("Speak(Clone)"))); // the panel closed
                Poll(() => Got(3, 86, Hello) == chats + 1);
                Assert.Equal(chats + 1, Got(3, 86, Hello));
                Srv.Command("table chat 2 快点啊");
                Assert.Contains("pre_against label=\"[74dcff]快点啊[-]\"", Until(c, x => x.Contains("pre_against"), "show UI Root/Camera"));
                // a face: shown at once at the user's seat, asked for once; the server's answer shows it again, then it ends
                int faces = Got(3, 184);
                Assert.Contains("animFace(Clone) [UISpriteAnimationDrasazo] sprite=beihei1", c.Run("click TopBar/button_chat", "click panChatFace/panFace/aFace(Clone)", "show UI Root/Camera"));
                Poll(() => Got(3, 184) > faces);
                c.Run("wait 1");
                Assert.Equal(faces + 1, Got(3, 184));
                Assert.DoesNotContain("animFace(Clone)", Until(c, x => x != "" && !x.Contains("animFace(Clone)"), "show UI Root/Camera"));
                Srv.Command("table face 1 5");
                const string Other = "animFace(Clone) [UISpriteAnimationDrasazo] sprite=guobao"; // face 5, at the right seat's own place
                Assert.Contains(Other, Until(c, x => x.Contains(Other), "show UI Root/Camera"));
                // a second visit to the table offers the 25 faces again
                c.Run("key Escape", "wait 2", "click server_item1", "wait 2");
                Assert.Equal(25, c.Run("click TopBar/button_chat", "show panChatFace/panFace").Split("aFace(Clone) ").Length - 1);
            }
            finally { lock (w) w.Vip = 0; }
        }

        [Fact]
        public void TrustButtonSendsTrustAndShowsTheOverlayAndOtherSeatsShowTheirRobot()
        {
            using (var c = Dealt())
            {
                int trusts = Sent<MsgTrustBtn>();
                string s = c.Run("click TopBar/button_robot", "wait 1", "show UI Root/Camera");
                Assert.Contains("Robot(Clone) [Robot]", s);
                Poll(() => Sent<MsgTrustBtn>() == trusts + 1);
                Assert.Equal(trusts + 1, Sent<MsgTrustBtn>());
                // the overlay's touch ends the trust
                s = c.Run("click \"UI Root/Camera/Robot(Clone)\"", "wait 0.5", "show UI Root/Camera");
                Assert.DoesNotContain("Robot(Clone) [Robot]", s);
                Poll(() => Sent<MsgTrustBtn>() == trusts + 2);
                Assert.Equal(trusts + 2, Sent<MsgTrustBtn>());
                Srv.Command("table trust 2 1");
                Assert.Contains("Header_Against", Until(c, x => x.Contains("    robot"), "show GameRootPanel/Header_Against"));
                Srv.Command("table trust 2 0");
                Assert.DoesNotContain("robot", Until(c, x => x != "" && !x.Contains("robot"), "show GameRootPanel/Header_Against"));
            }
        }

        [Fact]
        public void BaseScoreLabelShowsTheServersScore()
        {
            using (var c = new Client())
            {
                // on entering: the room's base score as the room list shows it; a seat's head shows its info panel
                Assert.Contains("base_score label=\"" + Srv.Rooms[0].BaseScore + "枚/番\"", Until(c, x => x.Contains("枚"), "show base_score"));
                Assert.Contains("Win label=\"胜率:0%\"", c.Run("click GameRootPanel/Header_Right/header", "show GameRootPanel/Header_Right/PanelUserInfo"));
                Srv.Command("table score 7");
                Assert.Contains("base_score label=\"7枚/番\"", Until(c, x => x.Contains("7枚"), "show base_score"));
            }
        }

        // In process: one account (the rank lists count the accounts) logged in from the start, seated at a table.
        const string Tester = "lifetester";
        static HostApp Seated()
        {
            lock (ShopTests.Srv().Accounts) if (!ShopTests.Srv().Accounts.ContainsKey(Tester)) ShopTests.Srv().AddAccount(Tester, "123456", Tester);
            HostApp app = HostApp.Start(new HostSettings { Data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "life-tests-" + Guid.NewGuid().ToString("N")), Web = ShopTests.Web.Url });
            foreach (string cmd in new[] { "wait 0.2", "type Login/input_name " + Tester, "type Login/input_password 123456", "click Login/btn_login" }) app.Run(cmd);
            ShopTests.Until(app, () => Application.loadedLevelName == "RoomChoose", "hall");
            app.Run("wait 1");
            app.Run("click server_item1");
            ShopTests.Until(app, () => Application.loadedLevelName == "gaming" && app.Run("show GameRootPanel").Contains("机器人1"), "seated");
            return app;
        }

        // A kick card (4) spent on a robot: the server answers from the user's bag and the kicked seat leaves.
        [Theory]
        [InlineData(1, 90002u, 0)]
        [InlineData(-1, 90002u, 2)] // never had a kick card
        [InlineData(0, 90002u, 3)] // none left
        [InlineData(1, 90009u, 4)] // nobody such at the table
        public void KickCardIsSpentOnARobotOrRefused(int cards, uint target, int result)
        {
            using (HostApp app = Seated())
            {
                Wallet w = ShopTests.Srv().Shop.Of(Tester);
                lock (w) { w.Items.Remove(4); if (cards >= 0) w.Items[4] = cards; }
                int got = -1;
                Props.RegistUiCallBack(d => { if (d is PropsRepKick k && k.targetid == target) got = k.result; });
                Props.use(new PropsReqKick { targetid = target });
                ShopTests.Until(app, () => got != -1, "kick answer");
                Assert.Equal(result, got);
                lock (w) Assert.Equal(cards > 0 ? cards - (result == 0 ? 1 : 0) : cards, w.Items.TryGetValue(4, out int n) ? n : -1);
                app.Run("wait 0.5");
                Assert.Equal(result == 0, GamingData.CardPlayers[1].leave);
            }
        }

        [Fact]
        public void TopBarClockWallCountTipsAndShakeShowAtTheirTimes()
        {
            using (var c = new Client())
            {
                string before = DateTime.Now.ToString("HHmm"), bar = c.Run("wait 1.5", "show TopBar/clock"), after = DateTime.Now.ToString("HHmm");
                Func<string, string> clock = t => string.Concat(t.Select((d, i) => "  " + (i + 1) + " sprite=" + d + "\n"));
                Assert.True(bar.Contains(clock(before)) || bar.Contains(clock(after)), bar); // the bar reads the time once a second: the wait has it read between the two
                // the bar folds up and opens again
                string folded = c.Run("click TopBar/button_push", "wait 1", "show TopBar");
                Assert.Contains("  button_get\n", folded);
                Assert.DoesNotContain("  button_push\n", folded);
                Assert.Contains("  button_push\n", c.Run("click TopBar/button_get", "wait 1", "show TopBar"));
                // the ready button counts down the seconds left to get ready
                Func<string, int> left = x => int.Parse(System.Text.RegularExpressions.Regex.Match(x, "TimeLabel label=\"(\\d+)\"").Groups[1].Value);
                int first = left(c.Run("show PanelRoot/PrepareButton"));
                Assert.InRange(left(c.Run("wait 2", "show PanelRoot/PrepareButton")), 0, first - 1);
                // dealt: the change-three tip and the wall count; the server's wall count
                string dealt = c.Run("click PanelRoot/PrepareButton", "wait 6", "show UI Root/Camera", "show TopBar/RemainLabel");
                Assert.Contains("GameGuideTip(Clone) [GameGuideTip] sprite=change3card", dealt);
                Assert.Contains("RemainLabel label=\"剩余牌数：55\"", dealt);
                Srv.Command("table wall 30");
                Assert.Contains("剩余牌数：30", Until(c, x => x.Contains("：30"), "show TopBar/RemainLabel"));
                // three tiles given: the play starts with the play tip and the hand arrow, which plays three times and goes
                var three = Srv.Table.Hand(Srv.Table.Seat).OrderBy(x => x).GroupBy(x => (int)x / 10).Select(g => g.Distinct().Take(3).ToList()).First(g => g.Count == 3);
                c.Run(three.Select(x => "click PanelRoot/SELF/SHOU/" + Name(x) + "/MJ").Concat(new[] { "click \"UI Root/Camera/ConfirmButton(Clone)\"" }).ToArray());
                Assert.Contains("OutCardAni(Clone) [OutCardTipAnim]", Until(c, x => x.Contains("OutCardAni"), "show PanelRoot/SELF/SHOU"));
                Assert.Contains("GameGuideTip(Clone) [GameGuideTip] sprite=play_card", c.Run("show UI Root/Camera"));
                Assert.DoesNotContain("OutCardAni", Until(c, x => x != "" && !x.Contains("OutCardAni"), "show PanelRoot/SELF/SHOU"));
                // a self-drawn win shakes the table for a moment
                Srv.Command("table hu " + Srv.Table.Seat + " " + Srv.Table.Seat);
                string won = "";
                for (int i = 0; i < 100 && !won.Contains("Shake]"); i++) won += c.Run("wait 0.05", "show GameRootPanel"); // it shakes for a second
                Assert.Contains("BgClick, Shake]", won);
                Assert.DoesNotContain("Can not find Sound", won); // the win's voice and effect are in the sound table
                Assert.DoesNotContain("Shake]", Until(c, x => x != "" && !x.Contains("Shake]"), "show GameRootPanel"));
            }
        }

        static string Tiles(string show) { return string.Join(",", System.Text.RegularExpressions.Regex.Matches(show, @"^ *(\w+_V\d)\n", System.Text.RegularExpressions.RegexOptions.Multiline).Select(m => m.Groups[1].Value).OrderBy(x => x)); }

        [Fact]
        public void LoggingInAgainWhileSeatedRebuildsTheTableFromTheSnapshot()
        {
            using (var a = Dealt())
            {
                // a pong, then the user's turn: the hand, the meld and the rivers stay put while the user logs in again elsewhere
                Srv.Command("table offer peng");
                string tile = "click PanelRoot/SELF/SHOU/" + Name(Srv.Table.Hand(Srv.Table.Seat)[0]) + "/MJ";
                string before = a.Run(tile, tile, "wait 3", "click PanelRoot/ButtonPanel(Clone)/PengButton", "wait 1", "show PanelRoot/SELF/PG", "show PanelRoot/CENTER");
                var hand = Srv.Table.Hand(Srv.Table.Seat);
                using (var b = new Client())
                {
                    string s = b.Run("scene", "show PanelRoot/SELF/SHOU", "show PanelRoot/SELF/PG", "show PanelRoot/CENTER", "show PanelRoot/RIGHT/SHOU");
                    Assert.StartsWith("gaming\n", s);
                    Assert.Equal(string.Join(",", hand.Select(Name).OrderBy(x => x)), Tiles(s.Substring(0, s.IndexOf("\nPG"))));
                    Assert.Equal(Tiles(before), Tiles(s.Substring(s.IndexOf("\nPG"), s.IndexOf("\nSHOU", s.IndexOf("\nPG")) - s.IndexOf("\nPG")))); // the meld and the rivers
                    Assert.Equal(13, s.Split("sprite=back1").Length - 1);
                    // the hand goes on from the new login
                    int played = Sent<MsgMjPlayCard>();
                    string t = "click PanelRoot/SELF/SHOU/" + Name(hand[0]) + "/MJ";
                    b.Run(t, t, "wait 1");
                    Poll(() => Sent<MsgMjPlayCard>() > played);
                    Assert.Equal(hand.Count - 1, Srv.Table.Hand(Srv.Table.Seat).Count);
                }
            }
        }

        [Fact]
        public void LoggingInAgainDuringChangeThreeAsksForTheThreeAgain()
        {
            using (var a = new Client())
            {
                a.Run("click PanelRoot/PrepareButton", "wait 6");
                var hand = Srv.Table.Hand(Srv.Table.Seat);
                using (var b = new Client())
                {
                    string s = b.Run("wait 1", "scene", "show UI Root/Camera", "show PanelRoot/SELF/SHOU");
                    Assert.StartsWith("gaming\n", s);
                    Assert.Contains("GameGuideTip(Clone) [GameGuideTip] sprite=change3card", s);
                    Assert.Equal(string.Join(",", hand.Select(Name).OrderBy(x => x)), Tiles(s));
                    // the three are given from the new login
                    int chosen = Sent<MsgChooseCards>();
                    var three = hand.OrderBy(x => x).GroupBy(x => (int)x / 10).Select(g => g.Distinct().Take(3).ToList()).First(g => g.Count == 3);
                    b.Run(three.Select(x => "click PanelRoot/SELF/SHOU/" + Name(x) + "/MJ").Concat(new[] { "click \"UI Root/Camera/ConfirmButton(Clone)\"", "wait 1" }).ToArray());
                    Poll(() => Sent<MsgChooseCards>() > chosen);
                    Assert.Equal(chosen + 1, Sent<MsgChooseCards>());
                }
            }
        }

        // Heart beats held by a stalled line lower the top bar's signal; their late answers set it back.
        [Fact]
        public void HeldHeartBeatsLowerTheSignalAndTheirAnswersRestoreItAndTheBarShowsTheBattery()
        {
            using (HostApp app = Seated())
            try
            {
                ShopTests.Srv().Command("heart off");
                SyComPacker.Singleton.StartHeartBeat(2000);
                ShopTests.Until(app, () => app.Run("show TopBar/signal").Contains("sprite=ico_signal_2"), "a weaker signal");
                ShopTests.Srv().Command("heart on");
                ShopTests.Until(app, () => app.Run("show TopBar/signal").Contains("sprite=ico_signal_3"), "the signal back");
                // opening the bar reads the battery: full
                app.Run("click TopBar/button_push");
                Assert.Equal(22, GameObject.Find("TopBar/power/progress").GetComponent<UISprite>().width);
            }
            finally
            {
                ShopTests.Srv().Command("heart on");
                SyComPacker.Singleton.StartHeartBeat(15000);
            }
        }
    }
}
