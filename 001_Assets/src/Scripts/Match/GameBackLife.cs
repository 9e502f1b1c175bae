/*
 * Revive button shown during play. Show first destroys the tracked button and, when asked to show,
 * instantiates a new one from its prefab under the UI camera; that instance's Start makes it the
 * tracked object. Clicking the button opens MatchBackLife.
 */
using UnityEngine;
using Eldeto.Common;
//复活按钮
namespace Eldeto.Game.PublicModule.Match
{
    public class GameBackLife : MonoBehaviour
    {
        private static GameObject mSelf;

        void Start()
        {
            mSelf = this.gameObject;
        }

        void EventClickUseButton()
        {
            MatchModule.Log("Click Gaming Use BackLife Button");
            MatchBackLife.Show();
        }

        public static void Show(bool isShow)
        {
            MatchModule.Log("GameBackLife Button:isShow= " + isShow);
            Destroy(mSelf);
            if (!isShow) { return; }

            GameObject src = Resources.Load("Match/Prefabs/GameBackLife") as GameObject;
            GameObject tmp = GameObject.Instantiate(src) as GameObject;
            tmp.transform.parent = UICamera.mainCamera.transform;
            tmp.transform.localScale = src.transform.localScale;
            tmp.transform.localPosition = src.transform.localPosition;
        }
    }
}
