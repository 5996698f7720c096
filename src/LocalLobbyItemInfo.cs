/*
 * Fills a lobby slot's labels and avatar. SetType hides the type label for an empty key, or else
 * shows the key's localized translation. SetAvatar hands the player definition to the info view.
 */
using UnityEngine;
using GallaNix;

public class LocalLobbyItemInfo : MonoBehaviour
{
	public GameObject LabelName = null;
	public GameObject LabelType = null;
	public PlaylinkPlayerInfoView m_PlayerInfoView = null;

	void Awake() {
	}

	// Use this for initialization
	void Start()
	{
	}

	public void SetName(string _value)
	{
		LabelName.SetActive(true);
	}

	public void SetAvatar(PlayerDef _def) {
		m_PlayerInfoView.PlayerDef = _def;
	}

	public void SetType(string _type)
	{
		if(_type == string.Empty) {
			LabelType.SetActive(false);
		}
		else {
			LabelType.SetActive(true);
			LabelType.GetComponent<UILabel>().text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_type);
		}
	}
}
