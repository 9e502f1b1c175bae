/*
 * Numbers prop kinds implicitly from NONE = 0, so each member's value is its position in the list;
 * the trailing comments give those positions up to 13. Every insertion or reordering shifts all
 * later values.
 */
namespace Eldeto.Common
{
    public enum ENUM_PROPS_ID
    {
        NONE = 0 ,
        FACE_PACKAGE, // 表情包 = 1,
        BLINK_CARD, // 记牌器  = 2,
        RESET_LOSTSCORE_0,//= 3,
        KICK_OTHER,//  = 4,
        FACK_PACKAGE_7DAY, //=5,
        BUGLE,  //= 6,
        BLOOD_PACK_BASE,//= 7,
        BLOOD_PACK_NORMAL,// = 8,
        BLOOD_PACK_ADVANCED, //= 9,
        BLOOD_PACK_ZIPPED,// = 10,
        TICKET_WEEK_STAR,// = 11,
        TICKET_GUANDAN_KING,// = 12,
        TICKET_MATCH_BASE, //= 13,
        TICKET_MATCH_FINALS,
        TICKET_HONOR_1000,
        TICKET_CALL_CHARGES,//话费券
        TICKET_KING_OF_GAMBLER,
        /// <summary>
        /// From here on each PROP_ID_n name equals its value n, so PROP_ID_18 is 18.
        /// </summary>
        PROP_ID_18 ,
        PROP_ID_19,//筹码alert
        PROP_ID_20, //荣誉alert
        PROP_ID_21,//打开话费界面alert
        PROP_ID_22,//局数alert
        PROP_ID_23,//小喇叭alert
        PROP_ID_24,//别踩我alert
        PROP_ID_25,//兑换实物alert
        PROP_ID_26,//输入累计登陆
        PROP_ID_27,//能量罐alert
        PROP_ID_28,//vip升级Alert
        PROP_ID_29,//放中奖alert
        PROP_ID_30,//充值成功alert
        PROP_ID_31,// 测试 
        PROP_ID_32,//弹AD广告
        PROP_ID_33,
        PROP_ID_34,//次数
        PROP_ID_35,//红包
        PROP_ID_36,//银币
        /// <summary>
        /// Follows PROP_ID_36, so it is 37.
        /// </summary>
        CNT,
        
    };
}
