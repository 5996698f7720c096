/*
 * Shows the name, avatar and optional localized type tag for one lobby slot, and each setter
 * updates its own child independently.
 */
using GallaNix.Localization;
using UnityEngine;

namespace GallaNix
{
	public class LobbyItemInfo : MonoBehaviour
	{
		public GameObject LabelName;

		public GameObject LabelType;

		public PlaylinkPlayerInfoView m_PlayerInfoView;

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		public void SetName(string _value)
		{
			this.LabelName.SetActive(true);
			this.LabelName.GetComponent<UILabel>().text = Util.GetPlayerDisplayName(_value);
		}

		public void SetAvatar(PlayerDef _def)
		{
			this.m_PlayerInfoView.PlayerDef = _def;
		}

		public void SetType(string _type)
		{
			// An empty key hides the label; any other value is looked up as a localization term.
			if (_type == string.Empty)
			{
				this.LabelType.SetActive(false);
			}
			else
			{
				this.LabelType.SetActive(true);
				this.LabelType.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(_type, false, null, string.Empty);
			}
		}
	}
}
