using System;
using System.Collections.Generic;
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
            new[] { "Start", "Adapter: Adapter", "AccountSwitcher: AccountSwitcher", "Login: JavLogo" },
            new[] { "Connecting", "Connecting: ClickLoginBtn" },
            new[] { "RoomChoose", "RoomChoose: RoomChoose, BtnEvents, HallButtonController" },
            new[] { "gaming", "GameRootPanel: GameRootPanel, PaiOperation, BgClick", "PanelRoot: MJPUIPanel", "TopBar: TopBar" },
            new[] { "UserCenter", "UserCenter: Register, RegisterGameInfo" },
            new[] { "ModifyPwd", "ModifyPwd: ModifyPW" },
            new[] { "Message", "Messages: MessageUI" },
            new[] { "Help", "Help: HelpController, OnFeedback, Adapter" },
            new[] { "shop", "shop: UIShop" },
            new[] { "Entity", "Entity: UIShopEntity" },
            new[] { "Task", "Task: Task, TaskMessageHandler" },
            new[] { "RankList", "RankList: UIRankList" },
            new[] { "AwardRoom", "AwardRoom: UIAwardRoomList" },
            new[] { "AwardGetGoods", "AwardGetGoods: UIAwardGoods" },
            new[] { "AwardCharge", "AwardCharge: UIAwardCharge" },
            new[] { "MatchWaiting", "MatchWaiting: MatchWaiting" },
            new[] { "MatchResult", "MatchResult: MatchResult" },
            new[] { "MatchSubList", "MatchSubList: MatchSubEntryPanel", "Top: MatchSubEntryTop" },
            new[] { "BindPhone" }, new[] { "ModifyHead" }, new[] { "Verify" },
        };

        // Resources path -> scripts on the prefab's root object.
        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            { "Prefabs/Game/Count", "Count" }, { "Prefabs/Game/DiceAni", "DiceAnimation" }, { "Prefabs/Game/GameGuideTip", "GameGuideTip" },
            { "Prefabs/Game/OutCardAni", "OutCardTipAnim" }, { "Prefabs/Game/PiaoBtnList", "PiaoUtil" }, { "Prefabs/Game/Pig", "PigAnimation" },
            { "Prefabs/Game/HuPaiPanel", "ChaHuPanel" }, { "Prefabs/Game/ButtonPanel", "UIButtonMessage" }, { "Prefabs/Game/ChaTingButton", "UIButtonMessage" },
            { "Prefabs/animFace", "UISpriteAnimationDrasazo" }, { "Prefabs/aFace", "panFaceItemClicked" },
            { "Prefabs/RewardsLoginPanel", "RewardsLoginPanel" }, { "Prefabs/RewardsSpecialTimePanel", "RewardsSpecialTimePanel" },
            { "Match/Prefabs/GameRankLife", "GameRankLife" }, { "Match/Prefabs/HallMatchList", "HallMatchRoomList" },
            { "Match/Prefabs/MatchDetail", "MatchDetailPanel" }, { "Match/Prefabs/MatchSubRoomPanel", "MatchSubRoomPanel" },
            { "Match/Prefabs/TabsControl", "HallTabs" },
        };

        public static void Install()
        {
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
                Player.Prefabs[p.Key] = root => AddScripts(root, scripts);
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
            for (int i = 1; i < entries.Length; i++)
            {
                var parts = entries[i].Split(':');
                AddScripts(new GameObject(parts[0].Trim()), parts[1]);
            }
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
