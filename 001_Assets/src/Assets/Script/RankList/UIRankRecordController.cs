/*
 * Draws the record leaderboard as a table of cloned rows, rebuilding all rows from
 * RankListData.RecordRank on each draw. Awake keeps a static reference, hides the templates and
 * requests the list using the held refresh time. OnEnable draws whatever is already held. When a
 * response arrives, UpdateUI redraws through the static reference.
 */
using PB.Cache;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战绩排行榜显示
/// </summary>
public class UIRankRecordController : MonoBehaviour
{
    private static UIRankRecordController self;

    public UITable Table;
    public Transform ContentPanel;
    public GameObject ItemTpl;
    public GameObject Title;
    public GameObject Loading;

    private List<GameObject> ItemList = new List<GameObject>();

    void Awake()
    {
        self = this;
        ItemTpl.SetActive(false);
        Title.SetActive(false);
        RankListMessage.SMSG_Rank_Req(2, RankListData.LastTimeRecord);
    }

    public void OnEnable()
    {
        Draw();
        Table.Reposition();
    }

    public void Draw()
    {
        if (RankListData.Instance.RecordRank.Count > 0)
        {
            // The loading indicator is removed once any row exists and stays up while the list is
            // empty.
            Destroy(Loading);
        }
        // Earlier clones, including the title copy, are destroyed so repeated draws do not stack
        // rows.
        foreach (var go in self.ItemList)
        {
            Destroy(go);
        }
        ItemList.Clear();
        // A copy of the title is shown so the hidden template can be cloned again. The copy goes
        // into ItemList so the next draw removes it.
        GameObject TitleTemp = Instantiate(Title) as GameObject;
        TitleTemp.transform.parent = Title.transform.parent;
        TitleTemp.transform.localScale = Title.transform.localScale;
        TitleTemp.transform.localPosition = Title.transform.localPosition;
        
        TitleTemp.SetActive(true);
        ItemList.Add(TitleTemp);
        foreach (var data in RankListData.Instance.RecordRank)
        {
            GameObject item = Instantiate(ItemTpl) as GameObject;
            UIRankRecordItem comp = item.GetComponent<UIRankRecordItem>();
            comp.SetData(data);
            item.SetActive(true);
            // Clones share the template's parent, so the table lays them out when Reposition runs.
            item.transform.parent = ItemTpl.transform.parent;
            item.transform.localScale = ItemTpl.transform.localScale;
            ItemList.Add(item);
        }
        Table.Reposition();
    }

    public static void UpdateUI()
    {
        // Null until a view has woken. A response that arrives before then is still stored in the
        // data and the cache.
        if (self == null)
        {
            return;
        }
        self.Draw();
    }
}
