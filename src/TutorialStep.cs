/*
 * A single guide step that turns on its GameObject and scales its horizontal position by
 * GallaNix.Util.ScreenWidthScale. It can also pause the game by setting Time.timeScale to 0.
 * DeActive restores time and hides the step.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour {

	public GameObject T_Label;
	public bool m_isNeedFreeze;
    void Start () {
		m_isNeedFreeze = false;
	}
	
	public void Active(string _content, bool needFreeze)
	{
		gameObject.SetActive(true);
		Vector3 localpos = gameObject.GetComponent<Transform>().position;
		// Each call multiplies the current world x again, so an x of 100 with a scale of 1.5
		// becomes 150, and a second Active call makes it 225.
		gameObject.GetComponent<Transform>().position = new Vector3(localpos.x * GallaNix.Util.ScreenWidthScale, localpos.y, localpos.z);
		m_isNeedFreeze = needFreeze;
		if(needFreeze)
		{
			Time.timeScale = 0f;
		}
	}
	public void DeActive()
	{
		// Time is restored whenever it is 0, whichever step froze it.
		if(Time.timeScale == 0f)
		{
			Time.timeScale = 1f;
		}
		gameObject.SetActive(false);
		m_isNeedFreeze = false;
	}
}
