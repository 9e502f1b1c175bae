/*
 * Handles a tap on a room entry in the hall. Unless the config hook consumes the click, it checks
 * the player's last score against the room's lower limit, shows a loading prefab under the button,
 * starts a 30-second timeout and sends the enter request. The loading ends on Escape, on the
 * static stopLoadingAni flag set by StopAnimationOnly, or on timeout. The static
 * showeComeInRoomError pair shows a failure dialog whose stacking level, dialogLevel, rises by 2
 * per dialog and falls by 2 when it closes.
 */
using UnityEngine;
using System.Collections;
using System;
using Eldeto.Common;

public class ClickRoom : MonoBehaviour {

	public EM_FIELD_TYPE mFieldType = EM_FIELD_TYPE.FILE_GENERAL;
	public ushort m_server_id;
	private CommModule common;

	private GameObject loading;
	private bool isEntering;
	public static bool stopLoadingAni = false;

	/// <summary>
	/// Shared by all instances; jumpToHall only returns to RoomChoose once this is back to 0.
	/// </summary>
	private static int dialogLevel = 0;

	// Use this for initialization
	void Start () 
	{
		common = CommModule.Singleton;
	}
	
	void OnClick () 
	{
		if(BaseConfig.Instance().ClickRoom(this))
		{
			return;
		}
		EnterRoom();
	}

	public void EnterRoom()
	{
		// Keeps a second click from starting another loading and timeout while a request is
		// pending.
		if(!isEntering)
		{
			if(IsQualifiedToEnterRoom(m_server_id))
			{
				isEntering = true;
				StatisticsUtil.onEventStart("EnterRoomTime");
				loading = Util.loadPrefab("Prefabs/loading");
				// The prefab's scale is read before instantiating and reapplied after parenting,
				// so the loading keeps the prefab's local size under the button.
				Vector3 size = loading.transform.localScale;
				loading = Instantiate(loading) as GameObject;
				loading.transform.parent = gameObject.transform;
				loading.transform.localScale = size;
				
				loading.transform.localPosition = new Vector3(0, 0, -1);
				
				StartCoroutine("OnTimeOut");
				CommModule.EnterRoom(mFieldType, null);
				
				string go_name = gameObject.name;
				string strroom=go_name.Substring(go_name.Length-1,1);
				StatisticsUtil.addRoomEvent(go_name.Substring(go_name.Length-1,1));
			}
			else
			{
				PopMessageUtil.showPopMessage(RoomList.LeverRoomHint[(int)mFieldType], 1);
			}
		}
	}
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			DebugManager.Log("点击返回键，取消loading");
			isEntering = false;
			StopCoroutine("OnTimeOut");
			Destroy(loading);
		}
		// Only an instance that still holds a loading clears the static flag; the others keep
		// stopping their timeout while it stays set.
		if(ClickRoom.stopLoadingAni)
		{
			if (loading != null)
			{
				isEntering = false;
				ClickRoom.stopLoadingAni = false;
				Destroy(loading);
			}
			
			StopCoroutine("OnTimeOut");
		}
	}
	
	IEnumerator OnTimeOut()
	{
		yield return new WaitForSeconds(30);
		isEntering = false;
		Destroy(loading);
		Dialog.ShowOnlyMessage( "进房间失败（通信超时）！" );
		StatisticsUtil.addErrorEvent("RoomChoose", "进房间失败（通信超时)");
	}

	bool IsQualifiedToEnterRoom(ushort serverID)
	{
		bool flag = true;
		DebugManager.Log("-------------------------ClickRoom.IsQualifiedToEnterRoom");
		ArrayList m_limit_list = HallLogic.score_limit_list;
		// Only the first entry with this server ID is checked; a room with no entry is allowed.
		foreach(ST_GameScoreLimit data in m_limit_list)
		{
			if(serverID == data.serverID)
			{
				DebugManager.LogWarning("limit score: "+data.iLowLimit+"---"+data.iHighLimit);
				if(Global.LastScore < data.iLowLimit)
				{
					flag = false;
				}
				break;
			}
		}
		return flag;
	}
	
	public static void StopAnimationOnly()
	{
		ClickRoom.stopLoadingAni = true;
	}

	internal static void showeComeInRoomError( string str, DialogCanMulti.ClickDelegate jumpHandler )
	{
		showeComeInRoomError( str, jumpHandler, true );
	}
	
	internal static void showeComeInRoomError( string str, DialogCanMulti.ClickDelegate jumpHandler, bool comeInRoom )
	{
		// Keeps the caller's handler apart from the jumpToHall default assigned below.
		var userHandler = jumpHandler;
		if ( Application.loadedLevelName.Equals( "RoomChoose" ) )
		{
			StopAnimationOnly();
		}
		else
		{
			if(jumpHandler==null)
			{
				jumpHandler=jumpToHall;
			}
		}
		
		dialogLevel += 2;
		// jumpToHall lowers dialogLevel itself; in the other cases this wrapper does, so the level
		// drops once per dialog.
		if ( userHandler != null || Application.loadedLevelName.Equals( "RoomChoose" ) )
		{
			jumpHandler = isok => { dialogLevel -= 2; if ( userHandler != null ) userHandler( isok ); };
		}
		
		DialogCanMulti DialogCanMulti = new DialogCanMulti();
		string msg = comeInRoom ? TextManager.LoadText( "come_room_fail" ) + " " + str : str;
		DialogCanMulti.Show(msg, jumpHandler, dialogLevel );
	}
	
	private static void jumpToHall( bool isok )
	{
		dialogLevel -= 2;
		DebugManager.Log ( "jumpToHall " );
		
		if ( isok && ! Application.loadedLevelName.Equals( "RoomChoose" ) )
		{
			// Another dialog is still open, so the scene change waits for the last one to close.
			if ( dialogLevel != 0 )
			{
				return;
			}
			SceneManager.LoadAppScenes( "RoomChoose" );
		}
	}
	

}
