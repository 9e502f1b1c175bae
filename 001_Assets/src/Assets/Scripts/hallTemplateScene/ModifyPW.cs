/*
 * Drives a password screen that either sets a first password or changes an existing one, choosing
 * the panel from GlobalData.IsModifyPW(). Start resets the static password fields and refills the
 * inputs from PlayerPrefs cache keys. DoModify copies the inputs into those public statics,
 * validates them through checkPw, and on success Submit shows a dialog and attaches a
 * RegisterOrModify component to it. Back, reached from the Android Escape key, asks for
 * confirmation if any input holds text, otherwise returns to UserCenter and clears the cache.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ModifyPW : MonoBehaviour {
    public UIInput OldPw_Input;
    public UIInput NewPw_Input;
    private bool hasModify;
    public UIInput SetPW_Input;
    public UIPanel setPanel;
    public UIPanel ModifyPanel;
    public static string passwordSet = null;
    public static string passwordOld;
    public static string passwordNew;

    /// <summary>
    /// time1 counts seconds since the last Back; time2 is the minimum gap, so a held Escape key,
    /// which GetKey reports every frame, triggers Back at most once per 0.5 s.
    /// </summary>
    public float time1;
    public float time2 = 0.5f;
    public static bool isSetPassword;

    // Update is called once per frame
    private void Update() {
        time1 += Time.deltaTime;
        // 监听返回按键
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKey(KeyCode.Escape)) {
                if (time1 > time2) {
                    time1 = 0;
                    Back();
                }
            }
        }
    }

    // Use this for initialization
    private void Start() {
        // Statics outlive the scene, so values from an earlier visit are cleared here.
        passwordSet = null;
        passwordOld = null;
        passwordNew = null;

        GlobalData.isFromModifyPWScene = false;
        //修改密码窗体
        if (!GlobalData.IsModifyPW()) {
            setPanel.gameObject.SetActive(true);
            ModifyPanel.gameObject.SetActive(false);
            //添加数据缓存
            string password_cache_set = PlayerPrefs.GetString("register_cache_password_set");
            if (!string.IsNullOrEmpty(password_cache_set)) {
                SetPW_Input.value = password_cache_set;
            }
            // Public static record of the chosen mode, for code outside this class.
            isSetPassword = true;
        }
        else {
            setPanel.gameObject.SetActive(false);
            ModifyPanel.gameObject.SetActive(true);
            //添加数据缓存
            string password_cache_old = PlayerPrefs.GetString("register_cache_password_old");
            string password_cache_new = PlayerPrefs.GetString("register_cache_password_new");
            // Cached old and new passwords are restored only as a pair; one alone is ignored.
            if (!string.IsNullOrEmpty(password_cache_old)) {
                if (!string.IsNullOrEmpty(password_cache_new)) {
                    OldPw_Input.value = password_cache_old;
                    NewPw_Input.value = password_cache_new;
                }
            }
            isSetPassword = false;
        }
    }

    private void DoModify() {
        if (!GlobalData.IsModifyPW()) {
            passwordSet = SetPW_Input.value;
            if (passwordSet.Contains(" ")) {
                Dialog.Show(TextManager.Get("modify_pw_8"), ClickBtn);
                return;
            }
            if (!checkPw(passwordSet, "modify_pw_6", true)) {
                return;
            }
        }
        else {
            passwordOld = OldPw_Input.value;
            passwordNew = NewPw_Input.value;

            // In modify mode only the new password is checked for spaces.
            if (passwordNew.Contains(" ")) {
                Dialog.Show(TextManager.Get("modify_pw_8"), ClickBtn);
                return;
            }
            // isNew false means the old password gets the empty, username and character checks but
            // no length rule.
            if (!checkPw(passwordOld, "modify_pw_4", false)) {
                return;
            }

            if (!checkPw(passwordNew, "modify_pw_5", true)) {
                return;
            }

            // Runs only after both passwords passed checkPw; an unchanged password is rejected.
            if (passwordNew.Equals(passwordOld)) {
                Dialog.Show(TextManager.Get("modify_pw_3"), ClickBtn);
                return;
            }
        }

        GlobalData.isConnecting = true;
        Submit();
    }

    private void Submit() {
        GlobalData.isFromModifyPWScene = true;

        // The returned dialog object hosts RegisterOrModify; the local c is not used afterwards.
        var client = Dialog.Show(TextManager.Get("modify_info_prompt4"));
        RegisterOrModify c = client.AddComponent<RegisterOrModify>();
    }

    /// <summary>
    /// 检查密码
    /// </summary>
    /// <param name="password">检查的密码</param>
    /// <param name="wordsKey">提示信息key词条</param>
    /// <param name="isNew">是否检查用户名跟密码不同状态下的密码</param>
    private bool checkPw(string password, string wordsKey, bool isNew) {
        // Matches any character above code point 255, for example "abc密", so a match means the
        // password is rejected.
        Regex notChinese = new Regex("[^\x00-\xff]+");
        DebugManager.Log("password ok " + notChinese.IsMatch(password));

        // Runs before the empty check, so an empty password is compared with the username first.
        if (password.Equals(SelfUserInfo.Username)) {
            Dialog.Show(TextManager.Get("dialog_register_error4"), ClickBtn);
            return false;
        }

        if (!string.IsNullOrEmpty(password)) {
            if (notChinese.IsMatch(password)) {
                Dialog.Show(TextManager.Get("dialog_register_error8"), ClickBtn);
                return false;
            }

            if (isNew) {
                // Inclusive range: "abcde" (5) fails, "abcdef" (6) passes, 17 characters fail.
                if (password.Length >= 6 && password.Length <= 16) {
                    DebugManager.Log("password ok ");
                }
                else {
                    Dialog.Show(TextManager.Get("dialog_register_error2"), ClickBtn);
                    return false;
                }
            }
        }
        else {
            // wordsKey is used only for this empty-password message.
            Dialog.Show(TextManager.Get(wordsKey), ClickBtn);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickBtn(bool isOK) {
        // Takes no action for either answer, so these dialogs only inform.
        if (isOK) {
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    private void Back() {
        // Inputs on the hidden panel count too, since all three are checked.
        if (!string.IsNullOrEmpty(SetPW_Input.value)
            || !string.IsNullOrEmpty(NewPw_Input.value) || !string.IsNullOrEmpty(OldPw_Input.value)) {
            hasModify = true;
        }
        else {
            hasModify = false;
        }

        if (hasModify) {
            Dialog.Show(TextManager.Get("modify_pw_2"), ClickBackBtn, false);
        }
        else {
            SceneManager.LoadScenes("UserCenter");
            DeleteCache();
        }
    }

    /// <summary>
    /// 提示界面返回按钮
    /// </summary>
    private void ClickBackBtn(bool isOK) {
        if (isOK) {
            SceneManager.LoadScenes("UserCenter");
            DeleteCache();
        }
    }

    /// <summary>
    /// 清除缓存数据
    /// </summary>
    public static void DeleteCache() {
        // Removes the three keys Start reads, so the next visit opens with empty inputs.
        PlayerPrefs.DeleteKey("register_cache_password_set");
        PlayerPrefs.DeleteKey("register_cache_password_old");
        PlayerPrefs.DeleteKey("register_cache_password_new");
    }
}
