/*
 * Lets the local player pick a piao value and shows each seat's chosen value next to that seat.
 * HandlePiaoMsg handles two message IDs. One spawns a button-list prefab, and SetShow lays out one
 * button per offered value, up to six. The other records a player's value in GamingData.PiaoVals
 * and adds a number marker for that seat. A button click reaches an OnChoosePiao_n method through
 * UIButtonMessage, and SetPiaoVal sends the matching value for the local seat. The static Instance
 * holds the live button list so HideBtnList can destroy it, and the markers sit under one holder
 * object beneath the UI camera, removed together by DestroyHuaList.
 */
using UnityEngine;
using System;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.Utility.Common;
using Eldeto.Common;
public class PiaoUtil : MonoBehaviour
{
    #region 飘按钮点击事件
#pragma warning disable 168
    /// <summary>
    /// The index is the button position, which is also the position of its value in m_ValList.
    /// </summary>
    private void SetPiaoVal(int index)
    {
        FileLog.Log("---PiaoUtil--SetPiaoVal--i=" + index + "--Piao Value=" + m_ValList[index]);

        PlayerPiaoMsg piaoMessge = new PlayerPiaoMsg();
        piaoMessge.Idx = GamingData.CurrentIdx;
        piaoMessge.PiaoVal = m_ValList[index];
        MaJiangGameModule.Instance.SendMsg(piaoMessge);
    }
    /// <summary>
    /// SetBtn targets these methods by name, "OnChoosePiao_" plus the index, so there must be one
    /// for each of the six possible buttons.
    /// </summary>
    private void OnChoosePiao_0()
    {
        SetPiaoVal(0);
    }
    private void OnChoosePiao_1()
    {
        SetPiaoVal(1);
    }
    private void OnChoosePiao_2()
    {
        SetPiaoVal(2);
    }
    private void OnChoosePiao_3()
    {
        SetPiaoVal(3);
    }
    private void OnChoosePiao_4()
    {
        SetPiaoVal(4);
    }
    private void OnChoosePiao_5()
    {
        SetPiaoVal(5);
    }
#pragma warning restore 168
    #endregion
    /// <summary>
    /// Name of the holder object under the UI camera that parents every marker.
    /// </summary>
    private const string PiaoHuaNumsName = "PiaoHuaNumList";
    /// <summary>
    /// Values offered by the server. Index n is shown on button n and sent when that button is
    /// clicked.
    /// </summary>
    private byte[] m_ValList;
    /// <summary>
    /// The button list on screen, or null when none is shown.
    /// </summary>
    private static PiaoUtil Instance = null;

    public void SetShow(PiaoValuesMsg setMsg)
    {
        // With no values, the spawned button list is destroyed at once.
        if (setMsg.PiaoList == null || setMsg.PiaoList.Length == 0)
        {
            Debug.LogError("--PiaoUtil----SetShow--setMsg.PiaoList == null---Error!!!");
            Destroy(gameObject);
            return;
        }
        m_ValList = setMsg.PiaoList;

        // The first child is the template button, and it becomes button 0.
        GameObject btn = transform.GetChild(0).gameObject;
        float btnSize = btn.transform.FindChild("Background").localScale.x;
        SetBtn(btn, 0);
        if (setMsg.PiaoList.Length <= 1)
        {
            return;
        }
        // Each extra button sits btnSize + 140 to the right of the previous one. For example, with
        // btnSize 100 and three values, buttons are at x, x+240 and x+480, totalSizeX is 580, and
        // the parent moves to -240, centring a row whose template starts at 0.
        float totalSizeX = btnSize, offset = 140.0f;
        float localPosX = btn.transform.localPosition.x;
        float localPosY = btn.transform.localPosition.y;
        float localPosZ = btn.transform.localPosition.z;
        // The cap of six matches the number of OnChoosePiao_ handlers.
        int maxCount = Math.Min(6, m_ValList.Length);
        for (int i = 1; i < maxCount; ++i)
        {
            totalSizeX += offset + btnSize;
            localPosX += (offset + btnSize);
            GameObject newBtn = (GameObject)Instantiate(btn.gameObject);
            newBtn.transform.parent = btn.transform.parent;
            newBtn.transform.localScale = btn.transform.localScale;
            newBtn.transform.localPosition = new Vector3(localPosX, localPosY, localPosZ);
            SetBtn(newBtn, i);
        }
        Vector3 localPos = transform.localPosition;
        transform.localPosition = new Vector3(-(totalSizeX - btnSize) / 2.0f, localPos.y, localPos.z);
    }
    /// <summary>
    /// Wires the click to this object's handler for the index and names the button after it.
    /// </summary>
    private void SetBtn(GameObject btn, int index)
    {
        UIButtonMessage btnMess = btn.GetComponent<UIButtonMessage>();
        btnMess.target = gameObject;
        btnMess.trigger = UIButtonMessage.Trigger.OnClick;
        btnMess.functionName = "OnChoosePiao_" + index.ToString();
        UILabel label = btn.transform.FindChild("PiaoVal").GetComponent<UILabel>();
        // A value of 0 shows the no-piao text. Otherwise every "0" character in the localized
        // template is replaced, so a value of 2 turns the template's "0" into "2".
        if (m_ValList[index] == 0)
        {
            label.text = TextManager.GetLanguageText("Text/game", "no_piao");
        }
        else
        {
            label.text = TextManager.GetLanguageText("Text/game", "piao_n_hua").Replace("0", m_ValList[index].ToString());
        }
        btn.name = "PiaoBtn_" + index.ToString();
    }
    public static void HandlePiaoMsg(MsgBase msg)
    {
        if (msg.MsgId == 5242915u)
        {// 下行
            // Any earlier list is destroyed first, so only one button list exists at a time.
            HideBtnList();
            PiaoValuesMsg setMsg = msg as PiaoValuesMsg;

            GameObject gameObj = Resources.Load("Prefabs/Game/PiaoBtnList") as GameObject;
            GameObject obj = Instantiate(gameObj) as GameObject;
            // The list goes under GameRootPanel when one exists, and otherwise under the object
            // named "Panel".
            if(GameRootPanel.Instance != null)
            {
                obj.transform.parent = GameRootPanel.Instance.transform;
            }
            else
            {
                obj.transform.parent = GameObject.Find("Panel").transform;
            }
            // The prefab's local scale and position are applied after reparenting, so the list
            // sits where the prefab defines it.
            obj.transform.localScale = gameObj.transform.localScale;
            obj.transform.localPosition = gameObj.transform.localPosition;
            Instance = obj.GetComponent<PiaoUtil>();
            Instance.SetShow(setMsg);
        }
        else if (msg.MsgId == 5242916u)
        {// 广播
            PlayerPiaoMsg playerPiaoMsg = msg as PlayerPiaoMsg;
            // The value is stored by seat index before the marker is built, because ShowHuaList
            // reads it from PiaoVals.
            GamingData.PiaoVals[(int)playerPiaoMsg.Idx] = playerPiaoMsg.PiaoVal;
            // When the broadcast is about the local seat, the buttons are removed, since that
            // choice is already made.
            if (playerPiaoMsg.Idx == GamingData.CurrentIdx)
            {// 显示器飘按钮隐藏
                HideBtnList();
            }
            ShowHuaList((byte)playerPiaoMsg.Idx);
        }
    }
    public static void HideBtnList()
    {
        if(Instance != null)
        {
            NGUITools.Destroy(Instance.gameObject);
            Instance = null;
        }
    }

