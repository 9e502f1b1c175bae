/*
 * Positions and draws mahjong tiles for each seat and category: hand (SHOU), drawn (MO), peng,
 * gang and discard (DA). Add places a tile relative to the tiles already stored in Data for the
 * same seat and category (via Figure), then stores it. Update redraws the stored tiles. The
 * GameObjects from the previous pass become a reuse pool (mMjDisObj). Matching infos are drawn
 * with pooled or new objects through CreateMjObj, the rest are only recorded, and any object left
 * in the pool is destroyed. The instance is created lazily with its prefabs loaded, and Clear
 * drops it so the next access builds a fresh one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;
/// <summary>
/// 麻将牌牌UI
/// </summary>
public class MJPUI
{
    /// <summary>
    /// 单例
    /// </summary>
    private static MJPUI mInstance;

    /// <summary>
    /// MJPUI数据
    /// </summary>
    public MJPUIData Data = new MJPUIData();

    /// <summary>
    /// 渲染的麻将预设
    /// </summary>
    private Dictionary<string, List<GameObject>> mMjDisObj = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 所有的麻将预设
    /// </summary>
    private Dictionary<string, List<GameObject>> mMjAllObj = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 麻将预设
    /// </summary>
    private Hashtable mPrefab = new Hashtable();

    /// <summary>
    /// 主UIPanel
    /// </summary>
    private UIPanel mPanel
    {
        // Read through the MJPUIPanel singleton on every access rather than cached.
        get { return MJPUIPanel.Instance.panel; }
    }

    /// <summary>
    /// 类实例
    /// </summary>
    public static MJPUI Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MJPUI();
                // Prefabs must be loaded before any Draw, because GetPaiPrefab reads mPrefab.
                mInstance.LoadPrefab();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void Update()
    {
        // Two null filters match every stored info, so everything is redrawn before the panel
        // refreshes.
        Update((List<SitDirection>)null, (List<MJPUIType>)null);
        MJPUIPanel.Instance.UpdatePanel();
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="direct">方向类型(null为全部方向)</param>
    /// <param name="type">牌类型(null为全部牌型)</param>
    public void Update(Orientation[] direct, MJPUIType[] type = null)
    {
        List<SitDirection> site = new List<SitDirection>();
        List<MJPUIType> types = new List<MJPUIType>();
        // A null or empty array becomes a null list, which the private overload treats as "all".
        if (direct == null || direct.Length == 0)
        {
            site = null;
        }
        else
        {
            foreach (Orientation o in direct)
            {
                // Infos store their owner as a SitDirection, so display orientations are mapped
                // back before filtering.
                site.Add(TurnSite(o));
            }
        }
        if (type == null || type.Length == 0)
        {
            types = null;
        }
        else
        {
            foreach (MJPUIType p in type)
            {
                types.Add(p);
            }
        }
        Update(site, types);
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    /// <param name="direct">方向类型(null为全部方向)</param>
    /// <param name="type">牌类型(null为全部牌型)</param>
    private void Update(List<SitDirection> site, List<MJPUIType> type)
    {
        List<MJPUIInfo> infos = Data.GetAll();

        // Last pass's objects become the reuse pool and a new dictionary collects the objects in
        // use. CreateMjObj takes from mMjDisObj and SaveMjObj writes to mMjAllObj, so this swap
        // must come before any drawing.
        mMjDisObj = mMjAllObj;
        mMjAllObj = new Dictionary<string, List<GameObject>>();

        foreach (MJPUIInfo info in infos)
        {
            string key = info.own + "_" + info.type;
            // A null filter matches anything. For example, site=[Left] with type=null draws every
            // Left tile of any category.
            if (site == null && type == null ||
                (site == null && type != null && type.Contains(info.type)) ||
                (site != null && site.Contains(info.own) && type == null) ||
                (site != null && type != null && site.Contains(info.own) && type.Contains(info.type)))
            {
                Draw(info);
            }
            else
            {
                // An info that is not redrawn keeps its current object, recorded so it survives
                // this pass.
                SaveMjObj(info);
            }
            // Takes the info's object out of the pool so the destroy loop below spares it.
            if (mMjDisObj.ContainsKey(key) && mMjDisObj[key] != null && mMjDisObj[key].Contains(info.obj))
            {
                mMjDisObj[key].Remove(info.obj);
            }
        }
        // Anything still pooled no longer belongs to a stored info, so it is destroyed.
        foreach (List<GameObject> objs in mMjDisObj.Values)
        {
            foreach (GameObject obj in objs)
            {
                GameObject.Destroy(obj);
            }
        }
    }
    /// <summary>
    /// 添加麻将UI
    /// </summary>
    /// <param name="mj">麻将UI信息</param>
    public void Add(MJPUIInfo mj)
    {
        List<MJPUIInfo> list = new List<MJPUIInfo>();
        list.Add(mj);
        // Figure runs before Data.Set so the new tile is positioned against the tiles already
        // stored, not against itself.
        Figure(mj);
        Data.Set(mj.own, mj.type, list, true);
    }

    /// <summary>
    /// 移除麻将UI
    /// </summary>
    /// <param name="mj">麻将UI信息</param>
    /// <returns></returns>
    public MJPUIInfo Remove(MJPUIInfo mj)
    {
        List<MJPUIInfo> infos = Data.Get(mj.own, mj.type);
        // First tries the exact reference, then the first entry with the same MjType and MjValue.
        // It returns the removed entry, or the argument unchanged when nothing matched.
        // GameObjects and other positions are not touched here.
        if (infos.Remove(mj))
        {
            return mj;
        }
        int index = -1;
        foreach (MJPUIInfo i in infos)
        {
            if ((mj.value.MjType == i.value.MjType) && (mj.value.MjValue == i.value.MjValue))
            {
                index = infos.IndexOf(i);
                break;
            }
        }
        if (index == -1)
        {
            return mj;
        }
        mj = infos[index];
        infos.RemoveAt(index);
        return mj;
    }


    /// <summary>
    /// 根据位置信息重新渲染麻将UI
    /// </summary>
    public void ReFigureAll()
    {
        // Clears and re-adds in the original order, so each tile's position is recomputed from the
        // tiles re-added before it.
        List<MJPUIInfo> list = Data.GetAll();
        Data.Clear();
        foreach (MJPUIInfo info in list)
        {
            Add(info);
        }
    }

    /// <summary>
    /// 计算MJPUI的渲染位置
    /// </summary>
    /// <param name="mj">渲染信息</param>
    private void Figure(MJPUIInfo mj)
    {
        Orientation site = TurnSite(mj.own);
        MJPUIConf pengpai = MJPUIConf.Get(site, MJPUIType.PENG);
        MJPUIConf gangpai = MJPUIConf.Get(site, MJPUIType.GANG);
        MJPUIConf shoupai = MJPUIConf.Get(site, MJPUIType.SHOU);
        MJPUIConf mopai = MJPUIConf.Get(site, MJPUIType.MO);
        MJPUIConf dapai = MJPUIConf.Get(site, MJPUIType.DA);
        List<MJPUIInfo> pengs = Data.Get(mj.own, MJPUIType.PENG);
        List<MJPUIInfo> gangs = Data.Get(mj.own, MJPUIType.GANG);
        List<MJPUIInfo> shous = Data.Get(mj.own, MJPUIType.SHOU);
        List<MJPUIInfo> das = Data.Get(mj.own, MJPUIType.DA);
        switch (mj.type)
        {
            // Hand tiles start at zero and each one sits one gap after the last. With gap (60,0,0)
            // the positions are 0, 60, 120.
            case MJPUIType.SHOU:
                if (shous.Count == 0)
                    mj.postion = Vector3.zero;
                else
                    mj.postion = shous[shous.Count - 1].postion + shoupai.gap;
                break;
            case MJPUIType.MO:
                // The drawn tile sits at an offset from the last hand tile, not after other drawn
                // tiles. It goes to zero when the hand is empty.
                if (shous.Count == 0)
                    mj.postion = Vector3.zero;
                else
                    mj.postion = shous[shous.Count - 1].postion + mopai.offset;
                break;
            case MJPUIType.PENG:
                if (pengs.Count == 0)
                    mj.postion = Vector3.zero;
                else
                {
                    mj.postion = pengs[pengs.Count - 1].postion + pengpai.gap;
                    // A tile whose value differs from the previous one starts a new group, so it
                    // gets the extra offset to separate the groups.
                    if (pengs[pengs.Count - 1].value.MjType != mj.value.MjType || pengs[pengs.Count - 1].value.MjValue != mj.value.MjValue)
                        mj.postion += pengpai.offset;
                }
                break;
            case MJPUIType.GANG:
                if (gangs.Count == 0)
                    mj.postion = Vector3.zero;
                else
                {
                    mj.postion = gangs[gangs.Count - 1].postion + gangpai.gap;
                    if (gangs[gangs.Count - 1].value.MjType != mj.value.MjType || gangs[gangs.Count - 1].value.MjValue != mj.value.MjValue)
                        mj.postion += gangpai.offset;
                    // When the tile three places back has the same type and value, the new tile
                    // takes the last tile's spot and that stored tile moves by subOffset. For
                    // example, with gangs A,A,A the fourth A lands where the third was.
                    if (gangs.Count > 2 && gangs[gangs.Count - 3].value.MjType == mj.value.MjType && gangs[gangs.Count - 3].value.MjValue == mj.value.MjValue)
                    {
                        mj.postion = gangs[gangs.Count - 1].postion;
                        gangs[gangs.Count - 1].postion += gangpai.subOffset;
                    }
                }
                break;
            case MJPUIType.DA:
                if (das.Count == 0)
                    mj.postion = Vector3.zero;
                else
                    if (das.Count % dapai.lineCount == 0)
                        mj.postion = Vector3.zero + dapai.offset * (das.Count / (float)dapai.lineCount);
                    else
                        mj.postion = das[das.Count - 1].postion + dapai.gap;
                break;
        }
    }

    /// <summary>
    /// 渲染麻将UI
    /// </summary>
    /// <param name="info">渲染信息</param>
    /// <returns></returns>
    public GameObject Draw(MJPUIInfo info)
    {
        Orientation site = TurnSite(info.own);
        // Reuses an existing or pooled object when possible, otherwise instantiates one.
        info.obj = CreateMjObj(info);
        info.obj.transform.localPosition = info.postion;
        foreach (Transform child in info.obj.transform)
        {
            UISprite sp = child.GetComponent<UISprite>();
            // Depth follows z: z 0.005 gives depth 5. cover1 (shown when gray) and cover2 (shown
            // when focused) sit 1 and 2 above it.
            sp.depth = (int)(info.postion.z * 1000);
            if (child.name == "cover1")
            {
                sp.depth += 1;
                child.gameObject.SetActive(info.isGray);
            }
            if (child.name == "cover2")
            {
                sp.depth += 2;
                child.gameObject.SetActive(info.isFocus);
            }
        }
        MJPUIConf conf = MJPUIConf.Get(site, info.type);
        // info.scale holds the sprite's pixel-perfect size from CreateMjObj, so the tile ends up
        // at conf.size. For example, size 60x90 on a 120x180 sprite gives scale 0.5.
        info.obj.transform.localScale = new Vector3(conf.size.x / info.scale.x, conf.size.y / info.scale.y, info.scale.z);
        info.obj.name = info.value.MjType + "_" + info.value.MjValue;
        SaveMjObj(info);
        return info.obj;
    }

    /// <summary>
    /// 保存麻将预设
    /// </summary>
    /// <param name="info">麻将UI信息</param>
    private void SaveMjObj(MJPUIInfo info)
    {
        // Objects are grouped under "seat_category" keys, the same keys Update and CreateMjObj
        // use.
        string key = info.own + "_" + info.type;
        if (!mMjAllObj.ContainsKey(key))
        {
            mMjAllObj[key] = new List<GameObject>();
        }
        mMjAllObj[key].Add(info.obj);
    }

    /// <summary>
    /// 创建麻将预设
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private GameObject CreateMjObj(MJPUIInfo info)
    {
        string key = info.own + "_" + info.type;
        // An info whose object exists but is not yet listed for this pass keeps it as is, skipping
        // the sprite and scale refresh below.
        if (info.obj != null && mMjAllObj.ContainsKey(key) && !mMjAllObj[key].Contains(info.obj))
        {
            return info.obj;
        }
        GameObject gameObject = null;
        // Takes the first non-null pooled object for the same key. Removing it from the pool keeps
        // Update's destroy loop off it, and the break ends the loop right after that removal.
        if (mMjDisObj.ContainsKey(key) && mMjDisObj[key] != null)
        {
            foreach (GameObject obj in mMjDisObj[key])
            {
                if (obj != null)
                {
                    gameObject = obj;
                    mMjDisObj[key].Remove(obj);
                    break;
                }
            }
        }
        if (gameObject == null)
        {
            gameObject = UnityEngine.GameObject.Instantiate(GetPaiPrefab(info)) as GameObject;
            // New objects are parented to the container that MJPUIPanel chooses for this info.
            gameObject.transform.parent = MJPUIPanel.Instance.GetParent(info);
        }
        UISprite sp = gameObject.transform.FindChild("MJ").GetComponent<UISprite>();
        sp.spriteName = GetSpriteName(info);
        // MakePixelPerfect sets the sprite to its native size, which is stored in info.scale for
        // Draw's scaling.
        sp.MakePixelPerfect();
        info.scale = new Vector3(sp.width, sp.height, 1);
        return gameObject;
    }

    /// <summary>
    /// 获取麻将图片名字
    /// </summary>
    /// <param name="info">麻将UI信息</param>
    /// <returns></returns>
    public string GetSpriteName(MJPUIInfo info)
    {
        // Peng and gang tiles whose own differs from from show the plain back.
        if ((info.type == MJPUIType.PENG || info.type == MJPUIType.GANG) && info.own != info.from)
        {
            return "back";
        }
        if (info.value.MjType == MaJiangPaiTypes.Back)
        {
            // Hidden tiles use back1 in hand and drawn positions, and back everywhere else.
            if (info.type == MJPUIType.SHOU || info.type == MJPUIType.MO)
            {
                return "back1";
            }
            else
            {
                return "back";
            }
        }
        return info.value.getSpriteName();
    }

    /// <summary>
    /// 加载预设
    /// </summary>
    private void LoadPrefab()
    {
        // All tile prefabs are children of one resource. A missing child path makes FindChild
        // return null, and the .gameObject access then throws.
        GameObject _main = Resources.Load("Prefabs/MJPUI") as GameObject;
        mPrefab[MJPUIPreName.ALL] = _main;
        mPrefab[MJPUIPreName.PANEL] = _main.transform.FindChild("PANEL").gameObject;
        mPrefab[MJPUIPreName.PAI_SHOU] = _main.transform.FindChild("PAI/SHOU").gameObject;
        mPrefab[MJPUIPreName.PAI_VERTICAL] = _main.transform.FindChild("PAI/VERTICAL").gameObject;
        mPrefab[MJPUIPreName.PAI_LEFT] = _main.transform.FindChild("PAI/LEFT").gameObject;
        mPrefab[MJPUIPreName.PAI_RIGHT] = _main.transform.FindChild("PAI/RIGHT").gameObject;
        mPrefab[MJPUIPreName.PAI_COUNT_SHOU] = _main.transform.FindChild("PAI/COUNT/SHOU").gameObject;
        mPrefab[MJPUIPreName.PAI_COUNT_PG] = _main.transform.FindChild("PAI/COUNT/PG").gameObject;
    }

    /// <summary>
    /// 获取麻将预设类型
    /// </summary>
    /// <param name="info">麻将UI信息</param>
    /// <returns></returns>
    private GameObject GetPaiPrefab(MJPUIInfo info)
    {
        Orientation site = TurnSite(info.own);
        MJPUIPreName key = MJPUIPreName.PAI_SHOU;
        // Only the player's own hand and drawn tiles keep PAI_SHOU. The opposite seat always uses
        // the vertical prefab, and the side seats use their own prefab for every category.
        switch (site)
        {
            case Orientation.Self:
                if (info.type == MJPUIType.DA || info.type == MJPUIType.PENG || info.type == MJPUIType.GANG)
                    key = MJPUIPreName.PAI_VERTICAL;
                break;
            case Orientation.Against:
                key = MJPUIPreName.PAI_VERTICAL;
                break;
            case Orientation.Left:
                key = MJPUIPreName.PAI_LEFT;
                break;
            case Orientation.Right:
                key = MJPUIPreName.PAI_RIGHT;
                break;
        }
        return mPrefab[key] as GameObject;
    }

    /// <summary>
    /// 根据麻将类型排序
    /// </summary>
    /// <param name="list">麻将列表</param>
    /// <returns></returns>
    public List<MJPUIInfo> Sort(List<MJPUIInfo> list)
    {
        // In-place bubble sort by MjType, then MjValue, returning the same list. Each pass settles
        // the largest remaining tile at the end, so count shrinks, and the sort stops after a pass
        // with no swap. An empty list exits after one pass.
        bool sorted;
        int count;
        MJPUIInfo temp;
        count = list.Count;
        sorted = true;
        while (sorted)
        {
            sorted = false;
            for (int i = 1; i < count; i++)
            {
                if (list[i - 1].value.MjType > list[i].value.MjType ||
                    (list[i - 1].value.MjType == list[i].value.MjType && list[i - 1].value.MjValue > list[i].value.MjValue))
                {
                    temp = list[i - 1];
                    list[i - 1] = list[i];
                    list[i] = temp;
                    sorted = true;
                }
            }
            count--;
        }
        return list;
    }

    /// <summary>
    /// 获取预设名字
    /// </summary>
    /// <param name="name">预设类型</param>
    /// <returns></returns>
    public GameObject GetPrefab(MJPUIPreName name)
    {
        return mPrefab[name] as GameObject;
    }

    /// <summary>
    /// 初始化MJPUI信息
    /// </summary>
    public void Clear()
    {
        if (MJPUIPanel.Instance != null)
        {
            MJPUIPanel.Instance.Clear();
        }
        Data.Clear();
        MJPUIAnim.Instance.Clear();
        // Dropping the singleton makes the next Instance call build a new object and reload the
        // prefabs.
        mInstance = null;
    }

    /// <summary>
    /// 转换方向（服务器的方向转换为绘牌使用的方向）
    /// </summary>
    /// <param name="site">服务器的方向</param>
    /// <returns></returns>
    public static Orientation TurnSite(SitDirection site)
    {
        // Converts a server seat into the drawing orientation through GamingData. The overload
        // below converts back.
        return GamingData.translateTheDir(site);
    }


    public static SitDirection TurnSite(Orientation site)
    {
        return GamingData.reverseTranslateTheDir(site);
    }
}
