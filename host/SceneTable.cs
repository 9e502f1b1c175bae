using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Internal;

namespace Host
{
    /// <summary>What the scene and prefab files held: for each scene the root objects and the project scripts on them (by type name).</summary>
    public static class SceneTable
    {
        // scene name -> "object: Script, Script" entries. Every scene also gets the NGUI root (UI Root/Camera) and GlobalInit.
        public static readonly string[][] Scenes =
        {
            new[] { "Start", "Adapter: Adapter", "AccountSwitcher: AccountSwitcher", "Login: JavLogo", "CommModule: CommModule" },
            new[] { "Connecting", "Connecting: ClickLoginBtn" },
            new[] { "RoomChoose", "RoomChoose: RoomChoose, BtnEvents, HallButtonController", "server_item1: ClickRoom mFieldType=NOVICE", "server_item2: ClickRoom mFieldType=NORMAL", "server_item3: ClickRoom mFieldType=ADVANCED",
                "MatchModule: MatchModule", "msg_bar: MessageShow mLabelContent=@msg_bar/Label_content", "chat_dialog: ChatToAll", "btn_help: HelpButton", "btn_info: ModifyInfo", "uid: ChangeUID",
                "MyBag: UIMyBag", "MyBag/tab2_use: UIMyBagTabSwitch UIBag=@MyBag", "MyBag/TplNoUseItem: UIButtonMessage target=@MyBag functionName=EventClickPropItem",
                "MyBag/PropInfo/btn: UISprite, UIImageButton target=@MyBag/PropInfo/btn, UIButtonMessage target=@MyBag functionName=EventClickInfoButton",
                "btn_shop: BtnEvents tag=btn_shop", "btn_task: BtnEvents tag=btn_task", "btn_msg: BtnEvents tag=btn_msg", "btn_prop: BtnEvents tag=btn_prop",
                "btn_daydo: BtnEvents tag=btn_daydo", "btn_activity: BtnEvents tag=btn_activity", "btn_ranklist: BtnEvents tag=btn_ranklist", "btn_entity: BtnEvents tag=btn_entity",
                "btn_exchange: BtnEvents tag=btn_exchange" },
            new[] { "gaming", "GameRootPanel: GameRootPanel, PaiOperation, BgClick",
                "GameTimeBox: RewardsModule, RewardsGameTimeHandler Module=@GameTimeBox", "GameTimeBox/BoxSprite: UISprite, UIButtonMessage target=@GameTimeBox functionName=OnBoxClick", "PanelRoot: MJPUIPanel, GameButtonMessager", "TopBar: TopBar",
                "TopBar/button_leave: UIButtonMessage target=@TopBar functionName=LeaveClick",
                "TopBar/button_set: UIButtonMessage target=@TopBar functionName=SetClick",
                "TopBar/button_robot: UIButtonMessage target=@TopBar functionName=RobotClick", "TopBar/button_push: UIButtonMessage target=@TopBar functionName=HideClick",
                "TopBar/button_get: UIButtonMessage target=@TopBar functionName=HideClick", "TopBar/button_chat: UIButtonMessage target=@TopBar functionName=ChatClick",
                "panChatFace: UIPanel, panChatFace", "panChatFace/panChat/Template: panChatItemClicked uLabel=@panChatFace/panChat/Template/Label",
                "panChatFace/panChat: panChatInit Template=@panChatFace/panChat/Template", "panChatFace/panFace: panFaceInit" },
            new[] { "UserCenter", "UserCenter/top_level/Label_top_level: UILabel text=番", "UserCenter: Register, RegisterGameInfo", "UserCenter/btn_back: RegisterBack" },
            new[] { "ModifyPwd", "ModifyPwd: ModifyPW" },
            new[] { "Message", "Messages: WebMessageManager, MessageUI mSystemItem=@Messages/system/system_panel/item mAnnouceItem=@Messages/announce/announce_panel/item", "Messages/Top/tab/system: UISprite, UIButtonMessage target=@Messages functionName=OnTabClick",
                "Messages/Top/tab/announce: UISprite, UIButtonMessage target=@Messages functionName=OnTabClick" },
            new[] { "Help", "Help: HelpController, OnFeedback, Adapter", "Help/m_advice: OnInputAdvice", "PageCtrl: PageCtrl Pages=@Help/rule|@Help/about|@Help/feedback",
                "PageCtrl/tab_rule: ClickPageBtn index=0", "PageCtrl/tab_about: ClickPageBtn index=1", "PageCtrl/tab_feedback: ClickPageBtn index=2" },
            new[] { "shop", "shop: TabControll, UIShop TabC=@shop", "shop/Tabs/gem: UISprite", "shop/Tabs/coin: UISprite", "shop/Tabs/props: UISprite", "shop/Tabs/vip: UISprite",
                "shop/Pages/gem: UIShopGem", "shop/Pages/gem/Template/buy: UIButtonMessage functionName=EventClickItemButton target=@shop/Pages/gem",
                "shop/Pages/gem/SwitchPayType/Current: UISwitchPayTypeItem", "shop/Pages/gem/SwitchPayType: UISwitchPayType Current=@shop/Pages/gem/SwitchPayType/Current",
                "shop/Pages/gem/SwitchPayType/TemplateItem: UISwitchPayTypeItem, UIButtonMessage functionName=OnClickPayItem target=@shop/Pages/gem/SwitchPayType",
                "shop/Pages/coin: UIShopCoin", "shop/Pages/coin/Template/buy: UIButtonMessage functionName=EventClickItemButton target=@shop/Pages/coin",
                "shop/Pages/props: UIShopProps", "shop/Pages/props/Template/buy: UIButtonMessage functionName=EventClickItemButton target=@shop/Pages/props",
                "shop/Pages/vip/VipPanel/Table/row: UIVipItemInfo", "shop/Pages/vip: UIVipBoard" },
            new[] { "Entity", "Entity: UIShopEntity", "Entity/Template/buy: UIButtonMessage functionName=EventClickItemButton target=@Entity" },
            new[] { "Task", "task: Task mainPanel=@task/main, TaskMessageHandler", "task/Top/dayTask: UIButtonMessage functionName=OnTabClick target=@task",
                "task/Top/lifeTask: UIButtonMessage functionName=OnTabClick target=@task" },
            new[] { "RankList", "RankList: TabControll, UIRankList TabC=@RankList", "RankList/Tabs/gold: UISprite", "RankList/Tabs/record: UISprite",
                "RankList/Pages/gold: UIRankGoldController", "RankList/Pages/gold/ItemTpl: UIRankGoldItem",
                "RankList/Pages/record: UIRankRecordController", "RankList/Pages/record/ItemTpl: UIRankRecordItem" },
            new[] { "AwardRoom", "AwardRoom/main/ItemList/item/button: UIButtonMessage target=@AwardRoom functionName=EventClickItemButton", "AwardRoom: UIAwardRoomList",
                "AwardRoom/btn_back: UIButtonMessage target=@AwardRoom functionName=EventClickBack" },
            new[] { "AwardGetGoods", "AwardGetGoods: UIAwardGoods", "AwardGetGoods/main/btn_submit: UIButtonMessage target=@AwardGetGoods functionName=EvnetClickSubmit" },
            new[] { "AwardCharge", "AwardCharge: UIAwardCharge", "AwardCharge/main/btn_submit: UIButtonMessage target=@AwardCharge functionName=EvnetClickSubmit" },
            new[] { "MatchWaiting", "MatchWaiting: MatchWaiting", "MatchModule: MatchModule" },
            new[] { "MatchResult", "MatchResult: MatchResult",
                "MatchResult/btn_next: UIButtonMessage target=@MatchResult functionName=EventClickNext", "MatchResult/btn_rank: UIButtonMessage target=@MatchResult functionName=EventClickRank",
                "MatchResult/btn_award: UIButtonMessage target=@MatchResult functionName=EventClickAward", "MatchResult/btn_back: UIButtonMessage target=@MatchResult functionName=EventClickBack" },
            new[] { "MatchSubList", "MatchSubList/List/Item/FeeLabel: UILabel text=报名费用：", "MatchSubList/List/Item/JoinNumLabel: UILabel text=已报名0人",
                "MatchSubList/List/Item/BtnJoin/Label: UILabel", "MatchSubList/List/Item/Time/TimeLabel: UILabel", "MatchSubList/List/Item: MatchSubEntryItem TimeLabel=@MatchSubList/List/Item/Time/TimeLabel, UIButtonMessage target=@MatchSubList/List/Item functionName=OnClickItem",
                "MatchSubList/List/Item/BtnJoin: UIButton, UIButtonMessage target=@MatchSubList/List/Item functionName=OnClickJoinOrQuit", "MatchSubList: MatchSubEntryPanel", "MatchModule: MatchModule",
                "Top/ValueList/Item0: UISprite", "Top/ValueList/Item1: UISprite", "Top/ValueList/Item2: UISprite", "Top/ValueList/Item3: UISprite", "Top: MatchSubEntryTop",
                "Top/btn_back: UIButtonMessage target=@Top functionName=OnClickBack", "Top/btn_award: UIButtonMessage target=@Top functionName=OnClickAward" },
            new[] { "BindPhone" }, new[] { "ModifyHead" }, new[] { "Verify" },
        };

