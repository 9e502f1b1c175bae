// Stand-in for the game's rank server: (8,1) -> gold rank (8,2) or record rank (8,3), rows built from the accounts,
// the asking user's own row first; a list is rebuilt every CacheSeconds, and a request with the current time gets no rows.
using System;
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class Ranks
    {
        public int CacheSeconds = 300;
        private readonly GameServer m_srv;
        private readonly Shop m_shop;
        private readonly Dictionary<uint, (int Win, int Total)> m_records = new Dictionary<uint, (int, int)>();
        private readonly int[] m_refTime = new int[3];

        public Ranks(GameServer srv, Shop shop)
        {
            m_srv = srv;
            m_shop = shop;
            srv.On(8, 1, null, (c, r) => Answer(c, (byte[])r));
            srv.Commands["rankrefresh"] = a => { m_refTime[1] = m_refTime[2] = 0; return "rank lists rebuilt at the next request"; };
        }

        private void Answer(Client c, byte[] req)
        {
            int type = Shop.Int(req, 0), last = Shop.Int(req, 12);
            uint me = c.Account == null ? 0 : c.Account.UserId;
            lock (m_records) m_records[me] = (Shop.Int(req, 37), Shop.Int(req, 41));
            int now = (int)Utils.NowSeconds;
            if (type != 1 && type != 2) return;
            if (now - m_refTime[type] >= CacheSeconds) m_refTime[type] = now;
            List<Account> accounts;
            lock (m_srv.Accounts) accounts = m_srv.Accounts.Values.ToList();
            var rows = new List<byte[]>();
            if (last != m_refTime[type])
            {
                var sorted = type == 1 ? accounts.OrderByDescending(a => a.Money).ToList() : accounts.OrderByDescending(a => Record(a).Win).ToList();
                Account self = sorted.FirstOrDefault(a => a.UserId == me);
                foreach (Account a in (self == null ? sorted : new[] { self }.Concat(sorted)).Take(Shop.Int(req, 8) + 1))
                    rows.Add(Row(type, sorted.IndexOf(a) + 1, a));
            }
            Func<object> make = () => type == 1 ? (object)new WPServer_Treasure_Rank_Resp() : new WPServer_Grade_Rank_Resp();
            Lists.SendParts(m_srv, c, () => Wire.With(make(), "page", 1, "totalPage", 1, "newRefTime", m_refTime[type]), "page totalPage newRefTime flag bNum buff", rows);
        }

        private (int Win, int Total) Record(Account a)
        {
            lock (m_records) return m_records.TryGetValue(a.UserId, out var r) ? r : (0, 0);
        }

        private byte[] Row(int type, int rank, Account a)
        {
            int vip = m_shop.Of(a.UserId).Vip != 0 ? 1 : 0;
            if (type == 1) return Lists.Unit(rank, a.Logo, Lists.Fixed(a.NickName, 49), a.Score, 0L, m_shop.Of(a.UserId).GoldPoint, a.Money, vip);
            var r = Record(a);
            return Lists.Unit(rank, a.Logo, Lists.Fixed(a.NickName, 49), r.Win, r.Total, vip);
        }
    }
}
