/*
 * Runs the shop scene's tab host and static helpers that the tab panels share. Show switches the
 * tab on the live instance, or stores the tab and loads the scene so that Start can apply it.
 * CheckGem and CheckJinQuan gate purchases on balances. GetText fills numbered placeholders in
 * localized shop text. UseShopData and CallUseHandle keep one-shot callbacks per shop type that
 * run when a list arrives.
 */
using System;
using System.Collections.Generic;
using Eldeto.Common;
using LitJson;
using UnityEngine;
using Eldeto.Public.UiShop;

public class UIShop : MonoBehaviour {
    public const string SCENE_NAME = "shop";
    public const string SCENE_ENTITY = "Entity";
    /// <summary>
    /// Set in Awake; the static helpers test it to tell whether the shop scene is loaded.
    /// </summary>
    private static UIShop mSelf;
    /// <summary>
    /// Show writes this before loading the scene so Start opens that tab; it is never reset
    /// afterwards.
    /// </summary>
    private static int StartTabIndex = 0;
    public TabControll TabC;

    public static Dictionary<ENUM_SHOP_TYPE,List<ShopDataHandle>> ShopListHandle = new Dictionary<ENUM_SHOP_TYPE, List<ShopDataHandle>>();

    void Awake() {
        mSelf = this;
        ShopMsgHandle.Init();
    }
    void Start() {
        KeyEvent.Regist(new KeyEvent.ObjectKeyEvent(this.gameObject, KeyCode.Escape, () => {
            EventClickBack();
            return true;
        }));
        this.TabC.Switch(StartTabIndex);
    }
    void EventClickBack() {
        SceneManager.LoadScenes("RoomChoose");
    }
    static public bool CheckGem(int num) {
        // A balance equal to num passes; 50 ingots against a price of 80 returns false and offers
        // to open tab 0.
        if (HallLogic.SelfGoldIngots < num) {
            string text = GetText("buy_add_gem");
            Dialog.Show(text, (isOk) => {
                if (isOk) {
                    UIShop.Show(0);
                }
            }, "确 定", "取 消");
            return false;
        }
        return true;
    }
    static public bool CheckJinQuan(int num) {
        if (HallLogic.SelfGoldPoint < num) {
            string text = GetText("buy_add_jinquan");
            Dialog.ShowOnlyMessage(text);
            return false;
        }
        return true;
    }
    static public void Show(int tab = 0) {
        if (mSelf != null) {
            mSelf.TabC.Switch(tab);
        } else {
            StartTabIndex = tab;
            SceneManager.LoadScenes(SCENE_NAME);
        }
    }
    static public void LoadGemList() {
        if (mSelf != null) {
            ShopWebHandle.Load(GlobalData.GAME_ID,
                3,
                DShop.Singleton.GetCurrentPayType(),
                UIShopGem.SetData);
        }
    }
    static public void UseShopData(ENUM_SHOP_TYPE type, ShopDataHandle func)
    {
        ShopMsgHandle.Init();
        // The Contains check stops the same callback from being queued twice for one type.
        if (!ShopListHandle.ContainsKey(type))
        {
            ShopListHandle[type] = new List<ShopDataHandle>();
        }
        if (!ShopListHandle[type].Contains(func))
        {
            ShopListHandle[type].Add(func);
        }

        ShopMsgHandle.ShopListLoad(type);
        
    }
    static public void CallUseHandle(ENUM_SHOP_TYPE type,UiShopListConfig data)
    {
        if (ShopListHandle.ContainsKey(type))
        {
            foreach (var item in ShopListHandle[type])
            {
                if (item != null)
                {
                    item(data);
                }
            }
            // Clearing after the loop makes each registration fire once, so callers must register
            // again for the next list.
            ShopListHandle[type].Clear();
        }
    }


    static public string GetText(string key, params object[] replace) {
        string str = TextManager.GetLanguageText("Text/shop", key);
        // Arguments (5, "x") turn "{0}" into "5" and "{1}" into "x"; every argument must be
        // non-null because ToString is called on it.
        for (int i = 0; i < replace.Length; i++) {
            str = str.Replace("{" + i + "}", replace[i].ToString());
        }
        return str;
    }
    static public void Log(string str) {
        Debug.LogError(str);
        FileLog.Log("Shop", str);
    }
}
