namespace Eldeto.Common
{
    // 比赛子消息号 (主消息 7)
    public enum eMatchSubMsg { eMatchDetailResp = 35, eMatchUserConfirmResp = 37, eMatchRSAwardResp = 62 }
}