        // Resources path -> scripts on the prefab's root object.
        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            { "Prefabs/Game/Count", "Count; BtnLeft: UIButtonMessage target=@ functionName=OnMoveLeft; BtnRight: UIButtonMessage target=@ functionName=OnMoveRight;"
                + " BtnContinue: UIButtonMessage target=@ functionName=OnContinueGame; BtnBack: UIButtonMessage target=@ functionName=OnBackHall" }, { "Prefabs/Game/DiceAni", "DiceAnimation NumSprites=@NumberObj/num1|@NumberObj/num2" }, { "Prefabs/Game/GameGuideTip", "GameGuideTip" },
            { "Prefabs/Game/OutCardAni", "HandSprite: UISprite, TweenPosition callWhenFinished=OnTweenFinished eventReceiver=@; MoveSprite: UISprite fillAmount=0.2; OutCardTipAnim HandSprite=@HandSprite MoveSprite=@MoveSprite" }, { "Prefabs/Game/PiaoBtnList", "PiaoUtil; PiaoBtn: UIButtonMessage; PiaoBtn/Background: UISprite; PiaoBtn/PiaoVal: UILabel" }, { "Prefabs/Game/PiaoHua", "NumSpritesUnit" }, { "Prefabs/Game/Pig", "UISprite spriteName=pig_come1, TweenPosition callWhenFinished=TweenStop eventReceiver=@, PigAnimation" },
            { "Prefabs/Game/HuPaiPanel", "ChaHuPanel" + string.Concat(new[] { "BottomObj", "TopObj", "LeftObj", "RightObj" }.Select(s => "; " + s + "/PaiList/pai0/pai: UISprite; " + s + "/PaiList/pai0/fan: UILabel; " + s + "/TotalFan: UILabel text=0番")) },
            { "Prefabs/Game/ButtonPanel", "UIButtonMessage" }, { "Prefabs/Game/ChaTingButton", "UIButtonMessage" }, { "Prefabs/Game/TingPai", "Label: UILabel text=a番b张; Sprite: UISprite" },
            { "Prefabs/MJPUI", "PAI/SHOU/MJ: MJPUIOp; PAI/SHOU/cover1: UISprite; PAI/SHOU/cover2: UISprite" }, { "Prefabs/Game/Robot", "Robot" }, { "Prefabs/Game/Speak", "Speak" },
            { "Prefabs/Game/Money", "Money" }, { "Prefabs/Game/Change3Cards", "Change3Cards" + string.Concat(new[] { "u_Top", "u_Bottom", "u_Left", "u_Right" }.SelectMany(u => Enumerable.Range(1, 3).Select(i => "; " + u + "/pai" + i + ": UISprite"))) },
            { "Atlases/Anim/change3card", "UIAtlas spriteList=" + string.Join("|", Enumerable.Range(1, 6).Select(i => "change_3card_" + i)) }, { "Prefabs/animFace", "atlas: UIAtlas spriteList=" + string.Join("|", new[] { "beihei", "chenggong", "emo", "ganmao", "guilian", "guobao", "heixian", "hen", "huaiyi",
                "jingxia", "jiuming", "kelian", "ku", "laoda", "nuli", "se", "shihua", "shuai", "shuijiao", "tianshi", "toule", "touxiang", "wushi", "xiao", "yun" }
                .SelectMany(f => Enumerable.Range(1, 4).Select(i => f + i))) + "; UISprite atlas=@atlas, UISpriteAnimationDrasazo" }, { "Prefabs/aFace", "panFaceItemClicked" },
            { "Prefabs/RewardsLoginPanel", string.Concat(Enumerable.Range(1, 6).Select(i => $"Day{i}: LoginOneDayItem NumSpriteList=@Day{i}/n1|@Day{i}/n2|@Day{i}/n3|@Day{i}/n4; "))
                + "DrawBtn: UISprite, UIImageButton target=@DrawBtn, UIButtonMessage target=@ functionName=OnClickDraw; RewardsLoginPanel DayList=@Day1|@Day2|@Day3|@Day4|@Day5|@Day6" },
            { "Prefabs/RewardsLogin", "RewardsModule; Handler: RewardsLoginHandler Module=@" },
            { "Prefabs/DayDoPanel", "RewardsModule, DayDoPanel Module=@; LoginDrawBtn: UIButtonMessage target=@ functionName=OnClickDrawLogin;"
                + " VipDrawBtn: UIButtonMessage target=@ functionName=OnClickVip; RestoreBtn: UIButtonMessage target=@ functionName=OnClickRestore" }, { "Prefabs/RewardsSpecialTimePanel",
                "PrizeNumLabel: UILabel text=1000金币; DrawBtn: UISprite, UIImageButton target=@DrawBtn, UIButtonMessage target=@ functionName=OnClickDraw; RewardsSpecialTimePanel" },
            { "Match/Prefabs/GameRankLife", "GameRankLife, UIButtonMessage target=@ functionName=OnClickRank" }, { "Match/Prefabs/HallMatchList", "RoomTpl: MatchTopRoomClick; RoomTpl/NameLabel: UILabel; HallMatchRoomList" },
            { "Match/Prefabs/MatchDetail", "MatchDetailPanel" },
            { "Match/Prefabs/WaitingFast", "BtnQuit: UIButtonMessage target=@ functionName=OnQuitMatch; BtnDetail: UIButtonMessage target=@ functionName=OnViewDetail; MatchUserLabel: UILabel text=满0人开赛; WaitingFastControl MatchUserLabel=@MatchUserLabel" },
            { "Match/Prefabs/WaitingWillStart", "BtnDetail: UIButtonMessage target=@ functionName=EventClickDetail; WaitingWillStart" },
            { "Match/Prefabs/WaitingGradeSuccess", "BtnGiveup: UIButtonMessage target=@ functionName=EventClickGiveUp; BtnRank: UIButtonMessage target=@ functionName=EventClickRank; WaitingGradeSuccess" },
            { "Match/Prefabs/WaitingGradeWait", "BtnGiveup: UIButtonMessage target=@ functionName=EventClickGiveUp; BtnRank: UIButtonMessage target=@ functionName=EventClickRank; WaitingGradeWait" },
            { "Match/Prefabs/WaitingCombineDesk", "BtnGiveup: UIButtonMessage target=@ functionName=EventClickGiveUp; BtnRank: UIButtonMessage target=@ functionName=EventClickRank; WaitingCombineDesk BtnGiveup=@BtnGiveup BtnRank=@BtnRank" },
            { "Match/Prefabs/WaitingBackLife", "BtnUse: UIButtonMessage target=@ functionName=EventClickUse; BtnRank: UIButtonMessage target=@ functionName=EventClickRank; WaitingBackLife" },
            { "Match/Prefabs/WaitingFail", "BtnBack: UIButtonMessage target=@ functionName=OnClickBackHall; WaitingFail" },
            { "Match/Prefabs/GameBackLife", "GameBackLife, UIButtonMessage target=@ functionName=EventClickUseButton" }, { "Match/Prefabs/MatchPhase", "MatchPhase" },
            { "Match/Prefabs/PopBackLife", "Content/Item/BtnUse: UIButtonMessage target=@ functionName=EventClickUse; BtnClose: UIButtonMessage target=@ functionName=EvnetClickClose; MatchBackLife" }, { "Match/Prefabs/MatchSubRoomPanel", "MatchSubRoomPanel" },
            { "Match/Prefabs/TabsControl", "tab_room: UISprite spriteName=tab_room; tab_match: UISprite spriteName=tab_match; HallTabs TabList=@tab_room|@tab_match PanelList=|" }, { "Prefabs/chat_dialog", "ChatToAll" },
            { "Prefabs/Setting", "music: UIToggle, UIButtonMessage target=@ functionName=OnMusic; bg_music: UIToggle, UIButtonMessage target=@ functionName=OnBgMusic;"
                + " effect: UIToggle, UIButtonMessage target=@ functionName=OnEffect; radio1: UIToggle group=1, UIButtonMessage target=@ functionName=OnRadio1;"
                + " radio2: UIToggle group=1, UIButtonMessage target=@ functionName=OnRadio2; Setting ObjMusic=@music ObjBgMusic=@bg_music ObjEffect=@effect ObjRadio1=@radio1 ObjRadio2=@radio2" },
            { "Prefabs/Authentication", "Name: ShowGroup Chars=True|False go=@Name/True|@Name/False; Id: ShowGroup Chars=True|False go=@Id/True|@Id/False;"
                + " AuthenticationView NameValidState=@Name IdentificationValidState=@Id" },
            { "Prefabs/ExchangeTel", "UIMyBagExchange InputName= InputAddress=" }, { "Prefabs/ExchangeGoods", "UIMyBagExchange" },
            { "Shop/ExchangeTel", "ShopExchange InputName=null InputAddress=null" }, { "Shop/ExchangeGoods", "ShopExchange" },
            { "Prefabs/DayTaskRow", "GetButton: UIButtonMessage functionName=dayGet" },
            { "Prefabs/LifeTaskData", "sprite: UIButtonMessage functionName=get; texture: UIButtonMessage functionName=get" },
        };

