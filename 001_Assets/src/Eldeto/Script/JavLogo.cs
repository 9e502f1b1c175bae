/*
 * Start wires the buttons, refills the inputs from PlayerPrefs and, on a first start with a saved
 * account, logs in at once. Every path ends in Connect, which sets the shared login flags and
 * loads the Connecting scene.
 */
using UnityEngine;

// 登录界面 (Start 场景): 账号/密码输入, 登录和游客按钮, 进入 "Connecting" 由 ClickLoginBtn 完成登录或快速注册
public class JavLogo : MonoBehaviour
{
    public static string LoginName = string.Empty;
    public static string Password = string.Empty;

    public UIInput input_name;
    public UIInput input_password;
    public GameObject btn_login;
    public GameObject btn_guest;

    void Start()
    {
        BaseConfig.Instance().OnStartLogoScene(gameObject);
        UIEventListener.Get(btn_login).onClick = go => OnLogin();
        UIEventListener.Get(btn_guest).onClick = go => OnGuest();
        // The name falls back to SelfUserInfo.Username when nothing was cached.
        input_name.value = PlayerPrefs.GetString("cache_name", SelfUserInfo.Username);
        input_password.value = PlayerPrefs.GetString("cache_password", string.Empty);

        // 程序启动时 (还没有从登录界面离开过) 有保存的账号: 直接用它登录
        if (string.IsNullOrEmpty(GlobalData.LastScenes) && !string.IsNullOrEmpty(SelfUserInfo.Username) && !string.IsNullOrEmpty(SelfUserInfo.Password))
        {
            Connect(false, false);
        }
    }

    public void OnLogin()
    {
        // The name is trimmed before the empty check, so a name of blanks alone counts as empty;
        // the password is not trimmed.
        if (input_name.value.Trim().Equals(string.Empty))
        {
            Dialog.Show(TextManager.Get("dialog_register_error5"), null);
            return;
        }
        if (string.IsNullOrEmpty(input_password.value))
        {
            Dialog.Show(TextManager.Get("dialog_register_error2"), null);
            return;
        }
        LoginName = input_name.value.Trim();
        Password = input_password.value;
        // Both fields are saved to PlayerPrefs, so the next Start refills them.
        PlayerPrefs.SetString("cache_name", LoginName);
        PlayerPrefs.SetString("cache_password", Password);
        Connect(true, false);
    }

    public void OnGuest()
    {
        Connect(true, true);
    }

    private void Connect(bool fromInput, bool guest)
    {
        GlobalData.isStartGameScene = fromInput;
        ClickLoginBtn.isGuest = guest;
        // Setting LastScenes means a later return to this scene skips the automatic login in
        // Start.
        GlobalData.LastScenes = "Start";
        SceneManager.LoadScenes("Connecting");
    }

    /// <summary>
    /// Only the static fields are cleared; the copies in PlayerPrefs remain.
    /// </summary>
    public static void deleteCacheData()
    {
        LoginName = string.Empty;
        Password = string.Empty;
    }
}
