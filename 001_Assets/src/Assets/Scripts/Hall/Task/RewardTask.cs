/*
 * HideRewardPanel hides the object this component sits on.
 */
using UnityEngine;

// 大厅里的领取奖励按钮
public class RewardTask : MonoBehaviour
{
    public void HideRewardPanel()
    {
        gameObject.SetActive(false);
    }
}
