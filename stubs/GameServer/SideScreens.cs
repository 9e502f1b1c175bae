// Stand-in for the game's servers: the hall side screens' requests (user info and its completion award, head, password, VIP nickname, real name,
// notices, broadcasts, horn chat and bag exchanges) and their web pages (feedback, web messages), from the accounts it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Eldeto.Common;

namespace GameServerStandIn
{
    public class SideScreens
    {
        private readonly GameServer m_game;
        /// <summary> Notices sent on (3,108): title, body, show type (0 dialog, 1 marquee). </summary>
        public readonly List<(string Title, string Body, byte Show)> Notices = new List<(string, string, byte)>();
        public readonly Dictionary<uint, string> RealNames = new Dictionary<uint, string>();
        public readonly List<string> Feedback = new List<string>();
        public readonly List<string> Chats = new List<string>();
        /// <summary> Bag exchanges asked on (3,194): prop id and what the form sent ("tel|@|name|@|address"). </summary>
        public readonly List<(int Id, string Param)> Exchanges = new List<(int, string)>();
        /// <summary> The award for completing the user info, sent on (3,155): type (3 = gold coins), id, number. </summary>
        public readonly List<(int Type, int Id, int Num)> PerfectAward = new List<(int, int, int)> { (3, 0, 1000) };

        public SideScreens(GameServer game)
        {
            m_game = game;
            Notices.Add(("系统公告", "欢迎来到血流成河!", 0));
            On(3, 112, typeof(WPServer_Modify_Info), ModifyFields, (c, r) => Modify(c, r, new WPServer_Modify_Info_Res()));
            On(8, 39, typeof(WPServer_Modify_Info_Req), ModifyFields, (c, r) => Modify(c, r, new WPServer_Modify_Info_Resp()));
            On(3, 251, typeof(WPServer_VipModify_NickNameReq), "dwUserID iOpt szNickName", VipNickName);
            On(8, 32, typeof(WPServer_ResetPSW_Req), "dwUserID strPassword strPasswordOldMD5", ResetPassword);
            On(8, 92, typeof(WPServer2_RealName_Req), "strRealName strIdCard userId userData0 userData1 userData2 userData3 strExtentInfo", RealName);
            On(3, 108, typeof(WPServer_Notice_Req), "iUserID iGameID iCurIndex iVersion", (c, r) => SendNotices(c));
            On(3, 194, typeof(WPServer_UseItemReqWithStr), "iItemID strParam", UseItemWithStr);
            m_game.On(3, 153, null, (c, r) => ChangeLogo(c, Shop.Int(r, 0)));
            m_game.On(3, 155, null, (c, r) => m_game.Send(c, Lists.Fill(Wire.With(new WPServer_PerfectAwardInfo_Resp(), "iNum", PerfectAward.Count), "strData",
                PerfectAward.Select(a => Lists.Unit(a.Type, a.Id, a.Num)).ToList()), "iNum strData"));
            game.Commands["notice"] = a =>
            {
                Notices.Add((a[2], string.Join(" ", a.Skip(3)), (byte)(a[1] == "marquee" ? 1 : 0)));
                foreach (Client c in game.ClientList().Where(x => x.Account != null)) SendNotices(c, true);
                return "notice " + Notices.Count;
            };
            game.Commands["broadcast"] = a => Broadcast((byte)Array.IndexOf(new[] { "system", "horn", "user" }, a[1]), string.Join(" ", a.Skip(2)), 0);
            game.Commands["realname"] = a => string.Join(" ", RealNames.Select(x => x.Key + ":" + x.Value));
            game.Commands["feedback"] = a => string.Join("\n", Feedback);
        }

        private const string ModifyFields = "dwUserID bSex strLoginName strNickName strPassWord strPassWordOld";

        private void On(byte main, byte sub, Type request, string fields, Action<Client, object> reply)
        {
            m_game.On(main, sub, null, (c, body) => reply(c, Wire.Read(request, (byte[])body, fields)));
        }

        private static bool PasswordIs(Account a, string psw)
        {
            return psw == a.Password || psw == CSecurity.GetEncodePassword(a.Password);
        }