        // names of objects the code puts up itself and looks for first (no scene held them)
        public static readonly string[] CodeMade = { "PiaoHuaNumList", "PiaoHua_Self", "PiaoHua_Right", "PiaoHua_Against", "PiaoHua_Left", "DayDoPanel" };

        public static void Install()
        {
            Player.CodeMade.UnionWith(CodeMade);
            Player.Scenes.Clear();
            foreach (var scene in Scenes)
            {
                var entries = scene;
                Player.Scenes.Add(new KeyValuePair<string, Action>(entries[0], () => Build(entries)));
            }
            Player.Prefabs.Clear();
            foreach (var p in Prefabs)
            {
                var scripts = p.Value;
                Player.Prefabs[p.Key] = root => { foreach (var e in scripts.Split(';')) Place(root, e.Contains(':') ? e : ":" + e); };
            }
        }

        static void Build(string[] entries)
        {
            var uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.transform.parent = uiRoot.transform;
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            AddScripts(new GameObject("GlobalInit"), "GlobalInit");
            for (int i = 1; i < entries.Length; i++) Place(null, entries[i]);
        }

        // "a/b: Script field=value, Script": the object at path a/b (under root, else a scene root; made when missing) gets the
        // scripts and the field values a scene file held (@path = that object or its component of the field's type, x|y = an array).
        static void Place(GameObject root, string entry)
        {
            int colon = entry.IndexOf(':');
            var go = At(root, entry.Substring(0, colon).Trim());
            foreach (var script in entry.Substring(colon + 1).Split(','))
            {
                var words = script.Trim().Split(' ');
                var c = go.GetComponent(words[0]);
                if (c != null) continue; // kept from an earlier scene (DontDestroyOnLoad)
                AddScripts(go, words[0]);
                c = go.GetComponent(words[0]);
                for (int i = 1; c != null && i < words.Length; i++)
                {
                    string n = words[i].Split('=')[0], v = words[i].Substring(n.Length + 1);
                    var f = c.GetType().GetField(n);
                    if (f != null) f.SetValue(c, Value(root, f.FieldType, v));
                    else c.GetType().GetProperty(n).SetValue(c, Value(root, c.GetType().GetProperty(n).PropertyType, v));
                }
            }
        }

