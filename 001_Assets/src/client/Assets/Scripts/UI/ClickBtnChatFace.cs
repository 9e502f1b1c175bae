/*
 * Holds the chat and face click actions for the chat/face panel. A chat click shows the phrase in
 * the local speech bubble and sends it through the game module. A face click refreshes the face
 * positions, plays the face at the player's own bottom position and asks the server to broadcast
 * it. On start the child panel starts hidden.
 */
using UnityEngine;
using Eldeto.Common.Define;
using Eldeto.Common;
using Eldeto.Common.Config;

public class ClickBtnChatFace : MonoBehaviour
{
    public GameObject panChatFace;

    public static SetEnabled SetFaceEnabled;

    /// <summary>
    /// obj is the chat phrase; it is shown for the current seat before being sent.
    /// </summary>
    public static EvtOnClick OnClickChatItem = (obj) =>
    {
        string tag = (string)obj;
        Speak.Show(tag, GamingData.CurrentIdx);
        Eldeto.Game.MaJiang.Base.MaJiangGameModule.Instance.SendUserChatContent(tag);
    };

    /// <summary>
    /// obj is the face index into PropsFace.FACE; the positions are refreshed first because they
    /// follow the current screen layout.
    /// </summary>
    public static EvtOnClick OnClickFaceItem = (obj) =>
    {
        InitFaces.UpdateFacePostion();
        PropsFace.ShowFace(UICamera.mainCamera.transform, (int)obj, InitFaces.FACE_POS.BOTTOM);
        CommModule.ReqSayIcon((int)obj, 0);
    };
    void Start()
    {
        var transform = this.transform.Find("panChatFace");
        if (transform != null)
        {
            panChatFace = transform.gameObject;
            panChatFace.SetActive(false);
        }
    }
}
