/*
 * Serializable ready-status sync for one player. The only constructor sets the uid, the ready flag
 * and whether the host may now start the match, so the -1 default is always replaced.
 */
using System;

namespace GallaNix
{
    /// <summary>
    /// 同步mobile的press ready或取消
    /// </summary>
    [Serializable]
    public class ConsoleSyncReadyStatus
    {
        public Int32 PlayerUid = -1;
        public Boolean ReadyStatus;
        public Boolean HostCanStartMatch;

        public ConsoleSyncReadyStatus(Int32 _uid, Boolean _readyStatus, Boolean _hostCanStartMatch)
        {
            PlayerUid = _uid;
            ReadyStatus = _readyStatus;
            HostCanStartMatch = _hostCanStartMatch;
        }
    }
}
