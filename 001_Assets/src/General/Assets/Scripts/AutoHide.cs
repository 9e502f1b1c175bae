/*
 * Shows a guide panel at most once per day and fades it out, or removes it at once when it was
 * already shown or does not apply to this user. Start picks the path: hideNow deletes the object
 * after a tiny delay, while fadeSelf holds the panel fully visible, then lowers its alpha in steps
 * and deactivates it. The fade ends early once a perfect award is recorded.
 */
using System;
using System.Collections;
using Eldeto.Common;
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    private const float FADE_TIME = 0.05f;

    private UIPanel m_panel;

    public float m_showingSeconds = 2f;
    public float m_fadeSeconds = 3f;
    public string m_key = "GUIDE";

    public bool GuideShowedToday
    {
        get
        {
            // Only the day of the month is compared. A missing key reads as 0, which no date
            // matches.
            int day = DateTime.Today.Day;
            return day == PlayerPrefs.GetInt(m_key, 0);
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(m_key, DateTime.Today.Day);
            }
        }
    }

    bool isOldAccount(string name, int modifyCount)
    {
        return !name.StartsWith("GOLD_") && modifyCount == 0;
    }

    void Start()
    {
        m_panel = GetComponent<UIPanel>();
        m_panel.alpha = 0f;
        if (GuideShowedToday || HallLogic.UserDataEx.userData.HasModified || isOldAccount(Global.CurrentUser, HallLogic.UserDataEx.userData.iLoginNameCnt) || GlobalData.IsOtherPlatform())
        {
            StartCoroutine("hideNow");
        }
        else
        {
            GuideShowedToday = true;
            StartCoroutine("fadeSelf");
        }
    }

    IEnumerator fadeSelf()
    {
        m_panel.alpha = 1f;
        gameObject.SetActive(true);
        yield return new WaitForSeconds(m_showingSeconds);

        // With the defaults, 3 / 0.05 gives 60 steps that each remove 1/60 of the alpha. The wait
        // gets shorter at each step: 0.05 s, then 0.025 s, and so on.
        int steps = (int)(m_fadeSeconds / FADE_TIME);
        for (int i = 0; i < steps; i++)
        {
            m_panel.alpha -= 1f / steps;
            yield return new WaitForSeconds(FADE_TIME / (i + 1f));
            if (HallLogic.UserDataEx.userData.iPerfectAward > 0)
            {
                break;
            }
        }
        gameObject.SetActive(false);
    }

    IEnumerator hideNow()
    {
        yield return new WaitForSeconds(0.001f);
        gameObject.SetActive(false);
        DestroyImmediate(gameObject);
    }
}
