/*
 * Manages popups by priority. Each open popup is stored in a per-priority list, and only the last
 * one added at the highest priority is shown with input enabled; the rest stay open but hidden.
 * openPopup finds the context type from the view name and creates the view at depth 90. It then
 * opens and hides the view, hooks OnClosePopup, files it under its priority and calls
 * showTopPopup. When a popup closes through OnClosePopup, OnClosePopupHandler removes it, drops
 * empty lists, reveals the next top popup and then closes the old one. Camera visibility and base
 * UI input depend on whether any popup is open, and a host-player change closes every popup.
 */
using Valdemex.Components;

namespace UIFramework
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    using GallaNix;

    class UIPopupManager : UIManager
    {
        /// <summary>
        /// Every popup is created at this depth, whatever its priority; priority only decides which
        /// popup is visible.
        /// </summary>
        const int PopupDepth = 90;
        const string ClassNameTag = "UI+PopupManager";
        PopupBaseContext m_currentOpenedPopup = null;
        /// <summary>
        /// Maps each priority to its open popups, from oldest to newest; a key exists only while
        /// its list is non-empty.
        /// </summary>
        Dictionary<int, List<PopupBaseContext>> m_currentAllPopups = new Dictionary<int, List<PopupBaseContext>>();

        protected static UIPopupManager _popupInstance = null;

        public UIPopupManager()
        {
        }

        public static UIPopupManager Instance
        {
            get { return _popupInstance; }
        }

        void Awake()
        {
            // The base setup runs before the static instance is published and the host-change
            // subscription is made.
            base.Awake();
            _popupInstance = this;
            EventManager.Instance.Subscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
        }

        public void OnDestroy()
        {
            EventManager.Instance.Unsubscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
        }

        public CommonPopupContext OpenNoBtnCommonPopup(string _title, string _msg, int _priority = 0, System.Action<eUIViewName> _endOpenHandler = null, System.Action<eUIViewName> _endCloseHandler = null)
        {
            CommonPopupContext popupContext = openPopup(eUIViewName.CommonPopupView, _priority, _endOpenHandler, _endCloseHandler) as CommonPopupContext;
            popupContext.SetNoBtnPopup(_title, _msg);
            return popupContext;
        }

        public CommonPopupContext OpenSingleBtnCommonPopup(string _title, string _msg, string _singleConfirmBtnText, CommonPopupView.ButtonEvent _singleConfirmEvent = null, int _priority = 0, System.Action<eUIViewName> _endOpenHandler = null, System.Action<eUIViewName> _endCloseHandler = null)
        {
            CommonPopupContext popupContext = openPopup(eUIViewName.CommonPopupView, _priority, _endOpenHandler, _endCloseHandler) as CommonPopupContext;
            popupContext.SetSingleBtnPopup(_title, _msg, _singleConfirmBtnText, _singleConfirmEvent);
            return popupContext;
        }

        public CommonPopupContext OpenTwoBtnCommonPopup(string _title, string _msg, string _confirmBtnText, string _cancelBtnText, CommonPopupView.ButtonEvent _confirmEvent = null, CommonPopupView.ButtonEvent _cancelEvent = null, int _priority = 0, System.Action<eUIViewName> _endOpenHandler = null, System.Action<eUIViewName> _endCloseHandler = null)
        {
            CommonPopupContext popupContext = openPopup(eUIViewName.CommonPopupView, _priority, _endOpenHandler, _endCloseHandler) as CommonPopupContext;
            popupContext.SetTwoBtnPopup(_title, _msg, _confirmBtnText, _cancelBtnText, _confirmEvent, _cancelEvent);
            return popupContext;
        }


        /// <summary>
        /// Returns null when no context type matches the view name, or when the created context is
        /// not a PopupBaseContext.
        /// </summary>
        public PopupBaseContext OpenPopup(eUIViewName _name, int _priority = 0, System.Action<eUIViewName> _endOpenHandler = null, System.Action<eUIViewName> _endCloseHandler = null)
        {
            PopupBaseContext popupContext = openPopup(_name, _priority, _endOpenHandler, _endCloseHandler);
            return popupContext;
        }

        public PopupBaseContext GetCurrentOpenPopup()
        {
            return m_currentOpenedPopup;
        }

        /// <summary>
        /// Closing through ClosePopupMe lets OnClosePopupHandler remove the popup from the lists
        /// and show the next one.
        /// </summary>
        public void CloseCurrentOpenPopup()
        {
            PopupBaseContext currentOpenPopup = GetCurrentOpenPopup();
            if (currentOpenPopup != null)
            {
                currentOpenPopup.ClosePopupMe();
            }
        }

        public void CloseAllPopups()
        {
            // The popups are taken out of the lists before any closes: a popup closing its own child
            // popups (ClosePopupMe) then finds nothing left to change or to show.
            List<PopupBaseContext> popups = new List<PopupBaseContext>();
            foreach (KeyValuePair<int, List<PopupBaseContext>> priorityList in m_currentAllPopups)
            {
                popups.AddRange(priorityList.Value);
                priorityList.Value.Clear();
            }
            m_currentAllPopups.Clear();
            m_currentOpenedPopup = null;
            foreach (PopupBaseContext popup in popups)
            {
                // Closes directly without ClosePopupMe, so OnClosePopupHandler does not run.
                popup.Close();
            }
            // Runs once after everything is closed; with no popups left, getUIIsCanInput now
            // reports true.
            updateUIViewTopInput();
        }


        private void onHostPlayerChangedHandler(EventBase _evt)
        {
            CloseAllPopups();
        }

        private PopupBaseContext openPopup(eUIViewName _name, int _priority, System.Action<eUIViewName> _endOpenHandler, System.Action<eUIViewName> _endCloseHandler)
        {
            PopupBaseContext popupContext = null;

            // View name: SettingsView -> Context name: Settings
            string contextName = _name.ToString().Replace(UIConfig.PROJECT_UI_VIEW_POSTFIX, UIConfig.PROJECT_UI_CONTEXT_POSTFIX);
            // The type is looked up as PROJECT_NAMESPACE plus the context name. If the lookup
            // fails, null is returned and nothing is opened or filed.
            Type contextType = System.Type.GetType(UIConfig.PROJECT_NAMESPACE + contextName);
            if (contextType != null)
            {
                popupContext = createView(_name, contextType, PopupDepth, _endOpenHandler, _endCloseHandler) as PopupBaseContext;

                if (popupContext != null)
                {
                    popupContext.PopupPriority = _priority;
                    // Each new popup is opened and then hidden, and showTopPopup decides whether
                    // it becomes visible. A new priority-0 popup over another priority-0 popup is
                    // shown, since it is newest. A new priority -1 popup under a priority-0 popup
                    // stays hidden.
                    popupContext.Open();
                    popupContext.HideView();

                    // Add popup close call back to manage popups
                    popupContext.OnClosePopup += OnClosePopupHandler;
                    addPopupToCurrentOpenedPopups(popupContext, _priority);
                    updateUICameraActive();
                }
            }
            return popupContext;
        }

        // Add popup context to opened-list according to its priority
        private void addPopupToCurrentOpenedPopups(PopupBaseContext _viewContext, int _priority)
        {
            if (_viewContext != null)
            {
                bool currentHasPopup = this.isHavePopup();

                if (m_currentAllPopups.ContainsKey(_priority))
                {
                    List<PopupBaseContext> currentPopups = m_currentAllPopups[_priority];
                    if (currentPopups != null)
                    {
                        currentPopups.Add(_viewContext);
                    }
                }
                else
                {
                    List<PopupBaseContext> newList = new List<PopupBaseContext>();
                    if (newList != null)
                    {
                        newList.Add(_viewContext);
                        m_currentAllPopups.Add(_priority, newList);
                    }
                }

                showTopPopup();
            }
        }

        private void showTopPopup()
        {
            if (this.isHavePopup() == false)
            {
                updateUIViewTopInput();
            }
            else
            {
                PopupBaseContext topPopupContext = this.getTopPopupContext();
                // If the top popup has not changed, for example when a lower-priority popup was
                // added, nothing is hidden or shown.
                if (topPopupContext != null && m_currentOpenedPopup != topPopupContext)
                {
                    // Hide current popup and show top popup 
                    if (m_currentOpenedPopup != null)
                    {
                        m_currentOpenedPopup.HideView();
                    }
                    m_currentOpenedPopup = topPopupContext;
                    m_currentOpenedPopup.ShowView();
                    // Only the newly shown top popup has its input turned on here.
                    m_currentOpenedPopup.ToggleInput(true);
                }
            }
            updateUICameraActive();
        }




        /* Popup stack manage */
        private PopupBaseContext lastContext(List<PopupBaseContext> _popupContextList)
        {
            PopupBaseContext context = null;
            if ((_popupContextList != null) && (_popupContextList.Count > 0))
            {
                // The last entry is the newest at that priority, so popups of equal priority stack
                // with the newest on top.
                context = _popupContextList[_popupContextList.Count - 1];
            }
            return context;
        }

        private PopupBaseContext firstContext(List<PopupBaseContext> _popupContextList)
        {
            PopupBaseContext context = null;
            if ((_popupContextList != null) && (_popupContextList.Count > 0))
            {
                context = _popupContextList[0];
            }
            return context;
        }


        /// <summary>
        /// Returns the highest priority that has an open pop-up, negative priorities included.
        /// </summary>
        private int getTopPriority()
        {
            // Starting at int.MinValue lets negative priorities win. With no popups this value is
            // returned, its lookup finds no list, and getTopPopupContext returns null.
            int priority = int.MinValue;
            foreach (KeyValuePair<int, List<PopupBaseContext>> pair in m_currentAllPopups)
            {
                if (pair.Key > priority)
                {
                    priority = pair.Key;
                }
            }
            return priority;
        }

        private List<PopupBaseContext> getTopPriorityPopups()
        {
            int priority = this.getTopPriority();
            return getPriorityPopups(priority);
        }

        private List<PopupBaseContext> getPriorityPopups(int _priority)
        {
            List<PopupBaseContext> list = null;
            if (m_currentAllPopups.ContainsKey(_priority))
            {
                list = m_currentAllPopups[_priority];
            }
            return list;
        }


        private PopupBaseContext getTopPopupContext()
        {
            PopupBaseContext viewContext = null;

            List<PopupBaseContext> list = getTopPriorityPopups();
            viewContext = lastContext(list);
            return viewContext;
        }

        private void OnClosePopupHandler(PopupBaseContext _context, eUIViewName _closePopupName)
        {
            if (_context != null)
            {
                _context.OnClosePopup -= OnClosePopupHandler;

                // The popup is found by the priority stored on it when it was opened.
                List<PopupBaseContext> popups = getPriorityPopups(_context.PopupPriority);
                if (popups != null && popups.Contains(_context))
                {
                    popups.Remove(_context);
                    if (popups.Count <= 0)
                    {
                        m_currentAllPopups.Remove(_context.PopupPriority);
                    }
                }

                // Clearing this first means showTopPopup does not call HideView on the closing
                // popup and treats the next top popup as new.
                if (_context == GetCurrentOpenPopup())
                {
                    m_currentOpenedPopup = null;
                }

                showTopPopup();
                // The old popup is closed only after the next one has been shown.
                _context.Close();
            }
        }

        protected override bool isShowUICamera()
        {
            // The UI camera stays visible while any popup is open, even if the base manager would
            // hide it.
            return base.isShowUICamera() || isHavePopup();
        }

        private bool isHavePopup()
        {
            return m_currentAllPopups.Count > 0;
        }

        protected override bool getUIIsCanInput()
        {
            // Input to the underlying UI is allowed only when no popup is open.
            return 0 == m_currentAllPopups.Count;
        }
    }
}
