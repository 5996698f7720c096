/*
 * Connects the game scene to the network layer for a networked card match, in both directions. On
 * Awake the component caches the GameManager on its own GameObject and registers one handler per
 * console message ID with the NetworksManager singleton. OnDestroy removes that same set of
 * handlers. Incoming handlers cast the untyped message body to the type they expect and, when both
 * the cast result and the cached GameManager are non-null, pass its fields on to GameManager.
 * Outgoing methods build request objects and send them under mobile hub IDs; those that take a
 * Player send only when that player is the main player.
 */
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;
using UIFramework;
using System.Collections.Generic;

namespace GallaNix
{
	public class GameMessageManager : MonoBehaviour
	{
		/// <summary>
		/// Set once in Awake from this same GameObject. Nearly every handler checks it for null
		/// first, so if no GameManager sits beside this component, those messages are dropped
		/// without error.
		/// </summary>
		private GameManager  m_gameManager;

		/// <summary>
		/// Finds the object tagged "GameScene", then its direct child named "GameManager"
		/// (Transform.Find with a plain name looks only at direct children), and returns the
		/// GameMessageManager on that child. It returns null when the tag or the child is missing,
		/// and GetComponent also gives null if the child lacks this component. Each call repeats
		/// the tag search up to four times, so the cost grows with scene size.
		/// </summary>
		public static GameMessageManager Instance()
		{
			// The checks are chained with || so that each lookup runs only after the one before it
			// has succeeded; reading .transform or calling Find on a null result would throw.
			if(null == GameObject.FindGameObjectWithTag("GameScene") || 
			   null == GameObject.FindGameObjectWithTag("GameScene").transform || 
			   null == GameObject.FindGameObjectWithTag("GameScene").transform.Find("GameManager")){
				return null;
			}

			GameObject obj = GameObject.FindGameObjectWithTag("GameScene").transform.Find ("GameManager").gameObject;
			
			if(null == obj){
				return null;
			}
			
			return obj.GetComponent<GameMessageManager>();
		}

