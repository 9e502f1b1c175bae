/*
 * Sub-message numbers under main message 3 that UI screens handle, covering login and VIP rewards,
 * single tasks and gold ingot returns.
 */
namespace Eldeto.Common
{
    // 界面关心的主消息 3 子消息号
    public class UiMsgDef
    {
        public enum EM_UI_SUB
        {
            WPServer_RespLoginPriseInfo = 161, WPServer_FetchPriseResp = 166, Proto_WPServer_VIPPriseResp = 170,
            WPServer_Task_Single_Resp = 207, Proto_WPServer_UserGoldIngotsBackStatResp = 248, WPServer_UserPickUpGoldIngotsBackResp = 250,
        }
    }
}
