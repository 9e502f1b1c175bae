/*
 * Test harness that fills the tile-display UI with sample tiles for four seats, then drives it
 * with timed actions. Start creates a config helper object, registers a no-op event handler and
 * adds the sample tiles. It then schedules a gang after 4 seconds and a discard every 5 seconds.
 * The helper class lets the layout values for one seat and tile kind be edited in the inspector.
 * It writes them back to MJPUIConf and refigures the whole UI when updateUI is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Eldeto.Game.MaJiang.Base;

public class MJPUITest : MonoBehaviour {
	private static MJPUI UI;
	private static MJPUIEventHandle cachedEventHandle;
	private static TimerHandle cachedTimerHandle;
	/// <summary>
	/// No-op handler, so UI events are accepted and ignored.
	/// </summary>
	private MJPUIEventHandle OpHandle = (MJPUIEvent ev)=>{};

	void Start () {
		var gConf = new GameObject("MJPUI_CONFIG");
		gConf.AddComponent<MJPUIConfHelper>();

		UI = MJPUI.Instance;
		MJPUIhelper.Regist(OpHandle);
		SetData();

		Fake();
	}

	/// <summary>
	/// For each seat 0 to 3, adds two peng sets of three, one gang of four, four hand tiles, one
	/// drawn tile and ten discards. Seat 0's hand and drawn tiles get face values; the other seats
	/// get backs.
	/// </summary>
	public void SetData() {
		for(var i=0; i<4; i++) {
			// 碰
			for(var j=0; j<3; j++)
			{
				var ui = new MJPUIInfo();
				ui.type = MJPUIType.PENG;
				ui.own = (SitDirection)i;
				ui.from = (SitDirection)i;
				if(j==0)
					ui.from = (SitDirection)(i%4+1);
				ui.value = new MaJiangPai(MaJiangPaiTypes.Tiao, MaJiangPaiValues.V1);
				UI.Add(ui);
			}
			for(var j=0; j<3; j++)
			{
				var ui = new MJPUIInfo();
				ui.type = MJPUIType.PENG;
				ui.own = (SitDirection)i;
				ui.from = (SitDirection)i;
				if(j==2)
					ui.from = (SitDirection)(i%4+1);
				ui.value = new MaJiangPai(MaJiangPaiTypes.Tong, MaJiangPaiValues.V6);
				UI.Add(ui);
			}
			// 杠
			for(var j=0; j<4; j++)
			{
				var ui = new MJPUIInfo();
				ui.type = MJPUIType.GANG;
				ui.own = (SitDirection)i;
				ui.from = (SitDirection)i;
				ui.value = new MaJiangPai(MaJiangPaiTypes.Tiao, MaJiangPaiValues.V6);
				if(j==2)
					ui.from = (SitDirection)(i%4+1);
				UI.Add(ui);
			}
			// 手
			for(var j=0; j<4; j++)
			{
				var ui = new MJPUIInfo();
				ui.type = MJPUIType.SHOU;
				ui.own = (SitDirection)i;
				ui.value = new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK);
				if((byte)i==0)
					ui.value = new MaJiangPai((MaJiangPaiTypes)UnityEngine.Random.Range(1,3), (MaJiangPaiValues)UnityEngine.Random.Range(1,9));
				UI.Add(ui);
			}
			// 摸
			var motou = new MJPUIInfo();
			motou.type = MJPUIType.MO;
			motou.own = (SitDirection)i;
			motou.value = new MaJiangPai(MaJiangPaiTypes.Back, MaJiangPaiValues.BACK);
			if((byte)i==0)
				motou.value = new MaJiangPai(MaJiangPaiTypes.Tiao, MaJiangPaiValues.V1);
			UI.Add(motou);
			// 打
			for(var j=0; j<10; j++)
			{
				var ui = new MJPUIInfo();
				ui.type = MJPUIType.DA;
				ui.own = (SitDirection)i;
				ui.value = new MaJiangPai((MaJiangPaiTypes)UnityEngine.Random.Range(1,3), (MaJiangPaiValues)UnityEngine.Random.Range(1,9));
				UI.Add(ui);
			}
		}
	}

	public void Fake()
	{
		BuGang();
		DaPai();
	}

	public void Gray() {
		var pai = new List<MaJiangPai>(){new MaJiangPai(MaJiangPaiTypes.Wan, MaJiangPaiValues.V1)};
		MJPUIhelper.Gray(pai);
	}

	public void BuGang()
	{
		Timer.Wait(4f, delegate() {
			var pai = new MaJiangPai(MaJiangPaiTypes.Tiao, MaJiangPaiValues.V1);
			MJPUIhelper.Gang(MJPUI.TurnSite((Orientation)0), MJPUI.TurnSite((Orientation)3), pai, PengGangType.anGang);
		});
	}

	/// <summary>
	/// Reschedules itself from inside the callback, so a random discard repeats every 5 seconds for
	/// as long as Timer keeps running callbacks.
	/// </summary>
	public void DaPai()
	{
		Timer.Wait(5f, delegate() {
			var pai = new MaJiangPai((MaJiangPaiTypes)UnityEngine.Random.Range(1,3), (MaJiangPaiValues)UnityEngine.Random.Range(1,9));
			MJPUIhelper.Da(MJPUI.TurnSite((Orientation)1), pai, null);
			DaPai();
		});
	}
}

/// <summary>
/// Inspector bridge for one MJPUIConf entry, selected by site and type.
/// </summary>
class MJPUIConfHelper:MonoBehaviour {
	public bool updateUI;

	public Orientation site;
	public MJPUIType type;
	public Vector2 size;
	public Vector3 gap;
	public Vector3 offset;
	public Vector3 subOffset = Vector3.zero;
	public int lineCount;
	/// <summary>
	/// mSite and mType record which entry was last loaded, and Load reloads only when the selection
	/// differs. They start as Against and the default type, so if that is the selection at start,
	/// the first Load copies nothing.
	/// </summary>
	private Orientation mSite = Orientation.Against;
	private MJPUIType mType;

	/// <summary>
	/// Sets updateUI after 0.1 seconds, giving one save and full refresh shortly after start.
	/// </summary>
	void Start() {
		Timer.Wait(0.1f, delegate() {
			updateUI = true;
		});
	}

	void Update() {
		// Load runs before Save. If site or type changes in the same frame that updateUI is set,
		// the new entry is loaded first and its values are saved back unchanged.
		Load();

		if(updateUI) {
			Save();
			MJPUI.Instance.ReFigureAll();
			MJPUI.Instance.Update();
			updateUI = false;
		}
	}

	private void Load() {
		if(this.mSite == site && this.mType == type)
		{
			return;
		}
		var conf = MJPUIConf.Get(site, type);
		size = conf.size;
		gap = conf.gap;
		offset = conf.offset;
		subOffset = conf.subOffset;
		lineCount = conf.lineCount;
		mSite = site;
		mType = type;
	}
	private void Save() {
		var conf = MJPUIConf.Get(site, type);
		conf.size = size;
		conf.gap = gap;
		conf.offset = offset;
		conf.subOffset = subOffset;
		conf.lineCount = lineCount;
	}
}
