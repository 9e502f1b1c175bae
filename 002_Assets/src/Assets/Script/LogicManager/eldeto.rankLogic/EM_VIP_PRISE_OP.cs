namespace Eldeto.Common
{
    // vip奖品操作类型
    public enum EM_VIP_PRISE_OP
    {
        QUERY = 0,// 查询奖品列表
        FETCH,    // 提取奖品
        EM_VIP_PRISE_OP_Q = QUERY, EM_VIP_PRISE_OP_GET = FETCH,
    }

   public enum EM_VIPPOS_RET
   {
       Success = 0, 
       MoneyNotEnough , // 良币不足
       PosAlreadyHas , // 座位被占了
       Playing,      // 游戏中
       InvalidPos, // 不是可提升位置
       Zhuang , // 请站起，当庄中
       Other , // 其他
    }

   public enum EM_SITDOWN_RET
   {
       Success = 0 , 
       InvalidStation , // 无效座位
       NotInRoom ,           // 不在游戏房间
       IsNotWatcher ,      // 不是旁观者
       NoEmpty ,             // 座位没人
       Playing ,               // 游戏中
       MoneyNotEnough , // 良币不满足
   }

   public enum EM_VIPPOS_REQTYPE
   {
       eVipPos_SitDown = 0 , //  坐下 
       eVipPos_StandUp, // 站起
       eVipPos_Exchange, // 交换 
   }
};
