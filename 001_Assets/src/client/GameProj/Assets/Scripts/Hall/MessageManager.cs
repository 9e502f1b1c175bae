/*
 * Creates Message records and keeps per-user data in PlayerPrefs as JSON, keyed by the current
 * user's Uid, an underscore and a MsgType name. GetMsgList and SaveMsgList round-trip lists of
 * Message, and GetMsgIds and SaveMsgIds round-trip a set of ints under the announce key. The
 * remaining helpers turn Unix-second timestamps into local dates and format them as text.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public class MessageManager
{
    /// <summary>
    /// The int is seconds since the epoch, and it becomes a yyyy-MM-dd string, so the time of day
    /// is dropped.
    /// </summary>
    public static Message CreateMessage(string content, int time)
    {
        Message msg = new Message();
        msg.Content = content;
        msg.Time = GetFormatTime(ConvertIntDateTime(time));
        return msg;
    }

    public static Message CreateMessage(string title, string content, string time)
    {
        Message msg = new Message();
        msg.Title = title;
        msg.Content = content;
        msg.Time = time;

        return msg;
    }

    public static List<Message> GetMsgList(MsgType type)
    {
        // Uid 1001 with TYPE_ANNOUNCE gives the key "1001_TYPE_ANNOUNCE"; a missing key yields an
        // empty string and so a new empty list.
        string msgContent = PlayerPrefs.GetString(GlobalData.CurrentUser.Uid + "_" + type.ToString() + "", string.Empty);

        if (string.IsNullOrEmpty(msgContent))
        {
            DebugManager.Log("---------------PlayerPrefs中类型为 {0} 的消息内容为空--------------", type);
            return new List<Message>();
        }

        List<Message> msgList = JsonMapper.ToObject<List<Message>>(msgContent);

        foreach (Message message in msgList)
        {
            DebugManager.Log("PlayerPrefs中类型为 {0} 的消息内容-----------------{1}", type,
            message.Title + "," + message.Content + "," + message.Time);
        }
        return msgList;
    }

    /// <summary>
    /// 保存消息集合
    /// </summary>
    /// <param name="type"></param>
    /// <param name="list"></param>
    public static void SaveMsgList(MsgType type, List<Message> list)
    {
        // Null or empty lists return early, so the previously stored value is kept rather than
        // cleared.
        if (list == null || list.Count == 0)
        {
            return;
        }

        // Only the first maxCount entries are kept; GetRange returns a new list, so the caller's
        // list is unchanged.
        if (list.Count > MessageUI.maxCount)
        {
            list = list.GetRange(0, MessageUI.maxCount);
        }

        string msgStr = JsonMapper.ToJson(list);

        DebugManager.Log("List<Message>转换成json的数据----{0}", msgStr);

        PlayerPrefs.SetString(GlobalData.CurrentUser.Uid + "_" + type.ToString() + "", msgStr);
    }

    public static void SaveMsgIds(HashSet<int> msgIds)
    {
        if (msgIds == null || msgIds.Count == 0)
        {
            return;
        }

        List<int> msgIdList = new List<int>(msgIds);

        string msgStr = JsonMapper.ToJson(msgIdList);

        DebugManager.Log("HashSet<int>转换成json的数据----{0}", msgStr);

        // Concatenating the enum uses its name, so this is the same key GetMsgIds reads by
        // default.
        PlayerPrefs.SetString(GlobalData.CurrentUser.Uid + "_" + MsgType.TYPE_ANNOUNCE, msgStr);
    }

    public static HashSet<int> GetMsgIds(MsgType type = MsgType.TYPE_ANNOUNCE)
    {
        string msgContent = PlayerPrefs.GetString(GlobalData.CurrentUser.Uid + "_" + type.ToString() + "", string.Empty);

        if (string.IsNullOrEmpty(msgContent))
        {
            return new HashSet<int>();
        }

        List<int> iList = JsonMapper.ToObject<List<int>>(msgContent);
        // Duplicate ids in the stored array collapse into one set entry.
        HashSet<int> iHash = new HashSet<int>(iList);

        foreach (int id in iHash)
        {
            DebugManager.Log("PlayerPrefs中的公告id-----------------{0}", id);
        }
        return iHash;
    }

    public static string GetFormatTime2()
    {
        return System.DateTime.Now.ToString("yyyy年MM月dd日");
    }

    public static string GetFormatTime(DateTime date)
    {
        return date.ToString("yyyy-MM-dd");
    }

    public static DateTime ConvertIntDateTime(double d)
    {
        DateTime time = System.DateTime.MinValue;
        // The seconds are added to the epoch converted to local time, so 86400 gives one day after
        // that start.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        time = startTime.AddSeconds(d);
        return time;
    }
}
