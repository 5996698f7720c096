/*
 * Serializable reward sync holding a reward id and an unlock flag. Unlike most messages here, it
 * does not derive from PL_MessageBase.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageSyncUplayReward
    {
        public String rewardId = String.Empty;
        public Boolean isUnlock = false;

        public PL_MessageSyncUplayReward(String _rewardId, Boolean _isUnlock)
        {
            rewardId = _rewardId;
            isUnlock = _isUnlock;
        }
    }
}
