/*
 * Carries one tile interaction of type SELECT, UNSELECT or OUTCARD, with its state, tile value and
 * GameObject; the three-argument constructor leaves state at its default.
 */
using Eldeto.Game.MaJiang.Base;
using UnityEngine;
public class MJPUIEvent {
    public MJPUIEvent.EVENT type;//�¼�����
    public MJPUIOPState state;//����״̬
    public MaJiangPai value;//��ֵ
    public GameObject obj;//����ִ�в���������
    public enum EVENT
    {
        SELECT,//ѡ��
        UNSELECT,//��ѡ��
        OUTCARD, //����
    }
    public MJPUIEvent()
    {

    }
    public MJPUIEvent(MJPUIEvent.EVENT type, MaJiangPai value,GameObject obj)
    {
        this.type = type;
        this.value = value;
        this.obj = obj;
    }

    public override string ToString()
    {
        return "״̬:" + state + ",����:" + type + ",��ֵ:" + value + ",����:" + obj;
    }
}
