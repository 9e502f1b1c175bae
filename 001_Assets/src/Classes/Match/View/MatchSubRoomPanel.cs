/*
 * Panel listing the rooms under an entry: LoadSubRoomList instantiates the prefab under the UI
 * camera's Anchor child, copies back the prefab's local scale and position, and makes its room
 * list send a request; Awake fills in the localized title and tip, and the back click destroys the
 * panel.
 */
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchSubRoomPanel : MonoBehaviour
    {
        public GameObject BgObj;
        public UILabel TitleLabel;
        public UILabel TipContent;
        public HallMatchRoomList RoomList;

        void Awake()
        {
            TitleLabel.text = MatchAdapt.GetLanguageText("level_rooms_title");
            TipContent.text = MatchAdapt.GetLanguageText("level_rooms_tip");
        }

        void OnClickBack()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// 加载层级房
        /// </summary>
        public static void LoadSubRoomList(uint parentEntryId)
        {
            GameObject reso = Resources.Load("Match/Prefabs/MatchSubRoomPanel") as GameObject;
            GameObject obj = Instantiate(reso) as GameObject;
            obj.name = "MatchSubRoomPanel";
            obj.transform.parent = UICamera.mainCamera.transform.FindChild("Anchor");
            // Setting the parent keeps world values, so the prefab's local values are copied back.
            obj.transform.localScale = reso.transform.localScale;
            obj.transform.localPosition = reso.transform.localPosition;

            MatchSubRoomPanel subPanel = obj.GetComponent<MatchSubRoomPanel>();
            subPanel.RoomList.ReqRoomList();
        }
	}
}
