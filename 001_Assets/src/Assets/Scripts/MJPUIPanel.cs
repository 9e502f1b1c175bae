/*
 * Lays out the four seats of the table. Start caches each seat's panel and its hand, meld and
 * discard containers in mObject. Init sets fixed local positions and copies them into mPosition,
 * and Adaption then pushes the edge areas outward to fit the screen's aspect. UpdatePanel
 * re-centres each hand from the stored positions of its last tiles, and GetParent chooses the
 * container a tile is placed under. Clear destroys all tile children and runs Init again before
 * Adaption, because Adaption adds to whatever positions are current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Eldeto.Game.MaJiang.Base;

public class MJPUIPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Start; MJPUIOp reaches the hand container through it.
    /// </summary>
    public static MJPUIPanel Instance;

    [NonSerialized]
    public UIPanel panel;

    /// <summary>
    /// Keys are "Panel_&lt;seat&gt;" and "&lt;seat&gt;_&lt;type&gt;" for SHOU, PENG and DA; PENG
    /// maps to the "PG" child and DA to the seat's child under CENTER.
    /// </summary>
    Dictionary<string, GameObject> mObject = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds positions as Init leaves them, before Adaption; UpdatePanel resets SHOU containers
    /// from here, and Adaption never moves those.
    /// </summary>
    Dictionary<string, Vector3> mPosition = new Dictionary<string, Vector3>();

    /// <summary>
    /// Half the extra width (x) and height (y) of the screen compared with the 854×480 layout.
    /// </summary>
    Vector2 mOffset = Vector2.zero;

    void Start()
    {
        Instance = this;
        panel = GetComponent<UIPanel>();

        for (var i = 0; i < 4; i++)
        {
            Orientation site = (Orientation)i;

            // Children are found by the upper-cased enum name, for example "SELF/SHOU".
            mObject["Panel_" + site] = transform.FindChild(site.ToString().ToUpper()).gameObject;
            mObject[site + "_" + MJPUIType.SHOU] = transform.FindChild(site.ToString().ToUpper() + "/SHOU").gameObject;
            mObject[site + "_" + MJPUIType.PENG] = transform.FindChild(site.ToString().ToUpper() + "/PG").gameObject;
            mObject[site + "_" + MJPUIType.DA] = transform.FindChild("CENTER/" + site.ToString().ToUpper()).gameObject;
        }
        // The lookups must come first, then Init, then Adaption.
        Init();
        Adaption();
    }

    void Init()
    {
        mObject["Panel_" + Orientation.Self].transform.localPosition = new Vector3(-40, -190, -5);
        mObject["Panel_" + Orientation.Against].transform.localPosition = new Vector3(64, 193, 0);
        mObject["Panel_" + Orientation.Left].transform.localPosition = new Vector3(-315, 13, 0);
        mObject["Panel_" + Orientation.Right].transform.localPosition = new Vector3(315, 13, 0);

        mObject[Orientation.Self + "_" + MJPUIType.DA].transform.localPosition = new Vector3(-138, -84, -1) + new Vector3(-1, 0, 0);
        mObject[Orientation.Against + "_" + MJPUIType.DA].transform.localPosition = new Vector3(139, 106, -1) + new Vector3(1, 0, 0);
        mObject[Orientation.Left + "_" + MJPUIType.DA].transform.localPosition = new Vector3(-175, 100, 0) + new Vector3(-10, 0, 0);
        mObject[Orientation.Right + "_" + MJPUIType.DA].transform.localPosition = new Vector3(175, -79, -6) + new Vector3(10, 0, 0);

        mObject[Orientation.Self + "_" + MJPUIType.PENG].transform.localPosition = new Vector3(-358, -14, 0);
		mObject[Orientation.Against + "_" + MJPUIType.PENG].transform.localPosition = new Vector3(229, 0, 0);
        mObject[Orientation.Left + "_" + MJPUIType.PENG].transform.localPosition = new Vector3(16, 144, 0);
        mObject[Orientation.Right + "_" + MJPUIType.PENG].transform.localPosition = new Vector3(-16, -144, 0);

        mObject[Orientation.Self + "_" + MJPUIType.SHOU].transform.localPosition = new Vector3(-30, 0, 0);
		mObject[Orientation.Against + "_" + MJPUIType.SHOU].transform.localPosition = new Vector3(-60, 0, 0) + new Vector3(30, 0, 0);
        mObject[Orientation.Left + "_" + MJPUIType.SHOU].transform.localPosition = new Vector3(-25, 0, 0) + new Vector3(0, 20, 0);
        mObject[Orientation.Right + "_" + MJPUIType.SHOU].transform.localPosition = new Vector3(25, 0, 0);

        for (var i = 0; i < 4; i++)
        {
            Orientation site = (Orientation)i;
            mPosition["Panel_" + site] = mObject["Panel_" + site].transform.localPosition;
            mPosition[site + "_" + MJPUIType.SHOU] = mObject[site + "_" + MJPUIType.SHOU].transform.localPosition;
            mPosition[site + "_" + MJPUIType.PENG] = mObject[site + "_" + MJPUIType.PENG].transform.localPosition;
            mPosition[site + "_" + MJPUIType.DA] = mObject[site + "_" + MJPUIType.DA].transform.localPosition;
        }
    }

    void Adaption()
    {
        // Min and max make the result the same in portrait and landscape.
        float minx = Mathf.Min(Screen.width, Screen.height);
        float maxx = Mathf.Max(Screen.width, Screen.height);

        // Compares the screen's aspect with 854:480; only a screen relatively taller than that
        // reference raises the height.
        float rate = minx / (float)480 * (float)854 / (float)maxx;
        float height = 480f;
        if (rate > 1)
        {
            height = rate * 480;
        }

        // For example, 2340×1080 gives rate 0.82, so the height stays 480 and the offset is
        // ((480·2340/1080 − 854)/2, 0) = (93, 0).
        mOffset = new Vector2((int)height * maxx / (float)minx - 854, (int)height - 480) / 2;

        // Panels move outward along their own axis, and the meld containers move along the other
        // axis.
        mObject["Panel_" + Orientation.Self].transform.localPosition -= new Vector3(0, mOffset.y, 0);
        mObject["Panel_" + Orientation.Against].transform.localPosition += new Vector3(0, mOffset.y, 0);
        mObject["Panel_" + Orientation.Left].transform.localPosition -= new Vector3(mOffset.x, 0, 0);
        mObject["Panel_" + Orientation.Right].transform.localPosition += new Vector3(mOffset.x, 0, 0);

        mObject[Orientation.Self + "_" + MJPUIType.PENG].transform.localPosition -= new Vector3(mOffset.x, 0, 0);
        mObject[Orientation.Against + "_" + MJPUIType.PENG].transform.localPosition += new Vector3(mOffset.x, 0, 0);
        mObject[Orientation.Left + "_" + MJPUIType.PENG].transform.localPosition += new Vector3(0, mOffset.y, 0);
        mObject[Orientation.Right + "_" + MJPUIType.PENG].transform.localPosition -= new Vector3(0, mOffset.y, 0);
    }

    public void UpdatePanel()
    {
		for (byte i = 0; i < 4; i++)
        {
			// Data is indexed by SitDirection; TurnSite maps each seat to its place on screen.
			Orientation site = MJPUI.TurnSite((SitDirection)i);
			List<MJPUIInfo> lisShou = MJPUI.Instance.Data.Get((SitDirection)(i), MJPUIType.SHOU);
			List<MJPUIInfo> lisPeng = MJPUI.Instance.Data.Get((SitDirection)(i), MJPUIType.PENG);
			
			// Starts from the stored position each time, so repeated calls do not accumulate.
			mObject[site + "_" + MJPUIType.SHOU].transform.localPosition = mPosition[site + "_" + MJPUIType.SHOU];
			
			switch (site)
			{
			case Orientation.Self:
				{
					if (lisPeng.Count > 0)
					{
						// Shifts by half the last meld tile's x, then back by half the last hand
						// tile's x. For example, 200 and 600 give −30 + 100 − 300 = −230.
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition += new Vector3(lisPeng[lisPeng.Count-1].postion.x/2, 0, 0);
					}
					if (lisShou.Count > 0)
					{
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition -= new Vector3(lisShou[lisShou.Count-1].postion.x/2, 0, 0);
					}
				}
				break;
			case Orientation.Against:
				{
					if (lisPeng.Count > 0)
					{
						// Against adds a further 20 when it has melds.
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition += new Vector3(lisPeng[lisPeng.Count-1].postion.x/2 + 20, 0, 0);
					}
					if (lisShou.Count > 0)
					{
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition -= new Vector3(lisShou[lisShou.Count-1].postion.x/2, 0, 0);
					}
				}
				break;
			case Orientation.Left:
				{
                    // Side seats shift only vertically, and only by their hand tiles.
                    if (lisShou.Count > 0)
					{
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition -= new Vector3(0, lisShou[lisShou.Count-1].postion.y/2, 0);
					}
				}
				break;
			case Orientation.Right:
				{
					if (lisShou.Count > 0)
					{
						mObject[site + "_" + MJPUIType.SHOU].transform.localPosition -= new Vector3(0, lisShou[lisShou.Count-1].postion.y/2, 0);
					}
				}
				break;
			}
		}
    }

    public Transform GetParent(MJPUIInfo mj)
    {
        // Any type not listed below, and MO, is placed under the seat's SHOU container; PENG and
        // GANG share the PG container.
        Orientation site = MJPUI.TurnSite(mj.own);
        Transform transform = Instance.mObject[site + "_" + MJPUIType.SHOU].transform;

        switch (mj.type)
        {
            case MJPUIType.PENG:
            case MJPUIType.GANG:
                transform = Instance.mObject[site + "_" + MJPUIType.PENG].transform;
                break;
            case MJPUIType.MO:
                transform = Instance.mObject[site + "_" + MJPUIType.SHOU].transform;
                break;
            case MJPUIType.DA:
                transform = Instance.mObject[site + "_" + MJPUIType.DA].transform;
                break;
            default:
                break;
        }
        return transform;
    }

    public Transform GetSelfShouParent()
    {
        return Instance.mObject[Orientation.Self + "_" + MJPUIType.SHOU].transform;
    }

    public GameObject SetPanel(Orientation site, MJPUIType type, Vector3 postion)
    {
        string id = site + "_" + type;

        // Returns null and moves nothing for keys with no cached container, such as GANG or MO.
        if (mObject.ContainsKey(id))
        {
            mObject[id].transform.localPosition = postion;
            return mObject[id];
        }
        return null;
    }

    public void Clear()
    {
        for (var i = 0; i < 4; i++)
        {
            Orientation site = (Orientation)i;

            foreach (Transform child in mObject[site + "_" + MJPUIType.SHOU].transform)
            {
                // Unity's Destroy takes effect after the current frame, so the children being
                // looped over are not removed mid-loop.
                GameObject.Destroy(child.gameObject);
            }

            foreach (Transform child in mObject[site + "_" + MJPUIType.PENG].transform)
            {
                GameObject.Destroy(child.gameObject);
            }

            foreach (Transform child in mObject[site + "_" + MJPUIType.DA].transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        // Absolute positions are restored before the offsets are added again, so repeated clears
        // do not drift.
        Init();
        Adaption();
    }
}
