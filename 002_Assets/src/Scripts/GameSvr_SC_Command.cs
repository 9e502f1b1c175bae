/*
 * Names the registration server's reply sub-commands by taking their values from WrMsgs. As a byte
 * enum, each value must fit in a byte.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 注册服 (主命令 5, WrMsgs) 发给客户端的子命令.
    /// </summary>
    public enum GameSvr_SC_Command : byte
    {
        ID_REGISTER_R = WrMsgs.WR_MSG_ID_REGISTER_RES,
        ID_REGISTER_VISITOR_R = WrMsgs.WR_MSG_ID_REGISTER_FAST_RES,
        ID_REG_R = WrMsgs.WR_MSG_ID_REG_RESP,
        ID_REG_GET_REG_INFO_RES = WrMsgs.WR_MSG_ID_GET_REG_INFO_RESP,
        ID_MOBILE_RESET_PSW_RESP_REG = WrMsgs.WR_MSG_MOBILE_RESET_PSW_RESP,
    }
}
