// Stand-in for the game's table server: after the client asks for the game info it seats the user with three robot
// seats; on ready it deals a shuffled 108-tile wall, runs the change three (the check 0x500006, the user's three, the
// robots', the dice, the tiles received) and the turns (the current seat draws, robots discard what
// they draw, the user discards through the client) and ends the hand with a settlement when the wall is empty.
// `table NAME [values]` sends the other table events (see TableCommand).
using System;
using System.Collections.Generic;
using System.Linq;
using Eldeto.Common;
using Eldeto.Game.MaJiang.Base;

namespace GameServerStandIn
{
    public class Table
    {
        public int RobotDelayMs = 700;
        public readonly List<MsgBase> Received = new List<MsgBase>();
        private const string ComeInFields = "_userID roomID roomStation bSex bRunAway bCut Money iScore dwWinNum dwLoseNum dwTotalNum strNickName i64Honour"
            + " iPlayerStatus iUserData1 iUserData2 iUserData3";

        // the client's requests by id (MsgFactory knows only what the server sends)
        private static readonly Dictionary<uint, Type> Requests = typeof(MsgBase).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(MsgBase)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .GroupBy(t => ((MsgBase)Activator.CreateInstance(t)).MsgId).ToDictionary(g => g.Key, g => g.First());
        private readonly GameServer m_Srv;
        private readonly Random m_Rnd = new Random();
        private Client m_User;
        private int m_Self, m_Turn = -1;
        private int m_LastFrom = -1;
        private MjUICardType m_LastCard = MjUICardType.NULL;
        private List<MjUICardType> m_Wall = new List<MjUICardType>();
        private readonly List<MjUICardType>[] m_Hands = new List<MjUICardType>[4];
        private readonly List<MjUICardType>[] m_Rivers = new List<MjUICardType>[4];
        private readonly List<MjPileInfo>[] m_Piles = new List<MjPileInfo>[4]; // each seat's pongs and kongs
        private readonly int[] m_Scores = new int[4];
        private MjBaseDef m_Offer; // armed grab offer, sent after the next robot discard
        private readonly List<MjUICardType> m_Stack = new List<MjUICardType>(); // `table stack`: tiles the user's next hand gets
        private bool m_Waiting; // an offer is out: the turns wait for the user's answer
        private bool m_Trust; // the user is in trust: the server plays the user's turns
        private bool m_Changing; // dealt: each seat gives three tiles of one suit (change three) before the play
        private bool m_Won; // the user has won (blood battle): the server plays the user's draws

        public Table(GameServer srv)
        {
            m_Srv = srv;
            srv.On(18, 54, null, (c, r) => OnGame(c, (byte[])r));
            srv.On(3, 82, null, (c, r) => Later(300, () => Ready(c)));
            srv.Commands["table"] = TableCommand;
        }

        public int Seat { get { return m_Self; } }
        public int Turn { get { return m_Turn; } }
        public int WallCount { get { return m_Wall.Count; } }
        public List<MjUICardType> Hand(int seat) { lock (this) return m_Hands[seat] == null ? new List<MjUICardType>() : m_Hands[seat].ToList(); }

        private void OnGame(Client c, byte[] body)
        {
            Type t;
            MsgBase m = Requests.TryGetValue(BitConverter.ToUInt32(body, 4), out t) ? (MsgBase)Activator.CreateInstance(t) : null;
            if (m == null || !m.UnPack(body, 8)) return;
            lock (Received) Received.Add(m);
            lock (this)
            {
                if (m is MsgGetGameBaseInfo) SeatUser(c);
                else if (m is MsgMjPlayCard) UserDiscard(((MsgMjPlayCard)m).Card);
                else if (m is MsgMjUserPeng) Grab(MjBaseDef.MJ_GRABTYPE_PENG, 2);
                else if (m is MsgMjUserGang) Grab(MjBaseDef.MJ_MAX_USER, 3);
                else if (m is MsgMjUserCancelGrab) Resume();
                else if (m is MsgMjUserHu) Hu();
                else if (m is MsgTrustBtn) Trust(((MsgTrustBtn)m).IsTrust);
                else if (m is MsgChooseCards) Change(((MsgChooseCards)m).ChooseCards);
                else if (m is PlayerPiaoMsg) Send(m); // the user's piao to the table
            }
        }

