// Stand-in for the engine's scene files: the player program's table of the root objects of each scene the code
// loads by name (scene files are not shipped). The boot scene holds BootCtrl, whose splash item list names the
// prefabs under Resources/Prefabs/UI/SplashScreen it builds in order.
using System;
using System.Collections.Generic;
using System.Linq;
using GallaNix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EnginePlayer
{
    static class Scenes
    {
        public const string Boot = "BootScene";

        // BootCtrl's splash items, in the order it builds them (UIManager first).
        public static readonly string[] SplashItems = { "UIManager", "UIAudioClipManager", "UIToastManager", "TouchFeedBack" };

        // Scene name -> builder of its root objects, in build order (the boot scene first).
        static readonly List<KeyValuePair<string, Func<IEnumerable<GameObject>>>> Table = new List<KeyValuePair<string, Func<IEnumerable<GameObject>>>>
        {
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>(Boot, BootScene),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("TitleScene", () => new[] { Root<TitleScreenManager>("TitleScreenManager") }),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("MainScene", MainScene),
        };

        public static void Register()
        {
            SceneManager.BuildScenes = Table.Select(kv => kv.Key).ToList();
            SceneManager.SceneBuilder = Build;
        }

        static IEnumerable<GameObject> Build(string name)
        {
            foreach (var kv in Table)
                if (kv.Key == name) return kv.Value();
            Debug.LogError("Scene '" + name + "' couldn't be loaded: the player's scene table has no scene of that name.");
            return new GameObject[0];
        }

        static IEnumerable<GameObject> BootScene()
        {
            GameObject go = new GameObject("BootCtrl");
            go.AddComponent<BootCtrl>().AllSplashScreenItemsName = SplashItems.ToList();
            return new[] { go };
        }

        // The main menu's scene: the entrance that opens the main menu page, the menu manager (the title screen
        // waits for MenuManager.Instance before it closes) with the desktop, the root of the menu cards and the
        // parent of custom menu screens, the menu header that shows the current menu's title, and the scene's
        // camera tagged MainCamera.
        static IEnumerable<GameObject> MainScene()
        {
            GameObject go = new GameObject("MenuManager");
            MenuManager manager = go.AddComponent<MenuManager>();
            manager.desktop = Child(go, "Desktop");
            manager.menuItemRoot = Child(go, "MenuItemRoot").transform;
            manager.spawnManager = Child(go, "SpawnManager").transform;
            GameObject header = new GameObject("MenuHeader");
            header.AddComponent<MeneDescScriptionManager>().m_descLv1Label = Child(header, "DescLv1").AddComponent<UILabel>();
            return new[] { Root<MainMenuEntrance>("MainMenuEntrance"), go, header, MainCamera() };
        }

        static GameObject MainCamera()
        {
            GameObject go = Root<Camera>("Main Camera");
            go.tag = "MainCamera";
            return go;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // A root object holding one script.
        static GameObject Root<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.AddComponent<T>();
            return go;
        }
    }
}
