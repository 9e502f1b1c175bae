/*
 * Shows the BountyMedal child only while a match game is running.
 */
using UnityEngine;

//赏金勋章: 只在比赛牌桌显示
public class BountyMedal
{
    public static void Show()
    {
        GameRootPanel.Instance.transform.Find("BountyMedal").gameObject.SetActive(BaseConfig.Instance().IsMatchGaming);
    }
}
