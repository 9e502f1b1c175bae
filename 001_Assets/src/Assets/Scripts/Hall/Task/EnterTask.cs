/*
 * Lazily creates one loading overlay with a label child. GetInstance makes sure it exists,
 * startLoading sets the localized text and shows the label, and endLoading hides it.
 */
using UnityEngine;

// 任务界面的加载遮罩: 等任务数据时显示
public class EnterTask : MonoBehaviour
{
    static EnterTask mInstance;
    public GameObject Loading;

    public static void addEnterTask()
    {
        if (mInstance == null)
        {
            GameObject go = new GameObject("EnterTask");
            GameObject loading = new GameObject("Loading");
            loading.transform.parent = go.transform;
            loading.AddComponent<UILabel>();
            mInstance = go.AddComponent<EnterTask>();
            // Loading is assigned right after the component is added, before startLoading can be
            // called.
            mInstance.Loading = loading;
        }
    }

    public static EnterTask GetInstance()
    {
        addEnterTask();
        return mInstance;
    }

    public void startLoading()
    {
        Loading.GetComponent<UILabel>().text = TaskHelper.GetLanguageText("loading");
        Loading.SetActive(true);
    }

    public void endLoading()
    {
        Loading.SetActive(false);
    }
}
