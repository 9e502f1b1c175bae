// Stand-in for the game's item server: the prop and effect config (3,232 -> 3,233 + 3,178), the user's bag
// (3,179 -> 3,180 + 3,181), using an item (3,182 -> 3,183, then 3,176 and 3,181), a face (3,184 -> 3,185 + 3,186) and
// a kick card (3,187 -> 3,188, then 3,176 and the target's leaving 3,54), from the shop's wallets.
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;

namespace GameServerStandIn
{
    public static class Bag
    {
        // prop id -> (name, valid seconds, effect id, effect target): 1 face pack, 4 kick card, 6 bugle, 7 revive card (its effect:
        // exchange for goods, target 10 (9 = phone credit), one card each; the bag offers the exchange form, SideScreens answers it)
        static readonly Dictionary<int, (string Name, int Valid, int Effect, int Target)> Config = new Dictionary<int, (string, int, int, int)>
        {
            { 1, ("表情包", 7 * 86400, 1, 0) }, { 4, ("踢人卡", 3600, 4, 0) }, { 6, ("喇叭", 60, 6, 0) }, { 7, ("复活卡", 60, 7, 10) },
        };

        public static int Target(int id) { return Config.TryGetValue(id, out var p) ? p.Target : 0; }

        public static void Register(GameServer srv, Shop shop)
        {
            srv.On(3, 232, null, (c, r) =>
            {
                Lists.SendParts(srv, c, () => Wire.With(new WPServer_PropConfigInfo(), "iVer", Shop.Version), "bNum flag iVer buff",
                    Config.Select(p => Lists.Sized(p.Key, p.Key, 0, 1, p.Value.Valid, -1, 0, 0, 0, 0, 0, 0, 0, 0, p.Value.Effect, 0, 0,
                        Lists.LenStr(p.Value.Name), Lists.LenStr(p.Value.Name), Lists.LenStr(""))).ToList());
                Lists.SendParts(srv, c, () => new WPServer_ItemEffectConfigInfo(), "bNum flag buff",
                    Config.Where(p => p.Value.Effect != 0).Select(p => Lists.Unit(p.Value.Effect, p.Value.Target, p.Value.Target != 0 ? 1 : 0, p.Value.Valid)).ToList());
            });
            srv.On(3, 179, null, (c, r) =>
            {
                Wallet w = shop.Of(c);
                List<byte[]> items;
                lock (w) items = w.Items.Where(p => p.Value > 0).Select(p => Item(p.Key, p.Value, 0, 0)).ToList();
                srv.Send(c, Lists.Fill(Wire.With(new WPServer_UserItemResp(), "iNum", items.Count), "strBuff", items), "iNum strBuff");
                Effects(srv, c, w);
            });
            srv.On(3, 182, null, (c, r) =>
            {
                Wallet w = shop.Of(c);
                int id = Shop.Int(r, 0);
                bool ok;
                lock (w)
                {
                    ok = w.Items.TryGetValue(id, out int n) && n > 0 && Config.ContainsKey(id);
                    if (ok) { w.Items[id] = n - 1; w.Expire[id] = (int)Utils.NowSeconds + Config[id].Valid; }
                }
                if (ok) srv.Match.Revive(c, id);   // a revive card in a match: life and revive count first, the client then asks the rank
                srv.Send(c, Wire.With(new WPServer_UseItemResp(), "iItemID", id, "iResult", ok ? 0 : 3), "iItemID iResult");
                if (!ok) return;
                Update(srv, c, w, id);
                Effects(srv, c, w);
            });
            srv.On(3, 184, null, (c, r) =>
            {
                // a face needs the face pack in effect (or VIP): answered (3,185), shown to the table (3,186)
                Wallet w = shop.Of(c);
                bool ok;
                lock (w) ok = w.Vip != 0 || w.Expire.TryGetValue(1, out int end) && end > Utils.NowSeconds;
                srv.Send(c, Wire.With(new WPServer_SayIconResp(), "iResult", ok ? 1 : 0), "iResult");
                if (ok) srv.Send(c, Wire.With(new WPServer_SayIcon(), "dwUserID", c.Account.UserId, "iIconMainID", Shop.Int(r, 0), "iIconSubID", Shop.Int(r, 4)), "dwUserID iIconMainID iIconSubID");
            });
            srv.On(3, 187, null, (c, r) =>
            {
                // a kick spends a kick card (4): 0 kicked, 2 never had one, 3 none left, 4 nobody such at the table
                Wallet w = shop.Of(c);
                uint target = (uint)Shop.Int(r, 0);
                int res, n = 0;
                lock (w)
                {
                    res = !srv.Table.HasRobot(target) ? 4 : !w.Items.TryGetValue(4, out n) ? 2 : n <= 0 ? 3 : 0;
                    if (res == 0) w.Items[4] = n - 1;
                }
                srv.Send(c, Wire.With(new WPServer_ItemKickUserResp(), "iTargetUserID", target, "iResult", res), "iTargetUserID iResult");
                if (res != 0) return;
                Update(srv, c, w, 4);
                srv.Send(c, Wire.With(new WP_WPServer_UserLeftRoom(), "_userID", target), "_userID");
            });
            srv.Commands["expire"] = a => { Wallet w = shop.Of(a[1]); lock (w) foreach (int k in w.Expire.Keys.ToList()) w.Expire[k] = (int)Utils.NowSeconds - 1; return "expired"; };
        }

        static byte[] Item(int id, int num, int expire, int sta) { return Lists.Unit(id, num, expire, sta, -1); }

        /// <summary> (3,176): the item's new count (opt 0 = update, 1 = removed). </summary>
        public static void Update(GameServer srv, Client c, Wallet w, int id)
        {
            int n;
            lock (w) n = w.Items.TryGetValue(id, out int x) ? x : 0;
            var unit = Lists.Unit((byte)(n > 0 ? 0 : 1), Item(id, n, 0, 0));
            srv.Send(c, Lists.Fill(Wire.With(new WPServer_ItembagUpdate(), "iUpdateNum", 1), "strBuff", new List<byte[]> { unit }), "iUpdateNum strBuff");
        }

        /// <summary> (3,181): the items in effect and until when. </summary>
        static void Effects(GameServer srv, Client c, Wallet w)
        {
            List<byte[]> list;
            lock (w) list = w.Expire.Select(p => Item(p.Key, 1, p.Value, 1)).ToList();
            srv.Send(c, Lists.Fill(Wire.With(new WPServer_UserEffectList(), "iNum", list.Count, "dwUserID", c.Account?.UserId ?? 0), "strBuff", list), "iNum dwUserID strBuff");
        }
    }
}
