/*
 * Shows paged text in an NGUI scroll view as label items, keeping the current page and its
 * neighbours instantiated. The constructor creates the first page and hooks the scroll view's
 * momentum callback. On each momentum move the code places the most recently added item next to
 * the current one, then picks the current page from which label spans the whole panel. It then
 * adds missing neighbour pages and drops one far page. isTextItemAdded and addItemIndex carry the
 * pending placement from addTextItem to the next initItemPosition, so adding an item and placing
 * it happen on different callbacks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

internal class PageView
{

	/// <summary>
	/// With empty content nothing is built and no callback is set, so the view stays inert.
	/// </summary>
	public PageView (GameObject textItemPrefab , Transform scrollTransform , PageText pageText){
		if(string.IsNullOrEmpty(pageText.Content)) return;
		initVariable(textItemPrefab,scrollTransform,pageText);
		initScrollViewCallback();
		addFirstItem();

	}

	private GameObject textItemPrefab ;
	private Transform scrollTransform;
	private UIScrollView scrollView;
	private UIPanel scrollPanel;
	private PageText pageText;

	/// <summary>
	/// Compares the pending item's page with the current page: a later page is placed below the
	/// current one, an earlier one above.
	/// </summary>
	private bool isLastAdded { 
		get{ return addItemIndex>curPageIndex;}
	}
	private int curPageIndex ;
	/// <summary>
	/// Stays on the current index at the first page, so checkPriviousPage finds it already present
	/// and adds nothing; nextPageIndex clamps the same way at the last page.
	/// </summary>
	private int priviousPageIndex { 
		get{
			var result = curPageIndex;
			if(!isInFirstPage){ result -- ;};
			return result;
		}
	}
	private bool isInFirstPage {
		get{ return curPageIndex == pageText.FirstPageIndex;}
	}
	private int nextPageIndex { 
		get{
			var result = curPageIndex;
			if(!isInLastPage){ result ++ ;};
			return result;
		}
	}
	private bool isInLastPage {
		get{ return curPageIndex == pageText.LastPageIndex;}
	}
	private bool isTextItemAdded ;
	private int addItemIndex;

	/// <summary>
	/// Live label items by page index; removeTextItem destroys an item's GameObject and deletes its
	/// entry.
	/// </summary>
	private Dictionary<Int32 , TextItem> textItemDic = new Dictionary<int, TextItem>();
	private Dictionary<Int32 , Single> textItemHeightDic= new Dictionary<int, float>();

	void initVariable (GameObject textItemPrefab , Transform scrollTransform , PageText pageText){
		this.textItemPrefab = textItemPrefab;
		this.scrollTransform = scrollTransform;
		this.pageText = pageText;
		if(scrollTransform!=null){
			scrollView = scrollTransform.GetComponent<UIScrollView>();
			scrollPanel = scrollTransform.GetComponent<UIPanel>();
		}
	}

	void initScrollViewCallback (){
		if( scrollView !=null){
			scrollView.onMomentumMove = onMomentumMove;
		}
	}
	void addFirstItem(){
		curPageIndex = pageText.FirstPageIndex ;
		addTextItem(curPageIndex); 
		initFirstItem();

	}
	void initFirstItem (){
		// Cleared so the next initItemPosition does not move the first item; the label is then
		// lowered by half the amount it is taller than the panel, e.g. label 800 and panel 400
		// moves it down 200.
		isTextItemAdded = false;
		textItemDic[curPageIndex].transform.localPosition -= new Vector3(0,(textItemDic[curPageIndex].label.height - scrollPanel.height)/2 , 0);
	}
	void onMomentumMove ()
	{
		checkPageTextItems();
	}
	void checkPageTextItems ()
	{
		// Order matters: the pending item is placed before page detection reads world corners, and
		// pages are added around the freshly found current index before far pages are removed.
		initItemPosition();
		initCurrentPageIndex();
		checkAndAddPage();
		checkAndRemovePage();
	}
	void initItemPosition ()
	{
		// Only the item from the latest addTextItem call is placed, edge to edge with the current
		// page: centres are half the summed heights apart, e.g. heights 600 and 400 give an offset
		// of 500.
		if(isTextItemAdded){
			isTextItemAdded = false;
			if(isLastAdded){
				textItemDic[addItemIndex].transform.localPosition = new Vector3(0, 
				                                                                textItemDic[curPageIndex].transform.localPosition.y - (textItemDic[curPageIndex].label.height+textItemDic[addItemIndex].label.height )/2, 0) ;
			}else {
				textItemDic[addItemIndex].transform.localPosition = new Vector3(0, 
				                                                                textItemDic[curPageIndex].transform.localPosition.y + (textItemDic[curPageIndex].label.height+textItemDic[addItemIndex].label.height )/2, 0) ;
			}
		}
	}
	void initCurrentPageIndex(){
		var scrollPosY = getPositionY(scrollPanel);
		var scrollTopPos = scrollPosY.TopPosY ;
		var scrollBottomPos = scrollPosY.BottomPosY ;
		// The current page is the first item whose label reaches past both panel edges; if none
		// does, curPageIndex keeps its old value.
		foreach (var item in textItemDic)
		{
			var itemPosY = getPositionY(item.Value.label);
			var itemTopPos = itemPosY.TopPosY;
			var itemBottomPos = itemPosY.BottomPosY;

			if(itemBottomPos < scrollBottomPos &&
			   itemTopPos > scrollTopPos)
			{
				curPageIndex = item.Key;
				break;
			}
		}
	}
	class PositionY
	{
		public float TopPosY;
		public float BottomPosY;
	}
	PositionY getPositionY (UIRect uiRect)
	{
		// Index 0 of worldCorners is read as the bottom and index 1 as the top.
		var corners = uiRect.worldCorners;
		var bottomPos =  corners[0].y;
		var topPos = corners[1].y;
		return new PositionY{ BottomPosY = bottomPos, TopPosY = topPos } ;
	}
	void checkAndRemovePage ()
	{
		var removePageIndex = getShouldRemovePageIndex();
		if(removePageIndex!=null){
			Debug.Log( " will remove" + removePageIndex.ToString());
			removeTextItem((int)removePageIndex);
		}
	}
	int? getShouldRemovePageIndex ()
	{
		int? result = null;
		// Keeps the last key found more than one page from the current one, so each check removes
		// at most one item; e.g. current 5 with items 3 to 6 removes 3.
		foreach (var item in textItemDic)
		{
			var pageIndex = item.Key;
			if( Mathf.Abs( pageIndex - curPageIndex) > 1 ){
				result = pageIndex;
			}
		}
		return result;
	}
	void removeTextItem (int pageIndex)
	{
		GameObject.Destroy(textItemDic[pageIndex].transform.gameObject);
		textItemDic.Remove(pageIndex);
	}
	void checkAndAddPage ()
	{
		checkNextPage();
		checkPriviousPage();
	}
	void checkNextPage ()
	{
		if(!textItemDic.ContainsKey(nextPageIndex)){
			addTextItem(nextPageIndex); 
			
		}
	}
	void checkPriviousPage ()
	{
		if(!textItemDic.ContainsKey(priviousPageIndex)){
			addTextItem(priviousPageIndex ); 
		}
	}
	void addTextItem (int pageIndex)
	{
		Debug.Log( " will add" + pageIndex.ToString());
		// Without a prefab or parent nothing is added and the pending fields stay unchanged.
		if(textItemPrefab==null || scrollTransform==null ){return ;}
		isTextItemAdded = true;
		// Recorded so the next initItemPosition places this item; a later call in the same pass
		// overwrites it.
		addItemIndex = pageIndex ;
		var textItemGo = initTextItemPrefab(textItemPrefab,scrollTransform);
		textItemGo.name = "TextItem" + pageIndex.ToString();
		var textItem = textItemGo.GetComponent<UILabel>();
		textItem.text = pageText.PageContentDic[pageIndex];
		textItemHeightDic[pageIndex] = textItem.height;

		textItemDic[pageIndex] = new TextItem {transform = textItemGo.transform , label = textItemGo.GetComponent<UILabel>()};
	}
	GameObject initTextItemPrefab (GameObject textItemPrefab , Transform parentTransform)
	{
		var go = GameObject.Instantiate(textItemPrefab) as GameObject;
		// Assigning parent keeps the world scale, so the local scale is reset to one afterwards.
		go.transform.parent = parentTransform ;
		go.transform.localScale = Vector3.one;
		return go;
	}

	class TextItem 
	{
		public Transform transform;
		public UILabel label;
	}
}
