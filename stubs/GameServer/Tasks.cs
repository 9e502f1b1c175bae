// Stand-in for the game's task server: task definitions and prizes, each user's progress and claims; answers
// (3,212), (3,208), (3,210) with their lists, (3,215) claims (prize coins), (3,206) single checks, and pushes (3,214) on a state change.
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class Tasks
    {
        public class Def { public int Id, Area, Goal, Prize, Coins; public string Title, Info; }

        // area 0 = day, 1 = life, 3 = activity; user states: 1 in progress, 2 finished (claimable), 4 claimed
        public readonly List<Def> Defs = new List<Def>
        {
            new Def { Id = 101, Area = 0, Goal = 1, Prize = 1, Coins = 1000, Title = "每日登录", Info = "登录一次游戏" },
            new Def { Id = 102, Area = 0, Goal = 3, Prize = 2, Coins = 3000, Title = "每日对局", Info = "完成3局游戏" },
            new Def { Id = 103, Area = 0, Goal = 1, Prize = 1, Coins = 1000, Title = "赢一局", Info = "赢得1局游戏" },
            new Def { Id = 201, Area = 1, Goal = 10, Prize = 3, Coins = 10000, Title = "初出茅庐", Info = "累计完成10局" },
            new Def { Id = 202, Area = 1, Goal = 1, Prize = 2, Coins = 3000, Title = "首次胡牌", Info = "胡牌1次" },
            new Def { Id = 301, Area = 3, Goal = 1, Prize = 3, Coins = 10000, Title = "首充", Info = "首次充值任意金额" },   // activity area, shown: the first pay (billing never pays it)
        };
        private readonly Dictionary<uint, Dictionary<int, (int State, int Done)>> m_users = new Dictionary<uint, Dictionary<int, (int, int)>>();
        private readonly GameServer m_srv;

        public Tasks(GameServer srv)
        {
            m_srv = srv;
            srv.On(3, 212, null, (c, r) => Lists.SendParts(srv, c, () => Wire.With(new WPServer_Task_Userinfo_Resp(), "iUserID", Uid(c)), "iUserID flag bNum buff",
                States(Uid(c)).Select(p => Lists.Unit(p.Key, p.Value.State, p.Value.Done)).ToList()));
            srv.On(3, 208, null, (c, r) => Lists.SendParts(srv, c, () => new WPServer_Task_Antetype_Resp(), "flag bNum buff",
                Defs.Select((d, i) => Lists.Unit(d.Id, d.Area, i + 1, d.Goal, (byte)i, (byte)1, (byte)1, (byte)(d.Area == 3 ? 1 : 0), 0, d.Prize, 0, 0, Lists.Fixed(d.Title, 24), Lists.Fixed(d.Info, 48))).ToList()));
            srv.On(3, 210, null, (c, r) => Lists.SendParts(srv, c, () => new WPServer_Task_PriseInfo_Resp(), "flag bNum buff",
                new[] { 1, 2, 3 }.Select(p => Lists.Unit(p, p, 1, 0, p == 1 ? 1000 : p == 2 ? 3000 : 10000, Lists.Fixed((p == 1 ? 1000 : p == 2 ? 3000 : 10000) + "金币", 48))).ToList()));
            srv.On(3, 215, null, (c, r) => Claim(c, Shop.Int(r, 4)));
            srv.On(3, 206, null, (c, r) =>
            {
                int id = Shop.Int(r, 8);
                var s = States(Uid(c));
                int state = !s.ContainsKey(id) ? 4 : s[id].State == 2 ? 1 : s[id].State == 4 ? 2 : 0;
                m_srv.Send(c, Wire.With(new WPServer_Task_Single_Resp(), "dwUserID", Uid(c), "iTaskID", id, "iTaskState", state, "iAchievedNum", s.ContainsKey(id) ? s[id].Done : 0),
                    "dwUserID iTaskID iTaskState iAchievedNum iUserData0 iUserData1");
            });
            srv.Commands["task"] = a => { Progress(m_srv.Accounts[a[1]].UserId, int.Parse(a[2]), a.Length > 3 ? int.Parse(a[3]) : 1); return string.Join(" ", States(m_srv.Accounts[a[1]].UserId).Select(p => p.Key + ":" + p.Value.State + "/" + p.Value.Done)); };
        }

        private static uint Uid(Client c) { return c.Account == null ? 0 : c.Account.UserId; }

        /// <summary> The user's task states (a new user: logged in today, the rest in progress). </summary>
        public Dictionary<int, (int State, int Done)> States(uint uid)
        {
            lock (m_users)
            {
                if (!m_users.TryGetValue(uid, out var s))
                    m_users[uid] = s = Defs.ToDictionary(d => d.Id, d => d.Id == 101 ? (2, 1) : (1, 0));
                return s;
            }
        }

        /// <summary> Counts n more towards a task (e.g. after a hand at the table); a task that reaches its goal is pushed (3,214) as finished. </summary>
        public void Progress(uint uid, int id, int n)
        {
            var s = States(uid);
            Def d = Defs.First(x => x.Id == id);
            lock (m_users)
            {
                if (s[id].State != 1) return;
                int done = System.Math.Min(d.Goal, s[id].Done + n);
                s[id] = (done >= d.Goal ? 2 : 1, done);
                if (done < d.Goal) return;
            }
            foreach (Client c in m_srv.ClientList().Where(x => Uid(x) == uid))
                m_srv.Send(c, Wire.With(new WPServer_Task_NoticeState(), "iUserID", uid, "iTaskID", id, "iState", 2), "iUserID iTaskID iState iResultIndex");
        }

        private void Claim(Client c, int id)
        {
            var s = States(Uid(c));
            int result;
            lock (m_users)
            {
                result = !s.ContainsKey(id) ? 1000 : s[id].State == 2 ? 0 : 1;
                if (result == 0)
                {
                    s[id] = (4, s[id].Done);
                    if (c.Account != null) c.Account.Money += Defs.First(x => x.Id == id).Coins;
                }
            }
            m_srv.Send(c, Wire.With(new WPServer_Task_FetchPrise_Resp(), "dwUserID", Uid(c), "iTaskID", id, "iResult", result), "dwUserID iTaskID iResult");
        }
    }
}
