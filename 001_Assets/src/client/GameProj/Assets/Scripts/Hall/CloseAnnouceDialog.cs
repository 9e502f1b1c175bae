using UnityEngine;

public class CloseAnnouceDialog : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 关闭公告对话框
    /// </summary>
    void OnClick()
    {
        AnnounceDialog.CloseDialog();
        if (transform.parent != null)
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
