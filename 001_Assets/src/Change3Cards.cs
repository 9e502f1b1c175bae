/*
 * Shows the four three-card heaps of the card swap on one shared instance, created on demand from
 * a prefab under the UI camera. The static Show, ShowHeap and ShowAnimation methods create that
 * instance when it is missing and then forward to it. ShowAnimation rotates all four heaps with
 * position tweens, and each finished tween calls ContineTweenPos. Once the rotation ends, the heap
 * now at the bottom can play a sprite effect, take on the received cards' faces, and hide the
 * whole display after a delay. Hide destroys the instance, so any later call builds a fresh one.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Game.MaJiang.Base;

public class Change3Cards : MonoBehaviour {

	/// <summary>
	/// Callback run once, when the last tween of a swap animation has finished.
	/// </summary>
	public delegate void AnimCompleted();
	private AnimCompleted m_CompletedAction;
	
	public GameObject u_Top;
	public GameObject u_Bottom;
	public GameObject u_Left;
	public GameObject u_Right;
	
    /// <summary>
    /// Heap that ends up at the bottom position after the rotation, where the effect and received
    /// cards are drawn; null until an animation starts or SetAfterBottomAsBottom runs.
    /// </summary>
    private GameObject u_AfterBottom;
	
	/// <summary>
	/// Number of tween finishes to wait for: 4 for a quarter turn, 8 for a half turn.
	/// </summary>
	private int m_MoveTotalNum;
	private int m_CurMoveNum;
	private bool m_IsAnmiDoing;
	
	/// <summary>
	/// Cards given to ShowChanged3Cards, kept so they can still be shown if they arrive while the
	/// rotation is running.
	/// </summary>
	private MaJiangPai[] m_ChangedCards;
	private float m_ChangedShowSeconds = 1.5f;
	
	private GameObject m_TeXiao;
	
	/// <summary>
	/// The only live instance; Show creates it and Hide destroys it and sets this back to null.
	/// </summary>
	private static Change3Cards HeapCards = null ;	 
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Outside the playing states, from OffLine downward or from BeforeCalcScore upward, the
		// whole display is torn down.
		if(MaJiangGameModule.Instance.GameState <= GameState.OffLine || MaJiangGameModule.Instance.GameState >= GameState.BeforeCalcScore)
		{
			Hide();
		}
	}
	
	/// <summary>
	/// Maps a seat to its heap: Self to bottom, Left to left, Against to top, Right to right; any
	/// other value gives null.
	/// </summary>
	public GameObject GetHeapCards(Orientation which)
	{
		GameObject obj = null;
		switch(which)
		{
		case Orientation.Self:
            obj = u_Bottom;
			break;
		case Orientation.Left:
            obj = u_Left;
            break;
		case Orientation.Against:
            obj = u_Top;
            break;
		case Orientation.Right:
            obj = u_Right;
			break;
		}
		
		return obj;
	}
	
	public void ShowHeapCards(Orientation which)
	{
		GameObject obj = GetHeapCards(which);
		obj.SetActive(true);
	}
	
	/// <summary>
	/// 显示换牌动画
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="action">Action.</param>
	public void ShowChangeAnimation(Change3Types type, AnimCompleted action)
	{
		m_CompletedAction = action;
	    m_CurMoveNum = 0;
        m_IsAnmiDoing = true;
		
        // Positions are read before any tween starts, so every target is one of the four starting
        // spots.
        Vector3 topPos = u_Top.transform.localPosition;
        Vector3 bottomPos = u_Bottom.transform.localPosition;
        Vector3 leftPos = u_Left.transform.localPosition;
        Vector3 rightPos = u_Right.transform.localPosition;
		
        u_Top.SetActive(true);
        u_Bottom.SetActive(true);
        u_Left.SetActive(true);
        u_Right.SetActive(true);
		
		// A half turn runs the clockwise step twice, 8 finishes in all, so top goes to right and
		// then to bottom, which makes top the new bottom heap.
		if(type == Change3Types.Against)
        {
            m_MoveTotalNum = 8;
            u_AfterBottom = u_Top;
		    SetTweenPosition(u_Top, rightPos, true);
		    SetTweenPosition(u_Left, topPos, true);
			SetTweenPosition(u_Bottom, leftPos, true);
		    SetTweenPosition(u_Right, bottomPos, true);
		}
		else if(type == Change3Types.AntiClockWise)
		{
            // Anticlockwise quarter turn: left moves to bottom, so left becomes the bottom heap.
            m_MoveTotalNum = 4;
            u_AfterBottom = u_Left;
			SetTweenPosition(u_Top, leftPos);
			SetTweenPosition(u_Left, bottomPos);
			SetTweenPosition(u_Bottom, rightPos);
			SetTweenPosition(u_Right, topPos);
		}
		else
		{
            // Clockwise quarter turn: right moves to bottom, so right becomes the bottom heap.
            m_MoveTotalNum = 4;
            u_AfterBottom = u_Right;
			SetTweenPosition(u_Top, rightPos);
			SetTweenPosition(u_Left, topPos);
			SetTweenPosition(u_Bottom, leftPos);
			SetTweenPosition(u_Right, bottomPos);
		}
	}

	
	/// <summary>
	/// 移动到指定位置
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="toPos">To position.</param>
	private void SetTweenPosition(GameObject obj, Vector3 toPos, bool isContinue)
	{
		// Each move lasts 1.5 seconds, and all four heaps share that duration, so they finish
		// together.
		float speed = 1.5f ;
        TweenPosition pos = TweenPosition.Begin(obj, speed, toPos);
        pos.style = UITweener.Style.Once;
        // The tweener calls ContineTweenPos on this object by name when it finishes, so renaming
        // that method breaks the chain.
        pos.eventReceiver = gameObject;
        pos.callWhenFinished = "ContineTweenPos";
	}
		
	private void SetTweenPosition(GameObject obj, Vector3 toPos)
	{
		SetTweenPosition(obj, toPos, false);
	}
	
	protected void ContineTweenPos()
	{
		// Counts finished tweens, one per heap per step.
		m_CurMoveNum ++;
		if(m_CurMoveNum >= m_MoveTotalNum)
		{
			m_IsAnmiDoing = false;
			if(m_CompletedAction != null)
			{
				m_CompletedAction();
			}
			
			// Cards that arrived during the rotation are replayed now that m_IsAnmiDoing is false.
			if(m_ChangedCards != null)
			{
				ShowChanged3Cards(m_ChangedCards,m_ChangedShowSeconds);
			}
			
			return;
		}

		// Only a completed step of four, with more steps still to go, starts another one. In a
		// half turn that happens once, at count 4.
		if(m_CurMoveNum % 4 != 0)
		{
			return;
		}
		
		// Positions are re-read here, so this second step rotates the heaps one place further from
		// where the first step left them.
		Vector3 topPos = u_Top.transform.localPosition;
        Vector3 bottomPos = u_Bottom.transform.localPosition;
        Vector3 leftPos = u_Left.transform.localPosition;
        Vector3 rightPos = u_Right.transform.localPosition;
		
		SetTweenPosition(u_Top, rightPos);
		SetTweenPosition(u_Left, topPos);
		SetTweenPosition(u_Bottom, leftPos);
		SetTweenPosition(u_Right, bottomPos);
	}
	
	public static int HasShowHeapNum
	{
		get
		{
		// Counts how many of the four heaps are visible; 0 when no instance exists.
		if(HeapCards == null)
			return 0;
				
			int num = 0;
		    num = HeapCards.u_Top.activeSelf ? num + 1 : num;
			num = HeapCards.u_Bottom.activeSelf ? num + 1 : num;
			num = HeapCards.u_Left.activeSelf ? num + 1 : num;
			num = HeapCards.u_Right.activeSelf ? num + 1 : num;

			return num;

		}
	}
	
	public static void Show()
	{
		if(HeapCards == null)
		{
            // Only the first call builds the instance. All heaps start hidden until ShowHeap or an
            // animation turns them on.
            GameObject pf = (GameObject)Resources.Load ("Prefabs/Game/Change3Cards");
			GameObject go = (GameObject)GameObject.Instantiate( pf );
			go.transform.parent = UICamera.mainCamera.transform;
			go.transform.localScale = pf.transform.localScale;
			go.transform.localPosition = new Vector3(0, 0, -1f);
			
            HeapCards = go.GetComponent<Change3Cards>();

            HeapCards.u_Top.SetActive(false);
            HeapCards.u_Bottom.SetActive(false);
            HeapCards.u_Left.SetActive(false);
            HeapCards.u_Right.SetActive(false);
		}
	}
	
	public static void Hide()
	{
	    if(HeapCards == null)
		{
		    return;
		}
		
		// Heaps are hidden before the object is deactivated and destroyed. Clearing HeapCards lets
		// Show build a new instance later.
		GameObject thisObj = HeapCards.gameObject;
		
        HeapCards.u_Top.SetActive(false);
        HeapCards.u_Bottom.SetActive(false);
        HeapCards.u_Left.SetActive(false);
        HeapCards.u_Right.SetActive(false);

        thisObj.SetActive(false);
		GameObject.Destroy(thisObj);
		HeapCards = null;
	}
	
	public static void ShowHeap(Orientation which)
	{
		if(HeapCards == null)
		{
		    Show();
		}
		HeapCards.ShowHeapCards(which);
	}
	
	public static void ShowAnimation(int diceNum, AnimCompleted action)
	{
		ShowAnimation(GetChange3Type(diceNum), action);
	}
	
	public static void ShowAnimation(Change3Types type, AnimCompleted action)
	{
		if(HeapCards == null)
		{
		    Show();
		}
		HeapCards.ShowChangeAnimation(type, action);
	}
	
	/// <summary>
	/// 换牌之后的牌显示
	/// </summary>
	/// <param name="paiList">Pai list.</param>
	public static void ShowChanged3Cards(MaJiangPai[] paiList)
	{
		if(HeapCards == null)
		{
			return;
		}
		HeapCards.ShowChanged3Cards(paiList, 1.5f);
	}
	
	public static Change3Types GetChange3Type(int diceNum)
	{
		// Odd totals give a half turn, totals leaving 2 when divided by 4 give clockwise, and the
		// rest give anticlockwise. For example, 7 gives Against, 6 gives ClockWise and 8 gives
		// AntiClockWise.
		if(diceNum % 2 != 0)
		{
			return Change3Types.Against;
		}
		if(diceNum % 4 == 2)
		{
			return Change3Types.ClockWise;
		}
		
		return Change3Types.AntiClockWise;
	}
	
	public static void JumpMoveAnimToSetBottom()
	{
		if(HeapCards != null)
		{
			// Makes the effect and card faces go to the bottom heap, whatever rotation was set up.
			HeapCards.SetAfterBottomAsBottom();
		}
	}
	
	public void ShowChanged3Cards(MaJiangPai[] paiList, float showSeconds)
	{
		// The cards are stored first, so ContineTweenPos can show them later if the animation is
		// still running.
		m_ChangedCards = paiList;
		m_ChangedShowSeconds = showSeconds;
		
		if(m_IsAnmiDoing)
		{
			return;
		}
		
		// No effect is possible before a bottom heap has been chosen.
		if(u_AfterBottom == null)
		{
			return;
		}
		
		PlayChangedTeXiao();
	}
	
	protected void PlayChangedTeXiao()
	{
		// With effects switched off, nothing more is drawn and no delayed Hide is scheduled from
		// here.
		if(!GameMain.IsEffect)
		{
			return ;
		}
		
		// Only one effect at a time; a repeat call while one plays is ignored.
		if(m_TeXiao != null)
		{
		    return;
		}
		
		m_TeXiao = new GameObject();
		m_TeXiao.transform.parent = u_AfterBottom.transform;
		m_TeXiao.transform.localScale = u_AfterBottom.transform.localScale;
		m_TeXiao.transform.localPosition = new Vector3(0, 0, -2f);
		
		UISprite sprite = m_TeXiao.AddComponent<UISprite>();
		UIAtlas atlas = (UIAtlas)Resources.Load ("Atlases/Anim/change3card", typeof(UIAtlas));
		sprite.atlas = atlas;
		sprite.spriteName = "change_3card_1";
		sprite.depth = 30;
		UISpriteAnimation animation = m_TeXiao.AddComponent<UISpriteAnimation>();
		// Plays frames named change_3card_ at 4 frames per second, once.
		animation.framesPerSecond = 4;
		animation.namePrefix = "change_3card_";
		animation.loop = false;

		SoundManager.Play("11-0-0-16",SoundType.EFFECT);
		
		// The coroutine swaps in the card faces partway through the effect and cleans up after it.
		StartCoroutine(AfterTeXiaoShowChangedCards(animation));
		
	}
	
	public void SetAfterBottomAsBottom()
    {
	    u_AfterBottom = u_Bottom;
	}
	
	private IEnumerator HideAfterShowChangedCards(float showSeconds)
	{
		yield return new WaitForSeconds(showSeconds);
		
		Hide();
	}
	
	private IEnumerator AfterTeXiaoShowChangedCards(UISpriteAnimation anmi)
	{
		// Polls every 0.1 seconds while the effect plays, so the faces are swapped at about 0.8
		// seconds, on the eighth poll.
		int span = 0;
		while(anmi.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
			span ++;
			if(span == 8 && m_TeXiao != null)
			{
				UISprite[] spriteList = u_AfterBottom.GetComponentsInChildren<UISprite>();
				UIAtlas atlas = (UIAtlas)Resources.Load("Atlases/MJPUI/shou/shou", typeof(UIAtlas));
				// Child sprites of the bottom heap are assumed to line up with m_ChangedCards, one
				// per card in order.
				for(int i = 0; i < m_ChangedCards.Length; i ++)
				{
				    spriteList[i].atlas = atlas;
				    spriteList[i].spriteName = m_ChangedCards[i].getSpriteName();
				}
				
				// Moves the first card 1 unit left and the third 1 unit right, so at least three
				// child sprites are expected.
				Vector3 pos = spriteList[0].transform.localPosition;
				spriteList[0].transform.localPosition = new Vector3(pos.x - 1f, pos.y, pos.z);
				pos = spriteList[2].transform.localPosition;
				spriteList[2].transform.localPosition = new Vector3(pos.x + 1f, pos.y, pos.z);
			}
		}
		
		if(m_TeXiao != null)
		{
			m_TeXiao.SetActive(false);
			GameObject.Destroy(m_TeXiao);
			m_TeXiao = null;
			// A positive delay hides and destroys the whole display after the effect; zero or less
			// leaves it shown.
			if(m_ChangedShowSeconds > 0)
			{
			    StartCoroutine(HideAfterShowChangedCards(m_ChangedShowSeconds));
			}
		}
	}
}
