/*
 * Names each console message by borrowing its number from MessageId, so a received message id cast
 * to ConsoleHubID, or a member cast back to an integer, follows the shared numbering without a
 * lookup table. The enum holds no numbers of its own: changing a MessageId value moves the member
 * with it, and renaming or removing that MessageId breaks the build here.
 */
namespace GallaNix
{
    /// <summary>
    /// In-match messages the console sends, by their MessageId numbers (the one numbering phone
    /// and console share).
    /// </summary>
    public enum ConsoleHubID
    {
        eConsoleEnterGame = (int)MessageId.InGame_ConsoleSend_EnterGame,
        eConsoleReorder = (int)MessageId.InGame_ConsoleSend_Reorder,
        eConsoleCurrentTurnPlayer = (int)MessageId.InGame_ConsoleSend_CurrentTurnPlayer,
        eConsolePlayerTurn = (int)MessageId.InGame_ConsoleSend_PlayerTurn,
        eConsoleStartMatch = (int)MessageId.InGame_ConsoleSend_StartMatch,
        eConsoleEndMatch = (int)MessageId.InGame_ConsoleSend_EndMatch,
        eConsoleNextOperation = (int)MessageId.InGame_ConsoleSend_NextOperation,
        /// <summary>
        /// The member name is singular, but its MessageId name is PunishDrawCards; search by the
        /// MessageId name when tracing a message.
        /// </summary>
        eConsolePunishDrawCard = (int)MessageId.InGame_ConsoleSend_PunishDrawCards,
        eConsoleDealCard = (int)MessageId.InGame_ConsoleSend_DealCard,
        eConsoleDeckCard = (int)MessageId.InGame_ConsoleSend_DeckCard,
        eConsoleTurnTransition = (int)MessageId.InGame_ConsoleSend_TurnTransition,
        eConsoleDrawCard = (int)MessageId.InGame_ConsoleSend_DrawCard,
        eConsoleChooseWild = (int)MessageId.InGame_ConsoleSend_ChooseWild,
        eConsoleSwapHandCards = (int)MessageId.InGame_ConsoleSend_SwapHandCards,
        eConsoleChooseSeven = (int)MessageId.InGame_ConsoleSend_ChooseSeven,
        eConsolePlayCard = (int)MessageId.InGame_ConsoleSend_PlayCard,
        /// <summary>
        /// This has the same number as EMessageID.CHOOSE_WILD_RESULT, so either name reads the same
        /// wild colour result.
        /// </summary>
        eConsoleChooseWildResult = (int)MessageId.InGame_ConsoleSend_ChooseWildResult,
        eConsoleChallengeDraw4Card = (int)MessageId.InGame_ConsoleSend_ChallengeDraw4Card,
        eConsolePlayCardResult = (int)MessageId.InGame_ConsoleSend_PlayCardResult,
        eConsoleCollaboratePlayerCards = (int)MessageId.InGame_ConsoleSend_CollaboratePlayerCards,
        eConsoleShowGameOption = (int)MessageId.InGame_ConsoleSend_ShowGameOption,
        eConsolePlayOrKeep = (int)MessageId.InGame_ConsoleSend_PlayOrKeep,
        /// <summary>
        /// The round members drop the eConsole prefix, and their MessageId names put the words the
        /// other way round (StartRound, EndRound).
        /// </summary>
        eRoundStart = (int)MessageId.InGame_ConsoleSend_StartRound,
        eRoundEnd = (int)MessageId.InGame_ConsoleSend_EndRound,
        eConsoleRestoreDropIn = (int)MessageId.InGame_ConsoleSend_RestoreDropIn,
        eConsoleDropInComplete = (int)MessageId.InGame_ConsoleSend_CompleteDropIn,
        eConsoleRefreshPlayerInfo = (int)MessageId.InGame_ConsoleSend_RefreshPlayerInfo,
        eConsoleSyncCallUNOStatus = (int)MessageId.InGame_ConsoleSend_SyncCallUNOStatus,
        eConsoleTutorialPlayableCards = (int)MessageId.InGame_ConsoleSend_TutorialPlayableCards,
        eConsoleThemeCardResult = (int)MessageId.InGame_ConsoleSend_ThemeCardResult,
        eConsoleThemeCardEffects = (int)MessageId.InGame_ConsoleSend_ThemeCardEffect,
        eConsoleShowRaymanEscape = (int)MessageId.InGame_ConsoleSend_RaymanEscape,
        eConsoleChooseSevenResult = (int)MessageId.InGame_ConsoleSend_ChooseSevenResult,
        eConsoleSyncCardDeckStatus = (int)MessageId.InGame_ConsoleSend_SyncCardDeckStatus,
        /// <summary>
        /// The member name differs from its MessageId name, KickPlayer.
        /// </summary>
        eConsoleKicked = (int)MessageId.InGame_ConsoleSend_KickPlayer,
        /// <summary>
        /// The last three members are the store payment sync and the notices to return to the main
        /// menu or the title screen, which lie outside the InGame_ConsoleSend group of MessageId.
        /// </summary>
        eConsolePayLinkStore = (int)MessageId.SyncStorePaySucess,
        eConsoleQuitToMenu = (int)MessageId.NotifyBackMainMenu,
        eConsoleQuitToTitleScreen = (int)MessageId.NotifyBackTitleScreen,
    }
}
