using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using GamepadInput;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{
	/// <summary>
	/// Online lobby screen, a custom screen of the menu: one seat card per place, filled from the
	/// lobby the console reports. Seats follow joins, leaves, ready changes and the unlock of a
	/// private lobby; the player card of a seated player can be asked for on the TV.
	/// </summary>
	public class LobbyMenuManager : MonoBehaviour
	{
		public enum ELobbyMenuState
		{
			PrivateWaiting,
			PrivateReady,
		}

		public enum ELobbyAction
		{
			IsPublic,
			IsCreatedPrivate,
			IsJoinedPrivate,
		}

		/// <summary>
		/// One seated player as the console describes them.
		/// </summary>
		public class LobbyPlayer
		{
			public string name;
			public bool isHost;
			public bool isSelf;
			public ELobbyMenuState state;
			public PlayerDef.PlayerType type;
			public int PlaylinkUid;
			public platformId_Orbis PlatformId;

			public LobbyPlayer(OnlinePlayerInfo _info)
			{
				name = _info.m_playerName;
				isHost = _info.Ishost;
				isSelf = _info.IsSelf;
				state = _info.IsReady ? ELobbyMenuState.PrivateReady : ELobbyMenuState.PrivateWaiting;
				type = _info.Type;
				PlaylinkUid = _info.PlayerPlaylinkUid;
				PlatformId = _info.PlatformId;
			}
		}

		public GameObject m_lobbyItemPrefab;
		public Transform m_lobbyItemRoot;

		private static LobbyMenuManager m_instance;
		public static LobbyMenuManager Instance
		{
			get { return m_instance; }
		}

		public bool IsPublicLobby { get; private set; }
		public bool IsPlayerCardPopUpExist { get; set; }
		public int CurrentClickedIndex { get; set; }
		/// <summary>
		/// Set while the console counts down to the match, when seats can no longer be inspected.
		/// </summary>
		public bool DisablePlayerCardClick { get; set; }

		private ELobbyAction m_lobbyAction = ELobbyAction.IsPublic;
		private UNOLobbyMenu m_lobbyMenu = new UNOLobbyMenu();
		private List<LobbyItem> m_lobbyItems = new List<LobbyItem>();
		private const float SeatTweenDuration = 0.2f;

		private void Awake()
		{
			m_instance = this;
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_JoinOnlineLobby, onRecvLobbyInfo);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_UpdateOnlineLobby, onRecvLobbyInfo);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_UnlockOnlineLobby, onRecvUnlockLobby);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_StartOnlineLobbyCountdown, onRecvStartCountdown);
			NetworksManager.Instance.AddMessageListener((UInt16)MessageId.InGame_ConsoleSend_CancelOnlineLobbyCountdown, onRecvCancelCountdown);
			EventManager.Instance.Subscribe(new PlaylinkReadyStatusChangedEvent(), onReadyStatusChanged);
		}

		/// <summary>
		/// All seats exist from the start, empty until the console fills them.
		/// </summary>
		private void Start()
		{
			int seatCount = (int)EOnlineSlotNumDefine.eMaxPlayerNum;
			List<TransformMetaData> layout = MenuManagerUtil.generateLobbyMenuItemOriginalInfo(seatCount);
			for (int i = 0; i < seatCount; ++i)
			{
				UNOLobbyMenuItem menuItem = new UNOLobbyMenuItem("Seat" + i, m_lobbyItemPrefab, null, string.Empty, (short)i, false, false, null);
				m_lobbyMenu.menuItems.Add(menuItem);

				GameObject seat = Instantiate(m_lobbyItemPrefab);
				seat.transform.SetParent(m_lobbyItemRoot, false);
				seat.transform.localPosition = layout[i].localPosition;
				seat.transform.localEulerAngles = layout[i].localEulerAngles;
				seat.transform.localScale = layout[i].localScale;

				LobbyItem lobbyItem = seat.GetComponent<LobbyItem>();
				lobbyItem.ItemIndex = i;
				lobbyItem.Init(menuItem);
				m_lobbyItems.Add(lobbyItem);
			}
		}

		private void OnDestroy()
		{
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_JoinOnlineLobby, onRecvLobbyInfo);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_UpdateOnlineLobby, onRecvLobbyInfo);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_UnlockOnlineLobby, onRecvUnlockLobby);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_StartOnlineLobbyCountdown, onRecvStartCountdown);
			NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.InGame_ConsoleSend_CancelOnlineLobbyCountdown, onRecvCancelCountdown);
			EventManager.Instance.Unsubscribe(new PlaylinkReadyStatusChangedEvent(), onReadyStatusChanged);
			if (m_instance == this)
			{
				m_instance = null;
			}
		}

		public ELobbyAction getLobbyAction()
		{
			return m_lobbyAction;
		}

		/// <summary>
		/// -1 when no seat holds that player.
		/// </summary>
		public int getLobbyItemIndexByPlayerUid(int _playerUid)
		{
			for (int i = 0; i < m_lobbyMenu.menuItems.Count; ++i)
			{
				LobbyPlayer player = m_lobbyMenu.menuItems[i].lobbyPlayer;
				if (player != null && player.PlaylinkUid == _playerUid)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Brings the tapped seat forward in the row of seats.
		/// </summary>
		public void HoverClickedItem(int _index)
		{
			if (_index < 0 || _index >= m_lobbyItems.Count)
			{
				return;
			}

			List<TransformMetaData> layout = MenuManagerUtil.generateLobbyMenuItemInfo(m_lobbyItems.Count, _index);
			for (int i = 0; i < m_lobbyItems.Count; ++i)
			{
				GameObject seat = m_lobbyItems[i].gameObject;
				seat.transform.localEulerAngles = layout[i].localEulerAngles;
				TweenPosition.Begin(seat, SeatTweenDuration, layout[i].localPosition);
				TweenScale.Begin(seat, SeatTweenDuration, layout[i].localScale);
			}
		}

		/// <summary>
		/// Buttons of the lobby: Back leaves it, Next switches this player's ready state, and
		/// UnlockLobby opens a private lobby to everyone. Returns the sync number of the message
		/// sent to the console, or -1.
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
		/// Seats are filled in order, leaving out the places the console reports empty. A seat that
		/// changes hands plays the leave and join of the two players.
		/// </summary>
		private void onRecvLobbyInfo(object _msg)
		{
			ConsoleSelfJoinOnlineLobby lobbyInfo = _msg as ConsoleSelfJoinOnlineLobby;
			if (lobbyInfo == null || m_lobbyItems.Count == 0)
			{
				return;
			}

			IsPublicLobby = lobbyInfo.isPublic;
			m_lobbyAction = lobbyInfo.isPublic ? ELobbyAction.IsPublic : (lobbyInfo.isCreate ? ELobbyAction.IsCreatedPrivate : ELobbyAction.IsJoinedPrivate);
			LobbyMenuGlobalConfig.LobbyMode = (LobbyMenuGlobalConfig.ELobbyMode)lobbyInfo.LobbyMode;
			LobbyMenuGlobalConfig.MatchMode = (LobbyMenuGlobalConfig.EMatchMode)lobbyInfo.MatchMode;

			List<OnlinePlayerInfo> players = lobbyInfo.playerList;
			int nextPlayer = 0;
			int selfSeat = -1;
			LobbyPlayer[] seatPlayers = new LobbyPlayer[m_lobbyItems.Count];
			for (int i = 0; i < seatPlayers.Length; ++i)
			{
				if (!lobbyInfo.EmptyLobbyItem.Contains(i) && nextPlayer < players.Count)
				{
					seatPlayers[i] = new LobbyPlayer(players[nextPlayer++]);
					if (seatPlayers[i].isSelf)
					{
						selfSeat = i;
					}
				}
			}

			for (int i = 0; i < seatPlayers.Length; ++i)
			{
				UNOLobbyMenuItem menuItem = m_lobbyMenu.menuItems[i];
				LobbyPlayer oldPlayer = menuItem.lobbyPlayer;
				LobbyPlayer newPlayer = seatPlayers[i];
				LobbyItem seat = m_lobbyItems[i];

				if (oldPlayer != null && (newPlayer == null || oldPlayer.PlaylinkUid != newPlayer.PlaylinkUid))
				{
					seat.PlayerLeave(IsPublicLobby);
					menuItem.lobbyPlayer = null;
					seat.Init(menuItem);
					oldPlayer = null;
				}

				if (newPlayer != null)
				{
					menuItem.lobbyPlayer = newPlayer;
					if (oldPlayer == null)
					{
						seat.JoinLobby(menuItem);
					}
					else
					{
						seat.UpdateHostStatus();
						seat.UpdatePlayerLobbyStatus();
					}
					seat.UpdateReady(newPlayer.state == ELobbyMenuState.PrivateReady);
					// Partners sit opposite each other, so a seat of the other parity is the other
					// team.
					seat.UpdateTeamFlag(selfSeat >= 0 && (i % 2) != (selfSeat % 2));
				}
				else
				{
					seat.UpdatePlayerLobbyStatus();
				}
			}
		}

		private void onRecvUnlockLobby(object _msg)
		{
			setPublicLobby();
		}

		private void setPublicLobby()
		{
			IsPublicLobby = true;
			m_lobbyAction = ELobbyAction.IsPublic;
			foreach (LobbyItem seat in m_lobbyItems)
			{
				seat.UpdatePlayerLobbyStatus();
			}
		}

		private void onRecvStartCountdown(object _msg)
		{
			DisablePlayerCardClick = true;
		}

		private void onRecvCancelCountdown(object _msg)
		{
			DisablePlayerCardClick = false;
		}

		private void onReadyStatusChanged(EventBase _evt)
		{
			PlaylinkReadyStatusChangedEvent readyEvent = _evt as PlaylinkReadyStatusChangedEvent;
			if (readyEvent == null)
			{
				return;
			}

			int index = getLobbyItemIndexByPlayerUid(readyEvent.PlayerUid);
			if (index >= 0)
			{
				m_lobbyItems[index].UpdateReady(readyEvent.ReadyStatus);
			}
		}
		#endregion
	}
}
