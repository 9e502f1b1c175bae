using System;
using System.Collections.Generic;
using Eldeto.Common;
using UnityEngine;

public class Adapter : MonoBehaviour
{
	public UILabel u_lblAbout;
	public GameObject u_bg;
    public static GameObject u_bg1;

    static Dictionary<string, int> dz;

    void OnStart()
    {
        if (u_lblAbout != null)
        {
            string flag = PlatformHelper.getAndroidStringConfig("hideHelpComInfo");
            // Only the config value "1" gives the short, version-only text; any other value,
            // including null, gives the multi-line text.
            if ("1".Equals(flag))
            {
                u_lblAbout.text = string.Format("版本: {0}",
                    Global.GetVersion());
            }
            else
            {
                // In this format, {1} is the version and {0} is the newline placed between lines.
                u_lblAbout.text = string.Format("版本: {1}{0}示例数码科技有限公司{0}客服热线：400-000-0000{0}投诉邮箱：service@support.example",
                    Environment.NewLine, 
                    Global.GetVersion());
            }
        }
        setCustomCopyRight();
        // Of all scene names, only "Start" triggers a disconnect here.
        switch (Application.loadedLevelName)
        {
		case "Start":
            ((RootModule)HallModule.Singleton).Disconnect();
			break;
		}
	}

    private void setCustomCopyRight()
    {
        // Each child path below must exist under this transform, or the chained FindChild calls
        // throw.
        if (CustomConfig.getInstance().isCustomYDJD())
        {
            transform.FindChild("AnchorCenter/Panel/aboutPage/aboutLogo").gameObject.SetActive(false);
            transform.FindChild("AnchorCenter/Panel/aboutPage/AllTextLabel").gameObject.SetActive(true);
            transform.FindChild("AnchorCenter/Panel/aboutPage/AllTextLabel").GetComponent<UILabel>().text = TextManager.Get("custom_ydjd_copyrightText");

            transform.FindChild("main/content_about/lblAbout").GetComponent<UILabel>().text = TextManager.Get("custom_ydjd_copyright");
        }
    }

	void Start() {
		DebugManager.Log("Adapter Start ... [{0}]", Application.loadedLevelName);
        OnStart();
	}

	void OnApplicationQuit() {
        DebugManager.Log("Adapter OnApplicationQuit ... [{0}]", Application.loadedLevelName);
        ((RootModule)HallModule.Singleton).Disconnect();
	}
	
	void OnDestroy() {
        DebugManager.LogWarning("Adapter OnDestroy !!!");
        Resources.UnloadUnusedAssets();
	}
	

    private void restartWhenThirdLogout()
    {
        DebugManager.Log("restartWhenThirdLogout !!!");
        SceneManager.LoadAppScenes("Start");
    }
}
