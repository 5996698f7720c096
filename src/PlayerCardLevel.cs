/*
 * Shows a player level on one of four badge icons and fills an XP bar from progression over
 * requirement.
 */
using UnityEngine;
using UNO;

public class PlayerCardLevel : MonoBehaviour {

	public GameObject IconLevel_10 = null;
	public GameObject IconLevel_20 = null;
	public GameObject IconLevel_30 = null;
	public GameObject IconLevel_40 = null;
	
	public GameObject ProgressBar = null;

	void Awake() 
	{
		ResetIconState();
	}

	void ResetIconState(){
		IconLevel_10.SetActive(false);
		IconLevel_20.SetActive(false);
		IconLevel_30.SetActive(false);
		IconLevel_40.SetActive(false);
	}
	
	void Start () {
	}

	public void SetData(int _level, float _progression, float _XPRequirement)
	{
		ResetIconState();

		// Bands: up to 10, 11 to 20, 21 to 30, and anything above 30 uses IconLevel_40; level 25
		// picks IconLevel_30.
		if (_level <= 10) {
			setLevel(IconLevel_10, _level);
		} else if (_level <= 20) {
			setLevel(IconLevel_20, _level);
		} else if (_level <= 30) {
			setLevel(IconLevel_30, _level);
		} else {
			setLevel(IconLevel_40, _level);
		}

		float percent = _progression/_XPRequirement;
		// Capped at 1, so 120 of 400 XP gives 0.3 and a 105-wide bar, and zero or less gives width
		// 8.
		percent = Mathf.Min(percent, 1);
		ProgressBar.SetActive(true);
		
		ProgressBar.GetComponent<UIWidget>().width = percent <= 0? 8: (int)(350*percent);
	}

	private void setLevel(GameObject target, int _level) {
		target.SetActive(true);
		target.transform.Find("Label").GetComponent<UILabel>().text = _level.ToString();
	}
}
