/*
 * Shows one mission row of a title. The manager sets m_order, m_data and m_titleData and then
 * calls UpdateState, which picks the finished or unfinished layout from m_data.Unlocked. Both
 * layouts take the icon from MissionPicURL and localize the description. Where the text has %d, it
 * is filled from the last requirement of the entry at m_order in the title's MissionRequirements.
 * The unfinished layout also shows Obtained/Required progress and the XP reward.
 */
using System;
using UnityEngine;
using UNO.GamePlay;

namespace GallaNix
{
    public class MissionItem : MonoBehaviour
    {
        public enum EState
        {
            Finished,
            NotFinished
        }

        /// <summary>
        /// All six widgets are hidden in Awake and switched on per state, so a row stays blank
        /// until SetState runs.
        /// </summary>
        public GameObject m_missionSprite;
        public GameObject m_descriptionLabel;
        public GameObject m_progressLabel;
        public GameObject m_checkSprite;
        public GameObject m_xpGameObject;
        public GameObject m_scoreLabel;

        /// <summary>
        /// Index into m_titleData.MissionRequirements; it must be in range for that list.
        /// </summary>
        public int m_order; 
        public MissionData m_data;
        public TitleData m_titleData;

        void Awake()
        {
            m_missionSprite.SetActive(false);
            m_descriptionLabel.SetActive(false);
            m_progressLabel.SetActive(false);
            m_checkSprite.SetActive(false);
            m_xpGameObject.SetActive(false);
            m_scoreLabel.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {


        }

        public void SetState(EState _state)
        {
            switch (_state)
            {
                case EState.Finished:
                    this.SetFinishedState();
                    break;
                case EState.NotFinished:
                    this.SetNotFinishedState();
                    break;
            }
        }

        /// <summary>
        /// Requires m_data to be set. m_titleData and m_order are also read by both state setters.
        /// </summary>
        public void UpdateState()
        {
            if (m_data.Unlocked)
            {
                this.SetState(EState.Finished);
            }
            else
            {
                this.SetState(EState.NotFinished);
            }
        }

        private void SetFinishedState()
        {
            this.m_missionSprite.SetActive(true);
            this.m_descriptionLabel.SetActive(true);
            this.m_progressLabel.SetActive(false);
            this.m_checkSprite.SetActive(true);
            this.m_xpGameObject.SetActive(false);
            this.m_scoreLabel.SetActive(false);

            //Modify description item position
            this.m_descriptionLabel.transform.localPosition = new Vector3(-220, -5, 0);

            this.m_missionSprite.GetComponent<UISprite>().spriteName = MedalSystemUtil.GetIconName(this.m_data.MissionPicURL);

            string desc = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(m_data.Descrition, false, null);
            string translatedString = desc;

            //Insert variables into description
            if (desc.IndexOf("%d") > -1)
            {
                // An empty requirement list makes count - 1 negative and throws.
                int count = this.m_titleData.MissionRequirements[m_order].Requirements.Count;
                string addvar = this.m_titleData.MissionRequirements[m_order].Requirements[count - 1].Required.ToString();
                translatedString = desc.Replace("%d", addvar);
            }

            this.m_descriptionLabel.GetComponent<UILabel>().text = translatedString;
        }

        private void SetNotFinishedState()
        {
            this.m_missionSprite.SetActive(true);
            this.m_descriptionLabel.SetActive(true);
            this.m_progressLabel.SetActive(true);
            this.m_checkSprite.SetActive(false);
            this.m_xpGameObject.SetActive(true);
            this.m_scoreLabel.SetActive(true);

            //Icon Sprite Name
            int count = this.m_titleData.MissionRequirements[m_order].Requirements.Count;
            this.m_missionSprite.GetComponent<UISprite>().spriteName = MedalSystemUtil.GetIconName(this.m_data.MissionPicURL);
            
            string desc = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(m_data.Descrition, false, null);
            string translatedString = desc;
            
            //Insert variables into description
            if (desc.IndexOf("%d") > -1)
            {
                string addvar = this.m_titleData.MissionRequirements[m_order].Requirements[count - 1].Required.ToString();
                translatedString = desc.Replace("%d", addvar) ;
            }
            
            //Description
            this.m_descriptionLabel.GetComponent<UILabel>().text = translatedString;
            
            //Progress
            this.m_progressLabel.GetComponent<UILabel>().text = this.m_titleData.MissionRequirements[m_order].Requirements[count - 1].Obtained.ToString() + "/" + this.m_titleData.MissionRequirements[m_order].Requirements[count - 1].Required.ToString();
            
            //XP
            this.m_scoreLabel.GetComponent<UILabel>().text = m_data.XPReward.ToString() + " XP";
        }
    }
}
