/*
 * Shows a four-seat chooser that hides the local player's own seat and reports the seat picked
 * with a tap through OnChooseEscape. Awake finds the cursor, its Animator, its child colliders and
 * ten children by fixed name: four seat panels and six arrows. OnEnable makes all of them visible
 * and turns the colliders on. Init then fills the panels with player data and hides what does not
 * belong to the player's seat, choosing the top and right arrow variants by Is2V2Mode. A tap or an
 * OnClose call disables the colliders, narrows the view to the chosen seat and fires the closing
 * trigger. A coroutine then waits the returned time, hides the mask, calls Recycle and invokes the
 * callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix {
    public class EscapeChoose : MonoBehaviour {
        /// <summary>
        /// Seat passed to Init, center until then; it picks which panel and arrows Init hides.
        /// </summary>
        private Deck_Enum m_playerPosition = Deck_Enum.center;
        private Transform m_cursor;
        private Animator m_cursorAnimator;
        /// <summary>
        /// Every collider under the cursor, cached once in Awake and switched together by
        /// enableColliders; colliders added below the cursor later are not in this array.
        /// </summary>
        private Collider[] m_touchColliders;
        /// <summary>
        /// Seat panels, one per side. Each is a child nested in a parent of the same name, and
        /// initPlayerInfo reads a PlaylinkPlayerInfoView from it.
        /// </summary>
        private GameObject m_cursorTop;
        private GameObject m_cursorRight;
        private GameObject m_cursorBottom;
        private GameObject m_cursorLeft;
        /// <summary>
        /// Plain arrows for the four sides come first. The Top2V2 and Right2V2 arrows are the ones
        /// Init and onArrowClicked show in place of the plain top and right arrows when Is2V2Mode
        /// is set.
        /// </summary>
        private GameObject m_cursorArrowTop;
        private GameObject m_cursorArrowRight;
        private GameObject m_cursorArrowBottom;
        private GameObject m_cursorArrowLeft;
        private GameObject m_cursorArrowTop2V2;
        private GameObject m_cursorArrowRight2V2;

        private string m_colorName = string.Empty;
        /// <summary>
        /// Setting a non-null mask shows it at once, and removeThis hides it at close. Setting null
        /// only drops the reference, so an earlier mask stays shown and removeThis skips the Hide.
        /// </summary>
        private BgMask m_bgMaskView;
        public BgMask BgMaskView {
            set {
                m_bgMaskView = value;
                if(null != m_bgMaskView) {
                    m_bgMaskView.Show();
                }
            } get {
                return m_bgMaskView;
            }
        }

        public delegate void ChooseEscape(Deck_Enum _position);
        /// <summary>
        /// Receives the chosen seat. removeThis calls it once after the closing wait and then sets
        /// it to null, so a listener must be attached again before each use.
        /// </summary>
        public ChooseEscape OnChooseEscape;

        /// <summary>
        /// The prefab must contain each named child, because Find returns null for a missing name
        /// and the following .transform or .gameObject access then throws.
        /// </summary>
        private void Awake() {
            m_cursor = transform.Find("Seven_Cursor").transform;
            m_cursorAnimator = m_cursor.GetComponent<Animator>();
            m_touchColliders = m_cursor.GetComponentsInChildren<Collider>();

            m_cursorTop = m_cursor.transform.Find("Seven_Cursor_Top").Find("Seven_Cursor_Top").gameObject;
            m_cursorRight = m_cursor.transform.Find("Seven_Cursor_Right").Find("Seven_Cursor_Right").gameObject;
            m_cursorBottom = m_cursor.transform.Find("Seven_Cursor_Bottom").Find("Seven_Cursor_Bottom").gameObject;
            m_cursorLeft = m_cursor.transform.Find("Seven_Cursor_Left").Find("Seven_Cursor_Left").gameObject;
            m_cursorArrowTop = m_cursor.transform.Find("Seven_Cursor_T").gameObject;
            m_cursorArrowRight = m_cursor.transform.Find("Seven_Cursor_R").gameObject;
            m_cursorArrowBottom = m_cursor.transform.Find("Seven_Cursor_B").gameObject;
            m_cursorArrowLeft = m_cursor.transform.Find("Seven_Cursor_L").gameObject;
            m_cursorArrowTop2V2 = m_cursor.transform.Find("Seven_Cursor_TY").gameObject;
            m_cursorArrowRight2V2 = m_cursor.transform.Find("Seven_Cursor_RB").gameObject;
        }

        /// <summary>
        /// Turns everything back on and re-enables taps, undoing the hiding that Init and
        /// onArrowClicked did on an earlier use. Init must run after this, since it only ever
        /// hides.
        /// </summary>
        void OnEnable() {
            m_cursorTop.SetActive(true);
            m_cursorRight.SetActive(true);
            m_cursorBottom.SetActive(true);
            m_cursorLeft.SetActive(true);
            m_cursorArrowTop.SetActive(true);
            m_cursorArrowRight.SetActive(true);
            m_cursorArrowBottom.SetActive(true);
            m_cursorArrowLeft.SetActive(true);
            m_cursorArrowTop2V2.SetActive(true);
            m_cursorArrowRight2V2.SetActive(true);
            enableColliders(true);
        }

        public void Init(Deck_Enum _playerPosition, COLORS _color, List<Player> _players) {
            initPlayerInfo(_players);

            // Colours outside these four cases leave m_colorName at its earlier value.
            switch(_color) {
                case COLORS.yellow: m_colorName = "Y"; break;
                case COLORS.red: m_colorName = "R"; break;
                case COLORS.green: m_colorName = "G"; break;
                case COLORS.blue: m_colorName = "B"; break;
            }

            m_cursorAnimator.SetTrigger("start");
            m_playerPosition = _playerPosition;
            // Hides the player's own panel and arrow and keeps one variant of the top and right
            // arrow pairs. With Is2V2Mode the plain arrow goes; otherwise the Top2V2 or Right2V2
            // one goes. Example: a bottom seat with Is2V2Mode leaves the top, right and left
            // panels with the Top2V2, Right2V2 and left arrows; without it, the plain top, right
            // and left arrows remain. A center seat hides nothing.
            switch(m_playerPosition) {
                // Both top arrows go with the top panel, so only the right arrow pair depends on
                // Is2V2Mode; the right case below mirrors this.
                case Deck_Enum.top: {
                    m_cursorTop.SetActive(false);
                    m_cursorArrowTop.SetActive(false);
                    m_cursorArrowTop2V2.SetActive(false);
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowRight.SetActive(false);
                    } else {
                        m_cursorArrowRight2V2.SetActive(false);
                    }

                    break;
                }
                case Deck_Enum.right: {
                    m_cursorRight.SetActive(false);
                    m_cursorArrowRight.SetActive(false);
                    m_cursorArrowRight2V2.SetActive(false);
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowTop.SetActive(false);
                    } else {
                        m_cursorArrowTop2V2.SetActive(false);
                    }

                    break;
                }
                case Deck_Enum.bottom: {
                    m_cursorBottom.SetActive(false);
                    m_cursorArrowBottom.SetActive(false);
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowRight.SetActive(false);
                        m_cursorArrowTop.SetActive(false);
                    } else {
                        m_cursorArrowRight2V2.SetActive(false);
                        m_cursorArrowTop2V2.SetActive(false);
                    }

                    break;
                }
                case Deck_Enum.left: {
                    m_cursorLeft.SetActive(false);
                    m_cursorArrowLeft.SetActive(false);
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowRight.SetActive(false);
                        m_cursorArrowTop.SetActive(false);
                    } else {
                        m_cursorArrowRight2V2.SetActive(false);
                        m_cursorArrowTop2V2.SetActive(false);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Gives each player's Def to the PlaylinkPlayerInfoView on the panel for that player's
        /// seat. Players at center, or a panel without that component, are skipped. If two players
        /// share a seat, the later player's Def stays.
        /// </summary>
        private void initPlayerInfo(List<Player> _players) {
            foreach(Player player in _players) {
                PlaylinkPlayerInfoView playerInfoView = null;
                switch(player.Position) {
                    case Deck_Enum.top: {
                        playerInfoView = m_cursorTop.GetComponent<PlaylinkPlayerInfoView>();
                        break;
                    }
                    case Deck_Enum.right: {
                        playerInfoView = m_cursorRight.GetComponent<PlaylinkPlayerInfoView>();
                        break;
                    }
                    case Deck_Enum.bottom: {
                        playerInfoView = m_cursorBottom.GetComponent<PlaylinkPlayerInfoView>();
                        break;
                    }
                    case Deck_Enum.left: {
                        playerInfoView = m_cursorLeft.GetComponent<PlaylinkPlayerInfoView>();
                        break;
                    }
                }

                if(null != playerInfoView) {
                    playerInfoView.PlayerDef = player.Def;
                }
            }
        }

        private void enableColliders(bool enable) {
            foreach(Collider collider in m_touchColliders) {
                collider.enabled = enable;
            }
        }

        /// <summary>
        /// Leaves only the chosen seat's panel and one arrow visible, fires the cursor's "3"
        /// trigger and returns the length in seconds of the state layer 0 is in at this call.
        /// OnClose uses that length as the wait. For center no case matches, so the view stays as
        /// Init left it, but the trigger still fires.
        /// </summary>
        public float onArrowClicked(Deck_Enum _dir) {
            switch(_dir) {
                case Deck_Enum.top: {
                    m_cursorTop.SetActive(true);
                    m_cursorRight.SetActive(false);
                    m_cursorBottom.SetActive(false);
                    m_cursorLeft.SetActive(false);

                    // Top and right show the Top2V2 or Right2V2 arrow under Is2V2Mode and the
                    // plain arrow otherwise; bottom and left have one arrow each.
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowTop.SetActive(false);
                        m_cursorArrowTop2V2.SetActive(true);
                        m_cursorArrowRight.SetActive(false);
                        m_cursorArrowRight2V2.SetActive(false);
                        m_cursorArrowBottom.SetActive(false);
                        m_cursorArrowLeft.SetActive(false);
                    } else {
                        m_cursorArrowTop.SetActive(true);
                        m_cursorArrowTop2V2.SetActive(false);
                        m_cursorArrowRight.SetActive(false);
                        m_cursorArrowRight2V2.SetActive(false);
                        m_cursorArrowBottom.SetActive(false);
                        m_cursorArrowLeft.SetActive(false);
                    }
                    break;
                }
                case Deck_Enum.right: {
                    m_cursorTop.SetActive(false);
                    m_cursorRight.SetActive(true);
                    m_cursorBottom.SetActive(false);
                    m_cursorLeft.SetActive(false);
                    
                    if(GameManager.GetInstance().Is2V2Mode) {
                        m_cursorArrowTop.SetActive(false);
                        m_cursorArrowTop2V2.SetActive(false);
                        m_cursorArrowRight.SetActive(false);
                        m_cursorArrowRight2V2.SetActive(true);
                        m_cursorArrowBottom.SetActive(false);
                        m_cursorArrowLeft.SetActive(false);
                    } else {
                        m_cursorArrowTop.SetActive(false);
                        m_cursorArrowTop2V2.SetActive(false);
                        m_cursorArrowRight.SetActive(true);
                        m_cursorArrowRight2V2.SetActive(false);
                        m_cursorArrowBottom.SetActive(false);
                        m_cursorArrowLeft.SetActive(false);
                    }
                    break;
                }
                case Deck_Enum.bottom: {
                    m_cursorTop.SetActive(false);
                    m_cursorRight.SetActive(false);
                    m_cursorBottom.SetActive(true);
                    m_cursorLeft.SetActive(false);
                    m_cursorArrowTop.SetActive(false);
                    m_cursorArrowTop2V2.SetActive(false);
                    m_cursorArrowRight.SetActive(false);
                    m_cursorArrowRight2V2.SetActive(false);
                    m_cursorArrowBottom.SetActive(true);
                    m_cursorArrowLeft.SetActive(false);
                    break;
                }
                case Deck_Enum.left: {
                    m_cursorTop.SetActive(false);
                    m_cursorRight.SetActive(false);
                    m_cursorBottom.SetActive(false);
                    m_cursorLeft.SetActive(true);
                    m_cursorArrowTop.SetActive(false);
                    m_cursorArrowTop2V2.SetActive(false);
                    m_cursorArrowRight.SetActive(false);
                    m_cursorArrowRight2V2.SetActive(false);
                    m_cursorArrowBottom.SetActive(false);
                    m_cursorArrowLeft.SetActive(true);
                    break;
                }
            }

            m_cursorAnimator.SetTrigger("3");
            return m_cursorAnimator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Maps the tapped object's name to a seat. Any other name yields center, which still
        /// closes the chooser and reports center to the listener.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction) {
            Deck_Enum clickedPosition = Deck_Enum.center;
            switch(_touchAction.gameObject.name) {
                case "Seven_Cursor_Top": { clickedPosition = Deck_Enum.top; break; }
                case "Seven_Cursor_Right": { clickedPosition = Deck_Enum.right; break; }
                case "Seven_Cursor_Bottom": { clickedPosition = Deck_Enum.bottom; break; }
                case "Seven_Cursor_Left": { clickedPosition = Deck_Enum.left; break; }
            }
            OnClose(clickedPosition);
        }

        /// <summary>
        /// Can also be called directly with a seat. The colliders go off before the coroutine
        /// starts, so they take no further taps during the wait.
        /// </summary>
        public void OnClose(Deck_Enum _position) {
            enableColliders(false);

            Deck_Enum pos = _position;
            StartCoroutine(removeThis(onArrowClicked(pos), pos));
        }

        /// <summary>
        /// Waits the time from onArrowClicked, hides the mask and calls Recycle on this object.
        /// Only then does it invoke and clear OnChooseEscape, so the listener runs after the
        /// chooser is put away.
        /// </summary>
        private IEnumerator removeThis(float _waitTime, Deck_Enum _position) {
            yield return new WaitForSeconds(_waitTime);

            if(null != m_bgMaskView) {
                m_bgMaskView.Hide();
            }

            gameObject.Recycle();

            if(OnChooseEscape != null) {
                OnChooseEscape.Invoke(_position);
                OnChooseEscape = null;
            }
        }
    }
}
