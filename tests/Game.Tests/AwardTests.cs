using System.Linq;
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
            Transform t = HostApp.Find("AwardRoom/main/ItemList").transform.Cast<Transform>().FirstOrDefault(x => x.gameObject.activeSelf && x.Find("name").GetComponent<UILabel>().text == name);
            if (t == null) return null;
            t.name = "it_" + t.GetSiblingIndex();
            return "AwardRoom/main/ItemList/" + t.name;
        }

        static string ItemButton(string name) { return Item(name) + "/button"; }

        [Fact]
        public void AwardRoomListsPrizesUnclaimedFirstAndClaimsThem()
        {
            using (HostApp app = Hall(out string name))
            {
                BaseConfig.Instance().EnterAwardRoom();
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "prize list");
                string list = Show(app, "AwardRoom/main/ItemList");
                Assert.True(list.IndexOf("U盘") < list.IndexOf("500金币"), "claimed prizes come last:\n" + list);

                Click(app, ItemButton("2000金币"));                      // coins: claimed at once
                Until(app, () => Srv().Accounts[name].Money == 12000, "coins paid");
                Until(app, () => Item("2000金币") != null && HostApp.Find(Item("2000金币") + "/receive").activeSelf, "claimed, the list updated");

                Click(app, ItemButton("10元话费"));                      // a phone card: the phone number form
                Until(app, () => Application.loadedLevelName == "AwardCharge", "charge form");
                app.Run("type AwardCharge/UserTel 1234");
                app.Run("click AwardCharge/main/btn_submit");
                Assert.Contains("请输入正确的手机号码", Show(app, "Dialog"));
                app.Run("click Dialog/btn_ok");
                app.Run("type AwardCharge/UserTel 13800138000");
                app.Run("click AwardCharge/main/btn_submit");
                Until(app, () => Show(app, "Dialog").Contains("卡号"), "card claimed");
                app.Run("click Dialog/btn_ok");
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "back to the list");

                Click(app, ItemButton("U盘"));                           // goods: name, phone and address
                Until(app, () => Application.loadedLevelName == "AwardGetGoods", "goods form");
                app.Run("type AwardGetGoods/UserName 张三");
                app.Run("type AwardGetGoods/UserTel 13800138000");
                app.Run("type AwardGetGoods/UserAddress 短");
                app.Run("click AwardGetGoods/main/btn_submit");
                Assert.Contains("请输入详细的收货地址", Show(app, "Dialog"));
                app.Run("click Dialog/btn_ok");
                app.Run("type AwardGetGoods/UserAddress 北京市海淀区某某路1号");
                app.Run("click AwardGetGoods/main/btn_submit");
                Until(app, () => Show(app, "Dialog").Contains("领取成功"), "goods claimed");
                app.Run("click Dialog/btn_ok");
                Until(app, () => Application.loadedLevelName == "AwardRoom" && Item("U盘") != null, "list again");
                Assert.False(HostApp.Find(Item("U盘") + "/button").activeSelf);
                Assert.True(HostApp.Find(Item("10元话费") + "/receive").activeSelf);
            }
        }
    

        [Fact]
        public void DailyBoardShowsTheLoginCalendarDrawsTodayAndSendsNonVipToTheShop()
        {
            using (HostApp app = Hall(out string name))
            {
                const string board = Cam + "Anchor/DayDoPanel/";
                // DayDoPanel.Show(false) returns at once here: the engine stand-in's FindChild makes the blank "DayDoPanel" it checks for; so the prefab is put up as Show does
                var go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/DayDoPanel"));
                go.name = "DayDoPanel";
                go.transform.parent = UICamera.mainCamera.transform.Find("Anchor");
                Until(app, () => Show(app, board + "LoginDescLabel").Contains("第三天登录奖励"), "calendar");
                Assert.Contains("1000金币", Show(app, board + "LoginDescLabel"));
                Assert.Contains("成为VIP", Show(app, board + "VipDesc"));
                Click(app, board + "LoginDrawBtn");
                Until(app, () => Srv().Accounts[name].Money == 11000, "today's prize paid");
                Until(app, () => Show(app, board + "LoginDescLabel").Contains("第四天") && !HostApp.Find(board + "LoginDrawBtn").GetComponent<UIButton>().isEnabled, "drawn");
                Click(app, board + "VipDrawBtn");                         // not a VIP: the shop's VIP tab
                Until(app, () => Application.loadedLevelName == "shop", "shop");
            }
        }


        [Fact]
        public void GameTimeBoxCountsDownAtTheTableAndPaysItsPrizeWhenOpen()
        {
            using (HostApp app = Table(out string name))
            {
                Srv().Command("rewards " + name + " box 4");           // a hand begins, (3,162): 4 s to the box
                Until(app, () => Show(app, "GameTimeBox/TimeLabel").Contains("00:03"), "countdown");
                Assert.Contains("game_time_box_close", Show(app, "GameTimeBox/BoxSprite"));
                Until(app, () => Show(app, "GameTimeBox/TimeLabel").Contains("00:01"), "counting down");
            }
            using (HostApp app = Table(out string name))
            {
                Srv().Command("rewards " + name + " box 0");           // no time left: open, (3,163) -> (3,164) gives the prize
                Until(app, () => Show(app, "GameTimeBox/BoxSprite").Contains("game_time_box_open"), "box open");
                Click(app, "GameTimeBox/BoxSprite");
                Until(app, () => Srv().Accounts[name].Money == 10300, "prize paid");
                Until(app, () => app.Run("show").Contains("宝箱已开启, 获得300金币"), "prize shown");
                Assert.Contains("game_time_box_close", Show(app, "GameTimeBox/BoxSprite"));
            }
        }

        static HostApp Table(out string name)
        {
            HostApp app = Hall(out name);
            app.Run("click server_item1");
            Until(app, () => Application.loadedLevelName == "gaming", "table");
            app.Run("wait 2");                                          // seated: the (3,94) for the user hides the box
            return app;
        }
    }
}
