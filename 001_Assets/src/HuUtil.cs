/*
 * Turns the per-seat server results into a HuResult and manages the lifetime of hu panels. The
 * list of hu panels is destroyed on ini, on ShowHuPanel, and by checkHideHuPanel once its
 * accumulated time reaches 4 seconds. getHuTypes and getHuFan test the win flags in the same
 * priority order.
 */
using UnityEngine;
using System.Collections;
using Eldeto.Game.MaJiang.Base;

public class HuUtil
{

    private static float huPanelTime = 0;

    public static bool hasHu = false;

    private static ArrayList huPanelList = new ArrayList();

    public static void ini()
    {
        huPanelTime = 0;
        hasHu = false;
        hideHuPanel ();
    }

    public static void ShowHuPanel(HuResult huResult)
    {
        hideHuPanel();
    }

    public static void checkHideHuPanel()
    {
        huPanelTime += Time.deltaTime;
        // Only ini resets the timer, so after 4 seconds every call clears the panel list again.
        if (huPanelTime >= 4f)
        {
            hideHuPanel();
        }
    }

    private static void hideHuPanel()
    {
        foreach (GameObject huPanel in huPanelList)
        {
            Object.Destroy(huPanel);
        }
        huPanelList = new ArrayList();
    }

    
    public static HuResult dealWithHuMsg(MjBaseResult[] huRstList)
    {
        HuResult huRst = new HuResult();

        huRst.tableScore = new Hashtable();

        huRst.zimo = false;

        // The array index is the seat, and it is cast to SitDirection for the score table and the
        // turns.
        for (int i = 0; i < huRstList.Length; i++)
        {
            MjBaseResult huResult = huRstList[i];

            if (huResult != null)
            {

                string huType = getHuTypes(huResult.HuType);

                Debug.Log(" @@@ dealWithHuMsg MjBaseResult.FangPao " + huResult.FangPao + " huRst.Score " + huResult.Score + " huRst.HuCard " + huResult.HuCard + " huRst.HuType " + huType + " " + huResult.HuType + " i " + i.ToString() + " CurrentIdx " + GamingData.CurrentIdx);

                // Zero scores are left out, and positive scores get a plus sign, so 8 becomes "+8"
                // and -8 stays "-8". Each seat index is used once, so Hashtable.Add never sees a
                // duplicate key.
                if (huResult.Score != 0)
                {
                    string score = huResult.Score.ToString();
                    if (huResult.Score > 0)
                    {
                        score = "+" + score;
                    }
                    huRst.tableScore.Add((SitDirection)(byte)i, score);
                }

                // Only seats that gain points count as winners. With several winners, pai, zimo
                // and DstTurn end up holding the values of the last winning seat.
                if (huResult.Score > 0)
                {
                    HuResult.SubHuResult subHu =  new HuResult.SubHuResult();

                    subHu.huName = huType;

                    subHu.fan = getHuFan(huResult.HuType);
				
                    huRst.pai = MaJiangPai.Convert(huResult.HuCard);
                    // A FangPao of -1 marks a self-draw, where the target is the winner's own
                    // seat; any other value is the seat whose discard was won on.
                    if (huResult.FangPao == -1){
                        huRst.zimo = true;
                        huRst.DstTurn = (SitDirection)(byte)i;
                    }else{
                        huRst.DstTurn = (SitDirection)(byte)huResult.FangPao;
                    }

                    subHu.OprTurn = (SitDirection)(byte)i;
                    huRst.subHuList.Add(subHu);
                }
            }
        }

        // If no seat scored above zero, DstTurn keeps its default of 0, so the name of seat 0 is
        // used.
        huRst.userName = GamingData.CardPlayers[(int)(byte)huRst.DstTurn].Nickname.Trim();


        return huRst;
    }

    public static string getHuTypes(HuTypes huType)
    {
        // The first flag that matches decides the name, and a value with none of these flags gives
        // "error".
        if ((huType & HuTypes.QINGDDH) != 0)
        {
            return TextManager.GetLanguageText("Text/game", "qingdui");
         
        }
        if ((huType & HuTypes.QING) != 0)
        {
            return TextManager.GetLanguageText("Text/game", "qingyise");
        }
        if ((huType & HuTypes.DDH) != 0)
        {
            return TextManager.GetLanguageText("Text/game", "duiduihu");
        }
        if ((huType & HuTypes.BASE) != 0)
        {
            return TextManager.GetLanguageText("Text/game", "jibenhu");
        }
        return "error";
    }

    /// <summary>
    /// The fan values follow the same order as getHuTypes, but an unmatched value gives 1 fan
    /// instead of an error marker.
    /// </summary>
    public static int getHuFan(HuTypes huType)
    {
        if ((huType & HuTypes.QINGDDH) != 0)
        {
            return 10;
        }
        if ((huType & HuTypes.QING) != 0)
        {
            return 6;
        }
        if ((huType & HuTypes.DDH) != 0)
        {
            return 4;
        }
        if ((huType & HuTypes.BASE) != 0)
        {
            return 1;
        }
        return 1;
    }
}
