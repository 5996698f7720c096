/*
 * Drives a loading screen that loads the scene named in NextScene in the background while a themed
 * card deck spins and a localized tip is shown. Awake registers the single instance and raises
 * IsLoading. Start records the start time, sets the deck texture, fills the tip and starts the
 * loading coroutine. The coroutine holds scene activation until the load reaches 0.9 progress and
 * at least two seconds have passed. It then fades the loading UI for half a second, hooks the
 * menu's shown callback and lets the scene activate. OnDestroy clears the instance, resets
 * NextScene and, for the host player, sends a title-screen choice over the network.
 */
using UnityEngine;
using System.Collections;
using System;
using Valdemex.Util;
using UnityEngine.SceneManagement;
using UNO;

namespace GallaNix
{
    public class BackToMenuLoading : MonoBehaviour
    {
        /// <summary>
        /// Read once, when the coroutine starts the load, so callers must set it before Start runs.
        /// OnDestroy puts it back to "MainScene", so each loading screen starts from that default.
        /// </summary>
        public static string NextScene = "MainScene";

        public UILabel LabelTipContent;
        public GameObject VideoWarningIcon;
        AsyncOperation ao;
        public Transform cardDeck;
        private DateTime loadingStartTime;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance is null whenever no loading screen
        /// exists.
        /// </summary>
        static BackToMenuLoading m_instance;

        public static bool IsLoading
        {
            get;
            private set;
        }

        public static BackToMenuLoading Instance
        {
            get
            {
                return m_instance;
            }
        }

        void Awake()
        {
            m_instance = this;
            IsLoading = true;
        }

        void OnDestroy()
        {
            IsLoading = false;
            m_instance = null;
            // A later loading screen goes to the main scene unless a caller sets NextScene again.
            BackToMenuLoading.NextScene = "MainScene";

            MainMenu3DEmbeddedContext menuContext = UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
            // Only when the embedded menu context exists and this is the host. The waiting mask is
            // shown with the event's CurrentSyn value before the event itself is sent.
            if (null != menuContext && SimpleSingleton<MenuPlayLinkWrapper>.Instance.IsHostPlayer())
            {
                MobileEnterTitleScreen evt = new MobileEnterTitleScreen(GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0);
                menuContext.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, evt.CurrentSyn);
                SimpleSingleton<NetworksManager>.Instance.SendData((int)NetworksManager.MessageTpye.MobileChoice, evt);
            }
        }

        // Use this for initialization
        void Start()
        {
            // Taken before the coroutine starts, so the two-second minimum in loading counts from
            // here, including the 0.2 s initial wait.
            loadingStartTime = System.DateTime.Now;

            Debug.Log("BackToMenuLoading : Start()");

            this.updateCardDeckSkin();
            this.setLoadingTips();
            StartCoroutine(loading());

            SimpleSingleton<DropInHandler>.Instance.EndDropIn();
        }

        void FixedUpdate()
        {
            // At 80 degrees per second a full turn takes 4.5 seconds. Using fixedDeltaTime ties
            // the rotation to physics steps rather than rendered frames.
            float cardDeckRollSpeed = 80f;//degree per Second
            cardDeck.eulerAngles += new Vector3(0f, Time.fixedDeltaTime * cardDeckRollSpeed, 0f);
        }

        /// <summary>
        /// Fades the object named "LoadingRoot" and the deck to zero alpha over _duration. It then
        /// gets the main menu's 3D embedded context, opening MainMenuView first if the context is
        /// not there yet. Finally it sets that context's MainMenuFinishShownCallback as the action
        /// MenuManager runs when the menu has finished showing.
        /// </summary>
        private void onLoadingFinished(float _duration)
        {
            TweenAlpha.Begin(UnityEngine.GameObject.Find("LoadingRoot"), _duration, 0.0f);
            TweenAlpha.Begin(cardDeck.gameObject, _duration, 0.0f);

            if (UIFramework.UIManager.Instance != null)
            {
                MainMenu3DEmbeddedContext menuContext = UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                if (menuContext == null)
                {
                    UIFramework.UIManager.Instance.OpenPage(UIFramework.eUIViewName.MainMenuView, null);
                    menuContext = UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                }
                MenuManager.OnShowMenuComplete = new Action(menuContext.MainMenuFinishShownCallback);
            }
        }

        private IEnumerator loading()
        {
            yield return new WaitForSeconds(0.2f);

            // With allowSceneActivation false, Unity holds progress at 0.9 until activation is
            // allowed, which is why the loop waits for 0.9 and not 1.
            ao = SceneManager.LoadSceneAsync(NextScene);
            ao.allowSceneActivation = false;
            ao.priority = 1;

            int minimumLoadingTimeInSec = 2;

            // Both conditions must clear to leave the loop. A load that reaches 0.9 after 0.8 s
            // still waits until 2 s have passed since Start, while a load that takes 3 s leaves at
            // 3 s.
            while ((ao.progress < 0.9f) || (System.DateTime.Now.Subtract(this.loadingStartTime).TotalSeconds < minimumLoadingTimeInSec))
            {
                yield return new WaitForEndOfFrame();
            }

            // The fade starts, then the coroutine waits the same 0.5 s so the fade is done before
            // the new scene activates and replaces this one.
            this.onLoadingFinished(0.5f);
            yield return new WaitForSeconds(0.5f);

            Debug.Log("BackToMenuLoading : loading finished !!! ");
            ao.allowSceneActivation = true;
        }

        public void setLoadingTips()
        {
            VideoWarningIcon.SetActive(false);
            // The tip text comes from the term key held by MenuPlayLinkWrapper, and that stored
            // key is then reset through ResetConsoleLoadingTips.
            LabelTipContent.text = Localization.LocalizationManager.Instance.GetTermTranslation(SimpleSingleton<MenuPlayLinkWrapper>.Instance.ConsoleLoadingTips);
            SimpleSingleton<MenuPlayLinkWrapper>.Instance.ResetConsoleLoadingTips();
        }

        private void updateCardDeckSkin()
        {
            // Loads a deck texture from Resources by theme. For any other theme the deck keeps its
            // material's current texture.
            switch (SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentSelectedTheme)
            {
                case Theme_Enum.Classic:
                    cardDeck.GetComponent<Renderer>().material.mainTexture = Resources.Load("Loading/Loading_Cardeck_Classic") as Texture;
                    break;
                case Theme_Enum.Rabbids:
                    cardDeck.GetComponent<Renderer>().material.mainTexture = Resources.Load("Loading/Loading_Cardeck_Rabbids") as Texture;
                    break;
                case Theme_Enum.Rayman:
                    cardDeck.GetComponent<Renderer>().material.mainTexture = Resources.Load("Loading/Loading_Cardeck_Rayman") as Texture;
                    break;
                case Theme_Enum.JustDance:
                    cardDeck.GetComponent<Renderer>().material.mainTexture = Resources.Load("Loading/Loading_Cardeck_JustDance") as Texture;
                    break;
                default:
                    break;
            }
        }
    }
}
