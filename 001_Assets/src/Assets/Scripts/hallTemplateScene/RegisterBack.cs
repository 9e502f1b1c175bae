/*
 * On click, clears Register.isFromConnecting and loads the RoomChoose scene.
 */
using UnityEngine;

public class RegisterBack : MonoBehaviour {

    /// <summary>
    /// 点击事件
    /// </summary>
    private void OnClick() {
        Register.isFromConnecting = false;
        SceneManager.LoadAppScenes("RoomChoose");
    }
}
