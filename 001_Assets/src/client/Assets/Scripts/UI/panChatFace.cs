/*
 * Controls the chat-face popup through a static instance. On enable it reports whether the face
 * pack may be used and raises its panels above all others. When the props system reports that a
 * player used a face, it plays that face at the sender's seat relative to the local player.
 */
using UnityEngine;
using Eldeto.Common;
using Eldeto.Common.Config;
using Eldeto.Common.Utility;

public class panChatFace : MonoBehaviour
{
    /// <summary>
    /// Set in Start; until then Show and Hide do nothing.
    /// </summary>
    private static panChatFace Singleton;

    public static void Hide()
    {
        if (Singleton != null)
        {
            Singleton.gameObject.SetActive(false);

        }
    }
    public static void Show()
    {
        if (Singleton != null)
        {
            Singleton.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (ClickBtnChatFace.SetFaceEnabled != null)
        {
            ClickBtnChatFace.SetFaceEnabled(Props.check(Global.CurrentUserId_uint, PropsOpType.FacePackReq));
        }
        SetDepth();
    }

    /// <summary>
    /// The root panel takes the next unused depth and each child panel is offset by it, keeping
    /// their relative order. For example, next depth 12 and a child depth of 2 give 14.
    /// </summary>
    void SetDepth()
    {
        // 动态设置显示深度
        int depth = UIPanel.nextUnusedDepth;
        GetComponent<UIPanel>().depth = depth;
        UIPanel[] arr = GetComponentsInChildren<UIPanel>(true);
        // Starts at 1 because index 0 is this object's own panel, which was already set.
        for (int i = 1; i < arr.Length; i++)
        {
            arr[i].depth = arr[i].depth + depth;
        }
    }

    /// <summary>
    /// The popup registers itself and then hides, so it starts closed until Show is called.
    /// </summary>
    void Start()
    {
        panChatFace.Singleton = this;
        //当初会自动隐藏
        gameObject.SetActive(false);
        Props.RegistUiCallBack(this.UseIconCall);
    }

    public void OnClick()
    {
        Hide();
    }

    public void UseIconCall(PropsRepData data)
    {
        if (data.type() == PropsOpType.FacePackRep)
        {
            PropsRepFace face = (PropsRepFace)data;
            // Converts the sender's uid to a seat, then to a direction relative to the local
            // player, which is used as the FACE_POS index.
            int toward = (byte)GamingData.translateTheDir(GamingData.GetSitById(face.uid));
            PropsFace.ShowFace(UICamera.mainCamera.transform, face.iconmainid, (InitFaces.FACE_POS)toward);
        }
    }
}
