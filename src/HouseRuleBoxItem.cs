/*
 * Toggles a house-rule item between dimmed (image alpha 0.3, label 0.5) and full opacity; Awake
 * dims it so items never enabled stay dimmed.
 */
using UnityEngine;

public class HouseRuleBoxItem : MonoBehaviour {

    public GameObject Image = null;
    public GameObject Label = null;

    private void Awake()
    {
        SetDisable();
    }

	// Use this for initialization
	void Start () {
	
	}

    public void SetDisable()
    {
        Image.GetComponent<UISprite>().alpha = 0.3f;
        Label.GetComponent<UILabel>().alpha = 0.5f;
    }

    public void SetEnable()
    {
        Image.GetComponent<UISprite>().alpha = 1.0f;
        Label.GetComponent<UILabel>().alpha = 1.0f;
    }
}
