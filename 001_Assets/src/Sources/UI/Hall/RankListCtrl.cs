/*
 * Clicking this object loads the RoomChoose scene through SceneManager.
 */
using UnityEngine;

public class DestroySettings : MonoBehaviour {

	void OnClick()
	{
		SceneManager.LoadAppScenes( "RoomChoose" );
	}
}
