/*
 * Runs the pre-round base score and timeout negotiation popups. Server message handlers store the
 * allowed values and open either a setting dialog for the player asked to choose or an accept
 * dialog for the others. Button handlers then send the choice, agreement or refusal through
 * MaJiangGameModule. All state is static and shared between the handlers and the dialog instances.
 * isShow keeps one dialog up at a time and is cleared whenever a dialog closes or is destroyed,
 * and refusing or cancelling exits the game and loads the RoomChoose scene.
 */
using Eldeto.Game.MaJiang.Base;
using UnityEngine;

public class ScoreSetting : MonoBehaviour
{
    public static int score;
    public static int time = 10;
    private static uint[] CanSetScores;
    private static byte[] CanSetTimeout;
    private static bool isShow;
    private static UILabel _Score;

    private static GameObject _DialogWait;

    private void ScoreChange(GameObject obj)
    {
        // Takes the value from the clicked option's label text. int.Parse throws if that text is
        // not a whole number.
        score = int.Parse(obj.GetComponentInChildren<UILabel>().text);
    }

    void OnDestroy()
    {
        isShow = false;
    }

    private void TimeChange(GameObject obj)
    {
        time = int.Parse(obj.GetComponentInChildren<UILabel>().text);
    }

    private void CancelScore()
    {
		FileLog.Log("AllMSG", FileLog.Level.I, "ScoreSetting.cs--CancelScore--from gaming scene jump to Hall", "");
		
        Destroy(gameObject);
        // Clearing isShow lets a later ShowSetting or ShowAccept open again. OnDestroy also clears
        // it.
        isShow = false;
        MaJiangGameModule.Instance.ExitGame();
        SceneManager.LoadAppScenes("RoomChoose");
    }


    private void ConfirmScore()
    {
        Destroy(gameObject);
        isShow = false;
        // The score and time sent are whatever ScoreChange and TimeChange last picked, or
        // otherwise the first allowed values set in HandleMsgRequstBaseScoreSetting. time is
        // narrowed to a byte, so values above 255 wrap.
        SetScoreLabel(score);
        MsgUserScoreSetting msg = new MsgUserScoreSetting();
        msg.BaseScore = (uint)score;
        msg.TimeOut = (byte)time;
        msg.UserIdx = GamingData.CurrentIdx;
        MaJiangGameModule.Instance.SendMsg(msg);

        DebugManager.Log("----------------------send----- score=" + score + "|time=" + time);
    }

    private void Accept()
    {
        Destroy(gameObject);
        isShow = false;
        MsgUserAgreeScoreSet msg = new MsgUserAgreeScoreSet();
        MaJiangGameModule.Instance.SendMsg(msg);
        // After agreeing, the player is switched to auto start and then prepared, in that order.
        PrepareUtil.autoStart();
        PrepareUtil.Prepare();

    }

    private void UnAccept()
    {
	
	    FileLog.Log("AllMSG", FileLog.Level.I, "ScoreSetting.cs--UnAccept--from gaming scene jump to Hall", "");
		
        Destroy(gameObject);
        isShow = false;
        MsgUserRefuseScoreSet msg = new MsgUserRefuseScoreSet();
        MaJiangGameModule.Instance.SendMsg(msg);
        MaJiangGameModule.Instance.ExitGame();
        SceneManager.LoadAppScenes("RoomChoose");
    }


    public static void ShowSetting()
    {
        if (isShow)
        {
            return;
        }
        // Nothing opens once the current player's shouzhong MjList holds entries, so the dialog
        // only appears while that hand is empty.
        if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList.Count > 0)
        {
            return;
        }
        GameObject obj = Instantiate(Resources.Load("Prefabs/Game/ScoreSetting", typeof(GameObject))) as GameObject;
        obj.transform.parent = UICamera.mainCamera.transform;

        UILabel[] Score = obj.transform.FindChild("Score").GetComponentsInChildren<UILabel>();
        UILabel[] Time = obj.transform.FindChild("Time").GetComponentsInChildren<UILabel>();