    /// <summary>
    /// Adds at most one marker per orientation. A marker whose name already exists under the holder
    /// makes this return early.
    /// </summary>
    public static void ShowHuaList(int index)
    {
       
        GameObject orgObj = null;

        // An existing holder's first child is cloned as the template. A new holder is created only
        // when none exists, and the prefab is then loaded.
        Transform holderFa = UICamera.mainCamera.transform.FindChild(PiaoHuaNumsName);
        if (holderFa!=null)
        {
            orgObj = holderFa.GetChild(0).gameObject;
        }
        else
        {
            holderFa = (new GameObject()

            {
                name = PiaoHuaNumsName,
            
                transform =
                {
                    parent = UICamera.mainCamera.transform,
                    localScale = new Vector3 (1,1,1),
                    localPosition = new Vector3 (0,0,0)
                },
            }
            ).transform;


            orgObj = Resources.Load("Prefabs/Game/PiaoHua") as GameObject; 
        }

        // 以下为生成飘数相关对应的飘数，走位置函数，设置颜色等
        Orientation direction = MJPUI.TurnSite((SitDirection)Enum.ToObject(typeof(SitDirection), index));
        string objName = "PiaoHua_" + direction;
        if (holderFa.FindChild(objName) != null)
            return;

        GameObject obj = Instantiate(orgObj) as GameObject;

        obj.name = objName;
        obj.transform.parent = holderFa;
        obj.transform.localScale = Vector3.one;

        obj.GetComponentInChildren<NumSpritesUnit>().SetNum(GamingData.PiaoVals[index]);
        
        float localPosZ = orgObj.transform.localPosition.z;
        // The offsets are half of the design size's difference from 854×480. For example, a
        // ManualWidth of 1054 gives adaptX 100, so the Self marker lands at x = -450.
        float adaptX = (ScreenAdaptUtil.ManualWidth - 854)/2f;
        float adaptY = (ScreenAdaptUtil.ManualHeight - 480)/2f;
        Vector3 adaptPos = new Vector3(adaptX, adaptY, 0);
        // Each orientation gets a fixed position shifted toward its own screen edges. An
        // orientation not listed keeps the clone's default position.
        switch (direction)
        {
            case Orientation.Self:
                obj.transform.localPosition = new Vector3(-350f, -120f, localPosZ) - adaptPos;
                break;
            case Orientation.Left:
                obj.transform.localPosition = new Vector3(-410f, -50f, localPosZ) - new Vector3(adaptX, 0, 0);
                break;
            case Orientation.Right:
                obj.transform.localPosition = new Vector3(365f, -50f, localPosZ) + new Vector3(adaptX, 0, 0);
                break;
            case Orientation.Against:
                obj.transform.localPosition = new Vector3(-250.0f, 155.0f, localPosZ) + new Vector3(-adaptX, adaptY, 0);
                break;
        }
    }

    /// <summary>
    /// Destroys the holder and, with it, every marker.
    /// </summary>
    public static void DestroyHuaList()
    {
        for (int i = 0; i < 4; i++)
        {
            Transform holderFa = UICamera.mainCamera.transform.FindChild(PiaoHuaNumsName);
            if (holderFa != null)
            {
                NGUITools.Destroy(holderFa.gameObject);
            }
        }
    }
}
