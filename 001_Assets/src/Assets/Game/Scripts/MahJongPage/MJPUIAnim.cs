/*
 * Drives the tile animations of the mahjong table view: dealing, hiding and re-showing a hand,
 * drawing, discarding and melding. Each method works on MJPUIInfo records, draws tiles through
 * MJPUI, reads hand lists from MJPUI.Instance.Data and starts position, alpha and scale tweens on
 * their GameObjects. Later steps are scheduled with Timer.Wait at fixed delays counted from the
 * call. LiPai and PengGang call the supplied callback after their last step has run. Copies of
 * discarded tiles are kept in a shared list so that Clear can destroy them.
 */
using Eldeto.Game.MaJiang.Base;
using System.Collections.Generic;
using UnityEngine;

public class MJPUIAnim
{
    private static MJPUIAnim mInstance = null;
    /// <summary>
    /// Created lazily on first access; every caller then shares this one instance and its mObjList.
    /// </summary>
    public static MJPUIAnim Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MJPUIAnim();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Floating copies of discarded tiles made by DaPai, newest first; RecordObj rebuilds this list
    /// and Clear destroys its entries.
    /// </summary>
    private List<GameObject> mObjList = new List<GameObject>();

    /// <summary>
    /// ���ƣ�ֻ����ʼ����ʱ�򡪡����е��Ƹ�λ����
    /// |___________|__ ������__
    /// |  ����     |
    /// |           |      |
    /// |___________| ������|
    /// </summary>
    public void FaPai(List<MJPUIInfo> list)
    {
        //����˳��
        MJPUIPanel.Instance.SetPanel(Orientation.Self, MJPUIType.SHOU, new Vector3(-327, 0, 0));
        MJPUIPanel.Instance.SetPanel(Orientation.Against, MJPUIType.SHOU, new Vector3(168, 0, 0));
        MJPUIPanel.Instance.SetPanel(Orientation.Left, MJPUIType.SHOU, new Vector3(-25, 142, 0));
        MJPUIPanel.Instance.SetPanel(Orientation.Right, MJPUIType.SHOU, new Vector3(25, -142, 0));

        //������Ƶ�����ע����ֽ���
        foreach (var p in list)
        {
            // First pass: each tile is drawn and pushed 50 units from where Draw left it (up for
            // Self, down for Against, right for Left, left for Right), so it has a distance to
            // travel.
            var obj = MJPUI.Instance.Draw(p);
            switch (MJPUI.TurnSite(p.own))
            {
                case Orientation.Self: obj.transform.localPosition += new Vector3(0, 50, 0); break;
                case Orientation.Against: obj.transform.localPosition += new Vector3(0, -50, 0); break;
                case Orientation.Left: obj.transform.localPosition += new Vector3(50, 0, 0); break;
                case Orientation.Right: obj.transform.localPosition += new Vector3(-50, 0, 0); break;
            }
        }

        //������Ƶ��ƶ�����
        foreach (var p in list)
        {
            // The second pass starts only after every tile is drawn. TweenAlpha.Begin starts from
            // the current alpha, so from is forced to 0; each tile then fades in over 0.2s while
            // sliding to p.postion over 0.3s.
            TweenAlpha alpha = TweenAlpha.Begin(p.obj, 0.2f, 1);
            alpha.from = 0;
            TweenPosition.Begin(p.obj, 0.3f, p.postion);
        }
    }

