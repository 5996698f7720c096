/*
 * Boots the game. On Awake it clears the screen to black, stores itself as the static instance,
 * attaches and initializes the app-wide singletons, and caps the frame rate. Splash-screen prefabs
 * are then loaded from the splash resource folder, one per FixedUpdate, from a queue of names.
 * Awake queues the first name, and outside callers add the rest two at a time through
 * EnqueueSplashItems. IsFinishedBuildSplashScreen turns true once every configured name has been
 * queued.
 */
using GallaNix.Localization;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;
using UnityEngine;

namespace GallaNix
{
    public class BootCtrl : MonoBehaviour
    {
        private static BootCtrl m_instance  = null;
        public static BootCtrl Instance { get { return m_instance; } }

        /// <summary>
        /// Names are queued and instantiated in list order, and Awake reads entry 0
        /// unconditionally, so the list must hold at least one name.
        /// </summary>
        public List<string> AllSplashScreenItemsName;// all need showing spalsh screen items names in a sequence with a config.
        private const string m_splashScreenItemRootPath = "Prefabs/UI/SplashScreen/";
        private const int m_buildItemCountForEverySplashLogo = 2;

        private int m_allSplashItemsCount;
        /// <summary>
        /// This is the index of the next name to queue, not the next prefab to build. It reaches
        /// the list count once every name is queued, even if some still wait in the queue.
        /// </summary>
        private int m_currentBuildSplashItemIndex = -1;
        private Queue<string> m_currentWaitingBuildItems;

        void Awake()
        {
            // Clears only the color buffer, to black, leaving depth untouched.
            GL.Clear(false, true, Color.black);
            m_instance = this;
            m_allSplashItemsCount = AllSplashScreenItemsName.Count;

            // first time build self
            m_currentBuildSplashItemIndex = 0;
            m_currentWaitingBuildItems = new Queue<string>();
            // The post-increment queues entry 0 and leaves the index at 1.
            m_currentWaitingBuildItems.Enqueue(AllSplashScreenItemsName[m_currentBuildSplashItemIndex++]);

            RegistSingleton();

            // for pc
            QualitySettings.vSyncCount = 0;
            // vSyncCount is zeroed first because Unity ignores targetFrameRate while vSync is on.
            Application.targetFrameRate = 30;
        }

        void OnDestroy()
        {
            if (m_currentWaitingBuildItems != null)
            {
                m_currentWaitingBuildItems.Clear();
                m_currentWaitingBuildItems = null;
            }

            m_currentBuildSplashItemIndex = -1;
            m_allSplashItemsCount = 0;

            m_instance = null;
        }

        void  FixedUpdate()
        {
            BuildSplashScene();
        }

        public bool IsFinishedBuildSplashScreen() { return m_currentBuildSplashItemIndex >= m_allSplashItemsCount; }

        /// <summary>
        /// Example with five names: Awake leaves the index at 1. The first call queues entries 1
        /// and 2, the second queues 3 and 4, and the third queues nothing because the index already
        /// equals the count.
        /// </summary>
        public void EnqueueSplashItems()
        {
            for (int index = 0;index < m_buildItemCountForEverySplashLogo && m_currentBuildSplashItemIndex < m_allSplashItemsCount; index++)
            {
                m_currentWaitingBuildItems.Enqueue(AllSplashScreenItemsName[m_currentBuildSplashItemIndex]);
                ++m_currentBuildSplashItemIndex;
            }
        }

        private void RegistSingleton()
        {
            if (!Valdemex.Util.RootScript.Attached)
            {
                Valdemex.Util.RootScript.Attach();
            }

            MenuPlayLinkWrapper.Instance.Attach();
            PlaylinkPlayerManager.Instance.Attach();
            DropGamePopupManager.Instance.Attach();
            KeypadInputManager.Instance.Attach();
            DropInHandler.Instance.Attach();
            CrashReportManager.Instance.Attach();
            CheatManager.Instance.Attach();
            TitleXPSystem.Instance.Attach();
            ConsolePopupAdaptor.Instance.Attach();
            PlayLink.Instance.Attach();
            NetworksManager.Instance.Attach();
            PreloadSystem.Instance.Attach();
            UNOSave.SaveData.Instance.Attach();

            LocalizationManager.Instance.Init();
            HOAdaptor.Instance.Init();

            Texture2DDownloadManager.Instance.Attach();
            // Assigned only after both the root script and the download manager have been attached
            // above.
            Texture2DDownloadManager.Instance.Behaviour = RootScript.Instance;
            Util.InitScreenWidthScale();

            // Runs after LocalizationManager.Init earlier in this method.
            LocalizationManager.Instance.SelectStartupLanguage();
        }

        private void BuildSplashScene()
        {
            if(m_currentWaitingBuildItems != null && m_currentWaitingBuildItems.Count > 0)
            {
                string itemName = m_currentWaitingBuildItems.Dequeue();
                // The resource path is the splash folder plus the queued name; the instance takes
                // that name and survives scene loads.
                var itemGO = GameObject.Instantiate(Resources.Load<GameObject>(m_splashScreenItemRootPath + itemName));
                itemGO.name = itemName;
                DontDestroyOnLoad(itemGO);

                // Only the item named UIManager opens the splash page and closes the Android
                // splash, so this happens in the frame that item is built.
                if (itemName == "UIManager")
                {
                    UIManager.Instance.OpenPage(
                        eUIViewName.SplashScreenView,
                        null,
                        null
                        );

                    Util.CloseAndroidSplash();
                }

            }
        }
    }
}
