using DG.Tweening;
using UnityEngine;

namespace GallaNix
{
	// message id of console and mobile
	public enum MessageId
	{
        /// <summary>
        /// Ids have no explicit values, so each one's number is its position in this list:
        /// SimulationControllerInput is 0 and ClickMainMenuCard is 1. Inserting, removing or
        /// reordering a member renumbers every later id. Phone and console must therefore use the
        /// same order, and new ids are safest appended at the very end.
        /// </summary>
        SimulationControllerInput,      // input control list: <Btn_Id, isPressed>, 如[<BA, 1>, <BX, 1>], 模拟控制器输入值
		ClickMainMenuCard,              // <PLAY_MODE> 点击主菜单卡片
		ShowPlayerCard,                 // show player list in title screen
		SyncThemePickerData,            // 同步特殊卡片选择界面的数据（控制器模拟器 -> 主机 -> UI同步)
		ClickThemePickerSpecialCard,    // 点击特殊卡片选择界面的某个卡片
		SyncMatchSetupData,             // 同步MatchSetup的数据 <EMATCHSETUPMENU, ControllerNumber, PlayerNumber, isLoadSave>
		ClickMatchSetup,                // 点击MatchSetup界面选择玩法
		SyncHelpOptionData,             // 同步HelpOption界面的数据
		ClickHelpOption,                // 点击HelpOption界面某一按钮
		HeartBeat,                      // connection heart beat
		ConsoleLoadingEnd,              // switch to title screen loading scene end
		SyncConsoleSavedLanguage,       // <consoleSavedLanguage>请求语言配置
		NotifyBackMainMenu,             // ask from console back to main menu
		NotifyBackTitleScreen,          // ask from console back to title screen from router group
		ReturnMobileSelfUId,            // console advertise a device ID to any device that connects
		SelfJoinLocalLobby,             // <console send> console join local lobby success
		MemberJoinLocalLobby,           // <console send> console inform you that a member join local lobby, update local lobby
		PlayerLeaveLocalLobby,          // <console send> console inform you that a player leave local lobby, and if player is host, console will leave local lobby also
		PlayerLeaveOnlineLobby,         // <console send> console send online lobby id, is player is host, console will leave local lobby also
		CheckConsoleLocalLobbyState,    // console checkc main player’s local lobby state
		SyncHostLocalLobbyOperation,    // <operation> host player UI operation(host player name, online lobby Countdown time) 
		SyncPressPauseMenuPlayer,       // <operation> pressing in lobby<void>， tell all players who is the one press pause menu
		SyncMedalData,                  // <operation> sync medal(only mobile player has achievement progress)
		SyncResponse,                   // <operation><requestOp, requestResult> show the required result
		SyncPlayerConfirmQuitMatch,     // when player confirm quit a match
		SyncLoadingTips,                // <Scene> console tell mobile to show or hide loading tips in scene
		SyncSelectedThemeInThemePicker, // <StackThemeCard> console inform all players selected card in theme picker
		NotifyConnectPlayersExceedMax,  // a player join lobby, but when console process the request, find players has exceeded max number
		NotifyForceClosePauseMenu4DropOut, // player choose leave match, force close pause menu
		SyncConsolePopups,              // sync console send pop to mobile players
		SyncUplayRewards,               // sync console to update uplay rewards
		SyncConsolePopupResponse,       // sync mobile send the responds of the pop
		MainMenuCardPreValidate,        // main menu card will check isCanPlay first
		SyncHostPlayerId,               // sync console player control player Id to mobile
		MenuGoValidateResult,           // validate result, tell player if he can join in a match
		MobileSend_SyncPlayerName,      // when click playlink icon, try to sync player name to console
		MobileSend_SyncPlayerAvatar,    // when click playlink icon, after send player name, sync avatar sel index to console
		MobileSend_GameActiveChange,    // sync mobile game active change (quit or back)
		ConsoleSend_SyncPlayerInfo,     // sync active player info and mobile versions to other players
		ConsoleSend_SyncHostPlayerTexture, // sync host mobile player's texture if host mobile player find console player use it's own texture
		ConsoleSend_SyncPlayerCard,     // sync active player's personal used card
		MobileSend_RequestLogin,        // mobile player try to login, request to console firstly
		ConsoleSend_ResponseLogin,      // console response request login, as login result, return Banned status and isAccept
		ConsoleSend_ShowWaitMask,       // when loading scene, show wait mask to prevent user tap screen frequently
		CheckIsEnableJoinOnlineMatchForSetup,       // console check is match setup enable to join online match before setup
		CheckIsEnableJoinOnlineMatchForValidate,    // console check plausibility before game start
		SyncCreditsPlayFinished,        // console inform mobile the credits play finished, need to switch to view credits
		SyncNewsOperation,              // mobile send to console
		SyncConsoleOpenNewsPageFinished,     // sync console open news page finished
		SyncLeaderboardOperation,       // mobile send to console
		SyncConsoleOpenLeaderboardFinished,  // sync console open leaderboard finished
		SyncConsoleOpenCreditsFinished,      // sync console open credits finished
		SyncCreditsOperation,           // mobile send to console
		SyncStorePaySucess,             // Sync paid success
		SyncDLCItemInfo,                // console send the current selected dict items
		MobileSend_SyncSelectedDLCItem, // mobile change selected dict item
		MobileSend_TrackEvent,          // mobile track an event, send all infos to console
		MobileSend_QuitTitleScence,     // console send quit request when mobile in titlescreen
		MobileSend_SyncReadyStatus,     // mobile player operation
		ConsoleSend_SyncReadyStatus,    // console player sync ready status
		MobileSend_SyncHotspotInfo,     // mobile player sync hotspot info to server
		ConsoleSend_SyncOnlineMode,     // console to mobile
		ConsoleSend_SyncRemotePlayerTexture, // console sync remote player texture name to mobile
		ConsoleSend_SyncIsInMatch,     // sync active player is in match or not (will be false when press on pause menu or showing quit match panel or showing console popup panel)
		ConsoleSend_SyncPlayTogether,  // sync play together or reset play together status (match setup result)

