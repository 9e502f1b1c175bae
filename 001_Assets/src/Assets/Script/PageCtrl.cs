/*
 * Switches tabs. Child i of this transform is the tab for page index i, and Pages[i] is its
 * content. Each tab must have "show" and "hide" children and may have a "Label".
 */
using UnityEngine;

public class PageCtrl : MonoBehaviour {

	public int currPageIndex;
    public GameObject[] Pages;

	public void ChangePage (int index) {
		// The same index returns early, so currPageIndex must match the tab that is shown
		// initially, or switching to that tab does nothing.
		if(index == currPageIndex)
        {
			return;
		}

        bool isShowPage = false;

        // An index outside the child range hides every tab and page, and currPageIndex still takes
        // the new value.
        for (int i = 0; i < transform.childCount; ++i)
        {
            isShowPage = (i == index);

            //item
            transform.GetChild(i).FindChild("show").gameObject.SetActive(isShowPage);
            transform.GetChild(i).FindChild("hide").gameObject.SetActive(!isShowPage);

            //text
            Transform labelTrans = transform.GetChild(i).FindChild("Label");
            if (labelTrans != null)
            {
                UILabel txt = labelTrans.gameObject.GetComponent<UILabel>();
                txt.color = isShowPage ? SetColor.GetColor("btn_color/btn_tab_selected") : SetColor.GetColor("btn_color/btn_tab_unselected");
            }

            // 页面内容
            if(i < Pages.Length && Pages[i] != null) {
                Pages[i].SetActive(i == index);
           }
        }

        currPageIndex = index;
	}
}
