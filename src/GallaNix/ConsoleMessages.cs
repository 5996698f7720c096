/*
 * Declares the serializable message classes that carry game events, player actions and session
 * state as plain public fields. Cards are referenced by byte indexes, seats by byte positions, and
 * player rosters by lists of PlayerInfo. Most classes are bare containers. A few constructors copy
 * their arguments, and ConsoleDeckCard reads CardManager when it is built. PlayerInfo formats
 * itself for logging. ConsoleSelfJoinOnlineLobby stores its members in parallel lists that its
 * playerList property combines into OnlinePlayerInfo objects. Values are stored as given, without
 * range checks.
 */
namespace GallaNix
{
    #region Unity to PS4
    #region event

    [System.Serializable]
    public class ConsoleDealCard
    {
        /// <summary>
        /// Each entry is a byte, so an index can only run from 0 to 255. The list has no
        /// initializer and stays null until a caller assigns it.
        /// </summary>
        public System.Collections.Generic.List<byte> IndexOfGuids;
    }

    [System.Serializable]
    public class ConsoleDeckCard
    {
        public System.Collections.Generic.List<byte> IndexOfGuids; 

        /// <summary>
        /// The constructor calls Init, so every new instance reads CardManager.Instance at once.
        /// CardManager must therefore be available before one of these is created.
        /// </summary>
        public ConsoleDeckCard()
        {
            Init();
        }

        void Init()
        {
            // Builds a new list from DeckCardIndex, so adding or removing entries in either
            // collection afterwards does not affect the other.
            IndexOfGuids = new System.Collections.Generic.List<byte>(CardManager.Instance.DeckCardIndex);
        }
    }
    #endregion

    #region operate
    [System.Serializable]
    public class ConsoleDrawCard
    {
        public DrawCardStatus CardStatus;
        public byte Position;
        public byte IndexOfGuid;
        public bool isTeaser = false;
        /// <summary>
        /// Unlike the byte IndexOfGuid, this is a 16-bit value from 0 to 65535, and it stays 0
        /// unless a caller sets it.
        /// </summary>
        public System.UInt16 CardGUID = 0;
    }
    [System.Serializable]
    public class ConsoleChallengeDraw4Card
    {
        public byte ChallengePosition;
        public byte ChallengedPosition;
        public System.Collections.Generic.List<byte> IndexOfGuid;
        public int JokerResultGuid;
    }



    [System.Serializable]
    public class ConsoleChooseSeven
    {
        public byte Color;
    }

    [System.Serializable]
    public class ConsolePlayerPunishDrawCards
    {
        public byte Position;
        public System.Collections.Generic.List<byte> IndexOfGuids;
        public System.Collections.Generic.List<byte> PunishCards;
    }


    [System.Serializable]
    public class ConsolePlayCardResult
    {
        public PlayCardType Type;
        public bool PlayCardSucceed;
        /// <summary>
        /// Declaring this constructor removes the implicit parameterless one, so every creation
        /// must supply both the play type and the success flag. The same holds for
        /// ConsoleChooseWild and ConsoleNextOperation below.
        /// </summary>
        public ConsolePlayCardResult(PlayCardType _type, bool _playCardSucceed)
        {
            Type = _type;
            PlayCardSucceed = _playCardSucceed;
        }
    }

    [System.Serializable]
    public class ConsoleThemeCardResult
    {
        public THEME_CARD_RESULT_TYPE ThemeCardResultType;
        public byte PlayerPosition;
        public byte OtherPlayerPosition;
        public System.Collections.Generic.List<byte> IndexOfGuids;
    }

    [System.Serializable]
    public class ConsoleChooseWild
    {
        public WildType Type;
        public ConsoleChooseWild(WildType _wildType)
        { 
            Type = _wildType;
        }

    }

    [System.Serializable]
    public class ConsoleChooseWildResult
    {
        public WildType Type;
        public byte Color;
    }

    [System.Serializable]
    public class ConsoleHandCardSwitch
    {
        public byte Position;
        public System.Collections.Generic.List<byte> SwitchHandCards;
    }

