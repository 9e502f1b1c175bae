namespace Eldeto.Common
{
    // 主消息号
    public enum eMainMsgCmdDef { en_MainMsgCmd_Match = 7 }
}
