/*
 * Collects a phone number, and for goods also a name and address, to exchange a prop, then sends
 * them with the prop id in a WPServer_UseItemReqWithStr and closes. Show opens one form at a time
 * from a prefab, and Start sets mSelf and lets Escape close the form.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Eldeto.Common;

public class UIMyBagExchange : MonoBehaviour {
	
	/// <summary>
	/// Joins the fields into one string: phone|@|name|@|address.
	/// </summary>
	private const string SPLIT_FLAG = "|@|";
	
	public UIInput InputTel;
	public UIInput InputName;
	public UIInput InputAddress;
	
	private string mPostData;
	
	//全局操作，获取MyBagExchange
	public static UIMyBagExchange mSelf;

    private int mPropId;
	
	void Start () {
		mSelf = this;
		KeyEvent.Regist ( new KeyEvent.ObjectKeyEvent( base.gameObject, KeyCode.Escape ,delegate() {
			Object.Destroy(base.gameObject);
			return true;
		}));
	}
	
	void EventClickSubmit() {
		Submit();
    }
	
	void EventClickCancel() {
        Object.Destroy(base.gameObject);
    }
	
	private void Submit(){
		if ( CheckData()) {
            WPServer_UseItemReqWithStr msg = new WPServer_UseItemReqWithStr(mPropId, mPostData);
			CommModule.SendMsg(msg);
			Object.Destroy(base.gameObject);
		}
	}

	//验证数据
	private bool CheckData () {
		//验证手机号码
		if( !Regex.IsMatch(InputTel.text ,@"^\d{11}$")){
			Dialog.Show(Props.GetText("check_user_tel"),delegate(bool isOk){},true);
			return false;
		}
		
		// Reached only with exactly eleven digits; the phone number starts the posted string.
		mPostData = InputTel.text;
		
		//手机卡类不用验证
		if(InputName == null){
			// The phone prefab has no name field, so only the number is sent.
			return true;
		}
		
		//验证姓名
		if(InputName.text.Length < 2){
			Dialog.Show(Props.GetText("check_user_name"),delegate(bool isOk){},true);
			return false;
		}
		
		//验证收货地址
		if(InputAddress.text.Length < 6){
			Dialog.Show(Props.GetText("check_user_address"),delegate(bool isOk){},true);
			return false;
		}
		
		mPostData += SPLIT_FLAG + InputName.text + SPLIT_FLAG + InputAddress.text;
		
		return true;
	}

	//显示兑换界面
	public static void Show(int propid , int type){
		// mSelf is a Unity object, so once the form is destroyed it compares equal to null and a
		// new form can open.
		if(mSelf != null){
			return;
		}
		// UIMyBag passes 1 for phone exchange and 2 for goods; any value but 1 opens the goods
		// form.
		string tplName = (type == 1) ? "ExchangeTel" : "ExchangeGoods";
		
		GameObject obj = MonoBehaviour.Instantiate(Resources.Load("Prefabs/" + tplName,typeof(GameObject)) ) as GameObject;
		obj.transform.parent = UICamera.mainCamera.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0 ,0,-200);
		obj.GetComponent<UIMyBagExchange>().mPropId = propid;
	}
}
