/*
 * Turns numeric message ids into message objects. The static constructor fills MSG_ID_MAP_TYPES
 * with namespace-qualified type names for each id it supports, and RegisterMsgType can add or
 * replace entries later. CreateMsgById looks up the name, resolves it with Type.GetType and builds
 * the object with its public parameterless constructor. UnPackMsg reads an id from the buffer,
 * creates the matching message and lets it parse its own body. Ids without an entry yield null
 * rather than an exception, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using Eldeto.Common.Packet;
using UnityEngine;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary>
    /// Each class in the map should set, in its constructor, the same id it is mapped under, so a
    /// message built here reports the id it was created for; MsgMjGameResult, for example, replaces
    /// the id it inherits from MsgUserHu.
    /// </summary>
    public class MsgFactory
    {
        /// <summary>
        /// 请求积分场分数 消息
        /// </summary>
        public const uint MSG_GAME_REQ_SCORE_SET = 1048590u;
        /// <summary>
        /// 半路加入等待分数设置 消息
        /// </summary>
        public const uint MSG_GAME_WAIT_SCORE_SET = 1048591u;
        /// <summary>
        /// 玩家自定义分数 消息
        /// </summary>
        public const uint MSG_GAME_USER_SCORE_SET = 1048592u;
        /// <summary>
        /// 拒绝设置分数 消息
        /// </summary>
        public const uint MSG_GAME_REFUSE_SCORE_SET = 1048593u;
        /// <summary>
        /// This id and the other score-set ids are not put in the map by the static constructor, so
        /// CreateMsgById returns null for them unless RegisterMsgType adds an entry.
        /// </summary>
        public const uint MSG_GAME_AGREE_SCORE_SET = 1048594u;
        /// <summary>
        /// Mapped to MsgGameBegin2 in the static constructor.
        /// </summary>
        public const uint MSG_GAME_BEGIN2 = 1048596u;
        /// <summary>
        /// 麻将通用结算消息
        /// </summary>
        public const uint MSG_MJ_USERHU = 5242881u;
        /// <summary>
        /// 麻将结算显示胡牌信息
        /// </summary>
        public const uint MSG_MJ_HUCARDINFO = 5242882u;

    
        /// <summary>
        /// 换三张一致检查 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_CHANGECARD_CHECK = 5242886u;
        /// <summary>
        /// 客户端相应换三张玩家出牌 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_CHOOSECARD = 5242887u;
        /// <summary>
        /// 展示换三张结果 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_SHOWCHANGECARD = 5242888u;
        /// <summary>
        /// 摇骰子换三张玩家出牌 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_DICECHANGECARD = 5242889u;
        /// <summary>
        /// 换三张的状态  过程  服务端广播
        /// </summary>
        public const uint MSG_HBXLCHMJ_CHANGECARDSTEP = 5242896u;
        /// <summary>
        /// 换三张 选牌消息 以及获取结果 服务端单独发送
        /// </summary>
        public const uint MSG_HBXLCHMJ_CHANGECARDUSERCOMEIN2 = 5242897u;
        /// <summary>
        /// 换牌计时提示  时间间隔1S
        /// </summary>
        public const uint MSG_HBXLCHMJ_LAG = 5242898u;
        /// <summary>
        /// 打牌时候动态计算是否听牌并胡牌 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_CT_PLAYCARD = 5242899u;
        /// <summary>
        /// 动态查听并且广播给大家 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_CT = 5242900u;
        /// <summary>
        /// 拔插查大叫提示 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_PIG = 5242901u;




        /// <summary>
        /// 托管按钮 消息
        /// 为了便于处理托管补充投
        /// </summary>
        public const uint MSG_HBXLCHMJ_TRUST = 5242902u;
        /// <summary>
        /// 自动设置底分
        /// </summary>
        public const uint MSG_GAME_AUTOSETBASESCORE = 5242903u;
        /// <summary>
        /// 【军运会】麻将 剩余牌数
        /// </summary>
        public const uint MSG_GAME_SHOWWALLNUM = 5242904u;
        #region 麻将基础消息

        #region 开局消息(0x01)
        /// <summary>
        /// 发牌消息
        /// </summary>
        public const uint MSG_MJBASE_DEAL_CARDS = 3211265u;
        /// <summary>
        /// 摸牌消息
        /// </summary>
        public const uint MSG_MJBASE_NEW_CARD = 3211267u;
        /// <summary>
        /// 下发骰子 消息 服务端广播客户端
        /// </summary>
        public const uint MSG_MJBASE_DICE = 3211270u;
        #endregion

        #region 风向专区 (0x02 ~ 0x04)
        /// <summary>
        /// 出牌状态处理 用于（补花）标记
        /// </summary>
        public const uint MSG_MJBASE_OPER_FLAGS = 3211271u;
        /// <summary>
        /// 出牌id
        /// </summary>
        public const uint MSG_MJBASE_PLAY_CARDS = 3211272u;
        /// <summary>
        /// 碰牌请求
        /// </summary>
        public const uint MSG_MJBASE_OPER_PENG = 3211274u;
        /// <summary>
        /// 杠牌请求
        /// </summary>
        public const uint MSG_MJBASE_OPER_GANG = 3211275u;
        /// <summary>
        /// 听牌请求
        /// </summary>
        public const uint MSG_MJBASE_OPER_TING = 3211276u;
        /// <summary>
        /// 胡牌请求
        /// </summary>
        public const uint MSG_MJBASE_OPER_HU = 3211277u;
        #endregion

        #region 抢花专区(0x05)
        /// <summary>
        /// 抢牌取消
        /// </summary>
        public const uint MSG_MJBASE_GRAB_CANCEL = 3211278u;
        /// <summary>
        /// 玩家抢花消息
        /// </summary>
        public const uint MSG_MJBASE_PLAY_GRAB = 3211279u;
        #endregion

        #region 收尾专区(0x06)
        /// <summary>
        /// 出牌动作状态 碰1、杠2、胡3（拍麻将用）
        /// </summary>
        public const uint MSG_MJBASE_PLAYCARD_STATE = 3211280u;
        /// <summary>
        /// 牌局输赢消息
        /// </summary>
        public const uint MSG_MJBASE_RST_BASE = 3211281u;
        #endregion

        #region 听牌专区
        /// <summary>
        /// 听牌列表 听牌提示消息
        /// </summary>
        public const uint MSG_MJBASE_TINGLST = 3211282u;
        #endregion

        #region 扩展专区
        /// <summary>
        /// 通用麻将扩展信息消息
        /// </summary>
        public const uint MSG_MJBASE_EXTINFO = 3211283u;
        /// <summary>
        /// 军运会 设置牌堆数量
        /// </summary>
        public const uint MJ_MSGBASE_WALLSET = 3211284u;
        /// <summary>
        /// 通知庄家
        /// </summary>
        public const uint MSG_MJBASE_BANKER    = 3211288u;
        /// <summary>
        /// 消息体为 数据+玩家名字 具体类型 为 MsgMjUserName  
        /// </summary>
        public const uint MSG_MJBASE_USERNAME  = 3211289u;

        /// <summary>
        /// 通知服务器 进行骰子检测，参数 为骰子点数  首次消息盘面
        /// </summary>
        public const uint MSG_MJBASE_PUREDICE  = 3211296u;
        /// <summary>
        /// 军运会切牌 消息
        /// </summary>
        public const uint MSG_MJBASE_CUTWALL   = 3211297u;

        /// <summary>
        /// 军运会启动发牌 消息
        /// </summary>
        public const uint MSG_MJBASE_WALLSTATE = 3211302u;


        #endregion

        #endregion

        #region 对战消息(1048576 = 0x100000)

        /// <summary>
        /// 底分 消息
        /// </summary>
        public const uint MSG_GAME_BASESCORE = 1048581u;

        /// <summary>
        /// 玩家聊天 消息
        /// </summary>
        public const uint MSG_GAME_CHAT = 1048584u;

        /// <summary>
        /// 秒表校准 消息
        /// </summary>
        public const uint MSG_GAME_PING = 1048585u;

        /// <summary>
        /// 游戏状态消息
        /// </summary>
        public const uint MSG_GAME_STATE = 1048586u;

        /// <summary>
        /// 游戏开始
        /// </summary>
        public const uint MSG_GAME_PLAY_BEGIN = 1048587u;

        /// <summary>
        /// 游戏轮次开始 设置 出牌 Idx
        /// </summary>
        public const uint MSG_GAME_SET_TURN = 1048588u;

        /// <summary>
        /// 小结算完成
        /// </summary>
        public const uint MSG_CLIENT_GAME_END_OK = 1048589u;

        /// <summary>
        /// 玩家离开消息
        /// </summary>
        public const uint MSG_GAME_USER_KICK_SELF = 1048595u;
        /// <summary>
        /// 战场玩家信息消息
        /// </summary>
        public const uint MSG_GAME_BASE_INFO2 = 1048598u;
        /// <summary>
        /// 玩家准备消息
        /// </summary>
        public const uint MSG_USER_READY = 1114112u;
        
        /// <summary>
        /// 积分场游戏设置消息
        /// </summary>
        public const uint MSG_GAME_SETTING = 1048578u;
        /// <summary>
        /// 玩家信息消息
        /// </summary>
        public const uint MSG_GAME_BASE_INFO = 1048579u;
        #endregion

        #region 微信麻将(西昌)

        /// <summary>
        /// 换牌飘注集合 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_PIAOVALLST = 5242915u;
        /// <summary>
        /// 玩家选择飘注 消息
        /// </summary>
        public const uint MSG_HBXLCHMJ_PLAYERPIAO = 5242916u;
        #endregion

        /// <summary>
        /// 消息Id和消息类 的关系
        /// </summary>
        static Dictionary<uint, string> MSG_ID_MAP_TYPES = new Dictionary<uint, string>(DictionaryUIntKeyComparer.Instance);
        /// <summary>
        /// Runs once, before any static member is first used, so these defaults exist before
        /// RegisterMsgType or CreateMsgById can run. Each line assigns through the indexer, so a
        /// repeated id keeps the last name written, and a later RegisterMsgType for one of these
        /// ids replaces the default.
        /// </summary>
        static MsgFactory()
        {
            // 初始化 消息Id和消息类 的关系
            MSG_ID_MAP_TYPES[MSG_GAME_BASESCORE] = "Eldeto.Game.MaJiang.Base.MsgBaseScore";
            MSG_ID_MAP_TYPES[MSG_USER_READY] = "Eldeto.Game.MaJiang.Base.MsgUserReady";
            MSG_ID_MAP_TYPES[MSG_GAME_BEGIN2] = "Eldeto.Game.MaJiang.Base.MsgGameBegin2";
            MSG_ID_MAP_TYPES[MSG_GAME_STATE] = "Eldeto.Game.MaJiang.Base.MsgGameState";
            MSG_ID_MAP_TYPES[MSG_MJBASE_BANKER] = "Eldeto.Game.MaJiang.Base.MsgBanker";
            // MsgLag sets its id on the field rather than through the base constructor; the
            // mapping works the same either way.
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_LAG] = "Eldeto.Game.MaJiang.Base.MsgLag";
            //---军运会---
            MSG_ID_MAP_TYPES[MJ_MSGBASE_WALLSET] = "Eldeto.Game.MaJiang.Base.MsgMjGameSetWall";
            // The wall entries map several MJBASE and GAME ids to wall classes; MsgShowWallNum
            // sets this same id in its constructor.
            MSG_ID_MAP_TYPES[MSG_GAME_SHOWWALLNUM] = "Eldeto.Game.MaJiang.Base.MsgShowWallNum";
            MSG_ID_MAP_TYPES[MSG_MJBASE_CUTWALL] = "Eldeto.Game.MaJiang.Base.MsgMjCutWall";
            MSG_ID_MAP_TYPES[MSG_MJBASE_WALLSTATE] = "Eldeto.Game.MaJiang.Base.MsgMjWallState";
            MSG_ID_MAP_TYPES[MSG_MJBASE_DICE] = "Eldeto.Game.MaJiang.Base.MsgMjDice";
            MSG_ID_MAP_TYPES[MSG_MJBASE_DEAL_CARDS] = "Eldeto.Game.MaJiang.Base.MsgMjDealCards";
            MSG_ID_MAP_TYPES[MSG_MJBASE_NEW_CARD] = "Eldeto.Game.MaJiang.Base.MsgMjNewCard";
            // The change-three classes mapped here pass these same ids to the base constructor, so
            // unpacked messages keep the id they arrived with. MSG_HBXLCHMJ_CHANGECARDSTEP has no
            // entry, so MsgChangeCardStep is not created from its id unless it is registered.
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_CHANGECARD_CHECK] = "Eldeto.Game.MaJiang.Base.MsgCheckHandCards";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_CHOOSECARD] = "Eldeto.Game.MaJiang.Base.MsgChooseCards";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_SHOWCHANGECARD] = "Eldeto.Game.MaJiang.Base.MsgShowChangeCard";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_DICECHANGECARD] = "Eldeto.Game.MaJiang.Base.MsgDiceChangeCard";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_CHANGECARDUSERCOMEIN2] = "Eldeto.Game.MaJiang.Base.MsgChangCardUserComeIn2";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_PIG] = "Eldeto.Game.MaJiang.Base.MsgFlowerPig";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_TRUST] = "Eldeto.Game.MaJiang.Base.MsgTrustBtn";
            MSG_ID_MAP_TYPES[MSG_MJBASE_PLAY_CARDS] = "Eldeto.Game.MaJiang.Base.MsgMjPlayCard";
            MSG_ID_MAP_TYPES[MSG_GAME_SET_TURN] = "Eldeto.Game.MaJiang.Base.MsgGameSetTurn";
            MSG_ID_MAP_TYPES[MSG_MJBASE_OPER_FLAGS] = "Eldeto.Game.MaJiang.Base.MsgMjOperFlag";
            MSG_ID_MAP_TYPES[MSG_MJBASE_PLAY_GRAB] = "Eldeto.Game.MaJiang.Base.MsgMjPlayGrab";
            // The operation hu id maps to MsgMjUserHu, a different class from MsgUserHu, which is
            // mapped below for the settlement id.
            MSG_ID_MAP_TYPES[MSG_MJBASE_OPER_HU] = "Eldeto.Game.MaJiang.Base.MsgMjUserHu";
            MSG_ID_MAP_TYPES[MSG_MJBASE_GRAB_CANCEL] = "Eldeto.Game.MaJiang.Base.MsgMjUserCancelGrab";
            MSG_ID_MAP_TYPES[MSG_MJBASE_OPER_TING] = "Eldeto.Game.MaJiang.Base.MsgMjUserTing";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_CT_PLAYCARD] = "Eldeto.Game.MaJiang.Base.MsgChaTingWhenPlayCard";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_CT] = "Eldeto.Game.MaJiang.Base.MsgChaTing";
            MSG_ID_MAP_TYPES[MSG_MJBASE_OPER_PENG] = "Eldeto.Game.MaJiang.Base.MsgMjUserPeng";
            MSG_ID_MAP_TYPES[MSG_MJBASE_OPER_GANG] = "Eldeto.Game.MaJiang.Base.MsgMjUserGang";
            MSG_ID_MAP_TYPES[MSG_MJ_HUCARDINFO] = "Eldeto.Game.MaJiang.Base.MsgHuCardInfo";
            MSG_ID_MAP_TYPES[MSG_MJ_USERHU] = "Eldeto.Game.MaJiang.Base.MsgUserHu";
            // MsgMjGameResult derives from MsgUserHu and shares its body layout, but is created
            // for the result id.
            MSG_ID_MAP_TYPES[MSG_MJBASE_RST_BASE] = "Eldeto.Game.MaJiang.Base.MsgMjGameResult";
            MSG_ID_MAP_TYPES[MSG_CLIENT_GAME_END_OK] = "Eldeto.Game.MaJiang.Base.MsgClientGameEnd";
            MSG_ID_MAP_TYPES[MSG_MJBASE_PLAYCARD_STATE] = "Eldeto.Game.MaJiang.Base.MsgMjPlayCardInfo";
            MSG_ID_MAP_TYPES[MSG_MJBASE_EXTINFO] = "Eldeto.Game.MaJiang.Base.MsgMjExtendInfo";
            // Only the second base-info id has an entry; MSG_GAME_BASE_INFO does not.
            MSG_ID_MAP_TYPES[MSG_GAME_BASE_INFO2] = "Eldeto.Game.MaJiang.Base.MsgGameBaseInfo";

            // The piao classes sit in another folder but in the same namespace, which is all the
            // name lookup needs, as long as they are built into the same assembly.
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_PIAOVALLST] = "Eldeto.Game.MaJiang.Base.PiaoValuesMsg";
            MSG_ID_MAP_TYPES[MSG_HBXLCHMJ_PLAYERPIAO] = "Eldeto.Game.MaJiang.Base.PlayerPiaoMsg";
        }

        /// <summary>
        /// 注册消息
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="typeName"></param>
        public static void RegisterMsgType(uint msgId, string typeName)
        {
            // The indexer adds a new id or replaces the name already stored for it. The name must
            // be namespace-qualified, and without an assembly name it must resolve from this
            // assembly or the core library for CreateMsgById to succeed.
            MSG_ID_MAP_TYPES[msgId] = typeName;
        }

        /// <summary>
        /// Returns a fresh instance on every call; nothing is cached.
        /// </summary>
        public static MsgBase CreateMsgById(uint msgId)
        {
            // An unknown id returns null instead of throwing, and UnPackMsg passes that null on.
            if (!MSG_ID_MAP_TYPES.ContainsKey(msgId))
            {
                return null;
            }
            // Type.GetType with a name but no assembly part searches only the calling assembly and
            // the core library, and returns null when the name is not found;
            // Activator.CreateInstance then throws for the null type.
            Type t = Type.GetType(MSG_ID_MAP_TYPES[msgId]);
            // The mapped type needs a public parameterless constructor and must derive from
            // MsgBase, or the creation or the cast throws.
            return (MsgBase)Activator.CreateInstance(t);
        }

        /// <summary>
        /// Reading the id advances the caller's offset through ref, but the body is parsed with
        /// offset passed by value, so on return the caller's offset points just past the id, not
        /// past the body.
        /// </summary>
        public static MsgBase UnPackMsg(byte[] buff, ref int offset)
        {
            //读取消息Id 
            uint msgId = MsgBase.UnPackMsgId(buff, ref offset);
            //根据消息Id 创建消息
            MsgBase _msgBase = MsgFactory.CreateMsgById(msgId);
            // For an unmapped id the body is left unread and null is returned.
            if (_msgBase != null)
            {
                //解析消息体
                if (!_msgBase.UnPack(buff, offset))
                {
                    // Only a false return from UnPack reaches this; an exception thrown inside
                    // UnPack passes straight through instead.
                    throw new Exception("unpack msg faild");
                }
            }
            // Returns the parsed message, or null when the id had no entry.
            return _msgBase;
        }
    }
}
