/*
 * Main-menu options item that refreshes MenuManager's buttons from the current menu's button
 * content when selected.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;

public class Script_MainMenu_Options : MenuItemBase
{
    public Script_MainMenu_Options()
    { }

    void OnItemSelected()
    {
        MenuManager.Instance.UpdateBtnWhenMainMenuItemsSwtich(MenuManager.Instance.currentMenu.BottonsContent);
    }
}
