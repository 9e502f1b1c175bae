/*
 * Holds game-wide constants and static settings that are cached in fields and backed by
 * PlayerPrefs, plus a string table loaded lazily from the Text/string resource. Most settings use
 * a sentinel value, -1 or an empty string, to mean "not read yet": the first get loads from
 * PlayerPrefs with a default, and a set writes through only when the value changes. Music is the
 * exception; it passes straight through to NGUI's sound volume.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏全局变量
/// </summary>
public class GameMain {

    public const int SCREEN_HEIGHT = 480;
    public const int SCREEN_WIDTH = 854;
    public const bool SupportYdjd = false;

    public enum PublishAccountType
    {
        solravan,
        eldeto,
        lanbevan,
        renvenix
    }
    public const PublishAccountType publishAccountType = PublishAccountType.solravan;

    /// <summary>
    /// The private constructor stops instances being made; all members are static.
    /// </summary>
    private GameMain() {
		
	}
	
	// 当前游戏 服务器id
	public static int GAME_SERVER_ID = 0;
	
	// 当前登陆用户的基本信息
	public static CommonUserInfo CurrentUser = new CommonUserInfo();
		
	public static bool IsOfflineReIn = false;
	public static bool IsGameSceneOfflineRein = false;

    private static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Loads the string table the first time it is found empty. A missing key returns the key
    /// itself, so callers always get a non-null string.
    /// </summary>
    public static string Get(string key)
    {
        if (mDictionary.Count == 0)
        {
            TextAsset bytes = Resources.Load("Text/string", typeof(TextAsset)) as TextAsset;
            ByteReader reader = new ByteReader(bytes);
            mDictionary = reader.ReadDictionary();
        }
        string value;
        if (mDictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    // 取得游戏胜率
    public static string MyWinRate
    {
        get
        {
            // Stored as text, with "0%" until something is saved.
            return PlayerPrefs.GetString("MyWinRate", "0%");
        }
        set
        {
            PlayerPrefs.SetString("MyWinRate", value);
        }

    }
    //总局数
    public static int TotalGameNum {
        get {
            return PlayerPrefs.GetInt("TotalGameNum", 0);
        }
        set {
            PlayerPrefs.SetInt("TotalGameNum", value);
        }
    }

    //当前玩家最大番数
    public static int MaxGameFan {
        get {
            // The key ends in GlobalData.CurrentUser.Uid, so each user keeps a separate record; it
            // does not use the CurrentUser field of this class.
            return PlayerPrefs.GetInt("MaxGameFan_" + GlobalData.CurrentUser.Uid, 0);
        }
        set {
            PlayerPrefs.SetInt("MaxGameFan_" + GlobalData.CurrentUser.Uid, value);            
        }
    }
    /// <summary>
    /// 背景音
    /// </summary>
    private static float _BgMusic = -1f;
    public static float BgMusic
    {
        get
        {
            // -1 means not loaded yet; the default volume is 0.5.
            if (_BgMusic == -1f)
            {
                _BgMusic = PlayerPrefs.GetFloat("Seting_BGSound", 0.5f);
            }
            return _BgMusic;
        }
        set
        {
            // PlayerPrefs is written only when the value actually changes.
            if (_BgMusic != value)
            {
                _BgMusic = value;
                PlayerPrefs.SetFloat("Seting_BGSound", value);

            }
        }
    }

    /// <summary>
    /// 默认音效
    /// </summary>
    private static string _DefualtSound = string.Empty;
    public static string DefualtSound
    {
        get
        {
            // An empty cache triggers a load, with "Default" as the fallback.
            if (_DefualtSound == string.Empty)
            {
                _DefualtSound = PlayerPrefs.GetString("Setting_DefaultSound", "Default");
            }
            return _DefualtSound;
        }
        set
        {
            if (_DefualtSound != value)
            {
                _DefualtSound = value;
                PlayerPrefs.SetString("Setting_DefaultSound", value);
            }
        }
    }
    
    /// <summary>
    /// 游戏音效
    /// </summary>
    public static float Music
    {
        get
        {
            // Nothing is cached or saved here; this reads and writes NGUI's volume directly.
            return NGUITools.soundVolume;
        }
        set
        {
            NGUITools.soundVolume = value;
        }
    }
    /// <summary>
    /// 是否静音
    /// </summary>
    private static int _IsQuiet = -1;
    public static bool IsQuiet
    {
        get
        {
            // The first read also applies the saved mute to AudioListener.volume: 1 gives 0, and
            // anything else gives full volume.
            if (_IsQuiet == -1)
            {
                _IsQuiet = PlayerPrefs.GetInt("Seting_Quiet", 0);
                AudioListener.volume = _IsQuiet == 1 ? 0f : 1f;
            }
            return _IsQuiet == 1 ;
        }
        set
        {
            // The bool is compared in its stored 0/1 form, so setting the same value again writes
            // nothing.
            if (_IsQuiet != (value?1:0))
            {
                _IsQuiet = value ? 1 : 0;
                AudioListener.volume = value == true ? 0 : 1f;
				PlayerPrefs.SetInt("Seting_Quiet", _IsQuiet);
            }
        }
    }
	
	/// <summary>
    /// 是否自动开始
    /// </summary>
    private static int _isAutoStart = -1;
	public static bool IsAutoStart
	{
		get
		{
		    // Off by default.
		    if(_isAutoStart == -1)
			{
				_isAutoStart = PlayerPrefs.GetInt("Seting_AutoStart",0);
			}
			return _isAutoStart == 1;
			
		}
		
		set
		{
		    if(_isAutoStart != (value?1:0))
			{
			    _isAutoStart = value ? 1 : 0;
				PlayerPrefs.SetInt("Seting_AutoStart",_isAutoStart);
			}
			
		}
	}
	
	/// <summary>
    /// 游戏特效
    /// </summary>
    private static int _IsEffect = -1;
    public static bool IsEffect
    {
        get
        {
            if (_IsEffect == -1)
            {
                // On by default; Change3Cards skips its swap effect when this is false.
                _IsEffect = PlayerPrefs.GetInt("Setting_Effect", 1);
            }
            return _IsEffect == 1 ;
        }
        set
        {
            if (_IsEffect != (value?1:0))
            {
                _IsEffect = value ? 1 : 0;
                PlayerPrefs.SetInt("Setting_Effect", _IsEffect);
            }
        }
    }
    /// <summary>
    /// 金币
    /// </summary>
    private static int _Coin = -1;
    public static int Coin
    {
        get
        {
            if (_Coin == -1)
            {
                // Stored under the key "money", starting at 0.
                _Coin = PlayerPrefs.GetInt("money", 0);
            }
            return _Coin;
        }
        set
        {
            if (_Coin != value)
            {
                _Coin = value;
                PlayerPrefs.SetInt("money", value);
            }
        }
    }
}
