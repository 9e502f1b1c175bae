/*
 * Saves the current level on start, then on click opens the Help scene at the tab set in CurTab.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour {

	public HelpController.Page CurTab;
	void Start ()
	{
		Util.saveLastLevel ( Application.loadedLevel );
	}
	
	void OnClick()
	{
		HelpController.SetStartPage( CurTab );
		StatisticsUtil.addButtonEvent("RoomChoose","Help");
		Application.LoadLevel("Help");
	}
}
