/*
 * Player record for a table seat. Identity and balance properties read and write through a
 * CommonUserInfo instance. Seat state, held tiles and won hands live in fields here.
 */
using UnityEngine;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class UserInfo {
	
	public bool leave;
	public int winNumber;
	public int totalGameNumber;
	public bool prepared;
	public MajiangFu pai = new MajiangFu();	//所拥有的牌
	public List<HuMaJiangPai> HuPaiList = new List<HuMaJiangPai>(); //已胡牌

	private CommonUserInfo m_CommonInfo;

	
	public UserInfo(){ m_CommonInfo = new CommonUserInfo (); }
	
	/// <summary>
	/// Stores the given info, so property writes go to that instance. Null is replaced by a new
	/// CommonUserInfo so the properties always have a target.
	/// </summary>
	public UserInfo(CommonUserInfo info)
	{
		if (info == null){
			m_CommonInfo = new CommonUserInfo ();return;
		}
		m_CommonInfo = info;
	}

	public long Uid {
		get {return m_CommonInfo.Uid;}
		set {m_CommonInfo.Uid = value;}
	}
	public string Nickname {
		get {return m_CommonInfo.Nickname;}
		set {m_CommonInfo.Nickname = value;}
	}
	public bool Sex {
		get {return m_CommonInfo.Sex;}
		set {m_CommonInfo.Sex = value;}
	}
	public string LoginName {
		get {return m_CommonInfo.LoginName;}
		set {m_CommonInfo.LoginName = value;}
	}
	public int Coin {
		get {return m_CommonInfo.Coin;}
		set {m_CommonInfo.Coin = value;}
	}
	public int Golden {
		get {return m_CommonInfo.Golden;}
		set {m_CommonInfo.Golden = value;}
	}

	public string win {
		get {return m_CommonInfo.win;}
		set {m_CommonInfo.win = value;}
	}

	public string escape {
		get {return m_CommonInfo.escape;}
		set {m_CommonInfo.escape = value;}
	}

	/// <summary>
	/// Another name for Coin; both read and write the same value.
	/// </summary>
	public int Money {
		get { return Coin; }
		set { Coin = value; }
	}
}