		// ---------------- game message start
		InGame_MobileSend_EnterTitleScreen,              // mobile player enter title screen
		/// <summary>
		/// These in-game ids keep counting on from the ids above. The comment line before the group
		/// does not restart numbering.
		/// </summary>
		InGame_MobileSend_LoadingGameReady,              // 注册Loading界面换场景结束
		InGame_MobileSend_EnterGame,            // 进入游戏（切换场景结束，换场景过程称为loading）
		InGame_MobileSend_ChooseWild,           // 出 Wild、Jokera卡时，进入颜色选择，选中的颜色值
		InGame_MobileSend_PlayCard,             // 出卡（抽卡出牌）
		InGame_MobileSend_ChallengeDraw4,       // challenge Draw4 head（stack & challenge）
		InGame_MobileSend_PlayOrKeep,           // 出牌or持有(最后一张牌摸到可以出时触发)
		InGame_MobileSend_DrawCard,             // 摸卡
		InGame_MobileSend_TurnTransition,       // 转场移动结束
		InGame_MobileSend_ChooseSeven,          // 出7卡响应
		InGame_MobileSend_ShowGameOption,       // show game option
		InGame_MobileSend_GameOptionHandle,     // game option handle
		InGame_MobileSend_DropInLoaded,         // tell console player drop in shadow character loaded
		InGame_MobileSend_RaymanEscape,         //Rayman escape

