/*
 * Drives one slot of the lobby screen. It holds the UNOLobbyMenuItem given by Init or JoinLobby,
 * fills a LobbyItemInfo child with the player's name, avatar and host tag, and fires Animator
 * triggers built from a public_ or private_ prefix plus an enum name. Start picks the empty or
 * occupied display, and JoinLobby fills a slot later. UpdateReady writes ready state onto the
 * shared lobbyPlayer, and PlayerLeave reads that state to pick its exit animation before it clears
 * the slot. The status label depends on whether the lobby is public, on the lobby action and on
 * the player's state.
 */
using System;
using GallaNix.Localization;
using UnityEngine;

namespace GallaNix
{
	public class LobbyItem : MonoBehaviour
	{
		/// <summary>
		/// Each trigger string is the prefix followed by the member name exactly as spelled here,
		/// so ready in a private lobby gives private_ready and quitwithready gives
		/// private_quitwithready.
		/// </summary>
		private enum ELobbyMenuItemAnimationTrigger
		{
			initial,
			initial_noone,
			empty,
			waiting,
			join,
			quit,
			cancleready,
			ready,
			quitwithready
		}

		public GameObject LobbyInfo;

		public GameObject LobbyStatus;

		public GameObject TeamFlag;

		public GameObject ReadyIconFlag;

		private int m_itemIndex;

		/// <summary>
		/// Set by Init or JoinLobby and nulled by PlayerLeave and Reset; Data exposes it.
		/// </summary>
		private UNOLobbyMenuItem menuItem;

		private Animator _animator;

		private const string frontPublic = "public_";

		private const string frontPrivate = "private_";

		/// <summary>
		/// Built afresh each time player information is shown; PlayerLeave clears only its name and
		/// keeps the object.
		/// </summary>
		public PlayerDef playerDef;

		public int ItemIndex
		{
			get
			{
				return m_itemIndex;
			}
			set
			{
				m_itemIndex = value;
			}
		}

		public UNOLobbyMenuItem Data
		{
			get
			{
				return this.menuItem;
			}
		}

		/// <summary>
		/// Looks up the Animator on the child named Lobby_Item on first use and caches it for later
		/// calls.
		/// </summary>
		public Animator anim
		{
			get
			{
				if (this._animator == null)
				{
					this._animator = base.transform.Find("Lobby_Item").GetComponent<Animator>();
				}
				return this._animator;
			}
		}

		private void Awake()
		{
		}

		/// <summary>
		/// Init must have run before Start, since menuItem is read here. An empty slot hides the
		/// info panel and plays initial_noone, while an occupied one plays initial and shows the
		/// player.
		/// </summary>
		private void Start()
		{
			if (this.menuItem.lobbyPlayer == null)
			{
				this.LobbyInfo.SetActive(false);
				this.ShowNoOne();
				this.UpdatePlayerLobbyStatus();
			}
			else
			{
				this.ShowInitialize();
			}
		}

		private void Update()
		{
		}

		public void Init(UNOLobbyMenuItem _data)
		{
			this.menuItem = _data;
		}

		public void ShowInitialize()
		{
			// The prefix is read from the manager on every call, so a public lobby yields
			// public_initial.
			string front = (!LobbyMenuManager.Instance.IsPublicLobby) ? "private_" : "public_";
			this.anim.SetTrigger(front + LobbyItem.ELobbyMenuItemAnimationTrigger.initial.ToString());
			this.ShowPlayerInformation();
			this.UpdatePlayerLobbyStatus();
		}

		private void ShowPlayerInformation()
		{
			// A new PlayerDef is built from the lobby player at the centre position and is later
			// handed to the avatar view.
			this.playerDef = new PlayerDef();
			this.playerDef.Type = this.menuItem.lobbyPlayer.type;
			this.playerDef.Position = Deck_Enum.center;
			this.playerDef.PlayerActualName = this.menuItem.lobbyPlayer.name;
			this.playerDef.PlayerUid = this.menuItem.lobbyPlayer.PlaylinkUid;
			this.playerDef.PlatformId = this.menuItem.lobbyPlayer.PlatformId.npOnlineID;
			this.LobbyInfo.SetActive(true);
			// The id passed is playerDef's own, so the comparison in updateDisplayInfo holds and
			// the name is set.
			this.updateDisplayInfo(this.playerDef.PlatformId, this.playerDef.PlayerActualName);
			this.LobbyInfo.GetComponent<LobbyItemInfo>().SetAvatar(this.playerDef);
			this.UpdateHostStatus();
		}

		/// <summary>
		/// Public lobbies always get an empty label. In a private lobby, an empty slot shows the
		/// invite tip only when the local action is IsCreatedPrivate. An occupied slot shows the
		/// waiting tip only in PrivateWaiting, and every other case clears the text.
		/// </summary>
		public void UpdatePlayerLobbyStatus()
		{
			string text = string.Empty;
			if (!LobbyMenuManager.Instance.IsPublicLobby)
			{
				if (this.menuItem.lobbyPlayer == null)
				{
					if (LobbyMenuManager.Instance.getLobbyAction() == LobbyMenuManager.ELobbyAction.IsCreatedPrivate)
					{
						text = LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_INVITE_FRIEND", false, null, string.Empty);
					}
				}
				else if (this.menuItem.lobbyPlayer.state == LobbyMenuManager.ELobbyMenuState.PrivateWaiting)
				{
					text = LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_WAITING", false, null, string.Empty);
				}
			}
			this.LobbyStatus.GetComponent<UILabel>().text = text;
		}

