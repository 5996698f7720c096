// Stand-in for the engine's scene files: the player program's table of the root objects of each scene the code
// loads by name (scene files are not shipped). The boot scene holds BootCtrl, whose splash item list names the
// prefabs under Resources/Prefabs/UI/SplashScreen it builds in order.
using System;
using System.Collections.Generic;
using System.Linq;
using GallaNix;
using GallaNix.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EnginePlayer
{
    static class Scenes
    {
        public const string Boot = "BootScene";

        // BootCtrl's splash items, in the order it builds them (UIManager first).
        public static readonly string[] SplashItems = { "UIManager", "UIAudioClipManager", "UIToastManager", "TouchFeedBack", "PlaylinkGameActiveManager" };

        // Scene name -> builder of its root objects, in build order (the boot scene first).
        static readonly List<KeyValuePair<string, Func<IEnumerable<GameObject>>>> Table = new List<KeyValuePair<string, Func<IEnumerable<GameObject>>>>
        {
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>(Boot, BootScene),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("TitleScene", () => new[] { Root<TitleScreenManager>("TitleScreenManager") }),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("MainScene", MainScene),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("GameScene", GameScene<GameManager>),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("TutorialScene", TutorialScene),
            new KeyValuePair<string, Func<IEnumerable<GameObject>>>("LoadingSceneBack", LoadingSceneBack),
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

        // The match's scene: the root tagged GameScene whose child GameManager carries the match scripts, with the
        // place holders (the deck, the hand, the pile... in front of the camera) and the UI objects GameManager
        // finds by name, each button's touch action pointing at GameManager (the hurry-up timer hidden until a theme
        // effect shows it, the call buttons' and call result's animators with their states); the camera tagged
        // MainCamera that sees the hands and takes the touches, and the object tagged SkyBoxCamera whose sky the
        // theme sets.
        static IEnumerable<GameObject> GameScene<T>() where T : GameManager
        {
            GameObject root = new GameObject("GameScene");
            root.tag = "GameScene";
            GameObject go = Child(root, "GameManager");
            go.AddComponent<T>();
            go.AddComponent<GameMessageManager>();

            GameObject holders = Child(go, "PlaceHolders");
            foreach (string name in new[] { "card_deck", "card_deck_pad", "card_bottom", "card_center", "card_anchor", "card_draw_keep", "card_distance", "card_challenge_draw4", "card_effect", "effect_wild", "effect_seven", "game_popup" })
                Child(holders, name).transform.position = new Vector3(0f, 0f, 8f);
            holders.transform.Find("card_deck").position = holders.transform.Find("card_deck_pad").position = new Vector3(4f, 0f, 8f);
            holders.transform.Find("card_bottom").position = new Vector3(0f, -3f, 8f);
            holders.transform.Find("card_center").position = new Vector3(0f, 1f, 8f);
            holders.transform.Find("card_distance").position = new Vector3(0f, 6f, 8f);

            GameObject back = Child(go, "GameBackUI");
            foreach (string name in new[] { "DrawCard", "StackDraw2Keep", "StackDraw4Keep", "DrawCardPad", "StackDraw2KeepPad", "StackDraw4KeepPad" })
                Button(back, name, go);
            GameObject turnInfo = Child(back, "PlayerTurnInfo");
            PlayerTurnInfo playerTurnInfo = turnInfo.AddComponent<PlayerTurnInfo>();
            playerTurnInfo.m_CurrentPlayerInfo = PlayerInfo<CurrentPlayerInfo>(turnInfo, "CurrentPlayer");
            playerTurnInfo.m_NextPlayerInfo = PlayerInfo<CurrentPlayerInfo>(turnInfo, "NextPlayer");
            playerTurnInfo.m_NextPlayerInfo.m_isCurrentPlayer = false;
            foreach (CurrentPlayerInfo info in new[] { playerTurnInfo.m_CurrentPlayerInfo, playerTurnInfo.m_NextPlayerInfo })
                info.m_WhichPlayerTips = Child(info.gameObject, "Tips").AddComponent<UILabel>();
            PlayerInfo<MainPlayerInfo>(back, "MainPlayerInfo");
            Child(back, "CallUNOSuccess").AddComponent<Animator>().runtimeAnimatorController = Controller("begin", "start", "end");

            GameObject middle = Child(go, "GameMiddleUI");
            foreach (string name in new[] { "ShowMainPlayer", "ShowPartnerPlayer" })
            {
                GameObject button = Button(middle, name, go);
                WhichPlayerTips tips = button.AddComponent<WhichPlayerTips>();
                tips.m_Transforms = new Transform[0];
                tips.m_PartnerPlayerLabel = Child(button, "Label").AddComponent<UILabel>();
                button.AddComponent<Animator>();
            }

            GameObject top = Child(go, "GameTopUI");
            GameObject lookUpToTV = Child(top, "LookUpToTV");
            lookUpToTV.AddComponent<UIPanel>();
            LookUpToTV look = lookUpToTV.AddComponent<LookUpToTV>();
            GameObject background = Child(Child(lookUpToTV, "Mask"), "Background");
            background.AddComponent<Animator>();
            Child(background, "LookTV_Light");
            Child(background, "LookTV_02").AddComponent<ParticleSystem>();
            look.m_MessageLabel = Child(lookUpToTV, "MessageLabel").AddComponent<UILabel>();
            look.m_QuitButton = Child(lookUpToTV, "QuitButton");
            GameObject quitLabel = Child(look.m_QuitButton, "Label");
            quitLabel.AddComponent<UILabel>();
            quitLabel.AddComponent<PlayLinkLocalization>().LocalizationKey = "UI_MOBILE_MENU_QUIT";
            look.m_QuitButton.AddComponent<BoxCollider>();
            look.m_QuitButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(look.OnShowQuitPopup));
            look.m_ChooseAvatarButton = Child(lookUpToTV, "ChooseAvatarButton");
            look.m_ChangeNameButton = Child(lookUpToTV, "ChangeNameButton");
            Child(top, "YourTurnPlace");
            GameObject countDown = Child(top, "CountDownPlace");
            Child(countDown, "Hurryup_Timer").AddComponent<Animator>();
            countDown.SetActive(false);

            GameObject hint = Button(Child(go, "MainPlayerUI"), "CardHint", go);
            CardHintButton hintButton = hint.AddComponent<CardHintButton>();
            hintButton.m_NormalButton = Child(hint, "Normal");
            hintButton.m_GlowButton = Child(hint, "Glow");
            hintButton.m_Label = Child(hint, "Label");
            hintButton.m_Label.AddComponent<UILabel>();
            hintButton.m_Label.AddComponent<PlayLinkLocalization>().LocalizationKey = "UI_MOBILE_HUD_CARDHINT";
            Child(go, "TurnDirectionArrow").AddComponent<TurnDirectionArrow>();

            GameObject playerMiddle = Child(go, "MainPlayerMiddleUI");
            playerMiddle.AddComponent<Animator>().runtimeAnimatorController = Controller("begin", "call", "end1", "end2", "end3", "end4", "challenge", "challenge1", "challenge2");
            // The call and challenge buttons take taps only once GameManager shows them.
            Button(Child(playerMiddle, "CallUNO"), "CallUNO", go).GetComponent<BoxCollider>().enabled = false;
            Button(Child(playerMiddle, "ChallengeUNO"), "ChallengeUNO", go).GetComponent<BoxCollider>().enabled = false;
            Child(playerMiddle, "WaitingCallUNO");
            Mask(playerMiddle);
            GameObject playerTop = Child(go, "MainPlayerTopUI");
            Mask(playerTop);
            Child(playerTop, "ThemeCardDescPlace");

            GameObject camera = MainCamera();
            camera.AddComponent<UICamera>();
            GameObject skybox = Root<Skybox>("SkyBoxCamera");
            skybox.tag = "SkyBoxCamera";
            return new[] { root, camera, skybox };
        }

        // The guided tutorial's scene: the match's scene whose GameManager carries TutorialImpl, and the tutorial's UI
        // with its hint steps Step_1 to Step_8 (each its text) and the mask behind them, hidden until a step shows.
        static IEnumerable<GameObject> TutorialScene()
        {
            GameObject go = new GameObject("TutorialUIManager");
            TutorialUIManager manager = go.AddComponent<TutorialUIManager>();
            for (int i = 1; i <= 8; i++)
            {
                GameObject step = Child(go, "Step_" + i);
                TutorialStep tutorialStep = step.AddComponent<TutorialStep>();
                tutorialStep.T_Label = Child(step, "Label");
                tutorialStep.T_Label.AddComponent<UILabel>();
                tutorialStep.T_Label.AddComponent<PlayLinkLocalization>().LocalizationKey = "UI_TUTORIAL_GUIDED_STEP_0" + i;
                step.SetActive(false);
                typeof(TutorialUIManager).GetField(step.name).SetValue(manager, step);
            }
            manager.tutorialMask = Child(go, "Mask");
            manager.tutorialMask.AddComponent<UISprite>();
            manager.tutorialMask.SetActive(false);
            return GameScene<TutorialImpl>().Concat(new[] { go });
        }

        // A button of the match: tapped through its collider, its touch action handled by touchManager.
        static GameObject Button(GameObject parent, string name, GameObject touchManager)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            go.AddComponent<GameTouchAction>().m_TouchManager = touchManager;
            return go;
        }

        // An animator whose states (after the entry state Idle) are named after its triggers: each trigger goes to its
        // state, which stays until the next.
        static RuntimeAnimatorController Controller(params string[] states)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController { defaultState = "Idle" };
            controller.states.Add(new AnimatorState { name = "Idle", loop = true });
            foreach (string state in states)
            {
                controller.states.Add(new AnimatorState { name = state, loop = true });
                controller.transitions.Add(new AnimatorTransition { trigger = state, to = state });
            }
            return controller;
        }

        // A player's name and colour bar.
        static T PlayerInfo<T>(GameObject parent, string name) where T : PlaylinkPlayerInfoView
        {
            GameObject go = Child(parent, name);
            T view = go.AddComponent<T>();
            view.m_PlayerName = Child(go, "Name").AddComponent<UILabel>();
            view.m_PlayerColor = Child(go, "Color");
            view.m_PlayerColor.AddComponent<UISprite>();
            return view;
        }

        // The dim mask behind a popup of the match.
        static void Mask(GameObject parent)
        {
            GameObject go = Child(parent, "BgMask");
            BgMask mask = go.AddComponent<BgMask>();
            mask.m_MaskSprite = Child(go, "Mask");
            mask.m_MaskSprite.AddComponent<UISprite>();
        }

        // The loading screen shown on the way back from a match to the menu scene it loads next: the tip, the
        // turning deck and the root it fades out.
        static IEnumerable<GameObject> LoadingSceneBack()
        {
            GameObject go = new GameObject("BackToMenuLoading");
            BackToMenuLoading loading = go.AddComponent<BackToMenuLoading>();
            loading.LabelTipContent = Child(go, "TipContent").AddComponent<UILabel>();
            loading.VideoWarningIcon = Child(go, "VideoWarningIcon");
            loading.cardDeck = Child(go, "CardDeck").transform;
            loading.cardDeck.gameObject.AddComponent<MeshRenderer>();
            GameObject loadingRoot = Root<UIPanel>("LoadingRoot");
            return new[] { go, loadingRoot, MainCamera() };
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
