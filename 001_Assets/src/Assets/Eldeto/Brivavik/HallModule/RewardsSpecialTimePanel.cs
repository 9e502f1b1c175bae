/*
 * Reward popup for special-time awards: ShowPanel instantiates the prefab under a parent, and
 * SetData fills the prize fields from the first award item and writes its value into the number
 * label.
 */
using UnityEngine;
using Eldeto.Common;

public class RewardsSpecialTimePanel : RewardsPopPanelBase
{
    public UILabel PrizeTypeLabel;
    public UILabel PrizeNumLabel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only Items[0] is used; an empty list or an already accepted item returns false before any
    /// field is set.
    /// </summary>
    public override bool SetData(object awardData)
    {
        SpecialTimeAwardRespUnit receivedAwardData = (SpecialTimeAwardRespUnit)awardData;

        if (receivedAwardData.Items.Count <= 0)
        {
            Debug.LogError("---RewardsSpecialTimePanel.cs---SpecialTimeAwardRespUnit.Items.Count=0---");
            return false;
        }
        PriseCfgValSpec spec = receivedAwardData.Items[0];
        if (spec.Accepted)
        {
            Debug.LogError("---RewardsSpecialTimePanel.cs---PriseCfgValSpec.Accepted=true---");
            return false;
        }

        PrizeCategory = receivedAwardData.category;
        PrizeType = receivedAwardData.atype;

        PrizeNum = 1000;
        PrizeNum = spec.iValue;
        // The label must still hold the literal 1000, so label text x1000 with iValue 500 becomes
        // x500; once replaced, the placeholder is gone.
        PrizeNumLabel.text = PrizeNumLabel.text.Replace("1000", PrizeNum.ToString());

        return true;
    }

    #region static values and functions
    public static RewardsPopPanelBase ShowPanel(GameObject parent)
    {
        GameObject prefab = Resources.Load("Prefabs/RewardsSpecialTimePanel") as GameObject;
        GameObject onePanel = Instantiate(prefab) as GameObject;
        onePanel.transform.parent = parent.transform;
        onePanel.transform.localScale = prefab.transform.localScale;
        // Local scale is reset to the prefab's because reparenting keeps world scale; depth comes
        // from RewardsModule.BASE_Z.
        onePanel.transform.localPosition = new Vector3(0, 0, RewardsModule.BASE_Z);

        return onePanel.GetComponent<RewardsSpecialTimePanel>();
    }
    #endregion
}
