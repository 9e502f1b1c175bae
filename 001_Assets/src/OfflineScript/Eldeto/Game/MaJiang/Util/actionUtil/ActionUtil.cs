/*
 * Applies mahjong claim and win results to the local game state and the screen. `action` takes a
 * grab message and sends it by operation ID to `pengAction` or `gangAction`. These change the
 * claimer's hand and meld list in `GamingData.CardPlayers`, and they remove the claimed discard
 * from the discarder's pile. `HuAction` handles wins in the same way. Each action plays a voice
 * line and a sound effect, then shows an animation placed by `getCenterPoint`, then tells
 * `MJPUIhelper` to redraw.
 */
using System;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Common;

/// <summary>
/// 麻将动作工具类
/// </summary>
public class ActionUtil
{
    public static void showAnimation(CommonAnimation.AniType aniType, SitDirection direction)
    {
        int[] point = getCenterPoint(aniType, direction);
        CommonAnimation.startAnimation(aniType, point);
    }

    /// <summary>
    /// Returns the animation offset for a seat. For the default size, x=(854-200)/2=327 and
    /// y=(480-250)/2=115. Hu gives x=300, y=0 and Zimo gives x=227, y=0. The seat is first turned
    /// into an orientation relative to the local player.
    /// </summary>
    private static int[] getCenterPoint(CommonAnimation.AniType aniType, SitDirection direction) {
        int width = 200;
        int height = 250;
        if (aniType.Equals(CommonAnimation.AniType.Hu))
        {
            width = 254;
            height = 480;
        }
        else if (aniType.Equals(CommonAnimation.AniType.Zimo))
        {
            width = 400;
            height = 480;
        }
        int x = (854 - width) / 2;
        int y = (480 - height) / 2;
        Orientation so = GamingData.translateTheDir(direction);
        switch (so)
        {
            case Orientation.Self:
                // For the local player, Hu and Zimo get {0,0} because y is 0. The default size
                // gets {0,-115}.
                return new int[2] { 0, -y };
            case Orientation.Right:
                return new int[2] { x, 0 };
            
            case Orientation.Against:
                if (aniType.Equals(CommonAnimation.AniType.Zimo) || aniType.Equals(CommonAnimation.AniType.Hu))
                {
                    // Win animations opposite sit at y+120, which is 120 because their y is 0.
                    // Other animations sit at y+50, which is 165.
                    return new int[2] { 0, y + 120 };
                }
                else
                {
                    return new int[2] { 0, y + 50 };
                }
            case Orientation.Left:
                return new int[2] { -x, 0 };
        }
        // Any orientation not matched above gets the same offset as Left.
        return new int[2] { -x, 0 };
    }

    public static void showScore(System.Collections.Hashtable tableScore)
    {
        Eldeto.Game.Score.ShowAllScores(tableScore);
    }

    /// <summary>
    /// OperTurn is the claiming seat and DestTurn is the seat whose tile is claimed. The gang type
    /// is taken from the same OperID through `convertGangType`.
    /// </summary>
    public static void action(MsgMjPlayGrab msgMjPlayGrab)
    {
        switch (msgMjPlayGrab.OperID)
        {
            case MjBaseDef.MJ_GRABTYPE_PENG:
                pengAction(msgMjPlayGrab.DestTurn, msgMjPlayGrab.OperTurn, MaJiangPai.Convert(msgMjPlayGrab.OperCard));
                break;
            // MJ_MAX_USER goes down the gang path, and `convertGangType` maps it to mingGang.
            case MjBaseDef.MJ_MAX_USER:
            case MjBaseDef.MJ_GRABTYPE_GANG_MX:
            case MjBaseDef.MJ_GRABTYPE_GANG_AN:
                gangAction(msgMjPlayGrab.DestTurn, msgMjPlayGrab.OperTurn, MaJiangPai.Convert(msgMjPlayGrab.OperCard), convertGangType(msgMjPlayGrab.OperID));
                break;
            case MjBaseDef.MJ_GRABTYPE_TING:
                break;
            case MjBaseDef.MJ_GRABTYPE_HU:
                break;
        }
    }
    
