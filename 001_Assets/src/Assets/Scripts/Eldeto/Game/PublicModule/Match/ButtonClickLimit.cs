/*
 * Keeps one limiter per button: each click disables the collider and Invoke turns it back on after
 * mSeconds.
 */
using UnityEngine;

// 按钮点击后在一段时间内不能再点
public class ButtonClickLimit : MonoBehaviour
{
    float mSeconds;

    public static void Add(GameObject button, float seconds)
    {
        ButtonClickLimit limit = button.GetComponent<ButtonClickLimit>();
        if (limit == null) limit = button.AddComponent<ButtonClickLimit>();
        // Calling Add again on the same button only replaces the delay.
        limit.mSeconds = seconds;
    }

    void OnClick()
    {
        gameObject.collider.enabled = false;
        Invoke("Enable", mSeconds);
    }

    void Enable()
    {
        gameObject.collider.enabled = true;
    }
}
