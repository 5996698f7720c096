using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GamepadInput;
using Valdemex.Util;

namespace GallaNix
{
    /// <summary>
    /// Wheel of the title list on the medal screen. The children of this object sit on a vertical
    /// circle seen edge on, the selected one in front; moving up or down turns the wheel by one
    /// title. Each move is mirrored to the console as a D-pad press.
    /// </summary>
    public class CircleMotionController : MonoBehaviour
    {
        public enum EDirection
        {
            Up,
            Down,
        }

        public delegate void OnMoveDelegate(GameObject _go);
        public delegate void OnCircleMotionStartDelegate();
        public delegate void OnNavigateDelegate(EDirection _dir);

        /// <summary>
        /// Raised with the title the wheel has settled on.
        /// </summary>
        public static event OnMoveDelegate OnMove;
        public static event OnCircleMotionStartDelegate OnCircleMotionStart;
        /// <summary>
        /// Raised when a move starts, before the wheel turns.
        /// </summary>
        public static event OnNavigateDelegate OnNavigate;

        /// <summary>
        /// Radius of the wheel and the angle between two titles on it, in degrees.
        /// </summary>
        public float m_radius = 400.0f;
        public float m_itemAngle = 20.0f;
        /// <summary>
        /// Scale of a title a quarter turn away from the front.
        /// </summary>
        public float m_minScale = 0.6f;
        public float m_moveDuration = 0.2f;

        public int currentSelectedItemIndex = 0;
        public List<Transform> allItemTrans = new List<Transform>();

        private bool m_isMoving = false;

        /// <summary>
        /// Takes the current children as the titles and places them at once around the selection.
        /// </summary>
        public void StartCircleMotion()
        {
            allItemTrans.Clear();
            foreach (Transform child in transform)
            {
                allItemTrans.Add(child);
            }
            currentSelectedItemIndex = Mathf.Clamp(currentSelectedItemIndex, 0, Mathf.Max(0, allItemTrans.Count - 1));

            for (int i = 0; i < allItemTrans.Count; ++i)
            {
                allItemTrans[i].localPosition = getItemPosition(i);
                allItemTrans[i].localScale = getItemScale(i);
            }

            if (OnCircleMotionStart != null)
            {
                OnCircleMotionStart();
            }

            if (allItemTrans.Count > 0 && OnMove != null)
            {
                OnMove(allItemTrans[currentSelectedItemIndex].gameObject);
            }
        }

        /// <summary>
        /// Returns the sync number of the message sent to the console, or -1 when nothing was done:
        /// the wheel is turning, it is at its end, or the title cannot become the favourite.
        /// </summary>
        public double inputHandle(MedalSystemManager.MedalPageOperation _operation)
        {
            double currentSyn = -1;
            switch (_operation)
            {
                case MedalSystemManager.MedalPageOperation.eNavigationUp:
                    if (!m_isMoving && currentSelectedItemIndex > 0)
                    {
                        currentSyn = sendToConsole(new PL_MessageBase(GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.Dpad, 0.0f, 0.5f));
                        moveTo(currentSelectedItemIndex - 1, EDirection.Up);
                    }
                    break;
                case MedalSystemManager.MedalPageOperation.eNavigationDown:
                    if (!m_isMoving && currentSelectedItemIndex < allItemTrans.Count - 1)
                    {
                        currentSyn = sendToConsole(new PL_MessageBase(GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.Dpad, 0.0f, -0.5f));
                        moveTo(currentSelectedItemIndex + 1, EDirection.Down);
                    }
                    break;
                case MedalSystemManager.MedalPageOperation.eSetFavourite:
                    if (!m_isMoving && currentSelectedItemIndex < allItemTrans.Count)
                    {
                        TitleItem titleItem = allItemTrans[currentSelectedItemIndex].GetComponent<TitleItem>();
                        if (titleItem != null && titleItem.m_data.Unlocked && !titleItem.m_data.IsFavourite)
                        {
                            currentSyn = sendToConsole(new PL_MessageBase(GamePad.Button.Y, GamePad.Trigger.None, GamePad.Axis.None));
                            titleItem.SetAsFavouriteTitle();
                        }
                    }
                    break;
                case MedalSystemManager.MedalPageOperation.eBack:
                    if (!m_isMoving && MenuManager.Instance != null)
                    {
                        currentSyn = MenuManager.Instance.BackInput();
                    }
                    break;
                default:
                    break;
            }
            return currentSyn;
        }

        private double sendToConsole(PL_MessageBase _message)
        {
            SimpleSingleton<NetworksManager>.Instance.SendData((System.UInt16)MessageId.SimulationControllerInput, _message);
            return _message.CurrentSyn;
        }

        private void moveTo(int _index, EDirection _direction)
        {
            m_isMoving = true;
            currentSelectedItemIndex = _index;

            if (OnNavigate != null)
            {
                OnNavigate(_direction);
            }

            for (int i = 0; i < allItemTrans.Count; ++i)
            {
                TweenPosition.Begin(allItemTrans[i].gameObject, m_moveDuration, getItemPosition(i));
                TweenScale.Begin(allItemTrans[i].gameObject, m_moveDuration, getItemScale(i));
            }

            StartCoroutine(finishMove());
        }

        private IEnumerator finishMove()
        {
            yield return new WaitForSeconds(m_moveDuration);
            m_isMoving = false;

            if (OnMove != null && currentSelectedItemIndex < allItemTrans.Count)
            {
                OnMove(allItemTrans[currentSelectedItemIndex].gameObject);
            }
        }

        /// <summary>
        /// Titles after the selection go down the front of the wheel and away from the viewer.
        /// </summary>
        private Vector3 getItemPosition(int _index)
        {
            float angle = (_index - currentSelectedItemIndex) * m_itemAngle * Mathf.Deg2Rad;
            return new Vector3(0.0f, -m_radius * Mathf.Sin(angle), m_radius * (1.0f - Mathf.Cos(angle)));
        }

        private Vector3 getItemScale(int _index)
        {
            float angle = (_index - currentSelectedItemIndex) * m_itemAngle * Mathf.Deg2Rad;
            float scale = Mathf.Lerp(m_minScale, 1.0f, Mathf.Max(0.0f, Mathf.Cos(angle)));
            return new Vector3(scale, scale, scale);
        }
    }
}
