/*
 * Main-menu item that refreshes the menu buttons from the current menu's button content when
 * selected. While its menu is shown, it owns a player counter object made by MenuManager, and
 * destroys and clears it on hide so a second hide does nothing.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

namespace GallaNix
{
    public class Script_MainMenu_SwitchAccount : MenuItemBase
    {
        public Script_MainMenu_SwitchAccount()
        { }

        GameObject m_playerCounter;

        void OnItemSelected()
        {
            MenuManager.Instance.UpdateBtnWhenMainMenuItemsSwtich(MenuManager.Instance.currentMenu.BottonsContent);
        }

        void OnItemPressed()
        {
        }

        protected override bool checkMenuLockForTrailVersion()
        {
            return false;
        }

        protected override void onMenuShown()
        {
            base.onMenuShown();
            // The returned object is kept so onMenuHides can destroy it; the arguments 1, 4 and
            // this transform are passed on as they are.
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
}
