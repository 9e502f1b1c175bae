/*
 * Slides this panel between show and hide positions over Time seconds and swaps the show and hide
 * buttons. HideList objects are hidden at once when showing. When hiding, they reappear only after
 * Time seconds, once the tween has run.
 */
using UnityEngine;

public class HallButtonController : MonoBehaviour
{
	public GameObject[] HideList;

	public GameObject ButtonShow;

	public GameObject ButtonHide;

	public Vector3 ShowPostion;

	public Vector3 HidePostion;

	public float Time = 0.5f;

	// Use this for initialization
	void Start ()
	{
		SetState (true);
	}
	
	void SetState (bool state)
	{
		if (state)
		{
			SetOhter(state);
		}else{
			Timer.Wait(Time,()=>{
				SetOhter(state);
			});
		}
		ButtonShow.SetActive (!state);
		ButtonHide.SetActive (state);
	}


	void SetOhter (bool state)
	{
		foreach(var i in HideList)
		{
			if(i!= null)
			i.SetActive(!state);
		}
	}

	void ClickShowButton()
	{
		SetState (true);
		TweenPosition.Begin(gameObject,Time,ShowPostion);
	}

	void ClickHideButton()
	{

		SetState (false);
		TweenPosition.Begin(gameObject,Time,HidePostion);
	}
}
