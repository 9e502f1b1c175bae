/*
 * Renders one gold leaderboard row. It refreshes the local player's row with live values first,
 * then shows a medal sprite or a number for the rank. It fills whichever value labels the prefab
 * has and toggles the self highlight and the VIP mark.
 */
using PB.Cache;
using Eldeto.Common;
using UnityEngine;

/// <summary>
/// 金币排行榜项
/// </summary>
public class UIRankGoldItem : MonoBehaviour
{
    public UISprite RankNumPic;
    public UILabel RankNumLabel;
    public UISprite UserHead;
    public UILabel UserName;
    public UILabel DataJinBi;
    public UILabel DataJinQuan;
    public UILabel DataRongYu;
    public UILabel DataJiFen;
    public UISprite SelfBgPic;
    public GameObject VipHead;

    /// <summary>
    /// Medal sprite names for ranks 1 to 3, looked up at index rank minus one.
    /// </summary>
    private string[] mRankPicMap = new string[] { "one", "two", "three" };

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(RankGoldItem data)
    {
        // The local player's row shows current local values instead of the server snapshot.
        RankListData.Instance.UpdateSelfData(ref data);

        // Ranks 1 to 3 show a sprite; rank 2 uses "two". Rank 0 or rank 150 shows the label
        // instead, and 150 prints as "100+".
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
        // Each value label is optional, so a prefab can leave out columns it does not show.
        if (DataJinBi != null)
        {
            DataJinBi.text = data.JinBi.ToString();
        }
        if (DataJinQuan != null)
        {
            DataJinQuan.text = data.JinQuan.ToString();
        }
        if (DataRongYu != null)
        {
            DataRongYu.text = data.RongYu.ToString();
        }
        if (DataJiFen != null)
        {
            DataJiFen.text = data.JiFen.ToString();
        }
        // The highlight background appears only on the local player's row.
        SelfBgPic.gameObject.SetActive(data.IsSelf);

        VipHead.SetActive(data.IsVip > 0);
    }
}
