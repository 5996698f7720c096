/*
 * Gives the phone's in-match message ids as UInt16 constants taken from the shared MessageId
 * numbering. Because they are UInt16, they can be passed where a UInt16 id is expected without a
 * cast, unlike the enum-based id sets beside them. Each is a constant expression, so the narrowing
 * cast is checked at compile time: every MessageId member named here must fit in 0 to 65535.
 */
using System;

namespace GallaNix
{
    /// <summary>
    /// In-match messages the phone sends, by their MessageId numbers (the one numbering phone and
    /// console share), as the message ids NetworksManager.SendData takes.
    /// </summary>
    public static class PlaylinkHubID
    {
        public const UInt16 eMobileGameReady = (UInt16)MessageId.InGame_MobileSend_LoadingGameReady;
        public const UInt16 eMobileEnterGame = (UInt16)MessageId.InGame_MobileSend_EnterGame;
        public const UInt16 eMobileChooseWild = (UInt16)MessageId.InGame_MobileSend_ChooseWild;
        public const UInt16 eMobilePlayCard = (UInt16)MessageId.InGame_MobileSend_PlayCard;
        public const UInt16 eMobileChallengeDraw4 = (UInt16)MessageId.InGame_MobileSend_ChallengeDraw4;
        public const UInt16 eMobilePlayOrKeep = (UInt16)MessageId.InGame_MobileSend_PlayOrKeep;
        public const UInt16 eMobileDrawCard = (UInt16)MessageId.InGame_MobileSend_DrawCard;
        public const UInt16 eMobileTurnTransition = (UInt16)MessageId.InGame_MobileSend_TurnTransition;
        public const UInt16 eMobileChooseSeven = (UInt16)MessageId.InGame_MobileSend_ChooseSeven;
        public const UInt16 eMobileShowGameOption = (UInt16)MessageId.InGame_MobileSend_ShowGameOption;
        public const UInt16 eMobileGameOptionHandle = (UInt16)MessageId.InGame_MobileSend_GameOptionHandle;
        public const UInt16 eMobileDropInLoaded = (UInt16)MessageId.InGame_MobileSend_DropInLoaded;
        /// <summary>
        /// A new id needs its MessageId member first; each value here only mirrors that numbering.
        /// </summary>
        public const UInt16 eMobileRaymanEscape = (UInt16)MessageId.InGame_MobileSend_RaymanEscape;
    }
}