    /// <summary>
    /// Hides and re-shows the current player's hand. At 0.5s every hand tile and the first drawn
    /// tile switch to the back sprite; at 1s they get their face sprites again and proxy is called.
    /// </summary>
    public void LiPai(MJPUIDelegate proxy)
    {
        TimerHandle t1 = delegate
        {
            // GamingData.CurrentIdx is read when the timer fires, not when LiPai is called, so the
            // seat current at that moment is the one flipped.
            var list = MJPUI.Instance.Data.Get(GamingData.CurrentIdx, MJPUIType.SHOU);
            foreach (var p in list)
            {
                if (p.obj != null)
                {
                    UISprite sprite = p.obj.transform.FindChild("MJ").GetComponent<UISprite>();
                    sprite.spriteName = "back";
                    sprite.MakePixelPerfect();
                }
            }
            var temp = MJPUI.Instance.Data.Get(GamingData.CurrentIdx, MJPUIType.MO);
            if (temp.Count > 0)
            {
                UISprite sprite = temp[0].obj.transform.FindChild("MJ").GetComponent<UISprite>();
                sprite.spriteName = "back";
                sprite.MakePixelPerfect();
            }
        };

        TimerHandle t2 = delegate
        {
            var list = MJPUI.Instance.Data.Get(GamingData.CurrentIdx, MJPUIType.SHOU);
            foreach (var p in list)
            {
                if (p.obj != null)
                {
                    UISprite sprite = p.obj.transform.FindChild("MJ").GetComponent<UISprite>();
                    sprite.spriteName = MJPUI.Instance.GetSpriteName(p);
                    sprite.MakePixelPerfect();
                }
            }
            var temp = MJPUI.Instance.Data.Get(GamingData.CurrentIdx, MJPUIType.MO);
            if (temp.Count > 0)
            {
                UISprite sprite = temp[0].obj.transform.FindChild("MJ").GetComponent<UISprite>();
                sprite.spriteName = MJPUI.Instance.GetSpriteName(temp[0]);
                sprite.MakePixelPerfect();
            }
            proxy();
        };

        Timer.Wait(0.5f, t1);
        Timer.Wait(1f, t2);
    }

    /// <summary>
    /// Draws a single tile, offsets it 50 units the same way FaPai does, and slides it into
    /// pai.postion over 0.3s without a fade.
    /// </summary>
    public void MoPai(MJPUIInfo pai)
    {
        //�����ƵĶ�λ
        var obj = MJPUI.Instance.Draw(pai);
        switch (MJPUI.TurnSite(pai.own))
        {
            case Orientation.Self: obj.transform.localPosition += new Vector3(0, 50, 0); break;
            case Orientation.Against: obj.transform.localPosition += new Vector3(0, -50, 0); break;
            case Orientation.Left: obj.transform.localPosition += new Vector3(50, 0, 0); break;
            case Orientation.Right: obj.transform.localPosition += new Vector3(-50, 0, 0); break;
        }

        //�Ƹ������ƶ�����
        TweenPosition.Begin(pai.obj, 0.3f, pai.postion);
    }

    /// <summary>
    /// Animates a discard. A standalone copy of the tile moves to a fixed position for its seat,
    /// the original is destroyed, the hand closes up, and the drawn tile mo slides into its slot
    /// last. Nothing happens when pai has no GameObject.
    /// </summary>
    public void DaPai(MJPUIInfo pai, MJPUIInfo mo)
    {
        if (pai.obj == null) return;

        //����һ�Ŵ������
        GameObject target = GameObject.Instantiate(MJPUI.Instance.GetPrefab(MJPUIPreName.PAI_VERTICAL)) as GameObject;
        target.AddComponent<UIPanel>().depth = 2;
        // Parenting to the tile's parent first means the scale and position copied below are in
        // the original's space; the z of -4 brings the copy forward.
        target.transform.parent = pai.obj.transform.parent;
        UISprite sprite = target.transform.FindChild("MJ").GetComponent<UISprite>();
        target.transform.FindChild("cover1").gameObject.SetActive(false);
        target.transform.FindChild("cover2").gameObject.SetActive(false);
        sprite.spriteName = pai.value.getSpriteName();
        sprite.MakePixelPerfect();
        GameObject.Destroy(sprite.gameObject.collider);
        target.transform.localScale = pai.obj.transform.localScale;
        target.transform.localPosition = pai.obj.transform.localPosition + new Vector3(0, 0, -4);
        // Unity's parent setter keeps the world position, so moving the copy to the grandparent
        // leaves it where the tile was but outside the hand container.
        target.transform.parent = pai.obj.transform.parent.parent;
        sprite.transform.localPosition = new Vector3(0, 0, 0);
        sprite.depth = 100;
        //�����Ƶ�������ʧ
        GameObject.Destroy(pai.obj);
        GameObject.Destroy(target, 2.5f);

        //�Ŵ������ָ���ԭ��
        Vector3 postion = Vector3.zero;
        switch (MJPUI.TurnSite(pai.own))
        {
            case Orientation.Self: postion = new Vector3(40, 90, -4); break;
            case Orientation.Against: postion = new Vector3(-64, -70, -4); break;
            case Orientation.Left: postion = new Vector3(30, -13, -4); break;
            case Orientation.Right: postion = new Vector3(-30, -13, -4); break;
        }
        RecordObj(target);
        TweenPosition.Begin(target, 0.2f, postion);
        TweenScale.Begin(target, 0.2f, new Vector3(1, 1, 1));

        //���Ƶ���λ��1�ƴ�ֱ
        var list = MJPUI.Instance.Data.Get(pai.own, MJPUIType.SHOU);
        foreach (var p in list)
        {
            if (p.obj != null)
            {
                UISprite temp = p.obj.transform.FindChild("MJ").GetComponent<UISprite>();
                // Sprite depth is the slot z times 1000, so a z of 0.002 gives depth 2, and tiles
                // with larger z draw on top.
                temp.depth = (int)(p.postion.z * 1000);
                // Every other hand tile slides to its slot now. mo stays where it is at depth
                // 10000, keeping it on top until it moves at 0.4s; at 0.6s its depth drops back to
                // the z-based value.
                if (p.obj != mo.obj)
                {
                    TweenPosition.Begin(p.obj, 0.2f, p.postion);
                }
                else
                {
                    temp.depth = 10000;
                }
            }
        }

        // UpdatePanel moves the panel to its new place. The new position is captured, the old one
        // restored, and the panel is tweened there, so it slides instead of jumping.
        Transform t = MJPUIPanel.Instance.GetParent(pai);
        Vector3 oldpostion = t.localPosition;
        MJPUIPanel.Instance.UpdatePanel();
        Vector3 target1 = t.localPosition;
        t.localPosition = oldpostion;
        TweenPosition.Begin(t.gameObject, 0.2f, target1);

        //�ӳ�0.4��
        Timer.Wait(0.4f, delegate
        {
            if (mo.obj != null)
            {
                TweenPosition.Begin(mo.obj, 0.2f, mo.postion);
            }
        });

        Timer.Wait(0.6f, delegate
        {
            //���Ƶ�����λ��
            if (mo.obj != null)
            {
                UISprite temp = mo.obj.transform.FindChild("MJ").GetComponent<UISprite>();
                temp.depth = (int)(mo.postion.z * 1000);
            }
        });
    }

