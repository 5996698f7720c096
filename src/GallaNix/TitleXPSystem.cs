/*
 * Keeps the mobile-side list of title records sent from the console and answers progress,
 * readiness and favourite queries over it. OnAwake registers the singleton and subscribes
 * OnSyncTitleDataFromConsole to the title-sync network message, then Init creates the empty list.
 * Each sync message appends one TitleData, so a full sync is a stream of messages that ends when
 * the list count matches the total the message reports. ResetAllMobileTitleData empties the list
 * between syncs. Every query method walks this one shared list, and the public methods only
 * forward to private implementations.
 */
using Valdemex.Util;
using System.Collections.Generic;
using UnityEngine;
using UNO.GamePlay;

namespace GallaNix
{
   public class TitleXPSystem : SimpleSingleton<TitleXPSystem>
    {
        #region override methods
        /// <summary>
        /// The tag set here is the key under which OnAwake registers this instance with RootScript.
        /// </summary>
        public TitleXPSystem() { ClassNameTag = "TitleXPSystem"; }
        protected override void OnAwake()
        {
            RootScript.Instance.Register(ClassNameTag, this);
            // The listener is added before Init creates the list, so this relies on no sync
            // message being delivered before Init has run.
            NetworksManager.Instance.AddMessageListener(NetworkMessage.NPS_TITLE_DATA_SYNC, OnSyncTitleDataFromConsole);

            Init();
        }
        protected override void OnDestroy()
        {
            NetworksManager.Instance.RemoveMessageListener(NetworkMessage.NPS_TITLE_DATA_SYNC, null);

            if (m_consoleTitleData != null)
            {
                m_consoleTitleData.Clear();
                m_consoleTitleData = null;
            }

            base.OnDestroy();
        }
        #endregion

        #region public methods
        /// <summary>
        /// when mobile restart, clear all console title data
        /// </summary>
        public void ResetAllMobileTitleData()
        {
            // Keeps the list non-null whether or not Init has run, so later Add and foreach calls
            // have a list to work on.
            if (m_consoleTitleData == null)
            {
                m_consoleTitleData = new List<TitleData>();
            }
            else
            {
                m_consoleTitleData.Clear();
            }
        }

        /// <summary>
        /// Fetch all titles in the mobile
        /// </summary>
        public List<TitleData> FetchAllTitle()
        {
            // Returns the live list rather than a copy, so callers that add, remove or reorder
            // entries change what every query here sees.
            return m_consoleTitleData;
        }

        /// <summary>
        /// Unlock progress of one title type
        /// </summary>
        public float TitleProgress(ETitleType _type)
        {
            // Counts missions, not titles: the ratio is unlocked missions over all missions of
            // every title with this type.
            return ProgressImpl(_type);
        }

        /// <summary>
        /// Unlock progress over all titles
        /// </summary>
        public float TitleProgress()
        {
            // Counts titles by their own Unlocked flag, ignoring mission-level state.
            return ProgressImpl();
        }

        /// <summary>
        /// is the title achievement type
        /// achievement_type mission:the first mission can be finish but, other may be locked, 
        /// so if you are a count type, and counter is not reach active value, the icon should be black
        /// </summary>
        public bool TitleReady(ETitleType _type)
        {
            return IsReadyImpl(_type);
        }

        /// <summary>
        /// select present favorite title by user on mobile, can reset 
        /// </summary>
        public void ResetFavoriteTitle(TitleData _newFavorite)
        {
            ResetFavoriteImpl(_newFavorite);
        }

        /// <summary>
        /// Adds nothing beyond the base update.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }
        #endregion

        #region private methods

