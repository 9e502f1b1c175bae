/*
 * Defines the messages for fetching server-side XML configuration and for checking its version. A
 * request names the config type, and the server answers with a series of packets flagged as head,
 * body or tail, each carrying an item count and a 1024-byte block holding 900-byte
 * GamePeripheralInfo text chunks. HeadBodyTail<T> collects items from the head packet through the
 * tail packet in a static list shared by all instances of the same T. It then copies that list
 * into the tail packet, whose Xml joins the chunks in arrival order. The version check is a plain
 * request and reply made of ints.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Eldeto.Common
{   
    public class WPServer_GamePeripheral_Info_Req : BasePacker
    {
        /// <summary>
        /// Eight 4-byte values: 8 × 4 = 32.
        /// </summary>
        public const int _SIZE = 32;
        public uint userId;
        public int gameId;
        public int gameVersion;
        public int dataType;
        public int iUserData0;
        public int iUserData1;
        public int iUserData2;
        public int iUserData3;

        protected override void packMsgBody()
        {
            packField(userId);
            packField(gameId);
            packField(gameVersion);
            packField(dataType);
            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
        }

        /// <summary>
        /// Typed view over dataType; the constructor takes the raw int instead.
        /// </summary>
        public SvrXmlConfigType ConfigType
        {
            get { return (SvrXmlConfigType)dataType; }
            set { dataType = (int)value; }
        }

        // ----------------------------------------------------------------------------------

        public WPServer_GamePeripheral_Info_Req(uint userId, int gameId, int gameVersion, int dataType)
        {
            // The four reserved words are not set here and keep their default of 0.
            this.userId = userId;
            this.gameId = gameId;
            this.gameVersion = gameVersion;
            this.dataType = dataType;
        }


        // ----------------------------------------------------------------------------------

        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}, gameVersion={3}, dataType={4}({5}), data={6}/{7}/{8}/{9}",
                base.ToString(), userId, gameId, gameVersion, dataType, ConfigType, iUserData0, iUserData1, iUserData2, iUserData3);
        } 
    }

    public class GamePeripheralInfo : BasePacker, ISelfSize
    {
        /// <summary>
        /// The whole item is one 900-byte text buffer, so one item fits in the 1024-byte block of a
        /// response packet.
        /// </summary>
        public const int _SIZE = 900;

        byte[] strXml = new byte[900];

        public int GetSize()
        {
            return _SIZE;
        }
        public string Xml
        {
            get
            {
                return strXml.Utf8BytesToUtf8String();
            }
        }

        protected override void unpackMsgBody()
        {
            unpackField(strXml);
        }

        public override string ToString()
        {
            // Prints the decoded string's character count in brackets before the text itself.
            return string.Format("{0}: xml=[{1}]{2}", base.ToString(),
                Xml.Length, Xml);
        }

    }

    public abstract class CHeadBodyTail : BasePacker
    {
        /// <summary>
        /// The bits can combine; for example, 0x0A marks a packet that is both head and tail.
        /// </summary>
        public byte flag; // 00H=非H/B/T, 02H=H, 04H=B, 08H=T的数据
        /// <summary>
        /// Number of items in this packet's buffer; it is passed to ItemsHelper as the count.
        /// </summary>
        public byte bNum; // 当前包内的条目个数
        protected bool isHead { get { return (flag & 0x02) != 0; } }
        protected bool isBody { get { return (flag & 0x04) != 0; } }
        public bool isTail { get { return (flag & 0x08) != 0; } }

        //---------------------------------------------------------

        public bool IsBegin { get { return this.isHead; } } // 开始包
        public bool IsMiddle { get { return this.isBody; } } // 中间包
        public bool IsEnd { get { return this.isTail; } } // 结束包

        /// <summary>
        /// 0x0e is the head, body and tail bits together, and it is returned whatever flag holds.
        /// </summary>
        public byte byState { get { return 0x0e; } } // 查询式应答协议总是返回成功
        /// <summary>
        /// Does nothing here; HeadBodyTail&lt;T&gt; overrides it to collect the parsed items.
        /// </summary>
        public virtual void RefreshItems()
        {
            // 留给下面泛型子类引用
        }

        /// <summary>
        /// Raw item block, filled by the derived class's unpackMsgBody and parsed on demand.
        /// </summary>
        protected byte[] buff = new byte[1024];
    }

    public abstract class HeadBodyTail<T> : CHeadBodyTail
    {
        /// <summary>
        /// Keeps RefreshItems from appending this packet's items to the shared list more than once.
        /// </summary>
        bool isGenerated = false;

        /// <summary>
        /// Static, so one list is shared by every instance of the same closed type, such as all
        /// HeadBodyTail&lt;GamePeripheralInfo&gt; packets; this lets consecutive packets add to one
        /// collection.
        /// </summary>
        static List<T> msItems = new List<T>();
        /// <summary>
        /// Packets have to be refreshed in arrival order: the head clears the shared list, every
        /// packet appends its bNum items once, and the tail copies the accumulated list into its
        /// own mItems. A packet flagged both head and tail (0x0A) clears, appends and copies in a
        /// single call.
        /// </summary>
        public override void RefreshItems()
        {
            lock (this)
            {
                if (isGenerated)
                {
                    return;
                }

                if (isHead)
                {
                    msItems.Clear();
                    isGenerated = false;
                }
                msItems.AddRange(ItemsHelper.GetItemsWithCntVar<T>(bNum, buff, 1024));
                if (isTail)
                {
                    mItems.AddRange(msItems);
                }
                isGenerated = true;
            }
        }

        /// <summary>
        /// Filled only when a tail packet refreshes; for head and body packets it stays empty.
        /// </summary>
        private List<T> mItems = new List<T>();
        /// <summary>
        /// Runs RefreshItems before returning mItems, so the first read of Items on a packet is
        /// what adds that packet's items to the shared list.
        /// </summary>
        public List<T> Items
        {
            get
            {
                List<T> list;
                lock (this)
                {
                    RefreshItems();
                    list = mItems != null ? mItems : msItems;
                }
                return list;
            }
        }
        //---------------------------------------------------------

        public override string ToString()
        {
            // Reading Items here also runs RefreshItems, so formatting a packet counts as
            // processing it in the sequence.
            return FmtHelper.ToString<T>(string.Format("{0}: flag=0x{1:X2}({2}|{3}|{4}), cnt={5}/{6}",
                base.ToString(), flag,
                isHead ? "H" : ".", isBody ? "B" : ".", isTail ? "T" : ".",
                bNum, Items.Count),
            Items, this.isTail);
        }
    }


    public class WPServer_GamePeripheral_Info_Resp : HeadBodyTail<GamePeripheralInfo>
    {
        /// <summary>
        /// Two flag bytes, six ints (24) and the 1024-byte buffer: 2 + 24 + 1024 = 1050.
        /// </summary>
        public const int _SIZE = 1050;

        public int dataType;
        public int dataServer;
        public int iUserData0;
        public int iUserData1;
        public int iUserData2;
        public int iUserData3;

        /// <summary>
        /// flag and bNum come first; the base class later uses them to decide how to parse buff.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref flag);
            unpackField(ref bNum);
            unpackField(ref dataType);
            unpackField(ref dataServer);
            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            unpackField(ref iUserData3);
            unpackField(buff);
        }

        /// <summary>
        /// Joins each collected chunk's text in list order; on a head or body packet Items is
        /// empty, so this returns an empty string.
        /// </summary>
        public string Xml
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (GamePeripheralInfo item in Items)
                {
                    builder.Append(item.Xml);
                }
                return builder.ToString();
            }
        }

        public SvrXmlConfigType ConfigType
        {
            get { return (SvrXmlConfigType)dataType; }
        }

        public override string ToString()
        {
            return string.Format("{0}: dataType={1}({2}), dataServer={3}, iUserData0={4}, iUserData1={5}, iUserData2={6}, iUserData3={7}",
                base.ToString(), dataType, ConfigType, dataServer, iUserData0, iUserData1, iUserData2, iUserData3);
        }

    }

    public class WPServer_Game_Check_Common_Version_Info_Req : BasePacker
    {
        /// <summary>
        /// Nine 4-byte values: 9 × 4 = 36.
        /// </summary>
        public const int _SIZE = 36;

        public uint userId;
        public int gameId;
        public int gameVersion;
        public int dataType;
        public int dataClient;
        
        public int iUserData0; 
        public int iUserData1; 
        public int iUserData2; 
        public int iUserData3; 

        public WPServer_Game_Check_Common_Version_Info_Req(uint userId, int gameId, int gameVersion, int dataType, int dataClient, 
            int iUserData0 = 0, 
            int iUserData1 = 0,
            int iUserData2 = 0,
            int iUserData3 = 0)
        {
            // Any reserved words not passed to the constructor default to 0.
            this.userId = userId;
            this.gameId = gameId;
            this.gameVersion = gameVersion;
            this.dataType = dataType;

            this.dataClient = dataClient;
            this.iUserData0 = iUserData0;
            this.iUserData1 = iUserData1;
            this.iUserData2 = iUserData2;
            this.iUserData3 = iUserData3;
        }

        /// <summary>
        /// dataClient is packed between dataType and the reserved words.
        /// </summary>
        protected override void packMsgBody()
        {
            packField(userId);
            packField(gameId);
            packField(gameVersion);
            packField(dataType);
            packField(dataClient);

            packField(iUserData0);
            packField(iUserData1);
            packField(iUserData2);
            packField(iUserData3);
        }

        public SvrXmlConfigType ConfigType
        {
            get { return (SvrXmlConfigType)dataType; }
            set { dataType = (int)value; }
        }

        // ----------------------------------------------------------------------------------
        public override string ToString()
        {
            return string.Format("{0}: userId={1}, gameId={2}, gameVersion={3}, dataType={4}({5}), dataClient={6}, iUserData0={7}, iUserData1={8}, iUserData2={9}, iUserData3={10}",
                base.ToString(), userId, gameId, gameVersion, dataType, ConfigType, dataClient, iUserData0, iUserData1, iUserData2, iUserData3);
        }
    }

    public class WPServer_Game_Check_Common_Version_Info_Resp : BasePacker
    {
        /// <summary>
        /// Seven ints: 7 × 4 = 28.
        /// </summary>
        public const int _SIZE = 28;

        public int dataClient;
        public int dataType;
        public int dataServer;

        public int iUserData0;
        public int iUserData1;
        public int iUserData2;
        public int iUserData3;
        
        /// <summary>
        /// The order differs from the request: dataClient comes before dataType here.
        /// </summary>
        protected override void unpackMsgBody()
        {
            unpackField(ref dataClient);
            unpackField(ref dataType);
            unpackField(ref dataServer);

            unpackField(ref iUserData0);
            unpackField(ref iUserData1);
            unpackField(ref iUserData2);
            unpackField(ref iUserData3);
        }

        public SvrXmlConfigType ConfigType
        {
            get { return (SvrXmlConfigType)dataType; }
        }

        public override string ToString()
        {
            return string.Format("{0}: dataClient={1}, dataType={2},  dataServer={3}, iUserData0={4}, iUserData1={5}, iUserData2={6}, iUserData3={7}",
                base.ToString(), dataClient, dataType, dataServer, iUserData0, iUserData1, iUserData2, iUserData3);
        }

    }




}
