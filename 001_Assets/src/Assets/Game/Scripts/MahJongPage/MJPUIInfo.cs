/*
 * Describes one tile on the table: its GameObject, value, type, target position and scale, the
 * seat it came from and the seat that owns it, plus gray and focus flags.
 */
using Eldeto.Game.MaJiang.Base;
using UnityEngine;

public class MJPUIInfo
{
    public GameObject obj;
    public MaJiangPai value;
    public MJPUIType type;
    public Vector3 postion;
    public Vector3 scale;
    public SitDirection from;
    public SitDirection own;
    /// <summary>
    /// �Ƿ��
    /// </summary>
    public bool isGray;
    /// <summary>
    /// �Ƿ�ѡ��
    /// </summary>
    public bool isFocus;

    public MJPUIInfo()
    {

    }

    public MJPUIInfo(MaJiangPai value, MJPUIType type, SitDirection own)
    {
        this.value = value;
        this.type = type;
        this.own = own;
    }
}