        private void Later(int ms, Action a)
        {
            System.Threading.Timer t = null;
            t = new System.Threading.Timer(_ => { try { lock (this) a(); } catch (Exception) { } t.Dispose(); }, null, ms, System.Threading.Timeout.Infinite);
        }

        private void Send(MsgBase m)
        {
            byte[] d = new byte[8192];
            int n = m.PackMe(d);
            Array.Resize(ref d, n);
            m_User.Send(d);
        }

        /// <summary> The user's client at a hand in progress, when the account is seated there and that connection is still open. </summary>
        public Client Seated(Account a) { lock (this) return m_User != null && m_User.Account == a && m_Turn >= 0 && m_Srv.ClientList().Contains(m_User) ? m_User : null; }

        private void SeatUser(Client c)
        {
            // a user logged in again while seated (the login gave the new connection the same table and chair): the snapshot, the hand goes on
            bool back = m_User != null && m_User != c && m_User.Account == c.Account && m_User.Room == c.Room && m_User.Table == c.Table && m_Turn >= 0;
            m_User = c;
            m_Self = c.Chair - 1;
            if (!back)
            {
                m_Offer = 0;
                m_Waiting = m_Trust = m_Won = false;
            }
            for (int i = 0; i < 4; i++)
            {
                bool me = i == m_Self;
                var msg = new WP_WPServe_UserComeInRoomEX { _userID = me ? c.Account.UserId : (uint)(90001 + i), roomID = c.Table, roomStation = (byte)(i + 1),
                    bSex = me ? c.Account.Sex : (byte)(i % 2), Money = me ? m_Srv.Match.Life(c) ?? c.Account.Money : 10000 + 1000 * i }; // at a match table: the match life
                Wire.SetStr(msg, "strNickName", me ? c.Account.NickName : "机器人" + i);
                m_Srv.Send(c, msg, ComeInFields);
            }
            if (c.Room != null && c.Room.BaseScore != 0) Send(new MsgBaseScore { Score = (uint)c.Room.BaseScore }); // the room's, as the room list shows it
            if (back) Snapshot();
            else
                for (int i = 0; i < 4; i++)
                    if (i != m_Self) Send(new MsgUserReady { Idx = (byte)i });
        }

        private void Ready(Client c)
        {
            if (m_User != c) return;
            Send(new MsgUserReady { Idx = (byte)m_Self });
            m_Wall = Enumerable.Range(0, 108).Select(i => (MjUICardType)(i / 36 * 10 + i % 9)).OrderBy(x => m_Rnd.Next()).OrderBy(x => m_Stack.Contains(x)).ToList();
            foreach (var t in m_Stack) { m_Wall.RemoveAt(m_Wall.LastIndexOf(t)); m_Wall.Insert(m_Self * 13, t); } // into the user's 13; the other tiles of their kinds stay in the wall
            m_Stack.Clear();
            for (int i = 0; i < 4; i++) { m_Hands[i] = Take(13); m_Rivers[i] = new List<MjUICardType>(); m_Piles[i] = new List<MjPileInfo>(); }
            Array.Clear(m_Scores, 0, 4); // a new hand
            m_Won = false;
            SitDirection banker = (SitDirection)m_Self;
            m_User.Send(SyComPacker.Frame(3, 84, new byte[0], 0)); // the hall's game begin (3,84) and end (3,85): no body read
            Send(new MsgGameBegin2 { Banker = banker });
            Send(new MsgBanker { Banker = banker });
            Send(new MsgMjDice { Dice1 = (byte)m_Rnd.Next(1, 7), Dice2 = (byte)m_Rnd.Next(1, 7) });
            Send(new MsgGameState(MjGameStateType.DealBaseCard));
            foreach (int n in new[] { 4, 8, 12, 13 })
                for (int i = 0; i < 4; i++) // each seat its deal: the others' tiles hidden
                    Send(new MsgMjDealCards { Turn = (SitDirection)i, MyCards = i == m_Self ? m_Hands[i].Take(n).ToArray() : Enumerable.Repeat(MjUICardType.NULL, n).ToArray() });
            Draw(m_Self, true);
        }

