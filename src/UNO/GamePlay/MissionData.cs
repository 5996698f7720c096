/*
 * Serializable mission with display texts, an XP reward, an unlock flag and a list of
 * MissionRequirement. Update derives the mission's unlock from its requirements, and Clone makes a
 * deep copy of the requirement list. Synchronization merges a remote copy of the same mission into
 * this one and returns whether anything differed. Names and descriptions are localization term
 * keys. TitleData groups these missions and runs the same operations over them.
 */
using System;
using System.Collections.Generic;
using GamepadInput;
using UnityEngine;
using GallaNix.Localization;

namespace UNO.GamePlay
{
    [Serializable]
    public class MissionData
    {
        /// <summary>
        /// mission level
        /// </summary>
        public ETitleType Type;
        /// <summary>
        /// mission ID
        /// </summary>
        public string ID;
        /// <summary>
        /// badge
        /// </summary>
        public string Badge;
        /// <summary>
        /// mission pic
        /// </summary>
        public string MissionPicURL;
        /// <summary>
        /// mission name
        /// </summary>
        public string MissionName;
        /// <summary>
        /// mission description
        /// </summary>
        public string Descrition;
        /// <summary>
        ///  XP reward
        /// </summary>
        public float XPReward;
        /// <summary>
        /// is unlocked?
        /// </summary>
        public bool Unlocked;
        /// <summary>
        /// this title data belong to which level
        /// </summary>
        [NonSerialized] //this just use for locally level data, it will get lost in serialization, buts its value equales Type which will be serialized
        public TitleData Title; 
        /// <summary>
        /// this mission's all requirements
        /// </summary>
        public List<MissionRequirement> Requirements;

        public MissionData()
        {
        
        }

        /// <summary>
        /// Unlocks the mission once every requirement is unlocked, and never locks it again.
        /// Requirement flags are read as they stand, not recomputed. An empty list unlocks at once,
        /// and a null list throws while the mission is still locked.
        /// </summary>
        public void Update()
        {
            if (Unlocked == true)
            {
                return;
            }
            foreach (var req in Requirements)
            {
                if (req.Unlocked == false)
                {
                    return;
                }
            }
            Unlocked = true;
        }

        /// <summary>
        /// Requirements are deep-copied through MissionRequirement.Clone, so updating or syncing
        /// the copy leaves this mission untouched. Title is not copied, so the clone's Title is
        /// null.
        /// </summary>
        public MissionData Clone()
        {
            MissionData data = new MissionData();

            data.Type = this.Type;
            data.ID = this.ID;
            data.Badge = this.Badge;
            data.MissionPicURL = this.MissionPicURL;
            data.MissionName = this.MissionName;
            data.Descrition = this.Descrition;
            data.XPReward = this.XPReward;
            data.Unlocked = this.Unlocked;
            data.Requirements = new List<MissionRequirement>();
            foreach (var req in this.Requirements)
            {
                data.Requirements.Add(req.Clone());
            }
            return data;
        }

        private void Info(string _content)
        {
        }

        public void Log()
        {
            this.Info("ID            " + this.ID);
            this.Info("MissionName   " + this.MissionName);
            this.Info("Badge         " + this.Badge);
            this.Info("MissionPicURL " + this.MissionPicURL);
            this.Info("Descrition    " + this.Descrition);
            this.Info("XPReward      " + this.XPReward);
            this.Info("Unlocked      " + this.Unlocked);
            foreach (var req in this.Requirements)
            {
                this.Info("Action    " + req.Action);
                this.Info("Required  " + req.Required);
                this.Info("Obtained  " + req.Obtained);
                this.Info("Unlocked  " + req.Unlocked);
            }
        }

        /// <summary>
        /// MissionName is the term key passed to LocalizationManager.
        /// </summary>
        public string GetNameInSystemLanguage()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(MissionName);
        }

        /// <summary>
        /// Uses the same key with the extra arguments false and "English" to ask for the English
        /// translation.
        /// </summary>
        public string GetNameInEnglish()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(MissionName, false, "English");
        }

        public string GetDescriptionInSystemLanguage()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(Descrition);
        }

        public string GetDescriptionInEnglish()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(Descrition, false, "English");
        }

        /// <summary>
        /// Merges only when the IDs match; otherwise it returns false and changes nothing.
        /// </summary>
        public bool Synchronization(MissionData remote)
        {
            if(this.ID != remote.ID)
            {
                return false;
            }

            bool isDirty = false;
            // The unlock flag only moves from false to true. Any difference still marks dirty, so
            // local true and remote false keeps true but returns true, which reports a remote that
            // lags behind.
            if(this.Unlocked != remote.Unlocked)
            {
                this.Unlocked = remote.Unlocked ? true : this.Unlocked;
                isDirty = true;
            }
            // Requirements are paired by index and merged only when both lists have the same
            // count. On a count mismatch they are skipped without logging, unlike in TitleData.
            if(this.Requirements.Count == remote.Requirements.Count)
            {
                for(int i = 0; i < this.Requirements.Count;++i)
                {
                    MissionRequirement local = this.Requirements[i];
                    isDirty = local.Synchronization(remote.Requirements[i]) ? true : isDirty;
                }
            }
            // Update is not called here, so a mission whose requirements all became unlocked stays
            // locked until Update runs.
            return isDirty;
        }
    }
}
