namespace Eldeto.Game.MaJiang.Base
{
    public enum MjUICardType : byte
    {
        NULL = 59,    //无牌
        WAN_1 = 0,    //一万
        WAN_2 = 1,    //二万
        WAN_3 = 2,    //三万
        WAN_4 = 3,    //四万
        WAN_5 = 4,    //五万
        WAN_6 = 5,    //六万
        WAN_7 = 6,    //七万
        WAN_8 = 7,    //八万
        WAN_9 = 8,    //九万

        TIAO_1 = 10,   //一条
        TIAO_2 = 11,   //二条
        TIAO_3 = 12,   //三条
        TIAO_4 = 13,   //四条
        TIAO_5 = 14,   //五条
        TIAO_6 = 15,   //六条
        TIAO_7 = 16,   //七条
        TIAO_8 = 17,   //八条
        TIAO_9 = 18,   //九条

        TONG_1 = 20,   //一筒
        TONG_2 = 21,   //二筒
        TONG_3 = 22,   //三筒
        TONG_4 = 23,   //四筒
        TONG_5 = 24,   //五筒
        TONG_6 = 25,   //六筒
        TONG_7 = 26,   //七筒
        TONG_8 = 27,   //八筒
        TONG_9 = 28,   //九筒

        EAST = 30,     //东
        SOUTH = 31,    //南
        WEST = 32,     //西
        NORTH = 33,    //北
        ZHONG = 34,    //中
        FA = 35,       //发
        BAIBAN = 36,   //白板
        DABAI = 37,    //大白，赖子牌
        BAIDA = 38,    //白搭

        MEIHUA = 40,   //花牌，美
        LANHUA = 41,   //花牌，兰
        ZHUHUA = 42,   //花牌，竹
        JUHUA = 43,    //花牌，菊
        CHUN = 44,   //花牌，春
        XIA = 45,      //花牌，夏
        QOU = 46,      //花牌，秋
        DONG = 47,     //花牌，东
        CAISHEN = 48,     //花牌 财神

        PEN = 50,    //脸牌，盆
        MAO = 51,    //脸牌，卯
        SHU = 52,    //脸牌，鼠

        BACK = 53,   //无牌，背面牌,发牌时其他人牌背面
        NULL_0 = 54,   //无牌
        NULL_1 = 55,   //无牌
        NULL_2 = 56,   //无牌
        NULL_3 = 57,   //无牌
        MARK = 58,     //方位数字牌          
    }
    #region 麻将 --useType 用户状态 Model
    public enum MjUserStateType : byte
    {
        UNKNOW = 0,  // 用户状态未知，表现为空位
        LEAVE = 1,
        NORMAL = 2,     // 用户正常坐着
        CUTTING = 3,     // 改牌
        PLAYING = 4,     // 用户参与游戏
        PLAYEND = 5,     // 牌局结束
        GAMEEND = 6,     // 整局结束
        USERDEFINE = 7,     // 自定义状态
    }
    #endregion 麻将 --useType 用户状态 Model

    public enum SitDirection : byte
    {
        East = 0,   // 东
        South = 1,
        West = 2,
        North = 3
    }

    public enum PengGangType : byte
    {
        peng = 0,    // 碰
        mingGang = 1,    // 明杠
        anGang = 2,      // 暗杠
        buGang = 3,// 补杠
    }

    /// <summary>
    /// UI上4个方位，主玩家为下，对面位置的其他玩家为上(逆时针方向 ↓ ← ↑ → 为相对方向)
    /// </summary>
    public enum Orientation : byte
    {
        Self = 0,   //自己
        Right = 1,
        Against = 2,  // 对手
        Left = 3
    }
}
