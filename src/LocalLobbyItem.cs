/*
 * Drives one lobby slot's visuals. Init stores the menu item and 2v2 settings, and Start then
 * shows either a no-one slot or the player's details. Animation triggers are enum names prefixed
 * with public_ or private_, sometimes with a trailing _02 for the second team. Join, ready
 * toggling and leaving update the player's state, the status label, the team flag and the self
 * glow. The lobby's public/private mode and its action come from LocalLobbyCtrl.
 */
using UnityEngine;
using GallaNix;
using Valdemex.Util;

public class LocalLobbyItem : MonoBehaviour
{
	/// <summary>
	/// Member names become animator trigger suffixes through ToString, so renaming one changes the
	/// trigger string it fires.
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
		quitwithready,
	}

	public GameObject LobbyInfo = null;
	public GameObject LobbyStatus = null;
	public GameObject SelfGlow = null;
	public GameObject TeamFlag = null;

	private UNOLocalLobbyMenuItem menuItem = null;
	public UNOLocalLobbyMenuItem Data { get { return menuItem; } }

	private Animator _animator;
	public Animator anim
	{
		get
		{
			if (_animator == null)
			{
				_animator = transform.Find("Lobby_Item").GetComponent<Animator>();
			}
			return _animator;
		}
	}
	
	private const string frontPublic = "public_";
	private const string frontPrivate = "private_";
	private bool m_is2V2Mode = false;
	private bool m_isAnotherTeam = false;

	/// <summary>
	/// Init must run before Start, because both branches read menuItem; a slot without a player
	/// shows the no-one animation and its status text.
	/// </summary>
	void Start()
	{
		if (menuItem.lobbyPlayer == null) {
			LobbyInfo.SetActive(false);
			ShowNoOne();
			UpdatePlayerLobbyStatus();
		}
		else {
			ShowInitialize(m_is2V2Mode, m_isAnotherTeam);
		}
	}

	public void Init(UNOLocalLobbyMenuItem _data, bool _is2V2Mode, bool _isAnotherTeam) {
		menuItem = _data;
		m_is2V2Mode = _is2V2Mode;
		m_isAnotherTeam = _isAnotherTeam;
	}

	public void ShowInitialize(bool _is2V2Mode, bool _isAnotherTeam) {
		if (_is2V2Mode) {
			TeamFlag.transform.GetComponent<UISprite>().spriteName = _isAnotherTeam ? "Flag_Y_In-game" : "Flag_B_In-game";
		}

		TeamFlag.SetActive(_is2V2Mode);

		// The public prefix is used only in a public lobby, and not for the second team in 2v2;
		// for example, a public 2v2 lobby with _isAnotherTeam true fires private_initial.
		string strfront = LocalLobbyCtrl.Instance.IsPublicLobby && (!_is2V2Mode || !_isAnotherTeam) ? frontPublic : frontPrivate;
		anim.SetTrigger(strfront + ELobbyMenuItemAnimationTrigger.initial.ToString());

		ShowPlayerInformation();
		UpdatePlayerLobbyStatus();
	}

	void ShowPlayerInformation() 
	{
		playerDef = new PlayerDef();
		playerDef.Type = menuItem.lobbyPlayer.type;

		// While in Country Select scene, all of the avatar character are in center
		playerDef.Position = Deck_Enum.center;
		playerDef.PlayerActualName = menuItem.lobbyPlayer.name;
		// A playlink record, when found, supplies the uid and platform id, but the platform id is
		// then replaced by the lobby player's online id.
		PlaylinkPlayerInfo pl = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(menuItem.lobbyPlayer.id);
		if(pl!=null) {
			playerDef.PlayerUid = pl.Uid;
			playerDef.PlatformId = pl.PlatformId;
		}

		// 3DS 
		playerDef.PlatformId = menuItem.lobbyPlayer.PlatformId.npOnlineID;

		LobbyInfo.SetActive(true);

		// The id passed is the one just stored in playerDef, so the equality check in
		// updateDisplayInfo succeeds.
		updateDisplayInfo(playerDef.PlatformId, playerDef.PlayerActualName); // 3ds
		LobbyInfo.GetComponent<LocalLobbyItemInfo>().SetAvatar(playerDef);

		UpdateHostStatus();
	}

	/// <summary>
	/// Text appears only in a private lobby: an empty slot gets the invite tip when the lobby was
	/// created private, and an occupied slot gets the waiting tip while its player is waiting.
	/// Every other case clears the label.
	/// </summary>
	public void UpdatePlayerLobbyStatus() {
		string content = string.Empty;

		if (!LocalLobbyCtrl.Instance.IsPublicLobby)
		{
			if (menuItem.lobbyPlayer == null)
			{
				if (LocalLobbyCtrl.Instance.getLobbyAction() == LocalLobbyCtrl.ELocalLobbyAction.IsCreatedPrivate)
				{
					content = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_INVITE_FRIEND");
				}
			}
			else
			{

				if (menuItem.lobbyPlayer.state == LocalLobbyCtrl.ELocalLobbyMenuState.PrivateWaiting)
				{
					content = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_WAITING");
				}
			}
		}

		LobbyStatus.GetComponent<UILabel>().text = content;
	}

	public void ShowEmpty() {
		string strfront = LocalLobbyCtrl.Instance.IsPublicLobby ? frontPublic : frontPrivate;
		anim.SetTrigger(strfront + ELobbyMenuItemAnimationTrigger.empty.ToString());
	}

	public void ShowNoOne() {
		string strfront = LocalLobbyCtrl.Instance.IsPublicLobby ? frontPublic : frontPrivate;
		anim.SetTrigger(strfront + ELobbyMenuItemAnimationTrigger.initial_noone.ToString());
	}

	public void UpdateHostStatus()
	{
		LobbyInfo.GetComponent<LocalLobbyItemInfo>().SetType(Data.lobbyPlayer.isHost ? "UI_ONLINE_MENU_LOBBY_TIP_HOST" : string.Empty);	
	}

	public void UpdateIsSelf() {
		// The glow shows only for the slot whose player id matches this client's own network uid;
		// with no SelfGlow assigned, nothing happens.
		if (null != SelfGlow && Data.lobbyPlayer != null && Data.lobbyPlayer.id == SimpleSingleton<NetworksManager>.Instance.SelfUId) {
			SelfGlow.SetActive(true);
		}
		else if (null != SelfGlow) {
			SelfGlow.SetActive(false);
		}
	}

	public void JoinLobby(UNOLocalLobbyMenuItem _MenuItem, bool _is2V2Mode, bool _isAnotherTeam) {
		menuItem = _MenuItem;
		ShowPlayerInformation();
		UpdatePlayerLobbyStatus();
		if (_is2V2Mode) {
			TeamFlag.transform.GetComponent<UISprite>().spriteName = _isAnotherTeam ? "Flag_Y_In-game" : "Flag_B_In-game";
		}

		TeamFlag.SetActive(_is2V2Mode);
		// Joins always use the public prefix: a 2v2 second-team player fires public_join_02, any
		// other player public_join. The 2v2 fields stored by Init are not changed here.
		string animtrigger = frontPublic + ELobbyMenuItemAnimationTrigger.join.ToString() + (_is2V2Mode && _isAnotherTeam ? "_02" : string.Empty);
		anim.SetTrigger(animtrigger);
	}

	public void UpdateReady(bool _isReady)
	{
		// Both branches need a player in the slot; the state they set is what PlayerLeave later
		// reads to pick the quit animation.
		if (_isReady) {
			menuItem.lobbyPlayer.state = LocalLobbyCtrl.ELocalLobbyMenuState.PrivateReady;
			LobbyStatus.GetComponent<UILabel>().text = string.Empty;

			string animtrigger = frontPrivate + ELobbyMenuItemAnimationTrigger.ready.ToString();
			anim.SetTrigger(animtrigger);
		}

		else {
			menuItem.lobbyPlayer.state = LocalLobbyCtrl.ELocalLobbyMenuState.PrivateWaiting;
			LobbyStatus.GetComponent<UILabel>().text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_WAITING");
			string animtrigger = frontPrivate + ELobbyMenuItemAnimationTrigger.cancleready.ToString();
			anim.SetTrigger(animtrigger);
		}
	}

	public void PlayerLeave(bool _fromPublicLobby, bool _is2V2AnotherTeam)
	{
		// In a private lobby, a state other than ready or waiting keeps the bare quit trigger with
		// no prefix; a public leave from the second team fires public_quit_02.
		string trigger = ELobbyMenuItemAnimationTrigger.quit.ToString();
		if (_fromPublicLobby) {
			trigger = frontPublic + ELobbyMenuItemAnimationTrigger.quit.ToString() + (_is2V2AnotherTeam ? "_02" : string.Empty);
			TeamFlag.SetActive(false);
			LobbyInfo.SetActive(false);
		}
		else {
			if (Data.lobbyPlayer.state == LocalLobbyCtrl.ELocalLobbyMenuState.PrivateReady) {
				trigger = frontPrivate + ELobbyMenuItemAnimationTrigger.quitwithready.ToString();
			}
			else if (Data.lobbyPlayer.state == LocalLobbyCtrl.ELocalLobbyMenuState.PrivateWaiting) {
				trigger = frontPrivate + ELobbyMenuItemAnimationTrigger.quit.ToString();
			}
			// InvitingPlayer, Leaved
			LobbyStatus.GetComponent<UILabel>().text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_ONLINE_MENU_LOBBY_TIP_INVITE_FRIEND");
			LobbyInfo.SetActive(false);
		}

		anim.SetTrigger(trigger);
		if (null != SelfGlow) {
			SelfGlow.SetActive(false);
		}

		// After this, Data is null, so UpdateHostStatus, UpdateIsSelf, UpdateReady and a private
		// PlayerLeave need JoinLobby to set an item first.
		menuItem = null;
	}


	/// <summary>
	/// Unity also calls a MonoBehaviour method named Reset in the Editor when the component is
	/// added or reset.
	/// </summary>
	public void Reset()
	{
		if (menuItem != null) {
			menuItem = null;
		}
	}


	void OnDestroy()
	{
	}

	/**
	 * for 3ds
	 */
	private void updateDisplayInfo(string _onlineId, string _newName)
	{
		if (playerDef.PlatformId == _onlineId)
		{
			LobbyInfo.GetComponent<LocalLobbyItemInfo>().SetName(_newName);
		}
	}

	/// <summary>
	/// Rebuilt by each ShowPlayerInformation call and read by updateDisplayInfo.
	/// </summary>
	private PlayerDef playerDef;

}
