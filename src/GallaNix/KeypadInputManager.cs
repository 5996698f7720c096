/*
 * Routes key presses to registered callbacks, keyed by KeyCode and ranked by an integer priority.
 * Each frame, Update checks every key that has listeners and calls only the highest-priority
 * callback, passing true on key down and false on key up. Listeners join through the Add, TryAdd
 * and Remove methods. The KeypadInputSituation values serve as those priorities, so a popup at
 * 100000 outranks the TV view at 10000 and the main menu at 0. InputEscapeView is a component
 * whose Escape listener is active only while it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Valdemex.Util;

namespace GallaNix
{
    internal class InputEscapeView : MonoBehaviour
    {
        public int m_Priority = 0;

        /// <summary>
        /// TryAdd keeps a re-enabled component from stacking a second entry. A new delegate is
        /// built from inputEscape on each call, but delegates with the same target and method
        /// compare equal, so the check still matches.
        /// </summary>
        private void OnEnable()
        {
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, (int)KeypadInputManager.KeypadInputSituation.eLookUpToTV);
        }

        private void OnDisable()
        {
            // Removing with an explicit priority drops only the first entry for this callback at
            // eLookUpToTV.
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, (int)KeypadInputManager.KeypadInputSituation.eLookUpToTV);
        }

        /// <summary>
        /// Called with true on Escape down and false on Escape up, only while this listener has the
        /// highest priority for Escape. Subclasses override it.
        /// </summary>
        protected virtual void inputEscape(bool _isInputDown)
        {

        }
    }

    /// <summary>
    /// One registration: a callback paired with the priority that ranks it against other listeners
    /// on the same key.
    /// </summary>
    internal class KeypadInputData
    {
        public int Priority;
        public InputCallBack OnInputCallBack;

        public delegate void InputCallBack(bool _isInputDown);

        public KeypadInputData(InputCallBack _inputCallBack, int _priority)
        {
            Priority = _priority;
            OnInputCallBack = _inputCallBack;      
        }

        /// <summary>
        /// Callbacks match by delegate equality, meaning the same target and method. A negative
        /// _priority is a wildcard, so IsEqualTo(cb, -1) matches cb at any priority. IsEqualTo(cb,
        /// 5) matches only an entry whose Priority is 5.
        /// </summary>
        public bool IsEqualTo(InputCallBack _inputCallBack, int _priority)
        {
            bool result = false;

            if (OnInputCallBack == _inputCallBack)
            {
                if (_priority >= 0)
                {
                    if (_priority == Priority)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }
    }

    internal class KeypadInputManager : SimpleSingleton<KeypadInputManager>
    {
        /// <summary>
        /// Values are listener priorities, and a larger value wins. The gaps between them leave
        /// room for levels in between.
        /// </summary>
        public enum KeypadInputSituation
        {
            eMainMenu = 0,
            eWaitMask = 999,
            eInTheMatch = 1000,
            eLookUpToTV = 10000,
            eSelectRuleBook = 99999,
            ePopup = 100000
        }

        /// <summary>
        /// Each key maps to its listeners in registration order. RemoveKeyCodeListener drops a key
        /// once its list becomes empty.
        /// </summary>
        private Dictionary<KeyCode, List<KeypadInputData>> m_keypadInputDataDic = new Dictionary<KeyCode, List<KeypadInputData>>();

        protected override void OnAwake()
        {
            base.OnAwake();

            ClassNameTag = "KeypadInputManager";
            Singleton<RootScript>.Instance.Register(this.ClassNameTag, this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void Update()
        {
            base.Update();

            // The loop walks a snapshot of the pairs, so callbacks can add or remove keys without
            // breaking the enumeration.
            foreach (KeyValuePair<KeyCode, List<KeypadInputData>> pair in new List<KeyValuePair<KeyCode, List<KeypadInputData>>>(m_keypadInputDataDic))
            {
                KeyCode key = pair.Key;

                if (Input.GetKeyDown(key))
                {
                    // The winner is looked up again for the up event. If both events happen in one
                    // frame, down fires first, and a listener change made during down can route up
                    // to a different callback.
                    KeypadInputData data = getCurrentInputData(key);

                    if (data != null && data.OnInputCallBack != null)
                    {
                        UnityEngine.Debug.LogWarning("================== Input (" + key + ") Down (" + data.OnInputCallBack + ") ==================");
                        data.OnInputCallBack(true);
                    }
                }
                
                // A key removed during the down callback yields null here, and that key is then
                // skipped.
                if (Input.GetKeyUp(key))
                {
                    KeypadInputData data = getCurrentInputData(key);

                    if (data != null && data.OnInputCallBack != null)
                    {
                        UnityEngine.Debug.LogWarning("================== Input (" + key + ") Up (" + data.OnInputCallBack + ") ==================");
                        data.OnInputCallBack(false);
                    }
                }
            }
        }

        #region Interface of Escape

        /// <summary>
        /// Priority defaults to 0, the eMainMenu level.
        /// </summary>
        public void TryAddEscapeListener(KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            TryAddKeyCodeListener(KeyCode.Escape, _inputCallBack, _priority);
        }

        public void AddEscapeListener(KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            AddKeyCodeListener(KeyCode.Escape, _inputCallBack, _priority);
        }

        /// <summary>
        /// The default priority here is 0, not -1. RemoveEscapeListener(cb) therefore removes only
        /// a priority-0 entry, not every entry for cb.
        /// </summary>
        public void RemoveEscapeListener(KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            RemoveKeyCodeListener(KeyCode.Escape, _inputCallBack, _priority);
        }

        #endregion


        #region Interface of KeyCode

        /// <summary>
        /// Use this instead of AddKeyCodeListener to avoid duplicate entries. A duplicate would
        /// need one extra remove call before the key went quiet.
        /// </summary>
        public void TryAddKeyCodeListener(KeyCode _keyCode, KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            bool isHave = IsKeyCodeListening(_keyCode, _inputCallBack, _priority);

            if (!isHave)
            {
                AddKeyCodeListener(_keyCode, _inputCallBack, _priority);
            }
        }

        public void AddKeyCodeListener(KeyCode _keyCode, KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            // A negative priority is ignored without any error, so nothing is registered.
            if (_priority >= 0)
            {
                if (m_keypadInputDataDic.ContainsKey(_keyCode))
                {
                    List<KeypadInputData> list = m_keypadInputDataDic[_keyCode];
                    list.Add(new KeypadInputData(_inputCallBack, _priority));
                }
                else
                {
                    List<KeypadInputData> list = new List<KeypadInputData>();
                    list.Add(new KeypadInputData(_inputCallBack, _priority));
                    m_keypadInputDataDic.Add(_keyCode, list);
                }
            }
        }

        /// <summary>
        /// There are three modes. A null callback clears every listener on the key. A non-negative
        /// priority removes the first matching entry. A negative priority (the default) removes
        /// every entry for the callback at any priority.
        /// </summary>
        public void RemoveKeyCodeListener(KeyCode _keyCode, KeypadInputData.InputCallBack _inputCallBack = null, int _priority = -1)
        {
            if (m_keypadInputDataDic.ContainsKey(_keyCode))
            {
                if (_inputCallBack == null)
                {
                    m_keypadInputDataDic.Remove(_keyCode);
                }
                else
                {
                    List<KeypadInputData> list = m_keypadInputDataDic[_keyCode];

                    if (_priority >= 0)
                    {
                        foreach (KeypadInputData data in list)
                        {
                            if (data.IsEqualTo(_inputCallBack, _priority))
                            {
                                list.Remove(data);
                                // The break ends the foreach right after the list is changed,
                                // which the enumerator would otherwise reject.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Matches are gathered first and removed afterwards, because removing
                        // during the foreach would invalidate it.
                        List<KeypadInputData> removeList = new List<KeypadInputData>();

                        foreach (KeypadInputData data in list)
                        {
                            if (data.IsEqualTo(_inputCallBack, _priority))
                            {
                                removeList.Add(data);
                            }
                        }

                        foreach (KeypadInputData data in removeList)
                        {
                            list.Remove(data);
                        }
                    }

                    if (list.Count == 0)
                    {
                        m_keypadInputDataDic.Remove(_keyCode);
                    }
                }
            }
        }

        private KeypadInputData getCurrentInputData(KeyCode _keyCode)
        {
            KeypadInputData data = null;

            if (m_keypadInputDataDic.ContainsKey(_keyCode))
            {
                List<KeypadInputData> list = m_keypadInputDataDic[_keyCode];

                foreach (KeypadInputData d in list)
                {
                    if (data == null)
                    {
                        data = d;
                    }
                    else if (data.Priority <= d.Priority)
                    {
                        data = d;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// A negative _priority asks whether the callback is registered at any priority.
        /// </summary>
        public bool IsKeyCodeListening(KeyCode _keyCode, KeypadInputData.InputCallBack _inputCallBack, int _priority = default(int))
        {
            bool result = false;

            if (m_keypadInputDataDic.ContainsKey(_keyCode))
            {
                List<KeypadInputData> list = m_keypadInputDataDic[_keyCode];

                foreach (KeypadInputData data in list)
                {
                    if (data.IsEqualTo(_inputCallBack, _priority))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
