/*
 * Routes award-room network traffic. Outgoing requests go through SendMsg: the award list, an
 * award claim, and a refresh of user currency. Incoming replies are filtered by main id and
 * dispatched by sub id through a handler table that is built on first use. recive must run before
 * any reply can be handled, because it fills that table and registers receiveMsg with CommModule.
 * The list reply rebuilds AwardRoom.AwardList and the badge count, then asks UIAwardRoomList to
 * redraw. A successful claim reply shows a tip and asks for the list again, so the display is
 * refreshed by a second round trip rather than edited locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Common;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    public class AwardMsg
    {
        private const byte MAIN_ID = 7;		//main_id

        private delegate bool MsgHandle(object obj);
        /// <summary>
        /// Only Init fills this table, and recive runs Init before it registers receiveMsg, so the
        /// lookup in receiveMsg never sees a null table.
        /// </summary>
        private static Dictionary<byte, MsgHandle> mMap = null;
        private static void Init()
        {
            mMap = new Dictionary<byte, MsgHandle>();
            mMap[55] = MATCH_MSG_AWARDROOM_LIST_RESP;
            mMap[47] = MATCH_MSG_AWARDROOM_PICKUP_RESP;
        }
        /// <summary>
        /// 接收消息
        /// </summary>
        public static void recive()
        {
            // Builds the table once; later calls reuse the same table.
            if (mMap == null) { Init(); }
            CommModule.AddStaticUiMsgHandler(receiveMsg);
        }
        private static bool receiveMsg(MsgItem msg)
        {
            // Returns false without logging for a message with another main id or a sub id missing
            // from the table; otherwise it returns whatever the handler returns.
            if (msg.idMain != MAIN_ID || !mMap.ContainsKey(msg.idSub))
            {
                return false;
            }
            AwardRoom.Log("Receive Msg:MainId=" + msg.idMain + ",SubId=" + msg.idSub + ",Type=" + msg.msg.GetType().Name + ",Data=" + msg.msg);
            return mMap[msg.idSub](msg.msg);
        }

        /// <summary>
        /// 列表返回
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool MATCH_MSG_AWARDROOM_LIST_RESP(object obj)
        {
            // The flag is set as soon as any list reply arrives, including one with no items.
            AwardRoom.IsLoadAwardList = true;

            MatchSvr_AwardRoom_List_Resp2 msg = (MatchSvr_AwardRoom_List_Resp2)obj;
            List<AwardItem> notReceiveList = new List<AwardItem>();	//未领取的
            List<AwardItem> receiveList = new List<AwardItem>();	//已领取的
            foreach (AwardRoom_Unit2 item in msg.Items)
            {
                AwardItem data = new AwardItem();
                data.id = item.id;
                data.name = item.Name;
                data.info = item.Desc;
                data.url = item.UrlPic;
                // Any aType other than 8 or 9 falls to COIN, which the list screen claims directly
                // by id.
                switch (item.aType)
                {
                    case 8:		//物品
                        data.getWay = GetWayType.GOODS;
                        break;
                    case 9:		//虚拟材料
                        data.getWay = GetWayType.VIRTUAL;
                        break;
                    default:	//金币
                        data.getWay = GetWayType.COIN;
                        break;
                }

                // Only status 1 counts as claimed; every other status value goes into the
                // unclaimed list.
                data.receive = (item.status == 1);
                if (data.receive)
                {
                    receiveList.Add(data);
                }
                else
                {
                    notReceiveList.Add(data);
                }
            }

            // The badge counts only unclaimed items, taken before the two lists are merged.
            AwardRoom.UpdateAwardNum(notReceiveList.Count);	//设置未领取奖品数量

            // Unclaimed items come first and claimed ones after, each keeping server order: items
            // A, B, C with statuses 1, 0, 0 give a count of 2 and the list B, C, A.
            notReceiveList.AddRange(receiveList);
            AwardRoom.AwardList = notReceiveList;
            // The redraw only takes effect once the list screen has started; before that, its
            // Start reads the new AwardList itself.
            UIAwardRoomList.ReLoadUI();
            return true;
        }

        /// <summary>
        /// 领取结果返回
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool MATCH_MSG_AWARDROOM_PICKUP_RESP(object obj)
        {
            MatchSvr_AwardRoom_PickUp_Resp msg = (MatchSvr_AwardRoom_PickUp_Resp)obj;
            // A result of 0 is success; any other value is shown to the user in parentheses after
            // the failure text.
            if (msg.result == 0)
            {
                //成功
                string tip = AwardRoom.GetText("get_award_success");
                // A card number longer than one character switches the success text to the card
                // variant.
                if (msg.CardNum.Length > 1)
                {
                    AwardRoom.Log("InsertMessage : Card received");
                    tip = AwardRoom.GetText("get_award_success_card");
                }

                // Inside the award room a short pop message is enough; from any other scene, a
                // dialog opens and its callback loads the award room whichever button is pressed.
                if (Application.loadedLevelName == "AwardRoom")
                {
                    PopMessageUtil.showPopMessage(tip, 1);
                }
                else
                {
                    Dialog.Show(tip, (isOk) =>
                    {
                        SceneManager.LoadScenes("AwardRoom");
                    }, true);
                }

                //刷新列表
                SEND_MSG_AWARDROOM_REQ();
            }
            else
            {
                //失败
                Dialog.Show(AwardRoom.GetText("get_award_fail") + "(" + msg.result + ")", (isOk) =>
                {

                }, true);
            }
            return true;
        }
        //**********************************************
        //**********************************************
        //发送消息
        public static void SendMsg(object msg)
        {			//发送消息
            // Hands the message to CommModule first, then logs its type name and its ToString
            // text.
            CommModule.SendMsg(msg);		//发送消息
            AwardRoom.Log("Send Msg:Type=" + msg.GetType().Name + ",Data=" + msg);
        }
        /// <summary>
        /// 列表请求
        /// </summary>
        public static void SEND_MSG_AWARDROOM_REQ()
        {
            // The user id and game id are cast to the widths this request's constructor takes, and
            // the trailing 0 is passed as it is.
            MatchSvr_AwardRoom_Req2 msg = new MatchSvr_AwardRoom_Req2((uint)GlobalData.CurrentUser.Uid, (int)GlobalData.GAME_ID, 0);
            SendMsg(msg);
        }

        /// <summary>
        /// 带参数领取
        /// </summary>
        /// <param name="id"></param>
        public static void SEND_MSG_AWARDROOM_PICKUP(long id, int param = 0)
        {
            MatchSvr_AwardRoom_PickUp msg = new MatchSvr_AwardRoom_PickUp((uint)GlobalData.CurrentUser.Uid, id, (int)GlobalData.GAME_ID, param);
            SendMsg(msg);
        }

        /// <summary>
        /// 领取实物
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="tel"></param>
        /// <param name="address"></param>
        public static void SEND_MSG_AWARDROOM_PICKUP_BAG(long id, string name, long tel, string address)
        {
            // The phone number is sent as its decimal string; the charge screen also comes through
            // here, with an empty name and address.
            MatchSvr_AwardRoom_PickUp_bag msg = new MatchSvr_AwardRoom_PickUp_bag((uint)GlobalData.CurrentUser.Uid, id, (int)GlobalData.GAME_ID, tel.ToString(), name, address);
            SendMsg(msg);
        }

        /// <summary>
        /// 请求更新用户金币等信息
        /// </summary>
        public static void SEND_UPDATE_USER_DATA()
        {
            // Takes the user id from HallLogic and the game id from Pub, not from GlobalData as
            // the award requests do.
            CommModule.GetScoreHonorGoldpoint(HallLogic.m_selfinfo.dwUserID, Pub.GAME_ID);
        }
    }
}
