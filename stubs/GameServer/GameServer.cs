// Stand-in for the game's servers (center/proxy/hall, register, room): one TCP server on 127.0.0.1 that answers
// each request of the client's jobs with the project's own message classes, from a small in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Eldeto.Common;

namespace GameServerStandIn
{
    /// <summary>
    /// Serves as an in-memory game server on a loopback TCP port. Start() opens the listener, then
    /// runs an accept thread, and each client gets its own read thread. That thread unframes
    /// packets and sends each one through Handle to the reply registered with On under main
    /// &lt;&lt; 8 | sub. On decodes typed requests with the field lists in RequestFields, logs them
    /// to Received, and replies through Send, which frames each message under its Dicts ids. The
    /// Commands entries change shared state for tests: refuse answers the next room entry with an
    /// error, heart holds heartbeat replies, and drop shuts every socket.
    /// </summary>
    public class GameServer
    {
        public int Port { get; private set; }
        public ushort GameId = 270;
        public bool Verbose;
        public readonly List<(byte Main, byte Sub, object Msg)> Received = new List<(byte, byte, object)>();
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public readonly List<Room> Rooms = new List<Room>();
        public readonly List<Client> Clients = new List<Client>();
        /// <summary> Commands of the stdin loop and of Command(line), by name; each gets the words of the line. </summary>
        public readonly Dictionary<string, Func<string[], string>> Commands = new Dictionary<string, Func<string[], string>>();
        /// <summary> The mahjong table (Table.cs): seats the user with robots and runs the hand. </summary>
        public Table Table { get; private set; }
        /// <summary> The hall side screens' requests and web pages (SideScreens.cs). </summary>
        public SideScreens Side { get; private set; }
        /// <summary> Shop, gems and user data (Shop.cs), tasks (Tasks.cs), rank lists (Ranks.cs); props (Bag.cs) and VIP (Vip.cs) go with the shop. </summary>
        public Shop Shop { get; private set; }
        public Tasks Tasks { get; private set; }
        public Ranks Ranks { get; private set; }
        /// <summary> The match server (Match.cs): sign-ups, the running match's life and revives. </summary>
        public Match Match { get; private set; }

        private readonly Dictionary<int, Func<Client, byte[], object>> m_handlers = new Dictionary<int, Func<Client, byte[], object>>();
        private TcpListener m_listener;
        private uint m_nextUserId = 10001;
        private int m_refuse; // `refuse N [text]`: the next (8,96) is answered with iRet N
        private string m_refuseText;
        private bool m_heart = true; // `heart off`: heart beats are held (a stalled line: the client's signal falls), `heart on` answers them
        private readonly List<(Client, object)> m_held = new List<(Client, object)>();

        public static GameServer Start(int port = 0)
        {
            var s = new GameServer();
            s.m_listener = new TcpListener(IPAddress.Loopback, port);
            s.m_listener.Start();
            s.Port = ((IPEndPoint)s.m_listener.LocalEndpoint).Port;
            var t = new Thread(s.AcceptLoop);
            t.IsBackground = true;
            t.Start();
            return s;
        }

