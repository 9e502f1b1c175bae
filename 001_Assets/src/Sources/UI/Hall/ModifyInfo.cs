using UnityEngine;

public class ModifyInfo : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		if(!GlobalData.IsOtherPlatform())
		{
			Util.saveLastLevel(Application.loadedLevel);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnClick()
	{
		StatisticsUtil.addButtonEvent("RoomChoose","ModifyInfo");
		Application.LoadLevelAsync("UserCenter");
		
		PlatformHelper.setThirdCenterVisible(false);
	}
}
