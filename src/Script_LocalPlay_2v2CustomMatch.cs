/*
 * Menu item that, while its menu is shown, owns a player counter made by MenuManager, which it
 * destroys and clears on hide. Pressing it registers a menu-hidden callback whose body is empty,
 * so the press starts nothing by itself.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

public class Script_LocalPlay_2v2CustomMatch : MenuItemBase
{
    public Script_LocalPlay_2v2CustomMatch()
    { }

    private GameObject m_playerCounter;

    void OnItemPressed()
    {
        MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
    }
    
    void ActionCallBack()
    {
        
    }

    protected override void onMenuShown()
    {
        base.onMenuShown();

        m_playerCounter = MenuManager.Instance.DisplayPlayerCounter(1, 4, transform);
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();

        if (m_playerCounter != null)
        {
            Destroy(m_playerCounter);
            m_playerCounter = null;
        }
    }
}
