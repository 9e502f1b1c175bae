/*
 * Shows daily login prizes one panel at a time. Awake continues only if more than 5 seconds have
 * passed since a prize list was last handled, a time that is shared by all instances; otherwise it
 * destroys its parent at once. Start requests the list, and each item becomes a login or
 * special-time panel whose draw button calls DrawPrize. A fetch result or a failure dialog moves
 * m_PriseIndex to the next panel. Running past the list, or getting no reply within 2 seconds,
 * destroys the parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// login daily
/// </summary>
public class RewardsLoginHandler : MonoBehaviour
{
    public RewardsModule Module;
    /// <summary>
    /// Shared by all instances, set when a prize list arrives and read by IsNeedToHandle; its
    /// initial value lies far enough in the past that the first check passes.
    /// </summary>
    protected static System.DateTime LastHandleTime = new System.DateTime(2003, 3, 10);

    protected RewardsPopPanelBase PopPanel;

    /// <summary>
    /// The category, type and number of the last prize sent: the success path credits money with
    /// them, and DrawPrize sends them as the previous prize in follow-up acknowledgements.
    /// </summary>
    protected int m_LastDrawType = 0;
    protected int m_LastDrawNum = 0;
    protected int m_LastDrawCategory = 0;

    protected ArrayList m_PrizeItems = null;

    protected bool m_IsNeedHandle = false;

    /// <summary>
    /// Index into m_PrizeItems of the panel being shown; it is -1 until the list arrives.
    /// </summary>
    protected int m_PriseIndex = -1;

    private void Awake()
    {
        m_IsNeedHandle = this.IsNeedToHandle();
        if (m_IsNeedHandle)
        {
            Module.RegisterMsgHandler(this.HandleMsgs);
        }
        else
        {
            this.HandleComplete();
        }
    }

    private void Start()
    {
        if (m_IsNeedHandle)
        {
            this.RequestPriseList();
            this.StartCoroutine(WaitNoPrizeRespAutoHide());
        }
    }

    private void Update()
    {
    
    }

    /// <summary>
    /// If no list has arrived after 2 seconds, gives up and destroys the parent.
    /// </summary>
    private IEnumerator WaitNoPrizeRespAutoHide()
    {
        yield return new WaitForSeconds(2.0f);
        if (m_PrizeItems == null)
        {
            RewardsModule.Log("----RewardsLoginHandler----WaitNoPrizeRespAutoHide--");
            this.HandleComplete();
        }
        yield return null;
    }

    /// <summary>
    /// Reacts only to sub ids 161 and 166, without checking the main id, and returns true for every
    /// message. The list data is read from static fields rather than from item.msg.
    /// </summary>
    public bool HandleMsgs(Eldeto.Common.MsgItem item)
    {
        if (item.idSub == 161)
        {
            RewardsModule.Log("----RewardsLoginHandler----receive---WPServer_RespLoginPriseInfo--askid=" + Eldeto.Common.WPServer_RespLoginPriseInfoAll.lAskID);
            // An ask id of zero ends handling without showing anything and without updating
            // LastHandleTime.
            if (Eldeto.Common.WPServer_RespLoginPriseInfoAll.lAskID == 0)
            {
                this.HandleComplete();
                return true;
            }
            LastHandleTime = System.DateTime.Now;
            m_PrizeItems = Eldeto.Common.WPServer_RespLoginPriseInfoAll.Items;
            // If the list arrives again, the current index is kept, so showing does not restart
            // from the first prize.
            if (m_PriseIndex < 0)
            {
                m_PriseIndex = 0;
            }
            RewardsModule.Log("-----m_PrizeItems.Count=" + m_PrizeItems.Count);
            if (m_PrizeItems.Count <= 0)
            {
                this.HandleComplete();
            }
            else
            {
                this.ShowPrizePanel();
            }
        }
        else if(item.idSub==166)
        {
            Eldeto.Common.WPServer_FetchPriseResp msg = (Eldeto.Common.WPServer_FetchPriseResp)item.msg;
            if (msg.iResult == 0)
            {
                RewardsModule.Log("--RewardsLoginHandler.cs--WPServer_FetchPriseResp---success!!!--uid=" + RewardsModule.LoginUserId);
                // On success the drawn amount is credited and the panel is closed. A
                // category-specific text is shown; if that key has no text (empty, or the key
                // itself comes back), a generic text is used.
                RewardsModule.RefreshUserMoney(m_LastDrawNum, m_LastDrawType);
                GameObject.Destroy(PopPanel.gameObject);
                PopPanel = null;

                string prizeCategory = "prise_category_" + msg.iCategory.ToString() + "_success";
                string txt = RewardsModule.GetLanguageText(prizeCategory);
                if (string.IsNullOrEmpty(txt) || txt == prizeCategory)
                {
                    txt = RewardsModule.GetLanguageText("prise_fetch_success");
                }
                txt = txt.Replace("info", m_LastDrawNum.ToString() + this.GetPrizeItemName(msg.iPriseType));//数字和标签需要分别获取
                PopMessageUtil.showPopMessage(txt, 1);

                m_PriseIndex++;
                this.ShowPrizePanel();
            }
            else
            {
                RewardsModule.Log("--RewardsLoginHandler.cs--WPServer_FetchPriseResp---iResult=" + msg.iResult + "---iPriseType=" + msg.iPriseType + "--iPriseNum=" + msg.iPriseNum + "--uid=" + RewardsModule.LoginUserId);
                Dialog.Show(RewardsModule.GetLanguageText("draw_prize_failed") + "(" + msg.iResult + ")", ShowDrawErrorCallBack, true);
            }
        }

        return true;
    }

    /// <summary>
    /// Parses the localized prise_item text as semicolon-separated "type,name" entries, trimming
    /// spaces, commas and semicolons. For example, "1,Gold;2,Gem" with type 2 returns "Gem".
    /// Entries without a comma are skipped, a non-numeric type makes int.Parse throw, and no match
    /// returns an empty string.
    /// </summary>
    private string GetPrizeItemName(int prizeType)
    {
        string[] items = RewardsModule.GetLanguageText("prise_item").Trim(new char[] { ' ', ';' }).Split(';');
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = items[i].Trim(new char[] { ' ', ',' });
            if (string.IsNullOrEmpty(items[i]))
            {
                continue;
            }
            int siIdx = items[i].IndexOf(",");
            if (siIdx < 0)
            {
                continue;
            }
            int dwNum = int.Parse(items[i].Substring(0, siIdx));
            
            if (dwNum != prizeType)
            {
                continue;
            }
            string pName = items[i].Substring(siIdx + 1);
            return pName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 领取奖品，复位界面
    /// </summary>
    /// <param name="isOk"></param>
    private void ShowDrawErrorCallBack(bool isOk)
    {
        GameObject.Destroy(this.PopPanel.gameObject);
        this.PopPanel = null;

        m_PriseIndex++;
        this.ShowPrizePanel();
    }

    /// <summary>
    /// 请求今天的奖励列表
    /// </summary>
    protected void RequestPriseList()
    {
        Eldeto.Common.WPServer_ReqLoginPriseInfo msg = new Eldeto.Common.WPServer_ReqLoginPriseInfo();
        msg.wGameID = RewardsModule.GameId;
        msg.dwUserID = RewardsModule.LoginUserId;
        this.Module.SendMsg(msg);
    }

    /// <summary>
    /// 将第m_PriseIndex个奖励显示出来
    /// </summary>
    protected void ShowPrizePanel()
    {
        if (this.PopPanel != null)
        {
            return;
        }

        if (m_PriseIndex >= m_PrizeItems.Count)
        {
            RewardsModule.Log("----RewardsLoginHandler.cs---ShowPrizePanel()-----HandleComplete--------");
            this.HandleComplete();
            return;
        }

        System.Object awardMsg = m_PrizeItems[m_PriseIndex];

        if (awardMsg is Eldeto.Common.LoginAwardRespUnit)//如果是登陆奖励单元
        {
            this.PopPanel = RewardsLoginPanel.ShowPanel(this.gameObject);
        }
        else if (awardMsg is Eldeto.Common.SpecialTimeAwardRespUnit)//特殊时段奖励单元
        {
            this.PopPanel = RewardsSpecialTimePanel.ShowPanel(this.gameObject);
        }
        else
        {
            m_PriseIndex++;
            this.ShowPrizePanel();
            return;
        }

        this.PopPanel.DoDrawPrize = DrawPrize;
        if (!this.PopPanel.SetData(awardMsg))
        {
            GameObject.Destroy(this.PopPanel.gameObject);
            this.PopPanel = null;
            m_PriseIndex++;
            this.ShowPrizePanel();
        }
    }

    /// <summary>
    /// At index 0 a plain fetch is sent. At later indexes an acknowledgement with bContinued = 1 is
    /// sent, which also carries the previous prize's category, type and number. Both paths then
    /// record the current prize as the previous one.
    /// </summary>
    protected void DrawPrize()
    {
        RewardsModule.Log("-----DrawPrize---SendMsg-----");
        //send fetch prise msg
        if (m_PriseIndex == 0)
        {
            Eldeto.Common.WPServer_FetchPrise msg = new Eldeto.Common.WPServer_FetchPrise();
            msg.dwUserID = Eldeto.Common.WPServer_RespLoginPriseInfoAll.dwUserID;
            msg.lAskID = Eldeto.Common.WPServer_RespLoginPriseInfoAll.lAskID;
            msg.iCategory = this.PopPanel.PrizeCategory;
            msg.iPriseType = this.PopPanel.PrizeType;
            msg.iPriseNum = this.PopPanel.PrizeNum;
            m_LastDrawCategory = msg.iCategory;
            m_LastDrawType = msg.iPriseType;
            m_LastDrawNum = msg.iPriseNum;

            this.Module.SendMsg(msg);
        }
        else
        {
            Eldeto.Common.WPServer_FetchPriseAck msg = new Eldeto.Common.WPServer_FetchPriseAck();
            msg.bContinued = 1;
            msg.dwUserID = Eldeto.Common.WPServer_RespLoginPriseInfoAll.dwUserID;
            msg.lAskID = Eldeto.Common.WPServer_RespLoginPriseInfoAll.lAskID;
            msg.iCategory = this.PopPanel.PrizeCategory;
            msg.iPriseType = this.PopPanel.PrizeType;
            msg.iPriseNum = this.PopPanel.PrizeNum;
            msg.iPreCategory = m_LastDrawCategory;
            msg.iPrePriseType = m_LastDrawType;
            msg.iPrePriseNum = m_LastDrawNum;
            m_LastDrawCategory = msg.iCategory;
            m_LastDrawType = msg.iPriseType;
            m_LastDrawNum = msg.iPriseNum;

            this.Module.SendMsg(msg);
        }
    }

    /// <summary>
    /// True when more than 5 seconds have passed since LastHandleTime, so a handler created within
    /// 5 seconds of a list reply finishes at once.
    /// </summary>
    protected bool IsNeedToHandle()
    {
        if ((System.DateTime.Now - LastHandleTime).TotalSeconds > 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys the parent object, which takes this handler with it; does nothing when there is no
    /// parent.
    /// </summary>
    protected void HandleComplete()
    {
        if (this.transform != null && this.transform.parent != null && this.transform.parent.gameObject != null)
        {
            GameObject.Destroy(this.transform.parent.gameObject);
        }
    }
}
