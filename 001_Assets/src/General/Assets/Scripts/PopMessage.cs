/*
 * Slides a banner in from y 31 to y -21 over half a second, shows its text, then slides it back
 * and destroys it. Text wider than the 460-wide box starts shifted right and scrolls left by its
 * overflow. The TextMove coroutine drives the timing, and while repeat is above 1 it replays the
 * same text through Replace before hiding.
 */
using System.Collections;
using Eldeto.Common;
using UnityEngine;

public class PopMessage : MonoBehaviour
{
    public int repeat = 1;

    private const int height = 62;
    private const int x = 0;
    private const int yFrom = 31;
    private const int yTo = -21;
    private const int z = -100;
    private const float duration = 0.5f;
    private float diceTime;
    private bool startTimer;
    private Vector3 mTextSite = Vector3.zero;
    private const float mTextMoveSpeed = 2f;
    private const float mTextBoxWithd = 460f;
    private float mTextWidth;

    GameObject mTextObjec;
    void Start()
    {
        mTextObjec = transform.FindChild("Label/Text").gameObject;
        mTextSite = mTextObjec.transform.localPosition;
        Show();

        //文字滚动显示
        StartCoroutine("TextMove");
        startCome();
    }

    /// <summary>
    /// Returns false before Start has run or after Hide has cleared the text object. Otherwise it
    /// resets the text position, drops the old scroll tween and restarts the timing.
    /// </summary>
    public bool Replace(string str)
    {
        if (mTextObjec == null)
        {
            return false;
        }

        StopCoroutine("TextMove");
        mTextObjec.GetComponent<UILabel>().text = str;
        mTextObjec.transform.localPosition = mTextSite;
        Destroy(mTextObjec.GetComponent<TweenPosition>());
        startCome();
        StartCoroutine("TextMove");
        return true;
    }

    private void Show()
    {
        transform.localPosition = new Vector3(x, yFrom, z);
        TweenPosition.Begin(gameObject, duration, new Vector3(x, yTo, z));
    }

    private void Hide()
    {
        mTextObjec = null;
        TweenPosition.Begin(gameObject, duration, new Vector3(x, yFrom, z));
    }

    internal void startCome()
    {
        var text = mTextObjec.GetComponent<UILabel>();
        var width = text.width;

        //文本内容和显示框的宽度之差大于0，开启滚动效果, 文本复位于初始位置
        if (width > mTextBoxWithd)
        {
            // The text is shifted right by half its overflow; for example, a label 560 wide moves
            // to x 50.
            text.transform.localPosition = new Vector3((width - mTextBoxWithd)/2, text.transform.localPosition.y, text.transform.localPosition.z);
        }
        Debug.LogError("startCome"+width);
        mTextWidth = width;
    }

    IEnumerator TextMove()
    {
        yield return new WaitForSeconds(duration);

        var closeTime = 5f;
        if (mTextWidth > mTextBoxWithd)
        {
            yield return new WaitForSeconds(1.5f);
            var offSet = -(mTextWidth - mTextBoxWithd);
            // Scroll duration grows with width: a label 920 wide scrolls for 920/460*2 = 4 s, and
            // the banner closes 4 + 2 = 6 s later. Text that fits closes after 5 s.
            var speed = mTextWidth/mTextBoxWithd*mTextMoveSpeed;
            closeTime = speed + 2f;
            TweenPosition.Begin(mTextObjec, speed, mTextObjec.transform.localPosition + new Vector3(offSet, 0, 0));
        }

        yield return new WaitForSeconds(closeTime);
        if (repeat > 1)
        {
            repeat--;
            Replace(mTextObjec.GetComponent<UILabel>().text);
        }
        else
        {
            Hide();
            Destroy(gameObject, duration);
        }
    }
}
