namespace Eldeto.Common
{
    /// <summary> 任务步骤: 不发送, 只等待给出的应答 (没有时为空步骤). </summary>
    public class CmdNull
    {
        public Pub.TMsgIds[] acks;

        public CmdNull(params Pub.TMsgIds[] acks)
        {
            this.acks = acks ?? new Pub.TMsgIds[0];
        }
    }
}
