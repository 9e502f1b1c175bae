/*
 * Plays the dice sounds, spawns a dice animation under PanelRoot, passes it the numbers, and keeps
 * the end callback in a static field for other code to invoke. It also creates a background sprite
 * once and toggles it on and off.
 */
using UnityEngine;

public class DiceUtil
{
	public delegate void DiceEnd();
	/// <summary>
	/// Each diceAnimate call overwrites this field, so only the latest callback is kept.
	/// </summary>
	public static DiceEnd handler;
	private static GameObject pai_qiang;
	public static void diceAnimate(int[] diceNumbers, DiceEnd DiceEndHandler)
	{
		SoundManager.Play("8-0-0-0",SoundType.EFFECT);
        ActionSoundUtil.playSound(ActionSoundUtil.AudioType.dice, GamingData.Banker);
		
		GameObject panelRoot = GameObject.Find("PanelRoot");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/DiceAni");
		GameObject dice = (GameObject)Object.Instantiate(prefab);
		dice.transform.parent=panelRoot.transform;
		dice.transform.localScale=prefab.transform.localScale;
		dice.transform.localPosition = prefab.transform.localPosition;
		Debug.Log("diceAnimate");
		
		DiceAnimation da = dice.GetComponent<DiceAnimation>();
		da.SetDiceNumbers(diceNumbers);

		handler = DiceEndHandler;
	}

	public static void HidePaiQiang()
	{
		if(pai_qiang!=null)
		{
			pai_qiang.SetActive(false);
		}
	}
	
	public static void ShowPaiQiang()
	{
		// Built on first use with the pai_qiang sprite at pixel-perfect size, then only
		// reactivated.
		if(pai_qiang == null)
		{
			GameObject panelRoot = GameObject.Find("PanelRoot");
			GameObject prefab = (GameObject)Resources.Load("Prefabs/Game/GameBgSprite");
			pai_qiang = (GameObject)Object.Instantiate(prefab);
			pai_qiang.transform.parent=panelRoot.transform;
			pai_qiang.transform.localScale=prefab.transform.localScale;
			pai_qiang.transform.localPosition = new Vector3(0,0,0);
			
			UISprite sprite = pai_qiang.GetComponent<UISprite>();
			sprite.spriteName = "pai_qiang";
			sprite.MakePixelPerfect();
		}
		pai_qiang.SetActive(true);
	}
	
	
}
