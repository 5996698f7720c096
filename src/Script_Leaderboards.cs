/*
 * Leaderboard menu item. A press hooks a validation step onto MenuManager and asks the embedded 3D
 * main-menu view to show its look-up-to-TV leaderboard screen. The validation step simply tells
 * MenuManager to continue hiding the menu.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;
using UIFramework;

public class Script_Leaderboards : MenuItemBase
{
    public Script_Leaderboards()
    { }

    void OnItemSelected()
    {

    }

    void OnItemPressed()
    {
        MenuManager.Instance.beforeMenuHiddenByValidateCallBack += new MenuManager.beforeMenuHiddenCallBackDelegate(ValidationProcess);

        MainMenu3DEmbeddedContext mainMenu3DContext = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
        // If no context is returned, the leaderboard request is skipped but the handler above
        // stays registered.
        if (mainMenu3DContext != null)
        {
            mainMenu3DContext.ShowLookUpToTV(LOOKUP_TV_TYPE.eOpenLeaderboard);
        }
    }

    private void ValidationProcess()
    {
        MenuManager.Instance.menuHiddenbyValidateCallBackGo();
    }

    public override void OnItemPreBack()
    {
        base.OnItemPreBack();
    }
}
