/*
 * Builds and holds the layout parameters for mahjong tiles: tile size, the step between tiles, a
 * start offset, a secondary offset and a line count, chosen by seat orientation and tile type. Get
 * serves instances from a static table keyed by the text "<site>_<type>" and builds a missing
 * entry through InitConif on first request. Set stores or replaces an entry, and GetInit builds a
 * fresh instance that is not cached. Each builder starts from the field defaults and overrides
 * only the cases it lists. CountConfig builds one more set that ignores orientation.
 */
using Eldeto.Game.MaJiang.Base;
using System.Collections;
using UnityEngine;

/// <summary>
/// �齫�Ĳ���
/// </summary>
public class MJPUIConf
{
    /// <summary>
    /// Shared by all callers for the life of the process. An entry placed by Set is returned
    /// unchanged by Get, because Get only builds keys that are absent.
    /// </summary>
    private static Hashtable mConfig = new Hashtable();

    public Vector2 size = new Vector2(56, 80);      //��Ŵ�С
    /// <summary>
    /// The z part, such as 0.001, steps depth along a row alongside the x or y spacing.
    /// </summary>
    public Vector3 gap = Vector3.zero;              //���֮��ļ����룺�������ԡ���׼��
    public Vector3 offset = Vector3.zero;           //��������ʼ��ƫ����
    public Vector3 subOffset = Vector3.zero;        //������Ϣ���������
    /// <summary>
    /// Defaults to 1; only DA layouts raise it, to 10 for Self and Against and to 8 for Left and
    /// Right.
    /// </summary>
    public int lineCount = 1;                       //ÿ�е��Ƹ���

    /// <summary>
    /// ��ȡ�齫�Ĳ���
    /// </summary>
    /// <param name="site">���䷽λ</param>
    public static MJPUIConf Get(Orientation site, MJPUIType type)
    {
        // Enum values format by name, so Get(Orientation.Self, MJPUIType.SHOU) uses the key
        // "Self_SHOU". On the first call it caches SelfConfig(SHOU), whose gap is (50, 0, 0.001).
        string key = site + "_" + type;
        if (!mConfig.ContainsKey(key))
        {
            InitConif(site, type);
        }

        // The Hashtable indexer yields null for an absent key and `as` passes it on, so a site
        // that matches none of the four InitConif cases returns null.
        return mConfig[key] as MJPUIConf;
    }

    /// <summary>
    /// ���ýű�
    /// </summary>
    /// <param name="site">������λ</param>
    /// <param name="config">����ʵ��</param>
    public static void Set(Orientation site, MJPUIType type, MJPUIConf config)
    {
        string key = site + "_" + type;
        mConfig[key] = config;
    }

    /// <summary>
    /// ��ȡ����λ�õ����в��ñ�
    /// </summary>
    /// <param name="site">���䷽λ</param>
    /// <returns></returns>
    public static MJPUIConf GetInit(Orientation site, MJPUIType type)
    {
        // Any site other than Self, Against or Left falls through to the Right layout; the result
        // is new on each call and is not stored in the table.
        switch (site)
        {
            case Orientation.Self: return SelfConfig(type);
            case Orientation.Against: return AgainstConfig(type);
            case Orientation.Left: return LeftConfig(type);
        }
        return RightConfig(type);
    }

    /// <summary>
    /// ��ʼ�����еĲ��ñ�
    /// </summary>
    private static void InitConif(Orientation site, MJPUIType type)
    {
        // Stores only the requested site and type; other combinations are built on their own first
        // Get.
        switch (site)
        {
            case Orientation.Self:
                mConfig[Orientation.Self + "_" + type] = SelfConfig(type);
                break;
            case Orientation.Against:
                mConfig[Orientation.Against + "_" + type] = AgainstConfig(type);
                break;
            case Orientation.Left:
                mConfig[Orientation.Left + "_" + type] = LeftConfig(type);
                break;
            case Orientation.Right:
                mConfig[Orientation.Right + "_" + type] = RightConfig(type);
                break;
        }
    }

    #region ���������õĲ��ñ�
    /// <summary>
    /// �����������õĲ��ñ�
    /// </summary>
    /// <param name="type">�Ƶ����ͣ����ơ�ģ�������ơ��Ƶȣ�</param>
    /// <returns></returns>
    private static MJPUIConf SelfConfig(MJPUIType type)
    {
        // Self lays tiles along +x. SHOU steps 50 at the default 56x80 size, and DA shrinks to
        // 33x48 with a lineCount of 10, starting 36 units below.
        MJPUIConf config = new MJPUIConf();
        switch (type)
        {
            case MJPUIType.SHOU:
                config.gap = new Vector3(50, 0, 0.001f);
                break;
            case MJPUIType.MO:
                config.offset = new Vector3(60, 0, 0);
                break;
            case MJPUIType.DA:
                config.size = new Vector2(33, 48);
                config.lineCount = 10;
                config.gap = new Vector3(31, 0, 0.001f);
                config.offset = new Vector3(0, -36, 0.001f);
                break;
            case MJPUIType.PENG:
                config.size = new Vector2(33, 48);
                config.gap = new Vector3(31, 0, 0.001f);
                config.offset = new Vector3(10, 0, 0);
                break;
            case MJPUIType.GANG:
                config.size = new Vector2(33, 48);
                config.gap = new Vector3(31, 0, 0.001f);
                config.offset = new Vector3(10, 0, 0);
                // For GANG, the subOffset x of -31 is exactly one gap step back, with 12 added in
                // y and 0.002 in z.
                config.subOffset = new Vector3(-31, 12, 0.002f);
                break;
        }
        return config;
    }