        private List<MjUICardType> Take(int n)
        {
            List<MjUICardType> r = m_Wall.Take(n).ToList();
            m_Wall.RemoveRange(0, r.Count);
            return r;
        }

        private void Draw(int seat, bool first = false)
        {
            m_Turn = seat;
            if (m_Wall.Count == 0)
            {
                Settle();
                return;
            }
            MjUICardType card = Take(1)[0];
            if (m_Offer != 0 && seat != m_Self)
            {
                // a grab offer is armed: this robot draws (and so discards) a tile the user holds twice (three times for a kong), when the wall has one
                int k = m_Wall.FindIndex(x => m_Hands[m_Self].Count(y => y == x) >= ((m_Offer & MjBaseDef.MJ_PLAY_GANG_ZHI) != 0 ? 3 : 2));
                if (k >= 0) { m_Wall.Add(card); card = m_Wall[k]; m_Wall.RemoveAt(k); }
            }
            m_Hands[seat].Add(card);
            Send(new MsgMjNewCard { Turn = (SitDirection)seat, Card = seat == m_Self ? card : MjUICardType.NULL });
            Send(new MsgShowWallNum { Num = (byte)m_Wall.Count });
            if (first)
            {
                // the hand is dealt: the change-three check (the client sorts the hand and asks for three tiles)
                m_Changing = true;
                Send(new MsgGameState(MjGameStateType.Change3Cards));
                Send(Wire.With(new MsgCheckHandCards(), "m_Idx", (byte)m_Self));
                return;
            }
            Send(new MsgGameSetTurn((SitDirection)seat, 15));
            if (seat != m_Self) Later(RobotDelayMs, () => { if (m_Turn == seat) Discard(seat, card); });
            else if (m_Trust || m_Won) AutoPlay();
        }

        // the snapshot a returning user gets: rivers, hands (others face down), melds, turn, the change-three stage, the play state
        private void Snapshot()
        {
            Send(new MsgMjExtendInfo { LeftTimeOut = 15, Banker = (SitDirection)m_Self, Turn = (SitDirection)Math.Max(m_Turn, 0), BaseScore = 1, DiceNum = new byte[] { 1, 1 } });
            Send(new MsgMjPlayCardInfo { HandCardNum = m_Hands.Select(h => (byte)h.Count).ToArray(), CardRiver = m_Rivers.Select(r => new MjUICardList(r.ToArray())).ToArray(),
                Flower = Enumerable.Range(0, 4).Select(i => new MjUICardList(new MjUICardType[0])).ToArray(), CardPiles = Piles(),
                CardHand = Enumerable.Range(0, 4).Select(i => new MjUICardList(i == m_Self ? m_Hands[i].ToArray() : Enumerable.Repeat(MjUICardType.NULL, m_Hands[i].Count).ToArray())).ToArray() });
            Send(new MsgChangCardUserComeIn2 { ModuleProcess = m_Changing ? MsgChangCardUserComeIn2.ProcessState.WaitingChoose : MsgChangCardUserComeIn2.ProcessState.End, ChangeCards = new MjUICardType[0] });
            Send(new MsgGameState(m_Changing ? MjGameStateType.Change3Cards : MjGameStateType.PlayCard));
        }

        /// <summary> The user's trust (托管) on or off: confirmed to the table; while on, the server plays the user's turns. </summary>
        private void Trust(bool on)
        {
            m_Trust = on;
            Send(new MsgTrustBtn { Seat = (SitDirection)m_Self, IsTrust = on });
            if (on) AutoPlay();
        }

        // discards the user's last tile a moment later, unless the user played meanwhile or left trust
        private void AutoPlay()
        {
            if (m_Turn != m_Self) return;
            int played = m_Rivers[m_Self].Count;
            Later(RobotDelayMs, () => { if ((m_Trust || m_Won) && m_Turn == m_Self && !m_Waiting && !m_Changing && m_Rivers[m_Self].Count == played && m_Hands[m_Self].Count % 3 == 2) Discard(m_Self, m_Hands[m_Self].Last()); });
        }

