/*
 * Switches between two panels using two tab sprites. Each tab's UIButtonMessage calls OnClickTab,
 * which shows the chosen panel, gives its sprite the plain name and gives the others a _blur
 * suffix. The selected index is static, so a newly created tab bar reopens the last tab. InitTab
 * does nothing until both panels are assigned, which is why AddUiToHall calls it again after
 * filling PanelList.
 */
using UnityEngine;

namespace Eldeto.Game.PublicModule.Match
{
    public class HallTabs : MonoBehaviour
    {
        public static HallTabs Instance = null;
        public UISprite[] TabList = new UISprite[2];
        public GameObject[] PanelList = new GameObject[2];
        public static int ShowTabIndex = 0;

        private void Awake()
        {
            Instance = this;
            for (int i = 0; i < TabList.Length; i++)
            {
                UIButtonMessage btnMsg = TabList[i].GetComponent<UIButtonMessage>();
                if (btnMsg == null)
                {
                    btnMsg = TabList[i].gameObject.AddComponent<UIButtonMessage>();
                }
                btnMsg.target = this.gameObject;
                btnMsg.functionName = "OnClickTab";
                btnMsg.trigger = UIButtonMessage.Trigger.OnClick;
            }

            InitTab();
        }

        public void InitTab()
        {
            if (PanelList[0] != null && PanelList[1] != null)
            {
                OnClickTab(TabList[ShowTabIndex].gameObject);
            }
        }

        private void OnClickTab(GameObject tab)
        {
            UISprite tabSprite = tab.GetComponent<UISprite>();

            for (int i = 0; i < TabList.Length; i++)
            {
                // Stripping _blur first keeps the suffix from stacking: tab_blur becomes tab and
                // then tab_blur again, not tab_blur_blur.
                string spriteName = TabList[i].spriteName.Replace("_blur", string.Empty);
                if (TabList[i] == tabSprite)
                {
                    ShowTabIndex = i;
                    TabList[i].spriteName = spriteName;
                    PanelList[i].SetActive(true);
                    // An optional TabChanged callback runs on selection; for the match panel it
                    // calls ReqRoomList.
                    TabChanged temp = PanelList[i].GetComponent<TabChanged>();
                    if (temp != null && temp.OnTabSelected != null)
                    {
                        temp.OnTabSelected(PanelList[i]);
                    }
                }
                else
                {
                    TabList[i].spriteName = spriteName + "_blur";
                    PanelList[i].SetActive(false);
                }
                TabList[i].MakePixelPerfect();
            }
        }
    }
}
