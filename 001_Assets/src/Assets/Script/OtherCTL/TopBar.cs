/*
 * Runs the in-game top bar: a clock, battery width, signal icon, remaining-tile label, and a
 * collapsible panel with leave, settings, trust and chat actions. Start caches child objects in
 * ObjList and stores the instance in mSelf. The static setters work only while a bar exists, and
 * OnDestroy resets both. Each frame the clock refreshes at most once a second, and a click or
 * touch landing outside the expanded bar collapses it. Toggling trust shows the robot marker and
 * sends MsgTrustBtn to the server, and incoming MsgTrustBtn updates isTrust only for the local
 * seat.
 */
using System;
using System.Collections.Generic;
using Eldeto.Proj.FileLog;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.PublicModule.Match;
public class TopBar : MonoBehaviour
{
    #region unity

    /// <summary>
    /// Filled in Start, so Update and the static setters depend on Start having run.
    /// </summary>
    private Dictionary<string, GameObject> ObjList;
    private static TopBar mSelf;

    public UILabel RemainLabel;

    /// <summary>
    /// Tick count of the last clock refresh, used to throttle SetClock.
    /// </summary>
    private long mLastUpdateTime=0;

    void Start()
    {
        mSelf = this;
        
        ObjList = new Dictionary<string, GameObject>();
        ObjList.Add("button_push", transform.FindChild("button_push").gameObject);
        ObjList.Add("button_get", transform.FindChild("button_get").gameObject);
        ObjList.Add("clock_num_1", transform.FindChild("clock/1").gameObject);
        ObjList.Add("clock_num_2", transform.FindChild("clock/2").gameObject);
        ObjList.Add("clock_num_3", transform.FindChild("clock/3").gameObject);
        ObjList.Add("clock_num_4", transform.FindChild("clock/4").gameObject);
        ObjList.Add("power", transform.FindChild("power/progress").gameObject);
        ObjList.Add("signal", transform.FindChild("signal/signal").gameObject);
    }
    /// <summary>
    /// Shared trust state for the local seat, set by clicks and by server echoes.
    /// </summary>
    public static bool isTrust = false;
    void Update()
    {
        SetClock();
        //按下按钮后 不在半透明范围内点击，收起面板
        if (ObjList["button_push"].activeSelf)
        {
            // Any mouse button counts, and a mouse click takes precedence over touch for the
            // position.
            bool b1 = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
            bool b2 = Input.touchCount > 0;
            if (b2 || b1)
            {
                Vector2 touchPos = new Vector2(0, 0);
                if (b1)
                {
                    touchPos = Input.mousePosition;
                }
                else
                {
                    touchPos = Input.touches[0].position;
                }
                GameObject obj = PickObject(touchPos, UICamera.currentCamera);
                // Only physics colliders are hit. A miss, or a hit whose parent is not named
                // TopBar, counts as outside.
                if (obj == null || obj.transform.parent.name != "TopBar")
                {
                    HideTopBar();
                }
            }
        }
    }

    void OnDestroy()
    {
        if (ObjList != null)
        {
            ObjList.Clear();
            ObjList = null;
        }
        mSelf = null;
    }

    private void SetClock()
    {
        // Ticks are 100 ns, so 10000*1000 ticks is one second.
        if ((DateTime.Now.Ticks - mLastUpdateTime) < 10000 * 1000L) //1000ms
        {
            return;
        }
        // "HHmm" yields four digits, for example 09:45 gives "0945". Each digit names the sprite
        // for its slot.
        string Str = DateTime.Now.ToString("HHmm");
        mLastUpdateTime = DateTime.Now.Ticks;

        ObjList["clock_num_1"].GetComponent<UISprite>().spriteName = Str[0].ToString();
        ObjList["clock_num_2"].GetComponent<UISprite>().spriteName = Str[1].ToString();
        ObjList["clock_num_3"].GetComponent<UISprite>().spriteName = Str[2].ToString();
        ObjList["clock_num_4"].GetComponent<UISprite>().spriteName = Str[3].ToString();
    }

    private void LeaveClick(GameObject obj)
    {
        // Leaving is refused while MatchModule disallows it.
        if (!MatchModule.IsCanLeaveGame())
        {
            return;
        }

        FileLog.Log("AllMSG", FileLog.Level.I, "TopBar--LeaveClick--Jump To Hall---GameState=" + MaJiangGameModule.Instance.GameState, string.Empty);
        // The last server is set before exiting, and the room-choice scene is loaded after
        // exiting.
        MaJiangGameModule.Instance.SetLastServer();
        MaJiangGameModule.Instance.ExitGame();
        SceneManager.LoadAppScenes("RoomChoose");
    }

    private void SetClick(GameObject obj) { Setting.Show(); HideTopBar(); }

    private void RobotClick(GameObject obj)
    {
        HideTopBar();

        // The panel hides regardless, but trust toggles only once the game state reaches
        // GAME_STATE_UI_TIPS_HUA.
        if (MaJiangGameModule.Instance.GameState < EGameState.GAME_STATE_UI_TIPS_HUA)
            return;

        isTrust = !isTrust;

        SetTrust(isTrust);
    }

