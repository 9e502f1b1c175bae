/*
 * Fills both leaderboards with generated rows and redraws the views. It sends no server message,
 * writes nothing to the cache and leaves the refresh times unchanged.
 */
using PB.Cache;
using UnityEngine;

public class RankListTest : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// 添加模拟的金币排行榜数据到界面
    /// </summary>
    public static void AddGoldRankData()
    {
        System.Collections.Generic.List<RankGoldItem> list = new System.Collections.Generic.List<RankGoldItem>();
        // With i running from 1 to 99, this produces 99 rows ranked 1 to 99.
        for (int i = 1; i < 100; i++)
        {
            RankGoldItem item = new RankGoldItem();
            item.UserName = "测试用户" + i;
            item.UserHead = "nv1";
            item.RankNum = i;
            item.JinBi = 100 * i;
            item.JinQuan = 20 * i;
            // Only row 1 is flagged as self, so when it is drawn, UpdateSelfData overwrites it
            // with the local player's values.
            if (i == 1)
                item.IsSelf = true;
            list.Add(item);
        }
        // Assigning the list directly bypasses the cache, so the next real response or cache load
        // replaces these rows.
        RankListData.Instance.GoldRank = list;
        UIRankGoldController.UpdateUI();
    }

    /// <summary>
    /// 添加模拟数据到界面
    /// </summary>
    public static void AddRecordRankData()
    {
        System.Collections.Generic.List<RankRecordItem> list = new System.Collections.Generic.List<RankRecordItem>();
        for (int i = 1; i < 100; i++)
        {
            RankRecordItem item = new RankRecordItem();
            item.UserName = "测试用户" + i;
            item.UserHead = "nan1";
            item.RankNum = i;
            item.Win = 100 * i;
            item.Total = 20 * i;
            item.WinRate = 40.5f;
            if (i == 1)
                item.IsSelf = true;
            list.Add(item);
        }
        RankListData.Instance.RecordRank = list;
        UIRankRecordController.UpdateUI();
    }
}
