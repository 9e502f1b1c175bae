/*
 * Renders one record leaderboard row. It refreshes the local player's row first, then shows a
 * medal sprite for ranks 1 to 3 or a number, and fills the wins, games and win rate labels.
 */
using PB.Cache;
using Eldeto.Common;
using UnityEngine;

/// <summary>
/// 战绩排行榜项
/// </summary>
public class UIRankRecordItem : MonoBehaviour
{
    public UISprite RankNumPic;
    public UILabel RankNumLabel;
    public UISprite UserHead;
    public UILabel UserName;
    public UILabel DataWin;
    public UILabel DataTotal;
    public UILabel DataWinRate;
    public UISprite SelfBgPic;
    public GameObject VipHead;

    private string[] mRankPicMap = new string[] { "one", "two", "three" };

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(RankRecordItem data)
    {
        // The local player's row shows current local win and loss counts.
        RankListData.Instance.UpdateSelfData(ref data);

        // Ranks 1 to 3 use the medal sprites. Other ranks show a number, printed as "100+" above
        // 100.
        bool ShowPic = data.RankNum > 0 && data.RankNum <= mRankPicMap.Length;
        if (!ShowPic)
        {
            RankNumLabel.text = data.RankNum > 100 ? "100+" : "" + data.RankNum; ;
        }
        else
        {
            RankNumPic.spriteName = mRankPicMap[data.RankNum - 1];
        }
        RankNumLabel.gameObject.SetActive(!ShowPic);
        RankNumPic.gameObject.SetActive(ShowPic);
        UserHead.spriteName = data.UserHead;
        UserName.text = data.UserName;
        DataWin.text = data.Win.ToString();
        DataTotal.text = data.Total.ToString();
        // The win rate is stored as a fraction and shown as a percent to two decimals: 2/3 becomes
        // "66.67%" and 0.75 becomes "75%".
        DataWinRate.text = System.Math.Round(data.WinRate * 100, 2) + "%";
        SelfBgPic.gameObject.SetActive(data.IsSelf);
        VipHead.SetActive(data.IsVip > 0);
    }
}
