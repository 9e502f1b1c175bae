/*
 * Mirrors the chat types of WPServer_BroadcastEX_Msg through casts, so these values follow that
 * enum when it changes.
 */
using Eldeto.Common;

// 广播喊话的种类 (WPServer_BroadcastEX_Msg.byChatType)
public enum emBroadcastChatType
{
    em_BroadcastChatType_System = (int)WPServer_BroadcastEX_Msg.EM_CHAT_TYPE.SYSTEM,
    em_BroadcastChatType_Horn = (int)WPServer_BroadcastEX_Msg.EM_CHAT_TYPE.BUGLE,
    em_BroadcastChatType_Users = (int)WPServer_BroadcastEX_Msg.EM_CHAT_TYPE.SINGLE,
}
