using UnityEngine;
using UnityEngine.SceneManagement;
using UIFramework;

namespace GallaNix
{
    /// <summary>
    /// Leaves the menus for a match or for the tutorial. The 3D main menu layer is hidden for the
    /// match; MainMenuEntrance opens it again when the menu scene is back.
    /// </summary>
    public static class GameLoading
    {
        public const string GameSceneName = "GameScene";
        public const string TutorialSceneName = "TutorialScene";

        public static void LoadGame()
        {
            load(GameSceneName);
        }

        /// <summary>
        /// The tutorial scene holds TutorialImpl instead of GameManager.
        /// </summary>
        public static void LoadTutorial()
        {
            DropInHandler.Instance.BeginMatch();
            load(TutorialSceneName);
        }

        private static void load(string _sceneName)
        {
            if (null != UIManager.Instance)
            {
                BaseContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
                if (null != mainMenu3DCtx && null != mainMenu3DCtx.ViewObject)
                {
                    mainMenu3DCtx.HideView();
                }
            }

            // A pause or a console popup may have stopped time; the match runs at normal speed.
            Time.timeScale = 1.0f;
            SceneManager.LoadScene(_sceneName, LoadSceneMode.Single);
        }
    }
}
