/*
 * Main menu view typed to MainMenuContext, adding nothing to BaseView.
 */
using UnityEngine;
using UIFramework;

namespace GallaNix
{
    public class MainMenuView : BaseView<MainMenuContext>
    {
        public MainMenuView()
        {
        }
    }
}
