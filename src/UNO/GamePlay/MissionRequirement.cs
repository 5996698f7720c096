/*
 * Serializable single requirement: a stat action with required and obtained amounts and an unlock
 * flag. Clone gives an independent copy. Synchronization merges a remote copy by keeping the
 * larger obtained amount and an unlock that only ever turns on.
 */
using System;
using GamepadInput;
using UnityEngine;
using GallaNix.Localization;

namespace UNO.GamePlay
{
    [Serializable]
    public class MissionRequirement
    {
        public float Required;
        public float Obtained;
        public StatsManager.Stats Action;
        public bool Unlocked = false;

        public virtual void Update(float _count)
        {
            if (Unlocked == true)
            {
                return;
            }
        }

        public MissionRequirement Clone()
        {
            return new MissionRequirement()
            {
                Required=this.Required,
                Obtained=this.Obtained,
                Action=this.Action,
                Unlocked=this.Unlocked
            };
        }

        public bool Synchronization(MissionRequirement remote)
        {
            bool isDirty = false;
            // Values within Mathf.Approximately count as equal and mark nothing. For example,
            // local 3 and remote 5 gives 5 and dirty, while local 5 and remote 3 keeps 5 but still
            // reports dirty.
            if(!Mathf.Approximately(this.Obtained,remote.Obtained))
            {
                this.Obtained = Mathf.Max(this.Obtained, remote.Obtained);
                isDirty = true;
            }
            if(this.Unlocked != remote.Unlocked)
            {
                this.Unlocked = remote.Unlocked ? true : this.Unlocked;
                isDirty = true;
            }
            return isDirty;
        }
    }
}
