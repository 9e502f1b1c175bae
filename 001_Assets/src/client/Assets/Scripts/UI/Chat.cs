/*
 * Closes the chat face panel, and shows an incoming chat as a bubble at the sender's seat only
 * when the sender is in GamingData.
 */
using Eldeto.Common;

//牌桌聊天: 关闭聊天面板, 收到的聊天在发送者座位显示气泡
public class Chat
{
    public static void Close()
    {
        panChatFace.Hide();
    }

    public static void HandleChatMsg(WPServer_HALL_UserChat msg)
    {
        if (GamingData.ExistUserById(msg.dwUserID))
            Speak.Show(msg.ChatMsg, GamingData.GetSitById(msg.dwUserID));
    }
}
