/*
 * Main-menu item that refreshes MenuManager's buttons from the current menu's button content when
 * selected; pressing it does nothing.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;
using UIFramework;

public class Script_MainMenu_Uplay : MenuItemBase
{
    public Script_MainMenu_Uplay()
    { }

    void OnItemSelected()
    {
        MenuManager.Instance.UpdateBtnWhenMainMenuItemsSwtich(MenuManager.Instance.currentMenu.BottonsContent);
    }

     void OnItemPressed()
    {
    }
}
