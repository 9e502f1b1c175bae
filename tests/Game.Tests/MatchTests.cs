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
        /// <summary>
        /// Every call resolves the link first and then returns ServerLink.Server, so tests can call
        /// Srv freely.
        /// </summary>
        internal static GameServer Srv() { ServerLink.Resolve(null); return ServerLink.Server; }
        /// <summary>
        /// A single web server for the whole class, started on the shared game server; each host
        /// receives its Url as Web.
        /// </summary>
        static readonly WebServer Web = WebServer.Start(Srv());
        /// <summary>
        /// The prefix for UI objects that sit under the root camera.
        /// </summary>
        internal const string Cam = "UI Root/Camera/";

        // A new account (with `money` coins) logged in from the start scene, in the hall.
        internal static HostApp Hall(out string name, int money = 10000)
        {
            // "m" plus eight hex characters of a GUID keeps account names distinct, so no two
            // tests share server-side account state.
            name = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Srv().AddAccount(name, "123456", name).Money = money;
            TaskDataManager.getInstance().allTaskDataList = null; // a new process has no task list yet (an account switch in an earlier test leaves an empty one, which stops the request)
            // The data directory is named after the account, so each host has its own directory.
            HostApp app = HostApp.Start(new HostSettings { Data = Path.Combine(Path.GetTempPath(), "match-tests-" + name), Web = Web.Url });
            app.Run("wait 0.2");
            app.Run("type Login/input_name " + name);
            app.Run("type Login/input_password 123456");
            app.Run("click Login/btn_login");
            // Login counts as done once RoomChoose is the loaded level; the extra wait lets the
            // hall run before the test goes on.
            Until(app, () => Application.loadedLevelName == "RoomChoose", "hall");
            app.Run("wait 1");
            return app;
        }

        internal static void Until(HostApp app, Func<bool> done, string what) { ShopTests.Until(app, done, what); }
        internal static string Show(HostApp app, string path) { return ShopTests.Shown(app, path); }
        /// <summary>
        /// Fails the test if UICamera.Click returns false for the found object, then pumps the host
        /// for 0.1 so the click's effects can take place.
        /// </summary>
        internal static void Click(HostApp app, string path) { Assert.True(UICamera.Click(HostApp.Find(path)), "click " + path); app.Pump(0.1); }
        /// <summary>
        /// Counts the requests the server received with a given main and sub id; for example,
        /// Count(3, 182) counts revive card uses.
        /// </summary>
        internal static int Count(byte main, byte sub) { lock (Srv().Received) return Srv().Received.Count(r => r.Main == main && r.Sub == sub); }

        // the user's (7,36) requests: [8] = request type (1 sign up, 2 cancel, 3 give up), [9] = next match
        static byte[][] Acts(string name)
        {
            uint uid = Srv().Accounts[name].UserId;
            // Requests from other accounts are dropped by comparing their first four bytes with
            // this account's user id.
            lock (Srv().Received) return Srv().Received.Where(r => r.Main == 7 && r.Sub == 36).Select(r => (byte[])r.Msg).Where(b => BitConverter.ToUInt32(b, 0) == uid).ToArray();
        }

        static void Push(HostApp app, string name, string push, string view, string what)
        {
            Assert.StartsWith("ok", Srv().Command("match " + name + " " + push));
            Until(app, () => Show(app, "MatchWaiting").Contains(view) && Show(app, "MatchWaiting").Contains(what), push);
        }

        // hall -> match tab -> the first top entry's sub list
        static string OpenSubList(HostApp app)
        {
            Click(app, Cam + "MatchTabsControl/tab_match");
            // Room_100 must be shown before it can be found and clicked.
            Until(app, () => Show(app, Cam + "Anchor/MatchRoomList").Contains("Room_100"), "top entries");
            string top = Show(app, Cam + "Anchor/MatchRoomList");
            Click(app, Cam + "Anchor/MatchRoomList/Room_100");
            // The sub list counts as ready once the four-player quick match's name appears in it.
            Until(app, () => Show(app, "MatchSubList").Contains("四人快速赛"), "sub entries");
            return top;
        }

        [Fact]
        public void MatchTabListsTopEntriesAndTheirSubEntries()
        {
            // The discard skips the account name, which this test does not need.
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
            using (HostApp app = Hall(out string name))
            try
            {
                // The answer ends with the new coin amount. Fifty is below the quick match's fee
                // of 100, which the refusal below relies on.
                Assert.EndsWith("money 50", Srv().Command("wallet " + name + " 50 100 50"));    // the stand-in's command sets the coins
                OpenSubList(app);
                // Entry_0 is the quick match and Entry_1 the timed one. The same BtnJoin signs up
                // or cancels depending on the current state.
                const string timed = "MatchSubList/List/Entry_1/", quick = "MatchSubList/List/Entry_0/";
                Click(app, timed + "BtnJoin");
                // The sign-up counts as done when the button reads withdraw, the entry shows one
                // signed-up player, and the success text appears anywhere in the scene.
                Until(app, () => Show(app, timed).Contains("退 赛") && Show(app, timed).Contains("已报名1人") && app.Run("show").Contains("报名成功"), "signed up");
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("报 名") && Show(app, timed).Contains("已报名0人"), "cancelled");
                Srv().Command("match " + name + " sign 1002");     // signed up elsewhere: the server refuses a second sign-up
                Click(app, timed + "BtnJoin");
                // After the server refuses the second sign-up, the button still ends up showing
                // withdraw.
                Until(app, () => Show(app, timed).Contains("退 赛"), "already signed up");
                Srv().Command("match " + name + " unsign 1002");   // and refuses to cancel what is not signed up
                Click(app, timed + "BtnJoin");
                Until(app, () => Show(app, timed).Contains("报 名"), "not signed up");
                Click(app, quick + "BtnJoin");                      // 50 coins, fee 100: refused, nothing paid
                // The refusal arrives as a dialog carrying the server's reason: not enough coins
                // for a fee of 100.
                Until(app, () => Show(app, "Dialog").Contains("金币不足, 报名费100"), "refusal");
                Assert.Contains("报 名", Show(app, quick));
                // The balance is still 50, so the refused sign-up took no fee.
                Assert.Equal(50, Srv().Accounts[name].Money);
                Click(app, "Dialog/btn_ok");
                Srv().Command("match " + name + " sign 1001");     // the quick match cancelled from the list: back to the hall
                Click(app, quick + "BtnJoin");
                Until(app, () => Show(app, quick).Contains("退 赛"), "already signed up for the quick match");
                Click(app, quick + "BtnJoin");
                // Cancelling the quick match from the list loads the hall and shows the
                // cancellation message there.
                Until(app, () => Application.loadedLevelName == "RoomChoose" && app.Run("show").Contains("已退赛"), "cancelled to the hall");
            }
            finally { Srv().Command("match " + name + " unsign 1001"); }
        }
    

        [Fact]
        public void DetailPanelShowsConditionsPrizesAndRules()
        {
            using (HostApp app = Hall(out string name))
            try
            {
                OpenSubList(app);
                Click(app, "MatchSubList/List/Entry_0");
                string panel = Cam + "AnchorBottom/MatchDetailPanel";
                // The test waits for the rules text to appear, then reads the panel once for the
                // checks below.
                Until(app, () => Show(app, panel).Contains("共两轮"), "detail with rules");
                string shown = Show(app, panel);
                Assert.Contains("TitleLabel label=\"四人快速赛\"", shown);
                Assert.Contains("FeeLabel label=\"100金币\"", shown);
                // The award line is compared with its colour tags included, exactly as the label
                // holds it.
                Assert.Contains("AwardList label=\"第1名：  [ff8800]5000金币[-]\"", shown);
                Assert.Contains("满4人开赛", Show(app, panel + "/RuleList/RuleStart/Info"));
                Assert.Contains("每局淘汰分数最低者", Show(app, panel + "/RuleList/RuleDieOut/Info"));
                Assert.Contains("共两轮", Show(app, panel + "/RuleList/RuleProcess/Info"));
                Assert.Contains("JoinQuitBtn label=\"报 名\"", shown);
                Click(app, panel + "/BtnClose");                                 // closed
                // The panel counts as closed once its name is gone from under AnchorBottom.
                Until(app, () => !Show(app, Cam + "AnchorBottom").Contains("MatchDetailPanel"), "closed");
                Click(app, "MatchSubList/List/Entry_1");                          // the timed match: 报 名 signs up, 退 赛 cancels
                Until(app, () => Show(app, panel).Contains("JoinQuitBtn label=\"报 名\""), "timed detail");
                Click(app, panel + "/JoinQuitBtn");
                // The panel's button switches to withdraw and the success text shows.
                Until(app, () => Show(app, panel).Contains("JoinQuitBtn label=\"退 赛\"") && app.Run("show").Contains("报名成功"), "signed up");
                // Signing up from the detail panel also updates the list entry's button.
                Assert.Contains("退 赛", Show(app, "MatchSubList/List/Entry_1/BtnJoin"));
                Click(app, panel + "/JoinQuitBtn");
                Until(app, () => Show(app, panel).Contains("JoinQuitBtn label=\"报 名\"") && app.Run("show").Contains("已退赛"), "cancelled");
            }
            finally { Srv().Command("match " + name + " unsign 1002"); }
        }
    

        [Fact]
        public void QuickMatchWaitsFillsAndEndsWithTheResult()
        {
            using (HostApp app = Hall(out string name))
            {
                OpenSubList(app);
                Click(app, "MatchSubList/List/Entry_0/BtnJoin");
                // Joining the quick match loads the waiting scene directly.
                Until(app, () => Application.loadedLevelName == "MatchWaiting", "quick match waiting screen");
                string shown = app.Run("show MatchWaiting");
                Assert.Contains("WaitingFastControl", shown);
                // The balance is 9900, from the starting 10000 minus the quick match fee of 100.
                Assert.Equal(9900, Srv().Accounts[name].Money);
                Srv().Command("match " + name + " win");
                Until(app, () => Show(app, "MatchResult").Contains("icon_rank"), "result");
                // shown was captured earlier on the waiting screen, where three of four players
                // were present.
                Assert.Contains("CurNumLabel label=\"3/4人\"", shown);
                string result = app.Run("show MatchResult");
                // Winning shows the first-place rank sprite along with the 5000 coin award.
                Assert.Contains("icon_rank sprite=icon_1", result);
                Assert.Contains("四人快速赛中获得", result);
                Assert.Contains("金币 X 5000", result);
            }
        }

        [Fact]
        public void WaitingScreensFollowThePushesAndGiveUpAndQuitAreSent()
        {
            using (HostApp app = Hall(out string name))
            try
            {
                // Each push brings up a waiting view, and its (Clone) object holds the labels
                // checked below.
                const string W = "MatchWaiting/";
                Push(app, name, "willstart", "WaitingWillStart", "秒后开赛");
                Assert.Contains("title_will_start", Show(app, W + "TitleSprite"));
                // Any number of signed-up players is accepted.
                Assert.Matches("people label=\"已报名\\d+人\"", Show(app, W + "WaitingWillStart(Clone)"));
                Push(app, name, "grade", "WaitingGradeSuccess", "恭喜晋级");
                // The player's rank, 2, appears inside yellow colour tags.
                Assert.Contains("rankMy label=\"[ffff00]2[-]\"", Show(app, W + "WaitingGradeSuccess(Clone)"));
                Push(app, name, "combine", "WaitingCombineDesk", "等待其他3人结束本轮");
                Push(app, name, "backlife", "WaitingBackLife", "rankMy label=\"[ffff00]2[-]\"");    // 30 s to revive
                // The revive countdown shows 30, 29 or 28, which allows for time passing before
                // the read.
                Assert.Matches("num label=\"(30|29|28)\"", Show(app, W + "WaitingBackLife(Clone)/BtnUse"));
                // A raw push with its fields; the failure text arrives inside red colour tags.
                Push(app, name, "push GradeFail 0 3 -1 0 0 比赛服登录失败", "WaitingFail", "[ff0000]比赛服登录失败[-]");
                Click(app, W + "WaitingFail(Clone)/BtnBack");
                // BtnBack on the failure view returns to the hall.
                Until(app, () => Application.loadedLevelName == "RoomChoose", "back to the hall");

                Push(app, name, "gradewait", "WaitingGradeWait", "等待其他2桌结束");
                Click(app, W + "WaitingGradeWait(Clone)/BtnGiveup");    // give up, confirmed: (7,36) type 3, the hall
                Until(app, () => Show(app, "Dialog").Contains("确定要放弃比赛吗"), "give-up dialog");
                Click(app, "Dialog/btn_ok");
                Until(app, () => Application.loadedLevelName == "RoomChoose", "given up");
                // The last request's type byte must be 3, the give-up type.
                Assert.Equal(3, Acts(name).Last()[8]);

                Srv().Command("match " + name + " sign 1001");            // the quick match waits: 3 of 4; quit: (7,36) type 2, the sub list
                Push(app, name, "push QuickMatching 3 4 100", "WaitingFast", "3/4人");
                Click(app, W + "WaitingFast(Clone)/BtnQuit");
                // Quitting the quick match's wait lands on the sub list, not the hall, and shows
                // the cancellation message.
                Until(app, () => Application.loadedLevelName == "MatchSubList" && app.Run("show").Contains("已退赛"), "quit");
                Assert.Equal(2, Acts(name).Last()[8]);
            }
            finally { Srv().Command("match " + name + " unsign 1001"); }   // the shared entry keeps no sign-up of this test
        }

        [Fact]
        public void InGameRankLifeBarRankPopupAndLeavingBlocked()
        {
            using (HostApp app = Hall(out string name))
            {
                try
                {
                    // Bar is the in-game rank and life bar; Pop is the rank popup that opens from
                    // it.
                    const string Bar = Cam + "AnchorTopLeft/GameRankLife", Pop = Cam + "Anchor/MatchPopRankList";
                    Srv().Command("match " + name + " sign 1001");
                    Push(app, name, "push QuickMatching 3 4 100", "WaitingFast", "3/4人");
                    Srv().Command("match " + name + " fill");                  // the match table: (7,42), (3,94), (7,48)
                    Until(app, () => Application.loadedLevelName == "gaming", "match table");
                    app.Run("wait 1");
                    app.Run("send PanelRoot Prepare");                           // the hand begins: (3,84)
                    // The hand counts as started when the bar shows rank 2/4 and the match phase
                    // widget is present.
                    Until(app, () => Show(app, Bar).Contains("RankVal label=\"2/4\"") && Show(app, Cam + "Anchor").Contains("MatchPhase"), "rank/life bar");
                    Assert.Contains("LifeVal label=\"1000\"", Show(app, Bar));       // the seat's money at the match table is the life
                    Assert.Contains("GameBackLife(Clone) [GameBackLife]", Show(app, Cam));
                    // Life is raised to 1500 and a new round is pushed. The bar must then show the
                    // new life with rank 1/4, and the phase must show round 2.
                    Srv().Command("match " + name + " life 1500");
                    Srv().Command("match " + name + " push RoundBegin 0 0 0 0 0 [第2轮]决赛");
                    Until(app, () => Show(app, Bar).Contains("LifeVal label=\"1500\"") && Show(app, Bar).Contains("RankVal label=\"1/4\""), "life and rank");
                    Until(app, () => Show(app, Cam + "Anchor/MatchPhase").Contains("Phase label=\"第2轮\""), "round");

                    Click(app, Bar);                                            // the rank popup: (7,40) -> (7,41)
                    Until(app, () => Show(app, Pop).Contains("nickname label=\"" + name + "\""), "rank popup");
                    string pop = Show(app, Pop);
                    Assert.Contains("Title label=\"四人快速赛\"", pop);
                    // The player's own row is Item_0Me, with rank, nickname and life on
                    // consecutive indented lines; the indentation of show's output is matched
                    // exactly.
                    Assert.Contains("Item_0Me\n        rank label=\"1\"\n        nickname label=\"" + name + "\"\n        num label=\"1500\"", pop);
                    Click(app, Pop + "/BtnPanel/BtnClose");
                    app.Run("wait 0.5");
                    // After closing, the popup is gone from Anchor.
                    Assert.DoesNotContain("MatchPopRankList", Show(app, Cam + "Anchor"));

                    // Both the leave button and the Escape key are tried; the level stays gaming
                    // and a tip explains that leaving is blocked.
                    Click(app, "TopBar/button_leave");                           // leaving is blocked while the match runs
                    app.Run("key Escape");
                    app.Run("wait 1");
                    Assert.Equal("gaming", Application.loadedLevelName);
                    Assert.Contains("MatchPopTip label=\"比赛进行中, 不能离开\"", Show(app, Cam + "Anchor"));

                    Srv().Command("table settle");                              // the hand ends: (3,85) -> the rank popup
                    Until(app, () => Show(app, Pop).Contains("nickname label=\"" + name + "\""), "rank after the hand");
                }
                finally { Srv().Command("match " + name + " fail"); app.Run("wait 1"); }
            }
        }

        [Fact]
        public void ReviveWithALifeCardThroughProps()
        {
            using (HostApp app = Hall(out string name))
            try
            {
                const string Pop = Cam + "PopBackLife(Clone)";
                Srv().Command("match " + name + " sign 1001");
                Push(app, name, "backlife", "WaitingBackLife", "rankMy label=\"[ffff00]2[-]\"");
                Click(app, "MatchWaiting/WaitingBackLife(Clone)/BtnUse");
                // The popup lists the revive cards with two owned; the cards restore 100 and 1000
                // life.
                Until(app, () => Show(app, Pop).Contains("我拥有的数量:2"), "revive cards");
                string cards = Show(app, Pop);
                Assert.Contains("info label=\"使用后可以恢复[ffff00]100[-]生命值\"", cards);
                Assert.Contains("info label=\"使用后可以恢复[ffff00]1000[-]生命值\"", cards);
                // The counts are taken before the click, so the checks below measure only this one
                // use.
                int ranks = Count(7, 40), uses = Count(3, 182);
                Click(app, Pop + "/Content/Item(Clone)/BtnUse");              // (3,182) item 7 -> (3,183), then the rank again
                // The revive succeeds when both the 100-life message and the owned count of 1
                // show.
                Until(app, () => Show(app, Cam + "Anchor").Contains("复活成功, 生命值增加100") && Show(app, Pop).Contains("我拥有的数量:1"), "revived");
                Until(app, () => Count(7, 40) > ranks, "rank asked again");
                // The item id is in the first byte of the last use request.
                lock (Srv().Received) Assert.Equal(7, ((byte[])Srv().Received.Last(r => r.Main == 3 && r.Sub == 182).Msg)[0]);
                Assert.Equal(uses + 1, Count(3, 182));
                Click(app, "MatchWaiting/WaitingBackLife(Clone)/BtnRank");        // the life the next rank list shows: 1000 + 100
                Until(app, () => Show(app, Cam + "Anchor/MatchPopRankList").Contains("nickname label=\"" + name + "\"\n        num label=\"1100\""), "life raised");
                Click(app, Cam + "Anchor/MatchPopRankList/BtnPanel/BtnClose");
                Click(app, Pop + "/BtnClose");                                // opened again: the count from the bag
                app.Run("wait 0.5");
                Click(app, "MatchWaiting/WaitingBackLife(Clone)/BtnUse");
                // On reopening, the popup shows 1, the count after the use.
                Until(app, () => Show(app, Pop).Contains("我拥有的数量:1"), "bag updated");
            }
            finally { Srv().Command("match " + name + " unsign 1001"); }
        }

        [Fact]
        public void ReviveRefusedWhenTheRevivesAreUsedUp()
        {
            using (HostApp app = Hall(out string name))
            {
                const string Pop = Cam + "PopBackLife(Clone)";
                Push(app, name, "backlife", "WaitingBackLife", "rankMy label=\"[ffff00]2[-]\"");
                Srv().Command("match " + name + " relive 2");                  // (7,48): 2 of 2 revives used
                app.Run("wait 1");
                Click(app, "MatchWaiting/WaitingBackLife(Clone)/BtnUse");
                // The popup still opens with two cards owned, even though the revives are used up.
                Until(app, () => Show(app, Pop).Contains("我拥有的数量:2"), "revive cards");
                int uses = Count(3, 182);
                Click(app, Pop + "/Content/Item(Clone)/BtnUse");
                // The refusal dialog reports that all 2 revives are used up.
                Until(app, () => Show(app, "Dialog").Contains("复活次数已用完(共2次)"), "refused");
                app.Run("wait 1");
                // No new (3,182) request was sent, and the bag still shows 2.
                Assert.Equal(uses, Count(3, 182));
                Assert.Contains("我拥有的数量:2", Show(app, Pop));
            }
        }

        [Fact]
        public void ResultsFailAndWinWithNextMatchRankAndAwardRoom()
        {
            using (HostApp app = Hall(out string name))
            try
            {
                Srv().Command("match " + name + " fail");                      // out of the match: 2nd, 100 coins
                Until(app, () => Show(app, "MatchResult").Contains("再接再厉"), "fail result");
                string result = Show(app, "MatchResult");
                // A failed match shows the rank sprite icon_4 with the second-place text and 100
                // coins.
                Assert.Contains("icon_rank sprite=icon_4", result);
                Assert.Contains("des label=\"" + name + "在四人快速赛中获得第2名, 再接再厉\"", result);
                Assert.Contains("name label=\"金币 X 100\"", result);

                Click(app, "MatchResult/btn_rank");                              // the whole match's rank
                Until(app, () => Show(app, Cam + "Anchor/MatchPopRankList").Contains("nickname label=\"" + name + "\""), "rank");
                Click(app, Cam + "Anchor/MatchPopRankList/BtnPanel/BtnClose");

                Click(app, "MatchResult/btn_next");                              // the next match: (7,36) sign up, next -> the quick match waits
                Until(app, () => Application.loadedLevelName == "MatchWaiting" && Show(app, "MatchWaiting").Contains("WaitingFast") && app.Run("show").Contains("报名成功"), "next match");
                // The last request must be type 1 (sign-up) with the next-match byte set to 1.
                byte[] act = Acts(name).Last();
                Assert.Equal(1, act[8]);
                Assert.Equal(1, act[9]);

                Srv().Command("match " + name + " win");                        // champion, 5000 coins; the award room
                // The win result counts as shown once the champion text appears.
                Until(app, () => Show(app, "MatchResult").Contains("冠军"), "win result");
                result = Show(app, "MatchResult");
                Assert.Contains("icon_rank sprite=icon_1", result);
                Assert.Contains("des label=\"恭喜" + name + "在四人快速赛中获得冠军\"", result);
                Click(app, "MatchResult/btn_award");
                // The award button loads the AwardRoom level.
                Until(app, () => Application.loadedLevelName == "AwardRoom", "award room");
                Srv().Command("match " + name + " robot");                      // out while the robot played: its own text
                Until(app, () => Show(app, "MatchResult").Contains("des label=\"" + name + "在四人快速赛中托管时被淘汰, 获得第"), "robot result");
            }
            finally { Srv().Command("match " + name + " unsign 1001"); }
        }

        /// <summary>
        /// The next-match button is tried with two starting balances. Only the case with 10000
        /// coins is signed up before the click.
        /// </summary>
        [Theory]
        [InlineData(10000, true, "RoomChoose", "您已经报名了")]       // signed up already: the hall's match tab with the server's hint
        [InlineData(50, false, "MatchResult", "金币不足, 报名费100")]  // refused: the server's reason, the result stays
        public void NextMatchFromTheResult(int money, bool signed, string scene, string hint)
        {
            using (HostApp app = Hall(out string name, money))
            try
            {
                Srv().Command("match " + name + " fail");
                Until(app, () => Show(app, "MatchResult").Contains("再接再厉"), "fail result");
                // The sign-up is made after the fail result shows and just before next is clicked,
                // so the server sees the account as already signed up.
                if (signed) Srv().Command("match " + name + " sign 1001");
                Click(app, "MatchResult/btn_next");
                Until(app, () => app.Run("show").Contains(hint), hint);
                // The wait lets any level change finish before the level name is read.
                app.Run("wait 1");
                Assert.Equal(scene, Application.loadedLevelName);
                // In the hall, the match tab must be the selected one: the room tab shows its blur
                // sprite and the match list holds Room_100.
                if (signed) Until(app, () => Show(app, Cam + "MatchTabsControl").Contains("tab_room sprite=tab_room_blur") && Show(app, Cam + "Anchor/MatchRoomList").Contains("Room_100"), "match tab");
            }
            finally { Srv().Command("match " + name + " unsign 1001"); }
        }
    }
}