    /// <summary>
    /// ���ɶԼ����õĲ��ñ�
    /// </summary>
    /// <param name="type">�Ƶ����ͣ����ơ�ģ�������ơ��Ƶȣ�</param>
    /// <returns></returns>
    private static MJPUIConf AgainstConfig(MJPUIType type)
    {
        MJPUIConf config = new MJPUIConf();
        // Against sets a smaller 31x46 size up front, which SHOU and MO keep; DA, PENG and GANG
        // replace it with 33x48. Steps run along -x, and z decreases along the row.
        config.size = new Vector2(31, 46);
        switch (type)
        {
            case MJPUIType.SHOU:
                config.gap = new Vector3(-29, 0, -0.001f);
                break;
            case MJPUIType.MO:
                config.offset = new Vector3(-40, 0, -0.001f);
                break;
            case MJPUIType.DA:
                config.size = new Vector2(33, 48);
                config.lineCount = 10;
                config.gap = new Vector3(-31, 0, -0.001f);
                config.offset = new Vector3(0, 36, -0.001f);
                break;
            case MJPUIType.PENG:
                config.size = new Vector2(33, 48);
                config.gap = new Vector3(-31, 0, -0.001f);
                config.offset = new Vector3(-10, 0, 0);
                break;
            case MJPUIType.GANG:
                config.size = new Vector2(33, 48);
                config.gap = new Vector3(-31, 0, -0.001f);
                config.offset = new Vector3(-10, 0, 0);
                config.subOffset = new Vector3(31, 12, 0.003f);
                break;
        }
        return config;
    }

    /// <summary>
    /// ���������õĲ��ñ�
    /// </summary>
    /// <param name="type">�Ƶ����ͣ����ơ�ģ�������ơ��Ƶȣ�</param>
    /// <returns></returns>
    private static MJPUIConf LeftConfig(MJPUIType type)
    {
        // Left lays tiles along -y, with narrow 17x39 tiles for SHOU and MO, and a lineCount of 8
        // for DA, offset 39 units along -x.
        MJPUIConf config = new MJPUIConf();
        switch (type)
        {
            case MJPUIType.SHOU:
                config.size = new Vector2(17, 39);
                config.gap = new Vector3(0, -21, 0.001f);
                break;
            case MJPUIType.MO:
                config.size = new Vector2(17, 39);
                config.offset = new Vector3(0, -30, 0.001f);
                break;
            case MJPUIType.DA:
                config.size = new Vector2(41, 36);
                config.lineCount = 8;
                config.gap = new Vector3(0, -26, 0.001f);
                config.offset = new Vector3(-39, 0, -0.001f);
                break;
            case MJPUIType.PENG:
                config.size = new Vector2(36, 32);
                config.gap = new Vector3(0, -23, 0.001f);
                config.offset = new Vector3(0, -10, 0);
                break;
            case MJPUIType.GANG:
                config.size = new Vector2(36, 32);
                config.gap = new Vector3(0, -23, 0.001f);
                config.offset = new Vector3(0, -10, 0);
                config.subOffset = new Vector3(-6, 32, 0.002f);
                break;
        }
        return config;
    }

    /// <summary>
    /// ���ü��������õĲ��ñ�
    /// </summary>
    /// <param name="type">�Ƶ����ͣ����ơ�ģ�������ơ��Ƶȣ�</param>
    /// <returns></returns>
    private static MJPUIConf RightConfig(MJPUIType type)
    {
        // For SHOU, MO, DA and PENG, Right mirrors Left: the sizes match, gap and offset flip sign
        // along y (and along x for the DA offset), and the z signs are reversed.
        MJPUIConf config = new MJPUIConf();
        switch (type)
        {
            case MJPUIType.SHOU:
                config.size = new Vector2(17, 39);
                config.gap = new Vector3(0, 21, -0.001f);
                break;
            case MJPUIType.MO:
                config.size = new Vector2(17, 39);
                config.offset = new Vector3(0, 30, -0.001f);
                break;
            case MJPUIType.DA:
                config.size = new Vector2(41, 36);
                config.lineCount = 8;
                config.gap = new Vector3(0, 26, -0.001f);
                config.offset = new Vector3(39, 0, 0.001f);
                break;
            case MJPUIType.PENG:
                config.size = new Vector2(36, 32);
                config.gap = new Vector3(0, 23, -0.001f);
                config.offset = new Vector3(0, 10, 0);
                break;
            case MJPUIType.GANG:
                config.size = new Vector2(36, 32);
                config.gap = new Vector3(0, 23, -0.001f);
                config.offset = new Vector3(0, 10, 0);
                config.subOffset = new Vector3(6, -15, 0.002f);
                break;
        }
        return config;
    }
    #endregion

    #region ������ʾ�������ļ���ͳ�ƣ�
    /// <summary>
    /// �������ͳ�Ƶ����ñ�
    /// </summary>
    /// <param name="type">�Ƶ����ͣ����ơ�ģ�������ơ��Ƶȣ�</param>
    /// <returns></returns>
    public static MJPUIConf CountConfig(MJPUIType type)
    {
        // Every type gets a size of 38x56. SHOU, PENG and GANG step 35 along +x, as Self does,
        // while types not listed, such as MO and DA, keep a zero gap and offset.
        MJPUIConf config = new MJPUIConf();
        config.size = new Vector2(38, 56);
        switch (type)
        {
            case MJPUIType.SHOU:
                config.gap = new Vector3(35, 0, 0.001f);
                break;
            case MJPUIType.PENG:
                config.gap = new Vector3(35, 0, 0.001f);
                config.offset = new Vector3(10, 0, 0);
                break;
            case MJPUIType.GANG:
                config.gap = new Vector3(35, 0, 0.001f);
                config.offset = new Vector3(10, 0, 0);
                config.subOffset = new Vector3(-35, 12, 0.002f);
                break;
        }
        return config;
    }
    #endregion
}
