/*
 * Menu item whose trial-lock check always returns false. While its menu is shown, it owns a player
 * counter made by MenuManager, which it destroys and clears on hide. Pressing it registers a
 * menu-hidden callback whose body is empty.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

public class Script_LocalPlay_CustomMatch : MenuItemBase
{
    public Script_LocalPlay_CustomMatch()
    { }

    private GameObject m_playerCounter;

    protected override bool checkMenuLockForTrailVersion()
    {
        return false;
    }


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
