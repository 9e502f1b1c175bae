/*
 * Once AppendToScene attaches it to the main UI camera, it checks PigUtil.IsPig at about 0.1, 1.1
 * and 4.1 seconds and starts the animation when true. Ten seconds after the last check it removes
 * only this component.
 */
using UnityEngine;
using System.Collections;

public class PigForceCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		StartCoroutine (DoCheckPig ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public static void AppendToScene()
    {
        UICamera.mainCamera.gameObject.AddComponent<PigForceCheck>();
    }
	IEnumerator DoCheckPig()
	{
		yield return new WaitForSeconds(0.1f);
		CheckPig ();
		yield return new WaitForSeconds(1f);
		CheckPig ();
		yield return new WaitForSeconds(3f);
		CheckPig ();
		yield return new WaitForSeconds(10f);
		
		//Destroy
		Destroy (this);
	}
	
	private void CheckPig()
	{
	    Debug.Log ("----PigForceCheck.cs-----CheckPig()---");
		if(PigUtil.IsPig())
		{
		    PigUtil.checkPigAni(true);
		}
	}
}
