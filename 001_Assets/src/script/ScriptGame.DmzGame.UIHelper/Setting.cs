/*
 * Settings panel that keeps at most one instance open and mirrors toggle state into GameMain. Show
 * loads and places the prefab unless isShow is already set, and OnDestroy or OnClose clears the
 * flag. Awake copies the current GameMain values into the toggles. The music and effect handlers
 * write them back, then call each delegate in the static receiver list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Setting : MonoBehaviour {
	
	public UIToggle ObjMusic;
	public UIToggle ObjEffect;
	public UIToggle ObjBgMusic;

	public UIToggle ObjRadio1;
	public UIToggle ObjRadio2;
	
	private static bool isShow = false;
	
	public delegate void SettingChange();
	/// <summary>
	/// Static, so receivers stay registered across panel instances; adding the same delegate twice
	/// runs it twice.
	/// </summary>
	private static List<SettingChange> ReceiveList = new List<SettingChange>();

	public static void RegisterReceive(SettingChange fun)
	{
		ReceiveList.Add(fun);
	}

	//音乐音效改变时调用
	void OnSettingChange()
	{
		foreach (SettingChange fun in ReceiveList){
			fun();
		}
	}
	
	void Awake() {
		ObjBgMusic.value = GameMain.BgMusic > 0 ? true : false;
		ObjEffect.value = GameMain.IsEffect;
		ObjMusic.value = GameMain.Music > 0 ? true : false;
		// Any value other than "Pth" selects the first radio.
		if (GameMain.DefualtSound.Equals("Pth")){
			ObjRadio2.value = true;
		}else{
			ObjRadio1.value = true;
		}
	}
	
	void OnDestroy ()
	{
		isShow = false;
	}
	
	void OnClose (GameObject obj)
	{
		GameObject.Destroy (this.gameObject);
		isShow = false;
	}
	
	public void OnMusic()
	{
		GameMain.Music = ObjMusic.value ? 1 : 0;
		OnSettingChange();
	}

	public void OnBgMusic()
	{
		GameMain.BgMusic = ObjBgMusic.value ? 1 : 0;
		OnSettingChange();
	}
	
	public void OnEffect()
	{
		GameMain.IsEffect = ObjEffect.value;
		OnSettingChange();
	}

	/// <summary>
	/// Acts only while this radio is on, so a call while it is off changes nothing. Unlike the
	/// toggle handlers, the radio handlers do not notify receivers.
	/// </summary>
	public void OnRadio1()
	{
		if (ObjRadio1.value)
		{
			GameMain.DefualtSound = "Default";
			SoundManager.SwitchConfig("Default");
		}
	}

	public void OnRadio2()
	{
		if (ObjRadio2.value)
		{
			GameMain.DefualtSound = "Pth";
			SoundManager.SwitchConfig("Pth");
		}
	}
	
	public static void Show()
	{
		if (isShow)
		{ 
			return;
		}

		Object tmp = Resources.Load ("Prefabs/Setting", typeof(GameObject));
		GameObject go = Object.Instantiate (tmp) as GameObject;
		go.transform.parent = UICamera.mainCamera.transform;
		go.transform.localScale = new Vector3(1,1,1);
		// Placed under the UI camera with unit scale and a z of -200.
		go.transform.localPosition = new Vector3(0,0,-200f);
		
		isShow = true;
	}
}
