/*
 * Fills four labels from a PlayerCardData: match wins, lifetime score, joker count, and the
 * favourite house rule, whose FavorHouseRule term key is translated through LocalizationManager.
 */
using UnityEngine;
using UNO;
using GallaNix.Localization;

namespace GallaNix
{
public class PlayerCardMatchData : MonoBehaviour {

	public GameObject LabelWins;
	public GameObject LabelScore;
	public GameObject LabelJoker;
	public GameObject LabelHouseRule;

	// Use this for initialization
	void Start () {
	}
	
	public void SetData( PlayerCardData _data)
	{
		LabelWins.GetComponent<UILabel>().text = _data.MatchWinCount.ToString();
		LabelScore.GetComponent<UILabel>().text = _data.LifeTimeScore.ToString();
		LabelJoker.GetComponent<UILabel>().text = _data.JokerCount.ToString();
        LabelHouseRule.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(_data.FavorHouseRule);
	}
}
}
