/*
 * Builds and animates floating score popups per seat. ShowScore instantiates the prefab under the
 * tip panel and adds this component. FillScore lays out sprites from the score string and reports
 * their size, then ShowScore places the popup by seat and tweens it up 30 units. Awake arms
 * Update, which at 0.8 seconds starts a 120-unit rise plus the HideScore coroutine that destroys
 * the popup. ShowAllScores shows one popup per seat found in a table.
 */
using Eldeto.Game.MaJiang.Base;
using UnityEngine;
using System.Collections;

namespace Eldeto.Game
{
    public class Score : MonoBehaviour
    {
        /// <summary>
        /// trans_dis1 is the first rise in ShowScore and also extra spacing after a prefix sprite
        /// in FillScore. trans_dis2 is the second rise, and ShowScore subtracts it up front for the
        /// opposite seat.
        /// </summary>
        private const float trans_dis1 = 30;
        private const float trans_dis2 = 120;

        private bool start = false;
        private bool transSecBegin = false;

        private float durationTime = 0;

        UISprite[] numberSprites = null;
        float deltaPos = 0;

        void Awake()
        {
            start = true;
            transSecBegin = true;
        }

        /// <summary>
        /// durationTime adds up frame time; transSecBegin makes the second rise and HideScore start
        /// only once.
        /// </summary>
        void Update()
        {
            if (start)
            {
                durationTime += Time.deltaTime;

                if (durationTime > 0.8f)
                {
                    foreach (UISprite s in numberSprites)
                    {
                        if (s != null)
                        {
                            s.alpha -= 0.02f;
                            s.MakePixelPerfect();
                        }
                    }
                }

                if (durationTime > 0.8f && transSecBegin)
                {
                    transSecBegin = false;
                    float duration = 0.8f;
                    transformPos(this.gameObject, trans_dis2, duration, 0);
                    StartCoroutine(HideScore(duration));
                }
            }
        }

        public static Score ShowScore(string score, SitDirection direct)
        {
            GameObject tempObj = Resources.Load("Prefabs/score") as GameObject;
            GameObject scoreDialog = Instantiate(tempObj) as GameObject;
            Orientation dir = GamingData.translateTheDir(direct);

            scoreDialog.transform.parent = GameRootPanel.Instance.PanelTip;
            scoreDialog.transform.localScale = tempObj.transform.localScale;

            Score s = scoreDialog.AddComponent<Score>();

            float[] pos = s.FillScore(score);
            // pos[0] is the laid-out width and pos[1] the background height; their halves are
            // truncated to int.
            int halfScoreDialogW = (int)pos[0] / 2;
            int halfScoreDialogH = (int)pos[1] / 2;
            int standardDialogW = 427; //Dialog背景界面的一半宽度
            int standardDialogH = 240; //Dialog背景界面的一半高度
            float scoreWidth = halfScoreDialogW;//一半长度

            switch (dir)
            {
                case Orientation.Right:
                    // For width 200 (half 100): x = 427 - 100 - 20 - 100 = 207, and y is minus the
                    // full height.
                    scoreDialog.transform.localPosition = new Vector3(standardDialogW - halfScoreDialogW - 20 - scoreWidth, -halfScoreDialogH * 2, -200);
                    break;
                case Orientation.Left:
                    scoreDialog.transform.localPosition = new Vector3(-(standardDialogW - halfScoreDialogW - 20) - scoreWidth, -halfScoreDialogH * 2, -200);
                    // Prefixed popups on the left move right by 40, or by 60 when a 'j' prefix
                    // lacks the '+'.
                    if (score[0].Equals('p')) scoreDialog.transform.localPosition = scoreDialog.transform.localPosition + new Vector3(40, 0, 0);
                    else if (score[0].Equals('j')) scoreDialog.transform.localPosition = scoreDialog.transform.localPosition + new Vector3(score[1].Equals('+') ? 40 : 60, 0, 0);
                    break;
                case Orientation.Self:
                    // Width 200 gives x = -50 (integer half of the half width); height 60 gives y
                    // = -(240 - 60) = -180.
                    scoreDialog.transform.localPosition = new Vector3(-halfScoreDialogW / 2, -(standardDialogH - halfScoreDialogH * 2), -200);
                    break;
                case Orientation.Against:
                    // The opposite seat starts 120 lower, which offsets the later 120-unit rise
                    // from Update.
                    scoreDialog.transform.localPosition = new Vector3(-halfScoreDialogW / 2, standardDialogH - halfScoreDialogH * 2 - trans_dis2, -200);
                    break;
            }

            transformPos(scoreDialog, trans_dis1, 0.6f, 0);

            return s;
        }

        public static void transformPos(GameObject scoreObj, float dis, float duration, float delay)
        {
            if (scoreObj == null) return;

            float x = scoreObj.transform.localPosition.x;
            float y = scoreObj.transform.localPosition.y + dis;
            float z = scoreObj.transform.localPosition.z;

            // NGUI's UITweener.Begin starts a tween on the object from its current local position
            // to the same point raised by dis.
            TweenPosition tp = UITweener.Begin<TweenPosition>(scoreObj, duration);
            tp.from = scoreObj.transform.localPosition;
            tp.to = new Vector3(x, y, z);
            tp.delay = delay;
        }