		InGame_ConsoleSend_HostEnterTutorial,   // 主机点击Tutorial进入教程
		InGame_ConsoleSend_TutorialEnd,         // 教程结束
		InGame_ConsoleSend_EnterGame,           // 进入游戏（游戏开始逻辑）
		InGame_ConsoleSend_Reorder,             // 调整后的玩家座位（from console:上下家是谁 UIPosition: Enum_top=top, Enum_right=right, Enum_bottom=bottom, Enum_left=left）
		InGame_ConsoleSend_CurrentTurnPlayer,   // 游戏开始后，谁是当前Turn的人（IsLocalPlayer）
		InGame_ConsoleSend_PlayerTurn,          // （每轮回合开始后）哪个是当前Turn的人（with isLocalPlayer flag）
		InGame_ConsoleSend_StartMatch,          // 开始比赛
		InGame_ConsoleSend_EndMatch,            // 结束比赛
		InGame_ConsoleSend_NextOperation,       // 下家看到的上家操作
		InGame_ConsoleSend_PunishDrawCards,     // 惩罚中受惩罚的角色会update摸卡张数
		InGame_ConsoleSend_DealCard,            // 发牌发第一张卡
		InGame_ConsoleSend_DeckCard,            // 第一张卡亮到deck上
		InGame_ConsoleSend_TurnTransition,      // 转场
		InGame_ConsoleSend_DrawCard,            // 摸牌
		InGame_ConsoleSend_ChooseWild,          // 出 wild/joker 卡响应
		InGame_ConsoleSend_SwapHandCards,       // swap hand cards 
		InGame_ConsoleSend_ChooseSeven,         // 出7响应
		InGame_ConsoleSend_PlayCard,            // 抽卡出牌 / 可出卡飞入deck, 其他玩家播放出卡流程
		InGame_ConsoleSend_ChooseWildResult,    // 出wild/joker 卡颜色假响应
		InGame_ConsoleSend_ChallengeDraw4Card,  // challenge/stack head响应
		InGame_ConsoleSend_PlayCardResult,      // 出卡假响应
		InGame_ConsoleSend_CollaboratePlayerCards,	// 同步CllaboratePlayer玩家出牌信息（仅2v2有）
		InGame_ConsoleSend_ShowGameOption,       // show game option
		InGame_ConsoleSend_GameOptionHandle,     // game option handle
		InGame_ConsoleSend_PlayOrKeep,          // play or keep
		InGame_ConsoleSend_StartRound,          // start round
		InGame_ConsoleSend_EndRound,            // end round
		InGame_ConsoleSend_AcceptDropIn,        // 主机端收到mobile端的DropIn请求
		InGame_ConsoleSend_RestoreDropIn,       // 主机端回给mobile端那个Player是drop in player
		InGame_ConsoleSend_CompleteDropIn,      // 主机端drop in的player已经加载出来了
		InGame_ConsoleSend_RefreshPlayerInfo,   // refresh player texture and name info (from console)
		InGame_ConsoleSend_JoinOnlineLobby,     // 主机端收到进入Local Lobby消息
		InGame_ConsoleSend_UpdateOnlineLobby,   // Local Lobby信息发生变化 （主机和mobile.player 都能触发）
		InGame_ConsoleSend_AcceptInvitation,    // accept invitation
		InGame_ConsoleSend_JoinInvitationSucceed, // for send match token, console recive successed
		InGame_ConsoleSend_JoinInvitationFailed,  // for send match token, console recive successed
		InGame_ConsoleSend_StartOnlineLobbyCountdown,    // Local Lobby缩放的倒计时开始
		InGame_ConsoleSend_CancelOnlineLobbyCountdown,   // Local Lobby缩放的倒计时取消
		InGame_ConsoleSend_Constraint,                   // console send constraint message when local lobby status changed
		InGame_ConsoleSend_SyncCallUNOStatus,            // sync console player call uno status
		InGame_ConsoleSend_SessionInfo,                  // sync console player session success or failed
		InGame_ConsoleSend_UnlockOnlineLobby,            // console inform local lobby unlocked, player can choose start online match or back main menu
		InGame_ConsoleSend_StartOnlineMatch,             // console inform start online match and enter ready status
		InGame_ConsoleSend_TutorialPlayableCards,        // console send playable cards in tutorial(to show play uno tips)
		InGame_ConsoleSend_ThemeCardResult,              // console send theme card result
		InGame_ConsoleSend_ThemeCardEffect,              // console send theme card effect
		InGame_ConsoleSend_RaymanEscape,                 //Rayman escape
		InGame_ConsoleSend_EnableLeaveJoin,              // console send enable leave and join in game
		InGame_ConsoleSend_ChooseSevenResult,            // console response mobile 7 pick(for immediate 7 choose color)
		InGame_ConsoleSend_SyncCardDeckStatus,           // console send new COLORS to sync card deck color, or sync the wild action
		InGame_ConsoleSend_KickPlayer,                // console inform all players player is kicked out match
		// ---------------- game message end

		// ---------------- console send loading mask to mobile, when switching from title screen loading scene to title,
		//                  need to show full loading mask on mobile directly, when showing, remove masks from console
		ConsoleSend_LoadingMask,

		// ---------------- cheats the console sends to the phone (PL_MessageCheat* bodies)
		ConsoleSend_CheatRemoveOneCard,
		ConsoleSend_CheatDrawAnyCard,
		ConsoleSend_CheatPlayCard,
	}

	#region Match Setup Menus
	/// <summary>
	/// eUNKNOWN is last (10), so a default or unset Operation reads as ePLAY, not as unknown.
	/// </summary>
	public enum Operation
	{
		ePLAY,
		eDRAW_PLAY,
		eDRAW_KEEP,
		eDRAW2,
		eDRAW4,
		eDRAW6,
		eCHALLENGE_DRAW4,
		eDECLINE_DRAW4,
		eCALL_UNO,
		eCHALLENGE_UNO,
		eUNKNOWN
	};

