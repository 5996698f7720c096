/*
 * Fills the four pause-menu player cards. InitPlayers uses reflection to pick the field Player_N
 * that matches each entry's seat, so every Position must be 0 to 3, or GetField returns null and
 * the next call throws. updateCardInfo leaves a card unchanged when there is no GameManager or no
 * player in that seat. Otherwise it styles the card for a human or other player, sets the info
 * view and the score from the pause data, and shows the yellow glow only on the local user's card.
 */
using UnityEngine;
using System;
using System.Reflection;
using GallaNix;
using System.Collections.Generic;
using System.Collections;
using Valdemex.Util;

public class PauseMenuPlayers : MonoBehaviour
{

    public GameObject Player_0;
    public GameObject Player_1;
    public GameObject Player_2;
    public GameObject Player_3;

    private List<GameObject> blockIcons;

    public void InitPlayers(List<PausePlayerData> _playerDatas, byte _pausePosition)
    {
        foreach (PausePlayerData _data in _playerDatas)
        {
            Type type = this.GetType();
            FieldInfo fieldInfo = type.GetField("Player_" + _data.Position.ToString());
            GameObject item = (GameObject)fieldInfo.GetValue(this);
            updateCardInfo(item, _data, _pausePosition);
        }
    }

    private void updateCardInfo(GameObject _obj, PausePlayerData _data, byte _pausePosition)
    {
        GameManager manager = GameManager.GetInstance();
        if (null == manager)
        {
            return;
        }

        Player player = manager.GetPlayer((Deck_Enum)_data.Position, false);
        if (null == player)
        {
            return;
        }
        PlayerDef playerDef = player.Def;

        var cardBodySpr = _obj.transform.Find("CardBody").GetComponent<UISprite>();
        if (cardBodySpr != null)
            cardBodySpr.spriteName = playerDef.IsHumanPlayer() ? "Menu_EndItem_Yellow" : "Menu_EndItem_Red";

        var socreLabel = _obj.transform.Find("Score").GetComponent<UILabel>();
        if (socreLabel != null)
            socreLabel.color = playerDef.IsHumanPlayer() ? new Color32(255, 0, 0, 255) : new Color32(255, 212, 0, 255);
        _obj.transform.Find("XPLvContainer").gameObject.SetActive(false);
        _obj.transform.Find("PlayerInfo").GetComponent<PlaylinkPlayerInfoView>().PlayerDef = manager.GetPlayer((Deck_Enum)_data.Position,false).Def;
        _obj.transform.Find("Score").GetComponent<UILabel>().text = _data.Score.ToString();
        _obj.transform.Find("Particle").gameObject.SetActive(false);
        GameObject GlowContainer = _obj.transform.Find("Shadow&Glow/yellowGlow").gameObject;
        // Matched by network uid, so the glow marks this client's own card.
        if (_data.Uid == SimpleSingleton<NetworksManager>.Instance.SelfUId)
        {
            GlowContainer.SetActive(true);
        }
        else
        {
            GlowContainer.SetActive(false);
        }
    }

    /// <summary>
    /// WaitForSeconds follows scaled time, so this delay stretches or stalls when Time.timeScale
    /// changes.
    /// </summary>
    IEnumerator DelayShowPlayerCard()
    {
        yield return new WaitForSeconds(0.15f);
        openPlayerCard();

    }

    private void openPlayerCard()
    {
        // Hides the controller's button panel before the player card prefab is fetched.
        PauseMenuController.Instance.ButtonPanel.SetActive(false);
        GameObject playerCardPrefab = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Prefabs/PlayerCard");
    }
}
