/*
 * Shows a failure screen whose message comes from the static Tip, wrapped in a colour tag, and
 * loads the hall scene when the back button is clicked.
 */
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    /// <summary>
    /// 登录GameServer失败提示界面
    /// </summary>
    public class WaitingFail : MonoBehaviour
    {
        public UILabel TipLabel;
        public static string Tip = string.Empty;

        void Awake()
        {
            MatchModule.Log("WaitingFail--Awake--Tip=" + Tip);
            // When Tip is empty, the label keeps whatever text it already has.
            if (!string.IsNullOrEmpty(Tip))
            {
                var color = MatchAdapt.GetLanguageText("login_gs_fail_color");
                TipLabel.text = string.Format("[{0}]{1}[-]", color, Tip);
            }
        }

        void OnClickBackHall()
        {
            MatchModule.Log("WaitingFail--OnClickBackHall");
            HallTabs.ShowTabIndex = 1;
            MatchModule.LoadAppScenes(MatchAdapt.HallSceneName);
        }
    }
}