	/// <summary>
	/// The four seats take 0 to 3, going clockwise around the screen: top, right, bottom, left.
	/// deck (4) and center (5) are not seats.
	/// </summary>
	public enum Deck_Enum
	{
		top,
		right,
		bottom,
		left,
		deck,
		center,
	}

	/// <summary>
	/// A default StackOrChallengeType is eChallengeDraw4Only, which means challenge without
	/// stacking.
	/// </summary>
	public enum StackOrChallengeType
	{
		eChallengeDraw4Only,    // without stack
		eDraw4Challenge,        // stack or challenge
		eDraw4Stack,            // without challenge
		eStackDraw2Only,
		eStackDraw4Only,
	}

	/// <summary>
	/// eNone is 0, so an unset player type reads as none rather than as a remote player.
	/// </summary>
	public enum PLAYER_TYPE
	{
		eNone,
		eOther,     // remote player
		ePartner,   // 2 v 2
		eMain       // main player
	}

	/// <summary>
	/// eNone is 0 and is the value of an unassigned status.
	/// </summary>
	public enum PLAYER_STATUS
	{
		eNone,
		eWaitDealCard, // wait for the host to send you the deal card message
		eOutTurn,      // not your turn, waiting for play
		ePlayCard,     // player's turn, waiting for the player to do operation
		eWaitPlayCardResult,    // waiting for card play result
		eJumpIn,      // Jump-in player's action
		eWaitJumpInResult,      // waiting for jump in result
		eStack,       // an or many stack happened. the stack participants will get status: Stack
		eChallenge,   // when stacked, the others' status: Challenge
		eChallengeOrStack, // when stack head clicked, can stack round and challenge
		eChallengeAnimation,	// when has challenge animation playing
		eChooseEffect, // player choose 7
		eDraw,        // player draw a card, waiting for host to send that card
		eDrawPlayOrKeep, // player press play or keep
		eDrawPlayOrKeepTheme,	//Draw play or keep when has theme animation
		eSkip,       // operation end
		eSwapCards,	// choose player's card to swap with others
		eRoundEnd
	};

	/// <summary>
	/// A default DrawCardStatus is eKeep, not eKeepOrPlay.
	/// </summary>
	public enum DrawCardStatus
	{
		eKeep,
		ePlay,
		eKeepOrPlay,  // show playorkeep tips, wait player choose play or keep
	}
    
	public enum PlayCardType
	{
		eNormal,
		eJumpIn,
	}

	/// <summary>
	/// eNone is last (8), so a default or unset Punish is eDraw. Assign eNone explicitly when there
	/// is no penalty.
	/// </summary>
	public enum Punish
	{
		eDraw,
		eSkip,
		eNoCardSkip,  //if have card, player decide to skip drawing card, but need to play a card
		eDefendWildBlueYonder, //say wild blue yonder of defend rabbids, when play wild or draw 4
		eStackDraw2Select, //Draw 2 play or keep
		eStackDraw4Select,  //Draw 4 play or keep
		eStackFreeDraw4Select,	//Draw 4 play or keep sucessfully use free Draw4 logic
		eChallengeDraw4Select, //challenge Draw 4 play or keep
		eNone,
	}

	/// <summary>
	/// eNormal is the default and covers a play-or-keep that is not tied to a theme action.
	/// </summary>
	public enum PLAY_OR_KEEP_TYPE
	{
		eNormal,
		eRabbidsWildBlueYonder,	//when play card at the end of rabbids wild action
		eRaymanPunchingThings,	//when play card after punching things
		eChallengeDraw4,		//when play card after challenge Draw 4
	}

	public enum EThemeEffectOper
	{
		eStart,
		eEnd
	}

	/// <summary>
	/// eCountDown is pinned to 0, so it is also the default value.
	/// </summary>
	public enum EThemeEffect
	{
		eCountDown = 0,		// countdown for rabbids theme effect
	}

	#endregion

	public enum EORDERTYPE
	{   
		Enum_normalFunctional,   // 普通的功能牌
		Enum_wild,           // 变色牌
		Enum_Theme
	};


	/// <summary>
	/// The values are the player counts themselves, so (int)eMaxPlayerNum is 4 and
	/// (int)eMinPlayerNum is 2.
	/// </summary>
	public enum EOnlineSlotNumDefine
	{
		eMinPlayerNum = 2,
		eMaxPlayerNum = 4,
	}

