// Stand-in for the game's award room (match prizes) and rewards servers: each user's prizes and claims, the 6-day
// login calendar, today's special-time prize, the VIP daily prize and the restore (gold ingots back) state; answers (7,54), (7,45)/(7,46),
// (3,160), (3,165)/(3,167), (3,169), (3,247), (3,249), (3,163) and sends (3,80) money updates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class Rewards
    {
        public class Prize { public long Id; public byte Type; public int Coins; public string Name, Desc; public bool Taken; public string Tel = "", Address = ""; }
        public class State { public readonly List<Prize> Prizes = new List<Prize>(); public int Day = 3, Special = 600; public bool LoginTaken, SpecialTaken, VipTaken, BoxOpen, RestoreTaken; public DateTime BoxEnd = DateTime.Now.AddSeconds(60); }

        public static readonly int[] LoginCoins = { 500, 800, 1000, 1500, 2000, 3000 };
        public const int VipCoins = 2000, BoxCoins = 300, RestoreGems = 20;
        private readonly GameServer m_Srv;
        private readonly Dictionary<uint, State> m_Users = new Dictionary<uint, State>();

        public Rewards(GameServer srv)
        {
            m_Srv = srv;
            srv.On(7, 54, null, (c, r) => List(c));
            srv.On(7, 45, null, (c, r) => PickUp(c, BitConverter.ToInt64((byte[])r, 4), "", "", ""));
            srv.On(7, 46, null, (c, r) => PickUp(c, BitConverter.ToInt64((byte[])r, 4), Str((byte[])r, 16, 16), Str((byte[])r, 32, 32), Str((byte[])r, 64, 256)));
            srv.On(3, 160, null, (c, r) => LoginInfo(c));
            srv.On(3, 165, null, (c, r) => Fetch(c, BitConverter.ToInt32((byte[])r, 12)));
            srv.On(3, 167, null, (c, r) => Fetch(c, BitConverter.ToInt32((byte[])r, 13)));
            srv.On(3, 169, null, (c, r) => Vip(c, ((byte[])r)[0]));
            srv.On(3, 247, null, (c, r) => RestoreStat(c));
            srv.On(3, 249, null, (c, r) => RestorePick(c));
            srv.On(3, 163, null, (c, r) => Box(c));
            srv.Commands["rewards"] = Command;
        }

        private static uint Uid(Client c) { return c.Account == null ? 0 : c.Account.UserId; }
        private static string Str(byte[] b, int at, int n) { int end = Array.IndexOf(b, (byte)0, at, Math.Min(n, b.Length - at)); return Encoding.UTF8.GetString(b, at, (end < 0 ? Math.Min(n, b.Length - at) : end - at)); }

        public State Of(uint uid)
        {
            lock (m_Users)
            {
                if (!m_Users.TryGetValue(uid, out State s))
                {
                    m_Users[uid] = s = new State();
                    s.Prizes.Add(new Prize { Id = 1, Type = (byte)eGameUnitType.JETTON, Coins = 2000, Name = "2000金币", Desc = "四人快速赛第1名" });
                    s.Prizes.Add(new Prize { Id = 2, Type = (byte)eGameUnitType.CARD, Name = "10元话费", Desc = "话费赛第1名" });
                    s.Prizes.Add(new Prize { Id = 3, Type = (byte)eGameUnitType.PRODUCT, Name = "U盘", Desc = "话费赛第2名" });
                    s.Prizes.Add(new Prize { Id = 4, Type = (byte)eGameUnitType.JETTON, Coins = 500, Name = "500金币", Desc = "每日定时赛", Taken = true });
                }
                return s;
            }
        }

        private void List(Client c)
        {
            var units = Of(Uid(c)).Prizes.Select(p =>
            {
                byte[] n = Encoding.UTF8.GetBytes(p.Name), d = Encoding.UTF8.GetBytes(p.Desc);
                byte[] data = Lists.Unit((ushort)n.Length, n, (ushort)d.Length, d, (ushort)0);
                return Lists.Unit(p.Id, p.Type, (ushort)0, p.Coins, (byte)0, (byte)(p.Type == (byte)eGameUnitType.PRODUCT ? 1 : 0), (byte)(p.Taken ? 1 : 0), 0, data);
            }).ToList();
            Lists.SendParts(m_Srv, c, () => Wire.With(new MatchSvr_AwardRoom_List_Resp2(), "dwUserID", Uid(c)), "dwUserID flag bNum buff", units);
        }

        // a coin prize goes to the money; a phone card needs the phone number, goods the name, phone and address
        private void PickUp(Client c, long id, string tel, string name, string address)
        {
            Prize p = Of(Uid(c)).Prizes.FirstOrDefault(x => x.Id == id);
            byte res = p == null ? (byte)1 : p.Taken ? (byte)2 : p.Type == (byte)eGameUnitType.CARD && tel.Length != 11 ? (byte)4
                : p.Type == (byte)eGameUnitType.PRODUCT && (name.Length < 2 || address.Length < 6) ? (byte)4 : (byte)0;
            string card = "";
            if (res == 0)
            {
                p.Taken = true; p.Tel = tel; p.Address = address;
                if (p.Coins > 0) AddMoney(c, p.Coins);
                if (p.Type == (byte)eGameUnitType.CARD) card = "CARD" + id + tel.Substring(7);
            }
            m_Srv.Send(c, Wire.With(new MatchSvr_AwardRoom_PickUp_Resp(), "dwUserID", Uid(c), "id", id, "result", res, "str1", card), "dwUserID id result str1 str2");
        }

        public void AddMoney(Client c, int n)
        {
            c.Account.Money += n;
            m_Srv.Send(c, Wire.With(new WP_WPServerUpdateScoreMoney(), "_userID", Uid(c), "eMoney", c.Account.Money), "_userID iScore eMoney");
        }

        private long AskId(Client c) { return 1000L + Uid(c); }
        private long m_AskId = 5000;                // each (3,161) a new ask id (the real one is a time stamp): the client keeps one answer's units

        // the 6-day calendar: days before today taken, today's prize open until drawn; then today's special-time prize
        private void LoginInfo(Client c)
        {
            State s = Of(Uid(c));
            var cfg = new byte[5 * 31];
            for (int i = 0; i < LoginCoins.Length; i++)
                Lists.Unit(LoginCoins[i], (byte)(i < s.Day - 1 || i == s.Day - 1 && s.LoginTaken ? 1 : 0)).CopyTo(cfg, i * 5);
            byte[] unit = Lists.Unit((int)PRISE_CATEGORY.DAILY, (int)EM_MONEY_TYPE.COIN, s.Day, LoginCoins.Length, cfg);
            var spec = new byte[6 * 31];
            Lists.Unit((byte)1, s.Special, (byte)(s.SpecialTaken ? 1 : 0)).CopyTo(spec, 0);
            var msg = Wire.With(new WPServer_RespLoginPriseInfo(), "byState", (byte)0x0a, "lAskID", System.Threading.Interlocked.Increment(ref m_AskId), "dwUserID", Uid(c));
            unit.CopyTo(Wire.Bytes(msg, "strBuff"), 0);
            Lists.Unit((int)PRISE_CATEGORY.SPECIALTIME, (int)EM_MONEY_TYPE.COIN, 1, spec).CopyTo(Wire.Bytes(msg, "strBuff"), LoginAwardRespUnit._SIZE);
            m_Srv.Send(c, msg, "byState bIsOrder lAskID dwUserID strBuff");
        }

        private void Fetch(Client c, int category)
        {
            State s = Of(Uid(c));
            int num = 0, res = 0;
            if (category == (int)PRISE_CATEGORY.DAILY) { if (s.LoginTaken) res = -4; else { s.LoginTaken = true; num = LoginCoins[s.Day - 1]; } }
            else if (category == (int)PRISE_CATEGORY.SPECIALTIME) { if (s.SpecialTaken) res = -4; else { s.SpecialTaken = true; num = s.Special; } }
            else if (category == (int)PRISE_CATEGORY.WEALTHBOX) { if (!s.BoxOpen) res = -6; else { s.BoxOpen = false; s.BoxEnd = DateTime.Now.AddSeconds(m_BoxLeft); num = BoxCoins; } }
            else res = -1;
            if (res == 0) AddMoney(c, num);
            m_Srv.Send(c, Wire.With(new WPServer_FetchPriseResp(), "dwUserID", Uid(c), "lAskID", AskId(c), "iCategory", category, "iPriseType", (int)EM_MONEY_TYPE.COIN,
                "iPriseNum", num, "iResult", res), "dwUserID lAskID iCategory iPriseType iPriseNum iResult");
        }

        // VIP daily prize: query (0) or fetch (1); only VIP card holders
        private void Vip(Client c, byte op)
        {
            State s = Of(Uid(c));
            bool vip = m_Srv.Shop.Of(c).Vip != 0;
            int state = !vip ? (int)EM_FETCH_STATE.CANNOT_FETCH : s.VipTaken ? (int)EM_FETCH_STATE.FETCHED : (int)EM_FETCH_STATE.CAN_FETCH;
            int res = !vip ? (int)EM_VIP_PRISE_RESULT.NOT_VIP : op == 1 && s.VipTaken ? (int)EM_VIP_PRISE_RESULT.STATE_ERROR : (int)EM_VIP_PRISE_RESULT.SUCCESS;
            if (op == 1 && res == 0) { s.VipTaken = true; AddMoney(c, VipCoins); }
            m_Srv.Send(c, Wire.With(new WPServer_VIPPriseResp(), "byOP", op, "wGameID", m_Srv.GameId, "iUserID", (int)Uid(c), "iPriseType", (int)EM_MONEY_TYPE.COIN,
                "iPriseNum", VipCoins, "iState", state, "iResult", res), "byOP wGameID iUserID iPriseType iPriseNum iState iResult iUserData0 iUserData1");
        }

        // restore (gold ingots back): 0 until the first-pay task (301) is done, then 1 open, 1000 taken
        private int Restore(Client c)
        {
            var t = m_Srv.Tasks.States(Uid(c));
            return !t.ContainsKey(301) || t[301].State < 2 ? 0 : Of(Uid(c)).RestoreTaken ? 1000 : 1;
        }

        private void RestoreStat(Client c)
        {
            int sta = Restore(c);
            m_Srv.Send(c, Wire.With(new WPServer_UserGoldIngotsBackStatResp(), "iSta", sta, "iGoldIngots", RestoreGems,
                "sDesc", sta == 0 ? "首充后可领取元宝返还" : sta == 1 ? "本周可领取返还" + RestoreGems + "元宝" : "本周返还已领取"), "iSta iGoldIngots iGoldIngotsConsumeWeek iReserved1 iReserved2 sDesc");
        }

        private void RestorePick(Client c)
        {
            bool ok = Restore(c) == 1;
            if (ok) { Of(Uid(c)).RestoreTaken = true; m_Srv.Shop.Of(c).Gems += RestoreGems; }
            m_Srv.Send(c, Wire.With(new WPServer_UserPickUpGoldIngotsBackResp(), "iResult", ok ? 0 : 1, "szFailInfo", ok ? "" : "没有可领取的返还"), "iResult szFailInfo");
        }

        // the game-time box: `rewards NAME box SECONDS` starts its countdown at the table (a hand begins: (3,162)), 0 opens it
        private void Box(Client c)
        {
            State s = Of(Uid(c));
            int left = Math.Max(0, (int)Math.Ceiling((s.BoxEnd - DateTime.Now).TotalSeconds));
            s.BoxOpen |= left == 0;
            m_Srv.Send(c, Wire.With(new WPServer_WealthBoxResp(), "dwUserID", Uid(c), "lAskID", AskId(c), "iCategory", (int)PRISE_CATEGORY.WEALTHBOX,
                "iPriseType", (int)EM_MONEY_TYPE.COIN, "iPriseNum", BoxCoins, "iTimeRemain", s.BoxOpen ? 0 : left), "dwUserID lAskID iCategory iPriseType iPriseNum iTimeRemain");
        }

        private int m_BoxLeft = 60;

        // rewards NAME day N | box SECONDS | reset
        private string Command(string[] a)
        {
            Client c = m_Srv.ClientList().LastOrDefault(x => x.Account != null && x.Account.Name == a[1]);
            State s = Of(m_Srv.Accounts[a[1]].UserId);
            switch (a[2])
            {
                case "day": s.Day = int.Parse(a[3]); s.LoginTaken = false; break;
                case "box":
                    m_BoxLeft = int.Parse(a[3]);
                    s.BoxOpen = m_BoxLeft <= 0;
                    s.BoxEnd = DateTime.Now.AddSeconds(m_BoxLeft);
                    m_Srv.Send(c, Wire.With(new WPServer_GameBegin_Resp(), "iTimeLeft", m_BoxLeft, "dwServerID", 101u, "wRoomID", (ushort)1, "dwUserID", Uid(c)), "wGameID wRoomID dwServerID dwUserID iTimeLeft");
                    Box(c);
                    break;
                default: return "unknown: " + a[2];
            }
            return "ok";
        }
    }
}
