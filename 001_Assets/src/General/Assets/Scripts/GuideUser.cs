/*
 * Hides a guide object at Start when any of these holds: the per-user record shows it was already
 * shown today, the user data is marked modified, the account counts as old, or another platform is
 * active. Each record stores the day of the month under a key. The user-specific methods overwrite
 * the static m_key with the user ID, and the static GuideShowedToday then reads and writes under
 * that same key.
 */
using System;
using Eldeto.Common;
using UnityEngine;

public class GuideUser : MonoBehaviour
{
    public static string m_key = "GUIDE";
    public static bool GuideShowedToday
    {
        get
        {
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
    /// <summary>
    /// An account counts as old when its name lacks the GOLD_ prefix and its modify count is zero.
    /// </summary>
    bool isOldAccount(string name, int modifyCount)
    {
        //非GOLD开头，modfyCount为0
        return !name.StartsWith("GOLD_") && modifyCount == 0;
    }

    public bool GetUserGuideShowedToday(uint UserID)
    {
        m_key = UserID.ToString();
        int day = DateTime.Today.Day;
        return day == PlayerPrefs.GetInt(m_key, 0);
    }
    public void SetUserGuideShowedToday(uint UserID, bool ShowedToday)
    {
        m_key = UserID.ToString();
        if (ShowedToday)
        {
            PlayerPrefs.SetInt(m_key, DateTime.Today.Day);
        }
    }

    void Start()
    {
        if (GetUserGuideShowedToday(HallLogic.UserDataEx.userData.dwUserId) || HallLogic.UserDataEx.userData.HasModified || isOldAccount(Global.CurrentUser, HallLogic.UserDataEx.userData.iLoginNameCnt)||GlobalData.IsOtherPlatform())
        {
            hideNow();
        }
    }

    void hideNow()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
    void clickToHide()
    {
        hideNow();
        GuideShowedToday = true;
    }
}
