/*
 * Color picker for a wild card. On enable it subscribes once to the console's wild-result message
 * and blocks clicks for one second. After that, the first click on a Yellow, Blue, Green or Red
 * child records the color and fires OnChooseColor once. When the console reports the chosen color,
 * the matching animation plays; after the clip's length OnDestroyWild fires, and ForceRemove
 * clears the callbacks, releases the mask and recycles the object.
 */
using System.Collections;
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class WildChoose : MonoBehaviour
    {
        public delegate void ChooseColor(COLORS _color);

        public ChooseColor OnChooseColor;
        public delegate void DestroyWild();

        public DestroyWild OnDestroyWild;

        private BgMask m_bgMaskView;
        public BgMask BgMaskView
        {
            get
            {
                return m_bgMaskView;
            }

            set
            {
                // Assigning a mask counts one Show on it, and ForceRemove balances it with one
                // Hide.
                m_bgMaskView = value;
                if (null != m_bgMaskView)
                {
                    m_bgMaskView.Show();
                }
            }
        }
        private COLORS m_chooseColor = COLORS.NOColor;

        private bool m_isRegisterMessageListener = false;
        void OnEnable()
        {
            // The flag keeps a repeated enable from adding the handler twice; OnDisable clears it.
            if(!m_isRegisterMessageListener)
            {
		m_isRegisterMessageListener = true;
                SimpleSingleton<NetworksManager>.Instance.AddMessageListener(EMessageID.CHOOSE_WILD_RESULT, onChooseWildResult);
            }
            // Any value other than NOColor makes OnClick ignore input. Red serves only as that
            // lock and is cleared after one second.
            m_chooseColor = COLORS.red;
            StartCoroutine(startClickImp());
        }

        void OnDisable()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.CHOOSE_WILD_RESULT, onChooseWildResult);
            m_isRegisterMessageListener = false;
        }

        private IEnumerator startClickImp()
        {
            yield return new WaitForSeconds(1.0f);
            m_chooseColor = COLORS.NOColor;
        }

        private void onChooseWildResult(object _body)
        {
            ConsoleChooseWildResult _chooseWildResult = _body as ConsoleChooseWildResult;
            if(null != _chooseWildResult)
            {
                // The console's color replaces any color picked by the local click. Values other
                // than yellow, blue and green play the red animation.
                m_chooseColor = (COLORS)_chooseWildResult.Color;
                string animationTriggerName = string.Empty;
                switch (m_chooseColor)
                {
                    case COLORS.yellow:
                        animationTriggerName = "Yellow";
                        break;
                    case COLORS.blue:
                        animationTriggerName = "Blue";
                        break;
                    case COLORS.green:
                        animationTriggerName = "Green";
                        break;
                    default:
                        animationTriggerName = "Red";
                        break;
                }
                string trigger = "Choose" + animationTriggerName;
                transform.GetComponent<Animator>().SetTrigger(trigger);
                // The wait uses the length of the triggered clip, read once the animator has taken
                // the trigger.
                StartCoroutine(removeAfterTrigger());
            }
            
        }

        public void OnClick(GameTouchAction _touchAction)
        {
            // After one accepted click the color stays set, so later clicks are ignored until
            // ForceRemove resets it. A click on a child with any other name leaves NOColor but
            // still fires and clears OnChooseColor with NOColor.
            if (m_chooseColor != COLORS.NOColor) return;
            switch (_touchAction.gameObject.name)
            {
                case "Yellow":
                    m_chooseColor = COLORS.yellow;
                    break;
                case "Blue":
                    m_chooseColor = COLORS.blue;
                    break;
                case "Green":
                    m_chooseColor = COLORS.green;
                    break;
                case "Red":
                    m_chooseColor = COLORS.red;
                    break;
            }
            if (null != OnChooseColor)
            {
                OnChooseColor(m_chooseColor);
                OnChooseColor = null;
            }
        }

        private IEnumerator removeAfterTrigger()
        {
            Animator animator = transform.GetComponent<Animator>();
            // If the animator is still blending, the triggered clip is the next state, so that
            // state's info is read instead of the current one.
            yield return null;
            AnimatorStateInfo stateInfo = animator.IsInTransition(0)
                ? animator.GetNextAnimatorStateInfo(0)
                : animator.GetCurrentAnimatorStateInfo(0);
            yield return StartCoroutine(removeThis(stateInfo.length));
        }

        private IEnumerator removeThis(float _waitTime)
        {
            yield return new WaitForSeconds(_waitTime);
            if (null != OnDestroyWild)
            {
                OnDestroyWild();
                OnDestroyWild = null;
            }

            ForceRemove();
        }

        public void ForceRemove()
        {
            // Callbacks are cleared first, so nothing set by the previous caller fires after
            // removal.
            OnChooseColor = null;
            OnDestroyWild = null;

            if (null != m_bgMaskView)
            {
                m_bgMaskView.Hide();
            }

            m_chooseColor = COLORS.NOColor;
            gameObject.Recycle();
        }
    }
}
