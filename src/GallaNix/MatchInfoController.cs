/*
 * Fills a match-info panel with localized text. Start sets the three title labels once.
 * InitMacthInfo writes the round number and then either the numeric score limit or, when the score
 * mark is 0, a separate one-round panel showing localized text.
 */
using UnityEngine;
using GallaNix.Localization;

namespace GallaNix
{
	public class MatchInfoController : MonoBehaviour
	{
		public GameObject LabelTitle;
		public GameObject LabelTitle_Round;
		public GameObject LabelTitle_Score;
		public GameObject LabelRound;
		public GameObject LabelScoreLimit;
		public GameObject ScoreLimitPanel;
		public GameObject ScoreLimitOneRoundPanel;
		public GameObject OneRoundTitle;
		public GameObject OneRoundValue;

		// Use this for initialization
		void Start()
		{
            initialize();
        }

		/// <summary>
		/// Every referenced label object must be assigned and carry a UILabel. Otherwise
		/// GetComponent returns null and setting text throws NullReferenceException.
		/// </summary>
		void initialize()
		{
			LabelTitle.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("PAUSE_MATCH_INFO_TITLE");
			LabelTitle_Score.GetComponent<UILabel>().text=LocalizationManager.Instance.GetTermTranslation("PAUSE_MATCH_INFO_SL");
			LabelTitle_Round.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("PAUSE_MATCH_INFO_ROUND");
        }


        public void InitMacthInfo(byte _roundNumber,int _scoreMark)
        {
            LabelRound.GetComponent<UILabel>().text = _roundNumber.ToString();
            // Example: 500 shows ScoreLimitPanel with the text "500". A score mark of 0 shows the
            // one-round panel with translated title and value instead. Any nonzero value,
            // including a negative one, takes the numeric branch and is printed as is.
            if (_scoreMark == 0)
            {
                ScoreLimitOneRoundPanel.SetActive(true);
                ScoreLimitPanel.SetActive(false);
				OneRoundTitle.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("PAUSE_MATCH_INFO_SL");
				OneRoundValue.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_MATCHSETUP_MENU_TIP_ONE_ROUND");
            }
            else
            {
                ScoreLimitOneRoundPanel.SetActive(false);
                ScoreLimitPanel.SetActive(true);
                LabelScoreLimit.GetComponent<UILabel>().text = _scoreMark.ToString();
            }
        }
    }

}
