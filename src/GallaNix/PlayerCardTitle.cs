/*
 * Shows four progression ratios from a PlayerCardData as whole-number percentages and as bar
 * widths, then activates the bars.
 */
using UnityEngine;
using UNO;


namespace GallaNix
{
public class PlayerCardTitle : MonoBehaviour {

	public GameObject LabelTotal;
	public GameObject LabelClassic;
	public GameObject LabelSocial;
	public GameObject LabelFun;

	public GameObject TotalProgressBar;
	public GameObject ClassicProgressBar;
	public GameObject SocialProgressBar;
	public GameObject FunProgressBar;

	// Use this for initialization
	void Start () {
	}
	
	public void SetData( PlayerCardData _data)
	{
        // The cast truncates, so a ratio of 0.456 shows as 45.
        LabelTotal      .GetComponent<UILabel>().text = ((int)(_data.TitleProgression*100)).ToString() ;
        LabelClassic    .GetComponent<UILabel>().text = ((int)(_data.ClassicProgression*100)).ToString() ;
        LabelSocial     .GetComponent<UILabel>().text = ((int)(_data.SocialProgression*100)).ToString() ;
        LabelFun        .GetComponent<UILabel>().text = ((int)(_data.FunProgression*100)).ToString() ;

		// The full width is 890 for the total bar and 292 for the others, so a 0.5 ratio gives a
		// 146-wide category bar. A ratio of zero or below gives a minimum width of 8.
		TotalProgressBar.GetComponent<UIWidget>().width 	= _data.TitleProgression <= 0? 8 : (int)(890*_data.TitleProgression);
		ClassicProgressBar.GetComponent<UIWidget>().width 	= _data.ClassicProgression <= 0? 8 : (int)(292*_data.ClassicProgression);
		SocialProgressBar.GetComponent<UIWidget>().width 	= _data.SocialProgression <= 0? 8 : (int)(292*_data.SocialProgression);
		FunProgressBar.GetComponent<UIWidget>().width 		= _data.FunProgression <= 0? 8 : (int)(292*_data.FunProgression);

		TotalProgressBar.SetActive(true);
		ClassicProgressBar.SetActive(true);
		SocialProgressBar.SetActive(true);
		FunProgressBar.SetActive(true);
	}
}
}
