/*
 * When its tab becomes selected, asks the linked bag to show its default item details.
 */
using UnityEngine;

public class UIMyBagTabSwitch : MonoBehaviour {
	public UIMyBag UIBag;
	
	//切换标签页
	public void TabSelect(bool status){
		if( status && UIBag != null){
			UIBag.ShowDefualtPropInfo( (name == "tab2_use"));
		}		
	}
}
