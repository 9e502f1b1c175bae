using UnityEngine;
using System.Collections.Generic; // required for creating lists in the Inspector

/// <summary>
/// Very simple sprite animation. Attach to a sprite and define the a common prefix such as "walk" and it will cycle through them at the specified framerate.
/// </summary>

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite Animation Drasazo")]
public class UISpriteAnimationDrasazo : MonoBehaviour
{
	// Name to look for in the sprite's atlas
	[SerializeField][HideInInspector] int mFPS = 5;
	[SerializeField][HideInInspector] string mPrefix = string.Empty;
	[SerializeField][HideInInspector] bool mLoop = false;
	
	// Used to show animation stop
    public AnimStopOnPlayTimes StopOnPlayTimes;
	[SerializeField][HideInInspector] int mTimesToStop = 1;
	[SerializeField][HideInInspector] bool mDoneHide = true;
	[HideInInspector]
	[SerializeField]
	private bool mDoneRemove = false;
	
	// List of sprite names that should be cycled through
	UISprite mSprite;
	bool mActive = true;
	float mDelta = 0f;
	int mIndex = 0;
	int mTimes = 0;

    List<string> mSpriteNames = new List<string>();

    /// <summary>
    /// List of sprite names that's easy to retrieve via the inspector.
    /// </summary>

    public List<string> SpriteNames { get { return mSpriteNames; } }

    /// <summary>
    /// 循环几次停止播放动画
    /// </summary>
    public int TimesToStop { get { return mTimesToStop; } set { mTimesToStop = value; } }

    /// <summary>
    /// 播放结束跳出后是否隐藏对象
    /// </summary>
    public bool DoneHide { get { return mDoneHide; } set { mDoneHide = value; } }

	/// <summary>
    /// Whether the animation will be removed when finished
    /// </summary>
	public bool DoneRemove { get { return mDoneRemove; } set { mDoneRemove = value; } }

    /// <summary>
    /// Number of frames in the animation.
    /// </summary>

    public int frames { get { return mSpriteNames.Count; } }

    /// <summary>
    /// Animation framerate.
    /// </summary>

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    /// <summary>
    /// Set the name prefix used to filter sprite names.
    /// For example, if you have sprites named "Walk0001", "Walk0002", etc, then the prefix should be "Walk".
    /// </summary>

    public string namePrefix
    {
        get
        {
            return mPrefix;
        }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

	/// <summary>
	/// Whether the animation will loop
	/// </summary>
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	
    /// <summary>
    /// Returns is the animation is still playing or not
    /// </summary>
    public bool isPlaying { get { return mActive; } }
	
    void Start() { RebuildSpriteList(); }
    void Update()
    {
        if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;

            if (rate < mDelta)
            {
                if (mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
					mTimes++;
					mActive = loop || mTimes<TimesToStop;

					// Whether mark the animation needed to be stopped or removed
					if (mActive)
					{
						mDelta = 0f;
					}
					else
					{
						if (mDoneRemove)
						{
							DestroyImmediate(gameObject); 
						}else if (mDoneHide)
						{
							gameObject.SetActive(false); 
						}
						return;
					}
                }

                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    mSprite.MakePixelPerfect();
                }
                mDelta = rate > 0f ? mDelta - rate : 0f;
                ++mIndex;
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UISpriteData> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UISpriteData sprite = sprites[i];

                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sprite.name);
                }
            }
            mSpriteNames.Sort();
        }
    }
	
    void OnEnable() { Reset(); }
	
    /// <summary>
    /// 更新动画结束停止播放及需循环时使用
    /// </summary>
    public void Reset()
    {
        RebuildSpriteList();
        mActive = true;
        mIndex = 0;
		mTimes = 0;
        mSprite.spriteName = mSpriteNames[mIndex];
        mSprite.MakePixelPerfect();
    }
}
