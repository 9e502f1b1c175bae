/*
 * Builds the VIP list panel: once the VIP info list is available, either now or later through
 * VipDataManager's callback, it fills one row per entry and then clicks the first row.
 */
using System.Collections;

using Eldeto.Common;
using UnityEngine;

public class UIVipBoard : MonoBehaviour
{
	UIVipItemInfo[] m_VipList;

	void Awake()
	{
		VipDataManager vipMgr = gameObject.AddComponent<VipDataManager>();
		if (VipDataManager.VipInfoList != null)
		{
			SetVipList(VipDataManager.VipInfoList);
		}
		else
		{
			vipMgr.OnReceiveVipList = SetVipList;
		}
	}

	// Use this for initialization
	void Start()
	{
		CommModule.Singleton.RegUiMsgHandler(HandleMsgs);
	}

	protected bool HandleMsgs(MsgItem item)
	{
		if (item.idMain != 3)
			return false;

		return false;
	}

	void SetVipList(VipDataManager.ItemInfo[] infoList)
	{
		m_VipList = new UIVipItemInfo[infoList.Length];

		// The first child of VipPanel/Table is the template, so infoList needs at least one entry;
		// clones sit 80 units lower each, e.g. a template at y 0 gives rows at -80 and -160 for
		// three entries.
		m_VipList[0] = transform.FindChild("VipPanel/Table").GetChild(0).GetComponent<UIVipItemInfo>();

		float x = m_VipList[0].transform.localPosition.x;
		float y = m_VipList[0].transform.localPosition.y;
		float z = m_VipList[0].transform.localPosition.z;

		for (int i = 1; i < infoList.Length; i++)
		{
			GameObject obj = Instantiate(m_VipList[0].gameObject) as GameObject;
			obj.transform.parent = m_VipList[0].transform.parent;
			obj.transform.localScale = m_VipList[0].transform.localScale;
			y -= 80;
			obj.transform.localPosition = new Vector3(x, y, z);
			m_VipList[i] = obj.GetComponent<UIVipItemInfo>();
		}

		for (int i = 0; i < infoList.Length; i++)
		{
			m_VipList[i].gameObject.name = "vip_" + i;
			m_VipList[i].SetInfo(infoList[i]);
		}

		StartCoroutine(WaitCollapseFirstItem());
	}

	IEnumerator WaitCollapseFirstItem()
	{
		// Clicks the first row after 0.1 s of scaled time.
		yield return new WaitForSeconds(0.1f);

		if (m_VipList != null && m_VipList.Length > 0 && m_VipList[0] != null)
			m_VipList[0].TriggerOnClick();
	}
}
