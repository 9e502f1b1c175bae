/*
 * Downloads announcement messages for the configured game once per process and hands them to
 * MessageUI. Start runs the download coroutine only while the static Xml cache is empty. LoadXml
 * fetches the text, ParseXml turns it into Message objects, and only a non-empty result is cached
 * and appended to MessageUI's list before the announcements are reloaded.
 */
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using Mono.Xml;
using System.Security;

using UnityEngine;
using Eldeto.Common;
/// <summary>
/// web消息管理
/// </summary>
public class WebMessageManager : MonoBehaviour 
{
    public static string BASE_URL = "http://pay.example/pay/getMessageInfo.aspx";
    /// <summary>
    /// Static, so a successful load is shared by every instance and later Start calls skip the
    /// download.
    /// </summary>
    private static string Xml = string.Empty;

    IEnumerator Start()
    {
        if (string.IsNullOrEmpty(Xml))
        {
            yield return StartCoroutine(LoadXml());
        }
    }

    private IEnumerator LoadXml() 
    {
        string url = BASE_URL + "?" + "&gameid=" + BaseConfig.Instance().GetGameID();
        DebugManager.Log("from www url=" + url);
        WWW www = new WWW(url);
        yield return www;
        string xml = string.Empty;
        // On error xml stays empty, and nothing is cached or shown unless ParseXml still returns
        // messages.
        if (www.error == null)
        {
            xml = www.text;
            DebugManager.Log("from www xml=" + xml);
        }
        else 
        {
            DebugManager.Log("load xml error:error=" + www.error);
        }

        List<Message> messageList = ParseXml(xml);
        if (messageList.Count > 0)
        {
            Xml = xml;
            MessageUI.mAnnounceMsgList.AddRange(messageList);
            MessageUI.ReloadAnnounce(MessageUI.mAnnounceMsgList);
        }
    }

    private List<Message> ParseXml(string xml) 
    {
        List<Message> messageList = new List<Message>();
        try
        {
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(xml);
            SecurityElement se = sp.ToXml();

            // The root's gameid must equal the configured one, e.g. gameid="7" against a
            // configured 5 returns an empty list.
            int gameid = int.Parse(se.Attributes["gameid"].ToString());
            if (gameid != BaseConfig.Instance().GetGameID())
            {
                return messageList;
            }
            int count = se.Children.Count;
            DebugManager.Log("消息子节点数量--------{0}",count);
            // A missing attribute or non-integer ChatID throws, and the catch returns the messages
            // parsed before it.
            for (int i = 0; i < count; i++)
            {
                Message message = new Message();
                SecurityElement se1 = (SecurityElement)se.Children[i];
                DebugManager.Log("子节点内容--------{0}", se1.ToString());
                message.Id = int.Parse(se1.Attributes["ChatID"].ToString());
                message.Title = se1.Attributes["ChatTitle"].ToString();
                message.Content = se1.Attributes["ChatBody"].ToString();
                string color = (se1.Attributes["ChatColor"].ToString());
                message.Time = se1.Attributes["StartDate"].ToString();
                messageList.Add(message);
                DebugManager.Log("消息{0}---{1}", message.Id, message.Title);
            }
        }
        catch 
        {
            DebugManager.Log("xml 解析异常");
        }

        return messageList;
    }
}
