/*
 * Fills the player's profile panel with money, games played, win rate, points, maximum fan, gems
 * and master score from cached hall data. It asks the hall for extra customer info and registers a
 * handler for the reply. When the reply's XML carries a positive maxgamefan that differs from the
 * stored one, it updates GameMain.MaxGameFan and the label. The gem label is refreshed every half
 * second for as long as it exists.
 */
using UnityEngine;
using Eldeto.Common;
using Eldeto.Common.Utility;
using Eldeto.Common.Define;
using Mono.Xml;
using System;
using System.Security;
using Eldeto.Common.Config;

public class RegisterGameInfo : MonoBehaviour
{
    private void Start()
    {
        // The request goes out before the handler is registered, so the handler only catches
        // replies processed after this frame's registration.
        HallModule.Singleton.SendGameCustomerInfo(
        (uint)GlobalData.CurrentUser.Uid, Global.GameId, 0, 0);
        CommModule.Singleton.RegUiMsgHandler(HandleCustomInfoRes);

        transform.localPosition = new Vector3(0, 0, -1);
        //金币
        UILabel money = transform.Find("money/Label_money").gameObject.GetComponent<UILabel>();
        money.text = Global.CurrentUserMoney.ToString();
        //总胜局
        UILabel table = transform.Find("total/Label_total").gameObject.GetComponent<UILabel>();
        WPServer_CommonInfo_Res commInfo = HallLogic.UserDataEx.CommonInfo;
        // Games played are the sum of wins, losses and draws.
        table.text = (commInfo.iWin + commInfo.iLose + commInfo.iDraw).ToString();
        //胜率
        UILabel rate = transform.Find("win_rate/Label_win_rate").gameObject.GetComponent<UILabel>();
        int total = commInfo.iWin + commInfo.iLose + commInfo.iDraw;
        // A total of 0 is treated as 1, so a new player shows 0% instead of dividing by zero.
        if (total == 0)
        {
            total = 1;
        }
        // Rounded to two decimals; for example, 3 wins out of 8 games gives 37.5%.
        rate.text = Math.Round(commInfo.iWin * 1.0 / total * 100, 2) + "%";
        //积分
        UILabel goldpoint = transform.Find("goldpoint/Label_goldpoint").GetComponent<UILabel>();
        goldpoint.text = HallLogic.SelfGoldPoint.ToString();
        //最大番数
        SetManFan(GameMain.MaxGameFan);
        //钻石数
        UILabel gem = transform.FindChild("gem/Label_gem").GetComponent<UILabel>();
        gem.text = HallLogic.SelfGoldIngots.ToString();
        //时时同步
        UpdateGem(gem);
        //大师分
        UILabel dashi = transform.Find("dashifen/Label_dashifen").GetComponent<UILabel>();
        dashi.text = HallLogic.m_selfinfo.mDaShiFen.ToString();
    }

    private void Buy(GameObject obj)
    {
        if (obj.name == "add_gem")
            UIShop.Show(0);
    }

    /// <summary>
    /// Re-schedules itself through Timer.Wait every 0.5 s. The chain ends once Unity reports the
    /// label as destroyed (null).
    /// </summary>
    private void UpdateGem(UILabel label)
    {
        Timer.Wait(0.5f, () =>
        {
            if (label != null)
            {
                label.text = HallLogic.SelfGoldIngots.ToString();
                UpdateGem(label);
            }
        });
    }

    /// <summary>
    /// Writes GameMain.MaxGameFan followed by the last character of the label's current text, so
    /// callers must update MaxGameFan first.
    /// </summary>
    private void SetManFan(int val)
    {
        UILabel topLevel = transform.Find("top_level/Label_top_level").gameObject.GetComponent<UILabel>();
        string str = topLevel.text;
        // Keeps only the trailing unit character of the label's existing text.
        str = str.Substring(str.Length - 1);
        topLevel.text = GameMain.MaxGameFan.ToString() + str;
    }

    /// <summary>
    /// 处理获取客户认证头像信息的回调
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool HandleCustomInfoRes(MsgItem item)
    {
        // Returns false both for unrelated messages and after handling, so other handlers still
        // receive the message.
        if (item.idMain != (byte)Command.MDM_Game) return false;
        if (item.idSub != (byte)Command.ASS_GAME_CUSTOMERINFO) return false;
        // Acts only once the reply is complete (IsEnd) and carries non-empty XML.
        if (WPServer_GameCustomerInfo_Resp_All.IsEnd && !string.IsNullOrEmpty(WPServer_GameCustomerInfo_Resp_All.Xml)) // 收到数据回复
        {
            UnityEngine.Debug.LogError(WPServer_GameCustomerInfo_Resp_All.Xml);
            SecurityParser par = new SecurityParser();
            par.LoadXml(WPServer_GameCustomerInfo_Resp_All.Xml);
            SecurityElement copyroot = par.ToXml();
            // Exceptions raised while reading the children are written to the file log instead of
            // propagating.
            try
            {
                string item_attribute = "maxgamefan";
                for (int i = 0; i < copyroot.Children.Count; i++)
                {
                    SecurityElement iteminfo = (SecurityElement)copyroot.Children[i];
                    //要取的属性
                    if (iteminfo.Attributes.ContainsKey(item_attribute))
                    {
                        int maxgamefan = int.Parse(iteminfo.Attributes[item_attribute].ToString());
                        // Zero, negative or unchanged values leave the stored maximum and the
                        // label alone.
                        if (maxgamefan > 0 && maxgamefan != GameMain.MaxGameFan)
                        {
                            GameMain.MaxGameFan = maxgamefan;
                            SetManFan(maxgamefan);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FileLog.Log(FileLog.Level.E, e.ToString());
            }
        }
        return false;
    }
}
