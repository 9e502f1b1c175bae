/*
 * Plays the dice roll and then hands control on. Awake hides the clock and pushes the number
 * display back to z 1000. Update waits for the sprite animation to stop, then starts DoDiceAction
 * just once. That coroutine sets the dice faces, brings the numbers forward, destroys the
 * animation, waits three seconds, hides the wall, calls DiceUtil.handler, shows the clock again
 * and destroys itself. SetDiceNumbers(int[]) must be called before the animation ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class DiceAnimation : MonoBehaviour
{
	public UISpriteAnimation SpriteAni;
	public GameObject NumberObj;
	public float NumObj_X;
	public float NumObj_Y;
	public UISprite[] NumSprites = new UISprite[2];
	
	private bool m_IsAniFinish = false;
	private int[] m_DiceNumbers;


	private void Awake()
	{
		NumberObj.transform.localPosition = new Vector3(NumObj_X, NumObj_Y, 1000);
		
		if (Clock.Instance != null) {
			Clock.Instance.SetDisplay(false);
		}
	}


	private void Start()
	{
		
	}


	private void Update()
	{
		// m_IsAniFinish makes sure the coroutine starts only once.
		if (! m_IsAniFinish && SpriteAni != null && ! SpriteAni.isPlaying) {
			m_IsAniFinish = true;
			StartCoroutine(DoDiceAction());
		}
	}
	
	
	private IEnumerator DoDiceAction()
	{
		//Set Dice Numbers
		SetDiceNumbers();
		yield return null;
		
		//Adjust obj's depth and delete the SpriteAni obj
		NumberObj.transform.localPosition = new Vector3(NumObj_X, NumObj_Y, 0);
		GameObject.Destroy(SpriteAni.gameObject);
		SpriteAni = null;
		yield return new WaitForSeconds(3f);

		//Show Dice Panel
		DiceUtil.HidePaiQiang();
		if (DiceUtil.handler != null) {
			DiceUtil.handler();
		}
		
		//Clock
		if (Clock.Instance != null) {
			Clock.Instance.SetDisplay(true);
		}
		
		GameObject.Destroy(gameObject);
	}
	
	
	private void SetDiceNumbers()
	{
		// Each sprite needs exactly one number. The two-sprite default expects two dice values.
		if (NumSprites.Length != m_DiceNumbers.Length) {
			throw new Exception("NumSprites.Length != DiceNumbers.Length");
		}
		
		for (int i = 0; i < NumSprites.Length; i++) {
			// A value of 6 gives the sprite name "num_6".
			NumSprites[i].spriteName = "num_" + m_DiceNumbers[i];
		}
	}
	
	
	public void SetDiceNumbers(int[] numbers)
	{
		m_DiceNumbers = numbers;
	}
}