		/// <summary>
		/// Every ConsoleHubID value is cast to byte because AddMessageListener keys its handlers by
		/// a byte ID. Each handler is wrapped in a new HandleMessage delegate. OnDestroy must later
		/// remove exactly the same ID and method pairs.
		/// </summary>
		void Awake()
		{
			// If no GameManager is on this object, the field stays null. Every handler that uses
			// it then becomes a no-op, but the handlers that never read it still act.
			m_gameManager = this.gameObject.GetComponent<GameManager>();
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleEnterGame, new NetworksManager.HandleMessage(onEnterGameResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleRestoreDropIn, new NetworksManager.HandleMessage(onDropInRestore));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleDropInComplete, new NetworksManager.HandleMessage(onDropInComplete));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleReorder, new NetworksManager.HandleMessage(onReorderResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleDeckCard, new NetworksManager.HandleMessage(onDeckCardResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleDealCard, new NetworksManager.HandleMessage(onDealCardResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleDrawCard, new NetworksManager.HandleMessage(onDrawCardResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePlayerTurn, new NetworksManager.HandleMessage(onPlayerTurnResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePunishDrawCard, new NetworksManager.HandleMessage(onPunishDrawCard));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleTurnTransition, new NetworksManager.HandleMessage(onTurnTransitionResponse));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleTutorialPlayableCards, new NetworksManager.HandleMessage(onTutorialPlayableCards));
			
			
			// The same NetworksManager instance serves the whole app, so these registrations live
			// beyond this scene unless OnDestroy removes them.
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleNextOperation, new NetworksManager.HandleMessage(onNextOperation));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleStartMatch, new NetworksManager.HandleMessage(onStartMatch));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleEndMatch, new NetworksManager.HandleMessage(onEndMatch));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleChooseWild, new NetworksManager.HandleMessage(onChooseWild));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleChooseWildResult, new NetworksManager.HandleMessage(onChooseWildResult));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleChallengeDraw4Card, new NetworksManager.HandleMessage(onChallengeDraw4Card));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleSwapHandCards, new NetworksManager.HandleMessage(onSwapHandCards));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleChooseSeven, new NetworksManager.HandleMessage(onChooseSeven));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleChooseSevenResult, new NetworksManager.HandleMessage(onChooseSevenResult));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePlayCard, new NetworksManager.HandleMessage(onPlayCard));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePlayCardResult, new NetworksManager.HandleMessage(onPlayCardResult));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleCollaboratePlayerCards, new NetworksManager.HandleMessage(onCollaboratePlayerCards));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleShowGameOption, new NetworksManager.HandleMessage(onShowGameOption));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePlayOrKeep, new NetworksManager.HandleMessage(onPlayOrKeep));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleCurrentTurnPlayer, new NetworksManager.HandleMessage(onCurrentTurnPlayer));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleRefreshPlayerInfo, new NetworksManager.HandleMessage(onRefreshPlayerInfo));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleSyncCallUNOStatus, new NetworksManager.HandleMessage(onSyncCallUNOStatus));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleThemeCardResult, new NetworksManager.HandleMessage(onThemeCardResult));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleThemeCardEffects, new NetworksManager.HandleMessage(onThemeCardEffect));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleShowRaymanEscape, new NetworksManager.HandleMessage(onRaymanEscape));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleSyncCardDeckStatus, new NetworksManager.HandleMessage(onSyncCardDeckStatus));
			// The store and quit handlers registered from here on do not all depend on
			// m_gameManager. For example, the store handler only closes popups.
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsolePayLinkStore, new NetworksManager.HandleMessage(OnStorePaySucess));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleQuitToMenu, new NetworksManager.HandleMessage(onQuitToMenu));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleQuitToTitleScreen, new NetworksManager.HandleMessage(OnRecvQuitToTitleScreen));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eRoundStart, new NetworksManager.HandleMessage(OnRoundStart));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eRoundEnd, new NetworksManager.HandleMessage(OnRoundEnd));
			SimpleSingleton<NetworksManager>.Instance.AddMessageListener( (byte)ConsoleHubID.eConsoleKicked, new NetworksManager.HandleMessage(OnKicked));
		}
		
		/// <summary>
		/// Each removal builds a new delegate rather than reusing the one from Awake. C# delegates
		/// compare equal when their target and method match, so these still match the registered
		/// ones. The list must mirror Awake entry for entry; an ID added there but missing here
		/// would keep a handler bound to a destroyed component.
		/// </summary>
		void OnDestroy()
		{
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleEnterGame, new NetworksManager.HandleMessage(onEnterGameResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleRestoreDropIn, new NetworksManager.HandleMessage(onDropInRestore));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleDropInComplete, new NetworksManager.HandleMessage(onDropInComplete));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleReorder, new NetworksManager.HandleMessage(onReorderResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleDeckCard, new NetworksManager.HandleMessage(onDeckCardResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleDealCard, new NetworksManager.HandleMessage(onDealCardResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleDrawCard, new NetworksManager.HandleMessage(onDrawCardResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePlayerTurn, new NetworksManager.HandleMessage(onPlayerTurnResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePunishDrawCard, new NetworksManager.HandleMessage(onPunishDrawCard));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleTurnTransition, new NetworksManager.HandleMessage(onTurnTransitionResponse));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleTutorialPlayableCards, new NetworksManager.HandleMessage(onTutorialPlayableCards));
			
			
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleNextOperation, new NetworksManager.HandleMessage(onNextOperation));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleStartMatch, new NetworksManager.HandleMessage(onStartMatch));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleEndMatch, new NetworksManager.HandleMessage(onEndMatch));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleChooseWild, new NetworksManager.HandleMessage(onChooseWild));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleChooseWildResult, new NetworksManager.HandleMessage(onChooseWildResult));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleChallengeDraw4Card, new NetworksManager.HandleMessage(onChallengeDraw4Card));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleSwapHandCards, new NetworksManager.HandleMessage(onSwapHandCards));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleChooseSeven, new NetworksManager.HandleMessage(onChooseSeven));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleChooseSevenResult, new NetworksManager.HandleMessage(onChooseSevenResult));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePlayCard, new NetworksManager.HandleMessage(onPlayCard));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePlayCardResult, new NetworksManager.HandleMessage(onPlayCardResult));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleCollaboratePlayerCards, new NetworksManager.HandleMessage(onCollaboratePlayerCards));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleShowGameOption, new NetworksManager.HandleMessage(onShowGameOption));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePlayOrKeep, new NetworksManager.HandleMessage(onPlayOrKeep));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleCurrentTurnPlayer, new NetworksManager.HandleMessage(onCurrentTurnPlayer));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleRefreshPlayerInfo, new NetworksManager.HandleMessage(onRefreshPlayerInfo));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleSyncCallUNOStatus, new NetworksManager.HandleMessage(onSyncCallUNOStatus));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleThemeCardResult, new NetworksManager.HandleMessage(onThemeCardResult));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleThemeCardEffects, new NetworksManager.HandleMessage(onThemeCardEffect));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleShowRaymanEscape, new NetworksManager.HandleMessage(onRaymanEscape));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleSyncCardDeckStatus, new NetworksManager.HandleMessage(onSyncCardDeckStatus));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsolePayLinkStore, new NetworksManager.HandleMessage(OnStorePaySucess));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleQuitToMenu, new NetworksManager.HandleMessage(onQuitToMenu));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleQuitToTitleScreen, new NetworksManager.HandleMessage(OnRecvQuitToTitleScreen));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eRoundStart, new NetworksManager.HandleMessage(OnRoundStart));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eRoundEnd, new NetworksManager.HandleMessage(OnRoundEnd));
			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener( (byte)ConsoleHubID.eConsoleKicked, new NetworksManager.HandleMessage(OnKicked));
		}

		public void LoadingGameReady()
		{
			// The request carries no body, so the message ID alone is the whole signal.
			Debug.Log("LoadingGameReady");

			SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameReady, null);
		}

		public void DropInLoadingReady()
		{
			Debug.Log("DropInLoadingReady");

			// Unlike LoadingGameReady, this sends an empty MobileDropInLoaded object instead of
			// null.
			SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileDropInLoaded, new MobileDropInLoaded());
		}

		/// <summary>
		/// There is no main-player check here, so the request is sent whenever this is called.
		/// </summary>
		public void EnterGameRequest()
		{
			MobileEnterGame obj = new MobileEnterGame();
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData( PlaylinkHubID.eMobileEnterGame, obj);
			}
		}

		/// <summary>
		/// This gate decides whether a Player-based request goes out: only a player whose
		/// IsMainPlayer is true may send, and calls made for any other player silently do nothing.
		/// A null _player throws NullReferenceException when IsMainPlayer is read.
		/// </summary>
		private bool isPlayerCanSendMessage(Player _player)
		{
			if(_player.IsMainPlayer){
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// The card is identified by its index byte (IndexOfGuid), not by a card object. The same
		/// byte form is used by JumpIn and by the stacking methods.
		/// </summary>
		public void PlayCard(Player _player, byte _indexOfGuid)
		{
			if(isPlayerCanSendMessage(_player)){
				MobilePlayCard obj = new MobilePlayCard();
				if(null != obj){
					obj.IndexOfGuid = _indexOfGuid;
					SimpleSingleton<NetworksManager>.Instance.SendData( PlaylinkHubID.eMobilePlayCard, obj);
				}
			}
		}

		public void ChooseDrawCard(Player _player)
		{
			if(isPlayerCanSendMessage(_player)){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileDrawCard, null);
			}
		}

		/// <summary>
		/// ChooseWild and ChooseJoker send the same message ID with the same body type and differ
		/// only in WildType. onChooseWildResult switches on that same WildType to route the answer.
		/// </summary>
		public void ChooseWild(Player _player, COLORS _color)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChooseWild obj = new MobileChooseWild();
				if(null != obj){
					// The COLORS value is narrowed to a byte for the wire.
					obj.Color = (byte)_color;
					obj.Type = WildType.eWild;
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChooseWild, obj);
				}
			}
		}

		public void ChooseJoker(Player _player, COLORS _color)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChooseWild obj = new MobileChooseWild();
				if(null != obj){
					obj.Color = (byte)_color;
					obj.Type = WildType.eJoker;
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChooseWild, obj);
				}
			}
		}

		/// <summary>
		/// The four challenge or stack senders below all use eMobileChallengeDraw4 and differ in
		/// StackOrChallengeType. This one and Draw4Challenge pass a fixed 255 as the card index,
		/// the same value the stack methods use by default when no index is given.
		/// </summary>
		public void ChallengeDraw4Only(Player _player, bool _isPlayOrChallenge)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChallengeDraw4 obj = new MobileChallengeDraw4(StackOrChallengeType.eChallengeDraw4Only, _isPlayOrChallenge, 255);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChallengeDraw4, obj);
				}
			}
		}

		/// <summary>
		/// Identical to ChallengeDraw4Only apart from the eDraw4Challenge type.
		/// </summary>
		public void Draw4Challenge(Player _player, bool _isPlayOrChallenge)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChallengeDraw4 obj = new MobileChallengeDraw4(StackOrChallengeType.eDraw4Challenge, _isPlayOrChallenge, 255);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChallengeDraw4, obj);
				}
			}
		}

		/// <summary>
		/// Unlike the other senders of this message, the play-or-keep flag is always true here;
		/// only the index comes from the caller, with 255 by default.
		/// </summary>
		public void Draw4Stack(Player _player, byte _indexOfGuid = 255)
		{
			if(isPlayerCanSendMessage(_player)){
				CardDef card = new CardDef(_indexOfGuid, 0, false);
				MobileChallengeDraw4 obj = new MobileChallengeDraw4(StackOrChallengeType.eDraw4Stack, true, _indexOfGuid);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChallengeDraw4, obj);
				}
			}
		}

		/// <summary>
		/// This goes through the same eMobileChallengeDraw4 ID as the draw-4 requests, with
		/// eStackDraw2Only telling them apart.
		/// </summary>
		public void StackDraw2Only(Player _player, bool _playOrKeep, byte _indexOfGuid = 255)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChallengeDraw4 obj = new MobileChallengeDraw4(StackOrChallengeType.eStackDraw2Only, _playOrKeep, _indexOfGuid);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChallengeDraw4, obj);
				}
			}
		}

		/// <summary>
		/// Same as StackDraw2Only except for the eStackDraw4Only type.
		/// </summary>
		public void StackDraw4Only(Player _player, bool _playOrKeep, byte _indexOfGuid = 255)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChallengeDraw4 obj = new MobileChallengeDraw4(StackOrChallengeType.eStackDraw4Only, _playOrKeep, _indexOfGuid);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChallengeDraw4, obj);
				}
			}
		}

		/// <summary>
		/// Unlike the other requests, the body includes the sender's seat, cast from
		/// Player.Position to a byte. The two variants below differ only in PLAY_OR_KEEP_TYPE.
		/// Incoming play-or-keep messages arrive as the same BothSidePlayOrKeep type in
		/// onPlayOrKeep.
		/// </summary>
		public void PlayOrKeep(Player _player, bool _isPlayOrKeep)
		{
			if(isPlayerCanSendMessage(_player)){
				BothSidePlayOrKeep obj = new BothSidePlayOrKeep((byte)_player.Position, _isPlayOrKeep, PLAY_OR_KEEP_TYPE.eNormal);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobilePlayOrKeep, obj);
				}
			}
		}

		/// <summary>
		/// Same message as PlayOrKeep, tagged eRabbidsWildBlueYonder.
		/// </summary>
		public void PlayOrKeepRabbidsWildBlueYonder(Player _player, bool _isPlayOrKeep)
		{
			if(isPlayerCanSendMessage(_player)){
				BothSidePlayOrKeep obj = new BothSidePlayOrKeep((byte)_player.Position, _isPlayOrKeep, PLAY_OR_KEEP_TYPE.eRabbidsWildBlueYonder);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobilePlayOrKeep, obj);
				}
			}
		}

		/// <summary>
		/// Same message as PlayOrKeep, tagged eRaymanPunchingThings.
		/// </summary>
		public void PlayOrKeepRaymanPunchingThings(Player _player, bool _isPlayOrKeep)
		{
			if(isPlayerCanSendMessage(_player)){
				BothSidePlayOrKeep obj = new BothSidePlayOrKeep((byte)_player.Position, _isPlayOrKeep, PLAY_OR_KEEP_TYPE.eRaymanPunchingThings);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobilePlayOrKeep, obj);
				}
			}
		}

		/// <summary>
		/// CallUno, ChallengeUno and JumpIn share eMobileTurnTransition, and TransitionOp selects
		/// the action. The second argument is a card index, fixed at 0 for the call and challenge
		/// actions. onTurnTransitionResponse switches on the same TransitionOp values.
		/// </summary>
		public void CallUno(Player _player)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileTurnTransition obj = new MobileTurnTransition(TransitionOp.eCallUno, 0);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileTurnTransition, obj);
				}
			}
		}
		
		public void ChallengeUno(Player _player)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileTurnTransition obj = new MobileTurnTransition(TransitionOp.eChallengeUno, 0);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileTurnTransition, obj);
				}
			}
		}

		/// <summary>
		/// Only this turn-transition action carries a real card index, chosen by the caller.
		/// </summary>
		public void JumpIn(Player _player, byte _indexOfGuid)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileTurnTransition obj = new MobileTurnTransition(TransitionOp.eJumpin, _indexOfGuid);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileTurnTransition, obj);
				}
			}
		}

		/// <summary>
		/// Sends the seat the main player picked, as a Deck_Enum.
		/// </summary>
		public void ChooseSeven(Player _player, Deck_Enum _position)
		{
			if(isPlayerCanSendMessage(_player)){
				MobileChooseSeven obj = new MobileChooseSeven(_position);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileChooseSeven, obj);
				}
			}
		}

		/// <summary>
		/// Like ChooseSeven, this sends a chosen seat, but in a BothSideRaymanEscape body under its
		/// own message ID.
		/// </summary>
		public void ChooseRaymanEscape(Player _player, Deck_Enum _position)
		{
			if(isPlayerCanSendMessage(_player)){
				BothSideRaymanEscape obj = new BothSideRaymanEscape(_position);
				if(null != obj){
					SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileRaymanEscape, obj);
				}
			}
		}

		/// <summary>
		/// Has no player parameter and no gate, and sends no body.
		/// </summary>
		public void ShowGameOption()
		{
			SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileShowGameOption, null);
		}

		/// <summary>
		/// The option actions from here through EndGame all send eMobileGameOptionHandle and differ
		/// only in the GameOptionHandle value. None of them checks for the main player.
		/// </summary>
		public void ResumeGame()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eResume);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		public void ShowValdemexClub()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eValdemexClub);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		public void ShowOptions()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eOptions);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		public void RestartGame()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eRestart);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		/// <summary>
		/// Also called from OnKicked, so a kick sends the same quit request as the menu does.
		/// </summary>
		public void QuitGame()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eQuit);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		public void EndGame()
		{
			BothSideGameOptionHandle obj = new BothSideGameOptionHandle(GameOptionHandle.eEndMatch);
			if(null != obj){
				SimpleSingleton<NetworksManager>.Instance.SendData(PlaylinkHubID.eMobileGameOptionHandle, obj);
			}
		}

		#region Game hub respond
		/// <summary>
		/// Each handler follows the same pattern: check m_gameManager, convert the body with "as"
		/// (which gives null rather than throwing on a wrong type), then forward. A message with an
		/// unexpected body type is ignored.
		/// </summary>
		private void onEnterGameResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleEnterGame obj = _body as ConsoleEnterGame;
				if(null != obj){
					m_gameManager.EnterGameSuccess(obj);
				}
			}
		}

		/// <summary>
		/// Both drop-in handlers expect a ConsoleRestoreDropIn body; they differ only in which
		/// GameManager method receives it.
		/// </summary>
		private void onDropInComplete(object _body)
		{
			if(null != m_gameManager){
				ConsoleRestoreDropIn obj = _body as ConsoleRestoreDropIn;
				if(null != obj){
					m_gameManager.DropInGameComplete(obj);
				}
			}
		}

		private void onDropInRestore(object _body)
		{
			if(null != m_gameManager){
				ConsoleRestoreDropIn obj = _body as ConsoleRestoreDropIn;
				if(null != obj){
					m_gameManager.DropInGameRestore(obj);
				}
			}
		}


		/// <summary>
		/// The order matters. Player types are reset before the new player infos are loaded, and
		/// the main player is set before the partner. The Player returned by SetMainPlayer is then
		/// shown. Finally two hands are dealt: this player's Cards with MyDealIndex at Position,
		/// and the partner's cards with PartnerPlayerDealIndex at PartnerPlayerPosition.
		/// </summary>
		private void onReorderResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleReorder obj = _body as ConsoleReorder;
				if(null != obj){
					m_gameManager.ResetAllPlayersType();
					m_gameManager.InitPlayerInfos(obj.PlayerInfos);
					Player mainPlayer = m_gameManager.SetMainPlayer((Deck_Enum)obj.Position);
					m_gameManager.SetPartnerPlayer((Deck_Enum)obj.PartnerPlayerPosition);
					m_gameManager.ShowMainPlayerInfo(mainPlayer);
					
					m_gameManager.StartDealCard(obj.Cards, obj.MyDealIndex, (Deck_Enum)obj.Position);
					m_gameManager.StartDealCard(obj.PartnerPlayerCards, obj.PartnerPlayerDealIndex, (Deck_Enum)obj.PartnerPlayerPosition);
				}
			}
		}

		private void onDealCardResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleDealCard obj = _body as ConsoleDealCard;
				if(null != obj){
				}
			}
		}

		/// <summary>
		/// All draw details, including the isTeaser flag, are forwarded unchanged, with Position
		/// cast to Deck_Enum.
		/// </summary>
		private void onDrawCardResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleDrawCard obj = _body as ConsoleDrawCard;
				if(null != obj){
					m_gameManager.DrawCard((Deck_Enum)obj.Position, obj.CardStatus, obj.IndexOfGuid, obj.CardGUID, obj.isTeaser);
				}
			}
		}

		private void onDeckCardResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleDeckCard obj = _body as ConsoleDeckCard;
				if(null != obj){
				}
			}
		}

		/// <summary>
		/// Punishment selects the reaction for the seat in TurnPlayerPosition. eDraw and
		/// eDefendWildBlueYonder cause no call here. eSkip and eNoCardSkip both force a skip,
		/// passing true and false respectively. The stacking and challenge choices each open their
		/// own prompt. Any other value falls to default, which enables normal play.
		/// </summary>
		private void onPlayerTurnResponse(object _body)
		{
			if(null != m_gameManager){
				ConsolePlayerTurn obj = _body as ConsolePlayerTurn;
				if(null != obj){
					switch(obj.Punishment){
					case Punish.eDraw:
						break;
					case Punish.eSkip:
						m_gameManager.ForceSkip((Deck_Enum)obj.TurnPlayerPosition, true);
						break;
					case Punish.eNoCardSkip:
						m_gameManager.ForceSkip((Deck_Enum)obj.TurnPlayerPosition, false);
						break;
					case Punish.eDefendWildBlueYonder:
						break;
					case Punish.eStackDraw2Select:
						m_gameManager.SetCanStackingDraw2((Deck_Enum)obj.TurnPlayerPosition);
						break;
					case Punish.eStackDraw4Select:
						// The challenge prompts also receive ChallengeDraw4Color from the message.
						m_gameManager.ShowChallengeAndStackingDraw4((Deck_Enum)obj.TurnPlayerPosition, obj.ChallengeDraw4Color);
						break;
					case Punish.eStackFreeDraw4Select:
						m_gameManager.SetCanFreeStackingDraw4((Deck_Enum)obj.TurnPlayerPosition);
						break;
					case Punish.eChallengeDraw4Select:
						m_gameManager.ShowChallengeDraw4((Deck_Enum)obj.TurnPlayerPosition, obj.ChallengeDraw4Color);
						break;
					default:
						// Passes the last played card's color, cast from a byte to COLORS,
						// together with the set of playable card indexes built below.
						m_gameManager.SetPlayerCanPlayCard((Deck_Enum)obj.TurnPlayerPosition, (COLORS)obj.LastPlayedCardColor, 
						                                   GameMessageManager.MakePlayCardRuleDic(obj.IndexOfGuids, obj.Playable));
						break;
					}
				}
			}
		}

		/// <summary>
		/// Pairs the two lists by position and keeps only the indexes whose flag is true; the
		/// stored value is always true. Example: indexes [3, 7, 9] with flags [true, false, true]
		/// give {3: true, 9: true}. If either list is null or their counts differ, the result is an
		/// empty dictionary, so no card is marked playable. An index that appears twice with true
		/// makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public static Dictionary<byte, bool> MakePlayCardRuleDic(List<byte> _indexOfGuids, List<bool> _playable)
		{
			Dictionary<byte, bool> dic = new Dictionary<byte, bool>();
			if(null != _indexOfGuids && null != _playable && _indexOfGuids.Count == _playable.Count){
				int count = _indexOfGuids.Count;
				for(int i = 0; i < count; i++){
					if(_playable[i]){
						dic.Add(_indexOfGuids[i], true);
					}
				}
			}

			return dic;
		}

		/// <summary>
		/// Forwards the seat and the penalty cards it must draw.
		/// </summary>
		private void onPunishDrawCard(object _body)
		{
			if(null != m_gameManager){
				ConsolePlayerPunishDrawCards obj = _body as ConsolePlayerPunishDrawCards;
				if(null != obj){
					m_gameManager.PunishDrawCard((Deck_Enum)obj.Position, obj.PunishCards);
				}
			}
		}

		/// <summary>
		/// Enabled decides between showing and hiding each prompt. For jump-in it is passed
		/// straight through as the flag for that card index. Op values other than these three are
		/// ignored.
		/// </summary>
		private void onTurnTransitionResponse(object _body)
		{
			if(null != m_gameManager){
				ConsoleTurnTransition obj = _body as ConsoleTurnTransition;
				if(null != obj){
					switch(obj.Op){
					case TransitionOp.eCallUno:
						if(obj.Enabled){
							m_gameManager.ShowCallUno();
						} else {
							m_gameManager.HideCallUno(false, false);
						}
						break;
					case TransitionOp.eChallengeUno:
						if(obj.Enabled){
							m_gameManager.ShowChallengeUno();
						} else {
							m_gameManager.HideChallengeUno(false);
						}
						break;
					case TransitionOp.eJumpin:
						if(obj.Enabled){
							m_gameManager.SetCanJumpIn(obj.IndexOfGuid, true);
						} else {
							m_gameManager.SetCanJumpIn(obj.IndexOfGuid, false);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other handlers, this does not stop when m_gameManager is null. The choice
		/// cards are stored only if it exists, but the tutorial step still runs. Example: curStep 3
		/// shows step 3 after obj.delay; curStep 9 opens the score popup through
		/// GameManager.GetInstance() rather than the cached field; curStep -1 does nothing.
		/// </summary>
		private void onTutorialPlayableCards(object _body)
		{
			PL_MessageTutorialStep obj = _body as PL_MessageTutorialStep;
			if(null != obj){
				if( null != m_gameManager )
				{
					m_gameManager.m_choice = obj.choiceCards;
				}
				if( obj.curStep != 9 && obj.curStep != -1 )
				{
					TutorialUIManager.Instance.ShowTutorialWithDelay( obj.curStep, false, obj.delay );
				}
				else if( obj.curStep == 9 )
				{
					GameManager.GetInstance().ShowCardScorePopup();
				}
			}
		}

		private void onNextOperation(object _body)
		{
			if(null != m_gameManager){
				ConsoleNextOperation obj = _body as ConsoleNextOperation;
				if(null != obj){
				}
			}
		}
		
		/// <summary>
		/// Performs the same setup as onReorderResponse but without resetting player types first or
		/// dealing cards, then starts the match.
		/// </summary>
		private void onStartMatch(object _body)
		{
			if(null != m_gameManager){
				ConsoleStartMatch obj = _body as ConsoleStartMatch;
				if(null != obj){
					m_gameManager.InitPlayerInfos(obj.PlayerInfos);
					Player mainPlayer = m_gameManager.SetMainPlayer((Deck_Enum)obj.Position);
					m_gameManager.SetPartnerPlayer((Deck_Enum)obj.PartnerPlayerPosition);
					m_gameManager.ShowMainPlayerInfo(mainPlayer);
					m_gameManager.StartMatch();
				}
			}
		}
		
		private void onEndMatch(object _body)
		{
			if(null != m_gameManager){
				ConsoleEndMatch obj = _body as ConsoleEndMatch;
				if(null != obj){
				}
			}
		}
		
		/// <summary>
		/// Only the wild type from the message is passed on; no color is chosen here.
		/// </summary>
		private void onChooseWild(object _body)
		{
			if(null != m_gameManager){
				ConsoleChooseWild obj = _body as ConsoleChooseWild;
				if(null != obj){
					m_gameManager.ChooseWild(obj.Type);
				}
			}
		}

		/// <summary>
		/// The result's WildType picks between the wild and joker outcome paths, each given the
		/// chosen color cast to COLORS. Other types are ignored.
		/// </summary>
		private void onChooseWildResult(object _body)
		{
			if(null != m_gameManager){
				ConsoleChooseWildResult obj = _body as ConsoleChooseWildResult;
				if(null != obj){
					switch(obj.Type){
					case WildType.eWild:
						m_gameManager.ChooseWildResult((COLORS)obj.Color);
						break;
					case WildType.eJoker:
						m_gameManager.ChooseJokerResult((COLORS)obj.Color);
						break;
					}
				}
			}
		}

		private void onChallengeDraw4Card(object _body)
		{
			if(null != m_gameManager){
				ConsoleChallengeDraw4Card obj = _body as ConsoleChallengeDraw4Card;
				if(null != obj){
					// The whole message object is handed over, not selected fields.
					m_gameManager.ShowChallengeDraw4Card(obj);
				}
			}
		}

		private void onSwapHandCards(object _body)
		{
			if(null != m_gameManager){
				ConsoleSwapHandCards obj = _body as ConsoleSwapHandCards;
				if(null != obj){
					// The seat and its new hand go to GameManager as sent.
					m_gameManager.SwapHandCards((Deck_Enum)obj.Position, obj.SwitchHandCards);
				}
			}
		}

		private void onChooseSeven(object _body)
		{
			if(null != m_gameManager){
				ConsoleChooseSeven obj = _body as ConsoleChooseSeven;
				if(null != obj){
					// The color byte is cast to COLORS before the prompt is shown.
					m_gameManager.ShowChooseSeven( (COLORS)obj.Color );
				}
			}
		}

		private void onChooseSevenResult(object _body)
		{
			if(null != m_gameManager){
				ConsoleChooseSevenResult obj = _body as ConsoleChooseSevenResult;
				if(null != obj){
					// Passes on the seat that was chosen.
					m_gameManager.ChooseSevenResult( (Deck_Enum)obj.ChosenPlayerPosition );
				}
			}
		}

		private void onPlayCard(object _body)
		{
			if(null != m_gameManager){
				ConsolePlayCard obj = _body as ConsolePlayCard;
				if(null != obj){
					// Carries the card index, the seat that played it and its PlayType, which may
					// be a normal play or another kind.
					m_gameManager.DoPlayCard(obj.PlayCardIndexOfGuid, (Deck_Enum)obj.PlayerPosition, obj.PlayType);
				}
			}
		}

		/// <summary>
		/// The result's Type separates a normal play from a jump-in, and each path gets the
		/// PlayCardSucceed flag. Any other type is ignored.
		/// </summary>
		private void onPlayCardResult(object _body)
		{
			if(null != m_gameManager){
				ConsolePlayCardResult obj = _body as ConsolePlayCardResult;
				if(null != obj){
					switch(obj.Type){
					case PlayCardType.eNormal:
						m_gameManager.PlayCardResult(obj.PlayCardSucceed);
						break;
					case PlayCardType.eJumpIn:
						m_gameManager.JumpInResult(obj.PlayCardSucceed);
						break;
					}
				}
			}
		}

		private void onCollaboratePlayerCards(object _body)
		{
			if(null != m_gameManager){
				ConsoleCollaboratePlayerCards obj = _body as ConsoleCollaboratePlayerCards;
				if(null != obj){
					// Replaces the view of the given seat's cards with the index list from the
					// message.
					m_gameManager.UpdatePartnerPlayerCards((Deck_Enum)obj.Position, obj.IndexOfGuids);
				}
			}
		}

		private void onShowGameOption(object _body)
		{
			if(null != m_gameManager){
				ConsoleShowGameOption obj = _body as ConsoleShowGameOption;
				if(null != obj){
					m_gameManager.ShowOption(obj);
				}
			}
		}

		/// <summary>
		/// A body of type eChallengeDraw4 goes to DoChallengeOrDecline, with IsPlayCard used as the
		/// decision. Every other type goes to DoPlayOrKeep together with its type, which covers the
		/// variants sent by the PlayOrKeep methods above.
		/// </summary>
		private void onPlayOrKeep(object _body)
		{
			if(null != m_gameManager){
				BothSidePlayOrKeep obj = _body as BothSidePlayOrKeep;
				if(null != obj){
					PLAY_OR_KEEP_TYPE type = obj.PlayOrKeepType;
					switch(type){
					case PLAY_OR_KEEP_TYPE.eChallengeDraw4:
						m_gameManager.DoChallengeOrDecline((Deck_Enum)obj.Position, obj.IsPlayCard);
						break;
					default:
						m_gameManager.DoPlayOrKeep((Deck_Enum)obj.Position, obj.IsPlayCard, obj.PlayOrKeepType);
						break;
					}
				} else {
				}
			}
		}

		private void onCurrentTurnPlayer(object _body)
		{
			if(null != m_gameManager){
				ConsoleCurrentTurnPlayer obj = _body as ConsoleCurrentTurnPlayer;
				if(null != obj){
					// Both the current and next seats are passed along with the direction, so
					// GameManager can show who plays after this turn.
					m_gameManager.ShowPlayerTurn(obj.IsClockwiseDirection, (Deck_Enum)obj.Position, (Deck_Enum)obj.NextPosition);
				}
			}
		}

		private void onRefreshPlayerInfo(object _body)
		{
			if(null != m_gameManager){
				ConsoleRefreshPlayerInfo obj = _body as ConsoleRefreshPlayerInfo;
				if(null != obj){
					m_gameManager.RefreshPlayerInfos(obj.PlayerInfos);
				}
			}
		}

		/// <summary>
		/// The body is a boxed bool rather than a message class. The unboxing cast throws
		/// InvalidCastException if the body has any other type, and NullReferenceException if it is
		/// null.
		/// </summary>
		private void onSyncCallUNOStatus(object _body)
		{
			if(null != m_gameManager){
				bool enabled = (bool)_body;
				m_gameManager.SyncCallUNOStatus(enabled);
			}
		}

		private void onThemeCardResult(object _body)
		{
			if(null != m_gameManager){
				ConsoleThemeCardResult data = _body as ConsoleThemeCardResult;
				if(null != data){
					// Here the typed result is forwarded; the effect handler below instead
					// forwards the raw body.
					m_gameManager.DoThemeCardResult(data);
				}
			}
		}

		private void onThemeCardEffect(object _body)
		{
			if(null != m_gameManager){
				// No type check is made here; GameManager receives the untyped body and must
				// interpret it.
				m_gameManager.DoThemeCardEffect(_body);
			}
		}

		private void onRaymanEscape(object _body)
		{
			if(null != m_gameManager){
				// The body is ignored; the message alone triggers the choice prompt, whose answer
				// goes out through ChooseRaymanEscape.
				m_gameManager.ShowRaymanEscapeChoice();
			}
		}

		private void onSyncCardDeckStatus(object _body)
		{
			if(null != m_gameManager){
				// This has the same boxed-bool rule as onSyncCallUNOStatus: any body that is not a
				// bool makes the cast throw.
				bool isEnabled = (bool)_body;
				m_gameManager.DoSyncCardDeckStatus(isEnabled);
			}
		}
		
		private void OnStorePaySucess( object _body )
		{
			// Uses no message data and does not need m_gameManager.
			UIPopupManager.Instance.CloseAllPopups();
		}

		private void onQuitToMenu(object _body)
		{
			if(null != m_gameManager){
				// The raw body is passed through untouched.
				m_gameManager.QuitGameToMainMenu(_body);
			}
		}

		private void OnRecvQuitToTitleScreen(object body)
		{
			// If the return-to-menu loading is already running, the call returns early, so a
			// repeated message does not start a second scene load.
			if(BackToMenuLoading.IsLoading) {
				return;
			}
			Debug.Log( "OnRecvQuitToTitleScreen" );
			UIPopupManager.Instance.CloseAllPopups();
			// Loading tips are generated only for a body that is a boxed true; null, false or any
			// non-bool body skips this step.
			if(body != null && body.GetType() == typeof(bool) && (bool)body){
				SimpleSingleton<MenuPlayLinkWrapper>.Instance.LocalRandomGenerateLoadingTips();
			}
			// The target scene name is stored before the switch. LoadSceneMode.Single unloads the
			// currently loaded scenes while loading LoadingSceneBack.
			BackToMenuLoading.NextScene = "MainScene";
			SceneManager.LoadScene("LoadingSceneBack", LoadSceneMode.Single);
		}

		// round

		private void OnRoundStart(object body)
		{
			// ProcessContinueRound always runs first. NextRound follows only when the body is a
			// boxed bool equal to false; a true value or a non-bool body skips it.
			if(null != m_gameManager){
				m_gameManager.ProcessContinueRound();
				if (body != null && body.GetType() == typeof(bool)) {
					bool imHost = (bool)body;
					if (!imHost) {
						m_gameManager.NextRound();
					}
				}
			}
		}

		private void OnRoundEnd(object body)
		{
			// RoundEnd runs before the untyped results body is processed.
			if(null != m_gameManager){
				m_gameManager.RoundEnd();
				m_gameManager.ProcessGameResults(body);
			}
		}

		private void OnKicked(object _body)
		{
			// Does not depend on m_gameManager. It marks the kick on MenuPlayLinkWrapper first,
			// then sends the same eQuit option request as QuitGame.
			Debug.Log( "OnKicked" );
			SimpleSingleton<MenuPlayLinkWrapper>.Instance.SetKicked(true);

			QuitGame();
		}
		#endregion
	}
}