        /// <summary>
        /// Expects a non-empty string: an optional 'p' or 'j' prefix (a 'j' must be followed by a
        /// character, '+' choosing jiao), an optional '+' or '-' sign, then one sprite per
        /// remaining character. An empty string, or one ending right after a 'j', throws on
        /// indexing. Returns the width and the background height.
        /// </summary>
        public float[] FillScore(string numbers)
        {
            float[] sizeArr = new float[2];
            float padding = 50f;
            float deltaPos = 0;

            UIAtlas atlas = Resources.Load("Atlases/PengAnim Atlas/PengAnim Atlas", typeof(UIAtlas)) as UIAtlas;
            numberSprites = new UISprite[numbers.Length];

            GameObject tempObj = null;
            string spriteName = string.Empty;
            int index = 0;

            if (numbers[index].Equals('p') || numbers[index].Equals('j'))
            {
                if (numbers[index].Equals('j')) spriteName = numbers[index + 1].Equals('+') ? "piao_jiao" : "piao_no_jiao";
                else spriteName = "piao_pig";

                tempObj = CreateNumObj(transform, atlas, spriteName, ref deltaPos);
                tempObj.name = index.ToString();

                // After the prefix come trans_dis1 plus padding, 80 units beyond its half width;
                // the no-jiao sprite gets 15 more.
                deltaPos = deltaPos + tempObj.transform.localScale.x / 2 + trans_dis1 + padding;

                if (spriteName == "piao_no_jiao")
                    deltaPos += 15;
                index++;
            }

            bool add_sign = false;
            spriteName = string.Empty;

            if (numbers[index].Equals('+'))
            {
                spriteName = "add";
                add_sign = true;
            }
            else if (numbers[index].Equals('-'))
            {
                spriteName = "reduce";
            }

            if (string.IsNullOrEmpty(spriteName) == false)
            {
                tempObj = CreateNumObj(transform, atlas, spriteName, ref deltaPos);
                tempObj.name = index.ToString();
                deltaPos = deltaPos + tempObj.transform.localScale.x / 2 + padding;
                index++;
            }

            // Each digit sprite is named after its character, with '.1' added unless the sign was
            // '+'. "+12" uses add, 1, 2, while "-12" uses reduce, 1.1, 2.1.
            for (int i = index; i < numbers.Length; i++)
            {
                spriteName = numbers[i].ToString();
                if (!add_sign)
                {
                    spriteName += ".1";
                }
                tempObj = CreateNumObj(transform, atlas, spriteName, ref deltaPos);
                tempObj.name = index.ToString();
                deltaPos = deltaPos + tempObj.transform.localScale.x / 2 + padding;
            }

            // The first child of the prefab is taken as the background. Width runs from the
            // background's left edge to the last sprite's right edge: last at x 200 with scale 40
            // and background at 0 with scale 100 gives 200 + 70 = 270.
            GameObject bg = transform.GetChild(0).gameObject;

            sizeArr[0] = tempObj.transform.localPosition.x - bg.transform.localPosition.x + (tempObj.transform.localScale.x + bg.transform.localScale.x) / 2;
            sizeArr[1] = bg.transform.localScale.y;

            return sizeArr;
        }

        /// <summary>
        /// Places a pixel-perfect sprite at leftPos. When leftPos is already positive, half this
        /// sprite's width is added first, so its left edge meets the running position; the first
        /// sprite at 0 is centred on 0. Callers then add half the width plus padding, so centres
        /// sit half-widths plus 50 apart.
        /// </summary>
        private GameObject CreateNumObj(Transform parent, UIAtlas atlas, string spriteName, ref float leftPos)
        {
            GameObject spriteObj = new GameObject();

            UISprite s = spriteObj.AddComponent<UISprite>();
            s.atlas = atlas;
            s.spriteName = spriteName;
            s.transform.parent = parent;
            s.transform.localScale = Vector3.one;
            s.MakePixelPerfect();

            if (leftPos > 0)
            {
                leftPos = leftPos + s.transform.localScale.x / 2;
            }
            s.transform.localPosition = new Vector3(leftPos, 0, 0);

            return spriteObj;
        }

        /// <summary>
        /// Waits twice the duration, 1.6 seconds for the 0.8 that Update passes, which outlasts the
        /// 0.8-second rise before the popup is destroyed.
        /// </summary>
        IEnumerator HideScore(float duration)
        {
            yield return new WaitForSeconds(duration);
            yield return new WaitForSeconds(duration);
            start = false;

            Destroy(this.gameObject);
        }

        public static void ShowAllScores(System.Collections.Hashtable tableScore)
        {
            if (tableScore == null)
            {
                return;
            }

            // Every entry is logged before any popup is shown.
            System.Collections.IDictionaryEnumerator enumerate = tableScore.GetEnumerator();

            while (enumerate.MoveNext())
            {
                DebugManager.Log("ShowAllScores" + enumerate.Key + "  " + enumerate.Value);
            }

            // Popups are created in North, East, West, South order. Keys must be boxed
            // SitDirection values and values must be strings; otherwise the lookup misses or the
            // cast throws.
            if (tableScore.ContainsKey(SitDirection.North))
            {
                ShowScore((string)tableScore[SitDirection.North], SitDirection.North);
            }
            if (tableScore.ContainsKey(SitDirection.East))
            {
                ShowScore((string)tableScore[SitDirection.East], SitDirection.East);
            }
            if (tableScore.ContainsKey(SitDirection.West))
            {
                ShowScore((string)tableScore[SitDirection.West], SitDirection.West);
            }
            if (tableScore.ContainsKey(SitDirection.South))
            {
                ShowScore((string)tableScore[SitDirection.South], SitDirection.South);
            }
        }
    }
}
