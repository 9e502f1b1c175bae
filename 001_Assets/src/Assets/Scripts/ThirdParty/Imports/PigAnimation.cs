/*
 * Slides a small sprite along a fixed row. InitData picks the direction, the start position and
 * the sprite names, and a TweenPosition on the same object moves it. TweenStop then either freezes
 * it on a still frame or removes it. In arriving mode, a coroutine started in Start keeps it alive
 * until PigUtil.IsPig turns false, then removes it two seconds later.
 */
using UnityEngine;
using System.Collections;

public class PigAnimation : MonoBehaviour
{
	//动画中，Pig & Pig_come 的y轴相同；
    private int y;
    private int xFrom;
    private int xTo; 
    private int width = 70; //图片的实际大小 兼容平板
    private int z = -35;
	
    public static GameObject PigObj = null;
	private bool m_IsPig = true;
	
	void Awake()
	{
		PigObj = gameObject;
	}
	
    // Use this for initialization
    void Start ()
    {
		// InitData has to run before Start, or a false flag set there does not stop the watch
		// coroutine from starting.
		if(m_IsPig)
		{
			StartCoroutine(CheckPig());
		}
    }
	
    // Update is called once per frame
    void Update ()
    {
    }
	
	public void InitData(bool isPig)
	{
		m_IsPig = isPig;
		// With width 70: y = -240 + 35 + 80 = -125, xFrom = -427 and xTo = -330 - 35 = -365.
		// Arriving mode tweens from -427 to -365; leaving mode tweens the other way.
		y = -240 + width / 2 + 80;
		xFrom = -427;
		xTo = -330 - width/2;
		
		int xo = xFrom;
		if(!m_IsPig)
		{
			xo = xTo;
		}
		
		gameObject.transform.localPosition = new Vector3(xo, y, z);
		
		UISpriteAnimation sa = gameObject.GetComponent<UISpriteAnimation>();
		TweenPosition tp = gameObject.GetComponent<TweenPosition>();
		
		if(m_IsPig)
		{
			sa.namePrefix = "pig_come";
			
			tp.from = new Vector3(xFrom, y, z);
			tp.to = new Vector3(xTo, y, z);
		}
		else
		{
			UISprite sp = gameObject.GetComponent<UISprite>();
			sp.spriteName = "pig_go1";
			
			sa.namePrefix = "pig_go";
			
			tp.from = new Vector3(xTo, y, z);
			tp.to = new Vector3(xFrom, y, z);
		}
	}
	
    private void TweenStop()
    {
        UISpriteAnimation sp = GetComponent<UISpriteAnimation>();
        UISprite s = GetComponent<UISprite>();
		
		if(m_IsPig)
		{
			Destroy(sp);
			s.spriteName = "pig_horn";
	        s.MakePixelPerfect();
		}
		else
		{
			Destroy(gameObject);
		}
    }
	
	IEnumerator CheckPig()
    {
        while (PigUtil.IsPig())//小猪头在闪动
        {
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(2f);

        //隐藏小猪头
        Destroy(gameObject);
    }
}
