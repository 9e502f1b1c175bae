/*
 * Holds parameterless button handlers, named by action, that pass checking ready hands, checking
 * wins, peng, gang, hu, pass and getting ready on to static helper classes.
 */
using UnityEngine;

public class GameButtonMessager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void ChaTing()
    {
        ChaTingUtil.ChaTing();
    }

    void ChaHu()
    {
        ChaHuUtil.ChaHu();
    }
    void PengAction()
    {
        ButtonPanelUtil.PengAction();
    }

    void GangAction()
    {
        ButtonPanelUtil.GangAction();
    }

    /// <summary>
    /// Unlike the other handlers, this one calls no helper.
    /// </summary>
    void TingAction()
    {
         
    }

    void HuAction()
    {
        ButtonPanelUtil.HuAction();
    }

    void PassAction()
    {
        ButtonPanelUtil.PassAction();
    }

    void Prepare()
    {
        PrepareUtil.PrepareAction();
    }
}
