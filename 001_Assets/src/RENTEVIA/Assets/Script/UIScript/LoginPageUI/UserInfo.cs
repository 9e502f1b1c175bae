/*
 * Keeps the local player's login details and settings as static properties. All but Music are
 * cached in a private field and backed by a PlayerPrefs key. A getter loads from PlayerPrefs while
 * its field still holds the unset marker (an empty string or -1). A setter writes to PlayerPrefs
 * only when the value differs from the cache. setUserInfo copies login reply data into
 * GlobalData.CurrentUser. saveLocalUserInfo and getLocalUserInfo move coin, sex and nickname
 * between that user and these cached properties.
 */
using UnityEngine;
using Eldeto.Common;

public class SelfUserInfo
{
	/// <summary>
	/// The constructor is private, so the class is used only through its static members.
	/// </summary>
	private SelfUserInfo() {}

	/// <summary>
	/// This is read once, when the type is first initialized, so a later change to which object
	/// GameMain.CurrentUser refers to is not seen here.
	/// </summary>
	public		static CommonUserInfo	CurrentUser		= GameMain.CurrentUser;
	private		static string			_Username 		= string.Empty;
	private		static string			_Password 		= string.Empty;
	private		static string			_Password_Other 		= string.Empty;
	private		static string			_lastShowTime 	= string.Empty;		//	最后一次大厅页显示的时间
	private		static string			_hasModifyInitialPW="";			//	是否已经修改过初始密码
	private		static string			_isGuestAccount = "";			//	是否是游客账号
	/// <summary>
	/// -1 means "not loaded yet" for this field and the numeric fields below; their getters read
	/// PlayerPrefs while the field still holds -1.
	/// </summary>
	private		static float			_BgMusic		= -1;				//	背景音乐的音量大小
	private		static int				_IsHint			= -1;				//	剩余牌提示的
	private		static int				_IsQuiet		= -1;				//	静音状态
	private		static int				_IsSpeck		= -1;				//	GPS定位是否启用
	private		static int				_Coin			= -1;				//	玩家的金币
	private		static int				_Sex			= -1;				//	玩家的性别 1: 男 0: 女 为0表示没有设置
	private		static int				_LastLoginType	= -1;				//	1:帐号登录, 2:微信登录
	private		static string			_Nickname		= "";				//	玩家的昵称


	public static string Username
	{
		set
		{
			// The null check guards Equals. Setting the value already cached skips the PlayerPrefs
			// write.
			if( _Username != null && !_Username.Equals(value))
			{
				_Username = value;
				PlayerPrefs.SetString("account", value);
			}
		}
		get
		{
			// An empty cache triggers a read, so a stored empty account is re-read from
			// PlayerPrefs on every get. The empty-string default keeps the result non-null when
			// the key is missing.
			if (string.IsNullOrEmpty(_Username))
			{
				_Username = PlayerPrefs.GetString("account", string.Empty);
			}
			return _Username;
		}
	}

	public static string Password
	{
		set
		{
			if( _Password != null && !_Password.Equals(value))
			{
				_Password = value;
				PlayerPrefs.SetString("pw", value);
			}
		}
		get
		{
			if (string.IsNullOrEmpty(_Password))
			{
				_Password = PlayerPrefs.GetString("pw", string.Empty);
			}
			return _Password;
		}
	}

    public static string Password_Other
    {
        set
        {
            if (_Password_Other != null && !_Password_Other.Equals(value))
            {
                _Password_Other = value;
                PlayerPrefs.SetString("pw_other", value);
            }
        }
        get
        {
            if (string.IsNullOrEmpty(_Password_Other))
            {
                _Password_Other = PlayerPrefs.GetString("pw_other", string.Empty);
            }
            return _Password_Other;
        }
    }

	//	最后一次大厅页显示的时间
	public static string LastShowTime
	{
		set
		{
			if( _lastShowTime != null && !_lastShowTime.Equals(value))
			{
				_lastShowTime = value;
				PlayerPrefs.SetString("lastShowTime",value);
			}
		}
		get
		{
			if( string.IsNullOrEmpty( _lastShowTime))
			{
				_lastShowTime = PlayerPrefs.GetString("lastShowTime",string.Empty);
			}
			return _lastShowTime;
		}
	}
	
	//	是否已经修改过初始密码
	public static string HasModifyInitialPW
	{
		set
		{
			if( _hasModifyInitialPW != null && !_hasModifyInitialPW.Equals(value))
			{
				_hasModifyInitialPW = value;
				PlayerPrefs.SetString("ModifyInitialPW",value);
			}
		}
		get
		{
			if( string.IsNullOrEmpty( _hasModifyInitialPW))
			{
				_hasModifyInitialPW = PlayerPrefs.GetString("ModifyInitialPW",string.Empty);
			}
			return _hasModifyInitialPW;
		}
	}
	
	//	是否是游客账号
	public static string IsGuestAccount
	{
		set
		{
			if( _isGuestAccount != null && !_isGuestAccount.Equals(value))
			{
				_isGuestAccount = value;
				PlayerPrefs.SetString("_isGuestAccount",value);
			}
		}
		get
		{
			if( string.IsNullOrEmpty( _isGuestAccount))
			{
				_isGuestAccount = PlayerPrefs.GetString("_isGuestAccount",string.Empty);
			}
			return _isGuestAccount;
		}
	}
	
	//	背景音乐的音量大小
	public static float BgMusic
	{
		set
		{
			if( _BgMusic != value)
			{
				_BgMusic = value;
				PlayerPrefs.SetFloat("Seting_BGSound", value);
			}
		}
		get
		{
			// On the first read this falls back to 0.5 when the key has never been saved.
			if( _BgMusic == -1)
			{
				_BgMusic = PlayerPrefs.GetFloat("Seting_BGSound", 0.5f);
			}
			return _BgMusic;
		}
	}

