/*
 * Request types for item operations, each implementing PropsReqData. The caller sets the public
 * fields, and Props.use calls ObjToMsg to build the matching server message and hands it to
 * PropsMsgSend.Send; type() names the operation the request belongs to.
 */
using System;
using CSslCliNetWork;
using Eldeto.Common;
using System.Net.Sockets;



    /// <summary>
    /// Both icon ids are sent as set; unset fields go out as 0.
    /// </summary>
    public class PropsReqFace : PropsReqData 
    {
        public Int32 iconmainid;				//大表情图标ID
        public Int32 iconsubid;				//小表情图标ID

        public PropsOpType type()
        {
            return PropsOpType.FacePackReq;
        }
        public object ObjToMsg()
        {
            return new WPServer_SayIconReq { iIconMainID = iconmainid, iIconSubID = iconsubid };
        }
    }

    public class PropsReqKick : PropsReqData
    {
        public UInt32 targetid;
        /// <summary>
        /// Passed through to iReserved unchanged.
        /// </summary>
        public Int32 reserved;

        public PropsOpType type()
        {
            return PropsOpType.KickuserReq;
        }
        public object ObjToMsg()
        {
            return new WPServer_ItemKickUserReq { iTargetUserID = targetid, iReserved = reserved};
        }
    }

    /// <summary>
    /// param1 and param2 are forwarded without checks; their meaning depends on the item.
    /// </summary>
    public class PropsReqUseItem : PropsReqData
    {
        public Int32 itemid;
        public Int32 param1;
        public Int32 param2;
        public PropsOpType type()
        {
            return PropsOpType.UseItemReq;
        }
        public object ObjToMsg()
        {
            return new WPServer_UseItemReq { iItemID = itemid, iParam1 = param1, iParam2 = param2 };
        }
    }

    public class PropsReqSayAction : PropsReqData
    {
        public UInt32 dwWho;				//发送者
        public UInt32 dwTarget;				//接收者
        public ENUM_ACTION Action;		    //动作
        public Int32 iParam;					//动作参数
        /// <summary>
        /// iParam is not set here and stays 0 unless assigned before sending.
        /// </summary>
        public PropsReqSayAction(uint who, uint target, ENUM_ACTION action)
        {
            this.dwWho = who;
            this.dwTarget = target;
            this.Action = action;
        }

        public PropsOpType type()
        {
            return PropsOpType.SayActionReq;
        }
        public object ObjToMsg()
        {
            // The action enum is sent as its int value.
            return new WPServer_SayAction { dwWho = dwWho, dwTarget = dwTarget, iAction = (int)Action, iParam = iParam };
        }
    }
