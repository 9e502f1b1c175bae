/*
 * Builds and removes a panel of action buttons for the local player, and sends back whichever
 * action the player picks. ShowPanel(MsgMjOperFlag) keeps the incoming message in a static field.
 * It then either builds the panel from a prefab under PanelRoot or hides the panel when no flag is
 * set. The action methods read that stored message, so ShowPanel must run before any of them.
 * GangAction either sends straight away or opens a selection through PaiOperation.Gang, and
 * showGangSelect records the open selection until clearGangState ends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class ButtonPanelUtil
{
	/// <summary>
	/// Current panel instance. ShowPanel destroys it and replaces it, and ini clears the reference.
	/// </summary>
	private static GameObject ButtonPanel;
	/// <summary>
	/// Last flag message received. PengAction, GangAction and HuAction read PlayedCard and
	/// OperCards from it, and ini sets it to null.
	/// </summary>
	private static Eldeto.Game.MaJiang.Base.MsgMjOperFlag mjOperFlagMsg;
	
	//是否在显示杠选择框 
	private static bool showGangSelect = false;
	
	/// <summary>
	/// Resets all static state: the message, the gang selection flag and the panel.
	/// </summary>
	public static void ini()
	{
		mjOperFlagMsg = null;
		
		showGangSelect = false;
		Object.Destroy(ButtonPanel);
		ButtonPanel = null;
	}
	
	public static void ShowPanel(MsgMjOperFlag mmjOperFlagMsg)
	{
		mjOperFlagMsg = mmjOperFlagMsg;

		// Order is Peng, Gang, Ting, Hu. ShowPanel(bool[]) reads indices 0, 1 and 3.
		bool[] states = {mjOperFlagMsg.IsCanPeng,mjOperFlagMsg.IsCanGang,mjOperFlagMsg.IsCanTing,mjOperFlagMsg.IsCanHu};
		if(mjOperFlagMsg.IsCanPeng||mjOperFlagMsg.IsCanGang||mjOperFlagMsg.IsCanTing||mjOperFlagMsg.IsCanHu)
		{
			DebugManager.Log ("@@@@dev@@@@     ShowPanel " + mjOperFlagMsg.IsCanPeng.ToString() + mjOperFlagMsg.IsCanGang.ToString() + mjOperFlagMsg.IsCanTing.ToString() + mjOperFlagMsg.IsCanHu.ToString());
			MjUICardType playedCard = mjOperFlagMsg.PlayedCard;
			
			DebugManager.Log (" mjOperFlagMsg.PlayedCard " + playedCard);
			
			ShowPanel(states);
		}
		else
		{
			hidePanel();
		}
	}
	
	/// <summary>
	/// Destroys any previous panel before instantiating, so the static field refers to one panel at
	/// a time. The caller must pass at least four states.
	/// </summary>
	public static void ShowPanel(bool[] states)
	{
		Object.Destroy(ButtonPanel);

		GameObject panelRoot = GameObject.Find("PanelRoot");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/ButtonPanel");
		GameObject buttonPanel = (GameObject)Object.Instantiate(prefab);
		buttonPanel.transform.parent = panelRoot.transform;
		buttonPanel.transform.localScale=prefab.transform.localScale;
		buttonPanel.transform.localPosition = new Vector3(0,-40,-20);

		UIButtonMessage buttonMessage = buttonPanel.transform.Find("PengButton").GetComponent<UIButtonMessage>();
		// Clicks send functionName to PanelRoot, not to the panel, so the receiver is whatever
		// PanelRoot's components provide.
		buttonMessage.target = panelRoot;
		buttonMessage.functionName = "PengAction";
		CheckButtonState(buttonPanel,"PengButton",states[0],"peng_n");

		buttonMessage = buttonPanel.transform.Find("GangButton").GetComponent<UIButtonMessage>();
		buttonMessage.target = panelRoot;
		buttonMessage.functionName = "GangAction";
		CheckButtonState(buttonPanel,"GangButton",states[1],"gang_n");
		buttonMessage = buttonPanel.transform.Find("HuButton").GetComponent<UIButtonMessage>();
		buttonMessage.target = panelRoot;
		buttonMessage.functionName = "HuAction";
		CheckButtonState(buttonPanel,"HuButton",states[3],"hu_n");

		// PassButton has no CheckButtonState call, so it stays as the prefab defines it.
		buttonMessage = buttonPanel.transform.Find("PassButton").GetComponent<UIButtonMessage>();
		buttonMessage.target = panelRoot;
		buttonMessage.functionName = "PassAction";
		ButtonPanel = buttonPanel;
	}
	
	/// <summary>
	/// Only a false state changes anything, by deactivating the button. A true state leaves the
	/// prefab's setting as it is.
	/// </summary>
	public static void CheckButtonState(GameObject buttonPanel,string name,bool state,string disableSprite)
	{
		UIButton button = buttonPanel.transform.Find(name).GetComponent<UIButton>();
		if(state == false)
		{
			button.gameObject.SetActive(false);
		}
	}
	
	public static void PengAction()
	{
		MsgMjUserPeng msg = new MsgMjUserPeng();
		msg.OperCard = mjOperFlagMsg.PlayedCard;
		MaJiangGameModule.Instance.SendMsg(msg);
		DebugManager.Log("@@@@dev@@@@   PengAction" + mjOperFlagMsg.PlayedCard);
		Robot.Show(GamingData.CurrentIdx, false);
		hidePanel();
	}
	
	public static void GangAction()
	{
		Robot.Show(GamingData.CurrentIdx, false);
		Dictionary<MjBaseDef,MjUICardList> OperCards = mjOperFlagMsg.OperCards;
		DebugManager.Log("@@@@dev@@@@   GangAction ");
		printDictionary(OperCards);

		// With the MJ_MAX_USER key present, the played card is sent at once with that key as
		// GangOper, and no selection is shown.
		if(OperCards.ContainsKey(MjBaseDef.MJ_MAX_USER))
		{
			MsgMjUserGang gangMsg  = new MsgMjUserGang();
			gangMsg.GangOper = MjBaseDef.MJ_MAX_USER;
			gangMsg.OperCard = mjOperFlagMsg.PlayedCard;
			MaJiangGameModule.Instance.SendMsg(gangMsg);
			DebugManager.Log ("@@@@dev@@@@   GangAction type " + gangMsg.GangOper.ToString() + " OperCard " + gangMsg.OperCard.ToString());
			hidePanel();
		}
		else
		{
			MjUICardList list_an = null;
			MjUICardList list_bu = null;
			if(OperCards.ContainsKey(MjBaseDef.MJ_GRABTYPE_GANG_AN))
			{
				list_an = OperCards[MjBaseDef.MJ_GRABTYPE_GANG_AN];
				DebugManager.Log ("@@@@dev@@@@   list_an " + list_an + " " + list_an.Length);
			}
			if(OperCards.ContainsKey(MjBaseDef.MJ_GRABTYPE_GANG_MX))
			{
				list_bu = OperCards[MjBaseDef.MJ_GRABTYPE_GANG_MX];
				DebugManager.Log ("@@@@dev@@@@   list_bu " + list_bu + " " + list_bu.Length);
			}
			
			// Keys missing from OperCards leave a null list, which merge skips.
			MaJiangPai[] gangPaiArray = merge(list_an,list_bu);
			DebugManager.Log ("@@@@dev@@@@   gangPaiArray " + gangPaiArray + " gangPaiArray.Length " + gangPaiArray.Length);
			foreach(MaJiangPai pai in gangPaiArray)
			{
				DebugManager.Log ("@@@@dev@@@@   gangPaiArray  pai " + pai);
			}
			
			// Example: one AN card and no MX list gives a length of 1, so GangAction(pai) sends
			// it. Two or more cards, or none, open the selection and set showGangSelect.
			if(gangPaiArray.Length == 1)
			{
				//自动杠
				GangAction (gangPaiArray[0]);
			}
			else
			{
				//选择杠牌
				PaiOperation.Gang(gangPaiArray);
				
				showGangSelect = true;
			}
		}
	}

	public static void printDictionary(Dictionary<MjBaseDef,MjUICardList> OperCards)
	{
		foreach (KeyValuePair<MjBaseDef,MjUICardList> kvp in OperCards)
		{
			DebugManager.Log("@@@@dev@@@@   OperCards key " + kvp.Key);
			MjUICardList pais = kvp.Value;
			for(int i=0;i<pais.Length;i++)
			{
				DebugManager.Log("@@@@dev@@@@   OperCards  pai " + pais[i]);
			}
		}
	}
	
	//清除杠选择状态 
	public static void clearGangState()
	{
		// EndGang runs only when a selection was opened, so a second call does nothing.
		if(showGangSelect)
		{
			PaiOperation.EndGang();
			showGangSelect = false;
		}
	}
	
	/// <summary>
	/// Decides between AN and MX by checking the chosen card against the current player's hand with
	/// MaJiangPaiListUtil.isAnGang, then sends the message.
	/// </summary>
	public static void GangAction(Eldeto.Game.MaJiang.Base.MaJiangPai pai)
	{
		MsgMjUserGang msg = new MsgMjUserGang();
		
		List<MaJiangPai> shouZhongPaiList = GamingData.CardPlayers[(int)(byte)GamingData.CurrentIdx].pai.shouzhong.MjList;
		bool isAnGang = MaJiangPaiListUtil.isAnGang(shouZhongPaiList, pai);
		//杠
		msg.OperCard = pai.Convert();
		if(isAnGang)
		{
			msg.GangOper = MjBaseDef.MJ_GRABTYPE_GANG_AN;
		}
		else
		{
			msg.GangOper = MjBaseDef.MJ_GRABTYPE_GANG_MX;
		}
		MaJiangGameModule.Instance.SendMsg(msg);
		DebugManager.Log ("@@@@dev@@@@   GangAction type " + msg.GangOper.ToString() + " OperCard " + msg.OperCard.ToString());
		
		// Closes any open selection before the panel is hidden.
		clearGangState();
		
		Robot.Show(GamingData.CurrentIdx, false);
		hidePanel();
	}
	
	public static void HuAction()
	{
		Debug.Log("ButtonPanelUtil HuAction");
		MsgMjUserHu msg = new MsgMjUserHu();
		msg.OperCard = mjOperFlagMsg.PlayedCard;
		MaJiangGameModule.Instance.SendMsg(msg);
		DebugManager.Log ("@@@@dev@@@@   HuAction" + mjOperFlagMsg.PlayedCard);
		Robot.Show(GamingData.CurrentIdx, false);
		hidePanel();
	}
	
	/// <summary>
	/// Clears any gang selection first, then sends a cancel message that carries no card.
	/// </summary>
	public static void PassAction()
	{
		clearGangState();
		Debug.Log("@@@@dev@@@@  PassAction");
		MsgMjUserCancelGrab msg = new MsgMjUserCancelGrab();
		MaJiangGameModule.Instance.SendMsg(msg);
        Robot.Show(GamingData.CurrentIdx, false);
		hidePanel();
	}
	
	/// <summary>
	/// Destroys the panel but keeps the reference. ShowPanel and ini deal with the stale value.
	/// </summary>
	public static void hidePanel()
	{
		Object.Destroy(ButtonPanel);
	}
	
	#region 辅助功能
	public static bool isEmpty(MjUICardList mjUICardList)
	{
		// True for both a null list and a zero-length list.
		return mjUICardList == null || mjUICardList.Length == 0;
	}
	
	/// <summary>
	/// Entries from list_an come first and duplicates are kept. Example: an AN list [x] and an MX
	/// list [y, z] give [x, y, z].
	/// </summary>
	public static MaJiangPai[] merge(MjUICardList list_an,MjUICardList list_bu)
	{
		ArrayList paiList = new ArrayList();
		
		addToList(paiList,list_an);
		addToList(paiList,list_bu);
		MaJiangPai[] array = new MaJiangPai[paiList.Count];
		int index = 0;
		foreach(MaJiangPai p in paiList)
		{
			array[index] = p;
			index++;
		}
		return array;
	}
	
	public static void addToList(ArrayList paiList,MjUICardList mjUICardList)
	{
		// A null list adds nothing, so either argument may be absent.
		if(mjUICardList != null)
		{
			for(int i=0;i<mjUICardList.Length;i++)
			{
				paiList.Add(MaJiangPai.Convert(mjUICardList[i]));
			}	
		}
	}
	
	#endregion
}
