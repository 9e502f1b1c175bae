// Stand-in for the game's shop server: config versions, shop lists and stock, buying with gems or 金券 (refused when
// too few), the user's gems and user data (金券, VIP); every price is in game currency: real money is the billing stand-in's.
using System;
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class Shop
    {
        public class Goods { public int Id, ShopType, GoodsType, GoodsId, GoodsNum, PayType, Price, Stock = -1; public string Name, Desc; }

        public const int Version = 1;
        public readonly List<Goods> List = new List<Goods>
        {
            new Goods { Id = 11, ShopType = 1, GoodsType = 1, GoodsNum = 10000, PayType = 11, Price = 10, Name = "10000金币", Desc = "1宝石=1000金币" },
            new Goods { Id = 12, ShopType = 1, GoodsType = 1, GoodsNum = 60000, PayType = 11, Price = 50, Name = "60000金币", Desc = "多送10000金币" },
            new Goods { Id = 21, ShopType = 0, GoodsType = 5, GoodsId = 1, GoodsNum = 1, PayType = 11, Price = 20, Name = "表情包", Desc = "7天的表情" },
            new Goods { Id = 22, ShopType = 0, GoodsType = 5, GoodsId = 7, GoodsNum = 1, PayType = 11, Price = 30, Name = "复活卡", Desc = "比赛中复活一次" },
            new Goods { Id = 23, ShopType = 0, GoodsType = 5, GoodsId = 6, GoodsNum = 10, PayType = 11, Price = 500, Name = "喇叭x10", Desc = "大厅喊话" },
            new Goods { Id = 31, ShopType = 3, GoodsType = 9, PayType = 10, Price = 50, Stock = 5, Name = "10元话费", Desc = "充到手机" },
            new Goods { Id = 32, ShopType = 3, GoodsType = 8, PayType = 10, Price = 80, Stock = 2, Name = "U盘", Desc = "快递到家" },
            new Goods { Id = 33, ShopType = 3, GoodsType = 1, GoodsNum = 3000, PayType = 10, Price = 30, Stock = 9, Name = "3000金币", Desc = "金券换金币" },
        };
        private readonly Dictionary<uint, Wallet> m_wallets = new Dictionary<uint, Wallet>();
        private readonly GameServer m_srv;

        public Shop(GameServer srv)
        {
            m_srv = srv;
            srv.On(3, 230, null, (c, r) => Send(c, Wire.With(new WPServer_ConfigVersionResp(), "iConfigType", Int(r, 0), "iClientVer", Int(r, 4), "iServerVer", Version),
                "iConfigType iClientVer iServerVer"));
            srv.On(3, 234, null, (c, r) => ShopList(c, Int(r, 0)));
            srv.On(3, 171, null, (c, r) => Lists.SendParts(srv, c, () => Wire.With(new WPServer_ShopStockListResp(), "iType", Int(r, 0)), "bNum flag iType buff",
                List.Where(g => g.Stock >= 0).Select(g => Lists.Unit(g.Id, g.Stock, g.Stock, 0)).ToList()));
            srv.On(3, 240, null, (c, r) => Buy(c, Int(r, 0), ""));
            srv.On(3, 254, null, (c, r) => Buy(c, Int(r, 0), Text((byte[])r, 36, 512)));
            srv.On(3, 245, null, (c, r) => Send(c, Wire.With(new WPServer_UserGoldIngotsResp(), "iGoldIngots", Of(c).Gems),
                "iGoldIngots iGoldIngotsConsumeWeek iGoldIngotsConsumeTotal iReserved1 iReserved2"));
            srv.On(3, 151, null, (c, r) => UserData(c));
            srv.Commands["wallet"] = a => { Wallet w = Of(a[1]); if (a.Length > 3) { w.Gems = int.Parse(a[2]); w.GoldPoint = int.Parse(a[3]); }
                Account acc; lock (srv.Accounts) acc = srv.Accounts[a[1]];
                if (a.Length > 4) acc.Money = int.Parse(a[4]);   // wallet NAME GEMS GOLDPOINT MONEY: also the account's coins
                return "gems " + w.Gems + " goldpoint " + w.GoldPoint + " vip " + w.Vip + " money " + acc.Money; };
        }

        public static int Int(object body, int at) { var b = (byte[])body; return b.Length >= at + 4 ? BitConverter.ToInt32(b, at) : 0; }

        public static string Text(byte[] b, int at, int n)
        {
            int end = at;
            while (end < Math.Min(b.Length, at + n) && b[end] != 0) end++;
            return System.Text.Encoding.UTF8.GetString(b, at, end - at);
        }

        public Wallet Of(Client c) { return Of(c.Account == null ? 0 : c.Account.UserId); }

        public Wallet Of(string user) { Account a; lock (m_srv.Accounts) a = m_srv.Accounts[user]; return Of(a.UserId); }

        public Wallet Of(uint uid)
        {
            lock (m_wallets)
            {
                Wallet w;
                if (!m_wallets.TryGetValue(uid, out w)) m_wallets[uid] = w = new Wallet();
                return w;
            }
        }

        private void Send(Client c, object msg, string fields) { m_srv.Send(c, msg, fields); }

        private void ShopList(Client c, int type)
        {
            var units = List.Where(g => g.ShopType == type).Select(g => Lists.Sized(g.Id, g.GoodsType, g.GoodsId, g.GoodsNum, g.PayType, g.Price, 100, 0, 0, 0, 0,
                Lists.LenStr(g.Name), Lists.LenStr(g.Desc), Lists.LenStr(""))).ToList();
            Lists.SendParts(m_srv, c, () => Wire.With(new WPServer_ShopConfigInfo(), "iVer", Version, "iType", type), "bNum flag iVer iType buff", units);
        }

        /// <summary> Pays with gems (11) or 金券 (10) from the wallet, VIP price for VIPs; gives coins, items or takes stock; answers (3,241). </summary>
        private void Buy(Client c, int id, string info)
        {
            Goods g = List.FirstOrDefault(x => x.Id == id);
            Wallet w = Of(c);
            string fail = null;
            lock (w)
            {
                int price = g == null ? 0 : g.PayType == 11 && w.Vip != 0 ? g.Price * Vip.Discount(w.Vip, g.ShopType == 0 ? 3 : 4) / 100 : g.Price;
                if (g == null) fail = "商品不存在";
                else if (g.Stock == 0) fail = "库存不足";
                else if ((g.PayType == 11 ? w.Gems : w.GoldPoint) < price) fail = g.PayType == 11 ? "宝石不足" : "金券不足";
                else
                {
                    if (g.PayType == 11) w.Gems -= price; else w.GoldPoint -= price;
                    if (g.Stock > 0) g.Stock--;
                    if (g.GoodsType == 1 && c.Account != null) c.Account.Money += g.GoodsNum;
                    if (g.GoodsType == 5) w.Items[g.GoodsId] = (w.Items.TryGetValue(g.GoodsId, out int n) ? n : 0) + g.GoodsNum;
                    if (info != "") Console.WriteLine("shop: {0} to {1}", g.Name, info);
                }
            }
            var res = Wire.With(new WPServer_ShopBuyResult(), "id", id, "iResult", fail == null ? 0 : 1, "param1", g == null ? -1 : g.Stock);
            if (fail != null) Wire.SetStr(res, "strFail", fail);
            Send(c, res, "id iResult param1 param2 strFail");
            if (fail == null && g.GoodsType == 5) Bag.Update(m_srv, c, w, g.GoodsId);
        }

        /// <summary> The gem catalogue (pay.example/pay/chargeinfo.aspx): gems for real money, paid through the billing stand-in. </summary>
        public string Page(string path)
        {
            if (!path.EndsWith("/chargeinfo.aspx")) return null;
            return "<charge codepayid=\"3\"><item itemid=\"1\" name=\"60宝石\" price=\"6\" hot=\"0\" picpass=\"\" rate=\"10\" count=\"60\" expand=\"\"/>"
                + "<item itemid=\"2\" name=\"300宝石\" price=\"30\" hot=\"1\" picpass=\"\" rate=\"10\" count=\"300\" expand=\"\"/></charge>";
        }

        private void UserData(Client c)
        {
            Wallet w = Of(c);
            var data = Lists.Unit(c.Account == null ? 0u : c.Account.UserId, (int)(c.Account?.Logo ?? 0), 0, 0, 0, 0, 0, w.GoldPoint, w.Vip, w.VipExpired);
            Send(c, Lists.Fill(new WPServer_UserData_Resp(), "strProperty", new List<byte[]> { data }), "strProperty");
        }
    }
}
