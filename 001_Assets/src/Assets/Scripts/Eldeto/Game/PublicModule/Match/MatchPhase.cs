/*
 * Shows a small in-game label with the base score and the current round from MatchData, coloured
 * and placed by a config entry. The static constructor reads the language text show_phase_label
 * once. Show then refreshes the existing instance, or, in the scene named "gaming", instantiates
 * the prefab. The prefab's Awake registers the instance, colours the labels and fills them.
 */
using UnityEngine;
using RenbeRio.Helper;
using Eldeto.Game.Interface;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.Match
{
    public class MatchPhase : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and not cleared in this class. Show uses it to refresh the label instead of
        /// creating a second copy.
        /// </summary>
        public static MatchPhase Instance = null;

        #region static 配表数据

        public static bool IsNeedShow = true;
        private static Color LabelColor = Color.white;
        private static Vector3 Pos = Vector3.zero;

        #endregion

        public UILabel FenTitle;
        public UILabel Fen;
        
        public UILabel PhaseTitle;
        public UILabel Phase;

        #region Load XML
        
        /// <summary>
        /// Expects "flag;[RRGGBB];[x,y,z]": for example "true;[ff8000];[0,120,0]" gives colour
        /// 255/128/0 over 255 and position (0,120,0). Anything but "true" in the first part
        /// disables the label and skips the rest. When enabled, a missing part or bad number
        /// throws, and the type fails to initialise.
        /// </summary>
        static MatchPhase()
        {
            string str = MatchModule.GetLanguageText("show_phase_label").Trim();
            string[] array = str.Split(';');
            IsNeedShow = (array[0].Trim().ToLower().Equals("true")) ? true : false;
            if (!IsNeedShow)
                return;
            str = array[1].Trim();
            int x = str.IndexOf('[') + 1;
            int y = str.IndexOf(']');
            str = str.Substring(x, y - x);
            float r = int.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            float g = int.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            float b = int.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            LabelColor = new Color(r / 255f, g / 255f, b / 255f, 1f);
            str = array[2].Trim();
            x = str.IndexOf('[') + 1;
            y = str.IndexOf(']');
            str = str.Substring(x, y - x);
            string[] pos = str.Split(',');
            Pos = new Vector3(float.Parse(pos[0].Trim()), float.Parse(pos[1].Trim()), float.Parse(pos[2].Trim()));
        }
        #endregion

        private void Awake()
        {
            Instance = this;
            #region 设置数据
            
            FenTitle.color = LabelColor;
            Fen.color = LabelColor;
            PhaseTitle.color = LabelColor;
            Phase.color = LabelColor;
            RefreshData();
            #endregion

        }

        public void RefreshData()
        {
            string str = MatchData.RoundHint;
            int x = str.IndexOf('[');
            int y = str.IndexOf(']');
            // Keeps only the text between the first "[" and the first "]" when that "]" comes
            // after it, so "Round [2/5]" becomes "2/5"; otherwise the whole hint is shown.
            if (x >= 0 && y > 0 && y > x)
            {
                str = str.Substring(x + 1, y - x - 1);
            }
            Phase.text = str;
            Fen.text = MatchData.BaseScore.ToString();

        }
        #region Show 
        public static void Show()
        {
            if (!IsNeedShow)
                return;
            if (Instance != null)
            {
                Instance.RefreshData();
                return;
            }
            if (!Application.loadedLevelName.Equals("gaming"))
                return;
            MatchModule.Log("MatchPhase--Show");
            GameObject obj = Resources.Load("Match/Prefabs/MatchPhase") as GameObject;
            GameObject go = (GameObject)Object.Instantiate(obj);
            go.name = "MatchPhase";
            // Parents under the main UI camera's "Anchor" child when present, else under a centre
            // anchor that is found or created, and places the label at the configured position.
            Transform parent = UICamera.mainCamera.transform.FindChild("Anchor");
            if (parent == null)
                parent = UiUtils.FindAnchorOrCreat(UIAnchor.Side.Center);
            go.transform.parent = parent;
            go.transform.localScale = obj.transform.localScale;
            go.transform.localPosition = Pos;
        }

        #endregion

    }

}