        /// <summary> Changes what the request names (login name of a guest, nickname, sex, password with the old one). </summary>
        private void Modify(Client c, object r, WPServer_Modify_Info_Res res)
        {
            Account a = c.Account;
            string name = Wire.Str(r, "strLoginName"), nick = Wire.Str(r, "strNickName"), psw = Wire.Str(r, "strPassWord");
            string fail = a == null ? "未登录!" : psw != "" && !PasswordIs(a, Wire.Str(r, "strPassWordOld")) ? "原密码错误!"
                : name != "" && m_game.Accounts.ContainsKey(name) ? "用户名已存在!" : null;
            if (fail == null)
            {
                int step = 8;
                lock (m_game.Accounts)
                {
                    if (name != "") { m_game.Accounts.Remove(a.Name); a.Name = name; m_game.Accounts[name] = a; step |= 2; }
                }
                if (nick != "") { a.NickName = nick; step |= 4; }
                if (psw != "") { a.Password = psw; step |= 16; }
                a.Sex = ((WPServer_Modify_Info)r).bSex;
                res.byStep = (byte)step;
            }
            else Wire.With(res, "iRes", 1, "strFailInfo", fail);
            m_game.Send(c, res, "byStep iRes strFailInfo");
        }

        private void VipNickName(Client c, object r)
        {
            string nick = Wire.Str(r, "szNickName");
            bool ok = c.Account != null && nick != "";
            if (ok) c.Account.NickName = nick;
            m_game.Send(c, Wire.With(new WPServer_VipModify_NickNameResp(), "iResult", ok ? 0 : 1, "szFailInfo", ok ? "" : "昵称不能为空!"), "iOpt iResult szFailInfo");
        }

        /// <summary> Sets a password from the MD5 of the old one; iRes 1 = done. </summary>
        private void ResetPassword(Client c, object r)
        {
            Account a = c.Account;
            bool ok = a != null && PasswordIs(a, Wire.Str(r, "strPasswordOldMD5"));
            if (ok) a.Password = Wire.Str(r, "strPassword");
            m_game.Send(c, Wire.With(new WPServer_ResetPSW_Resp(), "dwUserID", a?.UserId ?? 0, "iRes", ok ? 1 : 0), "dwUserID iRes");
        }

        /// <summary> An empty name asks whether the user is checked (iRes 0 = yes); else the name and ID are kept. </summary>
        private void RealName(Client c, object r)
        {
            uint uid = c.Account?.UserId ?? 0;
            string name = Wire.Str(r, "strRealName"), id = Wire.Str(r, "strIdCard");
            string fail = uid == 0 ? "未登录!" : name == "" ? (RealNames.ContainsKey(uid) ? null : "未实名认证")
                : RealNames.ContainsKey(uid) ? "您已实名认证过了" : id.Length != 18 ? "身份证号码无效" : null;
            if (fail == null && name != "") RealNames[uid] = name + "|" + id;
            m_game.Send(c, Wire.With(new WPServer2_RealName_Resp(), "iRes", fail == null ? 0 : 1, "strFailInfo", fail ?? ""),
                "iRes strFailInfo userData0 userData1 userData2 userData3 strExtentInfo");
        }

        /// <summary> Two notices a packet (head 0x02, body 0x04, tail 0x08): all as the answer to the request (source type 0), or the
        /// newest one pushed (source type 1: the hall shows it at once, a marquee scrolls). </summary>
        private void SendNotices(Client c, bool pushed = false)
        {
            int first = pushed ? Notices.Count - 1 : 0;
            for (int i = first; i < Notices.Count || i == first; i += 2)
            {
                var ms = new MemoryStream();
                for (int j = i; j < Math.Min(i + 2, Notices.Count); j++)
                {
                    var node = Wire.With(new WP_Notice_Node(), "iIndex", j, "iNoticeId", j + 1, "byShowType", Notices[j].Show, "bySendType", pushed ? 1 : 0,
                        "strTime", DateTime.Now.ToString("yyyy-MM-dd"), "strTitle", Notices[j].Title, "strBody", Notices[j].Body);
                    byte[] b = Wire.Write(node, "iIndex iNoticeId bySendType byShowType byUserData0 byUserData1 strTime strTitle strBody");
                    ms.Write(b, 0, b.Length);
                }
                var resp = Wire.With(new WPServer_Notice_Resp(), "flag", (i == first ? 2 : 4) | (i + 2 >= Notices.Count ? 8 : 0),
                    "bNum", Math.Min(2, Notices.Count - i), "iUserID", c.Account?.UserId ?? 0);
                ms.ToArray().CopyTo(Wire.Bytes(resp, "buff"), 0);
                m_game.Send(c, resp, "flag bNum iUserID buff");
            }
        }

