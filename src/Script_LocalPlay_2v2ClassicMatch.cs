/*
 * Menu item that turns hyper jump on while selected and off when deselected. Pressing it queues a
 * callback for when the menu has hidden; that callback begins the match through DropInHandler and
 * then loads the game.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

public class Script_LocalPlay_2v2ClassicMatch : MenuItemBase
{
    public Script_LocalPlay_2v2ClassicMatch()
    { }

    void OnItemSelected()
    {
        MenuManager.Instance.ToggleHyperJump(true);
    }

    void OnItemDeselected()
    {
        MenuManager.Instance.ToggleHyperJump(false);
    }

    void OnItemPressed()
    {
        MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
    }

    void ActionCallBack()
    {
        processNextScene();
    }

    void processNextScene()
    {
        DropInHandler.Instance.BeginMatch();
        GameLoading.LoadGame();
    }
}
