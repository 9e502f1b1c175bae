/*
 * Fills a six-day login reward panel from a LoginAwardRespUnit and creates the panel from a
 * prefab. SetData lays each server item's value and accepted flag over built-in defaults, marks
 * the focus day as drawing, takes that day's value as PrizeNum, and then styles each day slot with
 * two colors from the login_day_color text.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rewards panel
/// </summary>
public class RewardsLoginPanel : RewardsPopPanelBase
{
    //day show list
    public LoginOneDayItem[] DayList = new LoginOneDayItem[6];

    private void Start()
    {
                
    }

    private void Update()
    {
    
    }

    /// <summary>
    /// set showing data
    /// </summary>
    /// <param name="awardData">login data</param>
    /// <returns>is data valid or not</returns>
    public override bool SetData(System.Object awardData)
    {
        Eldeto.Common.LoginAwardRespUnit data = (Eldeto.Common.LoginAwardRespUnit)awardData;
        this.PrizeCategory = data.category;
        this.PrizeType = data.atype;
        List<Eldeto.Common.PriseCfgVal> items = data.Items;
        LoginOneDayItem.DayRewardsInfo[] showData = new LoginOneDayItem.DayRewardsInfo[6];
        showData[0] = new LoginOneDayItem.DayRewardsInfo(1, true, false, 5);
        showData[1] = new LoginOneDayItem.DayRewardsInfo(2, false, false, 10);
        showData[2] = new LoginOneDayItem.DayRewardsInfo(3, false, false, 15);
        showData[3] = new LoginOneDayItem.DayRewardsInfo(4, false, false, 25);
        showData[4] = new LoginOneDayItem.DayRewardsInfo(5, false, false, 35);
        showData[5] = new LoginOneDayItem.DayRewardsInfo(6, false,false, 50);
        // A count mismatch is only logged: the loop below stops at the shorter of the two, and any
        // unmatched days keep their defaults.
        if (items.Count != showData.Length)
        {
            Debug.LogError("-----RewardsLoginPanel.cs----Items.Count=" + items.Count + "!=" + showData.Length);
            RewardsModule.Log("-----RewardsLoginPanel.cs----Items.Count=" + items.Count + "!=" + showData.Length);
        }
        // The text needs at least two comma-separated entries; the first and second are passed to
        // every day slot.
        string[] colorNames = RewardsModule.GetLanguageText("login_day_color").Split(',');

        // focusday 1 maps to index 0. If that day is already accepted, SetData returns false and
        // the handler skips the panel. A focus day outside 1 to 6 leaves PrizeNum untouched.
        int dayNum = data.focusday - 1; //note:tcp's day starts from 1, data's day starts from 0
        for (int i = 0; i < items.Count && i < showData.Length; i++)
        {
            showData[i].DrawNumber = items[i].iValue;
            showData[i].HasDraw = items[i].Accepted;
            if (dayNum == i)
            {
                RewardsModule.Log("-----RewardsLoginPanel.cs----data.focusday=" + data.focusday + "----Accepted=" + items[i].Accepted + "--uid=" + RewardsModule.LoginUserId);
                if (items[i].Accepted)
                {
                    Debug.LogError("-----RewardsLoginPanel.cs----data.focusday=" + data.focusday + "----Accepted=true");
                    return false;
                }
                showData[i].IsDrawing = true;
                this.PrizeNum = showData[i].DrawNumber;
            }
        }

        for (int i = 0, max = Mathf.Min(DayList.Length, showData.Length) ; i < max; i++)
        {
            this.DayList[i].SetShowStyle(showData[i], colorNames[0], colorNames[1]);
        }
        return true;
    }

    /// <summary>
    /// show login panel
    /// </summary>
    /// <param name="parent">parent gameobject</param>
    /// <returns>panel's RewardsLoginPanel</returns>
    public static RewardsPopPanelBase ShowPanel(GameObject parent)
    {
        GameObject loginPopPanel = Resources.Load("Prefabs/RewardsLoginPanel") as GameObject;

        GameObject loginPopPanelInstance = GameObject.Instantiate(loginPopPanel) as GameObject;

        loginPopPanelInstance.transform.parent = parent.transform;
        loginPopPanelInstance.transform.localScale = loginPopPanel.transform.localScale;
        loginPopPanelInstance.transform.localPosition = new Vector3(0, 0, -100);

        return loginPopPanelInstance.GetComponent<RewardsLoginPanel>() as RewardsPopPanelBase;
    }
}
