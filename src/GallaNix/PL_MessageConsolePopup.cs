namespace GallaNix
{
    using System;

    /// <summary>
    /// Asks for a pop-up on the console: a named custom pop-up, or a common one with title, text
    /// and two buttons.
    /// </summary>
    [Serializable]
    public class PL_MessageConsolePopup : PL_MessageBase
    {
        public Boolean IsCustomPopup;//use custom popup or not
        public String CustomPopupName;//custom popup's name

        public String Title;//common popup title
        public String Content;//common popup content
        public String ConfirmBtn;//common popup confirm btn content
        public String CancelBtn;//common popup cancel btn content

        /// <summary>
        /// Callbacks travel as strings, so both sides must agree on the names.
        /// </summary>
        public String ConfirmBtnCallBack;
        public String CancelBtnCallBack;//send the same type msg, the difference is content

        /// <summary>
        /// When true the game is paused while the pop-up is open.
        /// </summary>
        public Boolean IsNeedPauseGame;

        public PL_MessageConsolePopup()
        {
            IsCustomPopup = false;
            CustomPopupName = null;
            Title = null;
            Content = null;
            ConfirmBtn = null;
            CancelBtn = null;
            ConfirmBtnCallBack = null;
            CancelBtnCallBack = null;
            IsNeedPauseGame = false;
        }

    }
}
