/*
 * Static helpers for the match screens: language-text lookup, number, time and colour formatting,
 * pop-up tips, logging and scene loading. Actions passed to AddNextSceneAction are combined into
 * one static delegate. The next MatchModule component to start runs that delegate once and clears
 * it, which lets a message be shown after a scene change.
 */
using UnityEngine;
using Eldeto.Common;


namespace Eldeto.Game.PublicModule.Match
{
    public class MatchModule : MonoBehaviour
    {
        /// <summary>
        /// Being static, the delegate survives scene loads; clearing it after it runs means each
        /// queued action fires only once.
        /// </summary>
        private static System.Action NextSceneActions = null;
        void Start()
        {
            if (NextSceneActions != null)
            {
                NextSceneActions();
                NextSceneActions = null;
            }
        }
        public static void AddNextSceneAction(System.Action action)
        {
            NextSceneActions += action;
        }
        //显示飘在界面上部的弹出
        public static void ShowPopTip(string text)
        {
            ShowPopTip(text, false);
        }

        //显示飘在界面上部的弹出 moreLine多行效果
        public static void ShowPopTip(string text, bool moreLine)
        {
            // Empty text is ignored, and only one tip named MatchPopTip is kept under the parent:
            // the same text is dropped and different text replaces the old tip. With moreLine the
            // old and new texts are stacked, and the background is enlarged by 68 only when either
            // text is 20 characters or longer. Each tip destroys itself after 5 seconds.
            if (string.IsNullOrEmpty(text)) return;

            Transform parentTf = MatchAdapt.GetAnchorCenter();
            // Falls back to the UI camera when MatchAdapt gives no center anchor.
            if (parentTf == null) parentTf=UICamera.mainCamera.transform;
            Transform exsitOne = parentTf.FindChild("MatchPopTip");
            if (exsitOne == null)
            {
                moreLine = false;
            }
            else
            {
                string exsitText = exsitOne.gameObject.GetComponentInChildren<UILabel>().text;
                if (exsitText.Equals(text))
                {
                    return;
                }
                else
                {
                    if (moreLine)
                    {
                        if (exsitText.Length < 20 && text.Length < 20)
                        {
                            moreLine = false;
                        }
                        text = exsitText + System.Environment.NewLine + text;
                    }
                }
                Destroy(exsitOne.gameObject);
            }

            GameObject perfab = Resources.Load("Match/Prefabs/MatchPopTip") as GameObject;
            GameObject tip = GameObject.Instantiate(perfab) as GameObject;
            tip.name = "MatchPopTip";
            tip.transform.parent = parentTf;
            tip.transform.localScale = Vector3.one;
            tip.transform.localPosition = perfab.transform.localPosition;
            UILabel label = tip.GetComponentInChildren<UILabel>();
            label.text = text;
            if (moreLine)
            {
                UISprite bg = tip.GetComponentInChildren<UISprite>();
                Vector3 bgScale = bg.transform.localScale;
                bg.transform.localScale = new Vector3(bgScale.x, bgScale.y + 68, bgScale.y);
            }

            Destroy(tip, 5f);
        }

        public static string GetLanguageText(string key)
        {
            return MatchAdapt.GetLanguageText(key);
        }

        public static string GetNumText(int num)
        {
            // Only exact multiples above 10000 get the wan text: 30000 gives 3 followed by that
            // text, while 10000 and 15000 stay plain numbers.
            if (num > 10000 && num % 10000 == 0)
            {
                return (num / 10000) + GetLanguageText("wan");
            }
            return num.ToString();
        }

        /// <summary>
        /// The time language text gives the unit words: 0 hour, 1 minute, 2 second, 3 day (used by
        /// GetMatchSignupHint). The comparisons are strict, so exactly 3600 seconds gives 60 with
        /// unit 1 and exactly 60 gives 60 with unit 2. For example, 3725 gives 1, 2 and 5 with
        /// units 0, 1 and 2, and 0 gives empty text.
        /// </summary>
        public static string GetTimeText(int seconds)
        {
            string text = string.Empty;
            string unit = GetLanguageText("time");
            string[] array = unit.Split(',');
            if (seconds > 3600)
            {
                text += seconds / 3600 + array[0];
                seconds = seconds % 3600;
            }
            if (seconds > 60)
            {
                text += seconds / 60 + array[1];
                seconds = seconds % 60;
            }
            if (seconds > 0)
            {
                text += seconds + array[2];
            }
            return text;
        }


        public static string GetMatchNameByType(emMatchType mType)
        {
            string types = GetLanguageText("match_type_name");
            string[] array = types.Split(',');
            if (array != null && array.Length >= 3)
            {
                // The enum's numeric value is used as the index into the comma-separated names.
                return array[(int)mType];
            }
            else
            {
                return string.Empty;
            }
        }

        public static void Log(string txt)
        {
            FileLog.Log("MatchModule", FileLog.Level.I, string.Empty, txt, string.Empty);
        }

        public static bool IsCanLeaveGame()
        {
            //是否正在比赛中
            if (MatchData.IsMatchGaming)
            {
                // Blocks leaving while MatchData reports a match in progress and shows a pop tip
                // instead.
                ShowPopTip(GetLanguageText("gaming_no_leave"));
                return false;
            }

            return true;
        }

        public static void LoadAppScenes(string sceneName)
        {
            // Records the scene name as a UI event before loading the scene.
            StatisticsUtil.addUIEvent(sceneName);
            Application.LoadLevel(sceneName);
        }

        public static Color ParseColor(string colorStr)
        {
            // Reads six hex digits inside the first [ ] pair, or from the whole string when there
            // is none, as RGB with full alpha; '[ff8000]' gives (1, 0.502, 0).
            colorStr = GetInString(colorStr, '[', ']');
            float r = (float)System.Int32.Parse(colorStr.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            float g = (float)System.Int32.Parse(colorStr.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            float b = (float)System.Int32.Parse(colorStr.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);

            return new Color(r / 255, g / 255, b / 255, 1f);
        }

        public static string GetInString(string str, char beginChar, char endChar)
        {
            // Uses the first occurrence of each character and returns str unchanged when either
            // one is missing.
            int beginIndex = str.IndexOf(beginChar);
            if (beginIndex < 0) return str;
            beginIndex = beginIndex + 1;
            int endIndex = str.IndexOf(endChar);
            if (endIndex < 0) return str;
            return str.Substring(beginIndex, endIndex - beginIndex);
        }

        public static string GetMatchSignupHint(string matchName,int leftSeconds)
        {
            string hintText=GetLanguageText("time_signup_hint").Replace("match_name", matchName);
            // More than two days left shows whole days with unit 3, so 200000 seconds gives 2
            // days; otherwise the GetTimeText breakdown is used. Commas are turned into line
            // breaks after substitution, so commas in matchName also break lines.
            if (leftSeconds > 2 * 24 * 60 * 60)
            {
                string unit = GetLanguageText("time");
                string[] array = unit.Split(',');
                hintText = hintText.Replace("match_time", leftSeconds / (24 * 60 * 60)+array[3]);
            }
            else
            {
                hintText = hintText.Replace("match_time", GetTimeText(leftSeconds));
            }
            hintText = hintText.Replace(",", System.Environment.NewLine);

            return hintText;
        }
    }
}
