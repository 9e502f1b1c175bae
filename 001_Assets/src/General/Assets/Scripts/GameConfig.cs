/*
 * Supplies this game's answers to the BaseConfig hooks: one lazily created instance, the game ID
 * and two server addresses taken from Pub, texts looked up through TextManager, and new hall
 * GameObjects that the caller then places. Most of the other overrides only forward to the shop,
 * task, props, match, award-room and rewards modules, so the real behaviour lives in those
 * modules.
 */
using Eldeto.Common;
using UnityEngine;

// 血流成河的配置: BaseConfig.Instance() 返回它; 大厅各部分在这里建出来
public class GameConfig : BaseConfig
{
    public static BaseConfig Instance()
    {
        // Creates the instance on the first call and returns that same object on every later call,
        // through the shared mInstance field.
        return mInstance ?? (mInstance = new GameConfig());
    }

    public override ushort GetGameID()
    {
        return Pub.GAME_ID;
    }

    public override string[] GetIpPort()
    {
        // Returns two "host:port" strings, center server first and register server second; each
        // port is joined on as text.
        return new string[] { Pub.CENTER_SERVER_HOST + ":" + Pub.CENTER_SERVER_PORT, Pub.REGISTER_SERVER_IP + ":" + Pub.REGISTER_SERVER_PORT };
    }

    public override string GetHelpContent(GameObject parent)
    {
        // If "help_rule" has no entry, TextManager.Get returns the key text itself.
        return TextManager.Get("help_rule");
    }

    public override void OnStartLogoScene(GameObject parent)
    {
        AddChild(parent, "logo").AddComponent<UISprite>().spriteName = "logo";
    }

    // 房间列表: 三个房间按钮 server_item1..3 由场景提供, RoomList 加锁和底分
    public override GameObject InitHallRoomList()
    {
        // The object is created at the scene root with no parent, so the caller must attach it
        // where the hall needs it.
        GameObject go = new GameObject("RoomList");
        go.AddComponent<RoomList>();
        return go;
    }

    public override GameObject InitHallTop()
    {
        return new GameObject("HallTop");
    }

    // 完善资料的奖励提示
    public override GameObject InitHallUserGuide(string msg)
    {
        GameObject go = new GameObject("UserGuide");
        AddChild(go, "Label").AddComponent<UILabel>().text = msg;
        go.AddComponent<GuideUser>();
        return go;
    }

    // 大厅显示荣誉值 (大厅也请求它)
    public override bool ShowHonor()
    {
        return true;
    }

    // 大厅显示与进房间限制都用金币
    public override int GetCommonInfoResMoney(WPServer_CommonInfo_Res msg)
    {
        return msg.iMoney;
    }

    public override void ShowConsummateAward()
    {
        Dialog.ShowOnlyMessage(TextManager.Get("consummate_award"));
    }

    // 商店, 任务 (大厅按钮, 提示, 消息), 登录时任务与道具
    public override void EnterShop() { UIShop.Show(); }
    public override void taskShowTask() { TaskUtil.ShowTask(); }
    public override void taskShowNewTaskHint(GameObject gameObject) { TaskUtil.ShowNewTaskHint(gameObject); }
    public override void taskSendGetAllTaskDataMsg(int p, int p_2) { TaskUtil.sendGetAllTaskDataMsg(p, p_2); }
    public override void taskHandleTaskMsgs(MsgItem item) { TaskUtil.HandleTaskMsgs(item); }
    /// <summary>
    /// Task login runs first, then props are initialised before they receive the user ID; the uint
    /// cast keeps only the low 32 bits of the long ID.
    /// </summary>
    public override void taskLoginTask(long userIDP, int version = 2) { TaskUtil.loginTask(userIDP, version); Props.init(); Props.setData((uint)userIDP); }
    // 断线重连: 登录时仍在牌桌 (3,51) -> 回到牌桌
    public override void HandleCutUserReturn(WP_WPServe_CutUser_Return ret) { base.HandleCutUserReturn(ret); OfflineReComeIn.HandleCutUserReturnMsg(ret); }

    // 比赛 (登录时注册消息, 大厅的比赛页), 奖品室 (大厅按钮上的未领奖品数), 登录奖励弹窗
    public override void MatchInitWhenLogin() { Eldeto.Game.PublicModule.Match.MatchAdapt.InitMatchWhenLogin(); }
    public override bool IsMatchGaming { get { return Eldeto.Game.PublicModule.Match.MatchData.IsMatchGaming; } }
    /// <summary>
    /// The award count is bound to the object at the path "btn_exchange/num", which GameObject.Find
    /// only locates while that object is active.
    /// </summary>
    public override void HallStart() { Eldeto.Game.PublicModule.Match.MatchAdapt.AddUiToHall(); Eldeto.Game.PublicModule.AwardRoom.AwardRoom.SetAwardNum(GameObject.Find("btn_exchange/num")); }
    public override void EnterAwardRoom() { Eldeto.Game.PublicModule.AwardRoom.AwardRoom.Show(); }
    public override void RewardsAddLoginUiToHall() { Object.Instantiate(Resources.Load("Prefabs/RewardsLogin")); }
    /// <summary>
    /// Each call adds another subscription to the event, so registering the same callback twice
    /// makes it run twice.
    /// </summary>
    public override void RewardsAddMoneyCallBack(System.Action callBack) { RewardsModule.RefreshMoneyCallBack += callBack; }

    static GameObject AddChild(GameObject parent, string name)
    {
        // Builds an empty named object under the given parent; both callers then add one UI
        // component to it.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
