using System;
using System.IO;
using System.Linq;
using Eldeto.Common;
using GameServerStandIn;
using Host;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
    // Shop, billing stand-in, props and VIP from the host's start against the server and web stand-ins.
    public class ShopTests
    {
        /// <summary>
        /// Built once at type initialization; Srv() calls ServerLink.Resolve(null) on every call
        /// before reading ServerLink.Server.
        /// </summary>
        internal static readonly WebServer Web = WebServer.Start(Srv());
        internal static GameServer Srv() { ServerLink.Resolve(null); return ServerLink.Server; }

        // A new account logged in from the start scene, in the hall; `name` is its login name; `platform` the host's platform setting.
        internal static HostApp Hall(out string name, string platform = null)
        {
            // "u" plus 8 hex digits of a new Guid gives each test its own account, so one test's
            // purchases leave another's balances alone.
            name = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The login name doubles as the nickname, and the password matches the one typed
            // below.
            Srv().AddAccount(name, "123456", name);
            // The data folder is named after the account, so each host starts without another
            // test's files.
            HostApp app = HostApp.Start(new HostSettings { Data = Path.Combine(Path.GetTempPath(), "shop-tests-" + name), Web = Web.Url, Platform = platform });
            app.Run("wait 0.2");
            app.Run("type Login/input_name " + name);
            app.Run("type Login/input_password 123456");
            app.Run("click Login/btn_login");
            Until(app, () => Application.loadedLevelName == "RoomChoose");
            app.Run("wait 1");
            return app;
        }

        /// <summary>
        /// The condition is checked before each of at most 150 pumps of 0.2 s (30 s of host time)
        /// and once more for the assertion, whose message adds `what` and the whole scene text.
        /// </summary>
        internal static void Until(HostApp app, Func<bool> done, string what = "")
        {
            for (int i = 0; i < 150 && !done(); i++) app.Pump(0.2);
            Assert.True(done(), "timed out: " + what + "\n" + app.Run("show"));
        }

        /// <summary>
        /// Locks Received while counting requests by main and sub id.
        /// </summary>
        internal static int Count(byte main, byte sub) { lock (Srv().Received) return Srv().Received.Count(r => r.Main == main && r.Sub == sub); }

        internal static string Shown(HostApp app, string path) { try { return app.Run("show " + path); } catch (ArgumentException) { return ""; } }

        [Fact]
        public void ShopTabsListTheServersGoodsCachedByVersion()
        {
            using (HostApp app = Hall(out _))
            {
                BaseConfig.Instance().EnterShop();
                app.Run("wait 0.5");
                app.Run("click shop/Tabs/coin");
                Until(app, () => Shown(app, "shop/Pages/coin").Contains("60000金币"), "coin list");
                app.Run("click shop/Tabs/props");
                Until(app, () => Shown(app, "shop/Pages/props").Contains("复活卡"), "prop list");
                UIShopEntity.Show();
                Until(app, () => Shown(app, "Entity").Contains("U盘"), "entity list");
                // Taken after the coin, prop and entity lists have all loaded, so a later 3/234
                // request could only come from reopening the coin tab.
                int asked = Count(3, 234);
                app.Run("key Escape"); // the entity shop's back
                Until(app, () => Application.loadedLevelName == "RoomChoose", "back to the hall");
                // Show(1) opens the coin tab directly; the coin list must appear again.
                UIShop.Show(1);
                Until(app, () => Shown(app, "shop/Pages/coin").Contains("60000金币"), "coin list again");
                Assert.Equal(asked, Count(3, 234)); // the coin list came from the cache
            }
        }

        [Fact]
        public void BuyingCoinsSpendsGemsAndTooFewGemsOpensTheGemTab()
        {
            using (HostApp app = Hall(out string name))
            {
                UIShop.Show(1);
                Until(app, () => Shown(app, "shop/Pages/coin").Contains("item_1"), "coin list");
                // Read before buying, so the expected balance is this account's own money plus
                // 10000.
                int coins = Srv().Accounts[name].Money;
                app.Run("click shop/Pages/coin/item_1/buy");
                Assert.Contains("确定花费10宝石购买10000金币", app.Run("show Dialog"));
                app.Run("click Dialog/btn_ok");
                // The new account's 50 gems less the 10 named in the dialog leave 40.
                Until(app, () => HallLogic.SelfGoldIngots == 40, "gems after buying");
                Assert.Equal(coins + 10000, Srv().Accounts[name].Money);
                Assert.Equal("购买成功", HostApp.Find("PopMessage/Label/Text").GetComponent<UILabel>().text);
                app.Run("click shop/Tabs/props");
                Until(app, () => Shown(app, "shop/Pages/props").Contains("item_3"), "prop list");
                app.Run("click shop/Pages/props/item_3/buy");
                Assert.Contains("宝石不足", app.Run("show Dialog"));
                app.Run("click Dialog/btn_ok");
                Assert.Equal(0, HostApp.Find("shop").GetComponent<TabControll>().Current);
                Assert.Equal(40, Srv().Shop.Of(name).Gems);
            }
        }

        [Fact]
        public void EntityExchangeChecksThePhoneAndSpendsGoldPoints()
        {
            using (HostApp app = Hall(out string name))
            {
                UIShopEntity.Show();
                Until(app, () => Shown(app, "Entity").Contains("item_31"), "entity list");
                app.Run("click Entity/item_31/buy");
                // The form is a clone under "UI Root/Camera"; its path has a blank, so the
                // commands quote it.
                string form = "UI Root/Camera/ExchangeTel(Clone)";
                // Three digits fail the 11-digit check; the form stays open for the second number.
                app.Run("type \"" + form + "/InputTel\" 123");
                app.Run("send \"" + form + "\" EventClickSubmit");
                Assert.Contains("请输入正确的11位手机号码", app.Run("show Dialog"));
                app.Run("click Dialog/btn_ok");
                app.Run("type \"" + form + "/InputTel\" 13800000000");
                app.Run("send \"" + form + "\" EventClickSubmit");
                // A valid number completes the exchange: the item shows 4 left and the wallet's
                // GoldPoint ends at 50.
                Until(app, () => Shown(app, "Entity/item_31/num").Contains("剩余数量：4"), "stock after exchange");
                Assert.Equal(50, Srv().Shop.Of(name).GoldPoint);
            }
        }

        [Fact]
        public void BuyingGemsGoesToTheBillingStandInWhichAnswersUnpaid()
        {
            // With the Android platform setting, gem purchases go through MallAndroidHelper; its
            // static Bought list is counted first because earlier tests may have added to it.
            using (HostApp app = Hall(out string name, "Android")) // started as a phone
            {
                int bought = MallAndroidHelper.Bought.Count;
                app.Run("click btn_shop");
                Until(app, () => Shown(app, "shop/Pages/gem").Contains("300宝石"), "gem catalogue");
                app.Run("click shop/Pages/gem/item_2/buy");
                Until(app, () => Shown(app, "PayResult").Contains("支付失败"), "billing result");
                // The one purchase added carries item_2's price, 30.
                Assert.Equal(30, MallAndroidHelper.Bought.Last().price);
                Assert.Equal(bought + 1, MallAndroidHelper.Bought.Count);
                app.Run("wait 1");
                Assert.Equal(50, Srv().Shop.Of(name).Gems);
                Assert.Equal(50, HallLogic.SelfGoldIngots);
            }
        }

        [Fact]
        public void SwitchingPayTypeRefusesAnAppNotInstalled()
        {
            using (HostApp app = Hall(out _, "Android"))
            {
                UIShop.Show(0);
                string sw = "shop/Pages/gem/SwitchPayType";
                // The pay type switch starts on alipay; opening its list and picking item_1 must
                // bring a toast and leave the current type unchanged.
                Until(app, () => Shown(app, sw).Contains("支付宝支付"), "pay type");
                app.Run("send " + sw + " OnClickSelect");
                app.Run("click " + sw + "/item_1");
                Assert.Contains("您未安装微信", app.Run("show Toast"));
                Assert.Equal("alipay", DShop.Singleton.GetCurrentPayType());
            }
        }

        [Fact]
        public void PropsSeeTheBagUseAPropAndReportAnExpiredEffect()
        {
            Props.MyProps.Clear(); Props.ItemList.Clear(); // as a new process has them: the bag draws from the first login's answers
            using (HostApp app = Hall(out string name))
            {
                Until(app, () => Props.GetMyPropsNum(PropsOpType.FacePackReq) == 1, "bag after login");
                Until(app, () => Shown(app, "MyBag").Contains("des label=\"复活卡\""), "the bag drawn after the first login");
                uint uid = Srv().Accounts[name].UserId;
                // Before any use the effect is not active for this user.
                Assert.False(Props.check(uid, PropsOpType.FacePackReq));
                Props.use(new PropsReqUseItem { itemid = 1 });
                // Using item 1 must both empty it from the bag and turn the check true.
                Until(app, () => Props.GetMyPropsNum(PropsOpType.FacePackReq) == 0 && Props.check(uid, PropsOpType.FacePackReq), "prop used");
                Srv().Command("expire " + name);
                Props.setData(uid);
                Until(app, () => !Props.check(uid, PropsOpType.FacePackReq), "effect expired");
            }
        }

        [Fact]
        public void VipBoardListsTheLevelsAndDiscountsShowInThePrices()
        {
            using (HostApp app = Hall(out _))
            {
                UIShop.Show(3);
                Until(app, () => Shown(app, "shop/Pages/vip").Contains("vip_1"), "vip rows");
                string vip = app.Run("show shop/Pages/vip/VipPanel/Table");
                Assert.Contains("label=\"VIP1\"", vip);
                // Rows carry their level label and discount text; vip_0 shows its Detail after a
                // short wait, and clicking vip_1 shows vip_1's.
                Assert.Contains("商城金币9折", vip);
                app.Run("wait 0.3");
                Assert.Contains("Detail", app.Run("show shop/Pages/vip/VipPanel/Table/vip_0"));
                app.Run("click shop/Pages/vip/VipPanel/Table/vip_1");
                Assert.Contains("Detail", app.Run("show shop/Pages/vip/VipPanel/Table/vip_1"));
                app.Run("click shop/Tabs/coin");
                // The coin tab then shows the VIP discounted price.
                Until(app, () => Shown(app, "shop/Pages/coin").Contains("VIP折扣价9\""), "VIP price");
            }
        }
    }
}
