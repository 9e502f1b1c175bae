/*
 * Drives an NGUI profile-editing screen. Start picks the panel for the current platform, binds its
 * widgets, then fills them either from values cached in static fields and PlayerPrefs (when a
 * cached login name exists) or from the current user. Update re-runs Start whenever needRefresh is
 * set, handles the Android back key with a debounce, and trims input text that overflows its
 * label. ModifyData validates the login name and nickname, detects which of the three fields
 * changed, and hands off to Submit. Leaving for the password, phone or head scenes first caches
 * the edits so the return trip can restore them.
 */
using System;
using static Eldeto.Common.HallLogic;
using UnityEngine;

public class Register : MonoBehaviour {
    public GameObject m_guideUser;
    public UIInput u_login;
    public UIInput u_nickname;
    public UIToggle u_manCheckbox;
    public UIToggle u_womanCheckbox;
    public UILabel u_Label_award;
    /// <summary>
    /// Static so the values survive scene loads; initScene resets both to null on every Start.
    /// </summary>
    public static string loginName;
    public static string nickname;
    /// <summary>
    /// Set true just before leaving for the password, phone or head scenes. The cached-data path
    /// only applies the username-lock logic when it is true, and Start resets it afterwards.
    /// </summary>
    public static bool isFromConnecting;
    private byte sexNumber;
    private bool isModifyNickname;
    private bool isModifyUsername;
    private bool isModifySex;
    /// <summary>
    /// When set, the next Update clears it and calls Start again, repeating the whole bind-and-fill
    /// sequence.
    /// </summary>
    public static bool needRefresh;
    public static bool sex = true;
    /// <summary>
    /// Seconds since the last accepted back press; reset to zero each time one is accepted.
    /// </summary>
    public float time1;
    /// <summary>
    /// Minimum gap in seconds between accepted Android back presses.
    /// </summary>
    public float time2 = 0.5f;
    /// <summary>
    /// Raised by CheckCharsCount while it trims and cleared before it returns; Update only calls
    /// the check while this is false.
    /// </summary>
    public bool check = false;
    public GameObject gameInfoPrefab;
    /// <summary>
    /// A non-empty cached login name makes Start fill the screen from this cache instead of from
    /// the live user data.
    /// </summary>
    public static string register_cache_loginname;
    public static string register_cache_nickname;
    private string panelName;
    public static bool hasRegister;

