/*
 * End-to-end xUnit tests that run the game client in a HostApp against an in-process GameServer
 * and WebServer held in static fields, so every test in the class shares one server and its
 * accounts. Each test logs in through Hall, drives the client with the host's text commands
 * (click, type, send, key, wait, show) or direct Ui actions, and polls with WaitFor until the
 * expected scene shows the expected text fragments. Results are checked on both sides: the show
 * output and client statics such as Props, PlayerPrefs and GameMain, and the server's Accounts,
 * Shop, Side and Received records. Several client statics outlive an app in the one process, so
 * tests reset them before or after use.
 */
using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The hall's side screens (user centre and head, password, real name, account switch, messages, horn, help, bag), driven through the host.
    public class SideTests
    {
        /// <summary>
        /// Created once for the class and never reset: accounts, wallets and received records carry
        /// over between tests and between the two logins of one test, hence one user name per test
        /// and the existence checks.
        /// </summary>
        static readonly GameServer Srv = Server();
        static readonly WebServer Web = WebServer.Start(Srv);
        /// <summary>
        /// Resolve runs before Server is read, and the web server is started on that same instance.
        /// </summary>
        static GameServer Server() { ServerLink.Resolve(null); return ServerLink.Server; }

        // Logs `user` in (made on the server when new) and waits for the hall.
        static HostApp Hall(string user, string psw = "123456", string data = null)
        {
            // Only a missing account is created, with the nickname made of the user name plus a
            // fixed suffix that the tests look for; an existing one keeps what earlier steps
            // saved.
            if (!Srv.Accounts.ContainsKey(user)) Srv.AddAccount(user, psw, user + "昵称");
            Props.MyProps = new System.Collections.Generic.List<Eldeto.Common.ItemData>(); // the last user's bag (static) until this user's arrives
            // A fresh temporary data directory per app unless data is given, so local client files
            // from one login are not seen by the next.
            var app = HostApp.Start(new HostSettings { Data = data ?? Path.Combine(Path.GetTempPath(), "side-tests-" + Guid.NewGuid().ToString("N")), Web = Web.Url });
            app.Run("wait 0.2");
            app.Run("type Login/input_name " + user);
            app.Run("type Login/input_password " + psw);
            app.Run("click Login/btn_login");
            // Returns only once the hall shows the uid line; otherwise WaitFor throws and the test
            // fails at login.
            WaitFor(app, "RoomChoose", "uid [ChangeUID]");
            return app;
        }

        // The hall's bag lists the props the server sent before it opened: once they are here, back to the hall from Help.
        static string Bag(HostApp app)
        {
            // Up to 100 pumps of 0.1 s, waiting until the bag has items and ItemList has entry 7,
            // the item the exchange test later asserts on.
            for (int i = 0; i < 100 && !(Props.MyProps.Count > 0 && Props.ItemList.ContainsKey(7)); i++) app.Pump(0.1);
            app.Run("click btn_help");
            WaitFor(app, "Help");
            app.Run("key Escape");
            // Returns the hall's show output once a description label with that text is shown.
            return WaitFor(app, "RoomChoose", "des label=\"复活卡\"");
        }

        static string WaitFor(HostApp app, string scene, params string[] texts)
        {
            string shown = "";
            // Up to 60 pumps of 0.2 s, about 12 s of pumped time. shown is only re-read when the
            // scene already matches, since && short-circuits, so the timeout message holds the
            // last output from the right scene or is empty. With no texts All is true and only the
            // scene is awaited.
            for (int i = 0; i < 60; i++)
            {
                app.Pump(0.2);
                if (Application.loadedLevelName == scene && texts.All((shown = app.Run("show")).Contains)) return shown;
            }
            throw new TimeoutException("scene " + Application.loadedLevelName + " never showed " + string.Join(", ", texts) + ":\n" + shown);
        }

        // Runs `send`/`type` commands (Ui for paths under "UI Root": the host's commands split at blanks), then returns the dialog's text and closes it.
        static string Dialog(HostApp app, params object[] commands)
        {
            // Actions from Ui run directly and anything else is cast to a host command string.
            // Afterwards it waits for a Dialog in the current scene, takes its text, confirms it
            // and pumps 0.1 s so the next step starts without it.
            foreach (object c in commands) if (c is Action a) a(); else app.Run((string)c);
            string text = WaitFor(app, Application.loadedLevelName, "Dialog");
            app.Run("click Dialog/btn_ok");
            app.Run("wait 0.1");
            return text;
        }

        static Action Ui(string command, string path, string arg = null) => () =>
        {
            GameObject g = HostApp.Find(path);
            // type sets the UIInput value and submits it; any other command sends arg as a message
            // name to the object, whatever the command text is.
            if (command == "type") { var i = g.GetComponent<UIInput>(); i.value = arg; i.Submit(); } else g.SendMessage(arg);
        };

        [Fact]
        public void UserCentreShowsTheUserAndSavesANewNickname()
        {
            using (HostApp app = Hall("side_uc"))
            {
                app.Run("click btn_info");
                // A new account shows 10000 money, the nickname made by Hall and a 0% win rate.
                WaitFor(app, "UserCenter", "Label_money label=\"10000\"", "input=\"side_uc昵称\"", "Label_win_rate label=\"0%\"");
                const string nick = "type UserCenter/info_Panel/Panel_nickname/Input ";
                // The command ends in a space, so the first dialog is for an empty nickname; the
                // 26 letters then break the length rule.
                Assert.Contains("昵称不能为空", Dialog(app, nick, "send UserCenter ModifyData"));
                Assert.Contains("昵称长度为4-24个字符", Dialog(app, nick + "abcdefghijklmnopqrstuvwxyz", "send UserCenter ModifyData"));
                // Clicking the man box before saving gives Sex 1 on the server; in the second
                // login the same click, with the box shown on, gives 0.
                app.Run("click UserCenter/info_Panel/Panel_sex/Radio/Checkbox_man");
                app.Run(nick + "新的昵称");
                app.Run("send UserCenter ModifyData");
                WaitFor(app, "UserCenter", "资料修改成功");
                Assert.Equal(("新的昵称", 1), (Srv.Accounts["side_uc"].NickName, (int)Srv.Accounts["side_uc"].Sex));
                app.Run("send UserCenter changeHead"); // the head: chosen on its own scene, kept by the server, shown in the user centre and the hall
                WaitFor(app, "ModifyHead", "head7 sprite=nan3");
                app.Run("click ModifyHead/head7");
                WaitFor(app, "UserCenter", "headPic sprite=nan3");
                // Choosing head7 stores Logo 7 on the server.
                Assert.Equal(7, Srv.Accounts["side_uc"].Logo);
                app.Run("click UserCenter/btn_back");
                WaitFor(app, "RoomChoose", "headlogo sprite=nan3");
            }
            using (HostApp app = Hall("side_uc")) // the saved sex comes back with the next login; a change of the sex alone is saved too
            {
                app.Run("click btn_info");
                WaitFor(app, "UserCenter", "Checkbox_man toggle=on");
                app.Run("click UserCenter/info_Panel/Panel_sex/Radio/Checkbox_man");
                app.Run("send UserCenter ModifyData");
                WaitFor(app, "UserCenter", "资料修改成功");
                Assert.Equal(("新的昵称", 0), (Srv.Accounts["side_uc"].NickName, (int)Srv.Accounts["side_uc"].Sex));
            }
        }

        [Fact]
        public void PasswordRulesAreCheckedAndTheNewPasswordLogsIn()
        {
            using (HostApp app = Hall("side_pw"))
            {
                app.Run("click btn_info");
                WaitFor(app, "UserCenter");
                app.Run("send UserCenter DoModifyPW");
                WaitFor(app, "ModifyPwd", "ModifyPanel");
                // The old password is typed once; each Dialog below changes only the new one and
                // must show the matching rule.
                app.Run("type ModifyPwd/OldPw_Input 123456");
                const string pw = "type ModifyPwd/NewPw_Input ", go = "send ModifyPwd DoModify";
                Assert.Contains("密码长度为6-16位", Dialog(app, pw + "12", go));
                Assert.Contains("密码不能与用户名相同", Dialog(app, pw + "side_pw", go));
                Assert.Contains("密码不能包含中文", Dialog(app, pw + "密码密码密码", go));
                Assert.Contains("密码不能包含空格", Dialog(app, pw + "abc 1234", go));
                Assert.Contains("新密码不能与原密码相同", Dialog(app, pw + "123456", go));
                app.Run(pw + "654321");
                app.Run(go);
                WaitFor(app, "ModifyPwd", "资料修改成功");
                app.Run("click Dialog/btn_ok"); // the wait dialog, under the result's
                app.Run("click Dialog/btn_ok");
                WaitFor(app, "UserCenter");
                // The server keeps the new password as typed.
                Assert.Equal("654321", Srv.Accounts["side_pw"].Password);
            }
            // Hall with the new password returns only once the hall is shown, so reaching the
            // assert proves the login.
            using (HostApp app = Hall("side_pw", "654321")) Assert.Equal("RoomChoose", Application.loadedLevelName);
        }

        [Fact]
        public void AVipUserChangesTheNicknameThroughTheVipRequest()
        {
            if (!Srv.Accounts.ContainsKey("side_vip")) Srv.AddAccount("side_vip", "123456", "side_vip昵称");
            Wallet w = Srv.Shop.Of("side_vip");
            // With this Vip level and an expiry one day (86400 s) ahead, the nickname change is
            // expected to go out as request (3,251), as the last assert checks.
            w.Vip = 201;
            w.VipExpired = (int)Eldeto.Common.Utils.NowSeconds + 86400;
            using (HostApp app = Hall("side_vip"))
            {
                app.Run("click btn_info");
                WaitFor(app, "UserCenter", "input=\"side_vip昵称\"");
                app.Run("type UserCenter/info_Panel/Panel_nickname/Input VIP新昵称");
                app.Run("send UserCenter ModifyData");
                WaitFor(app, "UserCenter", "VIP昵称修改成功");
                Assert.Equal("VIP新昵称", Srv.Accounts["side_vip"].NickName);
                // Received is filled by the server while the client runs, so it is read under its
                // lock.
                lock (Srv.Received) Assert.Contains(Srv.Received, r => r.Main == 3 && r.Sub == 251);
            }
        }

        [Fact]
        public void AnAccountBoundElsewhereSetsAFirstPasswordThroughTheResetRequest()
        {
            // The finally resets both statics even when an assert fails, since later apps in this
            // process read them.
            using (HostApp app = Hall("side_set_pw"))
                try
                {
                    GlobalData.HasBindOtherAccount = "qq"; // what a third-party login leaves: no own password, the old one's MD5
                    SelfUserInfo.Password_Other = Eldeto.Common.CSecurity.GetEncodePassword("123456");
                    app.Run("click btn_info");
                    WaitFor(app, "UserCenter");
                    app.Run("send UserCenter DoModifyPW");
                    // With these statics set, the password screen shows setPanel and not
                    // ModifyPanel.
                    Assert.DoesNotContain("ModifyPanel", WaitFor(app, "ModifyPwd", "setPanel"));
                    Assert.Contains("密码长度为6-16位", Dialog(app, "type ModifyPwd/SetPW_Input 123", "send ModifyPwd DoModify"));
                    app.Run("type ModifyPwd/SetPW_Input 777777");
                    app.Run("send ModifyPwd DoModify");
                    WaitFor(app, "ModifyPwd", "密码设置成功");
                    Assert.Equal("777777", Srv.Accounts["side_set_pw"].Password);
                }
                finally { GlobalData.HasBindOtherAccount = SelfUserInfo.Password_Other = string.Empty; }
        }

        [Fact]
        public void RealNameChecksEachFieldAndSubmits()
        {
            using (HostApp app = Hall("side_rn"))
            {
                // The dialog is opened in code, not by a click, so UICamera.current is set to the
                // first camera before it.
                UICamera.current = UICamera.list[0];
                AuthenticationDialog.Show();
                const string view = "UI Root/Camera/Authentication(Clone)";
                Ui("type", view + "/NameInputField", "张三")();
                Ui("send", view, "OnEndEditName")();
                string mark = app.Run("show " + view + "/Name");
                // The name field's mark must report True and no False.
                Assert.True(mark.Contains("True") && !mark.Contains("False"), mark);
                // Each id here must fail with its toast; the 2.1 s wait between them keeps one
                // id's toast from being read for the next.
                foreach (var (id, toast) in new[] { ("110105194912310021", "身份证认证失败"), ("110105202001010023", "您未成年"), ("1101051949", "身份证认证失败") })
                {
                    Ui("type", view + "/IdentificationInputField", id)();
                    Ui("send", view, "OnEndEditIdentification")();
                    Assert.Contains(toast, app.Run("show Toast"));
                    app.Run("wait 2.1");
                }
                // Submitting while the last id is still the rejected one gives a failure toast.
                Ui("send", view, "OnAuthentication")();
                Assert.Contains("认证失败", app.Run("show Toast"));
                Ui("type", view + "/IdentificationInputField", "11010519491231002X")();
                Ui("send", view, "OnEndEditIdentification")();
                Ui("send", view, "OnAuthentication")();
                WaitFor(app, "RoomChoose", "您已实名认证成功");
                // The server stores the name and the id joined by '|' under the user id.
                Assert.Equal("张三|11010519491231002X", Srv.Side.RealNames[Srv.Accounts["side_rn"].UserId]);
            }
        }

        [Theory]
        [InlineData("send uid OnClickChangeUID")]
        [InlineData("send AccountSwitcher SwitchAccount")]
        [InlineData("send GlobalInit ChangeAccount")]
        public void SwitchingAccountDisconnectsAndShowsTheLoginScreenWithoutPassword(string command)
        {
            using (HostApp app = Hall("side_sw"))
            {
                app.Run(command);
                // Each entry point must end on Start with an empty password field; after 1 s more
                // the client is still there and no server client is logged in as side_sw.
                string shown = WaitFor(app, "Start", "input_password");
                Assert.Contains("input_password input=\"\"", shown);
                app.Run("wait 1");
                Assert.Equal("Start", Application.loadedLevelName);
                Assert.DoesNotContain(Srv.ClientList(), c => c.Account?.Name == "side_sw");
            }
        }

        [Fact]
        public void NoticesAndBroadcastsReachTheHallAndTheMessageScene()
        {
            MessageHandler.HasRequestedAnnounce = false; // asked once a process: the host runs its apps in one
            using (HostApp app = Hall("side_msg"))
            {
                // The announcement is requested on this login and its dialog holds the welcome
                // text.
                Assert.Contains("欢迎来到血流成河!", WaitFor(app, "RoomChoose", "announce_dialog"));
                // Server commands push a system broadcast, a user message and a marquee notice;
                // each must show up in the hall.
                Srv.Command("broadcast system 系统维护通知");
                WaitFor(app, "RoomChoose", "Label_content label=\"系统维护通知\"");
                Srv.Command("broadcast user 个人消息一");
                // Only waits for a number label to appear; its value is not checked.
                WaitFor(app, "RoomChoose", "number label=\"");
                Srv.Command("notice marquee 维护通知 今晚停服"); // pushed: the hall scrolls it
                WaitFor(app, "RoomChoose", "Text label=\"维护通知 今晚停服\"");
                Srv.Side.Notices.Add(("网页消息", "周五活动", 0)); // not pushed: only the web's message list has it
                typeof(WebMessageManager).GetField("Xml", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, ""); // fetched once a process
                // The finally removes the last two notices, the one added above included, so later
                // tests see the list without them.
                try
                {
                    // The Message scene is loaded directly, not through a hall button.
                    Application.LoadLevel("Message");
                    Assert.Contains("个人消息一", WaitFor(app, "Message", "个人消息一"));
                    app.Run("click Messages/Top/tab/announce");
                    Assert.Contains("sprite=announce_up", app.Run("show Messages/Top/tab"));
                    WaitFor(app, "Message", "Label_content label=\"周五活动\"");
                }
                finally { Srv.Side.Notices.RemoveRange(Srv.Side.Notices.Count - 2, 2); }
            }
        }

        [Fact]
        public void ANoticeReadOnceDoesNotPopUpAgainForThatUser()
        {
            // One data directory for both logins, so whatever the client stores locally after the
            // first reaches the second.
            string data = Path.Combine(Path.GetTempPath(), "side-tests-" + Guid.NewGuid().ToString("N"));
            MessageHandler.HasRequestedAnnounce = false;
            using (HostApp app = Hall("side_read", data: data)) WaitFor(app, "RoomChoose", "announce_dialog");
            MessageHandler.HasRequestedAnnounce = false;
            // Counts (3,108) requests on the server; the second login waits up to 50 × 0.1 s for
            // that count to rise, then 1 s more, before checking that no dialog popped up.
            Func<int> asked = () => { lock (Srv.Received) return Srv.Received.Count(r => r.Main == 3 && r.Sub == 108); };
            int before = asked();
            using (HostApp app = Hall("side_read", data: data))
            {
                for (int i = 0; i < 50 && asked() == before; i++) app.Pump(0.1);
                app.Run("wait 1");
                Assert.DoesNotContain("announce_dialog", app.Run("show"));
            }
        }

        [Fact]
        public void HornChatNeedsATrumpetAndComesBackAsABroadcast()
        {
            // Without a horn the chat button only shows a refusal dialog, whose text is checked.
            using (HostApp app = Hall("side_horn"))
                Assert.Contains("您还没有“喇叭”道具", Dialog(app, "send msg_bar CallMsg"));
            // Two horns for the two shouts below; afterwards the server count must be 0.
            Srv.Shop.Of("side_horn").Items[(int)Eldeto.Common.ENUM_PROPS_ID.BUGLE] = 2;
            using (HostApp app = Hall("side_horn"))
            {
                for (int i = 0; i < 60 && !Props.MyProps.Any(p => p.iItemID == (int)Eldeto.Common.ENUM_PROPS_ID.BUGLE); i++) app.Pump(0.2); // the bag with the horns is in
                foreach (string text in new[] { "大家好", "再喊一声" }) // two horns in one hall visit: the chat dialog comes from its prefab each time
                {
                    app.Run("send msg_bar CallMsg");
                    // No Dialog in the output: with horns the chat dialog opens instead of the
                    // refusal.
                    Assert.DoesNotContain("Dialog", app.Run("show"));
                    app.Run("type \"UI Root/Camera/chat_dialog(Clone)/mUIInput\" " + text);
                    app.Run("send \"UI Root/Camera/chat_dialog(Clone)\" SendChatContent");
                    // Each shout comes back as a broadcast line of the nickname and the text.
                    WaitFor(app, "RoomChoose", "Label_content label=\"side_horn昵称: " + text + "\"");
                }
                Assert.Equal(0, Srv.Shop.Of("side_horn").Items[(int)Eldeto.Common.ENUM_PROPS_ID.BUGLE]);
            }
        }

        [Fact]
        public void HelpShowsRulesAndTabsAndPostsFeedback()
        {
            using (HostApp app = Hall("side_help"))
            {
                app.Run("click btn_help");
                WaitFor(app, "Help", "gameRule label=\"血流成河: 四川麻将");
                app.Run("click PageCtrl/tab_feedback");
                string shown = app.Run("show Help");
                Assert.Contains("feedback", shown);
                Assert.DoesNotContain("  rule", shown);
                // The command ends in a space, so the advice is empty and clicking Help shows the
                // empty-content dialog.
                Assert.Contains("内容为空", Dialog(app, "type Help/m_advice ", "click Help"));
                app.Run("type Help/m_advice 很好玩");
                app.Run("send Help/m_advice OnInput");
                // Three characters typed and 497 left, so the label counts down from 500.
                Assert.Contains("还可以输入 497 字", app.Run("show Help/m_advice"));
                app.Run("click Help");
                WaitFor(app, "Help", "您的意见已提交,谢谢!");
                // The submitted text reaches the server's feedback store.
                Assert.Contains("很好玩", Srv.Side.Feedback);
            }
        }

        [Fact]
        public void BagListsPropsAndTheExchangeFormChecksItsFields()
        {
            using (HostApp app = Hall("side_bag"))
            {
                Bag(app);
                app.Run("click MyBag/item_nouse_2"); // the revive card: its effect is an exchange for goods
                Assert.Contains("btn sprite=btn_dh", app.Run("show MyBag/item_nouse_2"));
                app.Run("click MyBag/item_nouse_2/btn");
                const string form = "UI Root/Camera/ExchangeGoods(Clone)";
                // Each Dialog fixes the field the previous one rejected and breaks the next, while
                // earlier input stays in the form: first a 7-digit phone, then a one-character
                // name, then a short address.
                Assert.Contains("11位手机号码", Dialog(app, Ui("type", form + "/InputTel", "1380000"), Ui("send", form, "EventClickSubmit")));
                Assert.Contains("收货人姓名", Dialog(app, Ui("type", form + "/InputTel", "13800000000"), Ui("type", form + "/InputName", "张"), Ui("send", form, "EventClickSubmit")));
                Assert.Contains("收货地址", Dialog(app, Ui("type", form + "/InputName", "张三"), Ui("type", form + "/InputAddress", "北京"), Ui("send", form, "EventClickSubmit")));
                Ui("type", form + "/InputAddress", "北京市海淀区中关村")();
                Ui("send", form, "EventClickSubmit")();
                WaitFor(app, "RoomChoose", "Text label=\"道具使用成功\"");
                // The exchange is recorded as item 7 with phone, name and address joined by |@|,
                // and the server's count of item 7 ends at 1.
                Assert.Equal((7, "13800000000|@|张三|@|北京市海淀区中关村"), Srv.Side.Exchanges.Last());
                Assert.Equal(1, Srv.Shop.Of("side_bag").Items[7]);
            }
        }

        [Fact]
        public void UsingAPropFromTheBagSendsTheRequestAndTheAnswerUpdatesTheBag()
        {
            using (HostApp app = Hall("side_use"))
            {
                // Bag returns the hall output, which must list 表情包 before it is used.
                Assert.Contains("des label=\"表情包\"", Bag(app));
                app.Run("click MyBag/item_nouse_2");
                Assert.Contains("name label=\"复活卡\"", app.Run("show MyBag/item_nouse_2"));
                app.Run("click MyBag/item_nouse_1");
                Assert.Contains("btn sprite=btn_sy", app.Run("show MyBag/item_nouse_1"));
                // Using item 1 first asks for confirmation through a Dialog.
                Assert.Contains("确定使用表情包吗?", Dialog(app, "click MyBag/item_nouse_1/btn"));
                WaitFor(app, "RoomChoose", "道具使用成功");
                // Polls up to 50 × 0.1 s for the bag to drop the used item, whose server count
                // must end at 0.
                for (int i = 0; i < 50 && app.Run("show MyBag").Contains("表情包"); i++) app.Pump(0.1);
                Assert.DoesNotContain("表情包", app.Run("show MyBag"));
                Assert.Equal(0, Srv.Shop.Of("side_use").Items[1]);
            }
        }

        [Theory]
        [InlineData("click btn_shop", "shop", "Tabs")]
        [InlineData("click btn_prop", "shop", "Tabs")]
        [InlineData("click btn_task", "Task", "task")]
        [InlineData("click btn_msg", "Message", "Messages")]
        [InlineData("click btn_ranklist", "RankList", "RankList")]
        [InlineData("click btn_entity", "Entity", "Entity")]
        [InlineData("click btn_help", "Help", "gameRule")]
        [InlineData("click btn_info", "UserCenter", "Label_money")]
        [InlineData("send RoomChoose ClickHideButton", "RoomChoose", "ButtonShow")]
        public void TheHallsButtonsOpenTheirScreens(string command, string scene, string shown)
        {
            using (HostApp app = Hall("side_btn"))
            {
                app.Run("wait 0.5");
                // After 0.5 s the hall shows no ButtonShow; only the ClickHideButton row expects
                // it afterwards.
                Assert.DoesNotContain("ButtonShow", app.Run("show RoomChoose"));
                app.Run(command);
                // Each row waits for its scene and one text fragment from it; the shop and prop
                // buttons open the same scene.
                WaitFor(app, scene, shown);
            }
        }

        [Theory]
        [InlineData("GOLD_side_guide", true)]
        [InlineData("side_guide", false)] // an account with its own login name has nothing to complete
        public void TheGuideToCompleteTheUserInfoShowsItsAwardToGuestsAndHidesOnClick(string user, bool shown)
        {
            using (HostApp app = Hall(user))
            {
                if (shown)
                {
                    // The GOLD_ account must show the guide and its award text before clickToHide
                    // hides it.
                    WaitFor(app, "RoomChoose", "UserGuide [GuideUser]", "Label label=\"，1000金币\"");
                    app.Run("send userInfo/UserGuide clickToHide");
                }
                // After 1 s more, neither account shows a UserGuide.
                app.Run("wait 1");
                Assert.DoesNotContain("UserGuide", app.Run("show"));
            }
        }

        [Fact]
        public void SettingsOnTheTableStoreMusicSoundAndEffects()
        {
            using (HostApp app = Hall("side_set"))
            {
                // Enters the table scene through the first server item.
                app.Run("click server_item1");
                WaitFor(app, "gaming", "TopBar");
                app.Run("click TopBar/button_set");
                // Clicks a group and then an option in the Setting dialog; true only when both
                // clicks report true, and the second is skipped if the first fails.
                Func<string, string, bool> click = (a, b) => UICamera.Click(HostApp.Find("UI Root/Camera/Setting(Clone)/" + a)) && UICamera.Click(HostApp.Find("UI Root/Camera/Setting(Clone)/" + b));
                // Single throws unless exactly one looping AudioSource exists.
                Func<float> bgMusic = () => UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.loop).volume; // the table's background music
                // The first round turns music off and picks radio2, dropping every stored value
                // and GameMain flag to 0 and setting the default sound to Pth; the second round
                // with radio1 brings all back to 1 and Default, the background volume included.
                Assert.True(click("music", "bg_music") && click("effect", "radio2"));
                Assert.Equal((0f, 0f, 0, "Pth"), (PlayerPrefs.GetFloat("Sound"), PlayerPrefs.GetFloat("Seting_BGSound"), PlayerPrefs.GetInt("Setting_Effect"), PlayerPrefs.GetString("Setting_DefaultSound")));
                Assert.False(GameMain.IsEffect || GameMain.Music > 0 || GameMain.BgMusic > 0 || bgMusic() > 0);
                Assert.True(click("music", "bg_music") && click("effect", "radio1"));
                Assert.Equal((1f, 1f, 1, "Default", 1f), (PlayerPrefs.GetFloat("Sound"), PlayerPrefs.GetFloat("Seting_BGSound"), PlayerPrefs.GetInt("Setting_Effect"), GameMain.DefualtSound, bgMusic()));
                // the change is told to the setting's receivers: the table's music and the scene's GlobalInit
                var receivers = ((System.Collections.IEnumerable)typeof(Setting).GetField("ReceiveList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Cast<Delegate>();
                // ReceiveList is a private static field read by reflection; the scene's GlobalInit
                // must be the target of one of its delegates.
                Assert.Contains(receivers, d => d.Target == (object)UnityEngine.Object.FindObjectOfType<GlobalInit>());
            }
        }
    }
}