        /// <summary> The user id at a seat (robots 90001 + seat). </summary>
        public uint Uid(int seat) { lock (this) return seat == m_Self && m_User != null ? m_User.Account.UserId : (uint)(90001 + seat); }

        /// <summary> Whether uid is a robot at the user's table. </summary>
        public bool HasRobot(uint uid) { lock (this) return m_User != null && uid >= 90001 && uid <= 90004 && uid - 90001 != m_Self; }

        private void Discard(int seat, MjUICardType card)
        {
            m_Hands[seat].Remove(card);
            m_LastFrom = seat;
            m_LastCard = card;
            m_Rivers[seat].Add(card);
            Send(new MsgMjPlayCard { Turn = (SitDirection)seat, Card = card });
            if (seat != m_Self && m_Offer != 0)
            {
                var oper = new Dictionary<MjBaseDef, MjUICardList>();
                if ((m_Offer & MjBaseDef.MJ_PLAY_GANG_ZHI) != 0) oper[MjBaseDef.MJ_MAX_USER] = new MjUICardList(new[] { card });
                Send(new MsgMjOperFlag { Flag = m_Offer, PlayedCard = card, OperCards = oper });
                m_Offer = 0;
                m_Waiting = true;
                return;
            }
            Later(RobotDelayMs, () => { if (m_Turn == seat) Draw((seat + 1) % 4); });
        }

        /// <summary> The user's three: the robots give three of a suit too, the dice decide who gets whose, then the banker (the user) plays. </summary>
        private void Change(MjUICardType[] mine)
        {
            if (!m_Changing || mine.Any(x => m_Hands[m_Self].Count(y => y == x) < mine.Count(y => y == x))) return;
            m_Changing = false;
            var three = new MjUICardType[4][];
            for (int i = 0; i < 4; i++)
            {
                three[i] = i == m_Self ? mine : m_Hands[i].GroupBy(x => (int)x / 10).First(g => g.Count() >= 3).Take(3).ToArray();
                foreach (var c in three[i]) m_Hands[i].Remove(c);
                Send(new MsgChooseCards { Idx = (SitDirection)i, ChooseCards = three[i] });
            }
            byte d1 = (byte)m_Rnd.Next(1, 7), d2 = (byte)m_Rnd.Next(1, 7);
            int from = (d1 + d2) % 2 != 0 ? 2 : (d1 + d2) % 4 == 2 ? 1 : 3; // Change3Cards.GetChange3Type: against, clockwise (from the right), anticlockwise
            for (int i = 0; i < 4; i++) m_Hands[i].AddRange(three[(i + from) % 4]);
            Send(new MsgDiceChangeCard { Dice1 = d1, Dice2 = d2 });
            Later(4000, () =>
            {
                Send(Wire.With(new MsgShowChangeCard { ChangedCards = three[(m_Self + from) % 4] }, "m_Idx", (byte)m_Self));
                Send(new MsgGameState(MjGameStateType.PlayCard));
                Send(new MsgGameSetTurn((SitDirection)m_Self, 15));
            });
        }

        private void UserDiscard(MjUICardType card)
        {
            if (m_Turn != m_Self || m_Waiting || !m_Hands[m_Self].Contains(card)) return;
            Discard(m_Self, card);
        }

        /// <summary> The user's pong (2 tiles from the hand) or kong (3) of the last discard: then the user plays. </summary>
        private void Grab(MjBaseDef type, int fromHand)
        {
            if (!m_Waiting) return;
            m_Waiting = false;
            for (int i = 0; i < fromHand; i++) m_Hands[m_Self].Remove(m_LastCard);
            m_Rivers[m_LastFrom].RemoveAt(m_Rivers[m_LastFrom].Count - 1);
            m_Piles[m_Self].Add(new MjPileInfo { Cards = Enumerable.Repeat(m_LastCard, fromHand + 1).ToArray(), Oper = type, Turn = (SitDirection)m_LastFrom });
            Send(new MsgMjPlayGrab { OperTurn = (SitDirection)m_Self, DestTurn = (SitDirection)m_LastFrom, OperID = type, OperCard = m_LastCard,
                OperCardList = Enumerable.Repeat(m_LastCard, fromHand + 1).ToArray() });
            if (type == MjBaseDef.MJ_MAX_USER) Draw(m_Self);
            else
            {
                m_Turn = m_Self;
                Send(new MsgGameSetTurn((SitDirection)m_Self, 15));
            }
        }

