/*
 * Drives one seat's hand on this client in a shedding card game with skips, reverses, draw-twos,
 * wilds, draw-four jokers, stacking, jump-ins and hand swaps. Incoming game events arrive through
 * the public methods (deal, draw, punish, play, challenge, stack, swap, theme actions). These
 * build Card objects, animate them, and add them to the `cards` list, usually in a fly-completion
 * callback. Taps and drags on the hand pass through status checks, update the single selection in
 * m_selectedCards and send the player's decisions through GameMessageManager. The private `status`
 * field is changed only by changePlayerStatus, which runs exit actions for the old status and
 * entry actions for the new one, and it gates which input is accepted. InitPlayer must run first,
 * because it sets the game manager, Def, the play pile and the card lists that almost every other
 * method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valdemex.Util;
using UNO;
using UNOSave;


namespace GallaNix
{
    /// <summary>
    /// The component expects an AudioSource on its own object (read in initPlayerAudios) and a
    /// "Background/bg" child carrying a UISprite (read in UpdatePlayerBg).
    /// </summary>
    public class Player : MonoBehaviour
    {
        public delegate void PreEndTurnProcess();
        /// <summary>
        /// Raised by code outside this class; nothing shown here fires onPreEndTurn or onStartTurn.
        /// </summary>
        public event PreEndTurnProcess onPreEndTurn;

        public delegate void StartTurnProcess();
        public event StartTurnProcess onStartTurn;

        /// <summary>
        /// Shown and hidden through ShowPlayerInfoView and HideWhichInfoView, and hidden again on
        /// every InitPlayerData.
        /// </summary>
        public PlayerInfoView m_PlayerInfoView;

        public WhichPlayerName m_PlayerName;
        /// <summary>
        /// Dimming overlay for the hand, shown on entry to eOutTurn. It is hidden when eOutTurn
        /// ends or the seat becomes the main player, and hideNotYourTurnMask hides it only for the
        /// main player.
        /// </summary>
        public UISprite m_NotYourTurnMask;
        public delegate void CallBackHandler();

        public PlayerDef Def { get; private set; }

        private GameManager m_gameManager;


        /// <summary>
        /// Indexed by the seat's Position in DoOnPlayerTurn, so entry N is the clip for the seat
        /// whose Deck_Enum value is N. A seat whose value is past the end of the array plays no
        /// sound.
        /// </summary>
        public AudioClip[] m_PlayerTurnSounds;


        public enum EPlayerStatus
        {
            ePSNone = 0,
            ePSChallengeDraw4,
            ePSDrawing2Cards,
            ePSChoosePllayOrKeepCard,
            ePSIdleAfterChallengeJokerSuccess,
            ePSDrawing1PlayCard,
            ePSPlayedCard,
            ePSIdle
        }

        [HideInInspector]
        public EPlayerStatus PlayerStatus;//! use for AI

        // punish type
        public enum EPunishType
        {
            PunishUno,
            PunishDrawAndPlay,
            PunishDraw2JokerNormal,
            PunishDraw2JokerStacking,
            PunishAcceptDraw2Joker,
            PunishChallengeJokerSuccess,
            PunishChallengeJokerFailed,
            PunishStackingAfterJokerSuccess,
            PunishSoftTime,
            PunishRabbidsComingThrough,
            PunishRabbidsWBY,
            PunishRaymanPunchingThings,
            PunishJustDanceHotNumber
        }

        [HideInInspector]
        public int PunishDrawCardsNumber;//! use for AI

        /// <summary>
        /// Maps a card's IndexOfGuid to whether the rules allow it this turn. It is set by
        /// SetPlayerCanPlayCard and reset to null on leaving ePlayCard, on entering a draw or skip
        /// status, on choosing to draw and in forcePlayCard. Null therefore also means "not this
        /// player's play turn".
        /// </summary>
        private Dictionary<byte, bool> m_playCardRuleDic;
        /// <summary>
        /// Colour of the last played card as reported with the play permission;
        /// getHighestPriorityCard ranks cards of this colour first.
        /// </summary>
        private COLORS m_lastPlayedCardColor;

        /// <summary>
        /// Popup built for a draw-four challenge (or challenge-or-stack) choice; it stays non-null
        /// until the player answers or ChooseStack/DoChallengeOrDecline closes it.
        /// </summary>
        private GameObject m_currentChallengePopup;

        /// <summary>
        /// Owned by this player and created once in InitPlayerData. Later rounds clear and reseed
        /// it instead of replacing it.
        /// </summary>
        private PlayCardPile m_playCardPile;

        private PLAYER_TYPE m_playerType;

        private GameObject m_skipNotificationEffect;
        private GameObject m_reverseNotificationEffect;
        private GameObject m_draw2NotificationEffect;
        private GameObject m_challengeResuleEffect;

        private UISprite m_playerBackground;

        /// <summary>
        /// Colour group currently spread open when the hand is large enough to collapse (see
        /// isNeedCollapseCards). It is updated on selection, on removing a card, and by
        /// checkCurrentCardColor when no card of that colour is left.
        /// </summary>
        private COLORS m_expandedColor;
        private AudioSource m_turnAudio;
        /// <summary>
        /// Card waiting for a play-or-keep answer; while it is non-null, isCanClick blocks every
        /// tap on the hand.
        /// </summary>
        private Card m_keepOrPlayCard;
        private KeepCardPopup m_keepOrPlayPopup;
        private Card m_currentChallengeCard;
        /// <summary>
        /// Which kind of stack (draw2 or joker) the current eStack selection is for; ChooseStack
        /// reads it to pick the message to send.
        /// </summary>
        private FUNCTIONAL m_stackCardFunctional;
        private GameObject m_stackHint;
        private GameObject m_chooseJokerObject;
        private GameObject m_chooseWildObject;
        private SevenChooseNew m_sevenChoose;
        private GameObject m_jumpInHint;
        private EscapeChoose m_escapeChoose;
        /// <summary>
        /// 255 is the "no jump-in card" sentinel, the same value the priority code uses for "no
        /// card".
        /// </summary>
        private byte m_currentJumpInCardIndexOfGuid = 255;
        /// <summary>
        /// Restricts which cards may be selected. An empty list means no restriction (see
        /// isCanSelectCard). It is filled for stacking and jump-in, and cleared when those choices
        /// end or a new play turn starts.
        /// </summary>
        private List<byte> m_canSelectedCardIndexs = new List<byte>();
        private string m_playerTag = string.Empty;
        /// <summary>
        /// Backing value for IsTouchEnabled; cards added later copy it in InsertCard.
        /// </summary>
        private bool m_isTouchEnabled = true;

        /// <summary>
        /// The player's hand in display order. sortHandCard reorders it and gives each card a depth
        /// from its index.
        /// </summary>
        public List<Card> cards { get; set; }

        public List<Card> flyCards { get; set; }

        /// <summary>
        /// Rest spot of the hand used by FoldHand and ResetStandardTransform; setCardPosition
        /// replaces both values when the seat type changes.
        /// </summary>
        public TransformData StandardTransformData { get; private set; }
        public Transform StandardTransform { get; private set; }

        /// <summary>
        /// Current turn state. It is assigned only inside changePlayerStatus, so any status change
        /// must go through that method for the exit and entry actions to run.
        /// </summary>
        public PLAYER_STATUS status { get; private set; }

        //CallBack
        private CallBackService _punishCallBack; //CallBackService for awating dealing when punishing   
        /// <summary>
        /// Setting a new callback while one is already held first calls AssertIsNull on the held
        /// one, then replaces it.
        /// </summary>
        public CallBackService PunishCallBack
        {
            get
            {
                return _punishCallBack;
            }
            set
            {
                if (_punishCallBack != null)
                {
                    _punishCallBack.AssertIsNull();
                }
                _punishCallBack = value;
            }
        }

        public GameManager GameManagers
        {
            get { return m_gameManager; }
        }

        public Deck_Enum Position
        {
            get { return Def.Position; }
        }

        public string PlayerTag
        {
            get { return m_playerTag; }
        }

        /// <summary>
        /// Turns the BoxCollider of every card in the hand on or off, so a disabled hand receives
        /// no physics touches. changePlayerStatus uses it to lock the hand during eChallenge and
        /// eChooseEffect.
        /// </summary>
        public bool IsTouchEnabled
        {
            get
            {
                return m_isTouchEnabled;
            }
            set
            {
                m_isTouchEnabled = value;
                foreach (var card in cards)
                {
                    card.GetComponent<BoxCollider>().enabled = m_isTouchEnabled;
                }
            }
        }

        /// <summary>
        /// Reveals a hand for the draw-four challenge check. For a non-local seat the hidden object
        /// is switched on and shown at 0.8 scale. DealReconnectCards rebuilds the hand from the
        /// given indexes and moves the seat out of turn. A non-negative challengeGuid names a card
        /// to highlight; forceProcessSelectCard is used because processSelectCard refuses any seat
        /// that is not the main player. A negative value shakes the hand instead.
        /// </summary>
        public void ShowChallengeDraw4Card(List<byte> _indexOfGuids, int challengeGuid)
        {
            if (IsOtherPlayer)
            {
                gameObject.SetActive(true);
            }
            DealReconnectCards(_indexOfGuids, false);
            updateCardsMaterial(IsOutTurnStatus());
            if (IsOtherPlayer)
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            if (challengeGuid >= 0)
            {
                // The int is narrowed to ushort to compare with CardDef.CardGUID, the per-card id;
                // the byte overload of getHandCard matches IndexOfGuid instead.
                Card card = getHandCard((ushort)challengeGuid);
                if (null != card)
                {
                    forceProcessSelectCard(card);
                }
            }
            else
            {
                Util.ShakePlayerHandCards(this);
            }
        }

        /// <summary>
        /// Undoes ShowChallengeDraw4Card and WatchPlayerCards. For a non-local seat the temporary
        /// cards are destroyed, the object is hidden and the status returns to eWaitDealCard. The
        /// local hand is only unselected. The scale is reset to 1 in both cases.
        /// </summary>
        public void ShowChallengeDraw4CardOver()
        {
            if (IsOtherPlayer)
            {
                ClearCurrentCards();
                gameObject.SetActive(false);
                changePlayerStatus(PLAYER_STATUS.eWaitDealCard);
            }
            else
            {
                unSelectAllCards();
            }
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Same reveal as ShowChallengeDraw4Card without a highlighted card or shake;
        /// WatchPlayerCardsOver undoes it.
        /// </summary>
        public void WatchPlayerCards(List<byte> _indexOfGuids)
        {
            if (IsOtherPlayer)
            {
                gameObject.SetActive(true);
            }
            DealReconnectCards(_indexOfGuids, false);
            updateCardsMaterial(IsOutTurnStatus());
            if (IsOtherPlayer)
            {
                transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }

        public void WatchPlayerCardsOver()
        {
            ShowChallengeDraw4CardOver();
        }

        public void SetOtherPlayerName(PlayerDef.PlayerType _type, string _name)
        {
            if (null != m_PlayerName)
            {
                m_PlayerName.SetOtherPlayerName(_type, _name);
            }
        }

        /// <summary>
        /// Order matters: Def must be set before Position builds the render tag, and m_gameManager
        /// before InitPlayerData reads card_center to place the pile.
        /// </summary>
        public void InitPlayer(GameManager _game, PlayerDef _def)
        {
            m_gameManager = _game;
            Def = _def;

            // Each seat gets its own render layer named from its position, e.g. Position value 2
            // gives "GamePlayer2". Every effect or popup this class spawns is moved to that layer
            // with Util.SetRenderLayer.
            m_playerTag = "GamePlayer" + (int)Position;
            Util.SetRenderLayer(gameObject, m_playerTag);

            InitPlayerData();

            // set player type when init player
            SetPlayerType(PLAYER_TYPE.eOther);

            initPlayerInput();
            initPlayerAudios();

            // set current player bg
            UpdatePlayerBg();

            // Until SetPlayerType picks the main or partner layout, the hand's rest spot is a copy
            // of the challenge-draw-four anchor.
            setCardPosition(Util.CloneTransform(m_gameManager.card_challenge_draw4.transform),
                                m_gameManager.card_anchor.transform);
        }

        /// <summary>
        /// Resets the seat for a fresh game: it clears the pile and destroys the current and flying
        /// cards, or creates the containers on first use. Then it hides the name and info tips,
        /// shows the not-your-turn mask and waits for dealing.
        /// </summary>
        public void InitPlayerData()
        {
            if (m_playCardPile != null)
            {
                m_playCardPile.ClearPileCards();
            }
            else
            {
                // The pile is centred on card_center and keeps living across rounds; NextRound
                // reseeds and clears it rather than building a new one.
                m_playCardPile = new PlayCardPile(m_gameManager.card_center.transform);
            }

            if (cards != null)
            {
                ClearCurrentCards();
            }
            else
            {
                cards = new List<Card>();
            }

            if (flyCards != null)
            {
                ClearCurrentFlyCards();
            }
            else
            {
                flyCards = new List<Card>();
            }


            //init current player action tip & info view
            HideWhichPlayerName();
            HideWhichInfoView();

            showNotYourTurnMask(true);

            // mode enum
            changePlayerStatus(PLAYER_STATUS.eWaitDealCard);
        }

        /// <summary>
        /// On re-initialisation any turn sound still playing is stopped; on the first call the
        /// AudioSource is looked up once and cached.
        /// </summary>
        private void initPlayerAudios()
        {
            if (null != m_turnAudio)
            {
                m_turnAudio.Stop();
            }
            else
            {
                m_turnAudio = transform.GetComponent<AudioSource>();
            }
        }
        /// <summary>
        /// The background child is looked up once, then its sprite is renamed from the selected
        /// theme, e.g. a theme whose ToString is "Classic" gives "game_bg_Classic".
        /// </summary>
        public void UpdatePlayerBg()
        {
            if (null == m_playerBackground)
            {
                m_playerBackground = transform.Find("Background").Find("bg").GetComponent<UISprite>();
            }
            m_playerBackground.spriteName = "game_bg_" + SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentSelectedTheme.ToString();
        }
        //! set player background active
        void setBackgroundActive(bool _active)
        {
        }

        #region player tips
        //show whichplayer name
        public void ShowWhichPlayerName()
        {
            if (null != m_PlayerName) { m_PlayerName.SetActive(true); }
        }
        //hide whichplayer name
        public void HideWhichPlayerName()
        {
            if (null != m_PlayerName) { m_PlayerName.SetActive(false); }
        }
        public void ShowPlayerInfoView()
        {
            if (null != m_PlayerInfoView) { m_PlayerInfoView.SetActive(true); }
        }
        public void HideWhichInfoView()
        {
            if (null != m_PlayerInfoView) { m_PlayerInfoView.SetActive(false); }
        }
        #endregion

        public bool IsMainPlayer
        {
            get { return PLAYER_TYPE.eMain == m_playerType; }
        }


        public bool IsPartnerPlayer
        {
            get { return PLAYER_TYPE.ePartner == m_playerType; }
        }


        /// <summary>
        /// Any type that is neither eMain nor ePartner counts as "other", which hides the seat
        /// object and makes it use the temporary reveal paths.
        /// </summary>
        public bool IsOtherPlayer
        {
            get { return (false == IsMainPlayer) && (false == IsPartnerPlayer); }
        }

        // set player type
        public void SetPlayerType(PLAYER_TYPE _playerType)
        {
            // Acts only on a real change, so calling it again with the same type does not re-run
            // the layout. Main and partner seats become visible and take the card_bottom anchor;
            // the main seat also drops its mask. An eOther seat is simply deactivated.
            if (m_playerType != _playerType)
            {
                m_playerType = _playerType;

                switch (m_playerType)
                {
                    case PLAYER_TYPE.eMain:
                        if (null != m_PlayerName) { m_PlayerName.SetIsMainPlayer(true); }
                        hideNotYourTurnMask();

                        gameObject.SetActive(true);
                        setBackgroundActive(true);
                        setCardPosition(Util.CloneTransform(m_gameManager.card_bottom.transform),
                                            m_gameManager.card_anchor.transform);

                        break;
                    case PLAYER_TYPE.ePartner:
                        if (null != m_PlayerName) { m_PlayerName.SetIsMainPlayer(false); }
                        gameObject.SetActive(true);
                        setBackgroundActive(true);
                        setCardPosition(Util.CloneTransform(m_gameManager.card_bottom.transform),
                                            m_gameManager.card_anchor.transform);
                        break;
                    case PLAYER_TYPE.eOther:
                        gameObject.SetActive(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Only the main player gets the "your turn" banner and sound. The sound is skipped while
        /// the turn source is still playing. Its volume is the stored SoundValue setting (default
        /// 100) passed as the one-shot volume scale.
        /// </summary>
        public void DoOnPlayerTurn()
        {
            if (IsMainPlayer)
            {
                m_gameManager.ShowYourTurn();
                //play your turn audio
                if (null != m_turnAudio && !m_turnAudio.isPlaying)
                {
                    if ((int)Position < m_PlayerTurnSounds.Length)
                    {
                        AudioClip clip = m_PlayerTurnSounds[(int)Position];
                        if (null != clip && null != SimpleSingleton<SaveData>.Instance)
                        {
                            float sfxVal = (float)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.SoundValue, 100.0f);
                            m_turnAudio.PlayOneShot(clip, sfxVal);
                        }
                    }
                }
            }
        }
        #region handcard
        /// <summary>
        /// Claims the card for this player and copies the hand's touch state onto it before adding
        /// it at the end; a null card is ignored. Order in the list is fixed later by sortHandCard.
        /// </summary>
        public void InsertCard(Card _card)
        {
            if (null != _card)
            {
                _card.CheckOwner(this);
                _card.IsTouchEnabled = IsTouchEnabled;
                cards.Add(_card);
            }
        }
        public void InsertCards(List<Card> _cards)
        {
            foreach (var card in _cards)
            {
                InsertCard(card);
            }
        }
        public void ClearCards()
        {
            cards.Clear();
        }
        /// <summary>
        /// Besides removing the card, this records its colour as the expanded colour, so after
        /// playing a red card the collapsed hand keeps the red group open if any red is left.
        /// </summary>
        public void RemoveCard(Card _card)
        {
            if (null != _card)
            {
                m_expandedColor = _card.Def.Color;
                cards.Remove(_card);
            }
        }
        /// <summary>
        /// Unselects first so no selection or hint points at a destroyed card, then destroys every
        /// card object and empties the list.
        /// </summary>
        public void ClearCurrentCards()
        {
            unSelectAllCards();
            foreach (var card in cards)
            {
                card.Destroy();
            }
            ClearCards();
        }
        public void ClearFlyCards()
        {
            flyCards.Clear();
        }
        public void ClearCurrentFlyCards()
        {
            foreach (var card in flyCards)
            {
                card.Destroy();
            }
            ClearFlyCards();
        }
        public Card GetFirstCard()
        {
            Card card = null;
            if (null != cards && cards.Count > 0)
            {
                card = cards[0];
            }

            return card;
        }
        /// <summary>
        /// Relies on Card's own comparison for List.Sort, then renumbers depths from 1 in list
        /// order. getDragCard later uses those depths to pick the top card under a touch.
        /// </summary>
        private void sortHandCard()
        {
            cards.Sort();
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].SetDepth(i + 1);
            }
        }
        /// <summary>
        /// Looks up by IndexOfGuid, the byte index used in network messages, and returns the first
        /// match or null.
        /// </summary>
        private Card getHandCard(byte _indexOfGuid)
        {
            Card card = cards.Find(c => c.Def.IndexOfGuid == _indexOfGuid);
            return card;
        }
        private Card getHandCard(ushort _guid)
        {
            Card card = cards.Find(c => c.Def.CardGUID == _guid);
            return card;
        }
        /// <summary>
        /// Picks the card an automatic play would choose. In eStack the candidates are the
        /// collected stack cards; otherwise they are the entries marked playable in the rule
        /// dictionary. They are folded pairwise through checkHigherPriorityIndexOfGuid, starting
        /// from 255 ("none"), and the result is null when nothing qualifies.
        /// </summary>
        private Card getHighestPriorityCard()
        {
            Card card = null;
            byte highestIndexOfGuid = 255;

            if (PLAYER_STATUS.eStack == status)
            {
                foreach (var indexOfGuid in m_canSelectedCardIndexs)
                {
                    highestIndexOfGuid = checkHigherPriorityIndexOfGuid(m_lastPlayedCardColor, highestIndexOfGuid, indexOfGuid);
                }
            }
            else if (null != m_playCardRuleDic)
            {
                foreach (var indexOfGuid in m_playCardRuleDic)
                {
                    if (indexOfGuid.Value)
                    {
                        highestIndexOfGuid = checkHigherPriorityIndexOfGuid(m_lastPlayedCardColor, highestIndexOfGuid, indexOfGuid.Key);
                    }
                }
            }

            if (highestIndexOfGuid != 255)
            {
                card = getHandCard(highestIndexOfGuid);
            }
            return card;
        }

        // return the higher priority index of indexofguid
        private byte checkHigherPriorityIndexOfGuid(COLORS _currentColor, byte _indexOfGuid1, byte _indexOfGuid2)
        {
            // Pairwise winner between two card indexes, where 255 means "no card". If one side is
            // 255 the other wins; if both are 255 the result stays 255.
            byte higherPriority = 255;

            if (_indexOfGuid1 == 255 && _indexOfGuid2 != 255)
            {
                higherPriority = _indexOfGuid2;
            }
            else if (_indexOfGuid1 != 255 && _indexOfGuid2 == 255)
            {
                higherPriority = _indexOfGuid1;
            }
            else if (_indexOfGuid1 != 255 && _indexOfGuid2 != 255)
            {
                // 1. current color first
                // 2. skip
                // 3. draw2
                // 4. reverse
                // 5. other cards big priority first

                CardDef card1 = new CardDef(_indexOfGuid1, 0, false);
                // A throwaway CardDef is built only to read colour and function from each index;
                // ties on every rule fall back to the larger index.
                CardDef card2 = new CardDef(_indexOfGuid2, 0, false);

                // 1. current color first
                if (card1.Color == _currentColor && card2.Color != _currentColor)
                {
                    higherPriority = _indexOfGuid1;
                }
                else if (card1.Color != _currentColor && card2.Color == _currentColor)
                {
                    higherPriority = _indexOfGuid2;
                }
                else if (card1.Color != _currentColor && card2.Color != _currentColor)
                {
                    // - if both cards are not current color, keep jokers and wilds back
                    if (card1.Functional == FUNCTIONAL.joker && card2.Functional != FUNCTIONAL.joker)
                    {
                        higherPriority = _indexOfGuid2;
                    }
                    else if (card1.Functional != FUNCTIONAL.joker && card2.Functional == FUNCTIONAL.joker)
                    {
                        higherPriority = _indexOfGuid1;
                    }
                    else if (card1.Functional == FUNCTIONAL.joker && card2.Functional == FUNCTIONAL.joker)
                    {
                        higherPriority = (_indexOfGuid1 > _indexOfGuid2) ? _indexOfGuid1 : _indexOfGuid2;
                    }
                    else if (card1.Functional == FUNCTIONAL.wild && card2.Functional != FUNCTIONAL.wild)
                    {
                        higherPriority = _indexOfGuid2;
                    }
                    else if (card1.Functional != FUNCTIONAL.wild && card2.Functional == FUNCTIONAL.wild)
                    {
                        higherPriority = _indexOfGuid1;
                    }
                    else
                    {
                        //// two numbers
                        higherPriority = (_indexOfGuid1 > _indexOfGuid2) ? _indexOfGuid1 : _indexOfGuid2;
                    }
                }
                else if (card1.Color == _currentColor && card2.Color == _currentColor)
                {
                    // skip
                    if (card1.Functional == FUNCTIONAL.skip && card2.Functional != FUNCTIONAL.skip)
                    {
                        higherPriority = _indexOfGuid1;
                    }
                    else if (card1.Functional != FUNCTIONAL.skip && card2.Functional == FUNCTIONAL.skip)
                    {
                        higherPriority = _indexOfGuid2;
                    }
                    else if (card1.Functional == FUNCTIONAL.skip && card2.Functional == FUNCTIONAL.skip)
                    {
                        higherPriority = (_indexOfGuid1 > _indexOfGuid2) ? _indexOfGuid1 : _indexOfGuid2;
                    }
                    else if (card1.Functional == FUNCTIONAL.draw2 && card2.Functional != FUNCTIONAL.draw2)
                    {
                        higherPriority = _indexOfGuid1;
                    }
                    else if (card1.Functional != FUNCTIONAL.draw2 && card2.Functional == FUNCTIONAL.draw2)
                    {
                        higherPriority = _indexOfGuid2;
                    }
                    else if (card1.Functional == FUNCTIONAL.draw2 && card2.Functional == FUNCTIONAL.draw2)
                    {
                        higherPriority = (_indexOfGuid1 > _indexOfGuid2) ? _indexOfGuid1 : _indexOfGuid2;
                    }
                    else if (card1.Functional == FUNCTIONAL.reverse && card2.Functional != FUNCTIONAL.reverse)
                    {
                        higherPriority = _indexOfGuid1;
                    }
                    else if (card1.Functional != FUNCTIONAL.reverse && card2.Functional == FUNCTIONAL.reverse)
                    {
                        higherPriority = _indexOfGuid2;
                    }
                    else
                    {
                        //// two numbers
                        higherPriority = (_indexOfGuid1 > _indexOfGuid2) ? _indexOfGuid1 : _indexOfGuid2;
                    }
                }
            }
            return higherPriority;
        }

        /// <summary>
        /// Only stores the rest spot; nothing moves until a fold, unfold or layout call reads it.
        /// </summary>
        public void setCardPosition(TransformData transformdata, Transform transForm)
        {
            StandardTransformData = transformdata;
            StandardTransform = transForm;
        }

        /// <summary>
        /// Restores the anchor transform to the saved snapshot, re-parenting it last.
        /// </summary>
        public void ResetStandardTransform()
        {
            StandardTransform.position = StandardTransformData.position;
            StandardTransform.rotation = StandardTransformData.rotation;
            StandardTransform.localPosition = StandardTransformData.localPosition;
            StandardTransform.localScale = StandardTransformData.localScale;
            StandardTransform.localPosition = StandardTransformData.localPosition;
            StandardTransform.parent = StandardTransformData.parent;
        }

        public int GetAllCardsCount()
        {
            return cards.Count;
        }

        /// <summary>
        /// Refreshes the expanded colour first, so the result names a colour the hand actually
        /// holds whenever the hand is not empty.
        /// </summary>
        public int GetCurrentCardColor()
        {
            checkCurrentCardColor();
            return (int)m_expandedColor;
        }

        /// <summary>
        /// Keeps the current expanded colour if any card still has it; otherwise it falls back to
        /// the first card's colour. An empty hand leaves the value untouched.
        /// </summary>
        private void checkCurrentCardColor()
        {
            if (cards.Count > 0)
            {
                foreach (var card in cards)
                {
                    if (card.Def.Color == m_expandedColor)
                    {
                        return;
                    }
                }
                m_expandedColor = cards[0].Def.Color;
            }
        }



        int GetColorValue(Card _card)
        {
            int colorBumber = (int)_card.Def.Color;
            return colorBumber;
        }

        /// <summary>
        /// Fills per-colour counts by walking the hand and counting runs of equal colour, so the
        /// totals match the hand when cards of one colour sit next to each other. An empty hand
        /// returns before the reset, leaving the dictionary as it was.
        /// </summary>
        public void GetCardColorLocate(ref Dictionary<COLORS, int> _cardColorLocate)
        {
            if (null == cards || cards.Count == 0)
            {
                return;
            }

            int oldColorValue = 0;
            int colorCount = 0;
            int cardCount = cards.Count;

            // Zeroes colour keys 0 to 4 before counting.
            for (int i = 0; i < 5; ++i)
            {
                _cardColorLocate[(COLORS)i] = 0;
            }
            // Trace for colours [1,1,3]: the first card differs from the start value 0, so [0]=0
            // is written and counting starts at 1. The second card raises the count to 2. The
            // third card writes [1]=2 and restarts at 1, and because it is the last card [3]=1 is
            // written. A colour that shows up in two separate runs ends with the count of its last
            // run.
            for (int i = 0; i < cardCount; i++)
            {
                if (GetColorValue(cards[i]) == oldColorValue)
                {
                    colorCount++;
                }
                else
                {
                    _cardColorLocate[(COLORS)oldColorValue] = colorCount;
                    colorCount = 1;
                    oldColorValue = GetColorValue(cards[i]);
                }
                if (i == (cardCount - 1))
                {
                    _cardColorLocate[(COLORS)oldColorValue] = colorCount;
                }
            }
        }
        #endregion

        #region player status
        /// <summary>
        /// Used after this seat acts: it ends the turn state and takes down the main player's "your
        /// turn" banner.
        /// </summary>
        public void ChangePlayerToOutTurn()
        {
            changePlayerStatus(PLAYER_STATUS.eOutTurn);
            m_gameManager.HideYourTurn();
        }
        /// <summary>
        /// Setting the same status again does nothing. Otherwise the first switch runs exit actions
        /// for the old status and the second runs entry actions for the new one; the field itself
        /// is updated only after both, so the entry code still sees the old value in `status`.
        /// </summary>
        private void changePlayerStatus(PLAYER_STATUS _status)
        {
            if (_status != status)
            {
                //End
                switch (status)
                {
                    // Leaving eOutTurn lifts the mask (for the main player only, via
                    // hideNotYourTurnMask).
                    case PLAYER_STATUS.eOutTurn:
                        hideNotYourTurnMask();
                        break;
                    // Leaving the play turn drops the play permissions and hides the draw and
                    // waiting-for-call prompts.
                    case PLAYER_STATUS.ePlayCard:
                        m_playCardRuleDic = null;
                        m_gameManager.HideDrawCard(true);
                        m_gameManager.HideWaitingCallUNO();
                        break;
                    case PLAYER_STATUS.eChallenge:
                    case PLAYER_STATUS.eChooseEffect:
                        IsTouchEnabled = true;
                        break;
                    // When the challenge animation ends, the hand is re-sorted and laid out
                    // immediately (duration 0).
                    case PLAYER_STATUS.eChallengeAnimation:
                        UpdateCardsPosition(true, 0);
                        break;
                    // Leaving eJumpIn recycles the jump-in hint; leaving a stack status recycles
                    // the stack hint.
                    case PLAYER_STATUS.eJumpIn:
                        jumpInHintHandler();
                        break;
                    case PLAYER_STATUS.eStack:
                    case PLAYER_STATUS.eChallengeOrStack:
                        hideStackHint();
                        break;
                }

                //Start
                switch (_status)
                {
                    case PLAYER_STATUS.eOutTurn:

                        // `status` is still the old value here, so a selection left from a jump-in
                        // or stack offer is cleared only when the turn ends from one of those
                        // states.
                        if (status == PLAYER_STATUS.eJumpIn
                            || status == PLAYER_STATUS.eWaitJumpInResult
                            || status == PLAYER_STATUS.eStack
                            || status == PLAYER_STATUS.eChallengeOrStack)
                        {
                            unSelectAllCards();
                        }

                        // Entering eOutTurn fades the dimming mask in from alpha 0.
                        showNotYourTurnMask(true);
                        break;
                    case PLAYER_STATUS.eChallenge:
                    case PLAYER_STATUS.eChooseEffect:
                        IsTouchEnabled = false;
                        break;
                    case PLAYER_STATUS.eChallengeOrStack:
                        IsTouchEnabled = true;
                        break;
                    // Any draw or skip cancels an unfinished play turn the same way leaving
                    // ePlayCard does, and also drops the selection.
                    case PLAYER_STATUS.eDraw:
                    case PLAYER_STATUS.eDrawPlayOrKeep:
                    case PLAYER_STATUS.eDrawPlayOrKeepTheme:
                    case PLAYER_STATUS.eSkip:
                        unSelectAllCards();
                        m_playCardRuleDic = null;
                        m_gameManager.HideDrawCard(true);
                        m_gameManager.HideWaitingCallUNO();
                        break;
                    case PLAYER_STATUS.ePlayCard:
                    case PLAYER_STATUS.eJumpIn:
                    case PLAYER_STATUS.eStack:
                    case PLAYER_STATUS.eSwapCards:
                        break;
                }
                status = _status;
                // Card tint and selection highlight are refreshed after every change, so a card
                // turns dim when the player leaves the turn and bright again on the next one.
                updateCardsMaterial(IsOutTurnStatus());
                updateCurrentCardHighlight(IsOutTurnStatus());
            }
        }
        public bool IsOutTurnStatus()
        {
            return (PLAYER_STATUS.eOutTurn == status);
        }
        private bool isStackStatus()
        {
            return (status == PLAYER_STATUS.eStack || PLAYER_STATUS.eChallengeOrStack == status);
        }
        private bool isJumpInStatus()
        {
            return (PLAYER_STATUS.eJumpIn == status);
        }
        private bool isNormalStatus()
        {
            return (PLAYER_STATUS.ePlayCard == status);
        }
        /// <summary>
        /// These are the statuses where the player could still act after calling, so CallUno shows
        /// a waiting label instead of simply closing the prompt.
        /// </summary>
        private bool isNeedShowWaitingCallUNO()
        {
            return status == PLAYER_STATUS.ePlayCard
                || status == PLAYER_STATUS.eDrawPlayOrKeep
                || PLAYER_STATUS.eDrawPlayOrKeepTheme == status;
        }
        /// <summary>
        /// With animation the mask fades in from alpha 0 through its TweenAlpha; without it the
        /// mask is set straight to its resting alpha.
        /// </summary>
        private void showNotYourTurnMask(bool _needAni = true)
        {
            if (null != m_NotYourTurnMask)
            {
                m_NotYourTurnMask.gameObject.SetActive(true);

                if (_needAni)
                {
                    m_NotYourTurnMask.alpha = 0;
                    m_NotYourTurnMask.gameObject.GetComponent<TweenAlpha>().tweenFactor = 0;
                    m_NotYourTurnMask.gameObject.GetComponent<TweenAlpha>().PlayForward();
                }
                else
                {
                    m_NotYourTurnMask.alpha = 0.627f;
                }
            }
        }
        /// <summary>
        /// Only the main player's mask is ever hidden; other seats keep theirs even when their turn
        /// starts.
        /// </summary>
        private void hideNotYourTurnMask()
        {
            if (null != m_NotYourTurnMask && IsMainPlayer)
            {
                m_NotYourTurnMask.gameObject.SetActive(false);
            }
        }
        private void updateCardMaterial(Card _card, bool _isOutTurn)
        {
            if (null != _card)
            {
                _card.UpdateCardMaterialWithPlayer(_isOutTurn, 1.5f);
            }
        }
        public void RefCardMaterial(bool _isOutTurn)
        {
            updateCardsMaterial(_isOutTurn);
        }
        /// <summary>
        /// In a tutorial during this player's turn, each card is dimmed unless it is one of the
        /// guided choices in m_choice; while the call button is enabled every card is dimmed.
        /// Otherwise all cards follow the out-of-turn flag.
        /// </summary>
        private void updateCardsMaterial(bool _isOutTurn)
        {
            if (m_gameManager.IsTutorial() && !_isOutTurn)
            {
                for (int iter = 0; iter != this.cards.Count; iter++)
                {
                    bool isOutOfTutorialChoice = false;
                    if (m_gameManager.CallUnoBtnEnabled())
                    {
                        isOutOfTutorialChoice = true;
                    }
                    else
                    {
                        isOutOfTutorialChoice = !m_gameManager.m_choice.Contains(this.cards[iter].Def.CardGUID);
                    }
                    updateCardMaterial(this.cards[iter], isOutOfTutorialChoice);
                }
            }
            else
            {
                foreach (var card in cards)
                {
                    updateCardMaterial(card, _isOutTurn);
                }
            }
        }
        #endregion

        #region info
        /// <summary>
        /// eRoundEnd blocks every tap through isCanClick until NextRound moves back to
        /// eWaitDealCard.
        /// </summary>
        public void RoundEnd()
        {
            changePlayerStatus(PLAYER_STATUS.eRoundEnd);
        }
        /// <summary>
        /// The pile is reseeded with the round's seed before being cleared, so every client gets
        /// the same pile layout for the new round.
        /// </summary>
        public void NextRound(int _seed)
        {
            ClearCurrentFlyCards();
            ClearCurrentCards();
            m_playCardPile.InitRandom(_seed);
            m_playCardPile.ClearPileCards();
            changePlayerStatus(PLAYER_STATUS.eWaitDealCard);
        }
        #endregion

        #region play pile
        private void clearCardPile()
        {
            m_playCardPile.ClearPileCards();
        }
        /// <summary>
        /// Builds a new card for the index and places it on the pile without flight; used when
        /// rebuilding the pile after a reconnect.
        /// </summary>
        private Card addCardToPile(byte _indexOfGuid, bool _needAni)
        {
            CardDef def = new CardDef(_indexOfGuid, 0, false);
            Card card = Card.CreateCard(m_gameManager, this, def, false);
            addCardToPile(card, _needAni, null);
            return card;
        }
        /// <summary>
        /// The pile decides the card's slot. With animation the card flies there in 0.4 s and the
        /// handler runs on arrival. Without animation it is snapped into place and the handler is
        /// called at once, so handlers must unsubscribe themselves, as showPlayedCardEffect does.
        /// </summary>
        private void addCardToPile(Card _card, bool _needAni, Card.FlyToTargetHandle _handle = null)
        {
            CardPosition destPos = m_playCardPile.AddCardToPile(_card);

            if (_needAni)
            {
                _card.FlyToTarget(destPos, 0.4f, 0f);
                if (null != _handle)
                {
                    _card.OnFlyToTargetHandle += _handle;
                }
            }
            else
            {
                _card.transform.position = destPos.p;
                _card.transform.rotation = destPos.q;
                if (null != _handle)
                {
                    _card.OnFlyToTargetHandle += _handle;
                    _handle(_card);
                }
            }
        }
        /// <summary>
        /// Recolours the wild on top of the pile once its colour is known; ChooseJokerResult does
        /// the same for a joker.
        /// </summary>
        public void ChooseWildResult(COLORS _color)
        {
            m_playCardPile.ChoosePileCardTopWildColor(_color);
        }
        public void ChooseJokerResult(COLORS _color)
        {
            m_playCardPile.ChoosePileCardTopJokerColor(_color);
        }
        #endregion

        #region reconnect
        /// <summary>
        /// Used when a reconnect finishes: the hand and pile are rebuilt only if the server's hand
        /// differs from the one shown. ReconnectRestore rebuilds both in every case.
        /// </summary>
        public void ReconnectComplete(List<byte> _indexOfGuids, List<byte> _pileIndexOfGuids, COLORS _lastColor)
        {
            //check handCards
            bool needRefresh = needRefreshCards(_indexOfGuids);
            if (needRefresh)
            {
                DealReconnectCards(_indexOfGuids);
                initReconnectPlayPile(_pileIndexOfGuids, _lastColor);
            }
        }
        /// <summary>
        /// Refreshes when the counts differ or when a server index has no card with that
        /// IndexOfGuid. It checks membership, not multiplicity: server [a,a] against a shown hand
        /// [a,b] finds both and reports no refresh.
        /// </summary>
        bool needRefreshCards(List<byte> _indexOfGuids)
        {
            bool needRefresh = false;
            //several cases check if player's cards are same
            if (_indexOfGuids.Count != cards.Count)
            {
                needRefresh = true;
            }
            else
            {
                foreach (var indexofguid in _indexOfGuids)
                {
                    bool ifmatch = false;
                    foreach (var card in cards)
                    {
                        if (indexofguid == card.Def.IndexOfGuid)
                        {
                            ifmatch = true;
                            break;
                        }
                    }
                    if (!ifmatch)
                    {
                        needRefresh = true;
                        break;
                    }
                    else
                    {
                        needRefresh = false;
                    }

                }

            }
            return needRefresh;
        }
        public void ReconnectRestore(List<byte> _indexOfGuids, List<byte> _pileIndexOfGuids, COLORS _lastColor)
        {
            DealReconnectCards(_indexOfGuids);
            initReconnectPlayPile(_pileIndexOfGuids, _lastColor);
        }
        #endregion
        #region cards
        /// <summary>
        /// Replaces the whole hand with new cards for the given indexes, laid out at once with no
        /// animation. Unless called as a cheat, the seat also leaves its turn first, which clears
        /// the mask state and selection.
        /// </summary>
        public void DealReconnectCards(List<byte> _indexOfGuids, bool _isCheat = false)
        {
            ClearCurrentCards();

            if (!_isCheat) { ChangePlayerToOutTurn(); }

            foreach (byte guid in _indexOfGuids)
            {
                CardDef def = new CardDef(guid, 0, false);
                Card card = Card.CreateCard(m_gameManager, this, def, false);
                InsertCard(card);
            }
            UpdateCardsPosition(true, 0);
        }
        /// <summary>
        /// Rebuilds the visible pile from a server list whose last entry is the top card. Only the
        /// last five entries are recreated, e.g. with 8 entries indexes 3 to 7. A wild or joker on
        /// top takes the last chosen colour unless that colour is NOColor.
        /// </summary>
        private void initReconnectPlayPile(List<byte> _pileIndexOfGuids, COLORS _lastColor)
        {
            clearCardPile();
            if (null != _pileIndexOfGuids)
            {
                Card topCard = null;
                if (_pileIndexOfGuids.Count > 5)
                {
                    for (int i = _pileIndexOfGuids.Count - 5; i < _pileIndexOfGuids.Count; i++)
                    {
                        topCard = addCardToPile(_pileIndexOfGuids[i], false);
                    }
                }
                else
                {
                    foreach (byte pileIndexOfGuid in _pileIndexOfGuids)
                    {
                        topCard = addCardToPile(pileIndexOfGuid, false);
                    }
                }
                if (null != topCard)
                {
                    if (FUNCTIONAL.wild == topCard.functional || FUNCTIONAL.joker == topCard.functional)
                    {
                        if (_lastColor != COLORS.NOColor)
                        {
                            topCard.SwitchColor(_lastColor);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs only while the seat is waiting for the deal. It starts 0.12 s per deal index, so
        /// seat 3 begins after 0.36 s, and then flies one card every 0.48 s. Seven cards take 3.36
        /// s before the fold and unfold flourish.
        /// </summary>
        public IEnumerator DealCards(List<byte> _indexOfGuids, int _dealIndex, PLAYER_STATUS _status = PLAYER_STATUS.eOutTurn)
        {
            if (PLAYER_STATUS.eWaitDealCard == status)
            {
                yield return new WaitForSeconds(0.12f * _dealIndex);
                foreach (byte indexOfGuid in _indexOfGuids)
                {
                    CardDef def = new CardDef(indexOfGuid, 0, false);

                    DealCard(def);
                    yield return new WaitForSeconds(0.48f);
                }
                yield return new WaitForSeconds(0.8f);
                FoldHand(0.4f);
                yield return new WaitForSeconds(0.5f);
                UnFoldHand(0.4f);
                yield return new WaitForSeconds(0.2f);

                // If play permissions arrived while the deal was animating, the turn starts now;
                // otherwise the seat takes the requested status, which is out of turn by default.
                if (null != m_playCardRuleDic)
                {
                    changePlayerStatus(PLAYER_STATUS.ePlayCard);
                }
                else if (PLAYER_STATUS.eWaitDealCard == status)
                {
                    changePlayerStatus(_status);
                }

                if (IsMainPlayer)
                {
                    m_gameManager.ShowClockwiseDirectionArraw();
                }
            }
        }
        /// <summary>
        /// The card is only added to the hand when its deal flight lands (onDealCard). Removing
        /// before adding keeps a single subscription even if this card had one already.
        /// </summary>
        public void DealCard(CardDef _def)
        {
            Card newCard = Card.CreateCard(m_gameManager, this, _def, false);

            newCard.DealWithAnimation(0f);
            newCard.OnFlyToTargetHandle -= onDealCard;
            newCard.OnFlyToTargetHandle += onDealCard;
        }
        private void onDealCard(Card _card)
        {
            _card.OnFlyToTargetHandle -= onDealCard;
            InsertCard(_card);
            updateCardMaterial(_card, IsOutTurnStatus());
            // Dealt cards are laid out without re-sorting; sorting happens in the UnFoldHand after
            // the deal.
            UpdateCardsPosition(false, 0.2f);
        }
        /// <summary>
        /// Main player chose to draw instead of playing: every turn prompt is closed, permissions
        /// are dropped and the request is sent. The drawn card arrives later through DrawCard.
        /// </summary>
        public void ChooseDrawCard()
        {
            if (IsMainPlayer)
            {
                m_gameManager.HideYourTurn();
                m_gameManager.HideDrawCard(true);
                m_gameManager.HideStacking();
                m_gameManager.ShowMainPlayer();
                m_playCardRuleDic = null;
                changePlayerStatus(PLAYER_STATUS.eDraw);
                GameMessageManager.Instance().ChooseDrawCard(this);
            }
        }
        public void DrawCard(byte _indexOfGuid, ushort _teaserGuid = 0, bool _isTeaser = false)
        {
            CardDef def = new CardDef(_indexOfGuid, _teaserGuid, _isTeaser);
            DrawCard(def, true, _isTeaser);
        }
        /// <summary>
        /// As with dealing, the card joins the hand only when it lands (onDrawCard), then the hand
        /// is sorted and laid out. A teaser flag is passed through to card creation.
        /// </summary>
        public void DrawCard(CardDef _def, bool _isNeedChangePlayerStatus = true, bool _isTeaser = false)
        {
            if (_isNeedChangePlayerStatus)
            {
                changePlayerStatus(PLAYER_STATUS.eDraw);
            }

            Card newCard = Card.CreateCard(m_gameManager, this, _def, _isTeaser);

            newCard.DrawWithAnimation(0.2f);
            newCard.OnFlyToTargetHandle -= onDrawCard;
            newCard.OnFlyToTargetHandle += onDrawCard;
        }
        private void onDrawCard(Card _card)
        {
            _card.OnFlyToTargetHandle -= onDrawCard;

            InsertCard(_card);
            updateCardMaterial(_card, IsOutTurnStatus());
            UpdateCardsPosition(true, 0.2f);
        }
        /// <summary>
        /// Draws without changing status, so a cheat draw can happen in the middle of any state.
        /// </summary>
        public void ProcessCheatDrawAnyCard(byte _indexOfGuid)
        {
            CardDef def = new CardDef(_indexOfGuid, 0, false);
            DrawCard(def, false);
        }
        /// <summary>
        /// Shows the number of cards to draw and starts drawing them one after another.
        /// </summary>
        public void PunishDrawCards(List<byte> _indexOfGuids)
        {
            ShowPunishDrawCardsCount(_indexOfGuids.Count, 1.2f);
            StartCoroutine(PunishDrawCardsIpml(_indexOfGuids));
        }
        /// <summary>
        /// Not an iterator itself: the list of defs is built as soon as this is called, and the
        /// returned enumerator from PunishDrawCards is what StartCoroutine steps through.
        /// </summary>
        public IEnumerator PunishDrawCardsIpml(List<byte> _indexOfGuids)
        {
            List<CardDef> _defs = new List<CardDef>();
            foreach (byte guid in _indexOfGuids)
            {
                _defs.Add(new CardDef(guid, 0, false));
            }
            return PunishDrawCards(_defs);
        }
        public IEnumerator PunishDrawCards(List<CardDef> _defs)
        {
            // This check only decides whether the status changes before the first card; each
            // PunishDrawCard call still moves the seat into eDraw.
            if (status != PLAYER_STATUS.ePlayCard)
            {
                changePlayerStatus(PLAYER_STATUS.eDraw);
            }

            foreach (CardDef def in _defs)
            {
                PunishDrawCard(def);
                // Cards leave 0.36 s apart, so a draw-four lasts about 1.44 s.
                yield return new WaitForSeconds(0.36f);
            }
        }
        public void PunishDrawCard(byte _indexOfGuid)
        {
            CardDef def = new CardDef(_indexOfGuid, 0, false);
            PunishDrawCard(def);
        }
        public void PunishDrawCard(CardDef _def)
        {
            changePlayerStatus(PLAYER_STATUS.eDraw);

            Card newCard = Card.CreateCard(m_gameManager, this, _def, false);

            newCard.DrawWithAnimation(0);
            newCard.OnFlyToTargetHandle -= onPunishDrawCard;
            newCard.OnFlyToTargetHandle += onPunishDrawCard;
        }
        private void onPunishDrawCard(Card _card)
        {
            _card.OnFlyToTargetHandle -= onPunishDrawCard;

            InsertCard(_card);
            updateCardMaterial(_card, IsOutTurnStatus());
            UpdateCardsPosition(true, 0.2f);
        }
        public void DrawForcePlayCard(byte _indexOfGuid, ushort _teaserGuid = 0, bool _isTeaser = false)
        {
            CardDef def = new CardDef(_indexOfGuid, _teaserGuid, _isTeaser);
            DrawForcePlayCard(def, _isTeaser);
        }
        /// <summary>
        /// Unlike a normal draw, the card enters the hand right away. When it lands,
        /// onForcePlayCard plays it straight onto the pile through forcePlayCard.
        /// </summary>
        public void DrawForcePlayCard(CardDef _def, bool _isTeaser = false)
        {
            changePlayerStatus(PLAYER_STATUS.eDraw);

            Card newCard = Card.CreateCard(m_gameManager, this, _def, _isTeaser);
            InsertCard(newCard);
            newCard.DrawWithAnimation(0.8f);
            newCard.OnFlyToTargetHandle -= onForcePlayCard;
            newCard.OnFlyToTargetHandle += onForcePlayCard;
        }
        private void onForcePlayCard(Card _card)
        {
            _card.OnFlyToTargetHandle -= onForcePlayCard;
            forcePlayCard(_card);
        }
        public void DrawKeepOrPlayCard(byte _indexOfGuid, ushort _teaserGuid = 0, bool _isTeaser = false)
        {
            CardDef def = new CardDef(_indexOfGuid, _teaserGuid, _isTeaser);
            DrawKeepOrPlayCard(def, _isTeaser);
        }
        /// <summary>
        /// The drawn card is added to the hand at once and remembered as m_keepOrPlayCard, which
        /// blocks taps until DoPlayOrKeep answers. Its arrival opens the play-or-keep popup.
        /// </summary>
        public void DrawKeepOrPlayCard(CardDef _def, bool _isTeaser = false)
        {
            changePlayerStatus(PLAYER_STATUS.eDrawPlayOrKeep);
            m_keepOrPlayCard = Card.CreateCard(m_gameManager, this, _def, _isTeaser);
            InsertCard(m_keepOrPlayCard);
            m_keepOrPlayCard.DrawWithAnimation(1f);
            m_keepOrPlayCard.OnFlyToTargetHandle -= onShowDrawKeepCard;
            m_keepOrPlayCard.OnFlyToTargetHandle += onShowDrawKeepCard;
        }
        /// <summary>
        /// Theme variant: the card is already in hand and is flown to the draw/keep spot. The
        /// eDrawPlayOrKeepTheme status routes the answer to the theme-specific message in
        /// isPlayOrKeep.
        /// </summary>
        public void ShowKeepOrPlayHandCard(byte _indexOfGuid)
        {
            changePlayerStatus(PLAYER_STATUS.eDrawPlayOrKeepTheme);
            m_keepOrPlayCard = getHandCard(_indexOfGuid);
            m_keepOrPlayCard.FlyToTarget(Util.CloneTransform(m_gameManager.card_draw_keep.transform), 0.6f, 1f);
            m_keepOrPlayCard.OnFlyToTargetHandle -= onShowDrawKeepCard;
            m_keepOrPlayCard.OnFlyToTargetHandle += onShowDrawKeepCard;
        }
        private void onShowDrawKeepCard(Card _card)
        {
            _card.OnFlyToTargetHandle -= onShowDrawKeepCard;

            // Only the main player sees the popup; other seats just wait for DoPlayOrKeep. Any
            // earlier popup is force-closed first so only one can answer.
            if (IsMainPlayer)
            {
                if (null != m_keepOrPlayPopup)
                {
                    m_keepOrPlayPopup.ForceClose();
                    m_keepOrPlayPopup = null;
                }
                m_gameManager.ShowOrHideThemeDescPage(_card.Def.ThemeAction);
                GameObject keepOrPlayPopup = ThemeManager.Instance.GetPlayKeepCardChoice();
                keepOrPlayPopup.transform.parent = m_gameManager.MainPlayerMiddleUI.transform;
                keepOrPlayPopup.transform.localPosition = Vector3.zero;
                keepOrPlayPopup.transform.localScale = new Vector3(1f, 1f, 1f);
                Util.SetRenderLayer(keepOrPlayPopup, m_playerTag);
                m_keepOrPlayPopup = keepOrPlayPopup.gameObject.GetComponent<KeepCardPopup>();
                m_keepOrPlayPopup.BgMaskView = m_gameManager.MiddleBgMaskView;
                m_keepOrPlayPopup.card = _card;
                m_keepOrPlayPopup.OnPopupChoose -= isPlayOrKeep;
                m_keepOrPlayPopup.OnPopupChoose += isPlayOrKeep;
                // On screens that are not phone-sized the popup is lowered by 230 units.
                if (!Util.IsUsePhoneScreen)
                {
                    Vector3 posi = m_keepOrPlayPopup.transform.localPosition;
                    m_keepOrPlayPopup.transform.localPosition = new Vector3(posi.x, posi.y - 230f, posi.z);
                }
            }
        }
        /// <summary>
        /// The popup reference is dropped because the popup has answered. The status chooses the
        /// message: the theme status sends the current theme's play-or-keep message (other themes
        /// send nothing), and the normal status sends the plain one.
        /// </summary>
        private void isPlayOrKeep(bool _isPlay, Card _card)
        {
            m_keepOrPlayPopup = null;
            m_gameManager.HideThemeDescPage();
            if (status == PLAYER_STATUS.eDrawPlayOrKeepTheme)
            {
                switch (ThemeManager.Instance.CurrentTheme)
                {
                    case (Theme_Enum.Rabbids):
                        GameMessageManager.Instance().PlayOrKeepRabbidsWildBlueYonder(this, _isPlay);
                        break;
                    case (Theme_Enum.Rayman):
                        GameMessageManager.Instance().PlayOrKeepRaymanPunchingThings(this, _isPlay);
                        break;
                    default:
                        break;
                }
            }
            else if (status == PLAYER_STATUS.eDrawPlayOrKeep)
            {
                GameMessageManager.Instance().PlayOrKeep(this, _isPlay);
            }
        }
        /// <summary>
        /// Applies the server's play-or-keep result only when the status matches the type: normal
        /// answers need eDrawPlayOrKeep and theme answers need eDrawPlayOrKeepTheme. Any other
        /// combination is ignored. Playing goes through forcePlayCard; keeping re-sorts the hand
        /// and restores the card's tint.
        /// </summary>
        public void DoPlayOrKeep(bool _isPlay, PLAY_OR_KEEP_TYPE _type)
        {
            if ((_type == PLAY_OR_KEEP_TYPE.eNormal) && (status == PLAYER_STATUS.eDrawPlayOrKeep) ||
                (_type != PLAY_OR_KEEP_TYPE.eNormal) && (status == PLAYER_STATUS.eDrawPlayOrKeepTheme))
            {
                if (null != m_keepOrPlayPopup)
                {
                    m_keepOrPlayPopup.ForceClose();
                    m_keepOrPlayPopup = null;
                }

                if (null != m_keepOrPlayCard)
                {
                    if (_isPlay)
                    {
                        forcePlayCard(m_keepOrPlayCard);
                    }
                    else
                    {
                        UpdateCardsPosition(true, 0.2f);
                        updateCardMaterial(m_keepOrPlayCard, IsOutTurnStatus());
                    }

                    m_keepOrPlayCard = null;
                }
            }
        }
        /// <summary>
        /// Offers stacking on a draw-two: the matching cards become the only selectable ones and
        /// the first of them is preselected.
        /// </summary>
        public void SelectStackDraw2Card()
        {
            changePlayerStatus(PLAYER_STATUS.eStack);
            selectStackCard(FUNCTIONAL.draw2);
        }
        public void SelectStackDraw4Card()
        {
            changePlayerStatus(PLAYER_STATUS.eStack);
            selectStackDraw4Card();
        }
        private void selectStackDraw4Card()
        {
            selectStackCard(FUNCTIONAL.joker);
        }
        /// <summary>
        /// Collects every hand card with the given function into m_canSelectedCardIndexs and
        /// selects the first, opening its colour group if the hand is collapsed. The server is
        /// expected to offer stacking only when such a card exists. Any other function is ignored.
        /// </summary>
        private void selectStackCard(FUNCTIONAL _stackCardFunctional)
        {
            m_stackCardFunctional = _stackCardFunctional;
            m_canSelectedCardIndexs.Clear();

            if (_stackCardFunctional == FUNCTIONAL.draw2
                || _stackCardFunctional == FUNCTIONAL.joker)
            {
                foreach (var card in cards)
                {
                    if (_stackCardFunctional == card.functional)
                    {
                        m_canSelectedCardIndexs.Add(card.Def.IndexOfGuid);
                    }
                }

                if (m_canSelectedCardIndexs.Count > 0)
                {
                    Card card = getHandCard(m_canSelectedCardIndexs[0]);
                    processSelectCardAndCheckColor(card);
                }
                else
                {
                    Debug.LogError("Why can not find stack cards?");
                }
                // Vibration is started here and stopped in isChallenge.
                m_gameManager.StartDeviceVibrate(3);
            }
        }
        public void ChooseStackDraw2Keep()
        {
            if (IsMainPlayer)
            {
                m_gameManager.HideStackDraw2Keep();
                m_gameManager.HideStacking();
                m_gameManager.ShowMainPlayer();
                changePlayerStatus(PLAYER_STATUS.eDraw);
                // 255 is the "no card" index sent when the player declines to stack and takes the
                // cards.
                GameMessageManager.Instance().StackDraw2Only(this, false, 255);
            }
        }
        public void ChooseStackDraw4Keep()
        {
            if (IsMainPlayer)
            {
                m_gameManager.HideStackDraw4Keep();
                m_gameManager.HideStacking();
                m_gameManager.ShowMainPlayer();
                changePlayerStatus(PLAYER_STATUS.eDraw);
                GameMessageManager.Instance().StackDraw4Only(this, false, 255);
            }
        }
        /// <summary>
        /// The top pile card is tinted with the colour chosen for the draw-four and flown from the
        /// pile centre to the draw/keep spot. When it arrives the challenge popup opens. The hand
        /// is locked by entering eChallenge.
        /// </summary>
        public void ShowChallengeJokerCard(byte _challengeDraw4Color)
        {
            Card pileTopCard = m_playCardPile.GetTopCard();

            unSelectAllCards();
            changePlayerStatus(PLAYER_STATUS.eChallenge);
            m_gameManager.StartDeviceVibrate(3);

            if (null != pileTopCard)
            {
                pileTopCard.SwitchColor((COLORS)_challengeDraw4Color);
                pileTopCard.FlyToTarget(Util.CloneTransform(m_gameManager.card_center.transform),
                                    Util.CloneTransform(m_gameManager.card_draw_keep.transform),
                                    0.6f, 0.5f);
                pileTopCard.OnFlyToTargetHandle -= onShowChallengePopup;
                pileTopCard.OnFlyToTargetHandle += onShowChallengePopup;
            }
        }
        /// <summary>
        /// The flown card is kept in m_currentChallengeCard so it can be put back on the pile
        /// whichever path closes the popup.
        /// </summary>
        private void onShowChallengePopup(Card _card)
        {
            _card.OnFlyToTargetHandle -= onShowChallengePopup;
            m_currentChallengeCard = _card;

            // show challenge button
            m_currentChallengePopup = ThemeManager.Instance.GetJokerChoice();
            m_currentChallengePopup.transform.parent = m_gameManager.MainPlayerMiddleUI.transform;
            m_currentChallengePopup.transform.localPosition = Vector3.zero;
            m_currentChallengePopup.transform.localScale = new Vector3(1f, 1f, 1f);
            Util.SetRenderLayer(m_currentChallengePopup, m_playerTag);
            KeepCardPopup popup = m_currentChallengePopup.gameObject.GetComponent<KeepCardPopup>();

            // In the tutorial the Cancel button is disabled and greyed so the player has to
            // challenge.
            if (m_gameManager.IsTutorial())
            {
                UIButton _btn = popup.transform.Find("Bg").Find("Cancel").GetComponent<UIButton>();
                _btn.isEnabled = false;
                _btn.state = UIButtonColor.State.Disabled;
                UILabel _label = _btn.transform.Find("Label").GetComponent<UILabel>();

                _label.color = Color.gray;
            }

            popup.BgMaskView = m_gameManager.MiddleBgMaskView;
            popup.card = _card;
            popup.OnPopupChoose -= isChallenge;
            popup.OnPopupChoose += isChallenge;

            if (!Util.IsUsePhoneScreen)
            {
                Vector3 posi = popup.transform.localPosition;
                popup.transform.localPosition = new Vector3(posi.x, posi.y - 120f, posi.z);
            }

            Handheld.Vibrate();
        }
        /// <summary>
        /// Same flight as ShowChallengeJokerCard, but the player may also stack, so the joker cards
        /// are preselected and the hand stays touchable in eChallengeOrStack.
        /// </summary>
        public void ShowStackAndChallengeJokerCard(byte _challengeDraw4Color)
        {
            Card pileTopCard = m_playCardPile.GetTopCard();

            changePlayerStatus(PLAYER_STATUS.eChallengeOrStack);
            selectStackDraw4Card();
            m_gameManager.StartDeviceVibrate(3);

            if (null != pileTopCard)
            {
                pileTopCard.SwitchColor((COLORS)_challengeDraw4Color);
                pileTopCard.FlyToTarget(Util.CloneTransform(m_gameManager.card_center.transform),
                                    Util.CloneTransform(m_gameManager.card_draw_keep.transform),
                                    0.6f, 0.5f);
                pileTopCard.OnFlyToTargetHandle -= onShowChallengeAndStack;
                pileTopCard.OnFlyToTargetHandle += onShowChallengeAndStack;
            }
        }
        private void onShowChallengeAndStack(Card _card)
        {
            _card.OnFlyToTargetHandle -= onShowChallengeAndStack;
            m_currentChallengeCard = _card;

            // show choose button
            m_currentChallengePopup = ThemeManager.Instance.GetJokerChoice();
            m_currentChallengePopup.transform.parent = m_gameManager.MainPlayerMiddleUI.transform;
            m_currentChallengePopup.transform.localPosition = Vector3.zero;
            m_currentChallengePopup.transform.localScale = new Vector3(1f, 1f, 1f);
            Util.SetRenderLayer(m_currentChallengePopup, m_playerTag);
            KeepCardPopup popup = m_currentChallengePopup.gameObject.GetComponent<KeepCardPopup>();

            popup.card = _card;
            popup.OnPopupChoose -= isChallenge;
            popup.OnPopupChoose += isChallenge;

            m_gameManager.ShowStacking();
            Handheld.Vibrate();
        }
        /// <summary>
        /// Popup answer for both challenge variants. The card goes back to the pile first, then the
        /// message matching the current status is sent, and only then does the seat leave its turn.
        /// Leaving the turn changes the status, so the status must be read before that.
        /// </summary>
        void isChallenge(bool _challenge, Card _card)
        {
            // if play challenge or decline then stop vibrating
            m_gameManager.StopDeviceVibrate();
            m_gameManager.HideYourTurn();

            if (m_gameManager.IsTutorial())
            {
                TutorialUIManager.Instance.GetOutOfStep(0f);
            }

            m_currentChallengePopup = null;
            m_currentChallengeCard = null;

            addCardToPile(_card, true);
            m_gameManager.HideStacking();

            if (status == PLAYER_STATUS.eChallenge)
            {
                GameMessageManager.Instance().ChallengeDraw4Only(this, _challenge);
            }
            else if (status == PLAYER_STATUS.eChallengeOrStack)
            {
                GameMessageManager.Instance().Draw4Challenge(this, _challenge);
            }

            ChangePlayerToOutTurn();
        }
        private void onChallengeFly(Card _card)
        {
            _card.OnFlyToTargetHandle -= onChallengeFly;
        }
        /// <summary>
        /// Commits a stack. With no card given, the first collected candidate is used, so
        /// m_canSelectedCardIndexs must not be empty then. Any pending challenge card is returned
        /// to the pile and its popup recycled before the message is sent. The candidate list is
        /// cleared afterwards.
        /// </summary>
        public void ChooseStack(Card _card = null)
        {
            if (IsMainPlayer)
            {
                hideStackHint();
                m_gameManager.HideStacking();
                m_gameManager.HideStackDraw2Keep();
                m_gameManager.HideStackDraw4Keep();
                if (null != m_currentChallengeCard)
                {
                    addCardToPile(m_currentChallengeCard, true);
                    m_currentChallengeCard = null;
                }
                if (null != m_currentChallengePopup)
                {
                    m_currentChallengePopup.Recycle();
                    m_currentChallengePopup = null;
                }

                if (null == _card)
                {
                    _card = getHandCard(m_canSelectedCardIndexs[0]);
                }

                // Challenge-or-stack sends the combined draw-four stack message; plain stacking
                // picks draw-two or draw-four by the stored function.
                if (status == PLAYER_STATUS.eChallengeOrStack)
                {
                    GameMessageManager.Instance().Draw4Stack(this, _card.Def.IndexOfGuid);
                }
                else if (status == PLAYER_STATUS.eStack)
                {
                    if (m_stackCardFunctional == FUNCTIONAL.draw2)
                    {
                        GameMessageManager.Instance().StackDraw2Only(this, true, _card.Def.IndexOfGuid);
                    }
                    else if (m_stackCardFunctional == FUNCTIONAL.joker)
                    {
                        GameMessageManager.Instance().StackDraw4Only(this, true, _card.Def.IndexOfGuid);
                    }
                }

                _card.UnselectMe(false);
                m_canSelectedCardIndexs.Clear();
            }
        }
        /// <summary>
        /// The result effect object is created on first use and reused after that, only its
        /// animator trigger changes.
        /// </summary>
        public void ShowChallengeCardAnimation(bool _success)
        {
            string trigger = string.Empty;
            if (_success)
            {
                trigger = "Succeed";
            }
            else
            {
                trigger = "Failed";
            }
            m_challengeResuleEffect = showNotificationEffect(m_challengeResuleEffect, "Challenge_WildDraw4/Challenge_01", trigger, new Vector3(0, -1.5f, 2), Quaternion.Euler(Vector3.zero));
        }
        /// <summary>
        /// Server-side end of a challenge choice: closes any open popup, returns the flown card to
        /// the pile and removes the stack hint, whichever of these are present.
        /// </summary>
        public void DoChallengeOrDecline(bool _chosenChallenge)
        {
            if (null != m_currentChallengePopup)
            {
                m_currentChallengePopup.GetComponent<KeepCardPopup>().ForceClose();
                m_currentChallengePopup = null;
            }

            if (null != m_currentChallengeCard)
            {
                addCardToPile(m_currentChallengeCard, true);
                m_currentChallengeCard = null;
            }

            hideStackHint();
        }
        /// <summary>
        /// The hint is parented to the card so it follows it when the hand is laid out. Its touch
        /// target points back to this player, so a tap reaches OnClick(GameTouchAction).
        /// </summary>
        private void showStackHint(Card _card)
        {
            hideStackHint();

            m_stackHint = ThemeManager.Instance.GetPrefabFromCommon("Jump_in/Stack");
            m_stackHint.transform.SetParent(_card.transform);
            m_stackHint.transform.localPosition = new Vector3(0f, -2f, 0f);
            m_stackHint.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 180f));
            Util.SetRenderLayer(m_stackHint, m_playerTag);
            // point to this player, as the jump-in hint does
            m_stackHint.GetComponent<GameTouchAction>().m_TouchManager = this.gameObject;
        }
        private void hideStackHint()
        {
            if (null != m_stackHint)
            {
                m_stackHint.Recycle();
                m_stackHint = null;
            }
        }
        public void ShowPunishDrawCardsCount(int _cardsCount, float _duration = 1.2f)
        {
            StartCoroutine(ShowPunishDrawCardsNumber(_cardsCount, _duration));
        }
        /// <summary>
        /// Shows the number for _duration seconds (1.2 s by default), then returns the object to
        /// its pool.
        /// </summary>
        public IEnumerator ShowPunishDrawCardsNumber(int _cardsCount, float _duration)
        {
            GameObject sfx = preparePunishNumber(_cardsCount);
            Util.SetRenderLayer(sfx, m_playerTag);
            sfx.transform.Find("Number").GetComponent<Animator>().SetTrigger("mobile");
            yield return new WaitForSeconds(_duration);
            sfx.Recycle();
        }
        /// <summary>
        /// Builds the number from digit meshes. A single digit uses the "Number/1" slot and hides
        /// "Number/2". For 12, the tens digit 1 goes on slot 1 and the units digit 2 on slot 2.
        /// Single digits are placed at a fixed world position; two-digit numbers are moved by a
        /// translation that includes a leftward offset.
        /// </summary>
        private GameObject preparePunishNumber(int _value)
        {
            GameObject PunishNumberPrefab = ThemeManager.Instance.GetPrefabFromCommon("DrawCards_animation/Number");
            GameObject numberMesh = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Theme/Common/Number/NumbersMesh");
            if (_value < 10)
            {
                GameObject num = numberMesh.transform.Find(_value.ToString()).gameObject;
                PunishNumberPrefab.transform.Find("Number/1").GetComponent<MeshFilter>().sharedMesh = num.GetComponent<MeshFilter>().sharedMesh;
                PunishNumberPrefab.transform.Find("Number/2").gameObject.SetActive(false);
            }
            else
            {
                int num1 = (int)Mathf.Floor(_value / 10);
                GameObject numchild = numberMesh.transform.Find(num1.ToString()).gameObject;
                PunishNumberPrefab.transform.Find("Number/1").GetComponent<MeshFilter>().sharedMesh = numchild.GetComponent<MeshFilter>().sharedMesh;
                int num2 = _value % 10;
                numchild = numberMesh.transform.Find(num2.ToString()).gameObject;
                PunishNumberPrefab.transform.Find("Number/2").gameObject.SetActive(true);
                PunishNumberPrefab.transform.Find("Number/2").GetComponent<MeshFilter>().sharedMesh = numchild.GetComponent<MeshFilter>().sharedMesh;
            }
            PunishNumberPrefab.transform.SetParent(this.m_gameManager.transform);
            if (_value < 10)
            {
                PunishNumberPrefab.transform.position = new Vector3(0, -0.675f, -2.5f);
            }
            else
            {
                PunishNumberPrefab.transform.Translate(new Vector3(-0.55f, -0.675f, -2.5f));
            }
            return PunishNumberPrefab;
        }
        public void ShowSkipEffectToPlayerHand(bool _needAni, float _duration = 1.2f)
        {
            StartCoroutine(showSkipEffect(_needAni, _duration));
        }
        private IEnumerator showSkipEffect(bool _needAni, float _duration)
        {
            // The skip status is entered even when no animation is requested, which closes the
            // play turn.
            changePlayerStatus(PLAYER_STATUS.eSkip);

            if (_needAni)
            {
                GameObject sfx = ThemeManager.Instance.GetPrefabFromCommon("GFX/Skip_Icon_Hand");
                sfx.transform.parent = this.transform;
                Util.SetRenderLayer(sfx, m_playerTag);

                int cardsNum = cards.Count;
                // Centre card index: 5 cards give 2, 4 cards give 1. An empty hand places the icon
                // by the hand's anchor instead.
                int centerCardIndex = (cardsNum - 1) >> 1;
                Transform centre = cardsNum > 0 ? cards[centerCardIndex].transform : StandardTransform;
                // Only the centre card's depth and rotation are used; x and y are zeroed, so the
                // icon sits on the screen's centre line.
                Vector3 posi = centre.position;
                sfx.transform.rotation = centre.rotation;
                sfx.transform.localRotation = sfx.transform.rotation * Quaternion.Euler(new Vector3(90, 0f, 0f));
                posi.z -= 2.5f;
                posi.x = 0f;
                posi.y = 0f;
                sfx.transform.position = posi;

                yield return new WaitForSeconds(_duration);
                sfx.Recycle();
            }
        }
        public void ShowReverseEffectToPlayerHand(float _duration = 1.2f)
        {
            StartCoroutine(showReverseEffect(_duration));
        }
        /// <summary>
        /// Positioned the same way as the skip icon, then its animator is triggered; it does not
        /// change the player's status.
        /// </summary>
        private IEnumerator showReverseEffect(float _duration)
        {
            GameObject sfx = ThemeManager.Instance.GetPrefabFromCommon("CardAnimation/Reverse/ReverseIcon");
            sfx.transform.parent = this.transform;
            Util.SetRenderLayer(sfx, m_playerTag);

            int cardsNum = cards.Count;
            int centerCardIndex = (cardsNum - 1) >> 1;
            Transform centre = cardsNum > 0 ? cards[centerCardIndex].transform : StandardTransform;
            Vector3 posi = centre.position;
            sfx.transform.rotation = centre.rotation;
            sfx.transform.localRotation = sfx.transform.rotation * Quaternion.Euler(new Vector3(0, 0f, 0f));
            posi.z -= 2.5f;
            posi.x = 0f;
            posi.y = 0f;
            sfx.transform.position = posi;
            sfx.GetComponent<Animator>().SetTrigger("reverse");

            yield return new WaitForSeconds(_duration);
            sfx.Recycle();
        }
        /// <summary>
        /// Opens the joker colour picker and locks the hand. Any picker still open from before is
        /// removed first. Choosing a colour sends it to the server; closing without a choice ends
        /// the turn.
        /// </summary>
        public void ShowJoker()
        {
            changePlayerStatus(PLAYER_STATUS.eChooseEffect);
            forceCloseJokerChoose();

            m_chooseJokerObject = ThemeManager.Instance.GetJoker();
            m_chooseJokerObject.transform.position = m_gameManager.effect_wild.transform.position;
            m_chooseJokerObject.transform.rotation = m_gameManager.effect_wild.transform.rotation;
            m_chooseJokerObject.transform.parent = transform;
            Util.SetRenderLayer(m_chooseJokerObject, m_playerTag);
            WildChoose choose = m_chooseJokerObject.GetComponent<WildChoose>();
            choose.BgMaskView = m_gameManager.MiddleBgMaskView;
            choose.OnChooseColor -= chooseJokerCallback;
            choose.OnChooseColor += chooseJokerCallback;
            choose.OnDestroyWild -= closeJokerCallback;
            choose.OnDestroyWild += closeJokerCallback;
            if (!Util.IsUsePhoneScreen)
            {
                Vector3 posi = choose.transform.localPosition;
                choose.transform.localPosition = new Vector3(posi.x, posi.y, posi.z / 2);
            }
        }
        /// <summary>
        /// Only the reference is dropped here; the status changes later when the server's answer
        /// arrives.
        /// </summary>
        private void chooseJokerCallback(COLORS _color)
        {
            m_chooseJokerObject = null;
            GameMessageManager.Instance().ChooseJoker(this, _color);
        }
        private void closeJokerCallback()
        {
            m_chooseJokerObject = null;
            ChangePlayerToOutTurn();
        }
        private void forceCloseJokerChoose()
        {
            if (null != m_chooseJokerObject)
            {
                m_chooseJokerObject.GetComponent<WildChoose>().ForceRemove();
                m_chooseJokerObject = null;
            }
        }
        /// <summary>
        /// Same flow as ShowJoker, for a plain wild; in the tutorial a choice also advances the
        /// tutorial step.
        /// </summary>
        public void ShowWild()
        {
            changePlayerStatus(PLAYER_STATUS.eChooseEffect);
            forceCloseWildChoose();

            m_chooseWildObject = ThemeManager.Instance.GetWild();
            m_chooseWildObject.transform.position = m_gameManager.effect_wild.transform.position;
            m_chooseWildObject.transform.rotation = m_gameManager.effect_wild.transform.rotation;
            m_chooseWildObject.transform.parent = transform;
            Util.SetRenderLayer(m_chooseWildObject, m_playerTag);
            WildChoose choose = m_chooseWildObject.GetComponent<WildChoose>();
            choose.BgMaskView = m_gameManager.MiddleBgMaskView;
            choose.OnChooseColor -= chooseWildCallback;
            choose.OnChooseColor += chooseWildCallback;
            choose.OnDestroyWild -= closeWildCallback;
            choose.OnDestroyWild += closeWildCallback;

            if (!Util.IsUsePhoneScreen)
            {
                Vector3 posi = choose.transform.localPosition;
                choose.transform.localPosition = new Vector3(posi.x, posi.y, posi.z / 2);
            }
        }
        private void chooseWildCallback(COLORS _color)
        {
            if (m_gameManager.IsTutorial())
            {
                StartCoroutine(TutorialUIManager.Instance.DelayGetOutOfStep(0f));
            }
            m_chooseWildObject = null;
            GameMessageManager.Instance().ChooseWild(this, _color);
        }
        private void closeWildCallback()
        {
            m_chooseWildObject = null;
            ChangePlayerToOutTurn();
        }
        private void forceCloseWildChoose()
        {
            if (null != m_chooseWildObject)
            {
                m_chooseWildObject.GetComponent<WildChoose>().ForceRemove();
                m_chooseWildObject = null;
            }
        }
        /// <summary>
        /// Opens the target picker for a seven-swap, with every seat passed in so the picker can
        /// list them. Player tips move up by 220 while it is open, and chooseSevenCallback or
        /// CloseChooseSeven puts them back.
        /// </summary>
        public void ShowChooseSeven(COLORS _color)
        {
            changePlayerStatus(PLAYER_STATUS.eChooseEffect);

            GameObject chooseSeven = ThemeManager.Instance.GetChooseSeven();
            chooseSeven.transform.position = m_gameManager.effect_seven.transform.position;
            chooseSeven.transform.rotation = m_gameManager.effect_seven.transform.rotation;
            chooseSeven.transform.parent = transform;
            Util.SetRenderLayer(chooseSeven, m_playerTag);

            m_sevenChoose = chooseSeven.gameObject.GetComponent<SevenChooseNew>();
            m_sevenChoose.BgMaskView = m_gameManager.MiddleBgMaskView;
            m_sevenChoose.Init(Position, _color, m_gameManager.m_players);
            m_sevenChoose.OnChooseSeven -= chooseSevenCallback;
            m_sevenChoose.OnChooseSeven += chooseSevenCallback;

            GameManagers.UpdatePlayerTipsPosition(220f);
        }
        /// <summary>
        /// The seat leaves its turn before the choice is sent.
        /// </summary>
        private void chooseSevenCallback(Deck_Enum _position)
        {
            GameManagers.UpdatePlayerTipsPosition(0f);
            m_sevenChoose = null;
            ChangePlayerToOutTurn();
            GameMessageManager.Instance().ChooseSeven(this, _position);
        }
        /// <summary>
        /// Closes the swap seven choice, e.g. when another player chose a swap seven or somebody left the game.
        /// </summary>
        /// <param name="_position"></param>
        public void CloseChooseSeven(Deck_Enum _position)
        {
            GameManagers.UpdatePlayerTipsPosition(0f);
            if (null != m_sevenChoose)
            {
                // the console chose: nothing is sent back
                m_sevenChoose.OnChooseSeven = null;
                m_sevenChoose.OnClose(_position);
                m_sevenChoose = null;
            }
        }
        public bool HasCard()
        {
            return null != cards && cards.Count > 0;
        }
        public void ActiveAllCards()
        {
            for (int i = 0, iter = cards.Count; i < iter; ++i)
            {
                cards[i].SetActive(true);
            }
        }
        /// <summary>
        /// Moves each card straight to its standard layout slot shifted by _distance; used to lift
        /// the hand before folding.
        /// </summary>
        public void MoveHandStraight(Vector3 _distance, float _duration)
        {
            int cardsNum = cards.Count;
            Dictionary<int, CardPosition> cardsStandardPositions = Util.GetCardsNormalPosition(cardsNum, this, false);
            for (int index = 0; index < cardsNum; ++index)
            {
                CardPosition restPosition = cardsStandardPositions[index];
                restPosition.p += _distance;
                cards[index].MoveStraight(restPosition.p, restPosition.q, _duration);
            }
        }
        /// <summary>
        /// Sends the given cards (not this hand) to _end. The curved path's control point comes
        /// from card_center C and card_bottom B: m=(C-B)/2, d=m-C, then m+d/2 with y replaced by
        /// d.y. With C=(2,2,4) and B=(0,-4,0): m=(1,3,2), d=(-1,1,-2), and the control point is
        /// (0.5,1,1).
        /// </summary>
        public void MoveToMyHand(List<Card> _cards, TransformData _start, TransformData _end, float _duration, bool _straight)
        {
            CardPosition position = new CardPosition();
            position.p = _end.position;
            position.q = _end.rotation;
            if (_straight)
            {
                foreach (Card card in _cards)
                {
                    card.MoveStraight(position.p, position.q, _duration);
                }
            }
            else
            {
                Vector3 middlePoint = Vector3.zero;
                Vector3 topPoint = m_gameManager.card_center.transform.position;
                Vector3 endPoint = m_gameManager.card_bottom.transform.position;
                Vector3 startPoint = m_gameManager.card_center.transform.position;
                Vector3 movement = (topPoint - endPoint) * 0.5f;
                middlePoint = movement - startPoint;
                float tempHeight = middlePoint.y;
                middlePoint = movement + middlePoint * 0.5f;
                middlePoint.y = tempHeight;
                foreach (Card card in _cards)
                {
                    card.MoveCurve(position.p, position.q, _duration, middlePoint);
                }
            }
        }
        /// <summary>
        /// Sends this hand's own cards to _end. The control point is C-d/2 with y replaced by d.y,
        /// where m=(C-B)/2 and d=m-C. With C=(2,2,4) and B=(0,-4,0) it is (2.5,1,5).
        /// </summary>
        public void MoveToOtherHand(TransformData _start, TransformData _end, float _duration, bool _straight)
        {
            CardPosition position = new CardPosition();
            position.p = _end.position;
            position.q = _end.rotation;
            if (_straight)
            {
                foreach (Card card in cards)
                {
                    card.MoveStraight(position.p, position.q, _duration);
                }
            }
            else
            {
                Vector3 middlePoint = Vector3.zero;
                Vector3 startPoint = m_gameManager.card_bottom.transform.position;
                Vector3 endPoint = m_gameManager.card_center.transform.position;
                Vector3 centerPoint = m_gameManager.card_center.transform.position;
                Vector3 movement = (endPoint - startPoint) * 0.5f;
                middlePoint = movement - centerPoint;
                float tempHeight = middlePoint.y;
                middlePoint = centerPoint - middlePoint * 0.5f;
                middlePoint.y = tempHeight;
                foreach (Card card in cards)
                {
                    card.MoveCurve(position.p, position.q, _duration, middlePoint);
                }
            }
        }
        public void SwapHandCards(List<byte> _IndexOfGuids)
        {
            StartCoroutine(SwapHandCardsImpl(_IndexOfGuids));
        }
        /// <summary>
        /// Seven-swap animation. New cards are built and stacked out of sight at card_distance. The
        /// old hand is lifted, folded, then swapped with the new cards along curved paths. The old
        /// cards are destroyed, the new ones become the hand and unfold into place. The waits add
        /// up to about 1.3 s.
        /// </summary>
        public IEnumerator SwapHandCardsImpl(List<byte> _IndexOfGuids)
        {
            float duration = 0;
            float interval = 0;
            List<Card> swapCards = new List<Card>();
            foreach (byte guid in _IndexOfGuids)
            {
                Card card = Card.CreateCard(m_gameManager, this, new CardDef(guid, 0, false), false);
                swapCards.Add(card);
            }
            // The new cards are not in the hand yet; they only join it after the old cards are
            // destroyed.
            FoldCards(swapCards, Util.CloneTransform(m_gameManager.card_distance.transform), 0);
            duration = 0.1f;
            interval = 0.1f;

            //Firstly start 1st part, folding own cards and move others cards straight.
            duration = 0.1f;
            SwapHandCardPrepare();
            yield return new WaitForSeconds(duration);
            duration = 0.1f;
            Vector3 distance = new Vector3(0, 0.5f, 0);
            if (HasCard())
            {
                MoveHandStraight(distance, duration);
            }
            yield return new WaitForSeconds(duration);
            duration = 0.1f;
            if (HasCard())
            {
                FoldHand(duration);
            }
            yield return new WaitForSeconds(duration + interval);
            //Secondly start 2rd part, moving cards from old place to new place.
            ActiveAllCards();
            duration = 0.5f;
            // The crossing flights run only while the old hand has cards; with an empty hand the
            // new cards are inserted and laid out without them.
            if (HasCard())
            {
                MoveToMyHand(swapCards, Util.CloneTransform(m_gameManager.card_distance.transform), Util.CloneTransform(m_gameManager.card_bottom.transform), duration, false);
                MoveToOtherHand(Util.CloneTransform(m_gameManager.card_bottom.transform), Util.CloneTransform(m_gameManager.card_distance.transform), duration, false);
            }
            yield return new WaitForSeconds(duration + interval);
            //Thirdly start 3rd part, convert to normal status.
            ClearCurrentCards();
            // Replacing the list after the flights keeps selection and layout code from touching
            // the incoming cards mid-animation.
            InsertCards(swapCards);
            duration = 0.1f;
            ChangeCardShadowAfter7_0();
            if (HasCard())
            {
                UnFoldHand(duration);
            }
            yield return new WaitForSeconds(duration + interval);

            //Finally set to normal situation
            if (HasCard())
            {
                UpdateCardsPosition(true, 0.2f);
            }
            yield return new WaitForSeconds(duration);
            SwapHandCardsDone();
        }
        /// <summary>
        /// Blocks input for the swap (eSwapCards fails isCanSelect) and clears any selection.
        /// </summary>
        public void SwapHandCardPrepare()
        {
            changePlayerStatus(PLAYER_STATUS.eSwapCards);
            unSelectAllCards();
            updateCardsMaterial(IsOutTurnStatus());
        }
        public void SwapHandCardsDone()
        {
            updateCardsMaterial(IsOutTurnStatus());
        }
        /// <summary>
        /// A positive offer adds the card to the allowed list and selects it with a jump-in hint.
        /// Several offers can add several cards. A negative offer clears the list, ends the turn
        /// and removes the hint.
        /// </summary>
        public void SetCanJumpIn(byte _indexOfGuid, bool _isCan)
        {
            if (_isCan)
            {
                m_canSelectedCardIndexs.Add(_indexOfGuid);
                SelectJumpInCard(_indexOfGuid);
                Handheld.Vibrate();
            }
            else
            {
                m_canSelectedCardIndexs.Clear();
                ChangePlayerToOutTurn();
                jumpInHintHandler();
            }
        }
        /// <summary>
        /// Enters eJumpIn first so selection code sees the jump-in status, then remembers and
        /// selects the offered card and attaches a tappable hint to it.
        /// </summary>
        public void SelectJumpInCard(byte _indexOfGuid)
        {
            changePlayerStatus(PLAYER_STATUS.eJumpIn);
            m_currentJumpInCardIndexOfGuid = _indexOfGuid;
            Card jumpinCard = getHandCard(m_currentJumpInCardIndexOfGuid);
            processSelectCardAndCheckColor(jumpinCard);
            showJumpInHint(jumpinCard);
        }
        /// <summary>
        /// Sends the jump-in request only for the main player still in eJumpIn. The seat then waits
        /// in eWaitJumpInResult, where taps are ignored.
        /// </summary>
        public void JumpInCard()
        {
            jumpInHintHandler();
            if (IsMainPlayer && status == PLAYER_STATUS.eJumpIn)
            {
                m_canSelectedCardIndexs.Clear();
                changePlayerStatus(PLAYER_STATUS.eWaitJumpInResult);
                GameMessageManager.Instance().JumpIn(this, m_currentJumpInCardIndexOfGuid);
            }
        }
        /// <summary>
        /// On success the remembered card is played onto the pile and the sentinel is restored. On
        /// failure the seat leaves its turn only if it was still waiting for this result.
        /// </summary>
        public void JumpInResult(bool _jumpInSucceed)
        {
            m_canSelectedCardIndexs.Clear();
            jumpInHintHandler();
            if (_jumpInSucceed)
            {
                Card card = getHandCard(m_currentJumpInCardIndexOfGuid);
                if (null != card)
                {
                    forcePlayCard(card, PlayCardType.eJumpIn);
                }
                m_currentJumpInCardIndexOfGuid = 255;
            }
            else
            {
                if (status == PLAYER_STATUS.eWaitJumpInResult)
                {
                    ChangePlayerToOutTurn();
                }
            }
        }
        /// <summary>
        /// Any previous hint is recycled first so only one jump-in hint exists.
        /// </summary>
        private void showJumpInHint(Card _card)
        {
            if (null != m_jumpInHint)
            {
                m_jumpInHint.Recycle();
                m_jumpInHint = null;
            }

            m_jumpInHint = ThemeManager.Instance.GetPrefabFromCommon("Jump_in/Jump_in");
            m_jumpInHint.transform.SetParent(_card.transform);
            m_jumpInHint.transform.localPosition = new Vector3(0f, -2f, 0f);
            m_jumpInHint.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 180f));
            Util.SetRenderLayer(m_jumpInHint, m_playerTag);

            m_jumpInHint.GetComponent<Animator>().SetTrigger("begin");

            // point to this player
            GameTouchAction touchAction = m_jumpInHint.GetComponent<GameTouchAction>();
            if (null != touchAction)
            {
                touchAction.m_TouchManager = this.gameObject;
            }
        }
        private void jumpInHintHandler()
        {
            if (null != m_jumpInHint)
            {
                m_jumpInHint.Recycle();
                m_jumpInHint = null;
            }
        }
        /// <summary>
        /// Starts the play turn. Permissions and the reference colour are stored before the status
        /// change, because entering ePlayCard is what makes the dictionary count. The turn banner
        /// and sound follow.
        /// </summary>
        public void SetPlayerCanPlayCard(COLORS _lastPlayedColor, Dictionary<byte, bool> _playCardRuleDic)
        {
            m_playCardRuleDic = _playCardRuleDic;
            m_lastPlayedCardColor = _lastPlayedColor;
            m_canSelectedCardIndexs.Clear();

            changePlayerStatus(PLAYER_STATUS.ePlayCard);
            DoOnPlayerTurn();
        }
        /// <summary>
        /// Server- or cheat-driven play by index; unknown indexes are ignored.
        /// </summary>
        public void PlayCard(byte _indexOfGuid, int _cheatPlayType = 0)
        {
            Card card = getHandCard(_indexOfGuid);
            if (null != card)
            {
                PlayCard(card, false, _cheatPlayType);
            }
        }
        /// <summary>
        /// A refused play clears the selection. The card itself was never removed locally, since
        /// PlayCard only sends the request.
        /// </summary>
        public void PlayCardResult(bool _playCardSucceed)
        {
            if (!_playCardSucceed)
            {
                unSelectAllCards();
            }
        }
        public bool PlayCard(Card _card, bool _isDragPlay = false, int _cheatPlayType = 0)
        {
            // Plays only in ePlayCard; in any other status it returns false with no feedback. A
            // card allowed by the rule dictionary, or any card when a cheat type is given, goes on
            // to the tutorial check. An illegal tap (not a drag) shakes the card and shows the
            // rule notice, except in the tutorial.
            if (PLAYER_STATUS.ePlayCard == status)
            {
                // 1-means play the highest card
                // 2-means dealer cheat, only change state

                if (isCardCanPlay(_card.Def.IndexOfGuid) || _cheatPlayType > 0)
                {
                    bool canPlay = true;
                    // In the tutorial the card must be one of the guided choices in m_choice, and
                    // nothing may be played while the call button is enabled.
                    if (m_gameManager.IsTutorial())
                    {
                        canPlay = false;
                        if (null != m_gameManager.m_choice)
                        {
                            for (int iter = 0; iter < m_gameManager.m_choice.Count; iter++)
                            {
                                ushort choiceGuid = m_gameManager.m_choice[iter];
                                if (choiceGuid == _card.Def.CardGUID)
                                {
                                    canPlay = true;
                                    TutorialUIManager.Instance.GetOutOfStep(0f);
                                    break;
                                }
                            }
                            if (m_gameManager.CallUnoBtnEnabled())
                            {
                                canPlay = false;
                            }
                        }
                    }

                    if (canPlay)
                    {
                        // The turn ends and the card is unselected, but it stays in the hand; it
                        // leaves only when the server's DoPlayCard calls forcePlayCard.
                        ChangePlayerToOutTurn();
                        _card.UnselectMe(false);
                        if (_cheatPlayType != 2)
                        {
                            GameMessageManager.Instance().PlayCard(this, _card.Def.IndexOfGuid);
                        }
                    }

                    return canPlay;
                }
                else
                {
                    // The shake plays sound only when the stored sound setting is above zero.
                    if (!_isDragPlay && !m_gameManager.IsTutorial())
                    {
                        bool playSound = true;
                        if (SimpleSingleton<SaveData>.Instance != null)
                        {
                            float sfxVal = (float)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.SoundValue, 100.0f);
                            playSound = sfxVal > 0;
                        }
                        _card.ShakeAroundForward(playSound);
                        m_gameManager.ShowInconsistentWithRules();
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        private void playKeepCard(bool _isPlay, Card _card)
        {
            forcePlayCard(_card);
            GameMessageManager.Instance().PlayOrKeep(this, _isPlay);
        }
        /// <summary>
        /// Performs a play locally. Permissions are cleared before any status change, and the turn
        /// prompts are closed. The card is unselected and removed, flown to the pile, and the rest
        /// of the hand re-sorted. Cheat type 2 leaves the status untouched.
        /// </summary>
        private void forcePlayCard(Card _card, PlayCardType _playType = PlayCardType.eNormal, int _cheatPlayType = 0)
        {
            // avoid change player state
            m_playCardRuleDic = null;
            m_gameManager.HideDrawCard(true);
            m_gameManager.HideWaitingCallUNO();
            m_gameManager.HideThemeDescPage();
            _card.UnselectMe(false);

            RemoveCard(_card);

            addCardToPile(_card, true, showPlayedCardEffect);
            UpdateCardsPosition(true, 0.2f);

            if (_cheatPlayType != 2)
            {
                ChangePlayerToOutTurn();
            }
        }
        /// <summary>
        /// A card missing from the dictionary, or a null or empty dictionary, counts as not
        /// playable.
        /// </summary>
        private bool isCardCanPlay(byte _indexOfGuid)
        {
            bool isCanPlay = false;
            if ((null != m_playCardRuleDic) && (m_playCardRuleDic.Count > 0) && (m_playCardRuleDic.ContainsKey(_indexOfGuid)))
            {
                isCanPlay = m_playCardRuleDic[_indexOfGuid];
            }
            return isCanPlay;
        }
        private void onPlayCardFly(Card _card)
        {
            _card.OnFlyToTargetHandle -= onPlayCardFly;
        }
        /// <summary>
        /// Applies a play announced by the server. If the playing seat is this one, the card comes
        /// out of the hand. Otherwise a copy is created at card_distance and flown onto this seat's
        /// pile view.
        /// </summary>
        public void DoPlayCard(byte _indexOfGuid, Deck_Enum _position, PlayCardType _playType)
        {
            if (IsMainPlayer)
            {
                // another player won the jump in and played a card
                if (Position != _position)
                {
                    // For the main player, another seat's play means any open colour picker is
                    // stale, and a pending jump-in counts as lost.
                    forceCloseWildChoose();
                    forceCloseJokerChoose();

                    Card card = Card.CreateCard(m_gameManager, this, new CardDef(_indexOfGuid, 0, false), false);
                    if (null != card)
                    {
                        // Move the card to the far distance
                        TransformData td = Util.CloneTransform(m_gameManager.card_distance.transform);
                        card.transform.position = td.position;
                        card.transform.rotation = td.rotation;
                        card.transform.parent = transform;
                        Util.SetRenderLayer(card.gameObject, m_playerTag);

                        addCardToPile(card, true, null);
                    }

                    JumpInResult(false);
                }
                else
                {
                    Card card = getHandCard(_indexOfGuid);
                    if (null != card)
                    {
                        forcePlayCard(card, _playType);
                    }
                }
            }
            else
            {
                if (Position != _position)
                {
                    Card card = Card.CreateCard(m_gameManager, this, new CardDef(_indexOfGuid, 0, false), false);
                    if (null != card)
                    {
                        // Move the card to the far distance
                        TransformData td = Util.CloneTransform(m_gameManager.card_distance.transform);
                        card.transform.position = td.position;
                        card.transform.rotation = td.rotation;
                        card.transform.parent = transform;
                        Util.SetRenderLayer(card.gameObject, m_playerTag);

                        addCardToPile(card, true, null);
                    }
                }
                else
                {
                    Card card = getHandCard(_indexOfGuid);
                    if (null != card)
                    {
                        forcePlayCard(card, _playType);
                    }
                }
            }
        }
        /// <summary>
        /// The draw prompt is hidden and the call is sent. If the player can still act afterwards
        /// the prompt turns into a waiting label, otherwise it closes. In the tutorial, cards are
        /// re-tinted as in turn and the step advances.
        /// </summary>
        public void CallUno()
        {
            if (IsMainPlayer)
            {
                m_gameManager.HideDrawCard(false);

                if (isNeedShowWaitingCallUNO())
                {
                    m_gameManager.HideCallUnoShowWaiting();
                }
                else
                {
                    m_gameManager.HideCallUno(true, true);
                }

                GameMessageManager.Instance().CallUno(this);
                if (m_gameManager.IsTutorial())
                {
                    RefCardMaterial(false);
                    TutorialUIManager.Instance.GetOutOfStep(0f);
                }
            }
        }

        /// <summary>
        /// Send challenger uno message
        /// </summary>
        public void ChallengeUno()
        {
            if (IsMainPlayer)
            {
                m_gameManager.HideChallengeUno(true);
                GameMessageManager.Instance().ChallengeUno(this);
            }
        }
        public void FoldHand(float _duration = 0.4f)
        {
            FoldCards(cards, StandardTransformData, _duration);
        }
        /// <summary>
        /// Stacks the cards at _pos with a small diagonal spread of at most 0.2 units along
        /// (1,0,-1). With 4 cards the offsets are 0, 0.05, 0.1 and 0.15, so later cards sit further
        /// along.
        /// </summary>
        public void FoldCards(List<Card> _cards, TransformData _pos, float _duration = 0.4f)
        {
            CardPosition destPos = new CardPosition();
            destPos.p = _pos.position;
            destPos.q = _pos.rotation;

            // offset of fold position
            Vector3 offset = new Vector3(1, 0, -1);
            Vector3 foldPos = Vector3.zero;
            float unit = 0.2f;
            float size = _cards.Count;

            for (int i = 0; i < _cards.Count; i++)
            {
                foldPos = destPos.p + (i / size) * unit * offset;
                _cards[i].MoveCard(foldPos, destPos.q, _duration, false);
            }
        }
        /// <summary>
        /// Sorts first so each card gets the unfold slot for its sorted index. Rotation is set at
        /// once and only the position animates.
        /// </summary>
        public void UnFoldHand(float _duration = 0.4f)
        {
            int cardsNum = cards.Count;

            sortHandCard();

            for (int index = 0; index < cardsNum; ++index)
            {
                CardPosition curPosition = Util.GetUnFoldCardsPosition(cardsNum, index, this);
                cards[index].transform.rotation = curPosition.q;
                cards[index].MoveCard(curPosition.p, curPosition.q, _duration, false);
            }
        }
        private void showPlayedCardEffect(Card _card)
        {
            _card.OnFlyToTargetHandle -= showPlayedCardEffect;
        }
        /// <summary>
        /// Only red, green, yellow and blue have animations; any other colour returns without
        /// showing an effect. The reverse and draw-two variants follow the same pattern.
        /// </summary>
        private void showNotificationSkipEffect(COLORS _color)
        {
            string colorAni = string.Empty;
            switch (_color)
            {
                case (COLORS.red):
                    colorAni = "red";
                    break;
                case (COLORS.green):
                    colorAni = "green";
                    break;
                case (COLORS.yellow):
                    colorAni = "yellow";
                    break;
                case (COLORS.blue):
                    colorAni = "blue";
                    break;
                default:
                    return;
            }
            m_skipNotificationEffect = showNotificationEffect(m_skipNotificationEffect,
                                                                "CardAnimation/Skip/Skip",
                                                                colorAni,
                                                                m_gameManager.card_effect.transform.position,
                                                                m_gameManager.card_effect.transform.rotation);
        }
        private void showNotificationReverseEffect(COLORS _color)
        {
            string colorAni = string.Empty;
            switch (_color)
            {
                case (COLORS.red):
                    colorAni = "red";
                    break;
                case (COLORS.green):
                    colorAni = "green";
                    break;
                case (COLORS.yellow):
                    colorAni = "yellow";
                    break;
                case (COLORS.blue):
                    colorAni = "blue";
                    break;
                default:
                    return;
            }
            m_reverseNotificationEffect = showNotificationEffect(m_reverseNotificationEffect,
                                                                    "CardAnimation/Reverse/Reverse",
                                                                    colorAni,
                                                                    m_gameManager.card_effect.transform.position,
                                                                    m_gameManager.card_effect.transform.rotation);
        }
        private void showNotificationDraw2Effect(COLORS _color)
        {
            string colorAni = string.Empty;
            switch (_color)
            {
                case (COLORS.red):
                    colorAni = "red";
                    break;
                case (COLORS.green):
                    colorAni = "green";
                    break;
                case (COLORS.yellow):
                    colorAni = "yellow";
                    break;
                case (COLORS.blue):
                    colorAni = "blue";
                    break;
                default:
                    return;
            }
            m_draw2NotificationEffect = showNotificationEffect(m_draw2NotificationEffect,
                                                                    "CardAnimation/Draw2/DrawTwo",
                                                                    colorAni,
                                                                    m_gameManager.card_effect.transform.position,
                                                                    m_gameManager.card_effect.transform.rotation);
        }
        /// <summary>
        /// The effect is created on first use and reused after that, only moved and retriggered.
        /// Callers must store the returned object back into their field, or a new one is created
        /// each time.
        /// </summary>
        private GameObject showNotificationEffect(GameObject _sfx, string _effectName,
                                                    string _aniTrigger, Vector3 _pos, Quaternion _qua)
        {
            if (null == _sfx)
            {
                _sfx = ThemeManager.Instance.GetPrefabFromCommon(_effectName);
                _sfx.transform.parent = this.transform;
                Util.SetRenderLayer(_sfx, m_playerTag);
            }
            _sfx.transform.position = _pos;
            _sfx.transform.rotation = _qua;
            Animator _ani = _sfx.GetComponent<Animator>();
            if (null != _ani)
            {
                _ani.SetTrigger(_aniTrigger);
            }
            return _sfx;
        }
        /// <summary>
        /// Lays out the hand around a newly drawn card. If the card is not in the hand the index is
        /// -1, the same as a plain layout.
        /// </summary>
        public void MoveCardsPositionForDrawCards(Card _card)
        {
            if (DoesSortCardsNecessary())
            {
                sortHandCard();
            }

            int index = cards.FindIndex(c => c == _card);
            Util.UpdateCardsPositionForDrawCards(cards, this, index, 0.2f);
        }
        /// <summary>
        /// Index -1 tells the layout helper that no card is being drawn, so the whole hand just
        /// moves to its slots.
        /// </summary>
        public void UpdateCardsPosition(bool _needSort = false, float _durantion = 0.2f)
        {
            if (_needSort)
            {
                sortHandCard();
            }
            Util.UpdateCardsPositionForDrawCards(cards, this, -1, _durantion);
        }
        #endregion
        /** Theme functions **/
        #region Theme
        public void CalculateFlyPosition(Card _card)
        {
            if (DoesSortCardsNecessary())
            {
                sortHandCard();
            }

            int index = cards.FindIndex(c => c == _card);
            CardPosition position = Util.GetCardNormalPosition(cards.Count, index, this);
        }
        public void ThemeRemoveCards(List<byte> _indexOfGuids)
        {
            StartCoroutine(themeRemoveCardsImp(_indexOfGuids));
        }
        /// <summary>
        /// Each card found is flown off to card_distance and removed from the list, 0.1 s apart.
        /// Unknown indexes are skipped without a wait. The rest of the hand re-sorts once at the
        /// end.
        /// </summary>
        IEnumerator themeRemoveCardsImp(List<byte> _indexOfGuids)
        {
            foreach (byte guid in _indexOfGuids)
            {
                Card card = getHandCard(guid);
                if (null != card)
                {
                    card.FlyToTarget(Util.CloneTransform(m_gameManager.card_distance.transform), 0.4f, 0f);
                    RemoveCard(card);
                    yield return new WaitForSeconds(0.1f);
                }
            }
            UpdateCardsPosition(true, 0.2f);
        }
        public void ThemeAddCards(List<byte> _indexOfGuids, bool _needShowDrawNumber)
        {
            if (_needShowDrawNumber)
            {
                ShowPunishDrawCardsCount(_indexOfGuids.Count);
            }
            StartCoroutine(themeAddCardsImp(_indexOfGuids));
        }
        /// <summary>
        /// Each new card starts at card_distance and is inserted before the layout call, so it
        /// animates into its sorted slot. The hand re-sorts after every card, 0.1 s apart.
        /// </summary>
        IEnumerator themeAddCardsImp(List<byte> _indexOfGuids)
        {
            foreach (byte guid in _indexOfGuids)
            {
                CardDef def = new CardDef(guid, 0, false);
                Card c = Card.CreateCard(m_gameManager, this, def, false);
                InsertCard(c);
                //! should approaching from card_distance
                c.transform.position = GameManagers.card_distance.transform.position;
                c.transform.rotation = GameManagers.card_distance.transform.rotation;
                UpdateCardsPosition(true, 0.4f);
                yield return new WaitForSeconds(0.1f);
            }
        }
        public void ThemeRemoveAllHandCards()
        {
            StartCoroutine(themeRemoveAllHandCardsImp());
        }
        /// <summary>
        /// The hand is copied and cleared at once, so nothing else sees these cards while they fly
        /// off. The final unSelectAllCards runs on the now-empty list, clearing selection state and
        /// the description page.
        /// </summary>
        IEnumerator themeRemoveAllHandCardsImp()
        {
            List<Card> cardsTmp = new List<Card>();
            foreach (Card card in cards)
            {
                cardsTmp.Add(card);
            }
            cards.Clear();
            m_selectedCards.Clear();
            foreach (Card card in cardsTmp)
            {
                card.FlyToTarget(Util.CloneTransform(m_gameManager.card_distance.transform), 0.4f, 0f);
                yield return new WaitForSeconds(0.1f);
            }
            unSelectAllCards();
        }
        /// <summary>
        /// Theme variant of the seven-swap picker: same layout, tip shift and callback pattern,
        /// sending the escape choice instead.
        /// </summary>
        public void ShowChooseEscape(COLORS _color)
        {
            changePlayerStatus(PLAYER_STATUS.eChooseEffect);

            GameObject chooseSeven = ThemeManager.Instance.GetRaymanChooseEscape();
            chooseSeven.transform.position = m_gameManager.effect_seven.transform.position;
            chooseSeven.transform.rotation = m_gameManager.effect_seven.transform.rotation;
            chooseSeven.transform.parent = transform;
            Util.SetRenderLayer(chooseSeven, m_playerTag);

            m_escapeChoose = chooseSeven.gameObject.GetComponent<EscapeChoose>();
            m_escapeChoose.BgMaskView = m_gameManager.MiddleBgMaskView;
            m_escapeChoose.Init(Position, _color, m_gameManager.m_players);
            m_escapeChoose.OnChooseEscape -= chooseEscapeCallback;
            m_escapeChoose.OnChooseEscape += chooseEscapeCallback;

            GameManagers.UpdatePlayerTipsPosition(220f);
        }
        /// <summary>
        /// The seat leaves its turn before the escape target is sent.
        /// </summary>
        private void chooseEscapeCallback(Deck_Enum _position)
        {
            GameManagers.UpdatePlayerTipsPosition(0f);
            m_escapeChoose = null;
            ChangePlayerToOutTurn();
            GameMessageManager.Instance().ChooseRaymanEscape(this, _position);
        }
        /// <summary>
        /// Closes the escape choice, e.g. when another player chose escape.
        /// </summary>
        /// <param name="_position"></param>
        public void CloseEscapePrefab(Deck_Enum _position)
        {
            // The handler is cleared before OnClose so closing does not send a second choice.
            GameManagers.UpdatePlayerTipsPosition(0f);
            if (null != m_escapeChoose)
            {
                // the console chose: nothing is sent back
                m_escapeChoose.OnChooseEscape = null;
                m_escapeChoose.OnClose(_position);
                m_escapeChoose = null;
            }
        }
        public void ChangeCardShadowAfter7_0()
        {
        }
        public bool DoesSortCardsNecessary()
        {
            return true;
        }
        #endregion
        #region Input
        //input
        private Vector3 m_screenSpace = Vector3.zero;
        /// <summary>
        /// At most one card is held here: forceProcessSelectCard clears the list before adding.
        /// </summary>
        private List<Card> m_selectedCards = new List<Card>();
        /// <summary>
        /// Index of the selected card in `cards`, or -1 when nothing is selected.
        /// </summary>
        private int m_currentCardIndex = -1;
        /// <summary>
        /// Card currently following the finger, taken from the selection when a drag goes above the
        /// line; null when no drag is active.
        /// </summary>
        private Card m_dragCard;
        /// <summary>
        /// Whether the current status allows dragging, taken at press time and rechecked when the
        /// finger first goes below the line.
        /// </summary>
        private bool m_isCanDrag;

        /// <summary>
        /// Tap on a hint object: the jump-in hint confirms the jump-in and the stack hint confirms
        /// stacking with the first candidate.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction)
        {
            if (_touchAction.gameObject == m_jumpInHint)
            {
                JumpInCard();
            }
            else if (_touchAction.gameObject == m_stackHint)
            {
                ChooseStack(null);
            }
        }

        //initialize before drag
        private void initPlayerInput()
        {
            // Drag depth is the screen-space depth of a point 0.2 units in front of card_bottom,
            // computed once with the main camera; getDragPos keeps dragged cards at that depth.
            m_screenSpace = new Vector3(GameManagers.card_bottom.transform.position.x,
                                            GameManagers.card_bottom.transform.position.y,
                                            GameManagers.card_bottom.transform.position.z - 0.2f);
            m_screenSpace = UnityEngine.Camera.main.WorldToScreenPoint(m_screenSpace);
        }

        /// <summary>
        /// Finds the card under a touch by casting through the active UI camera over its full clip
        /// range and culling mask. A disabled camera or an invalid viewport point returns null.
        /// </summary>
        private Card getDragCard(UICamera.MouseOrTouch _currentTouch)
        {
            UnityEngine.Camera currentCamera = UICamera.currentCamera;
            Card card = null;
            if (!currentCamera.enabled || !NGUITools.GetActive(currentCamera.gameObject))
                return card;

            // Figure out the viewport position of the event
            var v3 = currentCamera.ScreenToViewportPoint(_currentTouch.pos);

            if (float.IsNaN(v3.x) || float.IsNaN(v3.y))
                return card;

            Ray ray = currentCamera.ScreenPointToRay(_currentTouch.pos);
            int mask = currentCamera.cullingMask;
            float dist = currentCamera.farClipPlane - currentCamera.nearClipPlane;
            
            RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);
            // With several hits the card with the highest sort depth wins, so the visible top card
            // is taken from an overlapping fan; on equal depth the later hit wins.
            if (hits.Length > 1)
            {
                int depth = -1;
                for (int i = 0; i < hits.Length; i++)
                {
                    GameObject tryGo = hits[i].collider.gameObject;
                    Card hitCard = tryGo.GetComponent<Card>();
                    if (null != hitCard && hitCard.Depth.Depth >= depth)
                    {
                        depth = hitCard.Depth.Depth;
                        card = hitCard;
                    }
                }
            }
            else if (hits.Length == 1)
            {
                // A single hit that is not a Card gives null.
                GameObject tryGo = hits[0].collider.gameObject;
                card = tryGo.GetComponent<Card>();
            }
            return card;
        }
        private Vector3 getDragPos(Vector2 _touchPos)
        {
            Vector3 posi = new Vector3(_touchPos.x, _touchPos.y, m_screenSpace.z);
            return GameManager.GetInstance().GameMainCamera.ScreenToWorldPoint(posi);
        }

        /// <summary>
        /// Decides once per press whether dragging is allowed, before any drag events arrive.
        /// </summary>
        public void OnPress(Card _card)
        {
            m_isCanDrag = isCanDragStatus();
        }

        /// <summary>
        /// A tap on an unselected card selects it (or opens its colour group). A tap on the
        /// selected card acts on it: it stacks, jumps in or plays depending on status. Outside
        /// those statuses it shakes and shows "not your turn".
        /// </summary>
        public void OnClick(Card _card)
        {
            if (!isCanClick())
                return;

            if (!isSelectedCard(_card))
            {
                clickUnselctedCard(_card);
            }
            else if (null != _card)        //Card has been selected
            {
                if (isStackStatus())
                {
                    ChooseStack(_card);
                    clearSelectedCard(false);
                }
                else if (isJumpInStatus())
                {
                    // the card tapped jumps in, whichever copy was offered last
                    m_currentJumpInCardIndexOfGuid = _card.Def.IndexOfGuid;
                    JumpInCard();
                }
                else if (isNormalStatus())
                {
                    if (PlayCard(_card, false, 0))
                    {
                        clearSelectedCard(false);
                    }
                }
                else if (isCanSelect())
                {
                    _card.ShakeAroundForward(true);
                    GameManagers.ShowNotYourTurn();
                }
            }
        }

        public void OnDoubleClick(Card _card)
        {
        }

        public void OnDragStart(Card _card)
        {
        }

        /// <summary>
        /// Above the line (world y &gt; 0) the selected card follows the finger if dragging is
        /// allowed, otherwise it shakes. Below the line any drag is cancelled and the card under
        /// the finger becomes selected, so sliding along the hand changes the selection.
        /// </summary>
        public void OnDrag(Card _card)
        {
            if (!isCanSelect())
                return;

            UICamera.MouseOrTouch _mouse = UICamera.currentTouch;

            Card Drag = getDragCard(_mouse);
            Vector3 posi = getDragPos(_mouse.pos);

            if (posi.y > 0)
            {
                if (m_isCanDrag)            //can drag
                {
                    m_dragCard = getFirstSelectedCard();
                    if (null != m_dragCard)
                    {
                        m_dragCard.transform.position = posi;
                    }
                }
                else                        // can't drag
                {
                    Card temp = getFirstSelectedCard();
                    if (null != temp)
                    {
                        temp.ShakeAroundForward(true);
                        GameManagers.ShowNotYourTurn();
                    }
                }
            }
            else            //under card_bottom
            {
                // The first move below the line rechecks whether dragging is allowed, because the
                // status may have changed since the press.
                if (!m_isCanDrag)           // first move go down
                {
                    m_isCanDrag = isCanDragStatus();
                }
                cancelDragCard();
                if (!isSelectedCard(Drag))          // has not select the drag card
                {
                    onMoveCard(Drag);
                }
            }
        }

        /// <summary>
        /// Drop handling: stack and jump-in commit the dragged card. A normal turn tries to play it
        /// and snaps it back with the rule notice if that fails. Any other status just returns it
        /// to the hand.
        /// </summary>
        public void OnDragEnd(Card _card)
        {
            if (null != m_dragCard)
            {
                if (isStackStatus())
                {
                    ChooseStack(m_dragCard);
                    m_dragCard = null;
                }
                else if (isJumpInStatus())
                {
                    m_currentJumpInCardIndexOfGuid = m_dragCard.Def.IndexOfGuid;
                    JumpInCard();
                    m_dragCard = null;
                }
                else if (isNormalStatus())
                {
                    if (PlayCard(m_dragCard, true, 0))
                    {
                        m_dragCard = null;
                        clearSelectedCard(false);
                    }
                    else
                    {
                        cancelDragCard();
                        m_gameManager.ShowInconsistentWithRules();
                    }
                }
                else
                {
                    cancelDragCard();
                }
            }
        }
        /// <summary>
        /// A card still marked as choosing is put back into its selected pose, and the drag flags
        /// reset.
        /// </summary>
        private void cancelDragCard()
        {
            if (null != m_dragCard)
            {
                if (m_dragCard.Choosing)
                {
                    m_dragCard.UpdateSelectMe(IsOutTurnStatus(), true, false);
                }
                m_dragCard = null;
                m_isCanDrag = false;
            }
        }
        // when click player hand
        private void clickUnselctedCard(Card _card)
        {
            // Other seats can only switch the open colour group of a collapsed hand; a partner's
            // uncollapsed hand shows a tip instead. The main player's tap on a card outside the
            // open group switches the group first, and a second tap selects.
            if (null == _card)
            {
                return;
            }

            if (!IsMainPlayer)
            {
                if (isNeedCollapseCards())
                {
                    if (GetCurrentCardColor() != (int)_card.Def.Color)
                    {
                        processChangeExpandedColor(_card, true);
                    }
                }
                else if (IsPartnerPlayer)
                {
                    m_gameManager.ShowClickPartnerCardTips();
                }
            }
            else if (isCanSelect())
            {
                if (isNeedCollapseCards())
                {
                    if (GetCurrentCardColor() != (int)_card.Def.Color)
                    {
                        processChangeExpandedColor(_card, true);
                    }
                    else
                    {
                        processSelectCard(_card);
                    }
                }
                else
                {
                    processSelectCard(_card);
                }
            }
        }
        /// <summary>
        /// While sliding, a collapsed hand only selects cards from the open colour group, so the
        /// selection cannot jump to a folded card.
        /// </summary>
        private void onMoveCard(Card _card)
        {
            if (null == _card)
            {
                return;
            }

            if (isNeedCollapseCards())
            {
                if (GetCurrentCardColor() == (int)_card.Def.Color)
                {
                    processSelectCard(_card);
                }
            }
            else
            {
                processSelectCard(_card);
            }
        }
        /// <summary>
        /// Switches the open colour group, drops the current selection and re-lays out the hand so
        /// the new group opens.
        /// </summary>
        private void processChangeExpandedColor(Card _card, bool _needAni = true)
        {
            if (null != _card)
            {
                m_expandedColor = _card.Def.Color;
                clearSelectedCard(true);                //just clear color related cards, different color will select when show pop up
                UpdateCardsPosition(true, 0.2f);
            }
        }
        /// <summary>
        /// Taps are ignored while the hand is untouchable, while a play-or-keep answer is pending,
        /// and in the listed waiting, drawing, round-end and animation states.
        /// </summary>
        private bool isCanClick()
        {
            if (!IsTouchEnabled                                     //can not touch disabled card
                || null != m_keepOrPlayCard                         //choose play or keep
                || (status == PLAYER_STATUS.eWaitDealCard)
                || (status == PLAYER_STATUS.eDraw)
                || (status == PLAYER_STATUS.eWaitPlayCardResult)
                || (status == PLAYER_STATUS.eWaitJumpInResult)
                || (status == PLAYER_STATUS.eRoundEnd)
                || (status == PLAYER_STATUS.eChallengeAnimation)    //challenge card animation playing
               )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Selection is stricter than clicking: only the main player may select, and the listed
        /// states are excluded as well.
        /// </summary>
        private bool isCanSelect()
        {
            if (!IsMainPlayer       //only can select main player's cards
                || !isCanClick()
                || (status == PLAYER_STATUS.eChallenge)
                || (status == PLAYER_STATUS.eChallengeOrStack)
                || (status == PLAYER_STATUS.eChooseEffect)
                || (status == PLAYER_STATUS.eSkip)
                || (status == PLAYER_STATUS.eSwapCards)
               )
            {
                return false;
            }
            return true;
        }
        private bool isCanDragStatus()
        {
            if (status == PLAYER_STATUS.ePlayCard
                || status == PLAYER_STATUS.eChallengeOrStack
                || status == PLAYER_STATUS.eStack
                || status == PLAYER_STATUS.eJumpIn
               )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Example: with CollapseCardsCount at 10, an 11-card hand collapses into colour groups and
        /// a 10-card hand does not.
        /// </summary>
        private bool isNeedCollapseCards()
        {
            // if hold cards count out of collapse count, collapse cards
            if (cards.Count > Util.CollapseCardsCount)
            {
                return true;
            }
            return false;
        }
        public int CurrentCardIndex
        {
            get
            {
                return m_currentCardIndex;
            }
            set
            {
                m_currentCardIndex = value;
            }
        }
        /// <summary>
        /// Reports whether the card is the selected one. When it is, the card is passed back
        /// through processSelectCard, which returns early in forceProcessSelectCard because the
        /// card is already in m_selectedCards.
        /// </summary>
        private bool isSelectedCard(Card _card)
        {
            bool isSelected = false;

            if (null != m_selectedCards)
            {
                foreach (var card in m_selectedCards)
                {
                    if (card == _card)
                    {
                        isSelected = true;
                        break;
                    }
                }
            }

            if (isSelected && m_selectedCards.Count > 0)
            {
                processSelectCard(_card);
            }

            return isSelected;
        }
        private Card getFirstSelectedCard()
        {
            Card card = null;
            if (null != m_selectedCards && m_selectedCards.Count > 0)
            {
                card = m_selectedCards[0];
            }
            return card;
        }
        private void clearSelectedCard(bool _updatePosition)
        {
            if (null != m_selectedCards && m_selectedCards.Count > 0)
            {
                foreach (var card in m_selectedCards)
                {
                    card.UnselectMe(false);
                }

                m_gameManager.HideThemeDescPage();
                m_selectedCards.Clear();
                CurrentCardIndex = -1;
                m_dragCard = null;
                m_isCanDrag = false;
                if (_updatePosition)
                    UpdateCardsPosition(true, 0.2f);
            }
        }
        private void processSelectCard(Card _card)
        {
            if (!IsMainPlayer)
            {
                return;
            }

            forceProcessSelectCard(_card);
        }
        /// <summary>
        /// Selects a single card with no main-player check, so reveal paths can highlight a card in
        /// another seat's hand.
        /// </summary>
        private void forceProcessSelectCard(Card _card)
        {
            //select cards must in hand
            if (!cards.Contains(_card))
                return;

            // A non-empty candidate list (stack or jump-in) limits selection to its cards;
            // reselecting the selected card is ignored.
            if (!isCanSelectCard(_card.Def.IndexOfGuid))
            {
                return;
            }

            if (m_selectedCards.Contains(_card))
            {
                return;
            }

            // The selected card takes the current index and sets the expanded colour; every other
            // card is unselected.
            m_gameManager.HideThemeDescPage();
            m_selectedCards.Clear();
            m_currentCardIndex = -1;

            foreach (var card in cards)
            {
                card.CheckOwner(this);

                if (card != _card)
                {
                    card.UnselectMe(false);
                }
                else
                {
                    if (!m_selectedCards.Contains(_card))
                    {
                        m_selectedCards.Add(_card);
                        m_currentCardIndex = cards.IndexOf(_card);
                    }

                    m_gameManager.HideYourTurn();
                    m_expandedColor = _card.Def.Color;
                }
            }

            // The hand is laid out before SelectMe so the selected card's pose starts from its new
            // slot.
            UpdateCardsPosition(true, 0.2f);

            foreach (var card in m_selectedCards)
            {
                bool playSound = true;
                if (SimpleSingleton<SaveData>.Instance != null)
                {
                    float sfxVal = (float)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.SoundValue, 100.0f);
                    playSound = sfxVal > 0;
                }
                card.SelectMe(IsOutTurnStatus(), true, playSound);

                // In a stack status the selected card also gets the tappable stack hint.
                if (isStackStatus())
                {
                    showStackHint(card);
                }
            }
        }
        /// <summary>
        /// A null or empty list lets any card through.
        /// </summary>
        private bool isCanSelectCard(byte _indexOfGuid)
        {
            if (null == m_canSelectedCardIndexs
                || m_canSelectedCardIndexs.Count == 0)
            {
                return true;
            }

            foreach (var item in m_canSelectedCardIndexs)
            {
                if (item == _indexOfGuid)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Auto-choice: selects the top-priority card, opening its colour group if needed. With no
        /// playable card it draws, unless the seat is in eStack, where drawing is not an option.
        /// </summary>
        public void ProcessSelectHighestPriorityCard()
        {
            Card card = getHighestPriorityCard();
            if (null != card)
            {
                processSelectCardAndCheckColor(card);
            }
            else
            {
                if (PLAYER_STATUS.eStack != status)
                {
                    ChooseDrawCard();
                }
            }
        }
        /// <summary>
        /// In a collapsed hand, the card's colour group is opened before the card is selected,
        /// otherwise the card could be folded out of view.
        /// </summary>
        private void processSelectCardAndCheckColor(Card _card)
        {
            if (null != _card)
            {
                if (isNeedCollapseCards() && GetCurrentCardColor() != (int)_card.Def.Color)
                {
                    processChangeExpandedColor(_card, false);
                }
                processSelectCard(_card);
            }
        }
        /// <summary>
        /// Clears every card's selection state, the description page, the index and any drag, then
        /// re-sorts the hand so raised cards drop back into place.
        /// </summary>
        private void unSelectAllCards()
        {
            foreach (var card in cards)
            {
                card.UnselectMe(false);
            }
            m_gameManager.HideThemeDescPage();
            m_selectedCards.Clear();
            CurrentCardIndex = -1;
            m_dragCard = null;
            m_isCanDrag = false;
            UpdateCardsPosition(true, 0.2f);
        }
        /// <summary>
        /// Called on each status change: the selected card loses its highlight when the turn ends
        /// and gets it back in turn.
        /// </summary>
        private void updateCurrentCardHighlight(bool _isOutTurn)
        {
            if (null != m_selectedCards && m_selectedCards.Count > 0)
            {
                foreach (var card in m_selectedCards)
                {
                    if (_isOutTurn)
                    {
                        card.DestroyHighlight();
                    }
                    else
                    {
                        card.Highlight();
                    }
                }
            }
        }
        #endregion
    }  
}
