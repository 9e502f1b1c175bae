using System;
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgUserReady : MsgBase, IPickleDumpLoad
    {
        public MsgUserReady()
            : base(0x110000u)
        {
        }
        
        private byte m_Idx;
        public byte Idx
        {
            get { return m_Idx; }
            set { m_Idx = value; }
        }

        #region override 父类方法
        public override string ToString()
        {
            return string.Format("[MsgUserReady: Idx={0}]", (SitDirection)m_Idx);
        }
        #endregion

        #region IPickleDumpLoad 成员

        public string Dumps()
        {
            throw new NotImplementedException("this msg is send to client by server, so client not implement");
        }

        public void Loads(string msgStr, byte[] msgBuff)
        {
            Idx = (byte)PickleUtility.ParseIntMember(msgStr, msgBuff, "nIdx");
        }
        #endregion
    }
}