    [System.Serializable]
    public class ConsoleNextOperation
    {
        public NextOp Op;
        public ConsoleNextOperation(NextOp op)
        {
            Op = op;
        }

    }


    [System.Serializable]
    public class ConsolePlayCard
    {
        public byte PlayCardIndexOfGuid;
        public byte PlayerPosition;
        public PlayCardType PlayType;
    }

    [System.Serializable]
    public class ConsoleCollaboratePlayerCards
    {
        public byte Position;
        public System.Collections.Generic.List<byte> IndexOfGuids;
    }

    /// <summary>
    /// Bundles a whole turn into one message: whose turn it is, the skip and punishment state, a
    /// card index list with a separate list of bool playable flags, colors stored as bytes, and
    /// stacking data. Both lists are null unless assigned.
    /// </summary>
    [System.Serializable]
    public class ConsolePlayerTurn
    {

        public byte TurnPlayerPosition;
        public bool ForceSkip;
        public Punish Punishment;
        public System.Collections.Generic.List<byte> IndexOfGuids;
        public System.Collections.Generic.List<bool> Playable;
        public byte LastPlayedCardColor;
        public byte ChallengeDraw4Color;
        public byte StackingCardIndex;
        public byte StackingCount;
    }


    [System.Serializable]
    public class ConsoleTurnTransition
    {
        public TransitionOp Op;
        public bool Enabled;
        public byte IndexOfGuid;
        /// <summary>
        /// The idx argument is optional, so a call such as new ConsoleTurnTransition(op, true)
        /// stores 0 in IndexOfGuid.
        /// </summary>
        public ConsoleTurnTransition(TransitionOp op, bool isEnable, byte idx = 0)
        {
            Op = op;
            Enabled = isEnable;
            IndexOfGuid = idx;
        }
    }

    #endregion

    #region method
    /// <summary>
    /// Original uno define
    /// All player send the result of happening once.
    /// </summary>
    [System.Serializable]
    public class ConsoleEndMatch { }

    #endregion
    /// <summary>
    /// Holds the local seat's deal index and cards, then the same three values for the partner
    /// seat. Deal indexes are 32-bit, while seat positions and card indexes are single bytes.
    /// </summary>
    [System.Serializable]
    public class ConsoleReorder
    {
        public System.Byte DealerIndex;
        public System.Byte Position;
        public System.Int32 MyDealIndex;
        public System.Collections.Generic.List<System.Byte> Cards;
        public System.Byte PartnerPlayerPosition;
        public System.Int32 PartnerPlayerDealIndex;
        public System.Collections.Generic.List<System.Byte> PartnerPlayerCards;
        public System.Collections.Generic.List<PlayerInfo> PlayerInfos;
    }

    /// <summary>
    /// Value, Color and Position are Int32 here, unlike the byte positions in the other messages.
    /// Copying them into those byte fields therefore needs an explicit cast, and an unchecked cast
    /// keeps only the low 8 bits.
    /// </summary>
    [System.Serializable]
    public class ConsoleRestoreDropIn
    {
        public System.Byte TurnPlayerPosition;
        public System.Collections.Generic.List<System.Byte> IndexOfGuids;
        public System.Collections.Generic.List<System.Byte> IndexOfPileGuids;
        public System.Collections.Generic.List<bool> Playable;
        public System.Int32 Value;
        public System.Int32 Color;
        public System.Int32 Position;
        public System.Byte PartnerPlayerPosition;
        public System.Collections.Generic.List<System.Byte> PartnerPlayerIndexOfGuids;
        public System.Collections.Generic.List<PlayerInfo> PlayerInfos;
    }