        // Fills up to three option slots, which assumes the prefab has at least three labels under
        // Score and under Time. Slots past the end of an allowed-value array keep their prefab
        // text. CanSetScores must already be set.
        for (int i = 0; i < 3; i++)
        {
            if (i < CanSetScores.Length)
                Score[i].text = CanSetScores[i].ToString();
            if (CanSetTimeout != null && i < CanSetTimeout.Length)
                Time[i].text = CanSetTimeout[i].ToString();
        }

        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, -30f);
        isShow = true;
    }

    public static void ShowAccept()
    {
        if (isShow)
        {
            DebugManager.Log("----ShowAccept---isShow=true--");
            return;
        }

        if (GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.shouzhong.MjList.Count > 0)
        {
            return;
        }

        GameObject obj = Instantiate(Resources.Load("Prefabs/Game/ScoreAccept", typeof(GameObject))) as GameObject;
        obj.name = "ScoreAccept";
        obj.transform.parent = UICamera.mainCamera.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, -30f);

        // Writes the proposed score and timeout into the accept dialog's labels, found by their
        // object path.
        GameObject.Find("Number/Score").GetComponent<UILabel>().text = score.ToString();
        GameObject.Find("Number/Time").GetComponent<UILabel>().text = time.ToString();

        isShow = true;
    }

    public static void SetScoreLabel(int scoreVal)
    {
        score = scoreVal;
        // The base_score label is looked up once by name and then reused from the cache.
        if (_Score == null)
        {
            _Score = GameObject.Find("base_score").GetComponent<UILabel>();
        }
        if (_Score != null)
        {
            _Score.text = score.ToString() + "枚/番";
        }

    }
   

    public static void HandleMsgRequstBaseScoreSetting(MsgBase msg)
    {
        MsgRequstBaseScoreSetting CanSetScriptMsg = msg as MsgRequstBaseScoreSetting;

        DebugManager.Log("------------Receive---MsgRequstBaseScoreSetting");

        CanSetScores = CanSetScriptMsg.CanSetScores;
        CanSetTimeout = CanSetScriptMsg.CanSetTimeout;
        // Preselects the first allowed value. For example, CanSetScores {1, 2, 5} gives score 1.
        // time keeps its earlier value when no timeouts are sent.
        score = (int)CanSetScores[0];
        if (CanSetTimeout != null && CanSetTimeout.Length > 0)
        {
            time = (int)CanSetTimeout[0];
        }

        Destroy(_DialogWait);

        // Opens the setting dialog, unless one is already shown or the hand is non-empty.
        ShowSetting();
    }

    public static void HandleMsgWaitBaseScoreSetting(MsgBase msg)
    {
        DebugManager.Log("------------Receive---MSG_GAME_WAIT_SCORE_SET");
    }

    public static void HandleMsgUserScoreSetting(MsgBase msg)
    {
        MsgUserScoreSetting CanSetScriptMsg = msg as MsgUserScoreSetting;

        DebugManager.Log("------------Receive---MsgUserScoreSetting");

        score = (int)CanSetScriptMsg.BaseScore;
        SetScoreLabel(score);
        // The timeout is stored but not shown on any label until ShowAccept runs.
        time = CanSetScriptMsg.TimeOut;
        Destroy(_DialogWait);
        Debug.Log("setUserIdx=" + CanSetScriptMsg.UserIdx + "|currentIdx=" + GamingData.CurrentIdx);

        DebugManager.Log("----------------------receive----- score=" + score + "|time=" + time +
            "--UserIdx=" + CanSetScriptMsg.UserIdx + "--CurrentIdx=" + GamingData.CurrentIdx);
        // The player who set the score skips the accept dialog, and every other seat is asked to
        // accept it.
        if (CanSetScriptMsg.UserIdx != GamingData.CurrentIdx)
        {
            ShowAccept();
        }

    }

    public static void HandleMsgBaseScore(MsgBase msg)
    {
        MsgBaseScore CanSetScriptMsg = msg as MsgBaseScore;

        // Only updates the stored and displayed base score, without opening any dialog.
        SetScoreLabel((int)CanSetScriptMsg.Score);
    }
}
