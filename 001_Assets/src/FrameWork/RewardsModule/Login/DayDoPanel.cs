/*
 * Runs a daily reward panel with four blocks: a daily login prize, a VIP prize, a first-pay
 * restore entry and a promotion slot. Awake looks up the first-pay task, draws every block from
 * cached state and registers HandleMsgs with the module. Start disables the login button, sends
 * the login-prize query (plus a VIP query for VIP users) and starts fallback coroutines. Server
 * replies reach HandleMsgs, which routes by sub-id, updates the shared static Checker and redraws
 * the affected block. Checker keeps most values in PlayerPrefs under keys that include the login
 * user id, so they outlive the panel; the static Show method places the panel under an Anchor
 * child of the UI camera.
 */
using System;
using System.Collections;
using Eldeto.Common;
using Eldeto.Game.PublicModule.Match;
using UnityEngine;

public class DayDoPanel : MonoBehaviour
{
    /// <summary>
    /// Must be set before Awake runs, because Awake registers HandleMsgs on it.
    /// </summary>
    public RewardsModule Module;

    public UILabel LoginDescLabel;
    public UIButton LoginDrawBtn;

    public UISprite VipLogo;
    public UILabel VipDesc;
    public UIButton VipDrawBtn;

    public UISprite RestoreLogo;
    public UILabel RestoreDesc;
    public UIButton RestoreBtn;

    // 推广活动
    public UISprite AdLogo;
    public UILabel AdTitle;
    public UILabel AdDesc;
    public UIButton AdBtn;

    /// <summary>
    /// True once the first-pay task is in a completed state (any state other than 0 or 1); it picks
    /// the layout of both the restore block and the ad block.
    /// </summary>
    private bool m_HasFirstPay;
    /// <summary>
    /// Shared by every panel instance. Most of its properties are backed by per-user PlayerPrefs,
    /// so flags such as HasDrawLogin survive closing and reopening the panel; LoginAskId and
    /// LoginMaxDay are plain fields held only in memory.
    /// </summary>
    protected static DrawPriseChecker Checker = new DrawPriseChecker();
    private static bool IsVip
    {
        get
        {
            return HallLogic.IsVip;
        }
    }
    /// <summary>
    /// Set by InitAds to either OnClickMatch or opening shop page 0, and run by OnClickAd.
    /// </summary>
    private Action m_ClickAdDo;
    /// <summary>
    /// Set when a login-prize reply carries a LoginAwardRespUnit; WaitCheckReceiveLoginResp reads
    /// it after its three-second wait.
    /// </summary>
    private bool m_HasReceiveLoginMsg;
    /// <summary>
    /// Null until TaskDataManager holds a matching task; WaitFirstPayTask polls for it in that
    /// case.
    /// </summary>
    private TaskData m_FirstPayTask;

    void Awake()
    {
        // Takes the next free NGUI panel depth so this panel draws above panels already on screen.
        this.GetComponent<UIPanel>().depth = UIPanel.nextUnusedDepth;
        // The task is looked up first because CheckIfHasFirstPay needs it, and for an unfinished
        // task that check also sends a single-task query.
        this.m_FirstPayTask = this.GetFirstPayTask();
        this.m_HasFirstPay = this.CheckIfHasFirstPay(m_FirstPayTask);

        // A cached claimed flag is trusted only on the same day of the month it was recorded; e.g.
        // LastReqDay 14 with today the 15th clears it so the prize can be offered again.
        if (Checker.HasDrawLogin)
        {
            if (Checker.LastReqDay != DateTime.Now.Day)
            {
                Checker.HasDrawLogin = false;
            }
           
        }
        // Draws all four blocks from cached Checker values so the panel has content before any
        // server reply arrives.
        this.SetVipPrise();
        this.SetLoginPrize();
        this.SetRestore();
        this.InitAds();

        // From here on, server replies come in through HandleMsgs.
        Module.RegisterMsgHandler(HandleMsgs);
    }

    void Start()
    {
        RewardsModule.Log("DayDoPanel.cs--Start--HallLogic.IsVip=" + HallLogic.IsVip);
        // The login button stays disabled until a login-prize reply or the three-second fallback
        // redraws it through SetLoginPrize.
        LoginDrawBtn.isEnabled = false;
        // For VIP users the button waits for the VIP query reply handled in HandleVipPrizeResp.
        if (IsVip)
            VipDrawBtn.isEnabled = false;
        // The fallback is only started when the cached state says the login prize is still
        // unclaimed.
        if (!Checker.HasDrawLogin)
            StartCoroutine(WaitCheckReceiveLoginResp());
        // Awake found no task yet, so polling starts; it redraws the restore and ad blocks once
        // the task shows up.
        if (m_FirstPayTask == null)
            StartCoroutine(WaitFirstPayTask());
        this.SendReqMsgs();
    }

