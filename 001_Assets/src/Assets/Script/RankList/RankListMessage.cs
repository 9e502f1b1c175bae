/*
 * Routes leaderboard responses from the common message module into RankListData, then redraws the
 * matching view and persists the list. Init builds a table from sub id to handler and registers
 * one handler. That handler claims only messages with main id 8 whose sub id is in the table, and
 * returns false for all others. Each response handler casts the payload and rebuilds the whole
 * list, flagging the first row as the local player. It then stores the list on the singleton,
 * redraws the UI and writes the list to the cache together with the server's new refresh time.
 */
using PB.Cache;
using Eldeto.Common;
using System;
using System.Collections.Generic;

public class RankListMessage
{
    /// <summary>
    /// Maps a sub id to its handler; a handler returns whether it consumed the message.
    /// </summary>
    private static Dictionary<byte, Func<object, bool>> mMap;

    public static void Init()
    {
        // The null check makes repeated Init calls harmless, so only one handler is ever
        // registered.
        if (mMap == null)
        {
            mMap = new Dictionary<byte, Func<object, bool>>();
            mMap.Add((byte)2, HMSG_Treasure_Rank_Resp);
            mMap.Add((byte)3, HMSG_Grade_Rank_Resp);

            CommModule.AddStaticUiMsgHandler(delegate(MsgItem msg)
            {
                if (msg.idMain != 8 ||
                        !mMap.ContainsKey(msg.idSub))
                {
                    return false;
                }
                UIRankList.Log("Receive Msg:" + msg.ToString());
                return mMap[msg.idSub](msg.msg);
            });
        }
    }

    public static void SendMsg(object msg)
    {
        CommModule.SendMsg(msg);
        UIRankList.Log("SendMsg:" + msg.ToString());
    }

    public static void SMSG_Rank_Req(int type, int time)
    {
        // The record view passes 2 as the type. The time argument is the refresh time the client
        // already holds.
        CommModule.SendRankReq(type, 0, 50, time);
    }

    #region 金币排行榜

    /// <summary>
    /// 金币排行榜回复
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static bool HMSG_Treasure_Rank_Resp(object msg)
    {
        WPServer_Treasure_Rank_Resp instance = (WPServer_Treasure_Rank_Resp)msg;
        // Tracing the cases: an empty packet that is not the tail is ignored, and an empty tail
        // whose time equals the held time keeps the cache. An empty tail with a new time falls
        // through and clears the list.
        if (instance.Items.Count == 0 && (!instance.isTail || instance.newRefTime == RankListData.LastTimeGold)) return true; // 尾包才有全部行; 榜未变则用缓存
        RankGoldCache cache = new RankGoldCache();
        // The held time advances even when the new list is empty.
        cache.time = RankListData.LastTimeGold = instance.newRefTime;
        foreach (var i in instance.Items)
        {
            // Count is zero only while the first row is being added, so only the server's first
            // row is marked as self.
            cache.Items.Add(ToRankGoldItem(i, cache.Items.Count == 0));
        }
        // The list reference is replaced, not merged, so the previous rows are discarded.
        RankListData.Instance.GoldRank = cache.Items;
        UIRankGoldController.UpdateUI();
        // Persisting the list means the next Instance creation starts from it.
        DataCache.SetPB(RankListData.Cache_RankGold, cache);
        return true;
    }

    private static RankGoldItem ToRankGoldItem(WPServer_Treasure_Rank v, bool self)
    {
        return new RankGoldItem()
        {
            IsSelf = self,
            RankNum = v.rank,
            JiFen = v.score,
            JinBi = v.money,
            JinQuan = v.goldPoint,
            RongYu = (int)v.honorValue,
            UserName = v.nickName,
            UserHead = UIRankList.GetAvatar(v.userLogo),
            IsVip = v.isVip,
        };
    }

    #endregion

    #region 战绩排行榜

    /// <summary>
    /// 战绩排行榜回复
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static bool HMSG_Grade_Rank_Resp(object msg)
    {
        WPServer_Grade_Rank_Resp instance = (WPServer_Grade_Rank_Resp)msg;
        // Same skip rule as the gold response, keyed on the record refresh time.
        if (instance.Items.Count == 0 && (!instance.isTail || instance.newRefTime == RankListData.LastTimeRecord)) return true; // 尾包才有全部行; 榜未变则用缓存
        RankRecordCache cache = new RankRecordCache();
        cache.time = RankListData.LastTimeRecord = instance.newRefTime;
        foreach (var i in instance.Items)
        {
            cache.Items.Add(ToRankRecordItem(i, cache.Items.Count == 0));
        }
        RankListData.Instance.RecordRank = cache.Items;
        UIRankRecordController.UpdateUI();
        DataCache.SetPB(RankListData.Cache_RankRecord, cache);
        return true;
    }

    private static RankRecordItem ToRankRecordItem(WPServer_Grade_Rank v, bool self)
    {
        RankRecordItem data = new RankRecordItem();
        data.IsSelf = self;
        data.RankNum = v.rank;
        data.Win = v.victoryInnings;
        data.Total = v.totalInnings;
        // Guards the division; otherwise, 2 wins in 8 games gives 0.25.
        if (v.totalInnings == 0)
        {
            data.WinRate = 0;
        }
        else
        {
            data.WinRate = (float)v.victoryInnings / v.totalInnings;
        }
        data.UserName = v.nickName;
        data.UserHead = UIRankList.GetAvatar(v.userLogo);
        data.IsVip = v.isVip;
        return data;
    }

    #endregion
}
