/*
 * Tutorial menu item that turns hyper jump on while selected and off when deselected. Pressing it
 * queues a menu-hidden callback that loads the tutorial. It is shown only when the menu was opened
 * from the embedded main menu.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;
using UIFramework;

public class Script_LocalPlay_PlayTutorial : MenuItemBase
{
    public Script_LocalPlay_PlayTutorial()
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
        GameLoading.LoadTutorial();
    }

    public override bool willShow()
    {
        return MenuManager.OpenFrom == OpenMenuSrc.MAIN_EMBEDDED_MENU ? true : false;
    }
}
