/*
 * Three-arrow chooser that turns the cursor toward the local player's seat and maps a tapped arrow
 * to one of the other seats, reported through OnChooseSeven. Awake caches the cursor, its starting
 * rotation, two animators and the cursor's colliders. Init rotates the cursor and sends colour
 * triggers. OnClick disables the colliders and plays the arrow animation named from direction and
 * colour. A coroutine waits that animation's length, recycles the object and invokes the callback
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix {
    public class SevenChoose : MonoBehaviour {
        private Deck_Enum m_playerPosition = Deck_Enum.center;
        private Transform m_cursor;
        /// <summary>
        /// Rotation captured in Awake; Init restores it before turning, so repeated Init calls do
        /// not stack rotations.
        /// </summary>
        private Quaternion m_cursorRotation = Quaternion.identity;
        private Animator m_numberAnimator;
        private Animator m_cursorAnimator;
        private Collider[] m_touchColliders;

        private string m_colorName = string.Empty;

        public delegate void ChooseSeven(Deck_Enum _position);
        public ChooseSeven OnChooseSeven;

        private void Awake() {
            m_cursor = transform.Find("Seven_Cursor").transform;
            m_cursorRotation = m_cursor.rotation;
            m_numberAnimator = transform.Find("SevenZero_7").transform.GetComponent<Animator>();
            m_cursorAnimator = m_cursor.GetComponent<Animator>();
            m_touchColliders = m_cursor.GetComponentsInChildren<Collider>();
        }

        void OnEnable() {
            enableColliders(true);
        }

        /// <summary>
        /// A bottom seat keeps the captured rotation, while top, left and right turn the cursor
        /// 180, 90 and -90 degrees about Y. Colours outside the four cases send no trigger and keep
        /// the earlier m_colorName.
        /// </summary>
        public void Init(Deck_Enum _playerPosition, COLORS _color) {
            m_playerPosition = _playerPosition;
            m_cursor.rotation = m_cursorRotation;

            switch(m_playerPosition) {
                case Deck_Enum.top: {
                    m_cursor.Rotate(new Vector3(0, 180, 0));
                    break;
                }
                case Deck_Enum.left: {
                    m_cursor.Rotate(new Vector3(0, 90, 0));
                    break;
                }
                case Deck_Enum.right: {
                    m_cursor.Rotate(new Vector3(0, -90, 0));
                    break;
                }
            }

            switch(_color) {
                case COLORS.yellow: { m_cursorAnimator.SetTrigger("yellow"); m_numberAnimator.SetTrigger("yellow"); m_colorName = "Y"; break; }
                case COLORS.red: { m_cursorAnimator.SetTrigger("red"); m_numberAnimator.SetTrigger("red"); m_colorName = "R"; break; }
                case COLORS.green: { m_cursorAnimator.SetTrigger("green"); m_numberAnimator.SetTrigger("green"); m_colorName = "G"; break; }
                case COLORS.blue: { m_cursorAnimator.SetTrigger("blue"); m_numberAnimator.SetTrigger("blue"); m_colorName = "B"; break; }
            }
        }

        private void enableColliders(bool enable) {
            foreach(Collider collider in m_touchColliders) {
                collider.enabled = enable;
            }
        }

        /// <summary>
        /// Builds a trigger name from a direction letter and the colour code. For example, dir 3
        /// with green gives "LG", and onArrowClicked appends "3" to make "LG3". Indexes without a
        /// case add no letter.
        /// </summary>
        private string getAnimTrigger(int dir) {
            string str = string.Empty;
            switch(dir) {
                case 0: str = "T"; break;
                case 1: str = "R"; break;
                case 3: str = "L"; break;
            }
            return str + m_colorName;
        }

        /// <summary>
        /// Returns the length in seconds of layer 0's state at this call; OnClick passes it to
        /// removeThis as the wait.
        /// </summary>
        public float onArrowClicked(int dir) {
            m_cursorAnimator.SetTrigger(getAnimTrigger(dir) + "3");
            return m_cursorAnimator.GetCurrentAnimatorStateInfo(0).length;
        }


        /// <summary>
        /// Turns an arrow index relative to the player into an absolute seat: 0 is the opposite
        /// seat, and 1 and 3 are the two sides. Example: a left-seat player gets right for 0,
        /// bottom for 1 and top for 3. Any other index, or a center seat, returns center.
        /// </summary>
        public Deck_Enum getChoosePosition(int _dir) {
            Deck_Enum pos = Deck_Enum.center;
            switch(_dir) {
                case 3: {
                    switch(m_playerPosition) {
                        case Deck_Enum.top: { pos = Deck_Enum.right; break; }
                        case Deck_Enum.bottom: { pos = Deck_Enum.left; break; }
                        case Deck_Enum.left: { pos = Deck_Enum.top; break; }
                        case Deck_Enum.right: { pos = Deck_Enum.bottom; break; }
                    }

                    break;
                }
                case 0: {
                    switch(m_playerPosition) {
                        case Deck_Enum.top: { pos = Deck_Enum.bottom; break; }
                        case Deck_Enum.bottom: { pos = Deck_Enum.top; break; }
                        case Deck_Enum.left: { pos = Deck_Enum.right; break; }
                        case Deck_Enum.right: { pos = Deck_Enum.left; break; }
                    }

                    break;
                }
                case 1: {
                    switch(m_playerPosition) {
                        case Deck_Enum.top: { pos = Deck_Enum.left; break; }
                        case Deck_Enum.bottom: { pos = Deck_Enum.right; break; }
                        case Deck_Enum.left: { pos = Deck_Enum.bottom; break; }
                        case Deck_Enum.right: { pos = Deck_Enum.top; break; }
                    }

                    break;
                }
            }

            return pos;
        }

        /// <summary>
        /// A collider name outside the three cases keeps clickedDir at 0, so that tap is handled as
        /// the opposite seat.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction) {
            enableColliders(false);

            int clickedDir = 0;
            switch(_touchAction.gameObject.name) {
                case "Seven_Cursor_TCollider": { clickedDir = 0; break; }
                case "Seven_Cursor_RCollider": { clickedDir = 1; break; }
                case "Seven_Cursor_LCollider": { clickedDir = 3; break; }
            }
            StartCoroutine(removeThis(onArrowClicked(clickedDir), getChoosePosition(clickedDir)));
        }

        /// <summary>
        /// The object is recycled before the callback runs, and the callback is cleared after its
        /// single call.
        /// </summary>
        private IEnumerator removeThis(float _waitTime, Deck_Enum _position) {
            yield return new WaitForSeconds(_waitTime);
            gameObject.Recycle();
            
            if(OnChooseSeven != null) {
                OnChooseSeven.Invoke(_position);
                OnChooseSeven = null;
            }
        }
    }
}
