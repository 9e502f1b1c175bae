/*
 * Shows the player's props from Props.MyProps in two NGUI tables, in use and not in use, each over
 * a grid of background slots. A detail panel holds a single button that buys, uses or exchanges
 * the selected prop. Each prop becomes a Hashtable holding its ItemData, display text and cloned
 * GameObject, stored in mDataMap under the clone's name; click callbacks and the detail panel find
 * entries by that name. Start registers handleMsg with Props, builds the slots and items and shows
 * the first entry, and an UpdateBag message rebuilds everything through ReloadUI. Using a prop
 * starts a ten-second timer in static state that Update checks until a use reply clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Eldeto.Common;

public class UIMyBag : MonoBehaviour {
	
	public enum BtnAction{
		GM = 0,
		DH_TEL = 1,
		DH_GOODS = 2,
		DHH = 3,
		SY = 4,
		NULL = 5,
	}
	
	/// <summary>
	/// Slots per background object; a new background is added once an item count exceeds mCols
	/// times the backgrounds in that grid.
	/// </summary>
	private int mCols = 5;
	public UnityEngine.GameObject TplUseItem;
	public UnityEngine.GameObject TplNoUseItem;
	
	public UnityEngine.GameObject TplUseItem_bg;
	public UnityEngine.GameObject TplNoUseItem_bg;
	
	public UITable UseTable;
	public UITable UseTable_bg;
	public UITable NoUseTable;
	public UITable NoUseTable_bg;
	
	public GameObject PropInfo;

    /// <summary>
    /// Effect targets that make a prop exchangeable; they choose which UIMyBagExchange form opens,
    /// phone only or goods with name and address.
    /// </summary>
    const int EXCHANGE_TEL = 9;
    const int EXCHANGE_GOODS = 10;
	
	private int mUseItemCount = 0;
	private int mUseItemCount_bg = 0;
	
	private int mNoUseItemCount = 0;
	private int mNoUseItemCount_bg = 0;
	
	/// <summary>
	/// Keyed by clone name such as "item_use_2"; ReloadUI destroys the clones and clears it.
	/// </summary>
	private Dictionary<string,Hashtable>  mDataMap = new Dictionary<string,Hashtable>();
	
	private List<GameObject> mBgGameObjectList = new List<GameObject>();
	
	//全局操作，获取MyBag
	public static UIMyBag mSelf =  null;
	
	void Start () {
		// handleMsg reaches the instance through this static field and ignores messages until it
		// is set.
		mSelf =  this;
		
		Props.RegistUiCallBack (new PropsHandleProxy(handleMsg));
		
		SetUseTimeCheck (false);
		
		TplUseItem.SetActive(false);
		TplUseItem_bg.SetActive(false);
		TplNoUseItem.SetActive(false);
		TplNoUseItem_bg.SetActive(false);
		
		// The first call adds three backgrounds to each grid; the second finds the use background
		// count non-zero and both item counts at zero, so it adds nothing.
		AutoAddBgItem();
		AutoAddBgItem(false);
		
		InitDataByProp();
		ShowDefualtPropInfo(true);
		// Moves the panel up by half the height above 480: with ManualHeight 640, y grows by 80.
		PropInfo.transform.localPosition += new Vector3(0f, ScreenAdaptUtil.ManualHeight - 480f, 0f) / 2f;
	}

	void Update () {
		CheckUseTimeOut ();
	}
	
	/// <summary>
	/// Counters are pre-incremented, so names start at 1 and stay unique until ReloadUI resets
	/// them; the name is also the mDataMap key.
	/// </summary>
	private void Add( Hashtable data ){
		bool IsUse = (bool)data["use"];
		GameObject obj = TplNoUseItem;
		GameObject newobj = MonoBehaviour.Instantiate(obj) as GameObject;
		newobj.name = "item_"+(IsUse?( "use_"+ (++mUseItemCount) ) : ("nouse_"+ (++mNoUseItemCount) ));
		newobj.transform.parent = obj.transform.parent;
		newobj.transform.localScale = obj.transform.localScale;
		newobj.SetActive(true);
		WebImage.Set(newobj.transform.FindChild("icon").gameObject, (string)data["icon"]);
		newobj.transform.FindChild("des").GetComponent<UILabel>().text = (string)data["des"];
		
		if(!IsUse){
			// In-use entries pass 0, which hides the count label.
			SetNum(newobj.transform.FindChild("num").gameObject, ((ItemData)data["data"]).iItemNum);
		}else{
			SetNum(newobj.transform.FindChild("num").gameObject, 0);
		}
		
		// With three backgrounds per grid covering 15 slots, a 16th item of either kind exceeds 15
		// and adds one more background through AddBg(false).
		AutoAddBgItem(false);
		UpdataTable ();
			
		data["key"] = newobj.name;
		data["obj"] = newobj;
        mDataMap[newobj.name] = data;
	}
	
	//添加背景
	private void AddBg(bool IsUse = true){
		GameObject obj = IsUse ?TplUseItem_bg: TplNoUseItem_bg;
		GameObject newobj = MonoBehaviour.Instantiate(obj) as GameObject;
		// Clones keep the template's name and position; the tables place them once UpdataTable
		// asks for a reposition.
		newobj.name = obj.name;
		
		newobj.transform.parent = obj.transform.parent;
		newobj.transform.localPosition = obj.transform.localPosition;
		newobj.transform.localScale = obj.transform.localScale;
		newobj.SetActive(true);
		
		if(IsUse){
			mUseItemCount_bg++;
		}else{
			mNoUseItemCount_bg++;
		}
		
		// Tracked so ReloadUI can destroy them.
		mBgGameObjectList.Add(newobj);
		
		UpdataTable ();
	}
	
	//自动添加空背景UI
	private void AutoAddBgItem(bool IsUse = true){
		if(mUseItemCount_bg == 0){
			for(int x= 0 ; x < 3 ; x++){
				AddBg(true);
				AddBg(false);
			}
		}else{
			if( (mUseItemCount > mUseItemCount_bg*mCols) || (mNoUseItemCount > mNoUseItemCount_bg*mCols ) ){
				AddBg(IsUse);
			}
		}
	}
	
	//更新UI
	private void UpdataTable(){
        UseTable.repositionNow = true;
        UseTable_bg.repositionNow = true;
        NoUseTable.repositionNow = true;
        NoUseTable_bg.repositionNow = true;
	}
	
	//显示道具详情
	private void ShowPropInfo(Hashtable data ){
		// Null, as when the bag is empty, hides the panel.
		if(data == null){
			PropInfo.SetActive(false);
			return;
		}
		
		PropInfo.SetActive(true);
		PropInfo.transform.FindChild("name").GetComponent<UILabel>().text = (string)data["name"];
		PropInfo.transform.FindChild("detail").GetComponent<UILabel>().text = (string)data["detail"];
		UILabel timeUiLabel = PropInfo.transform.FindChild("time").GetComponent<UILabel>();
		timeUiLabel.text = (string)data["time"];
		// The remaining-time line appears only for props in use.
		timeUiLabel.gameObject.SetActive( (bool)data["use"] );
		
		// The panel takes the entry's key as its name; EventClickInfoButton reads it back through
		// the button's parent to find the selected entry.
		PropInfo.name = (string)data["key"];
		SwitchPropInfoButton(data);
	}
	
	//默认显示道具详情
	public void ShowDefualtPropInfo( bool isUse){
		// Shows the first entry in the dictionary's enumeration order, or hides the panel when
		// there are none.
		Hashtable curData = null;
		
		foreach(Hashtable data in mDataMap.Values){
			curData = data;
			break;
		}

		ShowPropInfo(curData);
	}
	
	//控制道具详情按钮
	private void SwitchPropInfoButton( Hashtable data ){
		//定义效果图片
		Hashtable btnImgMap = new Hashtable();
		btnImgMap[BtnAction.GM] = new string[]{"btn_zmyg","btn_zmyg_press","btn_zmyg_press"};
		btnImgMap[BtnAction.SY] = new string[]{"btn_sy","btn_sy_press","btn_sy_press"};
		btnImgMap[BtnAction.DH_TEL] = new string[]{"btn_dh","btn_dh_press","btn_dh_press"};
		btnImgMap[BtnAction.DHH] = new string[]{"btn_dh_hui","btn_dh_hui","btn_dh_hui"};
		// Goods exchange reuses the phone exchange images.
		btnImgMap[BtnAction.DH_GOODS] = btnImgMap[BtnAction.DH_TEL];
		// The action is computed once per entry and cached under "btnAction". For a prop not in
		// use, its effects are scanned, and the last exchange effect found sets pt to {target,
		// required count}. Example: target 9 with value 10 and 12 owned gives DH_TEL, while 5
		// owned gives the greyed DHH. No exchange effect gives SY, and props in use get GM.
		if(!data.ContainsKey("btnAction")) {
			ItemData itemData = (ItemData)data["data"];
			if(!(bool)data["use"]){
				//获取功能
				int[] pt = {0,0};
				if(Props.ItemList.ContainsKey(itemData.iItemID)){
					//遍历该道具包含的效果
					foreach(var effectId in Props.ItemList[itemData.iItemID].iEffectID){
						if(Props.EffectList.ContainsKey(effectId) && Props.EffectList[effectId].iEffectTarget == EXCHANGE_TEL){
							pt = new int[]{EXCHANGE_TEL,Props.EffectList[effectId].iEffectValue};
						}else if(Props.EffectList.ContainsKey(effectId) && Props.EffectList[effectId].iEffectTarget == EXCHANGE_GOODS){
							pt = new int[]{EXCHANGE_GOODS,Props.EffectList[effectId].iEffectValue};
						}
					}
				}
				
				if(pt[0] == 0){ //如果没有兑换功能
					data["btnAction"] = BtnAction.SY;		//使用
				}else{
					if(itemData.iItemNum >= pt[1]){
						data["btnAction"] = pt[0] == EXCHANGE_TEL ? BtnAction.DH_TEL : BtnAction.DH_GOODS;			//兑换
					}else{
						data["btnAction"] = BtnAction.DHH;		//兑换灰态按钮
					}
				}
			}else{
				data["btnAction"] = BtnAction.GM;		//购买
			}
			// A prop whose bag option is off overrides all of that and hides the button.
			if(!Props.CheckOpt(itemData.iItemID,PropOpt.Bag)){
				data["btnAction"] = BtnAction.NULL;
			}
		}
		
		UIImageButton ctrl = PropInfo.transform.FindChild("btn").GetComponent<UIImageButton>();
		if( (BtnAction)data["btnAction"] != BtnAction.NULL ){
			ctrl.gameObject.SetActive(true);
			string[] imgUrls = (string[])btnImgMap[(BtnAction) data["btnAction"]];
			ctrl.target.spriteName = imgUrls[0];
			ctrl.normalSprite = imgUrls[0];
			ctrl.hoverSprite = imgUrls[1];
			ctrl.pressedSprite = imgUrls[2];
			ctrl.target.MakePixelPerfect ();
		}else{
			ctrl.gameObject.SetActive(false);
		}
	}
	
	//操作按钮回调
	void EventClickInfoButton(GameObject obj){
		// The button is a child of PropInfo, whose name is the selected entry's key.
		Hashtable data = mDataMap[obj.transform.parent.name];
		UnityEngine.Debug.Log ("Click item = " + obj.name + "\nData=" + (string)data["name"]);
		
		ItemData prop = (ItemData)data["data"];
		// DHH and NULL have no case, so clicking a greyed button does nothing.
		switch( (BtnAction)data["btnAction"] ){
			case BtnAction.DH_TEL:
				
				UIMyBagExchange.Show(prop.iItemID, 1);
				
				break;
			case BtnAction.DH_GOODS:
				
				UIMyBagExchange.Show(prop.iItemID, 2);
				
				break;
			case BtnAction.SY:
				Dialog.Show(Props.GetText("confirm_use_prop",data["name"] ),delegate(bool isOk){
                    UIShop.Log("USE=" + isOk + ",DATA=" + (string)data["name"]);
                    if (isOk) {
                        // The timer starts only after confirmation; the use reply or the
                        // ten-second timeout clears it.
                        SetUseTimeCheck(true);
                        PropsMsgSend.SEND_MSG_USE_ITEM_REQ(prop.iItemID, 0,0);
                    }
				},"确 定","取 消");
				break;
			case BtnAction.GM:
				
				UIShop.Show(2);
				
				break;
		}
	}
	
	//选择道具按钮回调
	void EventClickPropItem(GameObject obj){
		UnityEngine.Debug.Log ("Click item = " + obj.name + "\nData=" + (string)mDataMap[obj.name]["name"]);
		ShowPropInfo(mDataMap[obj.name]);
	}
	
	//通过道具数据初始化UI
	private void InitDataByProp (){ 
		// Props.ItemList is indexed without a check, so it must hold every owned item id.
		foreach(ItemData prop in Props.MyProps){
			Hashtable temp = new Hashtable();
			temp["data"] = prop;
			temp["icon"] = Props.ItemList[prop.iItemID].UrlPic;
			temp["name"] = Props.ItemList[prop.iItemID].Name;
			
			if(prop.InUse){
				// Times are in seconds; five are taken off the expiry before formatting.
				temp["des"] = "剩余" + FromatTime(prop.iExpireTime - 5);
			}else{
				temp["des"] = Props.ItemList[prop.iItemID].Name;
			}
			temp["detail"] = Props.ItemList[prop.iItemID].Desc;
			temp["time"] = "剩余有效期：" + FromatTime(prop.iExpireTime - 5);
			temp["use"] = prop.InUse;
			
			Add (temp);
		}
	}
	
	private void ReloadUI(){
        UseTable.gameObject.SetActive(false);
        NoUseTable.gameObject.SetActive(false);
		
		foreach( Hashtable data in mDataMap.Values){
			MonoBehaviour.Destroy((GameObject)data["obj"]);
		}
		mDataMap.Clear();
		foreach(GameObject obj in mBgGameObjectList){
			MonoBehaviour.Destroy(obj);
		}
		// Resetting the counters lets AutoAddBgItem rebuild three backgrounds per grid and
		// restarts item names at 1.
		mUseItemCount = 0;
		mUseItemCount_bg = 0;		
		mNoUseItemCount = 0;
		mNoUseItemCount_bg = 0;
		
		AutoAddBgItem ();
		AutoAddBgItem (false);
		
		InitDataByProp ();
		
		ShowDefualtPropInfo(UseTable.gameObject.activeSelf);

		//表格的刷新需要时间，延迟后再刷新并显示
		Timer.Wait(0.001f,()=>{
			UpdataTable();
			UseTable.gameObject.SetActive(true);
			NoUseTable.gameObject.SetActive(true);
		});
	}

	//显示数量
	private void SetNum( GameObject obj , int num){		
		//设置数量最大只能99,最小只能为1
		num = (num > 99 ? 99 : num);
		
		// Example: 150 shows "99", while 1, 0 or a negative count hides the label.
		if( num <= 1){
			obj.SetActive(false);
		}else{
			UILabel label = obj.transform.FindChild("Label").GetComponent<UILabel>();
			label.text = num.ToString();
		}
	}
	
	
	//格式化时间显示
	private string FromatTime(int expireTime){
		string result = string.Empty;
		// Estimated server time in seconds is Timelag[1] plus the local seconds elapsed since
		// Timelag[0], since ticks are 100 ns. Only the largest whole unit is shown: 90000 s gives
		// "1天", 7200 gives "2小时", 30 gives "小于1分", and zero or less gives "已过期".
		int remain = expireTime - (int)( Props.Timelag[1] + (DateTime.Now.Ticks - Props.Timelag[0])/10000000 );
		int day = remain / 86400;
		int hour = remain/3600;
		int min = remain/60;
		
		if (day > 0) {
			result += day + "天";
		}else if(hour > 0){
			result += hour + "小时";
		}else if(min > 0){
			result += min + "分";
		}else if(remain > 0){
			result += "小于1分";
		}else{
			result += "已过期";
		}
		return result;
	}
	
	//处理事件
	public static void handleMsg( PropsRepData data){
		// Messages arriving before a bag has started are dropped.
		if(mSelf == null){
			return ;
		}
        switch (data.type())
        {
            case PropsOpType.UpdateBag:
                mSelf.ReloadUI();
				break;
            case PropsOpType.UseItemRep:
                SetUseTimeCheck(false);
				
				// A non-zero result is a failure, and the code is passed into the failure text.
				if(((PropsRepUseResult)data).result != 0){
					Props.dialog.Invoke(PropsDialogType.ShowMsg, Props.GetText("dialog_use_fail",((PropsRepUseResult)data).result), null);

				}else{
					PopMessageUtil.showPopMessage(Props.GetText("dialog_use_success"),1);	
				}
				break;
		}
	}
	
	
	/// <summary>
	/// Zero means no use request is pending.
	/// </summary>
	static void SetUseTimeCheck(bool state){
		if (state) {
			_UsePropsTime = DateTime.Now.Ticks;
		}else{
			_UsePropsTime = 0;
		}				
	}
	static void  CheckUseTimeOut(){
		if(_UsePropsTime != 0){	
			// 100,000,000 ticks of 100 ns is ten seconds; the pending state is cleared before the
			// network error shows, so it appears once.
			if(DateTime.Now.Ticks - _UsePropsTime > 100000000)//10s
			{
				SetUseTimeCheck(false);
				Props.dialog.Invoke(PropsDialogType.ShowMsg,Props.GetText("tip_network_error"), null);
			}
		}
	}
	
	/// <summary>
	/// Static, so a single pending use request is tracked for all instances.
	/// </summary>
	static long  _UsePropsTime  = 0;
}