        /// <summary> (3,107) to every logged-in client; type 0 system, 1 horn, 2 to one user. </summary>
        public string Broadcast(byte type, string text, uint from)
        {
            var msg = Wire.With(new WPServer_BroadcastEX_Msg(), "byChatType", type, "iTime", (int)Utils.NowSeconds, "iUserData0", (int)from, "strInfo", text);
            foreach (Client c in m_game.ClientList().Where(x => x.Account != null)) m_game.Send(c, msg, "byChatType iTime iUserData0 iUserData1 strInfo");
            return "broadcast " + type;
        }

        /// <summary> A horn (bugle) from the user's bag: its text goes out to everyone as a horn broadcast. A prop with an
        /// exchange target is exchanged: kept with the form's text, answered (3,183) (0 done, 3 none left). </summary>
        private void UseItemWithStr(Client c, object r)
        {
            string text = Wire.Str(r, "strParam");
            int id = ((WPServer_UseItemReqWithStr)r).iItemID, n = 0;
            bool exchange = Bag.Target(id) != 0;
            if (c.Account == null || id != (int)ENUM_PROPS_ID.BUGLE && !exchange) return;
            Wallet w = m_game.Shop.Of(c);
            lock (w) if (w.Items.TryGetValue(id, out n) && n > 0) w.Items[id] = n - 1;
            if (exchange) m_game.Send(c, Wire.With(new WPServer_UseItemResp(), "iItemID", id, "iResult", n > 0 ? 0 : 3), "iItemID iResult");
            if (n <= 0) return;
            Bag.Update(m_game, c, w, id);
            if (exchange) { lock (Exchanges) Exchanges.Add((id, text)); return; }
            Chats.Add(text);
            Broadcast(1, c.Account.NickName + ": " + text, c.Account.UserId);
        }

        /// <summary> (3,153): the head is kept and answered (3,154), iResult 0 = done (the client then asks the user data again). </summary>
        private void ChangeLogo(Client c, int logo)
        {
            if (c.Account != null) c.Account.Logo = (byte)logo;
            m_game.Send(c, Wire.With(new WPServer_ChangeLogo_Resp(), "iResult", c.Account != null ? 0 : 1, "iLogo", logo), "iResult iLogo");
        }

        /// <summary> The web pages of the side screens, or null: feedback (answers "1|" when it has a question) and web messages. </summary>
        public string Page(Uri url, string body)
        {
            string path = url.AbsolutePath;
            if (path.EndsWith("/feedback.aspx"))
            {
                var q = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
                if (!q.ContainsKey("question") || q["question"].Trim() == "") return "0|empty";
                lock (Feedback) Feedback.Add(q["question"]);
                return "1|ok";
            }
            if (path.EndsWith("/getMessageInfo.aspx"))
            {
                var sb = new System.Text.StringBuilder("<messages gameid=\"" + System.Web.HttpUtility.ParseQueryString(url.Query)["gameid"] + "\">");
                for (int i = 0; i < Notices.Count; i++)
                    sb.AppendFormat("<message ChatID=\"{0}\" ChatTitle=\"{1}\" ChatBody=\"{2}\" ChatColor=\"ffffff\" StartDate=\"{3:yyyy-MM-dd}\"/>",
                        i + 1, WebUtility.HtmlEncode(Notices[i].Title), WebUtility.HtmlEncode(Notices[i].Body), DateTime.Now);
                return sb.Append("</messages>").ToString();
            }
            return null;
        }
    }
}
