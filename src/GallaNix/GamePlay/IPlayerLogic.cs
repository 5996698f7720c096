namespace GallaNix.GamePlay
{
    /// <summary>
    /// Per-player turn logic. The player is bound through RegisterPlayerLogic.
    /// </summary>
    public interface IPlayerLogic
    {
        /// <summary>
        /// Binds this logic to one player, whose hand and punish state the other members act on.
        /// </summary>
        void RegisterPlayerLogic(Player _player);

        /// <summary>
        /// Process public card for normal drawing common card and to draw penalty card when currentpunish is Punish.Draw
        /// do insert the cards to hand
        /// process for "play card or keep card" logic,play the card move to discard pile if play card, keep the card if keep
        /// </summary>
        Card ProcessDrawCard(bool _forceKeep);

        /// <summary>
        /// process draw penalty cards
        /// </summary>
        void ProcessPunishDrawCards(int cardNumber, Player.EPunishType _punishType);

        /// <summary>
        /// disable player turn, remove player's listener
        /// </summary>
        void LeaveTurn();

        /// <summary>
        /// process for play card
        /// </summary>
        /// <param name="cardToPlay">card you want to play</param>
        void ProcessPlayCard( Card cardToPlay );

        /// <summary>
        /// Releases what this logic holds for its player, including listeners removed on LeaveTurn.
        /// </summary>
        void Destroy();

        /// <summary>
        /// get the call back for current punish
        /// </summary>
        CallBackService GetPunishCallBack();


    }
}
