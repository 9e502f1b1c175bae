// Stand-in for the game's VIP config server: answers (3,236) with the right classes (3,237), rights (3,238) and VIP cards (3,239).
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;

namespace GameServerStandIn
{
    public static class Vip
    {
        // right id -> (type, value, name, text); type 3 = prop discount, 4 = coin discount (percent), 2 = daily login coins
        static readonly Dictionary<int, (int Type, int Value, string Name, string Text)> Rights = new Dictionary<int, (int, int, string, string)>
        {
            { 1, (3, 90, "道具折扣", "商城道具9折") }, { 2, (4, 95, "金币折扣", "商城金币95折") }, { 3, (2, 2000, "每日登录", "每天送2000金币") },
            { 4, (3, 80, "道具折扣", "商城道具8折") }, { 5, (4, 90, "金币折扣", "商城金币9折") },
        };
        // card id -> (name, text, right ids)
        static readonly Dictionary<int, (string Name, string Text, int[] Rights)> Cards = new Dictionary<int, (string, string, int[])>
        {
            { 201, ("VIP1", "白银会员", new[] { 1, 2, 3 }) }, { 202, ("VIP2", "黄金会员", new[] { 4, 5, 3 }) },
        };

        public static int Discount(int card, int rightType)
        {
            return Cards.TryGetValue(card, out var c) ? c.Rights.Select(r => Rights[r]).Where(r => r.Type == rightType).Select(r => r.Value).DefaultIfEmpty(100).First() : 100;
        }

        public static void Register(GameServer srv)
        {
            srv.On(3, 236, null, (c, r) =>
            {
                Lists.SendParts(srv, c, () => Wire.With(new WPServer_ConfigVIPClassRightInfo(), "iVer", 1), "bNum flag iVer buff",
                    new List<byte[]> { Lists.Sized(1, 1, 0, 0, (ushort)0) });
                Lists.SendParts(srv, c, () => Wire.With(new WPServer_ConfigVIPRightInfo(), "iVer", 1), "bNum flag iVer buff",
                    Rights.Select(p => Lists.Sized(p.Key, p.Value.Type, 0, 0, p.Value.Value, 0, 0, Lists.LenStr(p.Value.Name), Lists.LenStr(p.Value.Text))).ToList());
                Lists.SendParts(srv, c, () => Wire.With(new WPServer_ConfigVIPCardInfo(), "iVer", 1), "bNum flag iVer buff",
                    Cards.Select(p => Lists.Sized(p.Key, 1, 30 * 86400, 0, 0, Lists.Unit((ushort)4, 1), Lists.Unit((ushort)(p.Value.Rights.Length * 4)),
                        Lists.Unit(p.Value.Rights.Cast<object>().ToArray()), Lists.LenStr(p.Value.Name), Lists.LenStr(p.Value.Text), Lists.LenStr(""))).ToList());
            });
        }
    }
}
