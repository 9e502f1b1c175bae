// Stand-in for the game's match server: two top entries, their sub entries (a quick match that starts when 4 have
// signed up, a timed one), sign-ups per user and a running quick match; answers (7,57) (7,52) (7,63) (7,36) (7,60) (7,40)
// and pushes the waiting screens (7,38)/(7,39), the table (7,42), (3,94), (7,48) and the result; `match ...` drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class Match
    {
        public class Entry { public uint Id, Parent; public byte Type; public string Name; public int Start, Fee, Robots; public readonly HashSet<uint> Signed = new HashSet<uint>(); }

        public readonly List<(uint Id, ushort Type, string Name)> Tops = new List<(uint, ushort, string)> { (100, 100, "热门比赛"), (101, 107, "话费赛") };
        public readonly List<Entry> Entries = new List<Entry>
        {
            new Entry { Id = 1001, Parent = 100, Type = (byte)emMatchType.SUPER, Name = "四人快速赛", Start = 4, Fee = 100, Robots = 2 },
            new Entry { Id = 1002, Parent = 100, Type = (byte)emMatchType.TIME, Name = "每日定时赛", Start = 16, Fee = 0 },
            new Entry { Id = 1003, Parent = 101, Type = (byte)emMatchType.SUPER, Name = "话费快速赛", Start = 4, Fee = 500, Robots = 2 },
        };
        public readonly string[] Rules = { "满4人开赛", "每局淘汰分数最低者", "共两轮, 决出冠军" };
        private readonly GameServer m_Srv;
        private readonly Dictionary<uint, int> m_Life = new Dictionary<uint, int>();   // running match: user -> life
        private readonly Dictionary<uint, int> m_Relive = new Dictionary<uint, int>(); // user -> revives used (of 2)

        public Match(GameServer srv)
        {
            m_Srv = srv;
            srv.On(7, 57, null, (c, r) => Lists.SendParts(srv, c, () => Wire.With(new MatchSvr_MatchEntryTopListResp(), "dwUserID", Uid(c)), "dwUserID flag bNum buff",
                Tops.Select(t => { byte[] n = Encoding.UTF8.GetBytes(t.Name); return Lists.Unit(t.Id, t.Type, 0u, 0u, 0u, 0, 0, (ushort)n.Length, n); }).ToList()));
            srv.On(7, 52, null, (c, r) => SubList(c, U32(r, 6)));
            srv.On(7, 63, null, (c, r) => Stats(c, Entries.Where(e => e.Id == U32(r, 4)).ToList()));
            srv.On(7, 36, null, (c, r) => Act(c, Find(U32(r, 4)), ((byte[])r)[8]));
            srv.On(7, 60, null, (c, r) => Detail(c, Find(U32(r, 4))));
            srv.On(7, 40, null, (c, r) => Rank(c, Find(U32(r, 4)), ((byte[])r)[8]));
            srv.Commands["match"] = Command;
        }

        private static uint Uid(Client c) { return c.Account == null ? 0 : c.Account.UserId; }
        private static uint U32(object body, int at) { return BitConverter.ToUInt32((byte[])body, at); }
        public Entry Find(uint id) { return Entries.FirstOrDefault(e => e.Id == id); }

        private static byte[] SignUnit(byte type, int id, int num, bool consume, string name)
        {
            return Lists.Unit(type, id, num, (byte)(consume ? 1 : 0), Lists.Fixed(name, 32));
        }

        // the fee (coins) and, for the phone-card match, a condition (VIP level at least 1)
        private List<byte[]> SignUps(Entry e)
        {
            var l = new List<byte[]>();
            if (e.Fee > 0) l.Add(SignUnit((byte)eGameUnitType.JETTON, 0, e.Fee, true, "金币"));
            if (e.Parent == 101) l.Add(SignUnit((byte)eGameUnitType.VIP, 1, 1, false, "VIP"));
            return l;
        }

        private int Joined(Entry e) { lock (e.Signed) return e.Signed.Count + (e.Signed.Count > 0 ? e.Robots : 0); }
        private static int TimeLeft(Entry e) { return e.Type == (byte)emMatchType.TIME ? 3600 : int.MaxValue; } // quick matches: no start time

        private void SubList(Client c, uint parent)
        {
            var units = Entries.Where(e => e.Parent == parent).Select(e =>
            {
                byte[] n = Encoding.UTF8.GetBytes(e.Name);
                DateTime t = DateTime.Now.AddHours(1);
                var times = e.Type == (byte)emMatchType.TIME ? new[] { DateTime.Today, t }.Select(d => Lists.Unit((ushort)d.Year, (byte)d.Month, (byte)d.Day, (byte)d.Hour, (byte)0, (byte)d.DayOfWeek)).ToList() : new List<byte[]>();
                var signs = SignUps(e);
                byte[] data = Lists.Unit((ushort)n.Length, n, (byte)times.Count, times.SelectMany(x => x).ToArray(), (byte)signs.Count, signs.SelectMany(x => x).ToArray());
                bool self; lock (e.Signed) self = e.Signed.Contains(Uid(c));
                return Lists.Unit(e.Id, e.Type, (byte)(self ? 1 : 0), (byte)1, (ushort)Joined(e), (ushort)e.Start, TimeLeft(e),
                    e.Id == 1001 ? (int)eHotLabel.Hot : (int)eHotLabel.NewMatch, 0, 0, (ushort)data.Length, data);
            }).ToList();
            Lists.SendParts(m_Srv, c, () => Wire.With(new MatchSvr_MatchEntrySubListResp2(), "dwUserID", Uid(c), "parentID", parent), "dwUserID parentID flag bNum buff", units);
            Stats(c, Entries.Where(e => e.Parent == parent).ToList());
        }

        private void Stats(Client c, List<Entry> list)
        {
            Lists.SendParts(m_Srv, c, () => Wire.With(new MatchSvr_MatchEntryStatsListResp(), "dwUserID", Uid(c)), "dwUserID flag bNum buff",
                list.Select(e => Lists.Unit(e.Id, Joined(e), TimeLeft(e), 0, 0, 0)).ToList());
        }

        private void Reply(Client c, byte req, uint entry, MatchSvr_MatchActResp.eResult res, string info)
        {
            m_Srv.Send(c, Wire.With(new MatchSvr_MatchActResp(), "reqType", req, "dwUserID", Uid(c), "entryID", entry, "result", (byte)res, "strfail", info),
                "reqType dwUserID entryID result strfail");
        }

        // sign up (1), cancel (2), give up (3); the quick match's waiting screen follows a sign-up
        private void Act(Client c, Entry e, byte req)
        {
            uint uid = Uid(c);
            if (e == null) { Reply(c, req, 0, MatchSvr_MatchActResp.eResult.ME_NotFind, "比赛不存在"); return; }
            bool had;
            lock (e.Signed) had = e.Signed.Contains(uid);
            if (req == (byte)eMatchRequest.SignUp)
            {
                if (had) { Reply(c, req, e.Id, MatchSvr_MatchActResp.eResult.ME_SignUp_Already, "您已经报名了"); return; }
                if (c.Account.Money < e.Fee) { Reply(c, req, e.Id, MatchSvr_MatchActResp.eResult.ME_SignUp_Close, "金币不足, 报名费" + e.Fee); return; }
                c.Account.Money -= e.Fee;
                lock (e.Signed) e.Signed.Add(uid);
                Reply(c, req, e.Id, MatchSvr_MatchActResp.eResult.ME_Success, "报名成功");
                if (e.Type == (byte)emMatchType.SUPER) Push(c, e, eUiHintPush.QuickMatching, Joined(e), e.Start, (int)e.Parent);
                return;
            }
            if (req == (byte)eMatchRequest.Cancel && !had) { Reply(c, req, e.Id, MatchSvr_MatchActResp.eResult.ME_Cancel_NotFind, "您还没有报名"); return; }
            lock (e.Signed) e.Signed.Remove(uid);
            lock (m_Life) m_Life.Remove(uid);
            if (req == (byte)eMatchRequest.Cancel) c.Account.Money += e.Fee;
            Reply(c, req, e.Id, MatchSvr_MatchActResp.eResult.ME_Success, req == (byte)eMatchRequest.Cancel ? "已退赛, 报名费已退还" : "您已放弃比赛");
        }

        public void Push(Client c, Entry e, eUiHintPush hint, int p1 = 0, int p2 = 0, int p3 = 0, int p4 = 0, int p5 = 0, string text = "", int award = 0)
        {
            var awards = award > 0 ? new[] { Lists.Unit((byte)eGameUnitType.JETTON, (ushort)0, award, Lists.Fixed("金币", 32)) } : new byte[0][];
            byte[] s = Encoding.UTF8.GetBytes(text);
            byte[] buff = Lists.Unit((byte)s.Length, s, (byte)awards.Length, awards.SelectMany(x => x).ToArray());
            var msg = Wire.With(new MatchSvr_MatchPushUIMsg(), "dwUserID", Uid(c), "dwEntryID", e.Id, "hintType", (byte)hint, "param1", p1, "param2", p2, "param3", p3,
                "param4", p4, "param5", p5, "entryName", e.Name);
            buff.CopyTo(Wire.Bytes(msg, "buff"), 0);
            m_Srv.Send(c, msg, "dwUserID dwEntryID hintType param1 param2 param3 param4 param5 entryName buff");
        }

        private void Detail(Client c, Entry e)
        {
            bool self; lock (e.Signed) self = e.Signed.Contains(Uid(c));
            var signs = SignUps(e);
            byte[] award = Lists.Unit((ushort)1, (ushort)1, (byte)1, Lists.Unit((byte)eGameUnitType.JETTON, (ushort)0, 5000, Lists.Fixed("金币", 32)));
            byte[] data = Lists.Unit((byte)0, (byte)signs.Count, signs.SelectMany(x => x).ToArray(), (byte)1, award);
            var msg = Wire.With(new MatchSvr_MatchDetailResp(), "dwUserID", Uid(c), "entryID", e.Id, "isSelfSign", (byte)(self ? 1 : 0), "signUpNum", (ushort)Joined(e),
                "startNum", (ushort)e.Start, "entryName", e.Name, "buffLen", (ushort)data.Length);
            data.CopyTo(Wire.Bytes(msg, "buff"), 0);
            m_Srv.Send(c, msg, "dwUserID entryID isSelfSign signUpNum startNum entryName buffLen buff");
            for (int i = 0; i < 3; i++)
            {
                var rule = Wire.With(new MatchSvr_MatchDetailRuleResp2(), "dwUserID", Uid(c), "entryID", e.Id, "ruleStrType", (eRuleStrType)i, "m_rulelen", (ushort)Encoding.UTF8.GetByteCount(Rules[i]), "m_rule", Rules[i]);
                m_Srv.Send(c, rule, "dwUserID entryID ruleStrType m_rulelen m_rule");
            }
        }

        // the user and the robots of the match, by life
        private List<(uint Uid, string Name, int Life)> Ranking(Client c, Entry e)
        {
            var l = new List<(uint, string, int)>();
            int life; lock (m_Life) m_Life.TryGetValue(Uid(c), out life);
            l.Add((Uid(c), c.Account.NickName, life == 0 ? 1000 : life));
            for (int i = 1; i < e.Start; i++) l.Add((90000u + (uint)i, "机器人" + i, 1000 + 100 * (i - 2)));
            return l.OrderByDescending(x => x.Item3).ToList();
        }

        private void Rank(Client c, Entry e, byte type)
        {
            var rows = Ranking(c, e).Select((x, i) => Lists.Unit(x.Uid, (ushort)(i + 1), x.Life, (byte)(x.Life <= 0 ? 1 : 0), Lists.Fixed(x.Name, 49))).ToList();
            Lists.SendParts(m_Srv, c, () => Wire.With(new MatchSvr_MatchRank_Resp(), "dwUserID", Uid(c), "dwEntryID", e.Id, "rankType", type, "entryName", e.Name),
                "dwUserID dwEntryID flag rankType entryName bNum buff", rows);
        }

        // the quick match fills: count update, table login, the user comes into the match table, rank
        public void Fill(Client c, Entry e)
        {
            lock (m_Life) m_Life[Uid(c)] = 1000;
            c.Table = 1; c.Chair = 1;   // the match table: the user on the first chair, robots on the others (Table.cs)
            m_Srv.Send(c, Wire.With(new MatchSvr_MatchPushUI_Update(), "dwUserID", Uid(c), "hintType", (byte)eUiHintUpdate.FullMatch_Wait, "param1", e.Start, "param2", e.Start), "dwUserID hintType param1 param2");
            m_Srv.Send(c, Wire.With(new MatchSvr_ReqClientLogin_GS(), "dwUserID", Uid(c), "dwEntryID", e.Id, "wServerid", (ushort)101), "dwUserID dwEntryID wServerid dwIP wPort");
            m_Srv.Send(c, Wire.With(new WP_WPServe_UserComeInRoomEX(), "_userID", Uid(c), "roomID", (ushort)1, "roomStation", (byte)1, "Money", 1000, "strNickName", c.Account.NickName),
                "_userID roomID roomStation bSex bRunAway bCut Money iScore dwWinNum dwLoseNum dwTotalNum strNickName i64Honour iPlayerStatus iUserData1 iUserData2 iUserData3");
            RankUpdate(c, e);
        }

        /// <summary> The user's life in a running match (sent as the seat's money at the match table), else null. </summary>
        public int? Life(Client c) { lock (m_Life) return m_Life.TryGetValue(Uid(c), out int l) ? l : (int?)null; }

        // an accepted revive card (items 7..10, as the client's texts: 100, 300, 500, 1000 life): the life rises, a revive counts
        public void Revive(Client c, int item)
        {
            uint uid = Uid(c);
            Entry e = Entries.FirstOrDefault(x => { lock (x.Signed) return x.Signed.Contains(uid); });
            bool running; lock (m_Life) running = m_Life.ContainsKey(uid);
            if (item < 7 || item > 10 || e == null && !running) return;   // in a match only (a card used from the hall's bag changes nothing)
            int life, used;
            lock (m_Life) { m_Life.TryGetValue(uid, out life); m_Life[uid] = life = (life == 0 ? 1000 : life) + new[] { 100, 300, 500, 1000 }[item - 7]; }
            lock (m_Relive) { m_Relive.TryGetValue(uid, out used); m_Relive[uid] = used + 1; }
            m_Srv.Send(c, Wire.With(new WP_WPServerUpdateScoreMoney(), "_userID", uid, "eMoney", life), "_userID iScore eMoney");
            RankUpdate(c, e ?? Entries[0]);
        }

        public void RankUpdate(Client c, Entry e)
        {
            var rows = Ranking(c, e);
            int at = rows.FindIndex(x => x.Uid == Uid(c)) + 1, used;
            lock (m_Relive) m_Relive.TryGetValue(Uid(c), out used);
            m_Srv.Send(c, Wire.With(new MatchSvr_MatchRankUpdate(), "dwSelfUserID", Uid(c), "dwTargetUserID", Uid(c), "dwTargetRank", (uint)at, "rankTotal", (uint)rows.Count,
                "curRelive", (ushort)used, "reliveTotal", (ushort)2), "dwSelfUserID dwTargetUserID dwTargetRank rankTotal curRelive reliveTotal");
        }

        // match NAME sign ID|unsign ID|fill|life N|relive USED|backlife|grade|gradewait|combine|willstart|win|fail|robot|push HINT p1 p2 p3 p4 p5 [text]
        private string Command(string[] a)
        {
            Client c = m_Srv.ClientList().LastOrDefault(x => x.Account != null && x.Account.Name == a[1]);
            if (c == null) return "no client of " + a[1];
            uint uid = Uid(c);
            Entry e = Entries.FirstOrDefault(x => { lock (x.Signed) return x.Signed.Contains(uid); }) ?? Entries[0];
            int rank = Ranking(c, e).FindIndex(x => x.Uid == uid) + 1;
            switch (a[2])
            {
                case "fill": Fill(c, e); break;
                case "sign": lock (Find(uint.Parse(a[3])).Signed) Find(uint.Parse(a[3])).Signed.Add(uid); break;
                case "unsign": lock (Find(uint.Parse(a[3])).Signed) Find(uint.Parse(a[3])).Signed.Remove(uid); break;
                case "life":
                    lock (m_Life) m_Life[uid] = int.Parse(a[3]);
                    m_Srv.Send(c, Wire.With(new WP_WPServerUpdateScoreMoney(), "_userID", uid, "eMoney", int.Parse(a[3])), "_userID iScore eMoney");
                    RankUpdate(c, e); break;
                case "relive": lock (m_Relive) m_Relive[uid] = int.Parse(a[3]); RankUpdate(c, e); break;
                case "willstart": Push(c, e, eUiHintPush.WillStart, 60, Joined(e), (int)e.Parent); break;
                case "gradewait": Push(c, e, eUiHintPush.GradeWaiting, 8, rank, 2); break;
                case "grade": Push(c, e, eUiHintPush.GradeSuccess, 1000, 10, rank); break;
                case "combine": Push(c, e, eUiHintPush.CombineDesk, 0, 3); break;
                case "backlife": RankUpdate(c, e); Push(c, e, eUiHintPush.BackLifeGrade, 0, 500, 30, rank, 2); break;
                case "win": Done(c, e); Push(c, e, eUiHintPush.GameOver, 1, 0, 0, 1, 0, "", 5000); break;
                case "fail": Done(c, e); Push(c, e, eUiHintPush.GradeFail, 0, rank, 0, 0, 0, "", 100); break;
                case "robot": Done(c, e); Push(c, e, eUiHintPush.GradeFail, 0, rank, -2); break;
                case "push":
                    int[] p = a.Skip(4).Take(5).Select(int.Parse).Concat(new int[5]).ToArray();
                    Push(c, e, (eUiHintPush)Enum.Parse(typeof(eUiHintPush), a[3]), p[0], p[1], p[2], p[3], p[4], a.Length > 9 ? a[9] : ""); break;
                default: return "unknown: " + a[2];
            }
            return "ok " + e.Id;
        }

        private void Done(Client c, Entry e)
        {
            lock (e.Signed) e.Signed.Remove(Uid(c));
            lock (m_Life) m_Life.Remove(Uid(c));
            lock (m_Relive) m_Relive.Remove(Uid(c));
        }
    }
}