		public void ShowEmpty()
		{
			string front = (!LobbyMenuManager.Instance.IsPublicLobby) ? "private_" : "public_";
			this.anim.SetTrigger(front + LobbyItem.ELobbyMenuItemAnimationTrigger.empty.ToString());
		}

		public void ShowNoOne()
		{
			string front = (!LobbyMenuManager.Instance.IsPublicLobby) ? "private_" : "public_";
			this.anim.SetTrigger(front + LobbyItem.ELobbyMenuItemAnimationTrigger.initial_noone.ToString());
		}

		public void UpdateHostStatus()
		{
			// Needs an occupied slot. Non-hosts pass an empty string, which makes SetType hide the
			// type label.
			this.LobbyInfo.GetComponent<LobbyItemInfo>().SetType((!this.Data.lobbyPlayer.isHost) ? string.Empty : "UI_ONLINE_MENU_LOBBY_TIP_HOST");
		}

		public void JoinLobby(UNOLobbyMenuItem _MenuItem)
		{
			// Data is replaced before the display is rebuilt so that the player information and
			// status read the new player; the join trigger fires last.
			this.menuItem = _MenuItem;
			this.ShowPlayerInformation();
			this.UpdatePlayerLobbyStatus();
			string front = (!LobbyMenuManager.Instance.IsPublicLobby) ? "private_" : "public_";
			string stateName = front + LobbyItem.ELobbyMenuItemAnimationTrigger.join.ToString();
			this.anim.SetTrigger(stateName);
		}

		/// <summary>
		/// The state written here is what PlayerLeave later reads to choose quitwithready over
		/// quit, and what UpdatePlayerLobbyStatus reads for the waiting tip.
		/// </summary>
		public void UpdateReady(bool _isReady)
		{
			if (_isReady)
			{
				this.menuItem.lobbyPlayer.state = LobbyMenuManager.ELobbyMenuState.PrivateReady;
                this.ReadyIconFlag.SetActive(_isReady);
			}
			else
			{
				this.menuItem.lobbyPlayer.state = LobbyMenuManager.ELobbyMenuState.PrivateWaiting;
				this.ReadyIconFlag.SetActive(_isReady);
			}
		}

		/// <summary>
		/// Needs a slot that was shown with a player, because playerDef and menuItem are
		/// dereferenced. Afterwards menuItem is null, so calls that read Data need a new JoinLobby
		/// or Init first.
		/// </summary>
		public void PlayerLeave(bool _fromPublicLobby)
		{
			// A private player in neither PrivateReady nor PrivateWaiting keeps this unprefixed
			// quit trigger.
			string stateName = LobbyItem.ELobbyMenuItemAnimationTrigger.quit.ToString();
			if (_fromPublicLobby)
			{
				stateName = "public_" + LobbyItem.ELobbyMenuItemAnimationTrigger.quit.ToString();
				this.LobbyInfo.SetActive(false);
			}
			else
			{
				if (this.Data.lobbyPlayer.state == LobbyMenuManager.ELobbyMenuState.PrivateReady)
				{
					stateName = "private_" + LobbyItem.ELobbyMenuItemAnimationTrigger.quitwithready.ToString();
				}
				else if (this.Data.lobbyPlayer.state == LobbyMenuManager.ELobbyMenuState.PrivateWaiting)
				{
					stateName = "private_" + LobbyItem.ELobbyMenuItemAnimationTrigger.quit.ToString();
				}
				// Private slots fall back to the invite tip once the player has gone.
				this.LobbyStatus.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_INVITE_FRIEND", false, null, string.Empty);
				this.LobbyInfo.SetActive(false);
			}
			this.anim.SetTrigger(stateName);
			this.playerDef.PlayerActualName = null;
			this.menuItem = null;
		}

		public void Reset()
		{
			if (this.menuItem != null)
			{
				this.menuItem = null;
			}
		}

		private void updateDisplayInfo(string _onlineId, string _newName)
		{
			if (this.playerDef.PlatformId == _onlineId)
			{
				this.LobbyInfo.GetComponent<LobbyItemInfo>().SetName(_newName);
			}
		}

		public void UpdateTeamFlag(bool _isAnotherTeam)
		{
			// Only the 2v2 mode shows a flag, using Flag_Y_In-game for the other team and
			// Flag_B_In-game otherwise; any other mode hides it.
			if (LobbyMenuGlobalConfig.MatchMode == LobbyMenuGlobalConfig.EMatchMode.e2V2)
			{
				this.TeamFlag.transform.GetComponent<UISprite>().spriteName = ((!_isAnotherTeam) ? "Flag_B_In-game" : "Flag_Y_In-game");
				this.TeamFlag.SetActive(true);
			}
			else
			{
				this.TeamFlag.SetActive(false);
			}
		}

		private void OnDestroy()
		{
		}
	}
}
