/*
 * Plain data record for one hall message, exposing each private field through a read/write
 * property; MessageManager builds these and round-trips lists of them through JSON in PlayerPrefs.
 */
using UnityEngine;

public class Message
{

    private int id;

    private int uid;
    private string title;
    private string content;
    private string time;
    /// <summary>
    /// The same enum MessageManager uses to build PlayerPrefs keys.
    /// </summary>
    private MsgType type;

    private SystemType sysType;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int Uid
    {
        get { return uid; }
        set { uid = value; }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    public string Content
    {
        get { return content; }
        set { content = value; }
    }

    public string Time
    {
        get { return time; }
        set { time = value; }
    }

    public MsgType Type
    {
        get { return type; }
        set { type = value; }
    }

    public SystemType SysType
    {
        get { return sysType; }
        set { sysType = value; }
    }
}