        private void Resume()
        {
            if (!m_Waiting) return;
            m_Waiting = false;
            Draw((m_LastFrom + 1) % 4);
        }

        /// <summary> The user wins on the last discard (blood battle: the hand goes on with the next seat). </summary>
        private void Hu()
        {
            if (!m_Waiting) return;
            m_Scores[m_Self] += 6;
            m_Scores[m_LastFrom] -= 6;
            m_Won = true;
            Send(new MsgUserHu { EndType = 0, HuRstList = Results(m_LastCard, true, m_LastFrom), CardHand = Hands(), CardPiles = Piles() });
            Resume();
        }

        // a hu (0x500001) carries the gang and hu fan of each seat, the settlement (0x310011) the score lines
        private MjBaseResult[] Results(MjUICardType huCard, bool hu = false, int fangPao = -1)
        {
            int[] fan = m_Scores.Select(x => x > 0 ? 1 : 0).ToArray();
            return Enumerable.Range(0, 4).Select(i => new MjBaseResult
            {
                Score = m_Scores[i], RealScore = m_Scores[i], HuType = m_Scores[i] > 0 ? HuTypes.BASE : HuTypes.NULL, HuCard = m_Scores[i] > 0 ? huCard : MjUICardType.NULL, FangPao = (sbyte)(m_Scores[i] > 0 ? fangPao : -1),
                ExtendDefine = hu ? new MjBaseResult.ExtendDefineInfo { GangFan = new int[4], HuFan = fan } : new MjBaseResult.ExtendDefineInfo { TotalScore = m_Scores[i], LoseScore = Math.Min(0, m_Scores[i]), HuList = new MjHuBaseData[0] }
            }).ToArray();
        }

        private MjUICardList[] Hands() { return m_Hands.Select(h => new MjUICardList(h.ToArray())).ToArray(); }
        private MjPileInfoList[] Piles() { return Enumerable.Range(0, 4).Select(i => new MjPileInfoList((m_Piles[i] ?? new List<MjPileInfo>()).ToArray())).ToArray(); }

        // the tiles that complete a hand of 3n+1 tiles to four sets and a pair (given ones when the command names them)
        private CanHuCardInfo[] Ting(List<MjUICardType> hand, IEnumerable<MjUICardType> given)
        {
            var r = given.Any() ? given : Enumerable.Range(0, 29).Select(t => (MjUICardType)t)
                .Where(t => Win(hand.Append(t).Aggregate(new int[30], (n, x) => { n[(int)x]++; return n; }), false));
            return r.Select(t => new CanHuCardInfo { Card = t, CardNum = (byte)m_Wall.Count(x => x == t), Fan = 1 }).ToArray();
        }

        private static bool Win(int[] n, bool pair)
        {
            int i = Array.FindIndex(n, x => x > 0);
            if (i < 0) return pair;
            foreach (int[] set in new[] { new[] { i, i }, new[] { i, i, i }, new[] { i, i + 1, i + 2 } })
            {
                if (set.Length == 2 && pair || set.Any(k => k >= 30 || n[k] < set.Count(x => x == k))) continue;
                foreach (int k in set) n[k]--;
                bool ok = Win(n, pair || set.Length == 2);
                foreach (int k in set) n[k]++;
                if (ok) return true;
            }
            return false;
        }

