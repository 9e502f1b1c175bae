namespace Eldeto.Game.Utility.Convert
{
    /// <summary> 以 python pickle 收发的消息体 </summary>
    public interface IPickleDumpLoad
    {
        string Dumps();
        /// <param name="msgStr">消息体文本</param>
        /// <param name="msgBuff">消息体字节</param>
        void Loads(string msgStr, byte[] msgBuff);
    }
}
