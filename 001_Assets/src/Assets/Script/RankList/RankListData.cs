/*
 * Keeps the gold and record leaderboards in one lazily created singleton, seeded from the
 * persisted cache the first time it is read. First access also registers the rank message
 * handlers, which later replace these lists and the refresh times. Before a row is drawn,
 * UpdateSelfData overwrites the local player's row with current local values.
 */
using PB.Cache;
using Eldeto.Common;
using System.Collections.Generic;
using UnityEngine;

public class RankListData
{
    private static RankListData _Instance;

    public List<RankGoldItem> GoldRank = new List<RankGoldItem>();

    public List<RankRecordItem> RecordRank = new List<RankRecordItem>();

    public static string Cache_RankGold = "rank_gold_cache";
    public static string Cache_RankRecord = "rank_record_cache";
    /// <summary>
    /// Refresh time of the list currently held. It stays zero until a cache entry or a server
    /// response supplies one, and responses are compared against it to decide whether the held list
    /// is still current.
    /// </summary>
    public static int LastTimeGold;
    public static int LastTimeRecord;

    public static RankListData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new RankListData();
                //注册消息
                RankListMessage.Init();

                // If nothing is cached, the lists stay empty and the refresh times stay zero.
                RankGoldCache gCache = DataCache.GetPB<RankGoldCache>(Cache_RankGold, null);
                RankRecordCache rCache = DataCache.GetPB<RankRecordCache>(Cache_RankRecord, null);
                if (gCache != null)
                {
                    _Instance.GoldRank = gCache.Items;
                    LastTimeGold = gCache.time;
                }

                if (rCache != null)
                {
                    _Instance.RecordRank = rCache.Items;
                    LastTimeRecord = rCache.time;
                }


            }
            return _Instance;
        }
    }

    /// <summary>
    /// Acts only on the row flagged IsSelf. It replaces the server snapshot with the player's
    /// current local values.
    /// </summary>
    public void UpdateSelfData(ref RankGoldItem data)
    {
        if (!data.IsSelf)
        {
            return;
        }
        data.IsVip = HallLogic.IsVip ? 1 : 0;
        data.UserHead = UIRankList.GetAvatar(HallLogic.UserDataEx.userData.iLogo);
        data.UserName = SelfUserInfo.Nickname;
        data.JinBi = Global.CurrentUserMoney;
        data.JiFen = Global.CurrentUserMoney;
        data.JinQuan = (int)HallLogic.SelfGoldPoint;
        data.RongYu = (int)HallLogic.SelfHonor;
    }

    public void UpdateSelfData(ref RankRecordItem data)
    {
        if (!data.IsSelf)
        {
            return;
        }
        data.IsVip = HallLogic.IsVip ? 1 : 0;
        data.UserHead = UIRankList.GetAvatar(HallLogic.UserDataEx.userData.iLogo);
        data.UserName = SelfUserInfo.Nickname;
        data.Total = HallLogic.UserDataEx.CommonInfo.iWin + HallLogic.UserDataEx.CommonInfo.iLose + HallLogic.UserDataEx.CommonInfo.iDraw;
        data.Win = HallLogic.UserDataEx.CommonInfo.iWin;
        // The win rate is a fraction: 3 wins in 4 games gives 0.75. A zero total gives 0 instead
        // of dividing by zero.
        data.WinRate = data.Total == 0 ? 0 : (float)data.Win / data.Total;
    }
}
