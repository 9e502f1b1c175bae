/*
 * Jitters the object's local x and y around the position recorded in Awake, each frame with a
 * random offset whose size shrinks until it nearly vanishes, and repeats these bursts until
 * Duration seconds have passed since Init. Then it restores the position and may remove itself.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

    public float Range = 12.0f;
    public float Duration = 1f;
    public bool AutoDestroy = true;

    private Vector3 m_OrigVect;       //记录晃动的原始位置
    private float m_Shake = 12.0f;
    private float m_Times;
    private bool m_Switch = true;

	// Use this for initialization
	void Awake () {
        m_OrigVect = transform.localPosition;
        Init();
	}

    public void Init()
    {
        m_Shake = Range;
        m_Times = Time.time;
        m_Switch = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_Switch)
        {
            Vector3 mPositionY = transform.localPosition;
            // The offset falls between -m_Shake and +m_Shake from the original position, not from
            // last frame's position, so the jitter does not drift.
            mPositionY.x = m_OrigVect.x + Random.Range(0, (m_Shake * 2)) - m_Shake;
            mPositionY.y = m_OrigVect.y + Random.Range(0, (m_Shake * 2)) - m_Shake;
            transform.localPosition = mPositionY;
            m_Shake /= 1.2f;

            // From Range 12, dividing by 1.2 per frame drops below 0.05 after 31 frames.
            if (m_Shake < 0.05f)
            {
                if ((Time.time - m_Times) < Duration)
                {
                    m_Shake = Range;
                }
                else
                {
                    m_Switch = false;
                    transform.localPosition = m_OrigVect;     //还原为原始的位置
                    if (AutoDestroy)
                    {
                        GameObject.Destroy(this);
                    }
                }
            }
        }
	}
}
