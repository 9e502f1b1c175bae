/*
 * On click, logs this face's index and name, reports the index to the chat handler, then hides the
 * panel.
 */
using UnityEngine;
using Eldeto.Common;

public class panFaceItemClicked : MonoBehaviour {
	public int index = 0;

	void OnClick () {
        DebugManager.LogError("panFaceItemClicked: [{0}] {1}", new object[] { index, panFaceInit.ChatFaces[index] });
		ClickBtnChatFace.OnClickFaceItem( index );

		panChatFace.Hide();
	}
}
