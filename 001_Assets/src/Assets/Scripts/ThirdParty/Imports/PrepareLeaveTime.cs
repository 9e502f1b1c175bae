/*
 * Shows a pre-game countdown in TimeLabel. Awake starts a SecondsCountDown and a coroutine that
 * writes the remaining seconds once a second. It stops when the count goes negative, or when
 * EndCount stops it and clears the label.
 */
using UnityEngine;
using System.Collections;
using Eldeto.Game.Utility.Common;
using Eldeto.Game.MaJiang.Base;

public class PrepareLeaveTime : MonoBehaviour
{
    public static System.DateTime LastGameEndTime = new System.DateTime(0);

    private SecondsCountDown m_Count;
    public UILabel TimeLabel;

    private bool m_IsDoing;
	
    void Awake()
    {
        m_Count = new SecondsCountDown();

        int leftSeconds = MaJiangGameModule.Instance.PrepareWaitSeconds;

        if (LastGameEndTime.Ticks > 0)
        {
            //结局结束距当前的 时间差秒数

            System.TimeSpan timeSpan = System.DateTime.Now - LastGameEndTime;
            // Only time already passed since the last game end is deducted. A wait of 15 with 6.7
            // seconds elapsed leaves 9; an elapsed time at or past the wait keeps the full 15.
            if (timeSpan.TotalSeconds < leftSeconds)
            {
                leftSeconds = leftSeconds - (int)timeSpan.TotalSeconds;
            }
        }

        m_Count.Begin(leftSeconds);

        m_IsDoing = true;

        PrepareUtil.HideOnePreparedHint((byte)GamingData.CurrentIdx);

        StartCoroutine(RefreshPerSecond());
    }
	
    IEnumerator RefreshPerSecond()
    {
        while (m_IsDoing)
        {
            int seconds = m_Count.LeftSeconds;

            if (seconds >= 0)
            {
                TimeLabel.text = seconds.ToString();
            }
            else
            {
                m_IsDoing = false;
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void EndCount()
    {
        m_IsDoing = false;
        TimeLabel.text = string.Empty;
    }
}
