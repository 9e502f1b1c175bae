using UnityEngine;

public class ModifyBack : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Back button: always returns to the RoomChoose scene.
	/// </summary>
	void OnClick()
	{
		SceneManager.LoadAppScenes ( "RoomChoose" );
	}
}