        private GameServer()
        {
            AddAccount("test", "123456", "测试玩家");
            Rooms.Add(new Room { ServerId = 101, Name = "新手场", LevelFlag = 0x08, Users = 12, LowLimit = 1000, BaseScore = 10 });
            Rooms.Add(new Room { ServerId = 102, Name = "初级场", LevelFlag = 0x10, Users = 30, LowLimit = 5000, BaseScore = 50 });
            Rooms.Add(new Room { ServerId = 103, Name = "中级场", LevelFlag = 0x20, Users = 8, LowLimit = 20000, BaseScore = 200 });
            Rooms.Add(new Room { ServerId = 104, Name = "高级场", LevelFlag = 0x40, Users = 3 });

            On(2, 4, null, (c, r) => ProxyRet(c));
            On(2, 8, null, (c, r) => ProxyRet(c));
            On(3, 1, null, (c, r) => Send(c, new WPServer_ProxyReg_Ret(), "iRes"));
            On(3, 5, typeof(WPServer_Login), Login);
            On(3, 15, typeof(WPServer_Login_MD5), Login);
            On(3, 145, typeof(WPServer_Heart_Rate), (c, r) => { lock (m_held) if (m_heart) Send(c, r, "byRequest"); else m_held.Add((c, r)); });
            On(5, 7, typeof(WRServer_Register_TGIDFast), FastRegister);
            On(8, 96, typeof(WPServer_EnterRoomReq), EnterRoom);
            On(3, 141, null, (c, r) => GsUsers(c));
            On(3, 102, null, (c, r) => Send(c, Wire.With(new WPServer_CommonInfo_Res(), "iUserID", Uid(c), "iMoney", c.Account?.Money ?? 0, "iScore", c.Account?.Score ?? 0),
                "iRes iUserID iMoney iBankMoney iScore iWin iLose iDraw iRunAway iDrop"));
            On(3, 104, null, (c, r) => Send(c, Wire.With(new WPServer_GameCustomerInfo_Resp(), "iUserID", Uid(c), "byState", 2 | 8), "iUserID byState strInfo"));
            On(3, 125, null, (c, r) => Send(c, Wire.With(new WP_WPServer_RespExtraInfo(), "userID", Uid(c)), "userID i64Honour iUserData0 iUserData1 iUserData2 iUserData3"));
            On(3, 191, null, (c, r) => Send(c, Wire.With(new WP_WPServer_ServerTimeResp(), "timesec", Utils.NowSeconds), "timesec"));
            On(3, 121, null, (c, r) => Send(c, Wire.With(new WPServer_Get_BindInfo_Res_2(), "userId", Uid(c)), "res userId iNum _list"));
            On(8, 35, null, (c, r) => Send(c, LoginInfo(new WPServer_GetLoginInfo_Resp(), c.Account), LoginInfoFields));
            On(5, 38, null, (c, r) => Send(c, LoginInfo(new WRServer_GetRegInfo_Resp(), null), LoginInfoFields));
            On(5, 9, typeof(WRServer_Register_Quickly), (c, r) => Send(c, Register(r, "strLoginName", "strNickName", "strPassword"), "iRes strFailInfo"));
            On(5, 20, typeof(WRServer_NewGameReg_Req), (c, r) =>
            {
                WRServer_RegisterQuickly_Res res = Register(r, "strLoginName", "strNickName", "strPassword");
                Account a = res.iRes == 0 ? Accounts[Wire.Str(r, "strLoginName")] : null;
                Send(c, Wire.With(new WRServer_NewGameReg_Resp(), "res", res.iRes, "strFailInfo", res.FailInfo, "reqUser", a?.UserId ?? 0, "strLoginName", a?.Name ?? "", "strNickName", a?.NickName ?? ""),
                    "res strFailInfo sex reqUser strLoginName strNickName strStrEx0 strStrEx1 userData0 userData1 userData2 userData3");
            });
            On(5, 32, typeof(WRServer_Reg_Req), (c, r) =>
            {
                if (Wire.Str(r, "strLoginName") == "") Wire.Set(r, "strLoginName", "user" + m_nextUserId);
                WRServer_RegisterQuickly_Res res = Register(r, "strLoginName", "strNickName", "strPassword");
                Account a = res.iRes == 0 ? Accounts[Wire.Str(r, "strLoginName")] : null;
                Send(c, Wire.With(new WRServer_Reg_Resp(), "iRes", res.iRes, "strFailInfo", res.FailInfo, "userId", a?.UserId ?? 0, "strPswMD5", a == null ? "" : CSecurity.GetEncodePassword(a.Password),
                    "strNickName", a?.NickName ?? "", "strLoginName", a?.Name ?? ""), "iRes strFailInfo userId strPswMD5 strNickName strLoginName iBindMn userData0 userData1 userData2");
            });
            On(5, 46, null, (c, r) => Send(c, new WRServer_Verification_Account_Resp(), "result strFailInfo userData0 userData1 userData2 userData3 strExtentInfo"));
            On(5, 16, null, (c, r) => Send(c, new WRServer_CheckCode_Common_Res(), "iRes strFailInfo"));
            On(5, 18, null, (c, r) => Send(c, Wire.With(new WRServer_NewPassWord_Common_Res(), "strInfo", "新密码已通过短信发送"), "iRes strInfo"));

            Table = new Table(this);
            Side = new SideScreens(this);
            Shop = new Shop(this); Tasks = new Tasks(this); Ranks = new Ranks(this, Shop); Vip.Register(this); Bag.Register(this, Shop);
            Match = new Match(this); new Rewards(this); // match server (Match.cs), award room and rewards (Rewards.cs)
            Commands["help"] = a => string.Join(" ", Commands.Keys.OrderBy(k => k));
            Commands["port"] = a => Port.ToString();
            Commands["accounts"] = a => string.Join(" ", Accounts.Values.Select(x => x.Name + ":" + x.UserId));
            Commands["adduser"] = a => AddAccount(a[1], a[2], a.Length > 3 ? a[3] : a[1]).UserId.ToString();
            Commands["rooms"] = a => string.Join("\n", Rooms.Select(r => r.ServerId + " " + r.Name + " limit " + r.LowLimit + ":" + string.Concat(ClientList().Where(c => c.Room == r && c.Account != null).Select(c => " " + c.Account.Name))));
            Commands["received"] = a => { lock (Received) return string.Join(" ", Received.Select(x => x.Main + "," + x.Sub)); };
            Commands["refuse"] = a => { m_refuse = a[1] == "off" ? 0 : int.Parse(a[1]); m_refuseText = string.Join(" ", a.Skip(2)); return m_refuse == 0 ? "entering rooms" : "refusing the next room entry: " + m_refuse; };
            Commands["heart"] = a =>
            {
                lock (m_held)
                {
                    m_heart = a.Length < 2 || a[1] != "off";
                    if (!m_heart) return "heart beats held";
                    foreach (var (c, r) in m_held) Send(c, r, "byRequest");
                    m_held.Clear();
                }
                return "heart beats answered";
            };
            Commands["drop"] = a => { foreach (Client c in ClientList()) c.Socket.Shutdown(SocketShutdown.Both); return "dropped"; };
        }

