/*
 * Keeps the own pig flag in static state; checkPigAni stores it and, for a pig with no
 * PigAnimation.PigObj yet, shows the pig head animation once.
 */
using UnityEngine;

//花猪: 记录自己是否花猪, 是则显示小猪头动画 (PigAnimation)
public class PigUtil
{
    private static bool s_IsPig = false;

    public static void ini()
    {
        s_IsPig = false;
    }

    public static bool IsPig()
    {
        return s_IsPig;
    }

    public static void checkPigAni(bool isPig)
    {
        s_IsPig = isPig;
        if (!isPig || PigAnimation.PigObj != null)
            return;
        GameObject obj = Object.Instantiate(Resources.Load("Prefabs/Game/Pig", typeof(GameObject))) as GameObject;
        obj.transform.parent = UICamera.mainCamera.transform;
        obj.transform.localScale = Vector3.one;
        PigAnimation pig = obj.GetComponent<PigAnimation>();
        // The prefab may lack the component, so it is added before InitData runs.
        if (pig == null)
            pig = obj.AddComponent<PigAnimation>();
        pig.InitData(true);
    }
}
