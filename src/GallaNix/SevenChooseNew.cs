/*
 * Shows a four-seat chooser with a coloured number animation, hides the local player's own seat
 * and reports the seat picked with a tap through OnChooseSeven. Awake finds both animators, the
 * cursor's colliders and ten children by fixed name: four seat panels and six arrows. OnEnable
 * makes all of them visible and enables the colliders. Init fills the panels, colours the number,
 * starts the cursor and hides what does not belong to the player's seat, picking the top and right
 * arrow variants by Is2V2Mode. A tap or OnClose narrows the view to the chosen seat and fires the
 * closing trigger. A coroutine then waits, hides the mask, recycles the object and invokes the
 * callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix {
    public class SevenChooseNew : MonoBehaviour {
        /// <summary>
        /// Seat given to Init, center until then; it decides which panel and arrows Init hides.
        /// </summary>
        private Deck_Enum m_playerPosition = Deck_Enum.center;
        private Transform m_cursor;
        /// <summary>
        /// Animator on the SevenZero_7 child; Init sends it only a colour trigger.
        /// </summary>
        private Animator m_numberAnimator;
        private Animator m_cursorAnimator;
        /// <summary>
        /// Colliders under the cursor, cached once in Awake and switched together; colliders added
        /// later are not included.
        /// </summary>
        private Collider[] m_touchColliders;
        /// <summary>
        /// Seat panels, each a child nested in a parent of the same name. initPlayerInfo reads a
        /// PlaylinkPlayerInfoView from them.
        /// </summary>
        private GameObject m_cursorTop;
        private GameObject m_cursorRight;
        private GameObject m_cursorBottom;
        private GameObject m_cursorLeft;
        /// <summary>
        /// Plain arrows for all four sides, plus the Top2V2 and Right2V2 arrows that replace the
        /// plain top and right arrows when Is2V2Mode is set.
        /// </summary>
        private GameObject m_cursorArrowTop;
        private GameObject m_cursorArrowRight;
        private GameObject m_cursorArrowBottom;
        private GameObject m_cursorArrowLeft;
        private GameObject m_cursorArrowTop2V2;
        private GameObject m_cursorArrowRight2V2;

        private string m_colorName = string.Empty;

        /// <summary>
        /// A non-null mask is shown as soon as it is set and hidden in removeThis. Setting null
        /// drops the reference without hiding an earlier mask.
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

        public delegate void ChooseSeven(Deck_Enum _position);
        /// <summary>
        /// Called once with the chosen seat after the closing wait, then set to null, so a listener
        /// must be attached for each use.
        /// </summary>
        public ChooseSeven OnChooseSeven;

        /// <summary>
        /// Each named child must exist in the prefab; a null Find result makes the following
        /// .transform or .gameObject access throw.
        /// </summary>
        private void Awake() {
            m_cursor = transform.Find("Seven_Cursor").transform;
            m_numberAnimator = transform.Find("SevenZero_7").transform.GetComponent<Animator>();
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
        /// Restores full visibility and taps after an earlier use. Init has to follow this call,
        /// because Init only hides objects.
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

            // The colour picks both the number animator's trigger and the one-letter code. Any
            // other colour sends no trigger and keeps the earlier code.
            switch(_color) {
                case COLORS.yellow: {
                    m_numberAnimator.SetTrigger("yellow");
                    m_colorName = "Y";
                    break;
                }
                case COLORS.red: {
                    m_numberAnimator.SetTrigger("red");
                    m_colorName = "R";
                    break;
                }
                case COLORS.green: {
                    m_numberAnimator.SetTrigger("green");
                    m_colorName = "G";
                    break;
                }
                case COLORS.blue: {
                    m_numberAnimator.SetTrigger("blue");
                    m_colorName = "B";
                    break;
                }
            }

            m_cursorAnimator.SetTrigger("start");

            m_playerPosition = _playerPosition;
            // Example: a left seat without Is2V2Mode hides the left panel and arrow plus Right2V2
            // and Top2V2, leaving the plain top, right and bottom arrows. With Is2V2Mode the plain
            // top and right arrows go instead, and Top2V2 and Right2V2 stay. A center seat hides
            // nothing.
            switch(m_playerPosition) {
                // Both top arrows go with the top panel, so only the right arrow pair depends on
                // Is2V2Mode; the right case mirrors this.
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
        /// Copies each player's Def to the info view on the panel for that player's seat. Center
        /// players, or panels lacking a PlaylinkPlayerInfoView, are skipped. If two players share a
        /// seat, the later one's Def stays.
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
        /// Keeps only the chosen seat's panel and one arrow visible, fires the "3" trigger and
        /// returns the length in seconds of layer 0's state at this call, which OnClose uses as the
        /// wait. For center nothing changes visibility, but the trigger still fires.
        /// </summary>
        public float onArrowClicked(Deck_Enum _dir) {
            switch(_dir) {
                case Deck_Enum.top: {
                    m_cursorTop.SetActive(true);
                    m_cursorRight.SetActive(false);
                    m_cursorBottom.SetActive(false);
                    m_cursorLeft.SetActive(false);
                    
                    // Under Is2V2Mode, top and right show the Top2V2 or Right2V2 arrow; otherwise
                    // they show the plain arrow. Bottom and left have a single arrow each.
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
        /// Any object name outside the four cases maps to center, which still closes the chooser
        /// and reports center.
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
        /// Also callable directly. Disabling the colliders before the wait keeps them from taking
        /// further taps.
        /// </summary>
        public void OnClose(Deck_Enum _position) {
            enableColliders(false);

            Deck_Enum pos = _position;
            StartCoroutine(removeThis(onArrowClicked(pos), pos));
        }

        /// <summary>
        /// Hides the mask and calls Recycle before invoking OnChooseSeven, so the listener runs
        /// after the chooser is put away; the callback is then cleared.
        /// </summary>
        private IEnumerator removeThis(float _waitTime, Deck_Enum _position) {
            yield return new WaitForSeconds(_waitTime);

            if(null != m_bgMaskView) {
                m_bgMaskView.Hide();
            }

            gameObject.Recycle();

            if(OnChooseSeven != null) {
                OnChooseSeven.Invoke(_position);
                OnChooseSeven = null;
            }
        }
    }
}