        private static readonly Dictionary<int, string> RequestFields = new Dictionary<int, string>
        {
            { 3 << 8 | 5, "wLoginType psw name szBindCode szMachineNumber" },
            { 3 << 8 | 15, "wLoginType psw name szBindCode szMachineNumber" },
            { 3 << 8 | 145, "byRequest" },
            { 5 << 8 | 7, "strTGID strPassword strIDNumber strRealName" },
            { 8 << 8 | 96, "m_dwIP m_dwPort m_wGameID userID serverID userID_dynamic name psw" },
            { 5 << 8 | 9, "strTGID bSex strLoginName strNickName strPassword" },
            { 5 << 8 | 20, "strLoginName strNickName strPassword" },
            { 5 << 8 | 32, "strLoginName strNickName strPassword" },
        };

        /// <summary> Answers (main, sub); a request type is read from the body with RequestFields first. </summary>
        public void On(byte main, byte sub, Type request, Action<Client, object> reply)
        {
            int key = main << 8 | sub;
            m_handlers[key] = (c, body) =>
            {
                object req = request == null ? body : Wire.Read(request, body, RequestFields[key]);
                lock (Received) Received.Add((main, sub, req));
                reply(c, req);
                return req;
            };
        }

        public string Command(string line)
        {
            string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Func<string[], string> f;
            if (a.Length == 0) return "";
            if (!Commands.TryGetValue(a[0], out f)) return "unknown command: " + a[0];
            try { return f(a); }
            catch (Exception e) { return "error: " + e.Message; }
        }