    private void Update() {
        if (needRefresh) {
            needRefresh = false;
            // Re-running Start rebinds every widget and repopulates it, discarding any unsaved
            // edits.
            Start();
        }

        time1 += Time.deltaTime;
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyUp(KeyCode.Escape)) {
                // Debounce: a second back press within time2 seconds of the last accepted one is
                // ignored.
                if (time1 > time2) {
                    time1 = 0;
                    BackToHall();
                }
            }
        }

        // Runs on every frame, so typed text is trimmed as soon as it outgrows its label.
        if (u_login != null) {
            if (!check) {
                CheckCharsCount(u_login);
            }
        }
        if (u_nickname != null) {
            if (!check) {
                CheckCharsCount(u_nickname);
            }

        }
    }

    // Use this for initialization
    private void Start() {
        // Must run first, because both fill methods read the widget fields it assigns.
        initScene();

        //统计sections
        StatisticsUtil.addUIEvent("UserCenter");

        // Cached values take priority; the cached path also clears the cache, so a later Start
        // falls back to live data.
        if (!string.IsNullOrEmpty(register_cache_loginname)) {
            setSenceWithCacheData();
        } else {
            setSence();
        }

        // Cleared after the fill methods have read it, so only the first Start after returning
        // treats the visit as a return trip.
        isFromConnecting = false;

        AddLeftPanel();
    }

    /// <summary>
    /// 保存退出游戏保存的数据
    /// </summary>
    public static void saveRegisterSceneCacheData(string loginname,
        string password, string nickname, bool sex) {
        // Nothing is cached on other platforms, so returning from a sub-scene fills the screen
        // from live data.
        if (GlobalData.IsOtherPlatform()) {
            return;
        }
        register_cache_loginname = loginname;
        register_cache_nickname = nickname;
        int SEX = sex ? 1 : 0;
        // Sex is stored as 1 or 0; the reader uses 1 as its default when the key is absent.
        PlayerPrefs.SetInt("register_cache_sex", SEX);
    }

    /// <summary>
    /// 清除退出游戏保存的数据
    /// </summary>
    public static void deleteRegisterSceneCacheData() {
        // Emptying the cached login name is what steers the next Start to setSence.
        register_cache_loginname = string.Empty;
        register_cache_nickname = string.Empty;

        // Also removes three password-related keys along with the sex key.
        PlayerPrefs.DeleteKey("register_cache_sex");
        PlayerPrefs.DeleteKey("register_cache_password_set");
        PlayerPrefs.DeleteKey("register_cache_password_old");
        PlayerPrefs.DeleteKey("register_cache_password_new");
    }

    /// <summary>
    /// 添加游戏货币图标跟数字
    /// </summary>
    private void AddLeftPanel() {
        // The instance is parented under left_panel. Its final local position is (0, 0, -15) at
        // unit scale.
        GameObject gameInfo = Instantiate(gameInfoPrefab) as GameObject;
        Transform trans = this.transform.Find("left_panel");
        gameInfo.transform.parent = trans;
        gameInfo.transform.localPosition = Vector3.zero;
        gameInfo.transform.localScale = Vector3.one;
        gameInfo.transform.localPosition = new Vector3(0, 0, -15);
    }

    /// <summary>
    /// Measures the printed width, scaled by the label's x scale cast to int. If the width exceeds
    /// the label width minus 3, characters are dropped from the end until it fits. Example: on a
    /// 100-wide label with text 110 wide, characters are removed until the width is at most 97.
    /// </summary>
    public void CheckCharsCount(UIInput input) {
        string ss = input.value;
        string showResult = input.value;
        float length = NGUIText.CalculatePrintedSize(ss).x * (int)input.label.transform.localScale.x;
        if (length > input.label.width - 3) {
            check = true;
            while (length > input.label.width - 3) {
                ss = ss.Substring(0, ss.Length - 1);
                length = NGUIText.CalculatePrintedSize(ss).x * (int)input.label.transform.localScale.x;
            }
            input.value = ss;
        }
        check = false;
    }

    private void initScene() {
        // Other platforms use the info_Panel_3rd layout; each branch activates one panel and hides
        // the other.
        if (GlobalData.IsOtherPlatform()) {
            panelName = "info_Panel_3rd";
            gameObject.transform.Find("info_Panel_3rd").gameObject.SetActive(true);
            gameObject.transform.Find("info_Panel").gameObject.SetActive(false);
        } else {
            panelName = "info_Panel";
            gameObject.transform.Find("info_Panel_3rd").gameObject.SetActive(false);
            gameObject.transform.Find("info_Panel").gameObject.SetActive(true);
        }
        // All widget paths are resolved under the panel chosen above.
        u_login = gameObject.transform.FindChild(panelName + "/Panel_username/Input").GetComponent<UIInput>();
        u_nickname = gameObject.transform.FindChild(panelName + "/Panel_nickname/Input").GetComponent<UIInput>();
        u_manCheckbox = gameObject.transform.FindChild(panelName + "/Panel_sex/Radio/Checkbox_man").GetComponent<UIToggle>();
        u_womanCheckbox = gameObject.transform.FindChild(panelName + "/Panel_sex/Radio/Checkbox_woman").GetComponent<UIToggle>();
        m_guideUser = gameObject.transform.FindChild(panelName + "/guideUser").gameObject;
        if (m_guideUser != null) {
            // The guide is shown only while the user has no award.
            m_guideUser.SetActive(!UserDataEx.userData.HasAward);
        }

        GlobalData.isFromModifyPWScene = false;
        // Resets the shared statics so stale values from an earlier visit do not leak into this
        // one.
        loginName = null;
        nickname = null;
        sex = true;
        //头像更新
        UISprite iconSprite = GameObject.Find("headPic").GetComponent<UISprite>();
        if (iconSprite != null) {
            DebugManager.LogWarning("HallLogic.UserDataEx.userData.iLogo: " + UserDataEx.userData.iLogo);
            iconSprite.spriteName = getHeadSpriteName(UserDataEx.userData.iLogo);
            iconSprite.MakePixelPerfect();
        }

        u_Label_award = gameObject.transform.FindChild(panelName + "/Label_award").GetComponent<UILabel>();
        if (GlobalData.IsOtherPlatform()) {
            u_Label_award.text = TextManager.Get("modify_info_prompt10");
        } else {
            if (gameObject != null && GlobalData.IsModifyPW()) {
                GameObject Label_pw = GameObject.Find("Label_pw");
                Label_pw.GetComponent<UILabel>().text = TextManager.Get("modify_pw_7");
            }
            // Only usernames beginning with GOLD get the award prompt; otherwise the label is
            // hidden.
            if (!string.IsNullOrEmpty(SelfUserInfo.Username) && SelfUserInfo.Username.StartsWith("GOLD")) {
                u_Label_award.text = TextManager.Get("modify_info_prompt2");
            } else {
                u_Label_award.gameObject.SetActive(false);
            }
        }

        // Shows the bound-mobile text whenever the stored number differs from the empty string,
        // which includes null.
        if (!String.Empty.Equals(GlobalData.bind_mobile_number)) {
            GameObject.Find("Label_mobile").GetComponent<UILabel>().text = "已绑定手机";
        }

    }

    private void setSenceWithCacheData() {
        if (u_nickname != null) {
            u_nickname.text = register_cache_nickname;
            nickname = u_nickname.text;
        }

        if (u_manCheckbox != null && u_womanCheckbox != null) {
            // A missing key yields 1, so the man toggle is checked. A stored 0 leaves both toggles
            // as the scene set them.
            int sex = PlayerPrefs.GetInt("register_cache_sex", 1);
            if (sex == 1) {
                u_manCheckbox.isChecked = true;
            }
        }

        if (u_login != null) {
            u_login.text = register_cache_loginname;
            loginName = u_login.text;

            // The username lock is only evaluated when returning from a sub-scene.
            if (isFromConnecting) {
                if (SelfUserInfo.Username.StartsWith("GOLD")) {
                    PlayerPrefs.SetInt("ModifyUsername", 1);
                } else {
                    PlayerPrefs.SetInt("ModifyUsername", 0);
                }
                // Only GOLD-prefixed usernames stay editable. For any other username the input is
                // disabled and greyed out, and the edit icon is hidden. The flag is written to
                // PlayerPrefs and read straight back.
                if (PlayerPrefs.GetInt("ModifyUsername") == 0) {
                    u_login.enabled = false;
                    u_login.label.color = Color.gray;
                    if (GameObject.Find("Username_edit") != null) {
                        GameObject.Find("Username_edit").SetActive(false);
                    }
                }
            }
        }

        if (GlobalData.IsModifyPW()) {
            GameObject Label_pw = GameObject.Find("Label_pw");
            if (gameObject != null && Label_pw != null) {
                Label_pw.GetComponent<UILabel>().text = TextManager.Get("modify_pw_7");
            }
        }

        //清缓存
        deleteRegisterSceneCacheData();
    }

    private void setSence() {
        if (u_nickname != null) {
            u_nickname.text = SelfUserInfo.Nickname;
        }

        // Only a true Sex checks the man toggle; false leaves the toggles untouched.
        if (u_manCheckbox != null && GlobalData.CurrentUser.Sex) {
            u_manCheckbox.isChecked = true;
        }

        if (u_login != null) {
            u_login.text = SelfUserInfo.Username;
            loginName = u_login.text;

            if (SelfUserInfo.Username.StartsWith("GOLD")) {
                PlayerPrefs.SetInt("ModifyUsername", 1);
            } else {
                PlayerPrefs.SetInt("ModifyUsername", 0);
            }
            if (PlayerPrefs.GetInt("ModifyUsername") == 0) {
                u_login.enabled = false;
                u_login.label.color = Color.gray;
                if (GameObject.Find("Username_edit") != null) {
                    GameObject.Find("Username_edit").SetActive(false);
                }
            }

            // On other platforms with a non-empty nickname, both inputs are locked by disabling
            // their colliders.
            if (!string.IsNullOrEmpty(u_nickname.value) && GlobalData.IsOtherPlatform()) {
                u_nickname.label.color = Color.gray;
                u_nickname.collider.enabled = false;
                u_login.label.color = Color.gray;
                u_login.collider.enabled = false;
            }

            // Masks both fields and hides the mobile panel when the config asks for the account to
            // be hidden on other platforms.
            if (CustomConfig.getInstance().isHideJyAccount() && GlobalData.IsOtherPlatform()) {
                u_nickname.label.text = "******";
                u_login.label.text = "******";
                GameObject.Find("Panel_mobile").SetActive(false);
            }
        }
    }

    /// <summary>
    /// 修改数据
    /// </summary>
    public void ModifyData() {
        if (u_login != null && u_nickname != null) {
            loginName = u_login.text;
            nickname = u_nickname.text;

            DebugManager.Log("loginName --->" + loginName + "<<--");
            // The checks run in order: empty, byte length from 4 to 24 inclusive, then character
            // pattern. The first failure shows its dialog and returns, so a byte count of 3 or 25
            // is rejected before the pattern is tested.
            int lengthLogin = StringUtil.getStrBytesCount(loginName);
            int numLogin = (int)lengthLogin;
            if (loginName.Trim().Equals(string.Empty)) {
                Dialog.Show(TextManager.Get("dialog_register_error5"), ClickBtn);
                return;
            }

            string pattern = @"(^[_A-Za-z0-9一-\u9fa5]*$)";

            if (numLogin >= 4 && numLogin <= 24) {
                DebugManager.Log("loginName ok ");
            } else {
                Dialog.Show(TextManager.Get("dialog_register_error1"), ClickBtn);
                return;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(loginName, pattern)) {
                Dialog.Show(TextManager.Get("dialog_register_error9"), ClickBtn);
                return;
            }

            if (nickname.Trim().Equals(string.Empty)) {
                Dialog.Show(TextManager.Get("dialog_register_error7"), ClickBtn);
                return;
            }
            int lengthNickname = StringUtil.getStrBytesCount(nickname);
            int numNickname = (int)lengthNickname;
            string patternNickname = @"(^[_A-Za-z0-9一-\u9fa5]*$)";
            if (numNickname >= 4 && numNickname <= 24) {
                DebugManager.Log("nickname ok ");
            } else {
                Dialog.Show(TextManager.Get("dialog_register_error3"), ClickBtn);
                return;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(nickname, patternNickname)) {
                Dialog.Show(TextManager.Get("dialog_register_error10"), ClickBtn);
                return;
            }

        }

        // Read outside the null guard, so u_manCheckbox must be bound even if the inputs are not.
        if (u_manCheckbox.isChecked) {
            sex = true;
        } else {
            sex = false;
        }

        // Sets the three change flags. If none of them changed, the user gets a prompt and nothing
        // is submitted.
        checkVIPItemModify();

        if (!isModifyUsername && !isModifyNickname && !isModifySex) {
            Dialog.Show(TextManager.Get("modify_info_prompt7"), isOK => { });
            return;
        }

        // When the username is unchanged, a nickname starting with GOLD in any letter case is
        // refused.
        if (SelfUserInfo.Username.Equals(loginName) && nickname != null && nickname.StartsWith("GOLD", true, null)) { //以GOLD开头的昵称
            Dialog.Show(TextManager.Get("modifynicknameMsg3"), null);
            return;
        }

        GlobalData.isConnecting = true;
        Submit();
    }

    /// <summary>
    /// 修改信息
    /// </summary>
    private void Submit() {
        // The submission work belongs to the RegisterOrModify component attached to the dialog
        // object.
        var client = Dialog.Show(TextManager.Get("modify_info_prompt4"));
        RegisterOrModify c = client.AddComponent<RegisterOrModify>();
    }

    private void ClickBtnNotSave(bool isOK) {
        if (isOK) {

        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickBtn(bool isOK) {
        if (isOK) {
        }
    }

    /// <summary>
    /// 返回登录界面
    /// </summary>
    private void BackToLogin() {
        SceneManager.LoadAppScenes("Start");
    }

    private void BackToHall() {
        isFromConnecting = false;
        SceneManager.LoadAppScenes("RoomChoose");
    }

    private void checkVIPItemModify() {
        // The username is compared with SelfUserInfo, while the nickname and sex are compared with
        // GlobalData.CurrentUser.
        if (!SelfUserInfo.Username.Equals(u_login.text)) {
            isModifyUsername = true;
        } else {
            isModifyUsername = false;
        }

        if (!GlobalData.CurrentUser.Nickname.Equals(u_nickname.text)) {
            isModifyNickname = true;
        } else {
            isModifyNickname = false;
        }

        // The man toggle maps to Sex true, so a mismatch means the sex was changed.
        isModifySex = GlobalData.CurrentUser.Sex != u_manCheckbox.isChecked;


    }

    private void ClickBtnLeave(bool isOK) {
        if (isOK) {
            isFromConnecting = false;
            SceneManager.LoadScenes("RoomChoose");
        }

    }

    /// <summary>
    /// 跳转修改密码界面
    /// </summary>
    private void DoModifyPW() {
        // Marks the return trip and caches edits before clearing ModifyPW's static passwords and
        // cache, so the password scene starts empty.
        isFromConnecting = true;
        SaveCacheData();

        ModifyPW.passwordOld = null;
        ModifyPW.passwordNew = null;
        ModifyPW.DeleteCache();
        SceneManager.LoadScenes("ModifyPwd");
    }

    /// <summary>
    /// 保存数据等待修改
    /// </summary>
    private void SaveCacheData() {
        loginName = u_login.text;
        nickname = u_nickname.text;
        // Snapshots the widgets into the statics, then persists them via
        // saveRegisterSceneCacheData for the return trip.
        sex = u_manCheckbox.isChecked ? true : false;
        saveRegisterSceneCacheData(loginName, SelfUserInfo.Password, nickname, sex);
    }

    /// <summary>
    /// 绑定手机输入界面
    /// </summary>
    private void DoBindPhone() {
        isFromConnecting = true;
        SaveCacheData();
        SceneManager.LoadScenes("BindPhone");
    }

    private void changeHead() {
        isFromConnecting = true;
        SaveCacheData();

        SceneManager.LoadAppScenes("ModifyHead");
    }

    /// <summary>
    /// Integer division picks the set and the remainder the number. Indices 0–4 map to nv1–nv5 and
    /// 5–9 to nan1–nan5; for example, 7 gives 7/5 = 1 and 7%5 = 2, so "nan3". Indices of 10 or more
    /// return an empty string.
    /// </summary>
    public static string getHeadSpriteName(int headPicIndex) {
        string name = string.Empty;
        if (headPicIndex / 5 == 0) {
            name = "nv" + ((headPicIndex % 5) + 1);
        } else if (headPicIndex / 5 == 1) {
            name = "nan" + ((headPicIndex % 5) + 1);
        }
        return name;
    }
}
