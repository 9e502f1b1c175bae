/*
 * Manages a toggleable panel built from the HuPaiPanel prefab and the button that opens it, both
 * kept in static fields under PanelRoot. It also maintains each seat's HuPaiList in
 * GamingData.CardPlayers, which the panel's ChaHuPanel reads. addHuPai appends entries from a
 * single result, while addHuCard replaces one seat's list with server data.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class ChaHuUtil
{
	private const int huPaiPanelHeight = 371;
	private const int huPaiPanelWidth = 559;
	
	private static GameObject HuPaiPanel;
	private static GameObject ChaHuButton;
	
	private const int buttonX = 372;
	private const int buttonY = -214;
	
	// Use this for initialization
	public static void ini()
	{
		HideHuPaiPanel();
		Object.Destroy(ChaHuButton);
		HuPaiPanel = null;
		ChaHuButton = null;
	}
	
	#region 显示关闭插胡点击框
	private static string[] arrowNames = {"zimo","hu_arrow_right", "hu_arrow_up", "hu_arrow_left"};
	
	public static void ShowHuPaiPanel()
	{
		// Sets the HidePanelUtil flag before the panel is rebuilt.
		HidePanelUtil.showChaHuPanel = true;

		Object.Destroy(HuPaiPanel);
		
		GameObject panelRoot = GameObject.Find("PanelRoot");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/HuPaiPanel");
		GameObject huPanel = (GameObject)Object.Instantiate(prefab);
		huPanel.transform.parent = panelRoot.transform;
		huPanel.transform.localScale=prefab.transform.localScale;
		huPanel.transform.localPosition = prefab.transform.localPosition;
		HuPaiPanel = huPanel;
	}
	
	public static void addHuPai(HuResult huResult)
	{
		// Each entry is stored under the winning seat OprTurn, with DstTurn's orientation taken
		// relative to that seat.
		foreach(HuResult.SubHuResult subHuResult in huResult.subHuList)
		{
			Orientation hasHuOri = GamingData.translateTheDir(huResult.DstTurn, subHuResult.OprTurn);
			
			HuMaJiangPai huPai = new HuMaJiangPai(huResult.pai,hasHuOri,subHuResult.fan);
			GamingData.CardPlayers[(byte)subHuResult.OprTurn].HuPaiList.Add(huPai);
		}
	}

	/// <summary>
	/// Toggle: a null reference builds the panel. Otherwise the panel is destroyed and the
	/// reference cleared, so the next click builds it again.
	/// </summary>
	public static void ChaHu()
	{
		if (HuPaiPanel == null) {
			ShowHuPaiPanel ();		
		} else {
			Object.Destroy(HuPaiPanel);
			HuPaiPanel = null;
		}

		Debug.Log("ChaHu");
	}
	
	public static void HideHuPaiPanel()
	{
		Object.Destroy(HuPaiPanel);
	}
	#endregion
	
	#region 显示关闭插胡按钮
	public static void ShowChaHuButton()
	{
		// The button is created once and later calls only reactivate it.
		if(ChaHuButton == null)
		{
			GameObject panelRoot = GameObject.Find("PanelRoot");
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/ChaTingButton");
			GameObject chaHuButton = (GameObject)Object.Instantiate(prefab);
			chaHuButton.transform.parent = panelRoot.transform;
			chaHuButton.transform.localScale=prefab.transform.localScale;
			// Moves down by half the height above 480. For example, a ManualHeight of 640 gives
			// -214 - 80 = -294.
			chaHuButton.transform.localPosition = new Vector3(buttonX,buttonY - (ScreenAdaptUtil.ManualHeight-480)/2f,0);
			
			UIButtonMessage buttonMessage = chaHuButton.GetComponent<UIButtonMessage>();
			buttonMessage.target = panelRoot;
			buttonMessage.functionName = "ChaHu";
			UIButton button = chaHuButton.GetComponent <UIButton>();
			// Reuses the ChaTingButton prefab but swaps its sprites, and routes clicks to ChaHu.
			string normalSprite = "btn_chahu";
			string pressedSprite = "btn_chahu_s";
			
			button.normalSprite = normalSprite;
			button.hoverSprite = normalSprite;
			button.pressedSprite = pressedSprite;
			UISprite backgroundSprite = (button.transform.Find("Background")).GetComponent<UISprite>();
			backgroundSprite.spriteName = normalSprite;
			
			ChaHuButton = chaHuButton;
		}
		ChaHuButton.SetActive(true);
	}
	
	public static void HideChaHuButton()
	{
		if(ChaHuButton != null)
		{
			ChaHuButton.SetActive(false);
		}
	}
	#endregion
	
	#region 消息处理

	internal static void addHuCard(Eldeto.Game.MaJiang.Base.SitDirection userDirection, Eldeto.Game.MaJiang.Base.MjHuBaseData[] huCardList)
	{
		// Clears first, so each call replaces the seat's list. An empty huCardList leaves it
		// empty.
		GamingData.CardPlayers[(byte)userDirection].HuPaiList.Clear();

		//以userDirection为准则，每个座次的玩家胡的牌数组
		foreach(Eldeto.Game.MaJiang.Base.MjHuBaseData huData in huCardList)
		{
			//此玩家胡牌玩家相对与当前玩家的位置
			Orientation hasHuOri = GamingData.translateTheDir(huData.Idx, userDirection);
			HuMaJiangPai huPai = new HuMaJiangPai(MaJiangPai.Convert(huData.Card),hasHuOri,huData.Fan);
			//按照每个玩家本地统一的位置上存储所有玩家的胡牌数据
			GamingData.CardPlayers[(byte)userDirection].HuPaiList.Add(huPai);
		}
	}
	#endregion
}
