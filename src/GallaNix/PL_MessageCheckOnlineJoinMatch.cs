/*
 * Serializable check message with a menu id and two flags. The parameterless constructor gives
 * null and false. The three-argument constructor sets them but calls base() implicitly, so
 * CurrentSyn stays -1 with no input.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageCheckOnlineJoinMatch : PL_MessageBase
    {
        public Boolean IsEnableOnlineJoinMatch = false;
        public String CheckMenuID = null;
        public Boolean IsValidateGo = false;

        public PL_MessageCheckOnlineJoinMatch()
        {
            IsEnableOnlineJoinMatch = false;
            CheckMenuID = null;
            IsValidateGo = false;
        }
        public PL_MessageCheckOnlineJoinMatch(string _menuID, Boolean _isEnable, Boolean _isGo)
        {
            IsEnableOnlineJoinMatch = _isEnable;
            CheckMenuID = _menuID;
            IsValidateGo = _isGo;
        }
    }
}
