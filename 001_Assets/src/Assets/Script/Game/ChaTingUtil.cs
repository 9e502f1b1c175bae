/*
 * Keeps two sources of listen cards and shows one of them when the ChaTing button is clicked.
 * setTingList stores a plain list and sets isOtherTurn to true, while setAllTingMjPai stores the
 * full lookup and sets it to false. ChaTing toggles on inStatus. When opening, it hands the full
 * array to PaiOperation.ChaTing if isOtherTurn and HuUtil.hasHu are both false, and otherwise
 * builds a panel from TingList. ShowChaTing sizes the panel to its entry count and lays out one
 * TingPai prefab per entry.
 */
using UnityEngine;
using System.Collections;
using Eldeto.Game.MaJiang.Base;

public class ChaTingUtil
{
	private static AllTingMjPai allTingMjPai;
	private static ArrayList TingList;
	/// <summary>
	/// True while a list is open through ChaTing. HideChaTing, HideAndEndChaTing and the ChaTing
	/// toggle reset it.
	/// </summary>
	private static bool inStatus;
	
	private static GameObject ChaTingPanel;
	private static GameObject ChaTingButton;
	
	private const int buttonX = 372;
	private const int buttonY = -158;
	
	//专门记录听牌和摸的牌是不是最新的是谁，以止插听的位置和时间错误
	private static bool isOtherTurn;
	
	// Use this for initialization
	public static void ini()
	{
		allTingMjPai = null;
		TingList = null;
		HideChaTing();
		Object.Destroy(ChaTingButton);
		ChaTingPanel = null;
		ChaTingButton = null;
		inStatus = false;


	}
	
