/*
 * Serializable popup reply holding whether the popup was custom and the chosen option, which is -1
 * until set.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageConsolePopupRespones : PL_MessageBase
    {
        public Boolean IsCustomPopup;
        public Int32 PlayerSelection = -1;
        public PL_MessageConsolePopupRespones()
        {
            PlayerSelection = -1;
            IsCustomPopup = false;
        }
    }
}
