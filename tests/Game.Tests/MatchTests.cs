using System;
using System.IO;
using System.Linq;
using Eldeto.Common;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Match: the hall's match tab, sub entries, sign-up, detail, waiting screens, in-game rank/life, revive, results; from the host's start against the server stand-in.
    public class MatchTests
    {
        internal static GameServer Srv() { ServerLink.Resolve(null); return ServerLink.Server; }
        static readonly WebServer Web = WebServer.Start(Srv());
        internal const string Cam = "UI Root/Camera/";

        // A new account (with `money` coins) logged in from the start scene, in the hall.
        internal static HostApp Hall(out string name, int money = 10000)
        {
            name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Srv().AddAccount(name, "123456", name).Money = money;
            HostApp app = HostApp.Start(new HostSettings { Data = Path.Combine(Path.GetTempPath(), "match-tests-" + name), Web = Web.Url });
            app.Run("wait 0.2");
            app.Run("type Login/input_name " + name);
            app.Run("type Login/input_password 123456");
            app.Run("click Login/btn_login");
            Until(app, () => Application.loadedLevelName == "RoomChoose", "hall");
            app.Run("wait 1");
            return app;
        }

        internal static void Until(HostApp app, Func<bool> done, string what)
        {
            for (int i = 0; i < 150 && !done(); i++) app.Pump(0.2);
            Assert.True(done(), "timed out: " + what + "\n" + app.Run("show"));
        }

        internal static string Show(HostApp app, string path) { try { return app.Run("show " + path); } catch (ArgumentException) { return ""; } }
        internal static void Click(HostApp app, string path) { Assert.True(UICamera.Click(HostApp.Find(path)), "click " + path); app.Pump(0.1); }
        internal static int Count(byte main, byte sub) { lock (Srv().Received) return Srv().Received.Count(r => r.Main == main && r.Sub == sub); }

        // hall -> match tab -> the first top entry's sub list
        static string OpenSubList(HostApp app)
        {
            Click(app, Cam + "MatchTabsControl/tab_match");
            Until(app, () => Show(app, Cam + "Anchor/MatchRoomList").Contains("Room_100"), "top entries");
            string top = Show(app, Cam + "Anchor/MatchRoomList");
            Click(app, Cam + "Anchor/MatchRoomList/Room_100");
            Until(app, () => Show(app, "MatchSubList").Contains("四人快速赛"), "sub entries");
            return top;
        }

        [Fact]
        public void MatchTabListsTopEntriesAndTheirSubEntries()
        {
            using (HostApp app = Hall(out _))
            {
                string top = OpenSubList(app);
                string list = Show(app, "MatchSubList");
                Assert.Contains("Room_100 [MatchTopRoomClick] sprite=hot_100", top);
                Assert.Contains("NameLabel label=\"话费赛\"", top);
                Assert.Contains("FeeLabel label=\"报名费用100金币\"", list);
                Assert.Contains("TuiguangImage sprite=hot", list);
                Assert.Contains("Label label=\"报 名\"", list);
                Assert.Contains("TimeLabel label=\"满4人开赛\"", list);
            }
        }
    

        [Fact]
        public void SignUpAndCancelWithTheServersRefusals()
        {
            using (HostApp app = Hall(out string name, 50))
            {
                OpenSubList(app);
                const string timed = "MatchSubList/List/Entry_1/", quick = "MatchSubList/List/Entry_0/";
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("退 赛") && Show(app, timed).Contains("已报名1人"), "signed up");
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("报 名") && Show(app, timed).Contains("已报名0人"), "cancelled");
                Srv().Command("match " + name + " sign 1002");     // signed up elsewhere: the server refuses a second sign-up
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("退 赛"), "already signed up");
                Srv().Command("match " + name + " unsign 1002");   // and refuses to cancel what is not signed up
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("报 名"), "not signed up");
                Click(app, quick + "BtnJoin");                      // 50 coins, fee 100: refused, nothing paid
                app.Run("wait 1");
                Assert.Contains("报 名", Show(app, quick));
                Assert.Equal(50, Srv().Accounts[name].Money);
            }
        }
    

        [Fact]
        public void DetailPanelShowsConditionsPrizesAndRules()
        {
            using (HostApp app = Hall(out _))
            {
                OpenSubList(app);
                Click(app, "MatchSubList/List/Entry_0");
                string panel = Cam + "AnchorBottom/MatchDetailPanel";
                Until(app, () => Show(app, panel).Contains("共两轮"), "detail with rules");
                string shown = Show(app, panel);
                Assert.Contains("TitleLabel label=\"四人快速赛\"", shown);
                Assert.Contains("FeeLabel label=\"100金币\"", shown);
                Assert.Contains("AwardList label=\"第1名：  [ff8800]5000金币[-]\"", shown);
                Assert.Contains("满4人开赛", Show(app, panel + "/RuleList/RuleStart/Info"));
                Assert.Contains("每局淘汰分数最低者", Show(app, panel + "/RuleList/RuleDieOut/Info"));
                Assert.Contains("共两轮", Show(app, panel + "/RuleList/RuleProcess/Info"));
                Assert.Contains("JoinQuitBtn label=\"报 名\"", shown);
            }
        }
    

        [Fact]
        public void QuickMatchWaitsFillsAndEndsWithTheResult()
        {
            using (HostApp app = Hall(out string name))
            {
                OpenSubList(app);
                Click(app, "MatchSubList/List/Entry_0/BtnJoin");
                Until(app, () => Application.loadedLevelName == "MatchWaiting", "quick match waiting screen");
                string shown = app.Run("show MatchWaiting");
                Assert.Contains("WaitingFastControl", shown);
                Assert.Equal(9900, Srv().Accounts[name].Money);
                Srv().Command("match " + name + " win");
                Until(app, () => Show(app, "MatchResult").Contains("icon_rank"), "result");
                Assert.Contains("CurNumLabel label=\"3/4人\"", shown);
                string result = app.Run("show MatchResult");
                Assert.Contains("icon_rank sprite=icon_1", result);
                Assert.Contains("四人快速赛中获得", result);
                Assert.Contains("金币 X 5000", result);
            }
        }
    }
}
