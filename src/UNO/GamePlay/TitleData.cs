/*
 * Serializable title grouping a list of missions with a picture URL, name, type, and unlock and
 * favourite flags. Progress and Update derive the title's state from its missions. Clone
 * deep-copies down to each requirement, and ForceUnlock completes everything. Synchronization
 * merges a remote title of the same name mission by mission through MissionData.Synchronization,
 * where flags only turn on and obtained amounts only grow.
 */
using System;
using System.Collections.Generic;
using GamepadInput;
using UnityEngine;
using GallaNix.Localization;

namespace UNO.GamePlay
{
    [Serializable]
    public class TitleData
    {
        /// <summary>
        /// amount of mission belongs to this title
        /// </summary>
        public List<MissionData> MissionRequirements;
        /// <summary>
        /// title pic url
        /// </summary>
        public string TitlePicURL;
        /// <summary>
        /// is unlocked?
        /// </summary>
        public bool Unlocked;
        /// <summary>
        /// what type of this title
        /// </summary>
        public ETitleType Type;
        /// <summary>
        /// title name
        /// </summary>
        public string TitleName;
        /// <summary>
        /// is this title title favourite
        /// </summary>
        public bool IsFavourite = false;

        public TitleData()
        {
           
        }
        
        /// <summary>
        /// Sums only the last requirement of each mission and returns obtained over required. For
        /// example, last requirements of 5 of 10 and 15 of 30 give 20 / 40 = 0.5. Each mission
        /// needs at least one requirement or the index throws. With no missions or a zero total,
        /// the float division gives NaN or infinity.
        /// </summary>
        public float Progress()
        {
            float required = 0;
            float obtained = 0;
            foreach(var r in MissionRequirements)
            {
                var list = r.Requirements;
                var info = list[list.Count - 1];
                required += info.Required;
                obtained += info.Obtained;
            }
            return obtained / required;
        }

        /// <summary>
        /// Unlocks once every mission is unlocked, and never relocks. Mission flags are read
        /// without calling MissionData.Update, so the missions must be updated first. An empty
        /// mission list unlocks at once.
        /// </summary>
        public void Update()
        {
            if (Unlocked == true)
            {
                return;
            }
            foreach(var mission in MissionRequirements)
            {
                if(mission.Unlocked == false)
                {
                    return;
                }
            }
            Unlocked = true;
        }    

        /// <summary>
        /// Missions are deep-copied through MissionData.Clone, so the copy shares no mission or
        /// requirement objects with this title.
        /// </summary>
        public TitleData Clone()
        {
            var data = new TitleData();
            data.MissionRequirements = new List<MissionData>();
            foreach (var req in this.MissionRequirements)
            {
                data.MissionRequirements.Add(req.Clone());
            }
            data.TitlePicURL = this.TitlePicURL;
            data.Unlocked = this.Unlocked;
            data.Type = this.Type;
            data.TitleName = this.TitleName;
            data.IsFavourite = IsFavourite;
            return data;
        }
        

        /// <summary>
        /// call by cheat command
        /// </summary>
        public void ForceUnlock()
        {
            // Marks every level unlocked and sets each Obtained to its Required, so Progress then
            // returns 1 whenever the required total is above zero.
            this.Unlocked = true;
            foreach (var req in this.MissionRequirements)
            {
                req.Unlocked = true;
                foreach (var option in req.Requirements)
                {
                    option.Obtained = option.Required;
                    option.Unlocked = true;
                }
            }
        }

        public string GetNameInSystemLanguage()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(TitleName);
        }

        public string GetNameInEnglish()
        {
            return GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(TitleName, false, "English");
        }

        public bool Synchronization(TitleData remoteData)
        {
            //only sync data with same title
            if(this.TitleName != remoteData.TitleName)
            {
                return false;
            }

            // As in MissionData, a difference marks dirty even when the local flag already wins.
            // For example, a local favourite against a remote non-favourite stays favourite and
            // returns true.
            bool isDirty = false;
            if (this.Unlocked != remoteData.Unlocked)
            {
                isDirty = true;
                this.Unlocked = remoteData.Unlocked ? true : this.Unlocked;
            }
            if (this.IsFavourite != remoteData.IsFavourite)
            {
                isDirty = true;
                this.IsFavourite = remoteData.IsFavourite ? true : this.IsFavourite;
            }

            // Missions are paired by index and merged only when the counts match. On a mismatch
            // the error is logged and the missions are skipped, but any flag change above is still
            // kept and reported.
            if (this.MissionRequirements.Count == remoteData.MissionRequirements.Count)
            {
                for (int k = 0; k < this.MissionRequirements.Count; ++k)
                {
                    MissionData myMission = this.MissionRequirements[k];
                    isDirty = myMission.Synchronization(remoteData.MissionRequirements[k]) ? true : isDirty;
                }
            }
            else
            {
                
                UnityEngine.Debug.LogError("Failed to Synchronization title data due to inconsistent title structure");
            }

            // The title's own unlock is not recomputed from the merged missions; call Update
            // afterwards for that.
            return isDirty;
        }

        private void Info(string _content)
        {
        }

        public void Log()
        {
            Info("print title content");
            Info(this.TitleName);
            Info(this.TitlePicURL);
            Info(this.IsFavourite.ToString());
            Info(this.Type.ToString());
            Info(this.Unlocked.ToString());
        }
    }
}