    /// <summary>
    /// Animates a meld: tiles are lifted, faded, then the owner's hand and panel close up, and
    /// proxy runs at 0.6s. list needs at least one entry, because list[0] gives the owner and the
    /// panel.
    /// </summary>
    public void PengGang(List<MJPUIInfo> list, MJPUIDelegate proxy)
    {
        foreach (var p in list)
        {
            // Lifting stops at the first tile not owned by Self, so only a leading run of Self
            // tiles rises 60 units; every tile in list still fades at 0.2s.
            if (MJPUI.TurnSite(p.own) != Orientation.Self)
            {
                break;
            }
            if (p.obj != null)
            {
                TweenPosition.Begin(p.obj, 0.2f, p.obj.transform.localPosition + new Vector3(0, 60, 0));
            }
        }

        Timer.Wait(0.2f, delegate
        {
            foreach (var p in list)
            {
                if (p.obj != null)
                {
                    TweenAlpha.Begin(p.obj, 0.2f, 0);
                }
            }
        });

        Timer.Wait(0.4f, delegate
        {
            var userlist = MJPUI.Instance.Data.Get(list[0].own, MJPUIType.SHOU);
            foreach (var p in userlist)
            {
                if (p.obj == null) continue;
                UISprite temp = p.obj.transform.FindChild("MJ").GetComponent<UISprite>();
                temp.depth = (int)(p.postion.z * 1000);
                TweenPosition.Begin(p.obj, 0.2f, p.postion);
            }
            Transform t = MJPUIPanel.Instance.GetParent(list[0]);
            Vector3 oldpostion = t.localPosition;
            MJPUIPanel.Instance.UpdatePanel();
            Vector3 target = t.localPosition;
            t.localPosition = oldpostion;
            TweenPosition.Begin(t.gameObject, 0.2f, target);
        });

        Timer.Wait(0.6f, delegate
        {
            proxy();
        });
    }

    /// <summary>
    /// Builds a new list with obj first, followed by the old entries that are still alive.
    /// Destroyed Unity objects compare equal to null, so they drop out here.
    /// </summary>
    public void RecordObj(GameObject obj)
    {
        List<GameObject> cache = new List<GameObject>();
        cache.Add(obj);
        foreach (GameObject old in mObjList)
        {
            if (old != null)
            {
                cache.Add(old);
            }
        }
        mObjList = cache;
    }

    public void Clear()
    {
        foreach (GameObject p in mObjList)
        {
            GameObject.Destroy(p);
        }
    }
    public void Log(string msg)
    {
    }
}
