/*
 * Medals menu item whose press registers a one-shot validation step on MenuManager. That step
 * removes itself, resets all mobile title data through TitleXPSystem and tells MenuManager to
 * continue hiding the menu.
 */
using UnityEngine;
using Valdemex.Util;
using UIFramework;
using GallaNix;
using GallaNix.Localization;

public class Script_Medals : MenuItemBase
{
    public Script_Medals()
    { }

    void OnItemSelected()
    {
    }

    void OnItemPressed()
    {
        // Removing before adding keeps at most one copy registered after repeated presses;
        // delegate removal matches by target and method, so a new delegate instance still removes
        // the earlier one.
        MenuManager.Instance.beforeMenuHiddenByValidateCallBack -= new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
        MenuManager.Instance.beforeMenuHiddenByValidateCallBack += new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
    }

    private void ValidationProcess()
    {
        MenuManager.Instance.beforeMenuHiddenByValidateCallBack -= new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);
        TitleXPSystem.Instance.ResetAllMobileTitleData();
        string str = MenuManager.Instance.currentMenu.MenuID;

        MenuManager.Instance.menuHiddenbyValidateCallBackGo();
    }
}
