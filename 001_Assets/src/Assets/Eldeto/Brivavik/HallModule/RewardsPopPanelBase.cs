/*
 * Base for reward popups: a subclass fills the prize fields from award data in SetData, and a draw
 * click disables the button, shows its pressed sprite and calls DoDrawPrize.
 */
using UnityEngine;

public abstract class RewardsPopPanelBase : MonoBehaviour
{
    public DrawPrizeOp DoDrawPrize;

    public UIImageButton DrawBtn;
    public int PrizeNum;
    public int PrizeCategory;
    public int PrizeType;

    public abstract bool SetData(object awardData);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClickDraw()
    {
        // Repeated clicks return here while the button stays disabled, so DoDrawPrize is not
        // called again.
        if (!DrawBtn.enabled)
        {
            return;
        }

        Debug.Log("--click to draw---");
        DrawBtn.enabled = false;
        DrawBtn.target.spriteName = DrawBtn.pressedSprite;

        if (DoDrawPrize != null)
        {
            DoDrawPrize();
        }
    }

    #region delegate

    public delegate void DrawPrizeOp();
    #endregion
}