        static GameObject At(GameObject root, string path)
        {
            if (path == "") return root;
            var names = path.Split('/');
            var t = root != null ? root.transform.Find(names[0]) : (Player.Roots().FirstOrDefault(r => r.name == names[0]) ?? new GameObject(names[0])).transform;
            foreach (var n in names.Skip(1)) t = t.Find(n);
            return t.gameObject;
        }

        static object Value(GameObject root, Type t, string s)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var parts = s.Split('|');
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var a = Array.CreateInstance(e, parts.Length);
                for (int i = 0; i < parts.Length; i++) a.SetValue(Value(root, e, parts[i]), i);
                return t.IsArray ? a : Activator.CreateInstance(t, a);
            }
            if (t == typeof(UISpriteData)) return new UISpriteData { name = s }; // an atlas' sprite list by names
            if (s == "null") return null;
            if (s == "" && !t.IsValueType) return null;
            if (!s.StartsWith("@")) return t.IsEnum ? Enum.Parse(t, s) : Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
            var go = At(root, s.Substring(1));
            return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.GetComponent(t);
        }

        static void AddScripts(GameObject go, string scripts)
        {
            foreach (var name in scripts.Split(','))
            {
                var type = Player.FindScript(name.Trim());
                if (type == null) Debug.Log("[host] script " + name.Trim() + " is not in the build: skipped on " + go.name);
                else go.AddComponent(type);
            }
        }
    }
}
