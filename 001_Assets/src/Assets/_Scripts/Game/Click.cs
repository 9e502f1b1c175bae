/*
 * Handles taps on a seat's avatar. While Enable is set, holding the avatar shows the sibling
 * "headerPress" object until release. Clicking it toggles a shared user info panel for the player
 * in seat direction. The panel is the sibling "PanelUserInfo", filled from GamingData.CardPlayers
 * and registered with UserHeaderUtil, which tracks whose panel is open.
 */
using UnityEngine;
using Eldeto.Game.MaJiang.Base;
using Eldeto.Game.PublicModule.Interact;
using Eldeto.Game.PublicModule.GameBag;

public class HeadClick : MonoBehaviour
{
    /// <summary>
    /// Seat index, used both to look up GamingData.CardPlayers and to compare against the index of
    /// the open panel held by UserHeaderUtil.
    /// </summary>
    public byte direction;
    public bool show;
    public bool Enable;

    bool showPig;
    bool showButtonPanel;


    void Start()
    {

    }

    void Update()
    {
    }


    void OnPress(bool isDown)
    {
        // Only the press highlight checks Enable; OnClick runs regardless.
        if (!Enable)
        {
            return;
        }

        GameObject obj = transform.parent.Find("headerPress").gameObject;
        if (isDown)
        {

            obj.SetActive(true);
        }
        else
        {

            obj.SetActive(false);
        }
    }


    void OnClick()
    {
        // A second click on the same seat closes its open panel instead of refilling it.
        if (UserHeaderUtil.getCurrentUserInfoPanelIndex() == direction)
        {
            UserHeaderUtil.HideUserInfoPanel();
            return;
        }

        // Empty seats and players who have left get no panel, and any panel already open stays as
        // it is.
        UserInfo info = GamingData.CardPlayers[direction];
        if (info != null && !info.leave)
        {
            UserHeaderUtil.HideUserInfoPanel();

            GameObject UserInfoPanel = transform.parent.Find("PanelUserInfo").gameObject;
            UserInfoPanel.SetActive(true);
            UserInfoPanel.transform.Find("UserName").GetComponent<UILabel>().text = info.Nickname;
            if (BaseConfig.Instance().IsMatchGaming)
            {
                // The icon is destroyed rather than hidden, so on later clicks of the same panel
                // it is gone; the null check covers that.
                Transform transBgGold = UserInfoPanel.transform.FindChild("gold_icon");
                if (transBgGold != null)
                {
                    Destroy(transBgGold.gameObject);
                }
                UserInfoPanel.transform.Find("Coin").GetComponent<UILabel>().text = TextManager.GetLanguageText("Text/game", "match_life") +  info.Money.ToString();
            }
            else
            {
                UserInfoPanel.transform.Find("Coin").GetComponent<UILabel>().text = info.Money.ToString();
            }

            UserInfoPanel.transform.Find("Win").GetComponent<UILabel>().text = GameMain.Get("win") + info.win;
            UserHeaderUtil.setCurrentUserInfoPanel(UserInfoPanel, direction);

            UISprite sex = UserInfoPanel.transform.Find("Sex").GetComponent<UISprite>();
            string sexStr = info.Sex ? "man" : "woman";
            sex.spriteName = sexStr;
            sex.MakePixelPerfect();


            HidePanelUtil.showUserInfoPanel = true;
        }
    }
}
