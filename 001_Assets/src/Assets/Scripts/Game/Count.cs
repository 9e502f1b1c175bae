/*
 * Shows the end-of-round result panel for a four-seat mahjong game and handles the round-result
 * message that leads to it. The static HandleMsgMjGameResult refills the other seats' hands and
 * stores the message in the static result field. In match mode it then cleans up and sends the
 * game-end message; otherwise it opens this panel through Show, or calls Money.Show. When Show
 * instantiates the prefab, Awake reads result and the player data, starts the auto-leave countdown
 * and draws the local seat. The left and right handlers cycle through seats 0 to 3. Closing or
 * continuing goes through HideCount, which resets game data, sends the game-end message, prepares
 * the next round and destroys the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Game;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.Utility.Common;
using Eldeto.Common;

public class Count : MonoBehaviour
{
	public UISprite HeadImg;
	public UILabel UserNickname;
	public UISprite CoinSymbol;
	public UISprite CoinNum;
	/// <summary>
	/// Extra digit sprites cloned from CoinNum for every digit after the first. The list is created
	/// only when a number needs two or more digits, and it is reused when the panel switches seats.
	/// </summary>
	private List<UISprite> m_OtherCoinNums;
	public UILabel WinFan;
	public UILabel LoseFan;
	public UILabel PiaoVal;
	public UILabel CjTitle;
	public UILabel CjFan;
	public UILabel TotalFan;
	public GameObject HuPaiObj;
	public GameObject HandPaiObj;
	public UILabel AutoLeaveLabel;

	/// <summary>
	/// Uids and nicknames for the four seats are copied from GamingData once in Awake, so seat
	/// switching reads these copies.
	/// </summary>
	private long[] m_UserIdList = new long[4];
	private string[] m_NicknameList = new string[4];
	private SecondsCountDown m_CountDown;
	private int m_UserIndex;

	/// <summary>
	/// HandleMsgMjGameResult sets this before Show runs, Awake and ShowCount read it, and OnDestroy
	/// sets it back to null.
	/// </summary>
	public static MsgMjGameResult result;

	/// <summary>
	/// Stops a second panel from opening. Show sets it, and HideCount and OnDestroy clear it.
	/// </summary>
	private static bool s_IsShow = false;
	public static bool IsShow
	{
		get { return s_IsShow; }
	}


	private void Awake()
	{
		for (int i = 0; i < 4; i++) {
			m_UserIdList [i] = GamingData.CardPlayers [i].Uid;
			m_NicknameList [i] = GamingData.CardPlayers [i].Nickname;
		}

		BeforeClean ();

		// A total score below 1, meaning zero or negative, plays one effect, and a score of 1 or
		// more plays the other.
		if (result.HuRstList [(int)GamingData.CurrentIdx].ExtendDefine.TotalScore < 1) {
			SoundManager.Play ("11-0-0-8", SoundType.EFFECT);
		} else {
			SoundManager.Play ("11-0-0-9", SoundType.EFFECT);
		}

		m_CountDown = new SecondsCountDown ();
		m_CountDown.Begin (MaJiangGameModule.Instance.PrepareWaitSeconds);
		// The label gets the first value here, so it is not blank before the coroutine's first
		// pass.
		AutoLeaveLabel.text = m_CountDown.LeftSeconds.ToString ();

		// The panel opens on the local player's seat. The arrow handlers then move this index.
		m_UserIndex = (int)GamingData.CurrentIdx;

		ShowCount ();
	}


	private void Start()
	{
		StartCoroutine (RefreshCountDown ());
	}


	private IEnumerator RefreshCountDown()
	{
		int leftSeconds = m_CountDown.LeftSeconds;
		// The loop updates the label once a second and stops once LeftSeconds reads below zero.
		while (leftSeconds >= 0) {
			AutoLeaveLabel.text = leftSeconds.ToString ();
			yield return new WaitForSeconds (1);
			leftSeconds = m_CountDown.LeftSeconds;
		}
	}


	private void OnCloseBox()
	{
		HideCount(false);
	}


	private void OnMoveLeft()
	{
		// The index wraps from seat 0 to seat 3.
		if (m_UserIndex == 0) {
			m_UserIndex = 3;
		} else {
			m_UserIndex--;
		}

		ShowCount ();
	}


	private void OnMoveRight()
	{
		// The index wraps from seat 3 to seat 0.
		if (m_UserIndex == 3) {
			m_UserIndex = 0;
		} else {
			m_UserIndex++;
		}

		ShowCount ();
	}


	private void OnBackHall()
	{
		FileLog.Log ("AllMSG", FileLog.Level.I, "Count.cs--OnBackHall--from gaming scene jump to Hall", "");

		MaJiangGameModule.Instance.ExitGame();
		SceneManager.LoadScenes ("RoomChoose");
	}


	private void OnContinueGame()
	{
		HideCount(true);
	}


	/// <summary>
	/// isContinue is true from the continue button and false from the close button. Only this flag
	/// changes how autoStart behaves.
	/// </summary>
	private void HideCount(bool isContinue)
	{
        ChaHuUtil.HideChaHuButton();
		s_IsShow = false;

		CleanAll();

		// Clean Common Data
		GameUtil.clearData();

		// Send MsgClientGameEnd
		MsgClientGameEnd msg = new MsgClientGameEnd();
		MaJiangGameModule.Instance.SendMsg(msg);

		// GameMain.IsAutoStart is forced to true only for the autoStart call when continuing, then
		// put back to its saved value so the change does not last past this call.
		bool isAutoStart = GameMain.IsAutoStart;
		if (isContinue) {
			GameMain.IsAutoStart = true;
        }

		PrepareUtil.autoStart ();
		GameMain.IsAutoStart = isAutoStart;

		PrepareUtil.Prepare();

		// Destroying the panel runs OnDestroy, which clears result and s_IsShow.
		Destroy(this.gameObject);
	}
	
	
	private void SetUserInfo()
	{
		// HeadImg is set inside the avatar callback, not at this point.
		AvatarUtil.SetAvatar (m_UserIdList [m_UserIndex], (string AvatarName, Plugin_UserData data) => {
			HeadImg.spriteName = AvatarName;
		});

		UserNickname.text = m_NicknameList [m_UserIndex];
	}


	/// <summary>
	/// Draws a signed total as digit sprites. For -123, CoinSymbol becomes "minus", CoinNum becomes
	/// "m_1", and two extra sprites placed 50 units apart become "m_2" and "m_3".
	/// </summary>
	private void SetTotalNum(int totalNum)
	{
		Transform tranScale = CoinNum.transform.parent as Transform;
		// The scale is reset before layout and set again at the end from the number's size.
		tranScale.localScale = new Vector3 (1, 1, 1);

		string minus = "";
		if (totalNum >= 0) {
			CoinSymbol.spriteName = "plus";
		} else {
			CoinSymbol.spriteName = "minus";
			minus = "m_";
			totalNum = -totalNum;
		}

		// Fast path: a single digit that never needed extra sprites uses CoinNum alone.
		if (m_OtherCoinNums == null && totalNum < 10) {
			CoinNum.spriteName = minus + totalNum;
			return;
		}
		
		float gap = 50;
		float x = CoinNum.transform.localPosition.x;
		string numStr = totalNum.ToString();
		
		int numSpriteCount = 0;
		if (m_OtherCoinNums != null) {
			numSpriteCount = m_OtherCoinNums.Count;
			// New clones continue the row to the right of the last extra sprite that already
			// exists.
			x = x + gap * numSpriteCount;
		} else if (numStr.Length > 1 && m_OtherCoinNums == null) {
			m_OtherCoinNums = new List<UISprite>();
		}
		
		int sprites = numStr.Length - 1;
		// sprites is the count of extra digits needed. Example: two extras exist and the total is
		// 4821, so sprites is 3. Both extras are reactivated and one clone is added at 150 units
		// past CoinNum.
		if (sprites > numSpriteCount) {
			for (int i = 0; i < m_OtherCoinNums.Count; i++) {
				m_OtherCoinNums[i].gameObject.SetActive(true);
			}
			
			int needNumSprites = sprites - numSpriteCount;
			float y = CoinNum.transform.localPosition.y;
			float z = CoinNum.transform.localPosition.z;
			for (int i = 0; i < needNumSprites; i++) {
				x += gap;
				GameObject newSprite = (GameObject)GameObject.Instantiate(CoinNum.gameObject);
				newSprite.transform.parent = CoinNum.transform.parent;
				newSprite.transform.localScale = CoinNum.transform.localScale;
				newSprite.transform.localPosition = new Vector3(x, y, z);
				
				m_OtherCoinNums.Add(newSprite.GetComponent<UISprite>());
			}
		} else {
			// The needed sprites are shown and the rest are hidden. A one-digit total hides every
			// extra sprite.
			for (int i = 0; i < sprites; i++) {
				m_OtherCoinNums[i].gameObject.SetActive(true);
			}
			
			for (int i = sprites; i < m_OtherCoinNums.Count; i++) {
				m_OtherCoinNums[i].gameObject.SetActive(false);
			}
		}

		// A char is appended to the prefix, so '5' gives "m_5" or "5".
		CoinNum.spriteName = minus + numStr[0];
		for (int i = 1; i < numStr.Length; i++) {
			m_OtherCoinNums [i - 1].spriteName = minus + numStr[i];
		}

		float scaleParam = 1;
		// The digit row shrinks as the total grows: 12345 gives 0.9, anything below 10000 gives
		// 1.0, and 100000000 or more gives 0.5. The scale is set on CoinNum's parent, so all
		// digits shrink together.
		if (totalNum < 10000) {
			scaleParam = 1.0f;
		} else if (totalNum < 100000) {
			scaleParam = 0.9f;
		} else if (totalNum < 1000000) {
			scaleParam = 0.8f;
		} else if (totalNum < 10000000) {
			scaleParam = 0.7f;
		} else if (totalNum < 100000000) {
			scaleParam = 0.6f;
		} else {
			scaleParam = 0.5f;
		}
		tranScale.localScale = new Vector3 (scaleParam, scaleParam, scaleParam);
	}


	private void SetFanDetail(MjBaseResult res)
	{
		// The win value is whatever the total leaves after the other parts. Total 10, lose -4, cj
		// 2, pig 0 gives 10 + 4 - 2 - 0 = 12.
		int win = res.ExtendDefine.TotalScore - res.ExtendDefine.LoseScore - res.ExtendDefine.CjScore - res.ExtendDefine.PigScore;

		string fan = TextManager.GetLanguageText ("Text/game", "fan");
		WinFan.text = win.ToString () + fan;
		LoseFan.text = res.ExtendDefine.LoseScore.ToString () + fan;
		TotalFan.text = res.ExtendDefine.TotalScore.ToString () + fan;

        // A negative pig score takes the extra row. Otherwise the row shows CjScore, titled by its
        // sign: 0 or more gives "xiajiao", and below 0 gives "noxiajiao".
        if (res.ExtendDefine.PigScore < 0)
        {
			CjTitle.text = TextManager.GetLanguageText ("Text/game", "pig");
			CjFan.text = res.ExtendDefine.PigScore + fan;
        }
        else
        {
            if (res.ExtendDefine.CjScore >= 0)
            {
				CjTitle.text = TextManager.GetLanguageText ("Text/game", "xiajiao");
            }
            else
            {
				CjTitle.text = TextManager.GetLanguageText ("Text/game", "noxiajiao");
            }
			CjFan.text = res.ExtendDefine.CjScore + fan;
        }
	}


	private void SetHuPai()
	{
		List<HuMaJiangPai> huMjPaiList = GamingData.CardPlayers[m_UserIndex].HuPaiList;
		if (huMjPaiList == null || huMjPaiList.Count == 0) {
			HuPaiObj.SetActive(false);
			return;
		}

		HuPaiObj.SetActive (true);

		// Child 0 is kept as the template. Copies left from an earlier seat are gathered into an
		// array first and then destroyed.
		GameObject obj1 = HuPaiObj.transform.GetChild (0).gameObject;
		if (HuPaiObj.transform.childCount > 1) {
			GameObject[] oldObjs = new GameObject[HuPaiObj.transform.childCount];
			for (int i = 1; i < HuPaiObj.transform.childCount; i++) {
				oldObjs[i] = HuPaiObj.transform.GetChild(i).gameObject;
			}
			for (int i = 1; i < oldObjs.Length; i++) {
				GameObject.Destroy(oldObjs[i]);
			}
		}

		GameObject[] huPaiObjs = new GameObject[huMjPaiList.Count];
		huPaiObjs [0] = obj1;
		if (huMjPaiList.Count > 1) {
			float x1 = obj1.transform.localPosition.x;
			float y1 = obj1.transform.localPosition.y;
			float z1 = obj1.transform.localPosition.z;

			for (int i = 1; i < huMjPaiList.Count; i++) {
				// Each extra hu tile sits 33 units to the right of the one before it.
				x1 = x1 + 33;
				GameObject newObj = (GameObject)GameObject.Instantiate(obj1);
				newObj.transform.parent = obj1.transform.parent;
				newObj.transform.localScale = obj1.transform.localScale;
				newObj.transform.localPosition = new Vector3(x1, y1, z1);
				huPaiObjs[i] = newObj;
			}
		}

		for (int i = 0; i < huPaiObjs.Length; i++) {
			huPaiObjs[i].GetComponentInChildren<UISprite>().spriteName = huMjPaiList[i].maJiangPai.getSpriteName();
			huPaiObjs[i].GetComponentInChildren<UILabel>().text = huMjPaiList[i].fan.ToString();
		}
	}


	private void SetHandPai()
	{
		// All children of HandPaiObj are removed before the hand is drawn for the chosen seat.
		if (HandPaiObj.transform.childCount > 0) {
			GameObject[] tmpObjs = new GameObject[HandPaiObj.transform.childCount];
			for (int i = 0; i < tmpObjs.Length; i++) {
				tmpObjs[i] = HandPaiObj.transform.GetChild(i).gameObject;
			}
			for (int i = 0; i < tmpObjs.Length; i++) {
				GameObject.Destroy(tmpObjs[i]);
			}
		}

		MJPUIhelper.DrawCount ((SitDirection)m_UserIndex, HandPaiObj.transform);
		// If the draw left no children, one more draw is scheduled 0.2 seconds later. No further
		// retry follows.
		if (HandPaiObj.transform.childCount == 0) {
			Timer.Wait(0.2f, new TimerHandle(() => {
				MJPUIhelper.DrawCount ((SitDirection)m_UserIndex, HandPaiObj.transform);
			}));
		}
	}


	private void ShowCount()
	{
		// m_UserIndex serves as the index into HuRstList, CardPlayers and PiaoVals, and as the
		// SitDirection value.
		MjBaseResult res = result.HuRstList[m_UserIndex];
		
		SetUserInfo();
		SetTotalNum(res.Score);
		SetFanDetail(res);
		SetHuPai();
		SetHandPai();
		
		PiaoVal.text = "+" + GamingData.PiaoVals[m_UserIndex].ToString();
	}
	
	
	private void OnDestroy()
	{
		result = null;
		s_IsShow = false;
	}
	



	//------------------------------- 供外部调用 -----------------------------

	public static void Show()
	{
		// Calling this while the panel is up does nothing.
		if (s_IsShow) {
			return;
		}
		DebugManager.Log ("--Count.cs---Show---");

		GameObject prefabTmp = Resources.Load("Prefabs/Game/Count",  typeof(GameObject)) as GameObject;
		GameObject countObj 	= GameObject.Instantiate(prefabTmp) as GameObject;
		// The panel is parented under the UI camera and keeps the prefab's own local position.
		countObj.transform.parent = UICamera.mainCamera.transform;
		countObj.transform.localScale = new Vector3(1, 1, 1);
		countObj.transform.localPosition = prefabTmp.transform.localPosition;

		s_IsShow = true;
	}
	


	public static void HandleMsgMjGameResult(MsgBase msg)
	{
		MsgMjGameResult msgResult = msg as MsgMjGameResult;
		GameMain.IsOfflineReIn = false;
		
		// In match mode each seat can get a floating score. A nonzero pig score wins over the cj
		// score. Text is letter, sign, then absolute value times ScoreSetting.score: pig -2 with
		// score 5 gives "p-10". Seats with both scores at zero are left out.
		if (BaseConfig.Instance().IsMatchGaming)
		{
			Hashtable msgList = new Hashtable();
			for (int i = 0; i < 4; i++)
			{
				MjBaseResult info = msgResult.HuRstList[i];
				if (info.ExtendDefine.PigScore != 0)
					msgList.Add((SitDirection)i, string.Format("p{0}{1}", info.ExtendDefine.PigScore > 0 ? "+" : "-",
							Math.Abs(info.ExtendDefine.PigScore) * ScoreSetting.score));
				else if (info.ExtendDefine.CjScore != 0)
					msgList.Add((SitDirection)i, string.Format("j{0}{1}", info.ExtendDefine.CjScore > 0 ? "+" : "-",
							Math.Abs(info.ExtendDefine.CjScore) * ScoreSetting.score));
			}
			if (msgList.Count > 0)
				Score.ShowAllScores(msgList);
		}
		
		PrepareLeaveTime.LastGameEndTime = DateTime.Now;

		BgClick.Instance.BgCenterProj.SetActive(false);

		// Every seat except the local one gets its hand list rebuilt from CardHand, and DrawEnd
		// runs after each one.
		for (int i = 0; i < msgResult.CardHand.Length; i++)
		{
			if (i == (int)GamingData.CurrentIdx)
				continue;

			List<MaJiangPai> card = GamingData.CardPlayers[i].pai.shouzhong.MjList;
			card.Clear();
			MjUICardList list = msgResult.CardHand[i];
			for (int k = 0; k < list.Length; k++)
			{
				card.Add(MaJiangPai.Convert(list[k]));
			}
			MJPUIhelper.DrawEnd();
		}
		
		// result is set before Show, because the panel's Awake indexes it at once.
		result = msgResult;
		
		// hu pai
		UserHeaderUtil.updateUserWin ();

		// close clock
		Clock.CloseClock();


		//自动匹配
		if (BaseConfig.Instance().IsMatchGaming) {
			//处理胡牌信息
			ChaHuUtil.HideChaHuButton();

			// END GAME
			Count.CleanAll();
			
			GameUtil.clearData();
			
			// send MSG
			MsgClientGameEnd msgEnd = new MsgClientGameEnd();
			MaJiangGameModule.Instance.SendMsg(msgEnd);
		} else {
			// Outside match mode, a local total below 1 always opens this panel. A positive total
			// opens Money only when GameMain.IsEffect is set.
			if(msgResult.HuRstList[(int)GamingData.CurrentIdx].ExtendDefine.TotalScore<1){
				Count.Show();
			}else if (GameMain.IsEffect) {
				Money.Show();
			} else {
				Count.Show();
			}
		}
	}


	//only for END Game process
	public static void CleanAll()
	{
		MJPUIhelper.Clear();
		Robot.clean();
		Clock.CloseClock();
		TopBar.RemainShow = false;
		PiaoUtil.DestroyHuaList();
		for (int i = 0; i < 4; i++)
		{
			GamingData.CardPlayers[i].pai = new MajiangFu();
            GamingData.CardPlayers[i].HuPaiList = new List<HuMaJiangPai>();
        }
		MaJiangGameModule.Instance.GameState = MjGameStateType.Inited;
	}




	/// <summary>
	/// Awake calls this before it draws anything.
	/// </summary>
	public static void BeforeClean()
	{
		PrepareUtil.completePrepare ();

		ChaTingUtil.HideChaTing();
        ChaHuUtil.HideHuPaiPanel();

		GameGuideTip.Hide ();

		Robot.clean();
    }

}