	#region testChaTing
	public static void ShowTestChaTing()
	{
		// Shows five fixed entries for testing, the first and last of which are identical.
		ArrayList tingTest = new ArrayList();
		tingTest.Add(new TingMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Tong, MaJiangPaiValues.V3),10,3));
		tingTest.Add(new TingMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V3),6,4));
		tingTest.Add(new TingMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V4),10,4));
		tingTest.Add(new TingMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V5),1,4));
		tingTest.Add(new TingMaJiangPai(new MaJiangPai(MaJiangPaiTypes.Tong, MaJiangPaiValues.V3),10,3));
		
		ShowChaTing(tingTest);
	}
	#endregion
	
	#region 外部接口
	public static void setTingList(ArrayList tingList)
	{
		TingList = tingList;
		
		ShowChaTingButton();
		
		//如果已经在听牌状态则CT时刷新列表
		if(ChaTingPanel != null)
		{
			ShowChaTing(TingList);
		}
		
		isOtherTurn = true;
	}
	
	public static void setAllTingMjPai(AllTingMjPai pAllTingMjPai)
	{
		allTingMjPai = pAllTingMjPai;
		ShowChaTingButton();
		
		isOtherTurn = false;
	}
	
	public static void clearTingList()
	{
		TingList = null;
		HideChaTingButton();
		HideChaTing();
	}
	
	public static void clearAllTingMjPai()
	{
		allTingMjPai = null;
		HideChaTingButton();
		HideChaTing();
	}
	
	public static void ShowChaTing(MaJiangPai tingPai)
	{
		// Does nothing when no lookup is stored. Otherwise it shows the entries returned for the
		// given card.
		if(allTingMjPai != null)
		{
			ArrayList TingList = allTingMjPai.getHuCardList(tingPai);
			ShowChaTing(TingList);
		}
	}
	#endregion
	
	#region 显示隐藏 CT/听框
	public static void ShowChaTing(ArrayList maJiangPaiList)
	{
		HidePanelUtil.showChaTingPanel = true;
		Object.Destroy(ChaTingPanel);
		
		GameObject panelRoot = GameObject.Find("PanelRoot");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/ChaTingPanel");
		GameObject chaTingPanel = (GameObject)Object.Instantiate(prefab);
		chaTingPanel.transform.parent = panelRoot.transform;
		
		
		UISprite staticSprite = chaTingPanel.GetComponent<UISprite>();
		int offset = 10;
		
		int width = 100;
		int start = 85;
		int lastEnd = 15;
		int minWidth = 127;
		int rootstart = 35;
		
		// Example: 3 entries give 3*110-10+85+15=420, and 0 entries give 90, which is raised to
		// 127.
		int totalWidth = maJiangPaiList.Count*(width+offset) - offset + start + lastEnd;
		if(totalWidth < minWidth)
			totalWidth = minWidth;
		
		int phoneWidth = 799-rootstart; 
		
		float ratio = 1f;
		// The limit is 764. Example: 8 entries give 970, so ratio is about 0.788 and only the
		// static sprite's width is scaled. The background keeps 970.
		if(totalWidth > phoneWidth)
		{
			ratio = (float)phoneWidth / (float)totalWidth;
			staticSprite.width = (int)(staticSprite.width * ratio);
		}
		else
		{
			chaTingPanel.transform.localScale = new Vector3(1,1,1);
		}
		
		UISprite backGroundSprite = chaTingPanel.transform.Find("BackGround").GetComponent<UISprite>();
		backGroundSprite.width = totalWidth;
		
		// With ratio 1 and 3 entries, x = 372-420+70-35 = -13. The y shift matches the buttons'
		// height adjustment.
		chaTingPanel.transform.localPosition = new Vector3(372f-(totalWidth*ratio)+70f-rootstart,-78f - (ScreenAdaptUtil.ManualHeight-480)/2f,-25);
		
		CreateTingMjPai(maJiangPaiList,chaTingPanel.transform, start, width, offset);
		
		ChaTingPanel = chaTingPanel;
		
	}
	
	public static void CreateTingMjPai(ArrayList maJiangPaiList,Transform transform, int start, int width, int offset)
	{
		int i = 0;
		// Every element must be a TingMaJiangPai. Entry i sits at start + i*110, giving 85, 195,
		// 305 and so on.
		foreach(TingMaJiangPai p in maJiangPaiList)
		{
			
			GameObject tingPrefab = (GameObject)Resources.Load("Prefabs/Game/TingPai");
			GameObject tingObj = (GameObject)Object.Instantiate(tingPrefab);
			
			UILabel label = tingObj.transform.Find("Label").GetComponent<UILabel>();
			// The template text's "a" becomes fan and "b" becomes zhang.
			label.text = label.text.Replace("a",p.fan.ToString()).Replace("b", p.zhang.ToString());
			
			
			tingObj.transform.parent=transform;
			tingObj.transform.localScale = tingPrefab.transform.localScale;
			tingObj.transform.localPosition = new Vector3(start + i*(width+offset),0,-1);
			UISprite sprite = tingObj.transform.Find("Sprite").GetComponent<UISprite>();
			sprite.spriteName = p.maJiangPai.getSpriteName();
			
			i++;
		}
	}
	
	public static void ShowChaTingButton()
	{
		// Created once, and later calls only reactivate it.
		if(ChaTingButton == null)
		{
			GameObject panelRoot = GameObject.Find("PanelRoot");
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/ChaTingButton");
			GameObject chaTingButton = (GameObject)Object.Instantiate(prefab);
			chaTingButton.transform.parent = panelRoot.transform;
			chaTingButton.transform.localScale=prefab.transform.localScale;
			chaTingButton.transform.localPosition = new Vector3(buttonX,buttonY - (ScreenAdaptUtil.ManualHeight-480)/2f,0);
			
			UIButtonMessage buttonMessage = chaTingButton.GetComponent<UIButtonMessage>();
			buttonMessage.target = panelRoot;
			buttonMessage.functionName = "ChaTing";
			
			ChaTingButton = chaTingButton;
		}
		ChaTingButton.SetActive(true);
	}
	
	public static void HideChaTingButton()
	{
		if(ChaTingButton != null)
		{
			ChaTingButton.SetActive(false);
		}
	}
	
	public static void HideChaTing()
	{
		inStatus = false;
		
		Object.Destroy(ChaTingPanel);
	}
	
	public static void HideAndEndChaTing()
	{
		// Does nothing while the full-lookup source is active and no hu has happened. Otherwise it
		// closes an open panel without calling PaiOperation.
		if(!isOtherTurn && !HuUtil.hasHu)
		{
			return;
		}
		if(ChaTingPanel != null)
		{
			inStatus = false;
			
			Object.Destroy(ChaTingPanel);
		}
	}
	
	public static void ChaTing()
	{
		MaJiangPai moPai = GamingData.CardPlayers[(byte)GamingData.CurrentIdx].pai.mopai;
		FileDebug ("ChaTing  inStatus " + inStatus + " TingList " + TingList + " allTingMjPai " + allTingMjPai + " moPai " + moPai,FileLog.FromInfo);
		// Closing calls EndChaTing only when hasHu is false, which matches the only case where
		// PaiOperation.ChaTing was opened.
		if(inStatus)
		{
			inStatus = false;
			if(HuUtil.hasHu == false)
			{
				PaiOperation.EndChaTing();
			}
			Object.Destroy(ChaTingPanel);
		}
		else
		{
			//需要判断这是谁的状态，有些情况下两个人一起打牌的时候逻辑上会出现错乱，导致插错人家的听牌库
			if( (!isOtherTurn && !HuUtil.hasHu))
			{
				if(allTingMjPai != null)
				{
					PaiOperation.ChaTing(allTingMjPai.getHuCardArray());
				
				
					inStatus = true;
				}
			}
			else
			{		
				// When the chosen source is null or empty, inStatus stays false and nothing is
				// shown.
				if(TingList != null && TingList.Count > 0)
				{
					ShowChaTing(TingList);
					inStatus = true;
				}
			}
		}
	}
	
	
	
	#endregion
	
	
	
	public static void FileDebug(string log, string from)
	{
	}
}
