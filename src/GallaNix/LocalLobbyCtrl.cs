using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using GamepadInput;
using UNO;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{
	/// <summary>
	/// Local lobby screen, a custom screen of the menu: the players gathered at the console for a
	/// local match, one seat card each, with their ready state. The lobby is private until it is
	/// unlocked for online players. When the host leaves, the console closes the lobby and the
	/// phone goes back with it.
	/// </summary>
	public class LocalLobbyCtrl : MonoBehaviour
	{
		public enum ELocalLobbyMenuState
		{
			PrivateWaiting,
			PrivateReady,
		}

		public enum ELocalLobbyAction
		{
			IsPublic,
			IsCreatedPrivate,
			IsJoinedPrivate,
		}

		public GameObject m_lobbyItemPrefab;
		public Transform m_lobbyItemRoot;
		/// <summary>
		/// Shadow under the seat cards, hidden while a join animation plays.
		/// </summary>
		public GameObject m_cardShadow;

		private static LocalLobbyCtrl m_instance;
		public static LocalLobbyCtrl Instance
		{
			get { return m_instance; }
		}

		public bool IsPublicLobby { get; private set; }

		private bool m_isHostInLocalLobby = false;
		private bool m_is2V2Mode = false;
		private UNOLocalLobbyMenu m_lobbyMenu = new UNOLocalLobbyMenu();
		private List<LocalLobbyItem> m_lobbyItems = new List<LocalLobbyItem>();

		private void Awake()
		{
			m_instance = this;
			IsPublicLobby = false;
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.SelfJoinLocalLobby, onRecvJoinLocalLobby);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.MemberJoinLocalLobby, onRecvJoinLocalLobby);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.PlayerLeaveLocalLobby, onRecvLeaveLocalLobby);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_UnlockOnlineLobby, onRecvUnlockLobby);
			EventManager.Instance.Subscribe(new PlaylinkReadyStatusChangedEvent(), onReadyStatusChanged);
		}

		private void Start()
		{
			int seatCount = (int)EOnlineSlotNumDefine.eMaxPlayerNum;
			List<TransformMetaData> layout = MenuManagerUtil.generateLobbyMenuItemOriginalInfo(seatCount);
			for (int i = 0; i < seatCount; ++i)
			{
				UNOLocalLobbyMenuItem menuItem = new UNOLocalLobbyMenuItem("Seat" + i, m_lobbyItemPrefab, null, string.Empty, (short)i, false, false, null);
				m_lobbyMenu.menuItems.Add(menuItem);

				GameObject seat = Instantiate(m_lobbyItemPrefab);
				seat.transform.SetParent(m_lobbyItemRoot, false);
				seat.transform.localPosition = layout[i].localPosition;
				seat.transform.localEulerAngles = layout[i].localEulerAngles;
				seat.transform.localScale = layout[i].localScale;

				LocalLobbyItem lobbyItem = seat.GetComponent<LocalLobbyItem>();
				lobbyItem.Init(menuItem, m_is2V2Mode, false);
				m_lobbyItems.Add(lobbyItem);
			}
		}

		private void OnDestroy()
		{
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.SelfJoinLocalLobby, onRecvJoinLocalLobby);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.MemberJoinLocalLobby, onRecvJoinLocalLobby);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.PlayerLeaveLocalLobby, onRecvLeaveLocalLobby);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_UnlockOnlineLobby, onRecvUnlockLobby);
			EventManager.Instance.Unsubscribe(new PlaylinkReadyStatusChangedEvent(), onReadyStatusChanged);
			if (m_instance == this)
			{
				m_instance = null;
			}
		}

		/// <summary>
		/// The host of a private lobby created it; everyone else joined it.
		/// </summary>
		public ELocalLobbyAction getLobbyAction()
		{
			if (IsPublicLobby)
			{
				return ELocalLobbyAction.IsPublic;
			}
			return (m_isHostInLocalLobby && SimpleSingleton<MenuPlayLinkWrapper>.Instance.IsHostPlayer()) ? ELocalLobbyAction.IsCreatedPrivate : ELocalLobbyAction.IsJoinedPrivate;
		}

		/// <summary>
		/// Called when a join animation ends.
		/// </summary>
		public void ReactiveCardShadow()
		{
			if (m_cardShadow != null)
			{
				m_cardShadow.SetActive(true);
			}
		}

		/// <summary>
		/// Back leaves the lobby, Next switches this player's ready state, UnlockLobby opens the
		/// lobby to online players. Returns the sync number of the message sent, or -1.
		/// </summary>
		public double lobbyPlayerListener(eTouchOperation _event, MainMenu3DEmbeddedContext.eMainMenuButtonType _btnType)
		{
			double currentSyn = -1;
			if (_event != eTouchOperation.Click)
			{
				return currentSyn;
			}

			switch (_btnType)
			{
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.Back:
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.Cancel:
					if (MenuManager.Instance != null)
					{
						currentSyn = MenuManager.Instance.BackInput();
					}
					break;
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.Next:
					if (SimpleSingleton<PlaylinkPlayerManager>.Instance.SelfPlayerIsReady())
					{
						SimpleSingleton<PlaylinkPlayerManager>.Instance.SelfPlayerCancelReady();
					}
					else
					{
						SimpleSingleton<PlaylinkPlayerManager>.Instance.SelfPlayerReady();
					}
					break;
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.UnlockLobby:
					if (!IsPublicLobby)
					{
						PL_MessageBase message = new PL_MessageBase(GamePad.Button.Y, GamePad.Trigger.None, GamePad.Axis.None);
						currentSyn = message.CurrentSyn;
						NetworksManager.Instance.SendData((UInt16)MessageId.SimulationControllerInput, message);
						setPublicLobby();
					}
					break;
				default:
					break;
			}
			return currentSyn;
		}

		#region Console messages
		/// <summary>
		/// The lobby as the console now has it: seats are filled in list order, the match setup
		/// and the theme of the coming match are kept.
		/// </summary>
		private void onRecvJoinLocalLobby(object _msg)
		{
			PL_MessageJoinLocalLobby message = _msg as PL_MessageJoinLocalLobby;
			if (message == null || m_lobbyItems.Count == 0)
			{
				return;
			}

			m_isHostInLocalLobby = message.IsHostInLocalLobby;
			m_is2V2Mode = message.IsCollaborate;
			SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentSelectedTheme = (Theme_Enum)message.CurrentTheme;
			SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentThemeCardIdx = message.CurrentThemeCardIdx;

			List<LocalMultiPlayerInfo> players = message.PlayersInLocalLobby ?? new List<LocalMultiPlayerInfo>();
			for (int i = 0; i < m_lobbyItems.Count; ++i)
			{
				UNOLocalLobbyMenuItem menuItem = m_lobbyMenu.menuItems[i];
				LocalMultiPlayerInfo info = i < players.Count ? players[i] : null;
				LocalLobbyPlayer oldPlayer = menuItem.lobbyPlayer;

				if (oldPlayer != null && (info == null || oldPlayer.id != info.PlayerId))
				{
					playerLeave(i);
					oldPlayer = null;
				}

				if (info != null)
				{
					if (oldPlayer == null)
					{
						menuItem.lobbyPlayer = createLobbyPlayer(info);
						if (m_cardShadow != null)
						{
							m_cardShadow.SetActive(false);
						}
						m_lobbyItems[i].JoinLobby(menuItem, m_is2V2Mode, isAnotherTeam(i));
					}
					else
					{
						oldPlayer.isHost = info.IsHost;
						oldPlayer.name = info.PlayerDisplayName;
						m_lobbyItems[i].UpdateHostStatus();
					}
					m_lobbyItems[i].UpdateIsSelf();
				}
				else
				{
					m_lobbyItems[i].UpdatePlayerLobbyStatus();
				}
			}
		}

		/// <summary>
		/// The host leaving ends the lobby on the console; the phone leaves the screen too.
		/// </summary>
		private void onRecvLeaveLocalLobby(object _msg)
		{
			PL_MessageLeaveLocalLobby message = _msg as PL_MessageLeaveLocalLobby;
			if (message == null || message.LeavePlayer == null)
			{
				return;
			}

			for (int i = 0; i < m_lobbyMenu.menuItems.Count; ++i)
			{
				LocalLobbyPlayer player = m_lobbyMenu.menuItems[i].lobbyPlayer;
				if (player != null && player.id == message.LeavePlayer.PlayerId)
				{
					playerLeave(i);
					break;
				}
			}

			if (message.LeavePlayer.IsHost && MenuManager.Instance != null)
			{
				MenuManager.Instance.StartCoroutine(MenuManager.Instance.onBack(MenuManager.Instance.currentMenu));
			}
		}

		private void playerLeave(int _seatIndex)
		{
			UNOLocalLobbyMenuItem menuItem = m_lobbyMenu.menuItems[_seatIndex];
			m_lobbyItems[_seatIndex].PlayerLeave(IsPublicLobby, m_is2V2Mode && isAnotherTeam(_seatIndex));
			menuItem.lobbyPlayer = null;
			m_lobbyItems[_seatIndex].Init(menuItem, m_is2V2Mode, isAnotherTeam(_seatIndex));
		}

		private LocalLobbyPlayer createLobbyPlayer(LocalMultiPlayerInfo _info)
		{
			bool isReady = _info.PlayerId >= 0 && _info.PlayerId < PlayerDef.PLAYER_COUNT && SimpleSingleton<PlaylinkPlayerManager>.Instance.PlayerIsReady(_info.PlayerId);
			PlaylinkPlayerInfo playlinkInfo = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(_info.PlayerId);
			string avatar = playlinkInfo != null ? playlinkInfo.PlaylinkTexturePrefix + playlinkInfo.PlaylinkTextureIndex : string.Empty;

			LocalLobbyPlayer player = new LocalLobbyPlayer(
				_info.PlayerId,
				_info.PlayerDisplayName,
				_info.IsHost,
				avatar,
				isReady ? ELocalLobbyMenuState.PrivateReady : ELocalLobbyMenuState.PrivateWaiting,
				_info.IsRemote ? PlayerDef.PlayerType.Remote : PlayerDef.PlayerType.Human);
			// The seat shows the platform id the lobby player carries (a remote player's avatar is
			// looked up by it): a phone's own, none for anyone else.
			player.PlatformId.npOnlineID = playlinkInfo != null ? playlinkInfo.GetPlatformId() : string.Empty;
			return player;
		}

		/// <summary>
		/// In two against two, partners sit opposite each other; the seats of the other parity
		/// than this phone's own are the other team.
		/// </summary>
		private bool isAnotherTeam(int _seatIndex)
		{
			int selfUId = SimpleSingleton<NetworksManager>.Instance.SelfUId;
			for (int i = 0; i < m_lobbyMenu.menuItems.Count; ++i)
			{
				LocalLobbyPlayer player = m_lobbyMenu.menuItems[i].lobbyPlayer;
				if (player != null && player.id == selfUId)
				{
					return (i % 2) != (_seatIndex % 2);
				}
			}
			return false;
		}

		private void onRecvUnlockLobby(object _msg)
		{
			setPublicLobby();
		}

		private void setPublicLobby()
		{
			IsPublicLobby = true;
			foreach (LocalLobbyItem seat in m_lobbyItems)
			{
				seat.UpdatePlayerLobbyStatus();
			}
		}

		private void onReadyStatusChanged(EventBase _evt)
		{
			PlaylinkReadyStatusChangedEvent readyEvent = _evt as PlaylinkReadyStatusChangedEvent;
			if (readyEvent == null)
			{
				return;
			}

			for (int i = 0; i < m_lobbyMenu.menuItems.Count; ++i)
			{
				LocalLobbyPlayer player = m_lobbyMenu.menuItems[i].lobbyPlayer;
				if (player != null && player.id == readyEvent.PlayerUid)
				{
					m_lobbyItems[i].UpdateReady(readyEvent.ReadyStatus);
					break;
				}
			}
		}
		#endregion
	}
}