    /// <summary>
    /// If no login unit arrived within three seconds, the prize is treated as already claimed,
    /// which shows the disabled button and the next day's value instead of a button that stays
    /// disabled with stale text.
    /// </summary>
    private IEnumerator WaitCheckReceiveLoginResp()
    {
        yield return new WaitForSeconds(3);
        if (!m_HasReceiveLoginMsg)
        {
            Checker.HasDrawLogin = true;
            SetLoginPrize();
        }
    }

    /// <summary>
    /// With first pay done, shows a disabled button and asks the server for the restore status,
    /// whose reply HandleRestoreBackStat uses to set the button's final look. Otherwise the button
    /// is enabled and OnClickRestore sends it to the shop, with the task text shown only when the
    /// task is known.
    /// </summary>
    private void SetRestore()
    {
        if (this.m_HasFirstPay)
        {
            RestoreLogo.spriteName = "item_restore";
            RestoreDesc.text = string.Empty;

            SetBtnSprite(RestoreBtn,"btn_fn_invalid", "btn_fn_invalid");
            RestoreBtn.isEnabled = false;

            CommModule.ReqGoldIngotsBackStat(0, 0);
        }
        else
        {
            RestoreLogo.spriteName = "item_first_pay";
            SetBtnSprite(RestoreBtn, "btn_pay", "btn_pay_press");
            RestoreBtn.isEnabled = true;
            if (m_FirstPayTask != null)
                RestoreDesc.text = m_FirstPayTask.TaskInfo;
            else
                RestoreDesc.text = string.Empty;
        }
    }


    /// <summary>
    /// The press sprite is used for hover, pressed and disabled states alike.
    /// </summary>
    private void SetBtnSprite(UIButton btn, string normal, string press)
    {
        btn.normalSprite = normal;
        btn.hoverSprite = press;
        btn.pressedSprite = press;
        btn.disabledSprite = press;
    }

    /// <summary>
    /// Routes by idSub to one handler and returns that handler's result; unknown ids and the
    /// single-task reply return false. The single-task reply only counts when its task id matches
    /// the first-pay task, and a completed state switches the restore block to its paid layout.
    /// </summary>
    public bool HandleMsgs(MsgItem item)
    {
        if (item.idSub == (int)UiMsgDef.EM_UI_SUB.WPServer_RespLoginPriseInfo)
        {
            return HandleLoginPriseResp(item);
        }
        else if (item.idSub == (int)UiMsgDef.EM_UI_SUB.WPServer_FetchPriseResp)
        {
            return HandleFetchPriseResp(item);
        }
        else if (item.idSub == (int)UiMsgDef.EM_UI_SUB.Proto_WPServer_VIPPriseResp)
        {
            return HandleVipPrizeResp(item);
        }
        else if (item.idSub == (int)UiMsgDef.EM_UI_SUB.Proto_WPServer_UserGoldIngotsBackStatResp)
        {
            return HandleRestoreBackStat(item);
        }
        else if (item.idSub == (int)UiMsgDef.EM_UI_SUB.WPServer_UserPickUpGoldIngotsBackResp)
        {
            return HandleRestorePickResp(item);
        }
        else if (item.idSub == (int)UiMsgDef.EM_UI_SUB.WPServer_Task_Single_Resp)
        {
            var resp = (WPServer_Task_Single_Resp)item.msg;
            RewardsModule.Log("DayDoPanel.cs---WPServer_Task_Single_Resp=" + resp.ToString() + "--m_FirstPayTask=" + (this.m_FirstPayTask == null ? "null" : this.m_FirstPayTask.ToString()));
            if (m_FirstPayTask != null && m_FirstPayTask.iTaskID == resp.iTaskID)
            {
                this.m_FirstPayTask.iTaskState = resp.iTaskState;
                if (IsTaskCompleted(m_FirstPayTask.iTaskState))
                {
                    this.m_HasFirstPay = true;
                    this.SetRestore();
                }
            }
        }
        return false;
    }

