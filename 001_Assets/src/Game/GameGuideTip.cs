/*
 * Shows a single guide-tip sprite for a key, capping how often each key may appear. The caps come
 * from the localized text entry "game_guide_tip_num" and are parsed on the first Show. A per-key
 * counter in PlayerPrefs tracks how many times each tip has been shown. Show increments that
 * counter, creates the one tip instance under the UI camera if none exists, and then has ShowTip
 * set the sprite. For the play-card key it also places an arrow above a hand card. The tip leaves
 * either when Update sees SHOW_SECONDS pass or when Hide is called, and both clear Instance so the
 * next Show builds a fresh object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGuideTip : MonoBehaviour {

	private static GameGuideTip Instance = null;

	private const string TEXT_PATH = "Text/game";

    private const float SHOW_SECONDS = 30;

    /// <summary>
    /// Maps a tip key to the most times it may ever be shown; this stays null until the first Show
    /// call fills it.
    /// </summary>
    private static Dictionary<string, int> TipNums;

	/**
	 * 提示的key，用于控制界面上显示的提示……
	 * */
	public class Keys
	{
		/**
		 * 换三张提示
		 * */
		public const string Change3Cards = "change3card";
		/**
		 * 点击手机上的牌后的提示
		 * */
		public const string WaitChange = "wait_change";
        /**
         * 刚进入游戏时的提示：出牌
         * */
        public const string PlayCard = "play_card";
        /**
         * 相同牌的提示，这个key不需要显示，为了统计显示次数而设置的key
         * */
        public const string SamePai = "same_pai_guide_num";

        /**
         * 特殊牌型：猪
         * */
        public const string Pig = "pig";
    }

	/**
	 * 显示提示，传入的key为设置的静态变量
	 * */
	public static void Show(string key)
	{
        if (TipNums == null)
        {
            TipNums = new Dictionary<string, int>();
            // The text is read as comma-separated "key|count" pairs, so "play_card|3" gives
            // TipNums["play_card"] = 3. Entries that don't split into exactly two parts are
            // skipped, and int.Parse throws if a count is not a number.
            string[] nums = TextManager.GetLanguageText(TEXT_PATH, "game_guide_tip_num").Trim().Split(',');
            for (int i = 0; i < nums.Length; i++)
            {
                string[] tuple = nums[i].Trim().Split('|');
                if (tuple != null && tuple.Length == 2)
                {
                    TipNums[tuple[0].Trim()] = int.Parse(tuple[1].Trim());
                }
            }
        }
        // A key missing from the table is never shown and doesn't touch the counter.
        if (!TipNums.ContainsKey(key))
        {
            return;
        }
        // The counter is kept in PlayerPrefs, so the cap holds across sessions and not just within
        // one game.
        string prefKey = "guide_tip_" + key + "_num";
        int num = PlayerPrefs.GetInt(prefKey, 0);
        int maxNum = TipNums[key];
        // With a cap of 3, the calls made at counts 0, 1 and 2 show the tip, and the fourth call
        // only hides whatever tip is on screen.
        if (num >= maxNum)
        {
            Hide();
            return;
        }
        // The count is saved before the tip is created, so every call that passes the cap check
        // counts as one showing.
        num++;
        PlayerPrefs.SetInt(prefKey, num);

        Debug.Log ("--GameGuideTip--to show--key=" + key);
        //单例部分……
        if (Instance == null) {
            GameObject prefab = Resources.Load("Prefabs/Game/GameGuideTip") as GameObject;
			Instance = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<GameGuideTip>();
			//放置到camera下面
			Instance.transform.parent = UICamera.mainCamera.transform;
			Instance.transform.localScale = new Vector3 (1, 1, 1);
			//使用prefab的坐标
			Instance.transform.localPosition = prefab.transform.localPosition;
		}
		Instance.ShowTip (key);
        if (key == Keys.PlayCard)
        {
            //出牌提示：同时显示出牌时的箭头图片
            GameObject prefab = Resources.Load("Prefabs/Game/OutCardAni") as GameObject;
            GameObject sprite = GameObject.Instantiate(prefab) as GameObject;
            //这里使用手牌中间的牌显示
            List<MJPUIInfo> infoList = MJPUI.Instance.Data.Get(GamingData.CurrentIdx, MJPUIType.SHOU);
            if (infoList != null && infoList.Count > 0)
            {
                // The middle card is chosen by integer division, so a 13-card hand gives index 6.
                int cardidx = infoList.Count / 2;
                GameObject card = infoList[cardidx].obj;
                sprite.transform.parent = card.transform.parent;
                sprite.transform.localScale = prefab.transform.localScale;
                // The arrow sits 25 units above the card in the card's parent space and is moved 1
                // unit lower on z.
                sprite.transform.localPosition = new Vector3(card.transform.localPosition.x, card.transform.localPosition.y + 25, card.transform.localPosition.z - 1);
            }
		}
	}

	/**
	 * 隐藏提示
	 * */
	public static void Hide()
	{
		if (Instance != null) {
			Destroy (Instance.gameObject);
			Instance = null;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
    private bool m_IsShowing = false;
    private float m_BeginTime;
	// Update is called once per frame
	void Update () {
        // Time.time is used, so the 30-second limit follows scaled game time.
        if (m_IsShowing && Time.time - m_BeginTime > SHOW_SECONDS)
        {
            m_IsShowing = false;
            //停止展示
            Instance = null;
            Destroy(this.gameObject);
        }
	}

    private UISprite Tip;
	/**
	 * 图片显示
	 * */
	public void ShowTip(string key)
    {
        // Calling this again on a visible tip restarts the timer, which gives it another full
        // SHOW_SECONDS.
        m_IsShowing = true;
        m_BeginTime = Time.time;
        Tip = this.gameObject.GetComponent<UISprite>();
        // The sprite name is the key itself, so the atlas needs a sprite named exactly like each
        // key that is shown.
        Tip.spriteName = key;
		Tip.MakePixelPerfect ();
        UIPanel panel = this.gameObject.GetComponent<UIPanel>();
        // Only these two keys set a panel depth, and any other key keeps the depth the panel
        // already has.
        if (key == "wait_change")
        {
            panel.depth = 3;
        }
        if (key == "pig")
        {
            panel.depth = 2;
        }
    }
}
