/*
 * Routes clicks on hall buttons to their actions by the tag of the GameObject this component sits
 * on. OnClick picks one handler per tag, so the same script can be put on every button. Most
 * handlers log a "RoomChoose" statistics event first and then open a shop, the task list, a scene
 * or a panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnEvents : MonoBehaviour
{
	
	static Dictionary<string, int> ee;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// The tag must match one of these strings exactly. Untagged objects and unknown tags fall to
	/// default and do nothing.
	/// </summary>
	void OnClick()
	{
		switch(gameObject.tag){
		case "btn_shop":
			OnClickBtnShop();
			break;
		case "btn_task":
			OnClickBtnTask();
			break;
		case "btn_msg":
			OnClickBtnMsg();
			break;
		case "btn_exchange":
			OnClickBtnExchange();
			break;
		case "btn_more_game":
			OnClickBtnMoreGame();
			break;
		case "btn_more":
			OnClickBtnMore();
			break;
		case "btn_prop":
			OnClickBtnProp();
			break;
		case "btn_daydo":
			OnClickDayDo();
			break;
		case "btn_activity":
			OnClickActivity();
			break;
		case "btn_ranklist":
			OnClickRankList();
			break;
		case "btn_entity":
			OnClickEntity();
			break;
		default:
			break;
		}
	}
	
	void OnClickBtnMoreGame()
	{
		// Unlike most handlers, this one and the last three log no statistics event before acting.
		YdjdManager.getInstance ().openMoreGameUrl();
	}
	
	void OnClickBtnMore()
	{
		// btn_more opens the platform exchange service popup, while btn_exchange below enters the
		// award room through BaseConfig.
		PlatformHelper.popupExchangeService();
	}
	void OnClickBtnExchange()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","Award");
		BaseConfig.Instance().EnterAwardRoom();
	}
	
	void OnClickBtnShop()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","Shop");
		BaseConfig.Instance().EnterShop();
	}
	
	void OnClickBtnTask()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","Task");
		BaseConfig.Instance().taskShowTask();
	}
	
	void OnClickBtnMsg()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","Msg");
		SceneManager.LoadAppScenes("Message");
	}
	
	void OnClickBtnProp()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","Prop");
		UIShop.Show(2);
	}
	
	void OnClickDayDo()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","DayDo");
		DayDoPanel.Show(false);
	}
	
	void OnClickActivity()
	{
		UIActivityController.Show();
	}
	
	void OnClickRankList()
	{
		UIRankList.Show(0);
	}
	

	void OnClickEntity()
	{
		UIShopEntity.Show();
	}
}