    // 登陆赠送
    private bool HandleLoginPriseResp(MsgItem item)
    {
        // The unit list is read from the static WPServer_RespLoginPriseInfoAll, not from item.msg.
        var items = WPServer_RespLoginPriseInfoAll.Items;
        RewardsModule.Log("----DayDoPanel--HandleLoginPriseResp-----WPServer_RespLoginPriseInfo--askid=" + WPServer_RespLoginPriseInfoAll.lAskID + "--items.count=" + (items == null ? 0 : items.Count));
        // A missing or empty list is treated as claimed today, which disables the button and
        // stamps today's day.
        if (items == null || items.Count <= 0)
        {
            Checker.HasDrawLogin = true;
            Checker.LastReqDay = DateTime.Now.Day;
            SetLoginPrize();
            return false;
        }

        // Only LoginAwardRespUnit entries are used; each one overwrites Checker and redraws the
        // block.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] is LoginAwardRespUnit)
            {
                m_HasReceiveLoginMsg = true;
                var unit = (LoginAwardRespUnit)items[i];
                var list = unit.Items;
                RewardsModule.Log("-----WPServer_RespLoginPriseInfoAll.Items[" + i + "]=LoginAwardRespUnit---focusday=" + unit.focusday + "--uid=" + RewardsModule.LoginUserId);
                // focusday is 1-based and becomes a 0-based index; e.g. focusday 3 with a
                // five-entry list gives day 2 and LoginMaxDay 4.
                var day = unit.focusday - 1;
                Checker.LoginMaxDay = list.Count - 1;
                Checker.LastReqDay = DateTime.Now.Day;
                Checker.LoginDayIndex = day;
                Checker.LoginPrizeType = unit.atype;
                Checker.LoginAskId = WPServer_RespLoginPriseInfoAll.lAskID;
                for (int j = 0; j < list.Count; j++)
                {
                    RewardsModule.Log("-----PriseCfgVal----k=" + j + "----iValue=" + list[j].iValue + "----Accepted=" + list[j].Accepted);
                    if (day == j)
                    {
                        Checker.HasDrawLogin = list[j].Accepted;
                        Checker.LoginPrizeNum = list[j].iValue;
                        // On the last day there is no following entry, so the next value repeats
                        // today's; e.g. day 4 of 0..4 sets LoginNextNum to list[4].iValue.
                        if (j < Checker.LoginMaxDay)
                        {
                            Checker.LoginNextNum = list[j + 1].iValue;
                        }
                        else
                        {
                            Checker.LoginNextNum = list[j].iValue;
                        }
                    }
                }
                SetLoginPrize();
            }
        }
        return true;

    }

    // 领取奖品
    private bool HandleFetchPriseResp(MsgItem item)
    {
        var resp = (WPServer_FetchPriseResp)item.msg;
        if (resp.Category != PRISE_CATEGORY.PRISE_CATEGORY_DOLE)
        {
            RewardsModule.Log("--DayDoPanel.cs--WPServer_FetchPriseResp---resp.iPriseType=" + resp.iPriseType + "--LoginPrizeType=" + Checker.LoginPrizeType);
            return false;
        }

        // A non-zero iResult shows the code in a dialog and re-enables the login button when the
        // dialog closes, whatever the answer.
        if (resp.iResult != 0)
        {
            RewardsModule.Log("--DayDoPanel.cs--WPServer_FetchPriseResp---iResult=" + resp.iResult + "---iPriseType=" + resp.iPriseType + "--iPriseNum=" + resp.iPriseNum + "--uid=" + RewardsModule.LoginUserId);

            Dialog.Show(RewardsModule.GetLanguageText("draw_prize_failed") + "(" + resp.iResult + ")", (isOk) =>
            {
                LoginDrawBtn.isEnabled = true;
            }, true);
            return false;
        }
        else
        {
            RewardsModule.Log("--DayDoPanel.cs--WPServer_FetchPriseResp---success!!!--uid=" + RewardsModule.LoginUserId + "--" + resp.ToString());
            RewardsModule.RefreshUserMoney(resp.iPriseNum, resp.iPriseType);

            // Falls back to the generic success text when the category-specific lookup is empty or
            // equals its own key.
            var fs = RewardsModule.GetLanguageText("prise_category_" + resp.iCategory + "_success");
            if (string.IsNullOrEmpty(fs) || fs == "prise_category_" + resp.iCategory + "_success")
            {
                fs = RewardsModule.GetLanguageText("prise_fetch_success");
            }
            // The word info in the template becomes the amount followed by the item name; e.g.
            // iPriseNum 500 gives 500 and then the name from GetPrizeItemName.
            fs = fs.Replace("info", resp.iPriseNum + GetPrizeItemName(resp.iPriseType));
            PopMessageUtil.showPopMessage(fs, 1);
            // Marking the prize claimed makes SetLoginPrize show the next day and disable the
            // button.
            Checker.HasDrawLogin = true;
            SetLoginPrize();
        }
        return true;
    }


    // vip
    private bool HandleVipPrizeResp(MsgItem item)
    {
        // One reply type serves two operations: a query, which sets HasDrawVip from the fetch
        // state, and a get, which claims the prize.
        var resp = (WPServer_VIPPriseResp)item.msg;
        RewardsModule.Log("DayDoPanel.cs----HandleVipPrizeResp--resp=" + resp.ToString());
        if (resp.OpType == EM_VIP_PRISE_OP.EM_VIP_PRISE_OP_Q)
        {
            // These two states set the text and button directly without SetVipPrise, so the button
            // sprites stay as last drawn.
            if (resp.FetchState == EM_FETCH_STATE.EM_FETCH_STATE_UNABLE)
            {//不能领取
                Checker.HasDrawVip = true;
                VipDesc.text = RewardsModule.GetLanguageText("vip_des_cannot_fetch");
                VipDrawBtn.isEnabled = false;
            }
            else if (resp.FetchState == EM_FETCH_STATE.EM_FETCH_STATE_HASFETCH)
            {//已领取
                Checker.HasDrawVip = true;
                VipDesc.text = RewardsModule.GetLanguageText("vip_des_fetching");
                VipDrawBtn.isEnabled = false;
            }
            else if (resp.FetchState == EM_FETCH_STATE.EM_FETCH_STATE_NO)
            {//未领取
                Checker.HasDrawVip = false;
                Checker.VipPrizeType = resp.iPriseType;
                Checker.VipPrizeNum = resp.iPriseNum;
                SetVipPrise();
            }
            else if (resp.FetchState == EM_FETCH_STATE.EM_FETCH_STATE_FETCHING)
            {//领取中
                Checker.HasDrawVip = true;
                Checker.VipPrizeType = resp.iPriseType;
                Checker.VipPrizeNum = resp.iPriseNum;
                SetVipPrise();
            }
        }
        else if (resp.OpType == EM_VIP_PRISE_OP.EM_VIP_PRISE_OP_GET)
        {
            if (resp.Result == EM_VIP_PRISE_RESULT.EM_VIP_PRISE_Res_Succ)
            {
                Checker.HasDrawVip = true;
                Checker.VipPrizeType = resp.iPriseType;
                Checker.VipPrizeNum = resp.iPriseNum;
                SetVipPrise();
                RewardsModule.RefreshUserMoney(resp.iPriseNum, resp.iPriseType);
                // OR-ing adds crop money and props to whatever update flags RoomChoose already
                // holds.
                RoomChoose.UserValuesToUpdate |= UserValueTypes.CropMoney | UserValueTypes.UProp;
                string message = RewardsModule.GetLanguageText("vip_fetch_success") + resp.iPriseNum + GetPrizeItemName(resp.iPriseType);
                PopMessageUtil.showPopMessage(message, 1);
            }
            else
            {
                string message = RewardsModule.GetLanguageText("vip_fetch_failed") + "(" + resp.Result + ")";
                // The failure dialog re-enables the button once closed, so the user can retry.
                Dialog.Show(message, (isOk) =>
                    {
                        VipDrawBtn.isEnabled = true;
                    }, true);
            }
        }
        return true;
    }

    // 首冲绿色返还
    private bool HandleRestoreBackStat(MsgItem item)
    {
        var resp = (WPServer_UserGoldIngotsBackStatResp)item.msg;
        RewardsModule.Log("----RewardsLoginHandler----HandleRestoreBackStat--" + resp.ToString());
        // Description always replaces the label; iSta values other than 0, 1 and 1000 leave the
        // button as it was.
        RestoreDesc.text = resp.Description;
        if (resp.iSta == 0)
        {//不可领取
            SetBtnSprite(RestoreBtn,"btn_fn_invalid", "btn_fn_invalid");
            RestoreBtn.isEnabled = false;
        }
        else if (resp.iSta == 1)
        {//可领取
            SetBtnSprite(RestoreBtn, "btn_fh", "btn_fh_press");
            RestoreBtn.isEnabled = true;
        }
        else if (resp.iSta == 1000)
        {//已领
            SetBtnSprite(RestoreBtn, "btn_fh_has", "btn_fh_has");
            RestoreBtn.isEnabled = false;
        }
        return true;
    }

    private bool HandleRestorePickResp(MsgItem item)
    {
        var resp = (WPServer_UserPickUpGoldIngotsBackResp)item.msg;
        RewardsModule.Log("----RewardsLoginHandler----HandleRestorePickResp--" + resp.ToString());
        // On success the button is disabled and the status is requested again, so the next
        // HandleRestoreBackStat reply sets the final look; the user's values are also requested
        // again through GetScoreHonorGoldpoint for the current game.
        if (resp.Success)
        {
            PopMessageUtil.showPopMessage(RewardsModule.GetLanguageText("restore_fetch_success"), 1);
            SetBtnSprite(RestoreBtn, "btn_fn_invalid","btn_fn_invalid");
            RestoreBtn.isEnabled = false;
            CommModule.ReqGoldIngotsBackStat(0, 0);
            RoomChoose.UserValuesToUpdate |= UserValueTypes.CropMoney | UserValueTypes.UProp;
            CommModule.GetScoreHonorGoldpoint
                (
                    HallLogic.m_selfinfo.dwUserID,
                    BaseConfig.Instance().GetGameID()
                );

        }
        else
        {
            // On failure the server's FailInfo is shown and the button is enabled again for
            // another try.
            Dialog.ShowOnlyMessage(resp.FailInfo);
            RestoreBtn.isEnabled = true;
        }
        return true;
    }

    /// <summary>
    /// Returns true only for a completed task. An unfinished task sends a single-task request whose
    /// reply comes back through HandleMsgs and can set m_HasFirstPay later.
    /// </summary>
    private bool CheckIfHasFirstPay(TaskData task)
    {
        if (task == null)
            return false;

        if (!IsTaskCompleted(task.iTaskState))
        {
            WPServer_Task_Single_Req req = new WPServer_Task_Single_Req(RewardsModule.LoginUserId, (ushort)RewardsModule.GameId, 0, task.iTaskID, 0, 0);
            CommModule.SendMsg(req);
            return false;
        }
        else
        {
            return true;
        }
    }

    // 检测是否已完成首冲任务
    private bool IsTaskCompleted(int taskState)
    {
        // States 0 and 1 count as not done; every other value, negatives included, counts as
        // completed.
        if (taskState == 0
            || taskState == 1)
        {
            return false;
        }
        return true;
    }


    // 得到首冲的任务
    private TaskData GetFirstPayTask()
    {
        var allTask = TaskDataManager.getInstance().allTaskDataList;
        if (allTask == null || allTask.Count <= 0)
            return null;

        for (int i = 0; i < allTask.Count; i++)
        {
            if (allTask[i].byShowType == 1
                && allTask[i].iTaskAreaType == (int)TaskDataManager.TASK_AREA_TYPE.ACTIVITY_TASK_AREA)
            {//活动任务区的显示的第一份任务,并且属于首冲
                RewardsModule.Log("DayDoPanel.cs--GetFirstPayTask--Find First Pay Task--state=" + allTask[i].iTaskState + "--" + (EM_USERTASK_STATE)(allTask[i].iTaskState));
                return allTask[i];
            }
        }
        return null;
    }


    // 等待首冲的任务数据到来
    private IEnumerator WaitFirstPayTask()
    {
        while (m_FirstPayTask == null)
        {
            yield return new WaitForSeconds(1);
            m_FirstPayTask = this.GetFirstPayTask();
        }

        if (m_FirstPayTask != null)
        {
            m_HasFirstPay = this.CheckIfHasFirstPay(m_FirstPayTask);
            this.SetRestore();
            this.InitAds();
        }
        yield return null;
    }

    /// <summary>
    /// VIP users get the prize text with the PrizeNum and PrizeName placeholders filled from
    /// Checker, and a button whose state follows HasDrawVip. Non-VIP users get an enabled button
    /// that OnClickVip sends to shop page 3.
    /// </summary>
    private void SetVipPrise()
    {
        if (IsVip)
        {
            VipLogo.spriteName = "item_rewards";
            VipDesc.text = RewardsModule.GetLanguageText("vip_desc_is").Replace("PrizeNum", Checker.VipPrizeNum.ToString()).Replace("PrizeName", GetPrizeItemName(Checker.VipPrizeType));
            if (Checker.HasDrawVip)
            {
                VipDrawBtn.normalSprite = "btn_mrkl";
                VipDrawBtn.hoverSprite = "btn_mrkl";
                VipDrawBtn.pressedSprite = "btn_mrkl";
                VipDrawBtn.disabledSprite = "btn_mrkl";
                VipDrawBtn.isEnabled = false;
            }
            else
            {
                VipDrawBtn.normalSprite = "btn_lq";
                VipDrawBtn.hoverSprite = "btn_lq_press";
                VipDrawBtn.pressedSprite = "btn_lq_press";
                VipDrawBtn.disabledSprite = "btn_lq_press";
                VipDrawBtn.isEnabled = true;
            }
        }
        else
        {
            VipLogo.spriteName = "item_vip";
            VipDesc.text = RewardsModule.GetLanguageText("vip_desc_no_is").Replace("NewLine", Environment.NewLine);
            VipDrawBtn.normalSprite = "btn_vip";
            VipDrawBtn.hoverSprite = "btn_vip_press";
            VipDrawBtn.pressedSprite = "btn_vip_press";
            VipDrawBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// day_index is a language string read one character at a time. Once claimed, the character at
    /// LoginDayIndex + 1 (the next day) and LoginNextNum are shown; when the index is already at
    /// LoginMaxDay, the character at LoginDayIndex is used. E.g. index 2 and max 4 show character 3
    /// with LoginNextNum when claimed, and character 2 with LoginPrizeNum when unclaimed.
    /// </summary>
    private void SetLoginPrize()
    {
        var loginDayIndex = RewardsModule.GetLanguageText("day_index");
        var prizeNum = Checker.LoginPrizeNum;
        if (Checker.HasDrawLogin)
        {
            if (Checker.LoginDayIndex < Checker.LoginMaxDay)
            {
                loginDayIndex = loginDayIndex.Substring(Checker.LoginDayIndex + 1, 1);
            }
            else
            {
                loginDayIndex = loginDayIndex.Substring(Checker.LoginDayIndex, 1);
            }
            prizeNum = Checker.LoginNextNum;

            LoginDrawBtn.normalSprite = "btn_mrkl";
            LoginDrawBtn.hoverSprite = "btn_mrkl";
            LoginDrawBtn.pressedSprite = "btn_mrkl";
            LoginDrawBtn.disabledSprite = "btn_mrkl";
            LoginDrawBtn.isEnabled = false;
        }
        else
        {
            loginDayIndex = loginDayIndex.Substring(Checker.LoginDayIndex, 1);

            LoginDrawBtn.normalSprite = "btn_lqjl";
            LoginDrawBtn.hoverSprite = "btn_lqjl_press";
            LoginDrawBtn.pressedSprite = "btn_lqjl_press";
            LoginDrawBtn.disabledSprite = "btn_lqjl_press";
            LoginDrawBtn.isEnabled = true;
        }
        // The template's DayIndex, NewLine, PrizeNum and PrizeName words are replaced in order.
        string desc = RewardsModule.GetLanguageText("login_day_prize");
        desc = desc.Replace("DayIndex", loginDayIndex).Replace("NewLine", Environment.NewLine).Replace("PrizeNum", prizeNum.ToString()).Replace("PrizeName", GetPrizeItemName(Checker.LoginPrizeType));
        LoginDescLabel.text = desc;
    }

    // 活动推广
    void InitAds()
    {
        if (m_HasFirstPay)
        {//已首充
            AdLogo.spriteName = "ad_bs";
            AdTitle.text = RewardsModule.GetLanguageText("ad_match_title");
            AdDesc.text = RewardsModule.GetLanguageText("ad_match_desc");
            AdBtn.GetComponentInChildren<UISprite>().spriteName = "btn_cs";
            AdBtn.normalSprite = "btn_cs";
            AdBtn.hoverSprite = "btn_cs_press";
            AdBtn.pressedSprite = "btn_cs_press";
            m_ClickAdDo = OnClickMatch;
        }
        else
        {
            AdLogo.spriteName = "ad_lb";
            AdTitle.text = RewardsModule.GetLanguageText("ad_first_pay_title");
            if (m_FirstPayTask != null)
            {
                string chargeMoney = string.Empty;
                // E.g. prize strings A and B build "A+B+", which TrimEnd turns into "A+B".
                foreach (var p in m_FirstPayTask.priseString)
                {
                    chargeMoney = chargeMoney + p + "+";
                }
                chargeMoney = chargeMoney.TrimEnd('+');
                AdDesc.text = m_FirstPayTask.TaskInfo + Environment.NewLine + chargeMoney;
                // A blank remark after trimming adds no extra line.
                var remark = RewardsModule.GetLanguageText("ad_first_pay_remark").Trim();
                if (!string.IsNullOrEmpty(remark))
                {
                    AdDesc.text = AdDesc.text + Environment.NewLine + remark;
                }
            }
            AdBtn.normalSprite = "btn_cz";
            m_ClickAdDo = () =>
            {
                UIShop.Show(0);
            };

        }
        // Both branches derive hover and pressed sprites from the normal sprite name plus _press.
        AdBtn.hoverSprite = AdBtn.normalSprite + "_press";
        AdBtn.pressedSprite = AdBtn.normalSprite + "_press";

    }


    //////////////////////////////////////////////////////////////
    // click event
    //////////////////////////////////////////////////////////////
    /// <summary>
    /// 领取每天的奖励
    /// </summary>
    private void OnClickDrawLogin()
    {
        // Repeat taps after a claim do nothing; the collider is switched off so the button ignores
        // input while the fetch is pending.
        if (Checker.HasDrawLogin)
            return;
        BoxCollider bc = LoginDrawBtn.GetComponent<BoxCollider>();
        bc.enabled = false;

        // Sends the ask id, type and amount stored from the last login-prize reply; the answer
        // arrives in HandleFetchPriseResp.
        SendMsg(new WPServer_FetchPrise() {dwUserID = RewardsModule.LoginUserId, lAskID = Checker.LoginAskId, iCategory = (int)PRISE_CATEGORY.PRISE_CATEGORY_DOLE, iPriseType = Checker.LoginPrizeType, iPriseNum = Checker.LoginPrizeNum });
    }


    /// <summary>
    /// Non-VIP users go to shop page 3. An already claimed prize only triggers a redraw. Otherwise
    /// the button is disabled and a get request is sent, answered in HandleVipPrizeResp.
    /// </summary>
    private void OnClickVip()
    {
        if (!IsVip)
        {
            UIShop.Show(3);
            return;
        }

        if (Checker.HasDrawVip)
        {
            this.SetVipPrise();
            return;
        }

        VipDrawBtn.isEnabled = false;
        CommModule.ReqVIPPrise(EM_VIP_PRISE_OP.EM_VIP_PRISE_OP_GET, (ushort)RewardsModule.GameId, (int)RewardsModule.LoginUserId, 0);
    }

    /// <summary>
    /// Without first pay this opens shop page 0; otherwise it asks to pick up the restore, answered
    /// in HandleRestorePickResp, and disables the button meanwhile.
    /// </summary>
    private void OnClickRestore()
    {
        if (!m_HasFirstPay)
        {
            UIShop.Show(0);
            return;
        }
        CommModule.ReqPickUpGoldIngotsBack(0, 0);

        RestoreBtn.isEnabled = false;
    }

    void OnClickClose()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Does nothing until InitAds has set the action.
    /// </summary>
    void OnClickAd()
    {
        if (m_ClickAdDo != null)
            m_ClickAdDo();
    }

    /// <summary>
    /// ShowTabIndex is set before either path. Inside a loaded RoomChoose scene with a live
    /// HallTabs instance, the tabs are rebuilt and the panel closes; otherwise the RoomChoose scene
    /// is loaded.
    /// </summary>
    void OnClickMatch()
    {
        HallTabs.ShowTabIndex = 1;
        if (Application.loadedLevelName.Equals("RoomChoose") && HallTabs.Instance != null)
        {//已经在大厅
            RewardsModule.Log("DayDoPanel.cs---OnClickMatch---InitTab");
            HallTabs.Instance.InitTab();
            Destroy(this.gameObject);
        }
        else
        {
            RewardsModule.Log("DayDoPanel.cs---OnClickMatch---LoadAppScenes(Constant.SCENES_HALL)");
            SceneManager.LoadAppScenes("RoomChoose");
        }
    }

    /// <summary>
    /// 从prise_item中找到
    /// </summary>
    private string GetPrizeItemName(int prizeType)
    {
        var allline = RewardsModule.GetLanguageText("prise_item").Trim(' ', ';');
        string[] lines = allline.Split(new char[] { ';' });
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].Trim(' ', ',');
            if (string.IsNullOrEmpty(lines[i]))
                continue;
            int index = lines[i].IndexOf(",");
            if (index < 0)
                continue;
            var pt = int.Parse(lines[i].Substring(0, index));
            if (pt != prizeType)
                continue;
            return lines[i].Substring(index + 1);
        }
        return string.Empty;
    }

    /// <summary>
    /// The login-prize query is always sent and the VIP query only for VIP users; both replies come
    /// back through HandleMsgs.
    /// </summary>
    protected void SendReqMsgs()
    {
        SendMsg(new WPServer_ReqLoginPriseInfo() { wGameID = (short)RewardsModule.GameId, dwUserID = RewardsModule.LoginUserId });

        if (IsVip)
        {
            CommModule.ReqVIPPrise(EM_VIP_PRISE_OP.EM_VIP_PRISE_OP_Q, (ushort)RewardsModule.GameId, (int)RewardsModule.LoginUserId, 0);
        }
    }


    /// <summary>
    /// Every request goes out through the HallModule singleton with the argument 100.
    /// </summary>
    private static void SendMsg(object msg)
    {
        var module = HallModule.Singleton;
        module.SendMsg(msg, 100);
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    public static void Show(bool checkAuto)
    {
        RewardsModule.Log("DayDoPanel.cs---Show---checkAuto=" + checkAuto + "---IsAuto=" + Checker.IsAutoShow + "--HasDrawLogin=" + Checker.HasDrawLogin + "--IsVip=" + IsVip + "--HasDrawVip=" + Checker.HasDrawVip);
        if (checkAuto)
        {
            if (!Checker.IsAutoShow)
                return;
        }

        Transform parent = UICamera.mainCamera.transform.FindChild("Anchor");
        if (parent == null)
        {
            var go = new GameObject();
            go.name = "Anchor";
            go.transform.parent = UICamera.mainCamera.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            var anchor = go.AddComponent<UIAnchor>();
            anchor.uiCamera = UICamera.mainCamera;
            anchor.side = UIAnchor.Side.Center;
            parent = go.transform;
        }

        string moduleName = "DayDoPanel";
        // Keeps at most one panel under the anchor.
        if (parent.FindChild(moduleName) != null)
            return;

        GameObject asset = (GameObject)Resources.Load("Prefabs/" + moduleName);
        GameObject go1 = (GameObject)GameObject.Instantiate(asset);
        // The existence check above finds the panel by this name, so the instance must carry it.
        go1.name = moduleName;
        go1.transform.parent = parent.transform;
        go1.transform.localScale = asset.transform.localScale;
        go1.transform.localPosition = asset.transform.localPosition;

    }


    /// <summary>
    /// Properties read and write PlayerPrefs ints, default 0, under keys
    /// DayDo_&lt;name&gt;_&lt;user id&gt;, so each logged-in user has separate state; bools are
    /// stored as 1 or 0.
    /// </summary>
    protected class DrawPriseChecker
    {
        public long LoginAskId;
        /// <summary>
        /// 登陆赠送:是否领取
        /// </summary>
        public bool HasDrawLogin
        {
            get
            {
                return GetInt("Login_Has") > 0 ? true : false;
            }
            set
            {
                SetInt("Login_Has", value ? 1 : 0);
            }
        }


        /// <summary>
        /// 登陆赠送:第几天
        /// </summary>
        public int LoginDayIndex
        {
            get
            {
                return GetInt("Login_Day");
            }
            set
            {
                SetInt("Login_Day", value);
            }
        }

        /// <summary>
        /// 登陆赠送:赠送的金额
        /// </summary>
        public int LoginPrizeNum
        {
            get
            {
                return GetInt("Login_Num");
            }
            set
            {
                SetInt("Login_Num", value);
            }
        }

        /// <summary>
        /// Starts at 5 and is replaced by the last list index on each login-prize reply.
        /// </summary>
        public int LoginMaxDay = 5;
        /// <summary>
        /// 登陆赠送:后一天赠送的金额
        /// </summary>
        public int LoginNextNum
        {
            get
            {
                return GetInt("Login_Next");
            }
            set
            {
                SetInt("Login_Next", value);
            }
        }

        /// <summary>
        /// 登陆赠送,赠送类型
        /// </summary>
        public int LoginPrizeType
        {
            get
            {
                return GetInt("Login_Type");
            }
            set
            {
                SetInt("Login_Type", value);
            }
        }

        /// <summary>
        /// 是否自动显示
        /// </summary>
        public bool IsAutoShow
        {
            // True when the login prize is unclaimed, a VIP user has an unclaimed VIP prize, or
            // the stored request day differs from today's day of the month.
            get
            {
                if (!HasDrawLogin || (IsVip && !HasDrawVip))
                    return true;
                if (DateTime.Now.Day != LastReqDay)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// vip领奖
        /// </summary>
        public bool HasDrawVip
        {
            get
            {
                return GetInt("Vip_Has") > 0 ? true : false;
            }
            set
            {
                SetInt("Vip_Has", value ? 1 : 0);
            }
        }

        /// <summary>
        /// Vip奖励:奖励数量
        /// </summary>
        public int VipPrizeNum
        {
            get
            {
                return GetInt("Vip_Num");
            }
            set
            {
                SetInt("Vip_Num", value);
            }
        }

        public int VipPrizeType
        {
            get
            {
                return GetInt("Vip_Type");
            }
            set
            {
                SetInt("Vip_Type", value);
            }
        }

        /// <summary>
        /// 上次请求的时间
        /// </summary>
        public int LastReqDay
        {
            get
            {
                return GetInt("ReqDay");
            }
            set
            {
                SetInt("ReqDay", value);
            }
        }


        protected string GetKey(string key)
        {
            // E.g. key Login_Has and user 123 give DayDo_Login_Has_123.
            return string.Format("DayDo_{0}_{1}", key, RewardsModule.LoginUserId);
        }
        protected void SetInt(string key, int val)
        {
            PlayerPrefs.SetInt(GetKey(key), val);
        }
        protected int GetInt(string key)
        {
            return PlayerPrefs.GetInt(GetKey(key), 0);
        }
    }

}
