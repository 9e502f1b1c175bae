global using GameState = Eldeto.Game.MaJiang.Base.MjGameStateType;
global using EGameState = Eldeto.Game.MaJiang.Base.MjGameStateType;

namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 牌局状态 (0x10000A 的状态字节), 按牌局先后排序: 调用处用 &lt; &gt; 比较 </summary>
    public enum MjGameStateType : byte
    {
        Inited = 0,
        OffLine,
        Begin,
        GAME_STATE_UI_TIPS_HUA,
        DealBaseCard,
        Change3Cards,
        BankerNewCard,
        PlayCard,
        BeforeCalcScore,
        GameEnd,
        HandleBuGang // HandleMsgGameState 只应用 <= HandleBuGang 的状态 (含 GameEnd); Change3Cards 在 >= BeforeCalcScore 时收起牌堆
    }
}