        private void Settle()
        {
            if (m_Turn < 0) return; // settled once
            m_Turn = -1;
            Send(new MsgGameState(MjGameStateType.GameEnd));
            m_User.Send(SyComPacker.Frame(3, 85, new byte[0], 0));
            Send(new MsgMjGameResult { EndType = 0, HuRstList = Results(MjUICardType.NULL), CardHand = Hands(), CardPiles = Piles() });
            Array.Clear(m_Scores, 0, 4);
        }

        /// <summary> `table offer peng|gang|hu...` arms a grab offer for the next robot discard; `table dice a b`,
        /// `table wall n`, `table trust SEAT 0|1`, `table pig 0|1`, `table score n`, `table settle` and the others below send
        /// that event now (SEAT 0-3, CARD the wire id suit*10+value-1; values left out come from the table). </summary>
        private string TableCommand(string[] a)
        {
            lock (this)
            {
                if (m_User == null) return "no table";
                Func<int, MjUICardType[]> cards = i => a.Skip(i).Select(x => (MjUICardType)byte.Parse(x)).ToArray();
                Func<int, int, int> num = (i, d) => a.Length > i && int.TryParse(a[i], out int v) ? v : d;
                int seat = num(2, m_Self), from = num(3, m_LastFrom < 0 ? seat : m_LastFrom);
                MjUICardType card = a.Length > 4 && byte.TryParse(a[4], out byte id) ? (MjUICardType)id : m_LastCard;
                switch (a.Length > 1 ? a[1] : "")
                {
                    case "stack": m_Stack.AddRange(cards(2)); return "stacked"; // stack C...: the user's next hand holds these tiles
                    case "offer":
                        foreach (string w in a.Skip(2))
                            m_Offer |= w == "peng" ? MjBaseDef.MJ_PLAY_PENG : w == "gang" ? MjBaseDef.MJ_PLAY_GANG_ZHI : w == "hu" ? MjBaseDef.MJ_PLAY_HU : 0;
                        return "offer armed: " + m_Offer;
                    case "dice": Send(new MsgMjDice { Dice1 = byte.Parse(a[2]), Dice2 = byte.Parse(a[3]) }); break;
                    case "wall": Send(new MsgShowWallNum { Num = byte.Parse(a[2]) }); break;
                    case "trust": Send(new MsgTrustBtn { Seat = (SitDirection)int.Parse(a[2]), IsTrust = a[3] == "1" }); break;
                    case "pig": Send(new MsgFlowerPig { IsPig = a[2] == "1" }); break;
                    case "score": Send(new MsgBaseScore { Score = uint.Parse(a[2]) }); break;
                    case "settle": m_Wall.Clear(); Settle(); break;
                    case "oper": // oper peng|gang|hu...: the grab offer on the last discard, now
                        var flag = a.Skip(2).Aggregate((MjBaseDef)0, (f, w) => f | (w == "peng" ? MjBaseDef.MJ_PLAY_PENG : w == "gang" ? MjBaseDef.MJ_PLAY_GANG_ZHI : w == "hu" ? MjBaseDef.MJ_PLAY_HU : 0));
                        Send(new MsgMjOperFlag { Flag = flag, PlayedCard = m_LastCard, OperCards = new Dictionary<MjBaseDef, MjUICardList> { { MjBaseDef.MJ_MAX_USER, new MjUICardList(new[] { m_LastCard }) } } });
                        m_Waiting = true; break;
                    case "grab": // grab peng|gang|an|hu SEAT [FROM [CARD]]
                        seat = num(3, m_Self); from = num(4, from); card = a.Length > 5 ? cards(5)[0] : m_LastCard;
                        var type = a[2] == "peng" ? MjBaseDef.MJ_GRABTYPE_PENG : a[2] == "gang" ? MjBaseDef.MJ_MAX_USER : a[2] == "an" ? MjBaseDef.MJ_GRABTYPE_GANG_AN : MjBaseDef.MJ_GRABTYPE_HU;
                        Send(new MsgMjPlayGrab { OperTurn = (SitDirection)seat, DestTurn = (SitDirection)from, OperID = type, OperCard = card,
                            OperCardList = Enumerable.Repeat(card, type == MjBaseDef.MJ_GRABTYPE_PENG ? 3 : type == MjBaseDef.MJ_GRABTYPE_HU ? 1 : 4).ToArray() }); break;
                    case "ting": Send(new MsgChaTing { TingHuCardList = Ting(m_Hands[m_Self], cards(2)) }); break; // ting [CARD...]
                    case "tingplay": // tingplay [PLAY HU...]: for each discard its winning tiles
                        Send(new MsgChaTingWhenPlayCard { TingPlayCardList = (a.Length > 2 ? cards(2).Take(1) : m_Hands[m_Self].Distinct()).Select(c => new TingBaseInfo { CanPlayCard = c,
                            CanHuCardList = Ting(m_Hands[m_Self].Where((x, k) => k != m_Hands[m_Self].IndexOf(c)).ToList(), cards(3)) }).Where(t => t.CanHuCardList.Length > 0).ToArray() }); break;
                    case "hu": // hu SEAT [FROM [CARD]]: FROM = SEAT is a self-drawn win
                        for (int i = 0; i < 4; i++) if (i != seat && (from == seat || from == i)) { m_Scores[i] -= 6; m_Scores[seat] += 6; }
                        Send(new MsgUserHu { EndType = 0, HuRstList = Results(card, true, from == seat ? -1 : from), CardHand = Hands(), CardPiles = Piles() });
                        if (seat == m_Self) { m_Won = true; AutoPlay(); }
                        break;
                    case "hucards": // hucards SEAT [FROM [CARD...]]
                        Send(new MsgHuCardInfo { Idx = (SitDirection)seat, HuCardList = (a.Length > 4 ? cards(4) : new[] { m_LastCard }).Select(c => new MjHuBaseData { Idx = (SitDirection)from, Fan = 1, Card = c }).ToArray() }); break;
                    case "check": Send(Wire.With(new MsgCheckHandCards(), "m_Idx", (byte)seat)); break; // check [SEAT]
                    case "choose": // choose SEAT [C C C]: the seat's three tiles of one suit leave its hand
                        var three = a.Length > 3 ? cards(3) : m_Hands[seat].GroupBy(x => (int)x / 10).First(g => g.Count() >= 3).Take(3).ToArray();
                        foreach (var c in three) m_Hands[seat].Remove(c);
                        Send(new MsgChooseCards { Idx = (SitDirection)seat, ChooseCards = three }); break;
                    case "changed": // changed [C C C]: the three tiles the user gets (from the wall when not given)
                        var got = a.Length > 2 ? cards(2) : Take(3).ToArray();
                        m_Hands[m_Self].AddRange(got);
                        Send(Wire.With(new MsgShowChangeCard { ChangedCards = got }, "m_Idx", (byte)m_Self)); break;
                    case "changedice": Send(new MsgDiceChangeCard { Dice1 = byte.Parse(a[2]), Dice2 = byte.Parse(a[3]) }); break;
                    case "piaolist": Send(new PiaoValuesMsg { PiaoList = a.Skip(2).Select(byte.Parse).ToArray() }); break; // piaolist V...
                    case "piao": Send(new PlayerPiaoMsg { Idx = (SitDirection)seat, PiaoVal = byte.Parse(a[3]) }); break; // piao SEAT V
                    case "reconnect": Snapshot(); break;
                    case "chat": m_Srv.Send(m_User, new WPServer_HALL_UserChat(Uid(seat), string.Join(" ", a.Skip(3)), 0, 0, 0), "dwUserID dwToUserID byChatType byColor strChat"); break; // chat SEAT TEXT
                    case "face": m_Srv.Send(m_User, Wire.With(new WPServer_SayIcon(), "dwUserID", Uid(seat), "iIconMainID", num(3, 0)), "dwUserID iIconMainID iIconSubID"); break; // face SEAT N
                    case "kick": m_Srv.Send(m_User, Wire.With(new WPServer_YouLeftRoom(), "byRequest", 0), "byRequest"); break;
                    default: return "table: stack offer oper grab ting tingplay hu hucards check choose changed changedice dice piaolist piao wall trust pig score reconnect chat face kick settle";
                }
                return "sent " + a[1];
            }
        }
    }
}
