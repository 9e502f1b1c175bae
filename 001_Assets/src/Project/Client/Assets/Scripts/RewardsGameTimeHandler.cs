/*
 * Drives a play-time treasure box: it shows a countdown label and a box sprite, and it lets the
 * user claim a prize once the countdown reaches zero. Server messages with main id 3 update
 * m_BoxState and the TimeCountDown. A one-second coroutine redraws the label and sometimes sends a
 * correction request. The reply to that request (sub id 164) restarts or opens the box. Clicking
 * an open box sends a fetch request, which is answered by sub id 166 or by a 10-second timeout
 * dialog. A remaining time at or above BOX_MAX_TIME stops all handling and destroys the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 处理游戏时长宝相关的消息
/// </summary>
public class RewardsGameTimeHandler : MonoBehaviour 
{
    /// <summary>
    /// A remaining time from the server at or above this value makes HandleMsgs call HandleComplete
    /// instead of counting.
    /// </summary>
    private const int BOX_MAX_TIME = 990000; //gametime时长领奖
    private const string BOX_SPRITE_OPEN = "game_time_box_open";
    private const string BOX_SPRITE_CLOSE = "game_time_box_close";

    public RewardsModule Module;//模块
    public UISprite BoxSprite; //宝箱
    public UISprite AnimSprite;//动画
    public UILabel TimeLabel; //倒计时时间
    /// <summary>
    /// OnBoxClick copies the ask id, category and prize fields of this reply into the fetch
    /// request; it stays null until the first sub id 164 reply, and while it is null an open box
    /// cannot be fetched.
    /// </summary>
    private Eldeto.Common.WPServer_WealthBoxResp m_BoxResp;//倒计时时间的宝箱消息。
    /// <summary>
    /// BeginBoxCount resets this to 0 for a waiting box; while it is 0 or less, a click on a
    /// waiting box asks the server for a fresh reply instead of showing the wait tip.
    /// </summary>
    private int m_PrizeNum;//奖励
    private BoxState m_BoxState;//宝箱状态

    private TimeCountDown m_TimeCounter = new TimeCountDown();  //倒计时服务
    /// <summary>
    /// Set when a click needs fresh server data; the next sub id 164 reply with time remaining
    /// shows the wait tip and clears this flag.
    /// </summary>
    private bool m_HasClickBox = false; //倒计时结束之前用户点击了宝箱
    /// <summary>
    /// Set by game begin or by a reconnect and cleared by game end; while false, box replies are
    /// stored but not acted on, and clicks on a waiting box are ignored.
    /// </summary>
    private bool m_IsGaming = false; //是否处于游戏局中

    /// <summary>
    /// Lets the first game-begin message skip the correction request, while later game-begin
    /// messages send it.
    /// </summary>
    private bool m_IsFirstJu = true;//是否第一局
    /// <summary>
    /// Keeps the RefreshCountDownTime loop running; HandleComplete clears it to end the loop.
    /// </summary>
    private bool m_IsHandling = true;   //是否正在处理服务器消息
    /// <summary>
    /// Remaining seconds at the last automatic correction; IsNeedAutoReqCountTime compares it with
    /// the live value.
    /// </summary>
    private int m_LastAdjustSeconds = 0; //上次倒计时校正的时间(s)

    /// <summary>
    /// Hides the animation, box and label until a server message decides what to show, and
    /// registers HandleMsgs with the module before Start runs.
    /// </summary>
    private void Awake()
    {
        SetBoxAnimDisplay(false);//让龙骨动画隐藏
        this.SetDisplay(false, false);//让宝箱和倒计时标签都不显示
        this.Module.RegisterMsgHandler(HandleMsgs);
    }

    private void Start()
    {
        this.StartCoroutine(DoInit());
    }

    private IEnumerator DoInit()//初始化
    {
        yield return new WaitForSeconds(0.01f);//等待一帧
        // A reconnecting user is treated as already in a game, so gaming is set and a correction
        // is requested to get the current box state.
        if (Eldeto.Common.HallLogic.IsCutUserReturn)//如果是断线重连用户
        {
            RewardsModule.Log("----RewardsGameTimeHandler--CutUserReturn--serverid=" + Eldeto.Common.CommModule.GameSvrId + "--roomid=" + Eldeto.Common.HallLogic.CurrTable_1);
            m_IsGaming = true;
            RequestAdjustCountTime();//校正时间
        }
        m_IsHandling = true;
        this.StartCoroutine(RefreshCountDownTime());
        yield return null;
    }

    /// <summary>
    /// 侦听从服务器来的消息
    /// </summary>
    public bool HandleMsgs(Eldeto.Common.MsgItem item)
    {
        DebugManager.LogWarning(string.Format("RewardsGameTimeHandler--->>{0}", item));

        if (item.idMain != 3)
        {
            return false;
        }

        // Sub id 162 is a game-begin reply carrying the remaining time.
        if (item.idSub == 162)
        {
            RewardsModule.Log("---RewardsGameTimeHandler---HandleMsgs---WPServer_GameBegin_Resp");
            Eldeto.Common.WPServer_GameBegin_Resp msg = (Eldeto.Common.WPServer_GameBegin_Resp)item.msg;

            if (msg.iTimeLeft >= BOX_MAX_TIME)
            {
                this.HandleComplete();
                return true;
            }

            // BeginBoxCount ignores this reply while a count is running or the box is open. A time
            // left of zero opens the box locally, and the correction request then fetches the box
            // reply that fills m_BoxResp.
            this.BeginBoxCount(msg);

            if (msg.iTimeLeft == 0)
            {
                this.RequestAdjustCountTime();
            }
        }
        else if (item.idSub == 164)
        {
            // Sub id 164 is the box reply. It is stored before any other check, so a later fetch
            // can use it even when no game is running.
            Eldeto.Common.WPServer_WealthBoxResp msg = (Eldeto.Common.WPServer_WealthBoxResp)item.msg;
            RewardsModule.Log("---RewardsGameTimeHandler---WPServer_WealthBoxResp--iTimeRemain=" + msg.iTimeRemain + "---PrizeNum=" + msg.iPriseNum);
            this.m_BoxResp = msg;
            this.m_PrizeNum = msg.iPriseNum;

            if (msg.iTimeRemain >= BOX_MAX_TIME)
            {
                this.HandleComplete();
                return true;
            }

            if (this.m_IsGaming == false)
            {
                RewardsModule.Log("---RewardsGameTimeHandler-----m_IsGaming = false--not handle this WPServer_WealthBoxResp--");
                return true;
            }

            // With no count running, a begin-style record is built, or the last one is reused, and
            // it takes this reply's remaining time so that BeginBoxCount can start the box.
            if (!m_TimeCounter.IsCount)
            {
                if (m_TimeCounter.RespTimeData == null)
                {
                    Eldeto.Common.WPServer_GameBegin_Resp timeData = new Eldeto.Common.WPServer_GameBegin_Resp();
                    timeData.dwServerID = Eldeto.Common.CommModule.GameSvrId;
                    timeData.wRoomID = Eldeto.Common.HallLogic.CurrTable_1;
                    m_TimeCounter.RespTimeData = timeData;
                }
                m_TimeCounter.RespTimeData.iTimeLeft = msg.iTimeRemain;
                RewardsModule.Log("-----First to BeginBoxCount-----iTimeRemain=" + msg.iTimeRemain + "---RespTimeData.iTimeLeft=" + m_TimeCounter.RespTimeData.iTimeLeft);
                this.BeginBoxCount(m_TimeCounter.RespTimeData);
            }
            // A positive time restarts the counter from the server value, which corrects any
            // drift. Zero or less opens the box, stops the counter and shows the animation, so the
            // next click fetches.
            if (msg.iTimeRemain > 0)
            {
                m_BoxState = BoxState.Waiting;
                this.SetDisplay(true, true);
                this.SetLabelLeftTime(msg.iTimeRemain);
                m_TimeCounter.Begin(msg.iTimeRemain);

                if (m_HasClickBox)
                {
                    this.ShowWaitTip(msg.iTimeRemain, msg.iPriseNum);
                    m_HasClickBox = false;
                }
            }
            else
            {
                m_BoxState = BoxState.Open;

                //time over
                BoxSprite.spriteName = BOX_SPRITE_OPEN;
                m_TimeCounter.End();
                this.SetLabelLeftTime(0);

                this.SetBoxAnimDisplay(true);
            }
        } 
        else if (item.idSub == 166)
        {
            //fetch
            Eldeto.Common.WPServer_FetchPriseResp msg = (Eldeto.Common.WPServer_FetchPriseResp)item.msg;
            // Sub id 166 is the fetch result. Both success and failure close the box, hide the
            // label and set the state to None, so only a later correction reply can start the box
            // again.
            RewardsModule.Log("--RewardsGameTimeHandler.cs--WPServer_FetchPriseResp---iResult=" + msg.iResult + "---iPriseType=" + msg.iPriseType + "--iPriseNum=" + msg.iPriseNum);

            if (msg.iResult == 0)
            {
                //success
                this.ShowHasGetTip(m_BoxResp.iPriseNum);
            }
            else
            {
                //fetch fail
                Dialog.Show(RewardsModule.GetLanguageText("draw_prize_failed") + "(" + msg.iResult + ")", FetchErrorCallBack, true);
            }

            this.SetBoxAnimDisplay(false);
            m_BoxState = BoxState.None;
            BoxSprite.spriteName = BOX_SPRITE_CLOSE;
            this.SetDisplay(true, false);

            RewardsModule.Log("----fetch success---is_gaming=" + m_IsGaming);
            // During a game a correction is requested at once, so the next box's countdown can
            // start.
            if (m_IsGaming)
            {
                 this.RequestAdjustCountTime();
            }
        } 
        else if (item.idSub == 94)
        {
            //use left game
            Eldeto.Common.WP_WPServe_UserComeInRoomEX msg = (Eldeto.Common.WP_WPServe_UserComeInRoomEX)item.msg;
            // Only the local user's own room-entry message stops the count and hides the box.
            if (msg._userID == Eldeto.Common.HallLogic.m_selfinfo.dwUserID)
            {
                RewardsModule.Log("RewardsGameTimeHandler--WP_WPServe_UserComeInRoomEX--RoomId=" + msg.roomID);
                m_TimeCounter.End();
                m_BoxState = BoxState.None;
                this.SetDisplay(false, false);
            }
        } 
        else if (item.idSub == 84)
        {
            RewardsModule.Log("RewardsGameTimeHandler--GameBegin");
            //game begin
            m_IsGaming = true; //不处理第一局的GameBegin
            // Every game begin after the first requests a correction.
            if (!m_IsFirstJu)
            {
                this.RequestAdjustCountTime();
            }
            m_IsFirstJu = false;
        }
        else if (item.idSub == 85)
        {
            // Game end stops the counter; BeginBoxCount can start it again from a later reply.
            RewardsModule.Log("RewardsGameTimeHandler--GameEnd");
            //game end
            m_IsGaming = false;
            m_TimeCounter.End();
        }

        return true;
    }

    /// <summary>
    /// Starts the countdown from a begin-style record. It returns early if a count is running or
    /// the box is open, so repeated replies do not reset a running count. A positive time shows the
    /// closed box and clears the prize number. The starting value also becomes m_LastAdjustSeconds,
    /// the baseline for automatic corrections.
    /// </summary>
    private void BeginBoxCount(Eldeto.Common.WPServer_GameBegin_Resp msg)
    {
        if (m_TimeCounter.IsCount || m_BoxState == BoxState.Open)
        {
            RewardsModule.Log("BeginBoxCount---m_TimeCounter.IsCount=" + m_TimeCounter.IsCount + "--m_BoxState=" + m_BoxState + "--return");
            return;
        }
        RewardsModule.Log("BeginBoxCount---dwServerID=" + msg.dwServerID + "; roomid=" + msg.wRoomID + "; iTimeLeft=" + msg.iTimeLeft);
        if (msg.iTimeLeft > 0)
        {
            m_BoxState = BoxState.Waiting;
            this.BoxSprite.spriteName = BOX_SPRITE_CLOSE;
            m_PrizeNum = 0;
        }
        else
        {
            m_BoxState = BoxState.Open;
            this.BoxSprite.spriteName = BOX_SPRITE_OPEN;
        }

        m_TimeCounter.Begin(msg);
        int leftSec = m_TimeCounter.LeftSeconds;
        this.SetLabelLeftTime(leftSec);
        m_LastAdjustSeconds = leftSec;
        this.SetDisplay(true, true);
    }

    /// <summary>
    /// Ends this handler for good: it stops the refresh loop and the counter, unregisters from the
    /// module, moves the object to local z 3000 and destroys it 3 seconds later.
    /// </summary>
    private void HandleComplete()
    {
        m_IsHandling = false;
        m_TimeCounter.End();
        Module.UnRegisterMsgHandler(HandleMsgs);
        this.gameObject.transform.localPosition = new Vector3(0, 0, 3000);
        StartCoroutine(WaitToDestroy());
    }

    private IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(3.0f);
        GameObject.Destroy(gameObject);
    }

    //领取失败
    private void FetchErrorCallBack(bool isOk)
    {
        RequestAdjustCountTime();
    }

    //设置宝箱龙骨动画是否显示 控制龙骨动画的开启和关闭
    private void SetBoxAnimDisplay(bool isShow)
    {
        if (AnimSprite.gameObject.activeSelf != isShow)
        {
            AnimSprite.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// click manual
    /// </summary>
    public void OnBoxClick()
    {
        RewardsModule.Log("----OnBoxClick----" + this.m_BoxState.ToString());
        if (this.m_BoxState == BoxState.None)
        {
            return;
        }

        if (this.m_BoxState == BoxState.Waiting)
        {
            if (!m_IsGaming)
            {
                RewardsModule.Log("----OnBoxClick----m_IsGaming=false");
                return;
            }

            // No prize is known yet, so the click is remembered and a correction is requested; the
            // sub id 164 branch then shows the tip.
            if (this.m_PrizeNum <= 0)
            {
                m_HasClickBox = true;
                this.RequestAdjustCountTime();
                return;
            }

            if (this.m_TimeCounter.IsCount)
            {
                int leftSec = this.m_TimeCounter.LeftSeconds;
                // With under 5 seconds left (for example 3), the tip waits for the correction
                // reply; at 5 or more it uses the local count. If the counter is not running,
                // nothing happens.
                if (leftSec < 5)
                {
                    m_HasClickBox = true;
                    this.RequestAdjustCountTime();
                }
                else
                {
                    this.ShowWaitTip(leftSec, this.m_PrizeNum);
                }
            }
        }
        else if (this.m_BoxState == BoxState.Open)
        {
            if (this.m_BoxResp == null)
            {
                RewardsModule.Log("----OnBoxClick----m_BoxResp == null");
                return;
            }
            // The state becomes Fetching before the send, so extra clicks are ignored and the
            // timeout coroutine can tell whether a result has arrived.
            this.m_BoxState = BoxState.Fetching;
            Eldeto.Common.WPServer_FetchPrise msg = new Eldeto.Common.WPServer_FetchPrise();
            msg.dwUserID = this.m_BoxResp.dwUserID;
            msg.lAskID = this.m_BoxResp.lAskID;
            msg.iCategory = this.m_BoxResp.iCategory;
            msg.iPriseType = this.m_BoxResp.iPriseType;
            msg.iPriseNum = this.m_BoxResp.iPriseNum;
            RewardsModule.Log("Send FetchPrise msg--lAskID=" + msg.lAskID + "; iCategory=" + msg.iCategory + "; iPriseNum=" + msg.iPriseNum);
            this.Module.SendMsg(msg);

            this.StartCoroutine(WaitFetchJudgeOverTime());

        }
        else if (this.m_BoxState == BoxState.Fetching)
        {
            RewardsModule.Log("----RewardsGameTimeHandler---has send fetch prize request---not do any thing---");
            return;
        }
    }

    /// <summary>
    /// Shows a pressed sprite unless the box is open; OnBoxRelease restores the sprite that matches
    /// the state.
    /// </summary>
    private void OnBoxPress()
    {
        if (this.m_BoxState == BoxState.Open)
        {
            return;
        }
        
        BoxSprite.spriteName = "game_time_box_press";
    }

    private void OnBoxRelease()
    {
        if (this.m_BoxState == BoxState.Open)
        {
            BoxSprite.spriteName = BOX_SPRITE_OPEN;
        }
        else
        {
            BoxSprite.spriteName = BOX_SPRITE_CLOSE;
        }
    }

    //判断领取奖励协同
    private IEnumerator WaitFetchJudgeOverTime()
    {
        yield return new WaitForSeconds(10);
        if (m_BoxState == BoxState.Fetching)
        {
            Dialog.Show(RewardsModule.GetLanguageText("fetch_prize_over_time"), FetchErrorCallBack, true);
        }
        yield return null;
    }

    //显示倒计时tip
    private void ShowWaitTip(int leftSeconds, int prizeNum)
    {
        if (leftSeconds <= 0)
        {
            return;
        }
        string txt = RewardsModule.GetLanguageText("rewards_game_time_wait");
        string timeTip = string.Empty;

        int hour = leftSeconds / 3600; //1小时
        if (hour > 0)
        {
            timeTip += hour + RewardsModule.GetLanguageText("rewards_hour"); //小时
            leftSeconds = leftSeconds - hour * 3600;
        }

        int minute = leftSeconds / 60; //一分钟等于60秒
        if (minute > 0)
        {
            timeTip += minute + RewardsModule.GetLanguageText("rewards_minute"); //分
            leftSeconds = leftSeconds - minute * 60;
        }

        if (leftSeconds > 0)
        {
            timeTip += leftSeconds + RewardsModule.GetLanguageText("rewards_second");; //秒
        }

        txt = txt.Replace("timetip", timeTip);
        txt = txt.Replace("prizenum", prizeNum.ToString());
        // Turns the two characters backslash and n in the localized text into a real line break.
        txt = txt.Replace(@"\n", System.Environment.NewLine);

        ShowTopTip(txt);
    }

    //已经领取奖励的信息
    private void ShowHasGetTip(int prizeNum)
    {
        string txt = RewardsModule.GetLanguageText("rewards_game_time_get");
        txt = txt.Replace("prizenum", prizeNum.ToString());

        Transform tAnchor = UICamera.mainCamera.transform.FindChild("Anchor");

        if (tAnchor == null)
        {
            GameObject g = new GameObject();
            g.name = "Anchor";
            g.transform.parent = UICamera.mainCamera.transform;
            g.transform.localScale = new Vector3(1, 1, 1);
            g.transform.localPosition = new Vector3(0, 0, 0);
            UIAnchor anch = g.AddComponent<UIAnchor>();
            anch.uiCamera = UICamera.mainCamera;
            anch.side = UIAnchor.Side.Center;
            tAnchor = g.transform;
        }

        //show success
        GameObject tg = Resources.Load("Prefabs/GameTimeFetchTip") as GameObject;

        GameObject popTip = GameObject.Instantiate(tg) as GameObject;
        popTip.transform.parent = tAnchor;
        popTip.transform.localScale = tg.transform.localScale;
        popTip.transform.localPosition = tg.transform.localPosition;
        popTip.GetComponentInChildren<UILabel>().text = txt;

        GameObject.Destroy(popTip, 3);
    }

    private void ShowTopTip(string txt)
    {
        this.Module.ShowTopPopText(txt);
    }

    //申请校正倒计时时间
    private void RequestAdjustCountTime()
    {
        Eldeto.Common.WPServer_ClickWealthBox msg = new Eldeto.Common.WPServer_ClickWealthBox();
        msg.dwServerID = Eldeto.Common.CommModule.GameSvrId;
        msg.wRoomID = Eldeto.Common.HallLogic.CurrTable_1;
        msg.dwUserID = RewardsModule.LoginUserId;
        msg.wGameID = (ushort)RewardsModule.GameId;
        RewardsModule.Log("-----RequestAdjustCountTime()---dwServerID=" + msg.dwServerID + "--dwUserID=" + msg.dwUserID + "--wGameID=" +
            msg.wGameID + "--wRoomID=" + msg.wRoomID);
        this.Module.SendMsg(msg);
    }

    //执行倒计时
    private IEnumerator RefreshCountDownTime()
    {
        while (m_IsHandling)
        {
            if (m_TimeCounter.IsCount)
            {
                int leftSec = m_TimeCounter.LeftSeconds;
                SetLabelLeftTime(leftSec);

                if (m_TimeCounter.IsNeedAutoReqCountTime(m_LastAdjustSeconds, leftSec))
                {
                    m_LastAdjustSeconds = leftSec;
                    RequestAdjustCountTime();
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Formats the time as mm:ss, or as hh:mm:ss once the minutes exceed 60. For example, 3725 s is
    /// 62 minutes and 5 seconds, shown as 01:02:05, while 3600 s is exactly 60 minutes and stays
    /// 60:00. Negative input shows 00:00.
    /// </summary>
    private void SetLabelLeftTime(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        int hour = 0;
        int minute = seconds / 60;
        seconds %= 60;
        if (minute > 60)
        {
            hour = minute / 60;
            minute = minute % 60;
        }
        this.TimeLabel.text = minute.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');

        if (hour > 0)
        {
            this.TimeLabel.text = hour.ToString().PadLeft(2, '0') + ":" + this.TimeLabel.text;
        }
    }

    //设置是否显示宝箱和计时器
    private void SetDisplay(bool isBoxShow, bool isTimeShow)
    {
        if (isBoxShow != BoxSprite.gameObject.activeSelf)
        {
            BoxSprite.gameObject.SetActive(isBoxShow);
        }
        if (isTimeShow != TimeLabel.gameObject.activeSelf)
        {
            TimeLabel.gameObject.SetActive(isTimeShow);
        }

        if (!isBoxShow)
        {
            this.SetBoxAnimDisplay(false);
        }
    }

    /// <summary>
    /// Clears the shared reconnect flag, so a later handler does not treat the user as
    /// reconnecting.
    /// </summary>
    private void OnDestroy()
    {
        Eldeto.Common.HallLogic.IsCutUserReturn = false;
    }

    //计时器 负责处理时间或者发送校时消息
    private class TimeCountDown : Eldeto.Game.Utility.Common.SecondsCountDown
    {
        public Eldeto.Common.WPServer_GameBegin_Resp RespTimeData; //剩余时间

        //resp begin count down
        public void Begin(Eldeto.Common.WPServer_GameBegin_Resp timeData)
        {
            this.RespTimeData = timeData;
            this.Begin(timeData.iTimeLeft);
        }

        /// <summary>
        /// 判断是否要重新校时
        /// </summary>
        /// <param name="lastSeconds">上次校时的时间</param>
        /// <param name="leftSeconds">当前计算出来的剩余时间</param>
        /// <returns></returns>
        public bool IsNeedAutoReqCountTime(int lastSeconds, int leftSeconds)
        {
            if (lastSeconds <= 0 || leftSeconds <= 0)
            {
                return true;
            }
            if (leftSeconds > 60)
            {
                return false;
            }
            int changeSeconds = lastSeconds - leftSeconds;
            if(changeSeconds>60)
            {
                return true;
            }
            if(changeSeconds>2)
            {
                //dif 1 MINUTE, may be open new box
                if(leftSeconds==10 || leftSeconds==5)
                {
                    return true;
                }
            }
            return false;
        }
    }

    //宝箱的状态
    private enum BoxState
    {
        None = 0, //空的
        Waiting = 1, //等领取
        Open = 2, //open表示已经点亮了
        Fetching = 3, //领取中
    }
}