    [System.Serializable]
    public class PlayerInfo
    {
        public byte Position;
        public byte Type;
        public System.Int32 Uid;
        public string Name;
        public string AIHead;
        public string PlatformId;
        public bool UsePsnAvatar;
        // It is the team index [0, M] in Team Uno. Ignore it if the game is Individual Uno.
        public System.Int32 TeamIndex;
        /// <summary>
        /// Builds a seven-field comma-separated line in this order: position, type, Uid, Name,
        /// AIHead, PlatformId, UsePsnAvatar. Position and Type are cast to their enums so that
        /// named members print by name, and a value with no named member prints as its number. Null
        /// strings format as empty. TeamIndex is not included.
        /// </summary>
        public string ToLog
        {
            get {
                return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
                    (Deck_Enum)Position,
                    (PlayerDef.PlayerType)Type,
                    Uid,
                    Name,
                    AIHead,
                    PlatformId,
                    UsePsnAvatar);
            }
        }
    }

    [System.Serializable]
    public class ConsoleRefreshPlayerInfo
    {
        public System.Collections.Generic.List<PlayerInfo> PlayerInfos;
    }

    [System.Serializable]
    public class ConsoleSwapHandCards
    {
        public System.Byte Position;
        public System.Collections.Generic.List<System.Byte> SwitchHandCards;
    }

    [System.Serializable]
    public class ConsoleSessionInfo
    {
        public ESessionStatus status;
        public System.Int32 playerUid;
    }

    [System.Serializable]
    public class ConsoleSelfJoinOnlineLobby
    {
        /// <summary>
        /// Each of these parallel lists starts empty, so playerList on a new instance returns an
        /// empty list instead of throwing.
        /// </summary>
        public System.Collections.Generic.List<System.String> onlineId = new System.Collections.Generic.List<System.String>();
        public System.Collections.Generic.List<System.UInt16> memberId = new System.Collections.Generic.List<System.UInt16>();
        /// <summary>
        /// Each entry is an array reference, and playerList hands that same array to the resulting
        /// info object rather than a copy.
        /// </summary>
        public System.Collections.Generic.List<System.Byte[]> npId = new System.Collections.Generic.List<System.Byte[]>();
        public System.Collections.Generic.List<System.String> playerName = new System.Collections.Generic.List<System.String>();
        public System.Collections.Generic.List<System.Boolean> isHost = new System.Collections.Generic.List<System.Boolean>();
        public System.Collections.Generic.List<System.Boolean> isReady = new System.Collections.Generic.List<System.Boolean>();
        public System.Collections.Generic.List<System.Boolean> isSelf = new System.Collections.Generic.List<System.Boolean>();
        public System.Collections.Generic.List<System.Byte> type = new System.Collections.Generic.List<System.Byte>();
        public System.Collections.Generic.List<System.Int32> playlinkUid = new System.Collections.Generic.List<System.Int32>();

        public System.Boolean isCreate;
        public System.Boolean isPublic;
        public System.Int32 LobbyMode;
        public System.Int32 MatchMode;
        public System.Boolean isPlaylinkClientsEnterLobby;
        public System.Byte currentTheme;
        public System.Byte currentThemeCardIdx;
        public System.Collections.Generic.List<UNO.LocalMultiPlayerInfo> PlayersInLobby;
        public System.Boolean isDropIn = false;
        public System.Int32 OnlineMode;

        public System.Collections.Generic.List<int> EmptyLobbyItem = new System.Collections.Generic.List<int>();

        public void WritePlayerPref()
        {
           
        }

        /// <summary>
        /// Builds a new list on every read, with one entry per onlineId entry. Every other parallel
        /// list must hold at least that many items, or indexing throws ArgumentOutOfRangeException,
        /// and any extra items are ignored. Example: with two onlineIds and only one isReady flag,
        /// the first player is built and the second iteration throws.
        /// </summary>
        public System.Collections.Generic.List<OnlinePlayerInfo> playerList
        {
            get
            {
                System.Collections.Generic.List<OnlinePlayerInfo> tempList = new System.Collections.Generic.List<OnlinePlayerInfo>();
                int count = onlineId.Count;
                for (int i = 0; i < count; i++)
                {
                    OnlinePlayerInfo info = new OnlinePlayerInfo();
                    info.PlatformId = new platformId_Orbis();
                    info.PlatformId.npOnlineID = onlineId[i];
                    info.PlatformId.memberId = memberId[i];
                    info.PlatformId.npID = npId[i];
                    info.m_playerName = playerName[i];
                    info.Ishost = isHost[i];
                    info.IsReady = isReady[i];
                    info.IsSelf = isSelf[i];
                    // Casting a byte to the enum accepts any value from 0 to 255, even one that
                    // has no named member.
                    info.Type = (PlayerDef.PlayerType)type[i];
                    info.PlayerPlaylinkUid = playlinkUid[i];
                    tempList.Add(info);
                    // Writes one log line per player each time the property is read.
                    UnityEngine.Debug.Log("ConsoleSelfJoinOnlineLobby->playerList-" + i + "," + info.PlatformId.npOnlineID + "," + info.m_playerName + "," + info.Ishost + "," + info.IsReady + "," + info.IsSelf + "," + info.PlayerPlaylinkUid);
                }
                return tempList;
            }
        }



    }

    [System.Serializable]
    public class PausePlayerData
    {
        public byte Position;
        public System.Int32 Uid;
        public System.Int32 Score;
    }

    [System.Serializable]
    public class ConsoleShowGameOption
    {
        public System.Byte PausePlayerPosition;
        public System.Byte RoundNumber;
        /// <summary>
        /// Its type matches the _scoreMark argument of MatchInfoController.InitMacthInfo, which
        /// shows 0 as a one-round match instead of a number.
        /// </summary>
        public System.Int32 ScoreMark;
        public System.Collections.Generic.List<PausePlayerData> PlayerDatas;
    }

    [System.Serializable]
    public class ConsoleStartMatch
    {
        public System.Byte Position;
        public System.Byte PartnerPlayerPosition;
        public System.Collections.Generic.List<PlayerInfo> PlayerInfos;
    }

    [System.Serializable]
    public class ConsoleCurrentTurnPlayer
    {
        public System.Boolean IsClockwiseDirection;
        public System.Byte Position;
        public System.Byte NextPosition;
    }

    [System.Serializable]
    public class ConsoleAcceptDropIn
    {
        public System.Collections.Generic.List<UNO.LocalMultiPlayerInfo> PlayersInLocalLobby;
        public PL_MessageMatchSetup data;
        public System.Int32 OnlineMode;
    }

    [System.Serializable]
    public class ConsoleEnterGame
    {
        public System.Boolean InGame;
        public System.Collections.Generic.List<System.Byte> IndexOfGuids;
        public System.Byte Position;
        public System.Collections.Generic.List<System.Byte> PartnerPlayerIndexOfGuids;
        public System.Byte PartnerPlayerPosition;
    }

    [System.Serializable]
    public class ConsoleConstraint
    {
        public System.Boolean IsConstraint;
        public System.Boolean IsInMatch;
        public System.Boolean IsOnline;
        public System.Boolean IsInloading;
        public System.Boolean IsSysSuspend;
    }

    [System.Serializable]
    public class ConsoleChooseSevenResult
    {
        public int ChosenPlayerPosition;
    }

    [System.Serializable]
    public class BothSidePlayOrKeep
    {
        public PLAY_OR_KEEP_TYPE PlayOrKeepType;
        public byte Position;
        public bool IsPlayCard;
        /// <summary>
        /// Leaving out the type argument stores PLAY_OR_KEEP_TYPE.eNormal.
        /// </summary>
        public BothSidePlayOrKeep( byte _position, bool _isPlayCard, PLAY_OR_KEEP_TYPE _type = PLAY_OR_KEEP_TYPE.eNormal )
        {
            Position = _position;
            IsPlayCard = _isPlayCard;
            PlayOrKeepType = _type;
        }

    }

    [System.Serializable]
    public class BothSideGameOptionHandle
    {
        public GameOptionHandle Handle;
        public BothSideGameOptionHandle(GameOptionHandle _handle)
        {
            Handle = _handle;
        }
    }

    [System.Serializable]
    public class BothSideRaymanEscape
    {
        public byte Position;
        public BothSideRaymanEscape( Deck_Enum _position )
        {
            // An unchecked cast stores only the low 8 bits of the enum value. For example, a
            // member with value 2 is stored as 2.
            Position = (byte)_position;
        }
    }

    [System.Serializable]
    public class ConsoleSideConstraint
    {
        public bool isPause;
    }
    #endregion
}
