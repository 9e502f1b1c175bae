/*
 * Switches the parent's PageCtrl to this button's page index when pressed.
 */
using UnityEngine;

public class ClickPageBtn : MonoBehaviour {
	
	public int index ;
	
	void OnPress( bool isDown){
		// Acts only on press-down, so releasing the button does nothing.
		if(isDown){
			transform.parent.GetComponent<PageCtrl>().ChangePage(index);
		}
	}
}