	//	游戏音效的音量大小
	public static float Music
	{
		set
		{
			// Nothing is cached or saved here; this reads and writes NGUI's sound volume directly.
			NGUITools.soundVolume = value;
		}
		get
		{
			return NGUITools.soundVolume;
		}
	}
	
	//	剩余牌提示
	public static bool IsHint
	{
		set
		{
			// Booleans are stored as 1 or 0. The cache still holds -1 after startup, so the first
			// set always writes to PlayerPrefs.
			if( _IsHint != (value ? 1: 0))
			{
				_IsHint = value ? 1: 0;
				PlayerPrefs.SetInt("Seting_Hint",_IsHint);
			}
		}
		get
		{
			if( _IsHint == -1)
			{
				_IsHint = PlayerPrefs.GetInt("Seting_Hint", 1);
			}
			return _IsHint == 1;
		}
	}
	
	//	静音状态
	public static bool IsQuiet
	{
		set
		{
			if( _IsQuiet != (value ? 1: 0))
			{
				_IsQuiet = value ? 1: 0;
				// Mute is applied through the global AudioListener volume: 0 when quiet, 1
				// otherwise.
				if( value)
				{
					AudioListener.volume = 0;
				}
				else
				{
					AudioListener.volume = 1;
				}
				PlayerPrefs.SetInt("Seting_Quiet",_IsQuiet);
			}
		}
		get
		{
			// The first read also applies the saved mute state to AudioListener. Reading IsQuiet
			// once at startup therefore restores mute without calling the setter.
			if( _IsQuiet == -1)
			{
				_IsQuiet = PlayerPrefs.GetInt("Seting_Quiet", 0);
				if( _IsQuiet == 1)
				{
					AudioListener.volume = 0;
				}
				else
				{
					AudioListener.volume = 1;
				}
			}
			return _IsQuiet == 1;
		}
	}

	//	GPS定位是否启用
	public static bool IsSpeak
	{
		set
		{
			if( _IsSpeck != (value ? 1: 0))
			{
				_IsSpeck = value ? 1: 0;
				PlayerPrefs.SetInt("Seting_Speck",_IsSpeck);
			}
		}
		get
		{
			if( _IsSpeck == -1)
			{
				_IsSpeck = PlayerPrefs.GetInt("Seting_Speck", 1);
			}
			return _IsSpeck == 1;		//	为1时表示开启了定位，为其他值均表示关闭了定位
		}
	}

	//	玩家的金币
	public static int Coin
	{
		set
		{
			if( _Coin != value)
			{
				_Coin = value;
				PlayerPrefs.SetInt("money",value);
			}
		}
		get
		{
			if( _Coin == -1)
			{
				_Coin = PlayerPrefs.GetInt("money", 0);
			}
			return _Coin;
		}
	}

	//	玩家的性别		0: 未设置
	public static int Sex
	{
		set
		{
			if( _Sex != value)
			{
				_Sex = value;
				PlayerPrefs.SetInt("sex",value);
			}
		}
		get
		{
			if( _Sex == -1)
			{
				// Defaults to 0 when nothing is stored, which the field comment treats as not set.
				_Sex = PlayerPrefs.GetInt("sex", 0);
			}
			return _Sex;
		}
	}
	
	//	上次的登录方式
	public static int LastLoginType
	{
		set
		{
			if( _LastLoginType != value)
			{
				_LastLoginType = value;
				PlayerPrefs.SetInt("lastLoginType",value);
			}
		}
		get
		{
			if( _LastLoginType == -1)
			{
				// Returns 0 when no login type has been saved yet, a value outside the 1 and 2
				// listed for the field.
				_LastLoginType = PlayerPrefs.GetInt("lastLoginType", 0);
			}
			return _LastLoginType;
		}
	}

	//	玩家的昵称
	public static string Nickname
	{
		set
		{
			if( !_Nickname.Equals(value))
			{
				_Nickname = value;
				PlayerPrefs.SetString("nickname",value);
			}
		}
		get
		{
			if( _Nickname == null || _Nickname.Equals(string.Empty))
			{
				_Nickname = PlayerPrefs.GetString("nickname", string.Empty);
			}
			return _Nickname;
		}
	}

	//	将userData中的信息传值给Myinfo
	public static void setUserInfo (Eldeto.Common.WPServer_Login_UserData userData)
	{
		GlobalData.CurrentUser.Nickname	= userData.NickName;
		GlobalData.CurrentUser.Uid		= userData._userID;
		GlobalData.CurrentUser.Golden	= userData.eGold;
		// A bSex of 1 becomes true; any other value, including 0, becomes false.
		GlobalData.CurrentUser.Sex		= userData.bSex == 1 ? true:false;
	}
	//	保存玩家信息到本地，这些信息不会变更的
	public static void saveLocalUserInfo()
	{
		// Each assignment goes through a property setter, so only values that changed are written
		// to PlayerPrefs.
		Coin = GlobalData.CurrentUser.Coin;
        // true is saved as 1 and false as 0.
        Sex = GlobalData.CurrentUser.Sex ? 1 : 0;
		Nickname = GlobalData.CurrentUser.Nickname;
	}
	//	从本地获取这些信息
	public static void getLocalUserInfo()
	{
		// The getters load from PlayerPrefs on first use, so this works even if saveLocalUserInfo
		// has not run in this session. When nothing was saved, the values are 0, 0 and an empty
		// nickname.
		GlobalData.CurrentUser.Coin = Coin;
		// Only a stored 1 maps back to true; 0 and any other value give false.
		GlobalData.CurrentUser.Sex = Sex == 1 ? true:false;
		GlobalData.CurrentUser.Nickname = Nickname;
	}

}
