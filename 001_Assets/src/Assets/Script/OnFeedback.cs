/*
 * Validates and submits a feedback form. A click first rejects blank advice text. It then builds a
 * URL-encoded form body with user, device, text and version fields, appends an MD5 check value and
 * a channel name, and posts the body asynchronously. The response callback treats the reply as a
 * success when it contains "1|", and then clears the form. The submit button stays disabled from
 * the send until a failure reply re-enables it.
 */
using UnityEngine;

public class OnFeedback : MonoBehaviour
{
    public UILabel u_labelResult;
    public UIScrollBar u_scrollbar;
    public UIInput m_advice;
    public UIInput m_contact;
    public UIButton m_btnSubmit;

	// Use this for initialization
    void Start()
    {
        DebugManager.Log("m={0}, n={1}", SystemInfo.deviceModel, SystemInfo.deviceName);
    }
	
	void OnClick()
    {
        // A trimmed length under 1 means empty or whitespace-only text, so nothing is sent and the
        // button stays enabled.
        if (m_advice.value.Trim().Length < 1)
        {
            Dialog.ShowOnlyMessage("您提交的内容为空, 请重新输入. 谢谢!");
            return;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string thestr = m_advice.value.Trim();
            // On Android only, a fixed keyword typed as the advice opens the platform debug view
            // instead of sending feedback.
            if ("@debug1995".Equals(thestr))
            {
                DebugManager.Log("showDebugInfo");
                PlatformHelper.showDebugInfo(string.Empty, string.Empty);
                return;
            }
        }

        // Disabled before the post, so repeat clicks are blocked while the reply is pending; only
        // the failure branch turns it back on.
        m_btnSubmit.enabled = false;;

        DebugManager.Log(">>>>> send feedback");
        string postData = getRequestData();
        DebugManager.Log(postData);
        u_labelResult.text = "正在提交...";

        HttpManager.Post(Global.UrlFeedback, postData, (string res) =>
        {
            DebugManager.Log("{0} ~ {1} ~ {2}", res, Global.UrlFeedback, postData);
            // A reply containing "1|" at any position counts as success, e.g. "1|ok"; an empty or
            // other reply takes the failure branch.
            if (res.IndexOf("1|") != -1)
            {
                u_labelResult.text = "您的意见已提交,谢谢!";
                Dialog.ShowOnlyMessage("谢谢您提出宝贵意见!");
                m_advice.value = string.Empty;
                m_contact.value = string.Empty;
                u_scrollbar.value = 0;// 重置 bar
            }
            else
            {
                u_labelResult.text = "提交失败, 请稍后再试";
                res = res.Trim();
                // The trimmed reply is added on a new line only when it is non-empty, so an empty
                // reply shows just the retry message.
                Dialog.ShowOnlyMessage("提交失败, 请稍后再试." + (res.Equals(string.Empty) ? string.Empty : System.Environment.NewLine + res));
                StatisticsUtil.addErrorEvent("Help", "Feedback提交失败");
                this.m_btnSubmit.enabled = true;
            }
        });
    }

    private string getRequestData()
    {
        string loginName = !GlobalData.IsOtherPlatform() ? Global.CurrentUser : GlobalData.CurrentUser.LoginName;
        string postData = string.Format("gameid={0}&uid={1}&loginname={2}&nickname={3}&phonetype={4}&question={5}&contact={6}&ver={7}",
                              Global.GameId.ToString(),
                              Global.CurrentUserId,
                              HttpManager.UrlEncode(loginName),
                              HttpManager.UrlEncode(Global.CurrentUserNickName),
                              HttpManager.UrlEncode(Global.CurrentDeviceModel),
                              HttpManager.UrlEncode(m_advice.value),
                              HttpManager.UrlEncode(m_contact.value),
                              Global.GetVersion());

        string md5key = "YOUR_FEEDBACK_CHECK_KEY";
        // The check value is the MD5 of user id, login name, advice text and a fixed key,
        // concatenated in that order.
        string md5Result = Eldeto.Common.Utils.MD5Encrypt(Global.CurrentUserId + loginName + m_advice.text + md5key);
        postData = postData + "&checkvalue=" + md5Result + "&tgcodeno=" + PlatformHelper.GetChannelName();
        return postData;
    }
}
