using UnityEngine;

namespace UIFramework
{
    /// <summary>
    /// Name of every view, embedded view and popup. The name is also the key of the view table and,
    /// with "View" replaced by "Context", the class name of its context in GallaNix (for example
    /// CommonPopupView -> GallaNix.CommonPopupContext). The console names custom popups by these
    /// names too, so a member is only ever added, never renamed.
    /// </summary>
    public enum eUIViewName
    {
        None = 0,

        #region // Pages
        SplashScreenView = 1,
        TitleScreenView = 2,
        MainMenuView = 3,
        GameResultsTransitionView = 4,
        #endregion

        #region // Embedded views
        TopBarEmbeddedView = 20,
        MainMenu3DEmbeddedView = 21,
        ConnectionListEmbeddedView = 22,
        WifiHotspotEmbeddedView = 23,
        #endregion

        #region // Popups
        CommonPopupView = 40,
        ChooseAvatarPopupView = 41,
        ChooseAvaChangeNamePopupView = 42,
        ConnectingSystemPopupView = 43,
        ConnectionHelpPopupView = 44,
        ContactInformationPopupView = 45,
        EnterIpPopupView = 46,
        EnterNamePopupView = 47,
        GlobalWaitingHostPopupView = 48,
        PlayerCardPopupView = 49,
        SearchPs4PopupView = 50,
        SelectSystemPopupView = 51,
        TeaserJustDancePopupView = 52,
        TeaserRaymanPopupView = 53,
        TutorialCardScorePopupView = 54,
        UplayPopupView = 55,
        WaitingHostPopupView = 56,
        WifiHotspotPopupView = 57,
        #endregion
    }

    /// <summary>
    /// Camera a view is drawn by, as set per view in the view table. Views on the BG camera take
    /// their touches through box colliders, which the framework switches with the input focus.
    /// </summary>
    public enum eViewRenderCamera
    {
        Unknown = 0,
        UICamera = 1,
        BGCamera = 2,
    }

    /// <summary>
    /// Touch events a TouchAction forwards from NGUI to its view.
    /// </summary>
    public enum eTouchOperation
    {
        Click,
        DoubleClick,
        HoverIn,
        HoverOut,
        DragStart,
        Drag,
        DragEnd,
    }

    /// <summary>
    /// Depth levels a popup can be opened at. They are passed straight as the popup priority of
    /// UIPopupManager (an int), so they are int constants rather than enum members: the higher
    /// level is shown above the lower ones.
    /// </summary>
    public static class eViewZOrder
    {
        public const int e_DepthLevel11 = 11;
    }

    /// <summary>
    /// Popup priorities for UIPopupManager, cast to int by the caller. High stays above every
    /// depth level of eViewZOrder, so a high priority popup is never hidden by another one.
    /// </summary>
    public enum eUIPriority
    {
        UIPriorityHigh = 100,
    }

    /// <summary>
    /// Popup layers, passed as the popup priority; Popup is the default layer.
    /// </summary>
    public enum LayerType
    {
        Popup = 0,
    }

    /// <summary>
    /// Raised by a view when a touched object reports an operation; the context decides what it
    /// means.
    /// </summary>
    public delegate void ButtonPressedHandler(eTouchOperation _operation, GameObject _touchedObject);

    /// <summary>
    /// Raised by a view once it has opened.
    /// </summary>
    public delegate void AfterOpenViewHandler(eUIViewName _viewName);

    /// <summary>
    /// Raised by a view once it has closed.
    /// </summary>
    public delegate void AfterCloseViewHandler(eUIViewName _viewName);
}
