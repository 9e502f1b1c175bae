using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.MatchTests;

namespace Game.Tests
{
    // Award room (prize list and claims) and rewards (daily board) from the host's start against the server stand-in.
    public class AwardTests
    {
        // the award room's list entry whose name label is `name` (renamed so that its path is unique), or null
        static string Item(string name)
        {
            // Only active children count, so hidden entries left in the list are skipped; each
            // active child is expected to have a "name" child with a UILabel.
            Transform t = HostApp.Find("AwardRoom/main/ItemList").transform.Cast<Transform>().FirstOrDefault(x => x.gameObject.activeSelf && x.Find("name").GetComponent<UILabel>().text == name);
            if (t == null) return null;
            // Renaming by sibling index makes the path name one entry even when entries share a
            // name: the third child becomes it_2. Calling this again for the same entry gives the
            // same name.
            t.name = "it_" + t.GetSiblingIndex();
            return "AwardRoom/main/ItemList/" + t.name;
        }

        /// <summary>
        /// When Item finds nothing it returns null, and the result is just "/button", which names
        /// no entry.
        /// </summary>
        static string ItemButton(string name) { return Item(name) + "/button"; }

        /// <summary>
        /// Ends in a slash so child names can be appended directly, as Board + "LoginDrawBtn".
        /// </summary>
        const string Board = Cam + "Anchor/DayDoPanel/";                // the daily board (DayDoPanel)

        [Fact]
        public void AwardRoomListsPrizesUnclaimedFirstAndClaimsThem()
        {
            using (HostApp app = Hall(out string name))
            {
                // The badge count is read from the Show dump of the hall's exchange button.
                Until(app, () => Show(app, "btn_exchange/num").Contains("label=\"3\""), "badge: 3 prizes to claim");
                Click(app, "btn_exchange");
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "prize list");
                string list = Show(app, "AwardRoom/main/ItemList");
                // Compares positions in the dump: the unclaimed U盘 must come before the already
                // claimed 500金币.
                Assert.True(list.IndexOf("U盘") < list.IndexOf("500金币"), "claimed prizes come last:\n" + list);

                Click(app, ItemButton("2000金币"));                      // coins: claimed at once
                // 10000 + 2000 = 12000 on the server side, checked before the client list.
                Until(app, () => Srv().Accounts[name].Money == 12000, "coins paid");
                // Item is looked up again because the list is rebuilt after a claim; an active
                // "receive" child marks an entry as claimed.
                Until(app, () => Item("2000金币") != null && HostApp.Find(Item("2000金币") + "/receive").activeSelf, "claimed, the list updated");

                Click(app, ItemButton("10元话费"));                      // a phone card: the phone number form
                Until(app, () => Application.loadedLevelName == "AwardCharge", "charge form");
                // Four digits is not a valid phone number, so the form must refuse it with a
                // dialog, which has to be dismissed before typing again.
                app.Run("type AwardCharge/UserTel 1234");
                app.Run("click AwardCharge/main/btn_submit");
                Assert.Contains("请输入正确的手机号码", Show(app, "Dialog"));
                app.Run("click Dialog/btn_ok");
                app.Run("type AwardCharge/UserTel 13800138000");
                app.Run("click AwardCharge/main/btn_submit");
                Until(app, () => Show(app, "Dialog").Contains("卡号"), "card claimed");
                app.Run("click Dialog/btn_ok");
                // Until uses the U盘 entry as proof that the list has loaded again after returning
                // from the form.
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "back to the list");

