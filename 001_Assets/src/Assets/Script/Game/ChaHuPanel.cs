/*
 * On Awake, fills four seat areas with each player's recorded HuPaiList from GamingData, which
 * ChaHuUtil fills. For each seat it copies a template child into rows, sets each entry's fan label
 * and sprite, and writes the sum of fan into a TotalFan label. Seats are placed by their
 * orientation relative to the local player, and OnCloseBox destroys the whole object.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class ChaHuPanel : MonoBehaviour {
	public GameObject TopObj;
	public GameObject BottomObj;
	public GameObject LeftObj;
	public GameObject RightObj;
	// Use this for initialization
	private void Awake()
	{
		SetHu();
	}
	//关闭点击事件
	void OnCloseBox()
	{
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Self and Against seats allow 22 entries per row and the side seats allow 5. Only the Against
	/// area is not moved up for extra rows.
	/// </summary>
	private void SetHu()
	{
		for (int idx = 0; idx < GamingData.CardPlayers.Length; idx++) {
			Orientation dir = GamingData.translateTheDir((SitDirection)(byte)idx);
			switch(dir)
			{
			case Orientation.Self:
				SetSomeHuPai (BottomObj, idx, 22, true);
				break;
			case Orientation.Against:
				SetSomeHuPai (TopObj, idx, 22, false);
				break;
			case Orientation.Left:
				SetSomeHuPai (LeftObj, idx, 5, true);
				break;
			case Orientation.Right:
				SetSomeHuPai (RightObj, idx, 5, true);
				break;
			}
		}
	}

	/// <summary>
	/// Creates a missing UserInfo so the list read below does not hit null. An empty or null list
	/// destroys PaiList and writes a total of 0.
	/// </summary>
	private void SetSomeHuPai(GameObject huObj, int userIndex, int maxPerLine, bool isAdjustUp)
	{
		int totalFan = 0;
		if (GamingData.CardPlayers [userIndex] == null) {
			GamingData.CardPlayers[userIndex] = new UserInfo();
		}
		List<HuMaJiangPai> HuPaiList = GamingData.CardPlayers [userIndex].HuPaiList;
		GameObject allList = FindChildByName (huObj, "PaiList");
		if (HuPaiList == null || 0 == HuPaiList.Count)
		{
			Destroy (allList);
			SetTotal(huObj, totalFan);
			return ;
		}
		
		// The first child of PaiList is the template and becomes entry 0.
		GameObject pInitSelf = allList.transform.GetChild(0).gameObject;
		float nX = pInitSelf.transform.localPosition.x;
		float nY = pInitSelf.transform.localPosition.y;
		float nZ = pInitSelf.transform.localPosition.z;
		
		
		float offsetX = 40;
		float offsetY = 76;
		float newX = offsetX;
		float adjustX = 0;
		
		GameObject[] pInitArray = new GameObject[HuPaiList.Count];
		pInitArray [0] = pInitSelf;
		
		// Example with maxPerLine 5 and 12 entries: i=1..4 step x by 40, and i=5 and i=10 reset x
		// and drop y by 76. newX grows only on the first row, 40+4*40=200, and adjustX reaches
		// 152.
		for (int i = 1; i< HuPaiList.Count; i++) {
			if(i % maxPerLine == 0)
			{
				nX = pInitSelf.transform.localPosition.x;
				nY -= offsetY;
				adjustX += offsetY;
			}
			else
			{
				nX += offsetX;
				if (i < maxPerLine) {
					newX += offsetX;
				}
			}
			GameObject pNew = Instantiate(pInitSelf) as GameObject;
			pNew.transform.parent = pInitSelf.transform.parent;
			pNew.transform.localScale = pInitSelf.transform.localScale;
			pNew.transform.localPosition = new Vector3(nX, nY, nZ);
			pInitArray[i] = pNew;
		}
		
		// set value
		for (int i = 0; i < pInitArray.Length; i++) 
		{
			HuMaJiangPai huPaiInfo = HuPaiList[i];
			totalFan+=huPaiInfo.fan;
			for (int j = 0, len = pInitArray[i].transform.childCount; j < len; j++) 
			{
				GameObject obj = pInitArray[i].transform.GetChild(j).gameObject;
				if(obj.name == "fan")
				{
					obj.GetComponent<UILabel>().text = huPaiInfo.fan.ToString();
				}
				else if (obj.name == "pai")
				{
					obj.GetComponent<UISprite>().spriteName = huPaiInfo.maJiangPai.getSpriteName();
				}
			}
		}
		// Halving gives 100 and 76: PaiList shifts left by half the first-row width plus 20, and
		// the area moves up by half the added row height.
		newX/= 2;
		adjustX/= 2;
		
		float adjust = 20;
		Vector3 origPosition = allList.transform.localPosition;
		allList.transform.localPosition = new Vector3(origPosition.x - newX + adjust, origPosition.y, origPosition.z);
		
		if (isAdjustUp) {
			origPosition = huObj.transform.localPosition;
			huObj.transform.localPosition = new Vector3(origPosition.x, origPosition.y+adjustX, origPosition.z);
		}
		
		SetTotal (huObj,totalFan);
	}

	private void SetTotal(GameObject huObj, int totalFan)
	{
		UILabel label = FindChildByName (huObj, "TotalFan").GetComponent<UILabel>();
		// Replaces every "0" in the label's current text with the total, so the template text must
		// contain "0". For example "0" becomes "12".
		label.text = label.text.Replace("0",totalFan.ToString());
	}

	private GameObject FindChildByName(GameObject obj, string name)
	{
		// Searches direct children only and returns null when no child has that name.
		for (int i = 0, count = obj.transform.childCount; i < count; i++) 
		{
			GameObject child = obj.transform.GetChild(i).gameObject;
			if(child.name == name)
			{
				return child;
			}
		}
		return null;
			
	}
}
