/*
 * Previews parts of the game-scene UI in the editor. On Start it removes the prepare and
 * change-desk buttons, assigns player heads with the local seat fixed to East, runs
 * PiaoUtil.ShowHuaList for seats 0 to 3, and switches to the card-playing state. Each OnGUI pass
 * then draws buttons that trigger score, chat, marquee, card-swap and guide-tip effects.
 */
using UnityEngine;

using Eldeto.Game;
using Eldeto.Game.MaJiang.Base;

/// <summary>
/// 开发人员测试预览
/// UI逻辑不能调试
/// </summary>
public class Tester : MonoBehaviour
{
    static Change3Cards.AnimCompleted jy;

    void Start ()
    {
        DelOtherUI();

        ShowUserHead();
	    
        PiaoFen();

        // 出牌状态切换
        MJPUIhelper.SetState(MJPUIOPState.OUTCARD);
    }

    void OnGUI()
    {
        // GUILayout.Button returns true only for the click event, so although OnGUI runs several
        // times per frame, each effect fires once per click.
        ShowScore();
        ShowChat();
        ShowPaoMaDeng();
        ShowChangeCardAnim();
        ShowGuideTip();
    }

    // 删除一些非开发需要的其他UI模块
    void DelOtherUI()
    {
        Object.Destroy(GameObject.Find("PrepareButton(Clone)"));    // 准备按钮
        Object.Destroy(GameObject.Find("ChangeDeskButton(Clone)")); // 换桌按钮
    }

    // 获得头像
    void ShowUserHead()
    {
        GamingData.Init();
        // The local player is fixed to seat East so the head layout has a known point of view.
        GamingData.CurrentIdx = SitDirection.East;  // 当前玩家服务器索引
        UserHeaderUtil.assignUser(UserHeaderUtil.UserHeaderPositionType.gaming);
    }

    // 飘花
    void PiaoFen()
    {
        for (int i = 0; i < 4; i++)
        {
            PiaoUtil.ShowHuaList(i);
        }
    }

    // 显示得分
    void ShowScore()
    {
        if (GUILayout.Button("显示得分动画"))
        {
            for (byte i = 0; i < 4; i++)
            {
                // Even seats 0 and 2 get the gain string and odd seats 1 and 3 the loss string, so
                // both kinds of score animation show at once.
                Score.ShowScore(i % 2 == 0 ? "j+1000" : "j-34000", (SitDirection)i);
            }
        }
    }

    // 显示聊天
    void ShowChat()
    {
        if (GUILayout.Button("显示聊天"))
        {
            string chatStr = "我要把你赢的只剩一条内裤！";
            for (byte i = 0; i < 4; i++)
            {
                Speak.Show(chatStr, (SitDirection)i);
            }
        }
    }

    // 显示跑马灯
    void ShowPaoMaDeng()
    {
        if (GUILayout.Button("跑马灯"))
        {
            string chatStr = "我要把你赢的只剩一条内裤！";
            PopMessageUtil.showPopMessage(chatStr, 3);
        }
    }

    // 显示换牌动画
    void ShowChangeCardAnim()
    {
        if (GUILayout.Button("换牌动画"))
        {
            // The game state is set before the animation starts; integer Random.Range excludes its
            // upper bound, so the argument is 1 to 11, and the completion callback does nothing.
            MaJiangGameModule.Instance.GameState = MjGameStateType.DealBaseCard;    // 游戏开始到换牌过程
            Change3Cards.ShowAnimation(UnityEngine.Random.Range(1, 12), () =>
            {
            });
        }
    }

    // 显示引导提示
    void ShowGuideTip()
    {
        if (GUILayout.Button("引导提示"))
        {
            string tipName = "play_card";
            string key = "guide_tip_" + tipName + "_num";
            // The stored count under key guide_tip_play_card_num is reset to 0 on every press
            // before Show is called.
            PlayerPrefs.SetInt(key, 0); // 为了测试，先将次数强制设为0
            GameGuideTip.Show(tipName);
        }
    }
}