	/// <summary>
	/// eNone is last (5) while eBegin is 0, so a default ESessionStatus means a session began, not
	/// "no status".
	/// </summary>
	public enum ESessionStatus
	{
		eBegin = 0,
		eEnd,
		eDecline,		// for invitation
		eAccept,		// for invitation
		eDecline2v2,	// for invitation 2V2
		eNone
	}

	public enum TransitionOp
	{
		eCallUno,
		eChallengeUno,
		eJumpin,
	}

	public enum CardFlyingType
	{
		FT_HandToCenter,	//从卡到中间
		FT_DeckTohand,		//从中间到手上，抽卡效果，如局部替换光效
		FT_ComingThrough,	//coming through效果
		FT_Other,
	}

	/// <summary>
	/// Values do not line up with the eRabbidsFunction, eRaymanFunction or eJustDanceFunction enums
	/// below. For example, eRaymanEscape is 7 while eRaymanFunction.escape is 0, and alien has no
	/// entry here. Map between them by name, never by casting.
	/// </summary>
	public enum THEME_CARD_RESULT_TYPE
	{
		eRabbidsPepperJuice,
		eRabbidsLandmine,
		eRabbidsComingThrough,
		eRabbidsWildBlueYonder,
		eRaymanMirror,
		eRaymanDragonRemove,
		eRaymanDragonRedeal,
		eRaymanEscape,
		eRaymanPunchingThings,
		eJustDanceCrossFade,
		eJustDanceGetDown,
		eJustDanceHotNumber,
		eJustDanceInvader,
	}

	/// <summary>
	/// 8种主功能牌
	/// </summary>
	public enum FUNCTIONAL
	{
		normal,   // 普通卡（不含回合）
		skip,     // 跳过（遇变色卡时请见注释 1）
		reverse,  // 反转（遇变色卡时见注释 2）
		draw2,    // 摸两张（遇变色卡时见注释 3）
		wild,     // 变色卡
		joker,    // 乌鸦卡
		seven,    // 七卡
		zero,      // 0卡（转手卡）
		theme_card
	};

	/// <summary>
	/// eResume is pinned to 0, so an unset handle reads as resume.
	/// </summary>
	public enum GameOptionHandle
	{
		eResume = 0,
		eOptions,
		eValdemexClub,
		eRestart,
		eQuit,
		eCloseOptions,
		eEndMatch
	}

	public enum TutorialPageType
	{
		PAGE_WELCOME = 0,
		PAGE_HOUSERULE,
		PAGE_RULE,
		PAGE1_SPECIAL,
		PAGE2_SPECIAL,
		PAGE3_SPECIAL,
		PAGE1_CLASSICRULE,
		PAGE2_CLASSICRULE,
		PAGE3_CLASSICRULE
	}

	/// <summary>
	/// eNone is 0, so an unset clip type plays nothing specific.
	/// </summary>
	public enum UI_AUDIO_CLIP_TYPE
	{
		eNone = 0,
		eCancel,
		eComfirm,
		ePopOut,
		eTap
	}

	/// <summary>
	/// eNone is 2, so a default WildType is eWild, not none.
	/// </summary>
	public enum WildType
	{
		eWild = 0,
		eJoker,
		eNone
	}

	/// <summary>
	/// eNone is 0 and is the state before any search starts.
	/// </summary>
	public enum CONNECTION_LIST_STATUS
	{
		eNone = 0,
		eSearchingSystem,
		eNoWifiTips,
		eNoGameTips,
		eSelectSystem,
		eConncetingSystem,
		eConncetedError,
	}

	/// <summary>
	/// Position and rotation pair for placing a card. A default CardPosition has q as all zeros,
	/// not Quaternion.identity, so assign q before using it as a rotation.
	/// </summary>
	public struct CardPosition
	{
		public Vector3 p;
		public Quaternion q;
	}
}

namespace GallaNix.GamePlay
{
	public enum eRabbidsFunction
	{
		pepperjuice,
		landmine,
		comingthrough,
		wildblueyonder
	}

	public enum eRaymanFunction
	{
		escape,
		punchingthings,
		dragon,
		mirror
	}

	/// <summary>
	/// The order here differs from the matching THEME_CARD_RESULT_TYPE entries.
	/// </summary>
	public enum eJustDanceFunction
	{
		getdown,
		hotnumber,
		crossfade,
		invader,
		alien	//机器人，复制其他玩家牌面飞起来
	}
}
