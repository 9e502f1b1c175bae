/*
 * Per-scene UI setup. On Start it fits the UI root height to the screen, turns off multi-touch on
 * the first UI camera and registers for setting changes. Quitting is delayed: quitApp sets
 * canQuit, and Update waits time1 seconds before calling Application.Quit. On application quit it
 * disconnects and deletes the cached name and password.
 */
using Eldeto.Common;
using UnityEngine;

public class GlobalInit : MonoBehaviour
{
    public bool canQuit = false;

    public float time = 0f;

    public float time1 = 0.8f;

    private AudioSource BgMusic;

    private void Start()
    {
        DebugManager.LogWarning("Scene >> " + Application.loadedLevelName + " << init Start!");
        Adaption();
        bool isQuiet = SelfUserInfo.IsQuiet;
        if (Application.loadedLevelName.Equals("gaming"))
        {
            Debug.Log("startBgMusic");
            Debug.Log("endBgMusic");
        }
        MultiTouch();
        Setting.RegisterReceive(OnSettingChange);
    }

    private void MultiTouch()
    {
        UICamera.list[0].allowMultiTouch = false;
    }

    private void OnSettingChange()
    {
        if (BgMusic != null)
        {
            BgMusic.volume = SelfUserInfo.BgMusic;
        }
    }

    private void Adaption()
    {
        float width = Mathf.Min(Screen.width, Screen.height);
        float length = Mathf.Max(Screen.width, Screen.height);

        // Compares the screen's aspect ratio with 854x480. For 1280x720, 720/480*854/1280 is about
        // 1.0008, so the height stays 480. For 1024x768, 768/480*854/1024 is about 1.334, so the
        // fixed height becomes 640 and more vertical space shows. A ratio of 1 or less keeps 480.
        float o = width / 480f * 854f / length;

        UIRoot.list[0].scalingStyle = UIRoot.Scaling.FixedSize;
        float px = 480f;
        if (o > 1.0f) px *= o;

        UIRoot.list[0].manualHeight = (int)px;
    }
	void  OnApplicationQuit ()
	{
        ((RootModule)HallModule.Singleton).Disconnect();
        PlayerPrefs.DeleteKey("cache_name");
        PlayerPrefs.DeleteKey("cache_password");
    }

    void Update()
    {
        if (canQuit)
        {
            time += Time.deltaTime;
            if (time >= time1)
            {
                time = 0f;
                canQuit = false;
                Application.Quit();
            }
        }
    }
    private void ChangeAccount()
    {
        ((RootModule)HallModule.Singleton).Disconnect();
        Application.LoadLevel("Start");
        TaskDataManager.getInstance ().allTaskDataList = new System.Collections.Generic.List<TaskData>();
    }

    private void quitApp()
    {
        canQuit = true;
    }
	void OnDestroy()
	{
  	    DebugManager.LogWarning("Scene >> " + Application.loadedLevelName + " << init OnDestroy!");
        Resources.UnloadUnusedAssets();
    }
}
