/*
 * Holds a round's win outcome as filled in by HuUtil.dealWithHuMsg: signed score text per seat,
 * the winning tile, whether it was self-drawn, the target seat with its player's name, and one
 * SubHuResult for each winning seat.
 */
using UnityEngine;
using System.Collections;
using Eldeto.Game.MaJiang.Base;

public class HuResult {

   
	public HuResult(){

    }

    public SitDirection DstTurn;
	//角色名称
	public string userName;



    //分数转换结果
    public Hashtable tableScore = new Hashtable();

	//胡牌
	public MaJiangPai pai;

	//是否自摸
	public bool zimo;

    public ArrayList subHuList = new ArrayList();

    //==============子胡牌结果类=================================
	public class SubHuResult{

        //胡牌名字
        public string huName;

        //番数
        public int fan;

        public SitDirection OprTurn;

    }

}
