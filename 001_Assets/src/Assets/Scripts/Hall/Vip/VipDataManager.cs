/*
 * Builds the VIP level table once per process and shares it through static fields. The first Start
 * registers a static message handler and requests the config. The rights packet (3,238) has to
 * arrive before the cards packet (3,239), because each card's rights are looked up in the stored
 * list when the cards arrive. Instances that start after the table exists get their callback at
 * once; earlier ones wait on the static mWaiting event.
 */
using System;
using System.Collections.Generic;
using Eldeto.Common;
using UnityEngine;

// VIP 等级表: 向服务器要 VIP 配置 (3,236), 收齐卡 (3,239) 后交给 OnReceiveVipList; 已有时直接交
public class VipDataManager : MonoBehaviour
{
    // 一个 VIP 等级: 卡和它带的权限
    public class ItemInfo
    {
        public VIPCard Card;
        public List<VIPRight> Rights = new List<VIPRight>();
        public string Name { get { return Card.UnitData.Name; } }
        public string Desc { get { return Card.UnitData.Desc; } }
    }

    public enum RightTypes
    {
        PropDiscount = eVipRightType.ShopDiscountProp,
        JettonDiscount = eVipRightType.ShopDiscountJetton,
    }

    public static ItemInfo[] VipInfoList;
    static List<VIPRight> mRights = new List<VIPRight>();
    static Action<ItemInfo[]> mWaiting;
    public Action<ItemInfo[]> OnReceiveVipList;

    void Start()
    {
        if (VipInfoList != null)
        {
            if (OnReceiveVipList != null) OnReceiveVipList(VipInfoList);
            return;
        }
        // Each waiting instance subscribes here, and OnDestroy unsubscribes it so a destroyed
        // object is not called.
        mWaiting += Receive;
        CommModule.AddStaticUiMsgHandler(HandleMsg);
        CommModule.ReqVIPConfig();
    }

    void OnDestroy()
    {
        mWaiting -= Receive;
    }

    void Receive(ItemInfo[] list)
    {
        if (OnReceiveVipList != null) OnReceiveVipList(list);
    }

    static bool HandleMsg(MsgItem msg)
    {
        if (msg.idMain != 3) return false;
        // Packets with isTail false are ignored; the tail's Items replace the stored rights list.
        if (msg.idSub == 238 && ((WPServer_ConfigVIPRightInfo)msg.msg).isTail)
        {
            mRights = ((WPServer_ConfigVIPRightInfo)msg.msg).Items;
        }
        else if (msg.idSub == 239 && ((WPServer_ConfigVIPCardInfo)msg.msg).isTail)
        {
            var list = new List<ItemInfo>();
            foreach (VIPCard card in ((WPServer_ConfigVIPCardInfo)msg.msg).Items)
            {
                var info = new ItemInfo { Card = card };
                foreach (int id in card.UnitData.VipRight)
                    info.Rights.AddRange(mRights.FindAll(r => r.rightID == id));
                list.Add(info);
            }
            VipInfoList = list.ToArray();
            if (mWaiting != null) mWaiting(VipInfoList);
        }
        // Returns false in every case, so the message still reaches other handlers.
        return false;
    }

    // 折扣 (百分比): 自己的 VIP 等级, 不是 VIP 时第一级的 (显示 VIP 价用)
    public static int GetDiscount(RightTypes type)
    {
        // Returns 100, meaning no discount, until the table arrives, and also when no matching
        // right is found.
        if (VipInfoList == null) return 100;
        foreach (ItemInfo info in VipInfoList)
        {
            // A VIP only checks its own card; a non-VIP takes the first card in the list that has
            // the right.
            if (HallLogic.IsVip && info.Card.cardID != HallLogic.VipId) continue;
            VIPRight right = info.Rights.Find(r => r.rightType == (int)type);
            if (right != null) return right.valnum;
        }
        return 100;
    }

    // 头像上的 VIP 标志 (是 VIP 时显示)
    public static void LoadVipAvatar(Transform parent, int size, Vector3 pos, int depth)
    {
        Transform old = parent.Find("VipAvatar");
        GameObject go = old != null ? old.gameObject : new GameObject("VipAvatar");
        go.transform.parent = parent;
        go.transform.localPosition = pos;
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite == null) sprite = go.AddComponent<UISprite>();
        sprite.spriteName = "vip_avatar";
        sprite.width = sprite.height = size;
        sprite.depth = depth;
        // The sprite is built or reused either way and shown only for VIPs.
        go.SetActive(HallLogic.IsVip);
    }
}