        public void Stop()
        {
            m_listener.Stop();
            foreach (Client c in ClientList()) c.Socket.Close();
        }

        public Account AddAccount(string name, string password, string nick)
        {
            lock (Accounts)
            {
                var a = new Account { UserId = m_nextUserId++, Name = name, Password = password, NickName = nick };
                Accounts[name] = a;
                return a;
            }
        }

        public List<Client> ClientList()
        {
            lock (Clients) return Clients.ToList();
        }

        /// <summary> Sends msg to c under its Dicts ids, its fields in the given order. </summary>
        public void Send(Client c, object msg, string fields)
        {
            Pub.TMsgIds ids;
            if (!Dicts.Singleton.GetMsgIds(msg.GetType().FullName, out ids)) throw new ArgumentException("not in Dicts: " + msg.GetType());
            byte[] body = Wire.Write(msg, fields);
            if (Verbose) Console.WriteLine("server -> {0},{1} {2}", ids.idMain, ids.idSub, msg.GetType().Name);
            c.Send(SyComPacker.Frame(ids.idMain, ids.idSub, body, body.Length));
        }

        private void AcceptLoop()
        {
            while (true)
            {
                Socket s;
                try { s = m_listener.AcceptSocket(); }
                catch (Exception) { return; }
                var c = new Client(s);
                lock (Clients) Clients.Add(c);
                var t = new Thread(() => ReadLoop(c));
                t.IsBackground = true;
                t.Start();
            }
        }

