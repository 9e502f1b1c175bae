/*
 * Shows a single turn clock on the game root panel. ShowClock builds it on first use, points the
 * turn sprite at the seat and sets an end time, and Update then redraws the remaining whole
 * seconds every frame. CloseClock destroys it and clears Instance, so the next ShowClock rebuilds
 * it.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

//出牌时钟: 指向轮到的座位, 倒计时秒数
public class Clock : MonoBehaviour
{
    public static Clock Instance = null;

    private float m_EndTime;

    public static void ShowClock(SitDirection turn, int seconds)
    {
        if (Instance == null)
        {
            GameObject obj = new GameObject("Clock");
            obj.transform.parent = GameRootPanel.Instance.transform;
            obj.transform.localScale = Vector3.one;
            GameObject turnObj = new GameObject("turn");
            turnObj.transform.parent = obj.transform;
            turnObj.transform.localScale = Vector3.one;
            turnObj.AddComponent<UISprite>();
            GameObject timeObj = new GameObject("time");
            timeObj.transform.parent = obj.transform;
            timeObj.transform.localScale = Vector3.one;
            timeObj.AddComponent<UILabel>();
            Instance = obj.AddComponent<Clock>();
        }
        Instance.gameObject.SetActive(true);
        Instance.transform.Find("turn").GetComponent<UISprite>().spriteName = "turn_" + GamingData.translateTheDir(turn);
        // Storing an end time rather than a counter keeps the countdown right even for frames in
        // which the clock was hidden.
        Instance.m_EndTime = Time.time + seconds;
        // Draws at once instead of waiting for the next frame.
        Instance.Update();
    }

    public static void CloseClock()
    {
        if (Instance != null)
            Destroy(Instance.gameObject);
        Instance = null;
    }

    public void SetDisplay(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    void Update()
    {
        // Rounds up and clamps at zero: with 2.3 seconds left it shows 3, and past the end it
        // shows 0.
        transform.Find("time").GetComponent<UILabel>().text = Mathf.Max(0, Mathf.CeilToInt(m_EndTime - Time.time)).ToString();
    }
}