                Click(app, ItemButton("U盘"));                           // goods: name, phone and address
                Until(app, () => Application.loadedLevelName == "AwardGetGoods", "goods form");
                app.Run("type AwardGetGoods/UserName 张三");
                app.Run("type AwardGetGoods/UserTel 13800138000");
                // A one-character address is refused as not detailed enough.
                app.Run("type AwardGetGoods/UserAddress 短");
                app.Run("click AwardGetGoods/main/btn_submit");
                Assert.Contains("请输入详细的收货地址", Show(app, "Dialog"));
                app.Run("click Dialog/btn_ok");
                app.Run("type AwardGetGoods/UserAddress 北京市海淀区某某路1号");
                app.Run("click AwardGetGoods/main/btn_submit");
                Until(app, () => Show(app, "Dialog").Contains("领取成功"), "goods claimed");
                app.Run("click Dialog/btn_ok");
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "list again");
                // Once claimed, U盘 loses its claim button and the phone card shows as received.
                Assert.False(HostApp.Find(Item("U盘") + "/button").activeSelf);
                Assert.True(HostApp.Find(Item("10元话费") + "/receive").activeSelf);
                app.Run("click AwardRoom/btn_back");
                // The exchange button is still listed, but its "num" badge child is gone once
                // every prize is claimed.
                Until(app, () => Application.loadedLevelName == "RoomChoose" && Show(app, "btn_exchange").StartsWith("btn_exchange") && !Show(app, "btn_exchange").Contains("num"), "hall: no badge left");
            }
        }

        [Fact]
        public void DailyBoardShowsTheLoginCalendarDrawsTodayAndSendsNonVipToTheShop()
        {
            using (HostApp app = Hall(out string name))
            {
                Click(app, "btn_daydo");
                // The new account is on its third login day, whose prize is 1000 coins.
                Until(app, () => Show(app, Board + "LoginDescLabel").Contains("第三天登录奖励"), "calendar");
                Assert.Contains("1000金币", Show(app, Board + "LoginDescLabel"));
                Assert.Contains("成为VIP", Show(app, Board + "VipDesc"));
                Until(app, () => Show(app, Board + "RestoreDesc").Contains("首次充值任意金额"), "first pay not done: its task");
                Assert.Contains("item_first_pay", Show(app, Board + "RestoreLogo"));
                Click(app, Board + "LoginDrawBtn");
                // 10000 + 1000 = 11000.
                Until(app, () => Srv().Accounts[name].Money == 11000, "today's prize paid");
                // After the draw the label moves on to day four and the draw button is disabled,
                // so the prize cannot be drawn twice.
                Until(app, () => Show(app, Board + "LoginDescLabel").Contains("第四天") && !HostApp.Find(Board + "LoginDrawBtn").GetComponent<UIButton>().isEnabled, "drawn");
                Assert.Contains("m_lblScore label=\"11000\"", Show(app, "RoomChoose/m_lblScore"));     // the hall's coins: the server's balance, once
                Click(app, Board + "VipDrawBtn");                         // not a VIP: the shop's VIP tab
                Until(app, () => Application.loadedLevelName == "shop", "shop");
            }
        }

        [Fact]
        public void DailyBoardPaysTheVipPrizeAndTheRestoreAfterTheFirstPay()
        {
            using (HostApp app = VipHall(out string name))
            {
                Click(app, "btn_daydo");
                // For a VIP holder the VIP button is enabled and shows the 2000-coin daily prize.
                Until(app, () => Show(app, Board + "VipDesc").Contains("VIP每日奖励: 2000金币") && HostApp.Find(Board + "VipDrawBtn").GetComponent<UIButton>().isEnabled, "VIP prize open");
                Click(app, Board + "VipDrawBtn");                         // (3,169) fetch
                // 10000 + 2000 = 12000, and the button is disabled after paying.
                Until(app, () => Srv().Accounts[name].Money == 12000 && !HostApp.Find(Board + "VipDrawBtn").GetComponent<UIButton>().isEnabled, "VIP prize paid");
                Until(app, () => Show(app, "RoomChoose/m_lblScore").Contains("label=\"12000\""), "the hall's coins");
                Until(app, () => Show(app, Board + "RestoreDesc").Contains("本周可领取返还20元宝"), "restore open");
                Assert.Contains("item_restore", Show(app, Board + "RestoreLogo"));
                // Gems are read before the click so the check is relative: the restore adds
                // exactly 20.
                int gems = Srv().Shop.Of(name).Gems;
                Click(app, Board + "RestoreBtn");                         // (3,249)
                Until(app, () => Srv().Shop.Of(name).Gems == gems + 20 && Show(app, Board + "RestoreDesc").Contains("本周返还已领取"), "restore taken");
                Assert.False(HostApp.Find(Board + "RestoreBtn").GetComponent<UIButton>().isEnabled);
                // The hall's gem label must match the server's new count, so it has to be fetched
                // again after the restore.
                Until(app, () => Show(app, "RoomChoose/m_lblGoldIngot").Contains("label=\"" + (gems + 20) + "\""), "the hall's gems asked again");
                // Coins stay at 12000: taking the restore does not pay the VIP prize a second
                // time.
                Assert.Contains("m_lblScore label=\"12000\"", Show(app, "RoomChoose/m_lblScore"));
            }
        }

        // a new VIP card holder (30 days) whose first-pay task (301) is done, in the hall
        static HostApp VipHall(out string name)
        {
            // "v" plus eight hex characters of a new GUID, so each run gets an account the server
            // has not seen.
            name = "v" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Srv().AddAccount(name, "123456", name).Money = 10000;
            Srv().Shop.Of(name).Vip = 201;
            // Expiry in Unix seconds, 30 days ahead: 30 × 86400 = 2592000 seconds.
            Srv().Shop.Of(name).VipExpired = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 * 86400;
            Srv().Command("task " + name + " 301");
            TaskDataManager.getInstance().allTaskDataList = null; // as in MatchTests.Hall: the task list is asked anew
            // A data folder per account keeps each host's saved files apart from other tests and
            // runs.
            HostApp app = HostApp.Start(new HostSettings { Data = Path.Combine(Path.GetTempPath(), "award-tests-" + name) });
            // The short wait lets the login scene load before its fields are typed into.
            foreach (string cmd in new[] { "wait 0.2", "type Login/input_name " + name, "type Login/input_password 123456", "click Login/btn_login" }) app.Run(cmd);
            Until(app, () => Application.loadedLevelName == "RoomChoose", "hall");
            // Gives the hall a second for its startup requests before the caller starts clicking.
            app.Run("wait 1");
            return app;
        }

        [Fact]
        public void LoginPopUpsShowOnePanelPerUnitAndFetchEachInTurn()
        {
            // the handler skips a second hall start within 5 s; an earlier test's hall must not count
            typeof(RewardsLoginHandler).GetField("LastHandleTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);
            // The (3,167) count is taken before the host starts so the check below counts only
            // this test's one message.
            int acks = Count(3, 167);
            using (HostApp app = Hall(out string name))
            {
                const string pop = "RewardsLogin(Clone)/Handler/";
                Until(app, () => Show(app, pop).Contains("RewardsLoginPanel(Clone)"), "login calendar");
                // Two drawn marks, for days 1 and 2.
                Assert.Equal(2, Regex.Matches(Show(app, pop + "RewardsLoginPanel(Clone)"), "icon_draw_has").Count);   // days 1, 2 taken; day 3 is today's
                Assert.Contains("SpriteQuan", Show(app, pop + "RewardsLoginPanel(Clone)/Day3"));
                Assert.Contains("DayLabel label=\"[ffffff][-]\"", Show(app, pop + "RewardsLoginPanel(Clone)/Day1"));   // day colours: one bracket pair
                Assert.Contains("DayLabel label=\"[ffff00][-]\"", Show(app, pop + "RewardsLoginPanel(Clone)/Day3"));
                Click(app, pop + "RewardsLoginPanel(Clone)/DrawBtn");                  // (3,165)
                // 10000 + 1000 = 11000; the next pop-up appearing proves the panels are shown one
                // after another.
                Until(app, () => Srv().Accounts[name].Money == 11000 && Show(app, pop).Contains("RewardsSpecialTimePanel(Clone)"), "drawn, the next unit's pop-up");
                Assert.DoesNotContain("RewardsLoginPanel", Show(app, pop));
                Assert.Contains("m_lblScore label=\"11000\"", Show(app, "RoomChoose/m_lblScore"));     // the hall's coins: the server's balance, once
                Assert.Contains("600金币", Show(app, pop + "RewardsSpecialTimePanel(Clone)/PrizeNumLabel"));
                Click(app, pop + "RewardsSpecialTimePanel(Clone)/DrawBtn");            // continued: (3,167)
                // 11000 + 600 = 11600, with exactly one more (3,167) sent.
                Until(app, () => Srv().Accounts[name].Money == 11600 && Count(3, 167) == acks + 1, "special prize drawn");
                // The whole scene dump must hold no RewardsLogin object once the last panel is
                // fetched.
                Until(app, () => !app.Run("show").Contains("RewardsLogin"), "pop-ups done");
                Assert.Contains("m_lblScore label=\"11600\"", Show(app, "RoomChoose/m_lblScore"));
            }
        }

        [Fact]
        public void GameTimeBoxCountsDownAtTheTableAndPaysItsPrizeWhenOpen()
        {
            using (HostApp app = Table(out string name))
            {
                Srv().Command("rewards " + name + " box 30");          // a hand begins, (3,162): 30 s to the box
                int first = 0;
                // The value is captured inside the lambda; 0 means no countdown is shown yet, and
                // below 30 proves time has passed, so 27 passes but 0 or 30 does not.
                Until(app, () => (first = Seconds(app)) > 0 && first < 30, "countdown");
                Assert.Contains("game_time_box_close", Show(app, "GameTimeBox/BoxSprite"));
                // A later reading below the first proves the label keeps counting down.
                Until(app, () => Seconds(app) < first, "counting down");
            }
            // A second table for a new account, so the open box does not depend on the first
            // hand's timer.
            using (HostApp app = Table(out string name))
            {
                Srv().Command("rewards " + name + " box 0");           // no time left: open, (3,163) -> (3,164) gives the prize
                // With 0 seconds left the box must show as open without any touch.
                Until(app, () => Show(app, "GameTimeBox/BoxSprite").Contains("game_time_box_open"), "box open");
                // the box opens on (3,162); a touch fetches once the (3,164) it asked for is in: touch again until then
                Until(app, () => { if (Srv().Accounts[name].Money != 10300) Click(app, "GameTimeBox/BoxSprite"); return Srv().Accounts[name].Money == 10300; }, "prize paid");
                // 10000 + 300 = 10300, as checked above.
                Until(app, () => app.Run("show").Contains("宝箱已开启, 获得300金币"), "prize shown");
                // After paying, the box returns to its closed sprite.
                Assert.Contains("game_time_box_close", Show(app, "GameTimeBox/BoxSprite"));
            }
        }

        // the seconds the box's countdown shows ("mm:ss"), or 0 before it shows one
        static int Seconds(HostApp app)
        {
            // Matches label="mm:ss" in the dump: "00:27" gives 0 × 60 + 27 = 27 and "01:05" gives
            // 65.
            Match m = Regex.Match(Show(app, "GameTimeBox/TimeLabel"), "label=\"(\\d+):(\\d+)\"");
            return m.Success ? int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value) : 0;
        }

        /// <summary>
        /// Logs in through Hall and then sits down in the first room's game.
        /// </summary>
        static HostApp Table(out string name)
        {
            HostApp app = Hall(out name);
            // server_item1 is the first room in the hall's list.
            app.Run("click server_item1");
            Until(app, () => Application.loadedLevelName == "gaming", "table");
            app.Run("wait 2");                                          // seated: the (3,94) for the user hides the box
            return app;
        }
    }
}