        /// <summary>
        /// Receive one title data from console.
        /// </summary>
        private void OnSyncTitleDataFromConsole(object _msg)
        {
            // The exact-type comparison skips messages whose runtime type is a subclass of
            // PL_MessageMedal as well as every other type.
            if (_msg.GetType() == typeof(PL_MessageMedal))
            {
                PL_MessageMedal msg = _msg as PL_MessageMedal;
                m_consoleTitleData.Add(msg.ConsoleTitleData);

                UnityEngine.Debug.Log("OnSyncTitleDataFromConsole: TotalCount=" + msg.TotalTitleDataCount + ", CurrentNum=" + msg.CurrentTitleDataNum);
                // Completion is judged by list size, so it matches only if the list was emptied
                // before this sync began; reaching the total is only logged.
                if (m_consoleTitleData.Count == msg.TotalTitleDataCount)
                {
                    // All console title data recv finished!
                    UnityEngine.Debug.Log("OnSyncTitleDataFromConsole: All console title data recv finished!");
                }
            }
        }

        private void Init()
        {
            m_consoleTitleData = new List<TitleData>();
        }

        private float ProgressImpl(ETitleType _type)
        {
            int totalCount = 0;
            int unlockedCount = 0;
            // Every title of the requested type contributes all of its missions, so two titles of
            // one type with 3 and 4 missions give a denominator of 7.
            foreach (TitleData titleData in m_consoleTitleData)
            {
                if (titleData.Type == _type)
                {
                    foreach (MissionData missionData in titleData.MissionRequirements)
                    {
                        totalCount++;
                        if (missionData.Unlocked)
                        {
                            unlockedCount++;
                        }
                    }
                }
            }

            // With no matching missions the result is 0 rather than a division by zero.
            float progress = totalCount > 0 ? ((float)unlockedCount / (float)totalCount) : 0f;
            // Rounds to four decimals by scaling, adding one half and truncating: 3 of 7 gives
            // 0.428571, then 4285.71 + 0.5 = 4286.21, truncated to 4286, then divided back to
            // 0.4286.
            progress = (int)(10000 * progress + 0.5);
            progress /= 10000.0f;

            return progress;
        }

        private float ProgressImpl()
        {
            int totalCount = 0;
            int unlockedCount = 0;
            foreach (TitleData titleData in m_consoleTitleData)
            {
                totalCount++;

                if (titleData.Unlocked)
                {
                    unlockedCount++;
                }
            }

            float progress = totalCount > 0 ? ((float)unlockedCount / (float)totalCount) : 0f;
            progress = (int)(10000 * progress + 0.5);
            progress /= 10000.0f;

            return progress;
        }

        private bool IsReadyImpl(ETitleType _type)
        {
            // Only the first title in list order with the matching type is examined; later titles
            // of that type are never reached.
            foreach (TitleData titleData in m_consoleTitleData)
            {
                if (titleData.Type == _type)
                {
                    // Readiness depends only on the first mission's requirement list.
                    List<MissionRequirement> requirements = titleData.MissionRequirements[0].Requirements;

                    // A single requirement counts as ready at once, so a one-step title always
                    // reports true.
                    if (requirements.Count == 1)
                    {
                        return true;
                    }
                    else
                    {
                        // With more than one requirement the first one's Unlocked flag decides,
                        // matching the summary's rule that a count-type icon stays dark until its
                        // counter is reached.
                        return requirements[0].Unlocked;
                    }
                }
            }

            // A type with no title in the list is reported as not ready.
            return false;
        }

        private void ResetFavoriteImpl(TitleData _newFavorite)
        {
            UnityEngine.Debug.Log("ResetFavoriteImpl" + _newFavorite.TitleName);
            // Clears the flag on every title so at most one title in the list stays marked once
            // the new one is set.
            foreach (TitleData titleData in m_consoleTitleData)
            {
                if (titleData.IsFavourite)
                {
                    titleData.IsFavourite = false;
                }
            }

            // Set after the loop so clearing cannot undo it; the argument does not have to be an
            // entry of the list, in which case no list entry ends up marked.
            _newFavorite.IsFavourite = true;
        }
        #endregion
        #region private varible
        /// <summary>
        /// mobile side title system using data, get day from game and console when run
        /// </summary>
        List<TitleData> m_consoleTitleData;
        #endregion
    }
}
