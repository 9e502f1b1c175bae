/*
 * Keeps the per-seat tile records of the table view in an array of four dictionaries, one per
 * SitDirection index, each mapping a tile type to its list of MJPUIInfo. Get and Set fold GANG
 * into PENG, so both share one list. CheckEmpty creates missing seats and lists on demand, which
 * means Get never returns null. Clear drops all data at once.
 */
using Eldeto.Game.MaJiang.Base;
using System.Collections.Generic;
public class MJPUIData
{
    /// <summary>
    /// �����û����ݣ�
    /// �ж���λ(����˳��)(Dictionary)
    /// ����Ԫ�أ�(Dictionary)
    /// ����������(List)
    /// ��������(string)
    /// </summary>
    private Dictionary<MJPUIType, List<MJPUIInfo>>[] mUserData = new Dictionary<MJPUIType, List<MJPUIInfo>>[4];

    /// <summary>
    /// ��ȡָ���û���λ���齫����
    /// </summary>
    /// <param name="site">�û���λ</param>
    /// <param name="key">�齫����</param>
    /// <returns></returns>
    public List<MJPUIInfo> Get(SitDirection site, MJPUIType key)
    {
        //����/����4������ͬʱ�洢
        if (key == MJPUIType.GANG)
        {
            key = MJPUIType.PENG;
        }

        CheckEmpty(site, key);
        // Returns the stored list itself, so callers that change it change the data. site must
        // convert to an index from 0 to 3.
        return mUserData[(int)site][key];
    }

    /// <summary>
    /// ��ȡ�������е�����
    /// </summary>
    /// <returns></returns>
    public List<MJPUIInfo> GetAll()
    {
        List<MJPUIInfo> cache = new List<MJPUIInfo>();
        for (int i = 0; i < 4; i++)
        {
            if (mUserData[i] == null) continue;
            // Seats are read in index order and null seats skipped; the result is a new list
            // holding the same record objects.
            foreach (var p in mUserData[i].Values)
            {
                cache.AddRange(p);
            }
        }

        return cache;
    }

    /// <summary>
    /// �����û���������
    /// </summary>
    /// <param name="site">�û���λ</param>
    /// <param name="key">����</param>
    /// <param name="data">����</param>
    /// <param name="add">�Ƿ����</param>
    public void Set(SitDirection site, MJPUIType key, List<MJPUIInfo> data, bool add = false)
    {
        //����/����4������ͬʱ�洢
        if (key == MJPUIType.GANG)
        {
            key = MJPUIType.PENG;
        }

        CheckEmpty(site, key);
        // With add, data is appended to the existing list; otherwise the caller's list object
        // becomes the stored one.
        if (add)
        {
            mUserData[(int)site][key].AddRange(data);
        }
        else
        {
            mUserData[(int)site][key] = data;
        }
    }

    //����Ƿ���ڻ��߳�ʼ��
    private void CheckEmpty(SitDirection site, MJPUIType key)
    {
        if (mUserData[(int)site] == null)
        {
            mUserData[(int)site] = new Dictionary<MJPUIType, List<MJPUIInfo>>();
        }
        if (!mUserData[(int)site].ContainsKey(key))
        {
            mUserData[(int)site].Add(key, new List<MJPUIInfo>());
        }
    }

    /// <summary>
    /// ��������������
    /// </summary>
    public void Clear()
    {
        // A fresh array replaces the old one, so lists handed out earlier by Get are no longer
        // part of the data.
        mUserData = new Dictionary<MJPUIType, List<MJPUIInfo>>[4];
    }

    public override string ToString()
    {
        string temp = "UserData[";
        for (int i = 0; i < 4; i++)
        {
            // Each seat is named through MJPUI.TurnSite, and an empty seat prints as an empty
            // bracket pair.
            temp += MJPUI.TurnSite((SitDirection)((byte)i))+"[";
            Dictionary<MJPUIType, List<MJPUIInfo>> site = mUserData[i];
            if (site == null)
            {
                temp += "]";
                continue;
            }
            else
            {
                foreach (var p in site.Keys)
                {
                    temp += p + "[";
                    foreach (var c in site[p])
                    {
                        temp += c.value +"��";
                    }
                    temp += "]";
                }
                temp += "]";
            }
        }
        temp += "]";
        return temp;
    }
}