    public static void pengAction(SitDirection DstTurn, SitDirection OprTurn, MaJiangPai pai) {
        UnityEngine.Debug.Log(" pengAction pai "+pai);
        ActionSoundUtil.playSound(ActionSoundUtil.AudioType.peng, OprTurn);
        ActionSoundUtil.playSoundEffect(ActionSoundUtil.AudioEffectType.peng);
        showAnimation(CommonAnimation.AniType.Peng, OprTurn);
        // The claimed tile is the discarder's most recent discard, so it is popped from the end of
        // that seat's discard list.
        removeLastDeskPai(DstTurn);

        List<MaJiangPai> ShouZhonglist = GamingData.CardPlayers[(byte)OprTurn].pai.shouzhong.MjList;

        // A peng uses two matching tiles from the hand. The third tile is the claimed discard.
        MaJiangPaiListUtil.removeFromList(ShouZhonglist, pai, 2);

        List<MajiangPengGang> pengGangList = GamingData.CardPlayers[(byte)OprTurn].pai.pengGangList;

        // The meld records which side it came from, as an orientation relative to the local
        // player.
        MajiangPengGang PengGang = new MajiangPengGang(pai, PengGangType.peng, GamingData.translateTheDir(DstTurn));

        pengGangList.Add(PengGang);

        MJPUIhelper.Peng(OprTurn, DstTurn, pai);

    }

    /// <summary>
    /// A mingGang takes another player's discard and uses three tiles from the hand. A buGang or
    /// anGang is formed from the player's own tiles, so the drawn tile is merged in first. buGang
    /// then removes 1 tile and anGang removes 4.
    /// </summary>
    public static void gangAction(SitDirection DstTurn, SitDirection OprTurn, MaJiangPai pai, PengGangType gangType)
    {
        ActionSoundUtil.playSound(ActionSoundUtil.AudioType.gang, OprTurn);
        ActionSoundUtil.playSoundEffect(ActionSoundUtil.AudioEffectType.gang);
        showAnimation(CommonAnimation.AniType.Gang, OprTurn);

        if (gangType == PengGangType.mingGang)
        {
            //明杠 有人打出牌，自己明杠，花杠当处理 所以是 mingGang
            removeLastDeskPai(DstTurn);
        }
        
        List<MaJiangPai> ShouZhonglist = GamingData.CardPlayers[(byte)OprTurn].pai.shouzhong.MjList;
        
        if (gangType == PengGangType.mingGang)
        {

            MaJiangPaiListUtil.removeFromList(ShouZhonglist, pai, 3);
        }
        else
        {
            //杠牌是自己成立的，要先把摸得牌并入手牌再删除
            if (GamingData.CardPlayers[(byte)OprTurn].pai.mopai != null) {
                ShouZhonglist.Add(GamingData.CardPlayers[(byte)OprTurn].pai.mopai);
                GamingData.CardPlayers[(byte)OprTurn].pai.mopai = null;
                // The hand is sorted again after the drawn tile is appended, so the list stays in
                // default tile order.
                ShouZhonglist.Sort(MaJiangPaiDefaultComparer.Instance);
            }
            
            int num = 1;
            if (gangType == PengGangType.anGang)
            {
                num = 4;
            }

            MaJiangPaiListUtil.removeFromList(ShouZhonglist, pai, num);
        }

        List<MajiangPengGang> pengGangList = GamingData.CardPlayers[(byte)OprTurn].pai.pengGangList;

        // A buGang upgrades the first existing meld whose tile compares equal to `pai`, instead of
        // adding a new entry. If no meld matches, the meld list stays as it is.
        if (gangType == PengGangType.buGang) {

            foreach (MajiangPengGang pengGang in pengGangList)
            {
                if (MaJiangPaiDefaultComparer.CompareTo(pengGang.Pai, pai) == 0)
                {
                    pengGang.Type = PengGangType.buGang;
                    break;
                }
            }

        }
        else
        {
            MajiangPengGang PengGang = new MajiangPengGang(pai, gangType, GamingData.translateTheDir(DstTurn));
            pengGangList.Add(PengGang);
        }
        MJPUIhelper.Gang(OprTurn, DstTurn, pai, gangType);
    }

