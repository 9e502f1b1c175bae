using UnityEngine;

public class RetureGaming : MonoBehaviour {

	void OnClick () {
        SceneManager.LoadAppScenes("gaming");
	}
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
