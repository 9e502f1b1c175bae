/*
 * Three tile-swap directions stored as a byte: Against is 0, ClockWise 1 and AntiClockWise 2.
 */
namespace Eldeto.Game.MaJiang.Base
{
    /// <summary> 换三张方向 </summary>
    public enum Change3Types : byte
    {
        Against,
        ClockWise,
        AntiClockWise
    }
}
