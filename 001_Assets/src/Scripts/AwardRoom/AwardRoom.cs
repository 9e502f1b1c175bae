/*
 * Holds the award room's shared static state and the entry points other modules call. Show and
 * SetAwardNum both register the message handler and request the award list. The reply, handled in
 * AwardMsg, fills AwardList, sets IsLoadAwardList and passes the unclaimed count back through
 * UpdateAwardNum. That count is cached, so a badge object attached later through SetAwardNum shows
 * the last known value at once. All text lookups read the same language table, and all logging
 * goes to one file log under a single tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Eldeto.Game.PublicModule.AwardRoom
{
    /// <summary>
    /// 对外的接口
    /// </summary>
    public class AwardRoom
    {
        /// <summary>
        /// show the list
        /// </summary>
        public static void Show()
        {
            AwardMsg.recive();		//资源注册消息接收
            // The request goes out before the scene loads, so the reply can arrive before or after
            // the list screen's Start; the list screen covers both cases by reading AwardList in
            // Start and redrawing on ReLoadUI.
            AwardMsg.SEND_MSG_AWARDROOM_REQ();
            SceneManager.LoadScenes("AwardRoom");
        }
        /// <summary>
        /// 注册返回函数
        /// </summary>
        /// <param name="func"></param>
        public static void RegistBackFunc(AwardDelegate func)
        {
            // When set, the list screen's back button calls this function instead of loading the
            // room selection scene.
            UIAwardRoomList.BackFunc = func;
        }
        //*********************************************
        //*********************************************
        //外部的公用接口

        /// <summary>
        /// 获取显示文本
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetText(string key)
        {
            return TextManager.GetLanguageText("Text/AwardRoom", key);
        }
        public static void SetText(GameObject obj, string key)
        {
            UILabel label = obj.GetComponent<UILabel>();
            // Objects without a UILabel are left unchanged.
            if (label != null) { label.text = GetText(key); }
        }

        /// <summary>
        /// 检查进入用的
        /// </summary>
        /// <returns></returns>
        public static bool CheckIsComeIn()
        {
            // True in either the award list scene or the goods form scene.
            return Application.loadedLevelName == "AwardRoom" || Application.loadedLevelName == "AwardGetGoods";
        }

        public static bool IsLoadAwardList = false;
        /// <summary>
        /// 奖励列表
        /// </summary>
        public static List<AwardItem> AwardList = new List<AwardItem>();

        //*********************************************
        //*********************************************
        private static GameObject mUIAwardNumObj;
        /// <summary>
        /// Last count received, kept even while no badge object is attached.
        /// </summary>
        private static int mAwardNum = 0;
        /// <summary>
        /// 设置奖品数量
        /// </summary>
        public static void SetAwardNum(GameObject obj)
        {
            Log("SetAwardNum Obj=" + obj);
            mUIAwardNumObj = obj;
            // Shows the cached count immediately, before the fresh list reply updates it.
            UpdateAwardNum(mAwardNum);
            AwardMsg.recive();
            AwardMsg.SEND_MSG_AWARDROOM_REQ();
        }
        /// <summary>
        /// 更新奖品数量
        /// </summary>
        /// <param name="num"></param>
        public static void UpdateAwardNum(int num)
        {
            Log("UpdateAwardNum num=" + num + ",Obj=" + mUIAwardNumObj);
            mAwardNum = num;
            if (mUIAwardNumObj != null)
            {
                // A count of zero or less hides the badge; the label is searched among the
                // children, so it may sit below the badge root.
                mUIAwardNumObj.SetActive(num > 0);
                UILabel label = mUIAwardNumObj.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = num.ToString();
                }
            }
        }

        /// <summary>
        /// 通过id获取奖品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static AwardItem GetAwardItemById(long id)
        {
            foreach (AwardItem item in AwardList)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
            // When no item matches, returns a new item with id 0 instead of null, so callers test
            // the id rather than the reference.
            AwardItem error = new AwardItem();
            error.id = 0;
            return error;
        }

        //*******************************************
        //*******************************************
        /// <summary>
        /// Log打印
        /// </summary>
        /// <param name="log"></param>
        public static void Log(string log)
        {
            FileLog.Log("AwardRoom", log);
        }
    }
}
