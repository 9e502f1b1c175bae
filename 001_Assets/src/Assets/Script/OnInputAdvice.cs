/*
 * Updates a label with how many characters are left out of a 500-character budget as the advice
 * input changes. The count is only displayed and is not enforced.
 */
using UnityEngine;

public class OnInputAdvice : MonoBehaviour
{
    public UILabel u_lblCntLeft;
    public UIScrollBar u_scrollbar;

    private UIInput m_input;
    private const int m_maxWordCnt = 500;

	// Use this for initialization
    void Start()
    {
        // Start must run before showWordCnt, because the input is read from this same GameObject
        // here.
        m_input = gameObject.GetComponent<UIInput>();
    }

    void showWordCnt()
    {
        int cnt = m_input.value.Length;
        int cntLeft = m_maxWordCnt - cnt;
        // Going over the budget shows a negative count wrapped in colour tags. For example, 520
        // characters gives -20.
        if (cntLeft < 0)
        {
            u_lblCntLeft.text = string.Format("还可以输入 [ab252a]{0} [7f7f7f]字", cntLeft);
        }
        else
        {
            u_lblCntLeft.text = string.Format("还可以输入 {0} 字", cntLeft);
        }
    }

    public void OnInput()
    {
        showWordCnt();
    }

    public void OnSubmitAdvice()
    {
        DebugManager.LogErr("OnSubmitAdvice: ");
        showWordCnt();
    }

    /// <summary>
    /// Logs each keystroke and returns the character unchanged, so it accepts every character.
    /// </summary>
    public char Validator(string currentText, char nextChar)
    {
        DebugManager.Log("------------" + currentText);
        DebugManager.Log(nextChar);
        return nextChar;
    }
}
