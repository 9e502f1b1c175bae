/*
 * Loops a discard hint three times. MoveSprite's fill grows from its starting amount at a rate
 * that would reach 1 in the hand tween's duration. Each OnTweenFinished call resets the fill and
 * replays the tween, and the third call destroys the object.
 */
using UnityEngine;

public class OutCardTipAnim : MonoBehaviour
{
    public UISprite HandSprite;
    public UISprite MoveSprite;
    private TweenPosition m_PositionTween;

    private float m_IniFillAmount;
    private float m_PerFillAmount;
    private float m_FillSeconds = 0.5f;
    private float m_LastTime;

    private float m_TweenTimes;

    void Start()
    {
        m_PositionTween = HandSprite.gameObject.GetComponent<TweenPosition>();
        m_FillSeconds = m_PositionTween.duration;

        m_IniFillAmount = MoveSprite.fillAmount;
        // For example, a starting fill of 0.2 and a 0.5-second tween give a rate of 1.6 per
        // second.
        m_PerFillAmount = (1f - MoveSprite.fillAmount) / m_FillSeconds;
        m_LastTime = Time.time;
    }

    void Update()
    {
        MoveSprite.fillAmount += (Time.time - m_LastTime) * m_PerFillAmount;
        m_LastTime = Time.time;
    }

    void OnTweenFinished()
    {
        m_TweenTimes++;
        if (m_TweenTimes >= 3)
        {
            Destroy(gameObject);
        }
        else
        {
            MoveSprite.fillAmount = m_IniFillAmount;
            // Resetting m_LastTime keeps time from before the restart out of the fresh fill.
            m_LastTime = Time.time;
            m_PositionTween.ResetToBeginning();
            m_PositionTween.PlayForward();
        }
    }

}
