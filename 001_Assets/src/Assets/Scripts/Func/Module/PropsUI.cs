/*
 * Response types for item operations, each implementing PropsRepData. type() reports which
 * operation a response belongs to, and MsgToObj fills the fields from a server message object and
 * returns the same instance, ready to pass to Props.CallUi. MsgToObj casts its argument directly
 * to the expected message class, so handing it another message type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using CSslCliNetWork;
using Eldeto.Common;
using System.Net.Sockets;


    /// <summary>
    /// Fills a sender's chosen face icon from a WPServer_SayIcon message.
    /// </summary>
    public class PropsRepFace : PropsRepData
    {
        public UInt32 uid;			//发送者
        public Int32 iconmainid;				//大表情图标ID
        public Int32 iconsubid;				//小表情图标ID
        
        public PropsOpType type()
        {
            return PropsOpType.FacePackRep;
        }
        public PropsRepData MsgToObj(object obj)
        {
            WPServer_SayIcon msg = (WPServer_SayIcon)obj;
            uid = msg.dwUserID;
            iconmainid = msg.iIconMainID;
            iconsubid = msg.iIconSubID;
            return this;
        }
    }

    /// <summary>
    /// Result of a kick request; targetid identifies the user it was aimed at.
    /// </summary>
    public class PropsRepKick : PropsRepData
    {
        public UInt32 targetid;
        public Int32 result; //处理结果(0踢人成功; 1踢人失败; 2需道具; 3道具不足; 4房间里不存在该玩家)
        public PropsOpType type()
        {
            return PropsOpType.KickUserRep;
        }
        public PropsRepData MsgToObj(object obj)
        {
            var msg = (WPServer_ItemKickUserResp)obj;
            targetid = msg.iTargetUserID;
            result = msg.iResult;
            return this;
        }

    }

    /// <summary>
    /// Carries the id and raw reason code of a user leaving the room.
    /// </summary>
    public class PropsRepLeftRoom : PropsRepData
    {
        public uint uid;
        public int reason;
        public PropsOpType type()
        {
            return PropsOpType.UserLeftRomm;
        }
        public PropsRepData MsgToObj(object obj)
        {

            var msg = (WP_WPServer_UserLeftRoomEx)obj;
            uid = msg.dwUserID;
            reason = msg.iReason;

            return this;
        }
    }

    /// <summary>
    /// result is copied as received from WPServer_UseItemResp without interpretation here.
    /// </summary>
    public class PropsRepUseResult : PropsRepData
    {
        public int itemid;
        public int result;
        public PropsOpType type()
        {
            return PropsOpType.UseItemRep;
        }
        public PropsRepData MsgToObj(object obj)
        {

            var msg = (WPServer_UseItemResp)obj;
            itemid = msg.iItemID;
            result = msg.iResult;
            return this;
        }
    }


    /// <summary>
    /// Bag update with a count, a description text and the changed items.
    /// </summary>
    public class PropsRepBagUPdate : PropsRepData
    {
        public int UpdateNum;
        public string Description;
        public List<ItemUpdateData> Items;
        public PropsOpType type()
        {
            return PropsOpType.UpdateBag;
        }
        public PropsRepData MsgToObj(object obj)
        {

            var msg = (WPServer_ItembagUpdate)obj;
            UpdateNum = msg.iUpdateNum;
            Description = msg.Description;
            // The list is shared with the message rather than copied, so later changes to either
            // are seen by both.
            Items = msg.Items;
            return this;
        }
    }

    /// <summary>
    /// Outcome of an action one user aimed at another, with a success flag.
    /// </summary>
    public class PropsRepSayAction : PropsRepData
    {
        public uint Who;
        public uint Target;
        public bool Success;
        public ENUM_ACTION Action;
        public PropsOpType type()
        {
            return PropsOpType.SayActionRep;
        }
        public PropsRepData MsgToObj(object obj)
        {
            var msg = (WPServer_SayActionResult)obj;
            Who = msg.dwWho;
            Target = msg.dwTarget;
            Success = msg.Success;
            Action = msg.ActionType;
            return this;
        }
    }