        private void ReadLoop(Client c)
        {
            byte[] buf = new byte[64 * 1024];
            int len = 0;
            try
            {
                int n;
                while ((n = c.Socket.Receive(buf, len, buf.Length - len, SocketFlags.None)) > 0)
                {
                    len += n;
                    foreach (byte[] frame in SyComPacker.Unframe(buf, ref len)) Handle(c, frame);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            lock (Clients) Clients.Remove(c);
            c.Socket.Close();
        }

        private void Handle(Client c, byte[] frame)
        {
            MsgHead h = MsgHead.Unpack(frame);
            byte[] body = new byte[frame.Length - Pub.MSG_HEAD_SIZE];
            Array.Copy(frame, Pub.MSG_HEAD_SIZE, body, 0, body.Length);
            if (Verbose) Console.WriteLine("server <- {0},{1}", h.idMain, h.idSub);
            Func<Client, byte[], object> f;
            try
            {
                if (m_handlers.TryGetValue(h.idMain << 8 | h.idSub, out f)) f(c, body);
                else lock (Received) Received.Add((h.idMain, h.idSub, body));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("server: {0},{1}: {2}", h.idMain, h.idSub, e);
            }
        }

        private uint LocalIp(Client c)
        {
            return BitConverter.ToUInt32(((IPEndPoint)c.Socket.LocalEndPoint).Address.MapToIPv4().GetAddressBytes(), 0);
        }

        #region replies
        private void ProxyRet(Client c)
        {
            var ret = new WCServer_Client_Request_Proxy_Ret { iRes = 0, localIP = LocalIp(c), localPort = (ushort)Port };
            Send(c, ret, "iRes localIP localPort");
        }

        private void Login(Client c, object r)
        {
            var req = (WPServer_Login)r;
            Account a;
            lock (Accounts) Accounts.TryGetValue(req.Name, out a);
            string psw = req.Password;
            int res = a == null ? (int)WPServer_Login_Ret._RES.UNKNOW_USERID
                : psw == a.Password || psw == CSecurity.GetEncodePassword(a.Password) ? 0 : (int)WPServer_Login_Ret._RES.INVALID_PASSWORD;
            SendServerList(c, res == 0);
            var ret = new WPServer_Login_Ret { iRes = res };
            if (res != 0)
            {
                ret.dwRetVal = (uint)(a == null ? WPServer_Login_Ret._RES2.MS_LOGIN_FAIL_ACCOUNT : WPServer_Login_Ret._RES2.MS_LOGIN_FAIL_PASSWORD);
                ret.FailInfo = a == null ? "用户名不存在!" : "密码错误!";
            }
            Send(c, ret, "iRes dwRetVal szFailInfo");
            if (res != 0) return;
            c.Account = a;
            Client seated = Table.Seated(a); // logged in again while seated at a hand: back to that table (3,51)
            if (seated != null) { c.Room = seated.Room; c.Table = seated.Table; c.Chair = seated.Chair; }
            var ud = new WPServer_Login_UserData { _userID = a.UserId, serverID = seated != null ? seated.Room.ServerId : 0u, userLogo = a.Logo, bSex = a.Sex, eMoney = a.Money, eGold = a.Gold };
            Wire.SetStr(ud, "strNickName", a.NickName);
            Send(c, ud, "_userID serverID dynamic_userID _bf_Sex_Type userLogo wLoginType eMoney wSort bIsBindMac strNickName lTotalTime"
                + " dwBeginExperience dwThisExperience dwCurrExperience dwDegreeID iCharms bySerialNumberJY byBFSessionID iReliveTime eBankMoney eGold eBankGold");
            if (seated != null) Send(c, Wire.With(new WP_WPServe_CutUser_Return(), "roomID", c.Table, "roomStation", c.Chair), "roomID roomStation");
        }

        /// <summary> (3,33) always (the login step waits for it), and on success (3,79), (3,142) and (3,130). </summary>
        private void SendServerList(Client c, bool full)
        {
            var list = new WPServer_ServerListRet();
            var ex = new WPServer_ServerListEXRet();
            var limits = new WPServer_ScoreLimit();
            int n = full ? Math.Min(12, Rooms.Count) : 0;
            list.count = ex.bSize = (byte)n;
            limits.wUserNum = (ushort)n;
            for (int i = 0; i < n; i++)
            {
                Room r = Rooms[i];
                var node = new ServerNode { dwIP = LocalIp(c), dwPort = (uint)Port, wUsers = r.Users, wMaxUsers = 400, wFlagId = 1, wActID = r.ServerId, wGameID = GameId };
                Wire.SetStr(node, "strName", r.Name);
                Wire.Write(node, "dwIP dwPort wUsers wMaxUsers wFlagId wActID wGameID strName").CopyTo(list.listInfo, i * ServerNode._SIZE);
                var nodeEx = new ServerNodeEX { wServerID = r.ServerId, byLevelFlag = r.LevelFlag };
                Wire.Write(nodeEx, "wServerID byLevelFlag byUserData dwUserData0 nnRuleId bBoxSn bUserData22 wUserData23").CopyTo(Wire.Bytes(ex, "listInfo"), i * ServerNodeEX._SIZE);
                Wire.Write(new ST_GameScoreLimit { serverID = r.ServerId, iLowLimit = r.LowLimit, iHighLimit = int.MaxValue }, "serverID iLowLimit iHighLimit").CopyTo(limits.listInfo, i * ST_GameScoreLimit._SIZE);
            }
            Send(c, list, "count listInfo");
            if (!full) return;
            Send(c, ex, "bSize listInfo");
            GsUsers(c);
            Send(c, limits, "wUserNum listInfo");
        }

        private void GsUsers(Client c)
        {
            var resp = new WPServer_GSUser_Resp { iGameID = GameId, iNodeNum = Rooms.Count };
            for (int i = 0; i < Rooms.Count; i++)
                Wire.Write(new GS_NUM_NODE { iServerID = Rooms[i].ServerId, iUserNum = Rooms[i].Users }, "iServerID iUserNum").CopyTo(resp.listInfo, i * 8);
            Send(c, resp, "iGameID iNodeNum listInfo");
        }

        private const string LoginInfoFields = "userId strNickName strPswMD5 strLoginName strMobileNumber gameID bAccountChanged bNickNameChanged bPasswordChanged"
            + " bSexChanged iBoundMachineNum iUserData0 iUserData1";

        private static uint Uid(Client c)
        {
            return c.Account == null ? 0 : c.Account.UserId;
        }

        /// <summary> The account data the hall (8,36) or the register server (5,39: none bound to the machine) gives. </summary>
        private object LoginInfo(object msg, Account a)
        {
            return Wire.With(msg, "userId", a?.UserId ?? 0, "strNickName", a?.NickName ?? "", "strLoginName", a?.Name ?? "", "gameID", GameId);
        }

        /// <summary> A new account from the request's name, nickname and password fields; fails when the name is taken. </summary>
        private WRServer_RegisterQuickly_Res Register(object req, string name, string nick, string psw)
        {
            var res = new WRServer_RegisterQuickly_Res();
            string n = Wire.Str(req, name);
            lock (Accounts)
            {
                if (n == "" || Accounts.ContainsKey(n)) return Wire.With(res, "iRes", 1, "strFailInfo", n == "" ? "用户名不能为空!" : "用户名已存在!");
                AddAccount(n, Wire.Str(req, psw), Wire.Str(req, nick) == "" ? n : Wire.Str(req, nick));
            }
            return res;
        }

        private void FastRegister(Client c, object r)
        {
            Account a;
            lock (Accounts)
            {
                string name = "GOLD_" + m_nextUserId;
                a = AddAccount(name, Wire.Str(r, "strPassword"), "游客" + m_nextUserId);
            }
            var res = new WRServer_Register_TGIDFast_Res { iRes = 0, dwUserID = a.UserId };
            Wire.Set(res, "bSex", a.Sex);
            Wire.SetStr(res, "strLoginName", a.Name);
            Wire.SetStr(res, "strNickName", a.NickName);
            Send(c, res, "iRes strFailInfo bSex dwUserID strLoginName strNickName");
        }

        private void EnterRoom(Client c, object r)
        {
            var req = (WPServer_EnterRoomReq)r;
            Room room = Rooms.FirstOrDefault(x => x.ServerId == req.serverID);
            var resp = new WPServer_EnterRoomResp { iRet = m_refuse != 0 ? m_refuse : room == null || c.Account == null ? 1 : 0, userID = req.userID };
            if (resp.iRet == 0)
            {
                c.Room = room;
                c.Table = room.NextTable++;
                c.Chair = 1;
                resp.roomID = (byte)c.Table;
                resp.roomStation = c.Chair;
                resp.eMoney = c.Account.Money;
                resp.iScore = c.Account.Score;
                resp.bSex = c.Account.Sex;
                Wire.SetStr(resp, "strName", c.Account.NickName);
            }
            Wire.SetStr(resp, "strRetInfo", resp.iRet == 0 ? "进入房间成功" : m_refuse != 0 ? m_refuseText : "房间不存在!");
            m_refuse = 0;
            Send(c, resp, "iRet userID strMoneyName sReadyTimeOut bPopMatchMsg iTableGameFee iconfig1 iconfig2 iconfig3 iconfig4 iconfig5 iconfig6"
                + " iconfig7 iconfig8 iScore eMoney dwRight iTotal iWin iLose bRunAway Cut iMinScore wDifScore bHasBankPsw bMaxCut bMaxRunAway"
                + " eBankValue i64Honour iRoomRole bCutReturn bRoomType bState roomID roomStation bSex strName strRetInfo iSvrID_InOtherGS"
                + " eUD1 eUD2 eUD3 eUD4 eUD5 eUD6 eUD7 eUD8");
            if (resp.iRet != 0) return;
            var me = new WP_WPServe_UserComeInRoomEX { _userID = c.Account.UserId, roomID = c.Table, roomStation = c.Chair, bSex = c.Account.Sex, Money = c.Account.Money, iScore = c.Account.Score };
            Wire.SetStr(me, "strNickName", c.Account.NickName);
            Send(c, me, "_userID roomID roomStation bSex bRunAway bCut Money iScore dwWinNum dwLoseNum dwTotalNum strNickName i64Honour"
                + " iPlayerStatus iUserData1 iUserData2 iUserData3");
        }
        #endregion
    }
}
