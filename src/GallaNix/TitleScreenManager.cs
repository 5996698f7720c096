/*
 * Resets the app when the title screen object awakes: it frees unused assets, stops PlayLink's UDP
 * and TCP links, re-initialises MSAdapter, resets static menu selection state, and puts the
 * embedded main menu view's waiting mask back and removes its common buttons. Enabling turns on
 * touch feedback and opens the title page; destroying closes it.
 */
using UIFramework;
using UnityEngine;

namespace GallaNix
{
    public class TitleScreenManager : MonoBehaviour
    {
        private void Awake()
        {
            // 防止以前frame太高内存泄漏
            Resources.UnloadUnusedAssets();
            //close playlink connection gracefully
            PlayLink.Instance.StopUdp();
            PlayLink.Instance.StopTcp();

            //re-assign one-shot element(s)
            MSAdapter.Instance.Init();

            //reset some static variables
            MenuManager.startupMenuNode = "mainmenu";
            UNOMenu.lastSelIdx = 0;
            UNOMenu.lastSelMenuId = string.Empty;
            TSManager.selThemeIdx = 0;

            MainMenu3DEmbeddedContext viewContext = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
            if (null != viewContext)
            {
                viewContext.ToggleWaitingMask();
                viewContext.DestroyCommonBtns();
            }
        }

        private void OnEnable()
        {
            TouchFeedBackCtrl.Instance.EnableTouchFeedBack();
            UIManager.Instance.OpenPage(eUIViewName.TitleScreenView, null, null);
        }

        /// <summary>
        /// The null check skips the close when the UI manager is already gone.
        /// </summary>
        private void OnDestroy()
        {
            if (null != UIManager.Instance)
            {
                UIManager.Instance.ClosePage(eUIViewName.TitleScreenView);
            }
        }
    }
}
