/*
 * On click, sends the label text with line breaks turned into spaces to the chat handler, then
 * hides the chat panel.
 */
using System;
using UnityEngine;

public class panChatItemClicked : MonoBehaviour {
	public UILabel uLabel;

	void OnClick () {
		DebugManager.LogError("panChatItemClicked: {0}", new object[] { uLabel.text });
		ClickBtnChatFace.OnClickChatItem( uLabel.text.Replace('\n', ' ') );
        panChatFace.Hide();
	}
}
