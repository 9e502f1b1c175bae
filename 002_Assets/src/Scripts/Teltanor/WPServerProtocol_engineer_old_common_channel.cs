/*
 * Declares a message whose only field is a single seat byte.
 */
namespace Eldeto.Common
{
    /// <summary>
    /// 桌主离桌
    /// </summary>
    public class WPServer_RoomMaster : BasePacker
    {
        public byte roomStation;
    }
}
