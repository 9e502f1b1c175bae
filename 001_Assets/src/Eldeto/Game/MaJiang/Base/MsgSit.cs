/*
 * Defines messages sent around the start of a game: a banker announcement, two requests that carry
 * only an id, and the base-info reply. The reply carries a version, process id, watcher flag and
 * per-seat ready states. Each Pack writes its fields in the order that its UnPack reads them.
 */
using Eldeto.Game.Utility.Convert;

namespace Eldeto.Game.MaJiang.Base
{
    public class MsgGameBegin2 : MsgBase
    {
        private SitDirection m_Banker;
        public MsgGameBegin2() : base (0x100014) {}
        public SitDirection Banker
        {
            get { return m_Banker; } set { m_Banker = value; }
        }
        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<byte>('B', (byte)m_Banker, buff, ref offset);
            return true;
        }

        public override bool UnPack(byte[] buff, int offset)
        {
            m_Banker = (SitDirection)PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            return true;
        }

        public override string ToString()
        {
            return string.Format("[MsgGameBegin2: Banker={0}]", Banker);
        }
    }
    public class MsgGetGameSetting : MsgOnlyIdBase
    {
        public MsgGetGameSetting() : base((uint)MaJiangMsgDef.MSGID_SETTING_GET) 
        { 
            // Besides the id, the constructor sets m_PyNamespace and m_PyClassName, which are
            // inherited from MsgOnlyIdBase. Both requests use the same namespace and differ only
            // in class name.
            m_PyNamespace = "cdata.common.msg.globalmsg";
            m_PyClassName = "GetGameSettingMsg";
        }
    }
    public class MsgGetGameBaseInfo : MsgOnlyIdBase
    {
        public MsgGetGameBaseInfo() : base((uint)MaJiangMsgDef.MSGID_BASEINFO_GET) 
        {
            m_PyNamespace = "cdata.common.msg.globalmsg";
            m_PyClassName = "GetGameBaseInfoMsg";
        }
    }
    public class MsgGameBaseInfo : MsgBase
    {
        private uint m_Version = 0;
        private uint m_ProcID = 0;
        private bool m_IsWatcher = false;
        /// <summary>
        /// Starts as four seats, all not ready. UnPack replaces it with an array sized by the
        /// received list, so its length can differ from four, and an empty list gives a zero-length
        /// array.
        /// </summary>
        private bool[] m_ReadyStates = new bool[4] {false, false, false, false};

        public MsgGameBaseInfo() : base((uint)MaJiangMsgDef.MSGID_BASEINFO_RESP){}

        public override bool Pack(byte[] buff, ref int offset)
        {
            PackUtility.PackInto<uint>('I', m_Version, buff, ref offset);
            PackUtility.PackInto<uint>('I', m_ProcID, buff, ref offset);
            // Bools are packed with the 'B' code, and UnPack reads them back as bytes, treating
            // any non-zero value as true.
            PackUtility.PackInto<bool>('B', m_IsWatcher, buff, ref offset);
            PackUtility.PackList<bool>('B', m_ReadyStates, buff, ref offset);
            return true;
        }
        public override bool UnPack(byte[] buff, int offset)
        {
            m_Version = PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            m_ProcID = PackUtility.UnPackFrom<uint>('I', buff, ref offset);
            var x = PackUtility.UnPackFrom<byte>('B', buff, ref offset);
            m_IsWatcher = (x > 0 ? true : false);
            var readyStates = PackUtility.UnPackList<byte>('B', buff, ref offset);
            m_ReadyStates = new bool[readyStates.Length];
            for (int i = 0; i < readyStates.Length; i++)
            {
                m_ReadyStates[i] = (readyStates[i] > 0 ? true : false);
            }
            return true;
        }
    }
}