    /// <summary>
    /// 移除上家出的牌
    /// </summary>
    /// <param name="DstTurn">上家</param>
    public static void removeLastDeskPai(SitDirection DstTurn) {
        List<MaJiangPai> dachuList = GamingData.CardPlayers[(byte)DstTurn].pai.dachu.MjList;
        UnityEngine.Debug.Log("removeLastDeskPai dachuList.Count " + dachuList.Count);
        // An empty discard list is left alone, so calling this with no discards does nothing.
        if (dachuList.Count > 0) {
            dachuList.RemoveAt(dachuList.Count - 1);
        }
    }

    /// <summary>
    /// On a self-drawn win (zimo), DstTurn is the winner. Otherwise DstTurn is the discarder and
    /// each entry in subHuList is a winner, so more than one player can win on the same discard.
    /// Both paths end by showing the win panel and the scores.
    /// </summary>
    public static void HuAction(HuResult huResult)
    {
        DebugManager.Log(" ShowHuPanel huResult.userName " + huResult.userName + " zimo " + huResult.zimo);

        if (huResult.zimo)
        {
            ActionSoundUtil.playSound(ActionSoundUtil.AudioType.zimo, huResult.DstTurn);
            ActionSoundUtil.playSoundEffect(ActionSoundUtil.AudioEffectType.zimo);

            // The drawn tile is cleared before the redraw so the winner's hand is shown without
            // it.
            GamingData.CardPlayers[(byte)huResult.DstTurn].pai.mopai = null;
            ShowSomebodyPai(huResult.DstTurn);

            showAnimation(CommonAnimation.AniType.Zimo, huResult.DstTurn);
            // When the local player wins by self-draw, a Shake component is placed on the root
            // panel, and it is added only if one is not already there.
            if (huResult.DstTurn == GamingData.CurrentIdx)
            {
                Shake CameraShake = GameRootPanel.Instance.gameObject.GetComponent<Shake>();
                if (CameraShake == null)
                {
                    CameraShake = GameRootPanel.Instance.gameObject.AddComponent<Shake>();
                }
            }
        }
        else
        {
            ActionSoundUtil.playSoundEffect(ActionSoundUtil.AudioEffectType.hu);
            foreach (HuResult.SubHuResult subHu in huResult.subHuList) {
                ActionSoundUtil.playSound(ActionSoundUtil.AudioType.hu, subHu.OprTurn);
                showAnimation(CommonAnimation.AniType.Hu, subHu.OprTurn);
                if (subHu.OprTurn == GamingData.CurrentIdx)
                {
                    MJPUIhelper.Focus(null);
                }
            }
            // The winning discard is removed from the discarder's pile once, however many players
            // claimed it.
            removeLastDeskPai(huResult.DstTurn);
            ShowSomebodyPai(huResult.DstTurn);
        }
        HuUtil.ShowHuPanel(huResult);
        showScore(huResult.tableScore);
    }

    /// <summary>
    /// GANG_MX becomes buGang and GANG_AN becomes anGang. Every other value, including MJ_MAX_USER,
    /// becomes mingGang.
    /// </summary>
    public static PengGangType convertGangType(MjBaseDef gangType) {
        switch (gangType)
        {
            case MjBaseDef.MJ_GRABTYPE_GANG_MX:
                return PengGangType.buGang;
            case MjBaseDef.MJ_GRABTYPE_GANG_AN:
                return PengGangType.anGang;
            default:
            case MjBaseDef.MJ_MAX_USER:
                return PengGangType.mingGang;
        }
    }

    /// <summary>
    /// Only focus is changed, and only when the claimer is the local player. DstTurn is not read.
    /// </summary>
    public static void ShowActionPai(SitDirection DstTurn, SitDirection OprTurn) {
        if (OprTurn == GamingData.CurrentIdx)
        {
            MJPUIhelper.Focus(null);
        }
    }

    /// <summary>
    /// Redraws all four seats in turn: East, South, West, then North.
    /// </summary>
    public static void ShowPai() {
        MJPUIhelper.DrawUpdate(SitDirection.East);
        MJPUIhelper.DrawUpdate(SitDirection.South);
        MJPUIhelper.DrawUpdate(SitDirection.West);
        MJPUIhelper.DrawUpdate(SitDirection.North);
    }

    public static void ShowSomebodyPai(SitDirection direct) {
        MJPUIhelper.DrawUpdate(direct);
    }

    public static void GetConnectionState() 
    {
    }
}