    public static void SetTrust(bool isTrust)
    {
        // The robot marker appears locally at once, without waiting for the server's echo.
        Robot.Show(GamingData.CurrentIdx, isTrust);

        MsgTrustBtn tmpMsg = new MsgTrustBtn();
        tmpMsg.IsTrust = isTrust;
        tmpMsg.Seat = GamingData.CurrentIdx;
        MaJiangGameModule.Instance.SendMsg(tmpMsg);
        Log("------------Send---MsgTrustBtn---\n" + tmpMsg.Seat + "|" + tmpMsg.IsTrust);
    }




    private void ChatClick(GameObject obj) { panChatFace.Show(); HideTopBar(); }
    private void HideClick(GameObject obj)
    {
        SetPlatformInfo();
        // Passing button_push collapses the bar: y moves to 35 and button_get is shown. Any other
        // button expands it to -44.
        bool bIsPush = obj.name == "button_push";
        ObjList["button_push"].SetActive(!bIsPush);
        ObjList["button_get"].SetActive(bIsPush);
        Vector3 v = transform.localPosition;
        v.y = bIsPush == true ? 35 : -44;
        TweenPosition tm = TweenPosition.Begin(gameObject, 0.5f, v);

        tm.method = UITweener.Method.BounceIn;
    }
    static long _LastGetPlatform;
    static int _Remain;
    private void SetPlatformInfo()
    {
        // 10000*10000 ticks is ten seconds. The timestamp is static, so the throttle is shared by
        // every bar.
        if (DateTime.Now.Ticks - _LastGetPlatform < 10000 * 10000L) //10s
        {
            return;
        }
        SetPower(PlatformHelper.GetPower());
        _LastGetPlatform = DateTime.Now.Ticks;
    }
    private void HideTopBar()
    {
        HideClick(ObjList["button_push"]);
    }


    static public int Remain
    {
        get { return _Remain; }
        set
        {
            // The value is always stored, but the label updates only when a bar with a label
            // exists.
            if (mSelf != null && mSelf.RemainLabel != null)
            {
                mSelf.RemainLabel.text = "剩余牌数：" + value.ToString();
            }
            _Remain = value;
        }
    }

    static public bool RemainShow
    {
        get
        {
            if (mSelf != null && mSelf.RemainLabel != null)
            {
                return mSelf.RemainLabel.gameObject.activeSelf;
            }
            return false;
        }
        set
        {
            if (mSelf != null && mSelf.RemainLabel != null)
            {
                mSelf.RemainLabel.gameObject.SetActive(value);
            }
        }
    }


    #endregion

    #region logical

    /// <summary>
    /// 处理服务器的MsgShowWallNum消息
    /// </summary>
    /// <param name="msg"></param>
    public static void HandleMsgShowWallNum(MsgBase msg)
    {
        MsgShowWallNum _msg = msg as MsgShowWallNum;
        Log("------------Handle---MsgShowWallNum---\n" + _msg.Num);
        // The label is made visible before the count is written.
        RemainShow = true;
        Remain = _msg.Num;
    }

    public static void HandleMsgTrustBtn(MsgBase msg)
    {
        MsgTrustBtn _msg = msg as MsgTrustBtn;

        Log("------------Handle---MsgTrustBtn---\n" + _msg.Seat + "|" + _msg.IsTrust);
        // isTrust changes only for the local seat, but the robot marker updates for any seat.
        if (_msg.Seat == GamingData.CurrentIdx)
        {
            isTrust = _msg.IsTrust;
        }
        Robot.Show(_msg.Seat, _msg.IsTrust);
    }

    public static void SetSignal(int i)
    {
        if (mSelf == null)
            return;
        string spriteStr = "ico_signal_";
        // Thresholds: 60 and above give 3, 30 to 59 give 2, and below 30 gives 1.
        if (i >= 60)
        {
            spriteStr += "3";
        }
        else if (i >= 30 && i <= 60)
        {
            spriteStr += "2";
        }
        else if (i < 30)
        {
            spriteStr += "1";
        }
        mSelf.ObjList["signal"].GetComponent<UISprite>().spriteName = spriteStr;
    }

    public static void SetPower(int i)
    {
        if (mSelf == null)
            return;
        // Maps a percentage onto a 22-pixel bar with integer division. For example, 50 gives width
        // 11.
        int width = (i * 22) / 100;
        mSelf.ObjList["power"].GetComponent<UISprite>().width = width;
    }





    #endregion

    #region other

    public GameObject PickObject(Vector2 screenPos, Camera cam)
    {
        // Falls back to the main camera when no UI camera is current.
        if (cam == null)
            cam = Camera.main;

        Ray mRay = cam.ScreenPointToRay(screenPos);
        RaycastHit rayHit = new RaycastHit();
        if (Physics.Raycast(mRay, out rayHit))
        {
            return rayHit.collider.gameObject;
        }
        return null;
    }


    /// <summary>
    /// The body is empty, so every log message is discarded.
    /// </summary>
    private static void Log(string msg)
    {
        
    }

    #endregion
}
