using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UNOSave;

using Valdemex.Components;
using UIFramework;
using Valdemex.Util;


namespace GallaNix
{
    public class GameManager : MonoBehaviour
    {
        public const int INIT_CARD_COUNT = 7;
        public bool m_showDeckInfo = true;
        public bool m_showDebugInfo = true;

        private const string DECK_SFX_URL = "Deck_SFX/Deck_SFX";
        private const string FORGROUND_FULL_SCREEN_IMAGE_SFX_URL = "Background/ForgroundEffect";

        public DateTime GameStartTime { get; private set; }
        public static GameManager GetInstance()
        {
            if (GameObject.FindGameObjectWithTag("GameScene") == null ||
               GameObject.FindGameObjectWithTag("GameScene").transform == null ||
               GameObject.FindGameObjectWithTag("GameScene").transform.Find("GameManager") == null)
            {
                return null;
            }
            GameObject gameObject = GameObject.FindGameObjectWithTag("GameScene").transform.Find("GameManager").gameObject;
            if (gameObject == null)
            {
                return null;
            }
            return gameObject.GetComponent<GameManager>();
        }

        void Awake()
        {
        }

        void Update()
        {
            updateLoadingOver();

            updateDeviceVibrate();
        }

        #region 读条调度函数
        public delegate void AnimationDone();
        public event AnimationDone OnAnimationDone;

        #endregion
        #region 预设catch
        public GameObject card_bottom { get; private set; }
        public GameObject card_deck { get; private set; }
        public GameObject card_center { get; private set; }
        public GameObject card_anchor { get; private set; }
        public GameObject effect_wild { get; private set; }
        public GameObject effect_seven { get; private set; }
        public GameObject card_draw_keep { get; private set; }
        public GameObject game_popup { get; private set; }
        public GameObject card_distance { get; private set; }
        public GameObject card_challenge_draw4 { get; private set; }
        public GameObject card_effect { get; private set; }
        #endregion

        public TransformData mainDeck { get; private set; }
        private int m_dealerIndex = 0;
        public int DealerIndex
        {
            get
            {
                return m_dealerIndex;
            }
            set
            {
                m_dealerIndex = value;
            }
        }
        protected virtual void OnGameStart()
        {
            Initialize();

            InitStateMachine();
        }

        private void OnGameQuit()
        {

        }

        #region UI init 
        private GameObject m_mainPlayerUi;
        private GameObject m_drawCardBtn;
        private GameObject m_stackDraw2Keep;
        private GameObject m_stackDraw4Keep;
        private CardHintButton m_cardHintButton;
        private CardDeck m_cardDeck;
        private GameObject m_drawDeck;
        private GameObject m_mainPlayerMiddleUI;
        private Animator m_mainPlayerMiddleUIAnimator;
        private Collider m_callUnoCollider;
        private Collider m_challengeUnoCollider;
        private GameObject m_waitingCallUNO;
        private BgMask m_middleBgMaskView;
        public GameObject MainPlayerMiddleUI
        {
            get
            {
                return m_mainPlayerMiddleUI;
            }
        }
        public BgMask MiddleBgMaskView
        {
            get
            {
                return m_middleBgMaskView;
            }
        }
        private GameObject m_mainPlayerTopUi;
        private BgMask m_topBgMaskView;
        public GameObject MainPlayerTopUi
        {
            get
            {
                return m_mainPlayerTopUi;
            }
        }
        public BgMask TopBgMaskView
        {
            get
            {
                return m_topBgMaskView;
            }
        }
        private GameObject m_playerTurnInfoView;
        private GameObject m_mainPlayerView;
        private Animator m_callUNOSuccessAnimator;
        private MainPlayerInfo m_mainPlayerInfo;
        private LookUpToTV m_lookUpToTV;
        private GameObject m_themeCardDescPlace;
        private GameObject m_yourTurnPlace;
        private GameObject m_CountDownPlace;
        private TurnDirectionArrow m_turnDirectionArrow;
        private GameObject m_themeDescPage;

        private bool m_isTouchEnabled = true;
        public bool IsTouchEnabled
        {
            set
            {
                m_isTouchEnabled = value;
                foreach (Player player in m_players)
                {
                    player.IsTouchEnabled = m_isTouchEnabled;
                }
            }
            get
            {
                return m_isTouchEnabled;
            }
        }
        #endregion
        #region 2v2 mode
        private bool m_is2V2Mode = false;
        public bool Is2V2Mode
        {
            get
            {
                return m_is2V2Mode;
            }
        }

        private bool m_isShowPartnerPlayer = false;
        private GameObject m_partnerPlayerBtn;
        private GameObject m_mainPlayerBtn;

        private Camera m_depthCamera;

        public Camera GameMainCamera
        {
            get
            {
                return m_depthCamera;
            }
        }

        private void setShowPartnerPlayer(bool _isShowPartnerPlayer)
        {
            Player _mainPlayer = MainPlayer();
            Player _partnerPlayer = partnerPlayer();

            if (null != _mainPlayer && null != _partnerPlayer)
            {
                m_isShowPartnerPlayer = _isShowPartnerPlayer;

                update2V2ModeBtn();

                int _mainPlayerLayer = LayerMask.NameToLayer(_mainPlayer.PlayerTag);
                int _partnerPlayerLayer = LayerMask.NameToLayer(_partnerPlayer.PlayerTag);
                if (m_isShowPartnerPlayer)
                {
                    m_depthCamera.cullingMask &= ~(1 << _mainPlayerLayer);
                    m_depthCamera.cullingMask |= (1 << _partnerPlayerLayer);
                }
                else
                {
                    m_depthCamera.cullingMask &= ~(1 << _partnerPlayerLayer);
                    m_depthCamera.cullingMask |= (1 << _mainPlayerLayer);
                }
            }
        }

        private void showMainPlayer()
        {
            Player _mainPlayer = MainPlayer();
            if (null != _mainPlayer)
            {
                m_isShowPartnerPlayer = false;
                update2V2ModeBtn();

                foreach (Player player in m_players)
                {
                    int _playerLayer = LayerMask.NameToLayer(player.PlayerTag);
                    m_depthCamera.cullingMask &= ~(1 << _playerLayer);
                }
                int _mainPlayerLayer = LayerMask.NameToLayer(_mainPlayer.PlayerTag);
                m_depthCamera.cullingMask |= (1 << _mainPlayerLayer);
            }
        }
        public void ShowMainPlayer()
        {
            showMainPlayer();
        }

        private void set2V2PlayerDef(GameObject _whichPlayer, PlayerDef _def)
        {
            if (null != _whichPlayer)
            {
                WhichPlayerTips _tips = _whichPlayer.GetComponent<WhichPlayerTips>();
                if (null != _tips)
                {
                    _tips.PlayerDef = _def;
                }
            }
        }

        private void update2V2ModeBtn()
        {
            if (m_is2V2Mode)
            {
                if (m_isShowPartnerPlayer)
                {
                    m_partnerPlayerBtn.SetActive(false);
                    m_mainPlayerBtn.SetActive(true);
                }
                else
                {
                    m_partnerPlayerBtn.SetActive(true);
                    m_mainPlayerBtn.SetActive(false);
                }
            }
            else
            {
                m_partnerPlayerBtn.SetActive(false);
                m_mainPlayerBtn.SetActive(false);
            }
        }
        public void ShowClickPartnerCardTips()
        {
            if (null != m_mainPlayerBtn)
            {
                m_mainPlayerBtn.GetComponent<Animator>().SetTrigger("start");
            }
        }
        public void UpdatePlayerTipsPosition(float _distance)
        {
            if (null != m_mainPlayerBtn)
            {
                WhichPlayerTips _tips = m_mainPlayerBtn.GetComponent<WhichPlayerTips>();
                if (null != _tips)
                {
                    _tips.UpdatePosition(_distance);
                }
            }

            if (null != m_partnerPlayerBtn)
            {
                WhichPlayerTips _tips = m_partnerPlayerBtn.GetComponent<WhichPlayerTips>();
                if (null != _tips)
                {
                    _tips.UpdatePosition(_distance);
                }
            }
        }
        #endregion
        #region Player Logic Control
        public List<Player> m_players { get; private set; }
        public Player MainPlayer()
        {
            Player _player = null;
            foreach (Player player in m_players)
            {
                if (player.IsMainPlayer)
                {
                    _player = player;
                    break;
                }
            }

            return _player;
        }
        private Player partnerPlayer()
        {
            Player _player = null;
            foreach (Player player in m_players)
            {
                if (player.IsPartnerPlayer)
                {
                    _player = player;
                    break;
                }
            }

            return _player;
        }
        private Player getPlayer(Deck_Enum _position, bool _isNeedActive = true)
        {
            Player _player = null;
            foreach (Player player in m_players)
            {
                if (_isNeedActive)
                {
                    if (player.Position == _position && player.gameObject.activeSelf)
                    {
                        _player = player;
                        break;
                    }
                }
                else
                {
                    if (player.Position == _position)
                    {
                        _player = player;
                        break;
                    }
                }
            }
            return _player;
        }
        public Player GetPlayer(Deck_Enum _position, bool _isNeedActive = true)
        {
            return getPlayer(_position, _isNeedActive);
        }
        private bool isMainPlayer(Deck_Enum _position)
        {
            return isMainPlayer(getPlayer(_position));
        }
        private bool isMainPlayer(Player _player)
        {
            bool _result = false;
            if (null != _player)
            {
                _result = _player.IsMainPlayer;
            }
            return _result;
        }
        public void ResetAllPlayersType()
        {
            foreach (Player player in m_players)
            {     
                player.SetPlayerType(PLAYER_TYPE.eOther);
                int _playerLayer = LayerMask.NameToLayer(player.PlayerTag);
                m_depthCamera.cullingMask &= ~(1 << _playerLayer);
            }
            m_is2V2Mode = false;
        }
        public Player SetMainPlayer(Deck_Enum _position)
        {
            Player _player = null;
            foreach (Player player in m_players)
            {
                if (player.Position == _position)
                {
                    player.SetPlayerType(PLAYER_TYPE.eMain);
                    _player = player;
                    showMainPlayer();
                    setUiRenderLayer(player.PlayerTag);
                    set2V2PlayerDef(m_partnerPlayerBtn, _player.Def);
                    break;
                }
            }
            return _player;
        }

        public void ShowMainPlayerInfo(Player _player)
        {
            if (null != m_mainPlayerInfo && null != _player)
            {
                m_mainPlayerInfo.PlayerDef = _player.Def;
            }
        }

        public Player SetPartnerPlayer(Deck_Enum _position)
        {
            Player _player = null;
            foreach (Player player in m_players)
            {
                if (player.Position == _position)
                {
                    m_is2V2Mode = true;
                    player.SetPlayerType(PLAYER_TYPE.ePartner);
                    _player = player;
                    setShowPartnerPlayer(m_isShowPartnerPlayer);
                    set2V2PlayerDef(m_mainPlayerBtn, _player.Def);
                    Show2V2ModeLookUpToTV();
                    SimpleSingleton<PlaylinkPlayerManager>.Instance.SendAllPlayerInfoChangedEvent();
                    break;
                }
            }

            foreach (Player player in m_players)
            {
                player.UpdatePlayerBg();
            }

            return _player;
        }
        private void setUiRenderLayer(string _mainPlayerTag)
        {
            Util.SetRenderLayer(m_mainPlayerUi, _mainPlayerTag);
            Util.SetRenderLayer(m_mainPlayerTopUi, _mainPlayerTag);
            Util.SetRenderLayer(m_mainPlayerMiddleUI, _mainPlayerTag);
        }
        public void StartDealCard(List<byte> _indexOfGuids, int _dealIndex, Deck_Enum _position)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                StartCoroutine(_player.DealCards(_indexOfGuids, _dealIndex, PLAYER_STATUS.eOutTurn));
                if (_player.IsMainPlayer)
                {
                    HideLookUpToTV(LOOKUP_TV_TYPE.eEndOfRound);
                }
            }
        }

        public void ShowClockwiseDirectionArraw()
        {
            if (null != m_turnDirectionArrow)
            {
                m_turnDirectionArrow.UpdateArrow(true);
            }
        }

        public void InitPlayerInfos(List<PlayerInfo> _playerInfos)
        {
            foreach (PlayerInfo playerInfo in _playerInfos)
            {
                Player _player = getPlayer((Deck_Enum)playerInfo.Position, false);
                if (null != _player)
                {
                    _player.Def.PlayerActualName = playerInfo.Name;
                    _player.Def.Type = (PlayerDef.PlayerType)playerInfo.Type;
                    _player.Def.PlayerUid = playerInfo.Uid;
                    _player.Def.AITextureName = playerInfo.AIHead;
                    _player.Def.PlatformId = playerInfo.PlatformId;
                    _player.Def.UsePsnAvatar = playerInfo.UsePsnAvatar;
                    _player.Def.TeamIndex = playerInfo.TeamIndex;

                    _player.SetOtherPlayerName(_player.Def.Type, _player.Def.PlayerActualName);
                    if (_player.IsMainPlayer && null != m_mainPlayerInfo)
                    {
                        m_mainPlayerInfo.RefreshCurrentPlayerInfo();
                    }
                }
            }

            SimpleSingleton<PlaylinkPlayerManager>.Instance.SendAllPlayerInfoChangedEvent();
        }

        public void RefreshPlayerInfos(List<PlayerInfo> _playerInfos)
        {
            InitPlayerInfos(_playerInfos);

            PlayerTurnInfo _view = m_playerTurnInfoView.GetComponent<PlayerTurnInfo>();
            if (null != _view)
            {
                _view.RefreshPlayerInfo();
            }
        }
        public void SyncCallUNOStatus(bool _isCallUNOStatus)
        {
            if (null != m_callUNOSuccessAnimator)
            {
                if (_isCallUNOStatus)
                {
                    m_callUNOSuccessAnimator.ResetTrigger("end");
                    m_callUNOSuccessAnimator.SetTrigger("start");
                }
                else
                {
                    m_callUNOSuccessAnimator.ResetTrigger("start");
                    m_callUNOSuccessAnimator.SetTrigger("end");
                }
            }
        }

        public void DrawCard(Deck_Enum _position, DrawCardStatus _cardStatus, byte _indexOfGuid, ushort _teaserGuid = 0, bool _isTeaser = false)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                switch (_cardStatus)
                {
                    case DrawCardStatus.eKeep:
                        _player.DrawCard(_indexOfGuid, _teaserGuid, _isTeaser);
                        break;
                    case DrawCardStatus.ePlay:
                        _player.DrawForcePlayCard(_indexOfGuid, _teaserGuid, _isTeaser);
                        break;
                    case DrawCardStatus.eKeepOrPlay:
                        _player.DrawKeepOrPlayCard(_indexOfGuid, _teaserGuid, _isTeaser);
                        break;
                    default:
                        break;
                }
            }
        }

        public void PunishDrawCard(Deck_Enum _position, List<byte> _indexOfGuids)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.PunishDrawCards(_indexOfGuids);
            }
        }

        public void ChooseWild(WildType _wildType)
        {
            Player _player = MainPlayer();
            switch (_wildType)
            {
                case WildType.eWild:
                    _player.ShowWild();
                    break;
                case WildType.eJoker:
                    _player.ShowJoker();
                    break;
            }
        }
        public void ShowPunishDrawCardsCount(Deck_Enum _position, int _cardsCount)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.ShowPunishDrawCardsCount(_cardsCount);
            }
        }

        public void ForceSkip(Deck_Enum _position, bool _needAni)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.ShowSkipEffectToPlayerHand(_needAni);
            }
        }

        public void SetPlayerCanPlayCard(Deck_Enum _position, COLORS _lastPlayedColor, Dictionary<byte, bool> _playCardRuleDic)
        {
            Player _player = MainPlayer();
            if (null != _player && _player.Position == _position)
            {
                bool _canPlay = false;
                foreach (KeyValuePair<byte, bool> kvp in _playCardRuleDic)
                {
                    if (kvp.Value)
                    {
                        _canPlay = true;
                        break;
                    }
                }
                ShowDrawCard(_canPlay);

                _player.SetPlayerCanPlayCard(_lastPlayedColor, _playCardRuleDic);
            }
        }

        public void ChooseWildResult(COLORS _color)
        {
            foreach (Player player in m_players)
            {
                if (player.gameObject.activeSelf)
                {
                    player.ChooseWildResult(_color);
                }
            }
        }

        public void ChooseJokerResult(COLORS _color)
        {
            foreach (Player player in m_players)
            {
                if (player.gameObject.activeSelf)
                {
                    player.ChooseJokerResult(_color);
                }
            }
        }

        public void SetCanJumpIn(byte _indexOfGuid, bool _isCan)
        {
            Player _player = MainPlayer();
            _player.SetCanJumpIn(_indexOfGuid, _isCan);
        }

        public void JumpInResult(bool _jumpInSucceed)
        {
            Player _player = MainPlayer();
            _player.JumpInResult(_jumpInSucceed);
        }

        public void PlayCardResult(bool _jumpInSucceed)
        {
            Player _player = MainPlayer();
            _player.PlayCardResult(_jumpInSucceed);
        }

        public void SetCanStackingDraw2(Deck_Enum _position)
        {
            Player _player = MainPlayer();
            if (_player.Position == _position)
            {
                _player.SelectStackDraw2Card();
                ShowStackDraw2Keep();
                ShowStacking();
            }
        }

        public void SetCanFreeStackingDraw4(Deck_Enum _position)
        {
            Player _player = MainPlayer();
            if (_player.Position == _position)
            {
                _player.SelectStackDraw4Card();
                ShowStackDraw4Keep();
                ShowStacking();
            }
        }

        public void ShowChallengeDraw4(Deck_Enum _position, byte _challengeDraw4Color)
        {
            Player _player = MainPlayer();
            if (_player.Position == _position)
            {
                _player.ShowChallengeJokerCard(_challengeDraw4Color);
            }
        }

        public void ShowChallengeAndStackingDraw4(Deck_Enum _position, byte _challengeDraw4Color)
        {
            Player _player = MainPlayer();
            if (_player.Position == _position)
            {
                _player.ShowStackAndChallengeJokerCard(_challengeDraw4Color);
            }
        }

        public void ShowChooseSeven(COLORS _color)
        {
            Player _player = MainPlayer();
            _player.ShowChooseSeven(_color);
        }
        public void ChooseSevenResult(Deck_Enum _position)
        {
            Player _player = MainPlayer();
            _player.CloseChooseSeven(_position);
        }

        public void SwapHandCards(Deck_Enum _position, List<byte> _IndexOfGuids)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.SwapHandCards(_IndexOfGuids);
            }
        }

        public void DoPlayCard(byte _indexOfGuid, Deck_Enum _position, PlayCardType _playType)
        {
            foreach (Player player in m_players)
            {
                if (player.gameObject.activeSelf)
                {
                    player.DoPlayCard(_indexOfGuid, _position, _playType);
                }
            }
        }

        public void DoChallengeOrDecline(Deck_Enum _position, bool _chosenChallenge)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.DoChallengeOrDecline(_chosenChallenge);
            }
        }

        public void DoPlayOrKeep(Deck_Enum _position, bool _isPlay, PLAY_OR_KEEP_TYPE _type)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.DoPlayOrKeep(_isPlay, _type);
            }
        }

        /// <summary>
        /// The partner's hand as the console holds it replaces the one shown, keeping its status.
        /// </summary>
        public void UpdatePartnerPlayerCards(Deck_Enum _position, List<byte> _indexOfGuids)
        {
            Player _player = getPlayer(_position);
            if (null != _player && _player.IsPartnerPlayer)
            {
                _player.DealReconnectCards(_indexOfGuids, true);
            }
        }

        public void ShowPlayerTurn(bool _isClockwiseDirection, Deck_Enum _position, Deck_Enum _nextPosition)
        {
            HideLookUpToTV();
            if (null != m_turnDirectionArrow)
            {
                if (m_turnDirectionArrow.UpdateArrow(_isClockwiseDirection))
                {
                    showReverseIcon();
                }
            }
            m_playerTurnInfoView.SetActive(false);
            foreach (Player player in m_players)
            {
                if (null != player)
                {
                    if (player.Position == _position)
                    {
                        if (null != m_playerTurnInfoView)
                        {
                            m_playerTurnInfoView.SetActive(true);

                            PlayerTurnInfo _playerTurnInfoView = m_playerTurnInfoView.GetComponent<PlayerTurnInfo>();
                            if (null != _playerTurnInfoView)
                            {
                                Player _nextPlayer = getPlayer(_nextPosition, false);
                                _playerTurnInfoView.RefreshPlayerInfo(player, _nextPlayer);
                            }

                            if (player.IsMainPlayer && null != m_mainPlayerInfo)
                            {
                                m_mainPlayerInfo.IsOutTurn = false;
                            }
                        }
                    }
                    else
                    {
                        if (player.gameObject.activeSelf)
                        {
                            player.ChangePlayerToOutTurn();
                        }

                        if (player.IsMainPlayer)
                        {
                            if (null != m_mainPlayerInfo)
                            {
                                m_mainPlayerInfo.IsOutTurn = true;
                            }
                            HideDrawCard();
                        }
                    }
                }
            }
        }
        private void showReverseIcon()
        {
            foreach (Player player in m_players)
            {
                if (player.gameObject.activeSelf)
                {
                    player.ShowReverseEffectToPlayerHand();
                }
            }
        }

        public void ShowChallengeDraw4Card(ConsoleChallengeDraw4Card _challengeDraw4Card)
        {
            StartCoroutine(showChallengeDraw4CardImp(_challengeDraw4Card));
        }

        private IEnumerator showChallengeDraw4CardImp(ConsoleChallengeDraw4Card _challengeDraw4Card)
        {
            Deck_Enum _challengePlayerPosition = (Deck_Enum)_challengeDraw4Card.ChallengePosition;
            Player _challengePlayer = getPlayer((Deck_Enum)_challengeDraw4Card.ChallengePosition, false);
            Player _challengedPlayer = getPlayer((Deck_Enum)_challengeDraw4Card.ChallengedPosition, false);

            if (null != _challengePlayer && null != _challengedPlayer && !_challengePlayer.IsOtherPlayer)
            {
                StartDeviceVibrate(3);
                _challengedPlayer.ShowChallengeDraw4Card(_challengeDraw4Card.IndexOfGuid, _challengeDraw4Card.JokerResultGuid);
                Util.SetRenderLayer(_challengedPlayer.gameObject, "GameUi");
                if (null != m_topBgMaskView)
                {
                    m_topBgMaskView.Show();
                }

                yield return new WaitForSeconds(2);

                if (null != m_topBgMaskView)
                {
                    m_topBgMaskView.Hide();
                }
                Util.SetRenderLayer(_challengedPlayer.gameObject, _challengedPlayer.PlayerTag);
                _challengedPlayer.ShowChallengeDraw4CardOver();
                _challengePlayer.ShowChallengeCardAnimation(_challengeDraw4Card.JokerResultGuid >= 0);
                StopDeviceVibrate();
            }
        }

        public void WatchPlayerCards(ConsoleThemeCardResult _themeCardResult)
        {
            StartCoroutine(watchPlayerCardsImp(_themeCardResult));
        }

        private IEnumerator watchPlayerCardsImp(ConsoleThemeCardResult _themeCardResult)
        {
            Deck_Enum _watchPlayerPosition = (Deck_Enum)_themeCardResult.PlayerPosition;
            Player _watchPlayer = getPlayer((Deck_Enum)_themeCardResult.PlayerPosition, false);
            Player _BeWatchPlayer = getPlayer((Deck_Enum)_themeCardResult.OtherPlayerPosition, false);

            if (null != _watchPlayer && null != _BeWatchPlayer && !_BeWatchPlayer.IsMainPlayer)
            {
                StartDeviceVibrate(3);
                if (_watchPlayer.IsMainPlayer)
                {
                    _watchPlayer.CloseEscapePrefab(_BeWatchPlayer.Position);
                }
                _BeWatchPlayer.WatchPlayerCards(_themeCardResult.IndexOfGuids);
                Util.SetRenderLayer(_BeWatchPlayer.gameObject, "GameUi");
                if (null != m_topBgMaskView)
                {
                    m_topBgMaskView.Show();
                }

                yield return new WaitForSeconds(3);

                if (null != m_topBgMaskView)
                {
                    m_topBgMaskView.Hide();
                }
                Util.SetRenderLayer(_BeWatchPlayer.gameObject, _BeWatchPlayer.PlayerTag);
                _BeWatchPlayer.WatchPlayerCardsOver();
                StopDeviceVibrate();
            }
        }
        private bool m_isShowCardDeck = true;
        public void DoSyncCardDeckStatus(bool _isShowDeck)
        {
            if (m_isShowCardDeck != _isShowDeck)
            {
                m_isShowCardDeck = _isShowDeck;
                if (m_isShowCardDeck)
                {
                    FadeInEmptyDeck();
                }
                else
                {
                    FadeOutEmptyDeck();
                }
            }
        }

		public void DoThemeCardResult(ConsoleThemeCardResult _themeCardResult)
        {
            Player _player = getPlayer((Deck_Enum)_themeCardResult.PlayerPosition);
            switch (_themeCardResult.ThemeCardResultType)
            {
                case THEME_CARD_RESULT_TYPE.eRabbidsPepperJuice:
                    break;
                case THEME_CARD_RESULT_TYPE.eRabbidsLandmine:
                    break;
                case THEME_CARD_RESULT_TYPE.eRabbidsComingThrough:
                    {
                        if (null != _player)
                        {
                            _player.ThemeAddCards(_themeCardResult.IndexOfGuids, true);
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eRabbidsWildBlueYonder:
                    {
                        if (null != _player && _player.IsMainPlayer)
                        {
                            _player.ShowKeepOrPlayHandCard(_themeCardResult.IndexOfGuids[0]);
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eRaymanMirror:
                    break;
                case THEME_CARD_RESULT_TYPE.eRaymanDragonRemove:
                    {
                        if (null != _player)
                        {
                            _player.ThemeRemoveAllHandCards();
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eRaymanDragonRedeal:
                    {
                        if (null != _player)
                        {
                            _player.ThemeAddCards(_themeCardResult.IndexOfGuids, false);
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eRaymanEscape:
                    WatchPlayerCards(_themeCardResult);
                    break;
                case THEME_CARD_RESULT_TYPE.eRaymanPunchingThings:
                    {
                        if (null != _player && _player.IsMainPlayer)
                        {
                            _player.ShowKeepOrPlayHandCard(_themeCardResult.IndexOfGuids[0]);
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eJustDanceCrossFade:
                    SwapHandCards((Deck_Enum)_themeCardResult.PlayerPosition, _themeCardResult.IndexOfGuids);
                    break;
                case THEME_CARD_RESULT_TYPE.eJustDanceGetDown:
                    {
                        if (null != _player)
                        {
                            _player.ThemeRemoveCards(_themeCardResult.IndexOfGuids);
                        }
                    }
                    break;
                case THEME_CARD_RESULT_TYPE.eJustDanceHotNumber:
                    break;
                case THEME_CARD_RESULT_TYPE.eJustDanceInvader:
                    {
                        if (null != _player)
                        {
                            _player.ThemeAddCards(_themeCardResult.IndexOfGuids, true);
                        }
                    }
                    break;
            }
        }

        public void DoThemeCardEffect(object _data)
        {
            PL_MessageThemeEffect _themeEffectData = _data as PL_MessageThemeEffect;
            if (null != _themeEffectData)
            {
                switch (_themeEffectData.effect)
                {
                    case EThemeEffect.eCountDown:
                        {
                            if (_themeEffectData.effectOper == EThemeEffectOper.eStart)
                            {
                                ShowCountDown();
                            }
                            else if (_themeEffectData.effectOper == EThemeEffectOper.eEnd)
                            {
                                HideCountDown();
                            }
                        }
                        break;
                }
            }
        }

        public void ShowRaymanEscapeChoice()
        {
            Player _player = MainPlayer();
            _player.ShowChooseEscape(COLORS.red);
        }
        #endregion
        #region defined Methods

        void fadeOutCompleted()
        {
            isFadeOut = true;
            isInFade = false;
        }

        void fadeInCompleted()
        {
            isFadeOut = false;
            isInFade = false;
        }

        void completeFade()
        {
            m_drawDeck.GetComponent<MeshRenderer>().DOComplete();
            m_drawDeck.transform.Find("CardeckShadow").GetComponent<MeshRenderer>().DOComplete();
        }



        GameObject m_yourTurn;
        bool m_isShowYourTurn = false;
        GameObject m_notYourTurn;
        GameObject m_inconsistentWithRules;
        int m_vibrateCount = 0;
        float m_vibrateInterval = 0.0f;
        private const float VIBRATE_INTERVAL_MAX = 1.0f;
        private void resetMainPlayerMiddleUIAnimatorTrigger()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                m_mainPlayerMiddleUIAnimator.ResetTrigger("call");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("end1");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("end2");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("end3");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("end4");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("challenge");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("challenge1");
                m_mainPlayerMiddleUIAnimator.ResetTrigger("challenge2");
            }
        }

        private void ShowCountDown()
        {
            m_CountDownPlace.gameObject.SetActive(true);
            m_CountDownPlace.transform.Find("Hurryup_Timer").GetComponent<Animator>().enabled = true;
            m_CountDownPlace.transform.Find("Hurryup_Timer").transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        private void HideCountDown()
        {
            m_CountDownPlace.gameObject.SetActive(false);
            m_CountDownPlace.transform.Find("Hurryup_Timer").GetComponent<Animator>().enabled = false;
            m_CountDownPlace.transform.Find("Hurryup_Timer").transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        public bool CallUnoBtnEnabled()
        {
            if (null != m_callUnoCollider)
            {
                return m_callUnoCollider.enabled;
            }
            return false;
        }

        public void ShowCallUno()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                resetMainPlayerMiddleUIAnimatorTrigger();
                m_mainPlayerMiddleUIAnimator.SetTrigger("call");
            }
            SetCallUnoColliderEnabled(true);
            if (IsTutorial())
            {
                Player _mainPlayer = MainPlayer();
                _mainPlayer.RefCardMaterial(false);
            }
        }

        public void ForceHideCallUno()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                resetMainPlayerMiddleUIAnimatorTrigger();
                m_mainPlayerMiddleUIAnimator.SetTrigger("begin");
            }
            SetCallUnoColliderEnabled(false);
        }
        public void HideCallUno(bool _needAni, bool _disableCollider = false)
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                if (_needAni)
                {
                    resetMainPlayerMiddleUIAnimatorTrigger();
                    m_mainPlayerMiddleUIAnimator.SetTrigger("end1");
                }
                else
                {
                    resetMainPlayerMiddleUIAnimatorTrigger();
                    m_mainPlayerMiddleUIAnimator.SetTrigger("end4");
                }
            }
            if (_disableCollider)
            {
                SetCallUnoColliderEnabled(false);
            }
        }

        public void HideCallUnoShowWaiting()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                resetMainPlayerMiddleUIAnimatorTrigger();
                m_mainPlayerMiddleUIAnimator.SetTrigger("end2");
            }
            SetCallUnoColliderEnabled(false);
        }
        public void SetCallUnoColliderEnabled(bool _enabled)
        {
            if (null != m_callUnoCollider)
            {
                m_callUnoCollider.enabled = _enabled;
            }
        }

        public void ShowWaitingCallUNO()
        {
            if (null != m_waitingCallUNO)
            {
                m_waitingCallUNO.SetActive(true);
            }
        }

        public void HideWaitingCallUNO()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                resetMainPlayerMiddleUIAnimatorTrigger();
                m_mainPlayerMiddleUIAnimator.SetTrigger("end3");
            }
        }
        public void ShowChallengeUno()
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                resetMainPlayerMiddleUIAnimatorTrigger();
                m_mainPlayerMiddleUIAnimator.SetTrigger("challenge");
            }

            if (null != m_challengeUnoCollider)
            {
                m_challengeUnoCollider.enabled = true;
            }
        }
        public void HideChallengeUno(bool _needAni)
        {
            if (null != m_mainPlayerMiddleUIAnimator)
            {
                if (_needAni)
                {
                    resetMainPlayerMiddleUIAnimatorTrigger();
                    m_mainPlayerMiddleUIAnimator.SetTrigger("challenge1");
                }
                else
                {
                    resetMainPlayerMiddleUIAnimatorTrigger();
                    m_mainPlayerMiddleUIAnimator.SetTrigger("challenge2");
                }

            }
            if (null != m_challengeUnoCollider)
            {
                m_challengeUnoCollider.enabled = false;
                if (IsTutorial())
                {
                    TutorialUIManager.Instance.GetOutOfChallengeUNOStep();
                }
            }
        }
        public void ShowDrawCard(bool _isCanPlay)
        {
            if (IsTutorial())
            {
                if (null != m_cardDeck)
                {
                    m_cardDeck.HideDrawCardTips();
                }
                return;
            }

            if (null != m_drawCardBtn)
            {
                m_drawCardBtn.SetActive(true);
            }

            if (null != m_cardDeck)
            {
                if (!_isCanPlay)
                {
                    m_cardDeck.ShowDrawCardTips();
                }
                else
                {
                    m_cardDeck.HideDrawCardTips();
                }
            }

            ShowCardHint();
        }
        public void HideDrawCard(bool _needHideCardHint=true)
        {
            if (null != m_drawCardBtn)
            {
                m_drawCardBtn.SetActive(false);
            }

            if (null != m_cardDeck)
            {
                m_cardDeck.HideDrawCardTips();
            }
            if (_needHideCardHint)
            {
                HideCardHint();
            }
        }

        public void ShowCardHint()
        {
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Show();
            }
        }

        public void HideCardHint()
        {
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Hide();
            }
        }
           
        /// <summary>
        /// The stack card is chosen from the own hand: it is shown, and the partner's hand can't
        /// be chosen until the stacking ends.
        /// </summary>
        public void ShowStacking()
        {
            showMainPlayer();
            m_partnerPlayerBtn.SetActive(false);
        }

        public void HideStacking()
        {
            update2V2ModeBtn();
        }

        public void ShowStackDraw2Keep()
        {
            if (null != m_stackDraw2Keep)
            {
                m_stackDraw2Keep.SetActive(true);
            }
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Show();
            }
        }
        public void HideStackDraw2Keep()
        {
            HideYourTurn();
            if (null != m_stackDraw2Keep)
            {
                m_stackDraw2Keep.SetActive(false);
            }
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Hide();
            }
        }

        public void ShowStackDraw4Keep()
        {
            if (null != m_stackDraw4Keep)
            {
                m_stackDraw4Keep.SetActive(true);
            }
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Show();
            }
        }

        public void HideStackDraw4Keep()
        {
            HideYourTurn();
            if (null != m_stackDraw4Keep)
            {
                m_stackDraw4Keep.SetActive(false);
            }
            if (null != m_cardHintButton)
            {
                m_cardHintButton.Hide();
            }
        }

        public void ShowWaitingDropInLookUpToTV()
        {
            if (null != m_lookUpToTV)
            {
                m_lookUpToTV.Show(LOOKUP_TV_TYPE.eNormal);
            }
        }
        public void Show2V2ModeLookUpToTV()
        {
            if (null != m_lookUpToTV)
            {
                m_lookUpToTV.Show(LOOKUP_TV_TYPE.eNormal);
            }
        }
        public void ShowEndOfRoundLookUpToTV()
        {
            if (null != m_lookUpToTV)
            {
                m_lookUpToTV.Show(LOOKUP_TV_TYPE.eEndOfRound);
            }

            NewPauseMenuController.Instance.ClosePauseMenu();
            NewPauseMenuController.Instance.CloseRuleBook();
        }
        public void ShowTutroialEndLookUpToTV()
        {
            if (null != m_lookUpToTV)
            {
                m_lookUpToTV.Show(LOOKUP_TV_TYPE.eContinue);
            }
        }
        public void HideLookUpToTV(LOOKUP_TV_TYPE _type=LOOKUP_TV_TYPE.eNone)
        {
            if (null != m_lookUpToTV)
            {
                if (m_lookUpToTV.CurrentType == LOOKUP_TV_TYPE.eEndOfRound)
                {
                    if (_type == LOOKUP_TV_TYPE.eEndOfRound)
                    {
                        m_lookUpToTV.Hide();
                    }
                }
                else
                {
                    m_lookUpToTV.Hide();
                }
            }
        }

        public void ShowYourTurn()
        {
            if (m_isShowYourTurn)
            {
                return;
            }

            m_isShowYourTurn = true;
            if (null == m_yourTurn)
            {
                m_yourTurn = ThemeManager.Instance.GetPrefabFromCommon("YourTurn/YourTurn");
                m_yourTurn.transform.parent = m_yourTurnPlace.transform;
                m_yourTurn.transform.localPosition = Vector3.zero;
                m_yourTurn.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_yourTurn.transform.localScale = new Vector3(Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale);
            }

            if (null != m_notYourTurn)
            {
                m_notYourTurn.GetComponent<Animator>().ResetTrigger("start");
                m_notYourTurn.GetComponent<Animator>().ResetTrigger("end");
                m_notYourTurn.GetComponent<Animator>().SetTrigger("begin");
            }

            m_yourTurn.GetComponent<Animator>().ResetTrigger("begin");
            m_yourTurn.GetComponent<Animator>().ResetTrigger("end");
            m_yourTurn.GetComponent<Animator>().SetTrigger("start");
            if (GetInstance().IsTutorial())
            {
                m_yourTurn.transform.Find("YourTurnLabel").GetComponent<UILabel>().depth = 7;
            }
            StartDeviceVibrate();
        }

        public void HideYourTurn()
        {
            if (!m_isShowYourTurn)
            {
                return;
            }
            m_isShowYourTurn = false;
            StopDeviceVibrate();
            if (null != m_yourTurn)
            {
                m_yourTurn.GetComponent<Animator>().ResetTrigger("start");
                m_yourTurn.GetComponent<Animator>().ResetTrigger("begin");
                m_yourTurn.GetComponent<Animator>().SetTrigger("end");
            }
        }

        public void ShowNotYourTurn()
        {
            StopCoroutine("hideNotYourTurnImp");

            if (null == m_notYourTurn)
            {
                m_notYourTurn = ThemeManager.Instance.GetPrefabFromCommon("YourTurn/NotYourTurn");
                m_notYourTurn.transform.parent = m_yourTurnPlace.transform;
                m_notYourTurn.transform.localPosition = Vector3.zero;
                m_notYourTurn.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_notYourTurn.transform.localScale = new Vector3(Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale);
            }

            if (null != m_yourTurn)
            {
                m_yourTurn.GetComponent<Animator>().ResetTrigger("start");
                m_yourTurn.GetComponent<Animator>().ResetTrigger("end");
                m_yourTurn.GetComponent<Animator>().SetTrigger("begin");
            }

            m_notYourTurn.GetComponent<Animator>().ResetTrigger("begin");
            m_notYourTurn.GetComponent<Animator>().ResetTrigger("end");
            m_notYourTurn.GetComponent<Animator>().SetTrigger("start");
            if (GetInstance().IsTutorial())
            {
                m_notYourTurn.transform.Find("YourTurnLabel").GetComponent<UILabel>().depth = 7;
            }
            StartCoroutine("hideNotYourTurnImp");
        }

        IEnumerator hideNotYourTurnImp()
        {
            yield return new WaitForSeconds(0.5f);
            hideNotYourTurn();
        }

        private void hideNotYourTurn()
        {
            if (null != m_notYourTurn)
            {
                m_notYourTurn.GetComponent<Animator>().ResetTrigger("start");
                m_notYourTurn.GetComponent<Animator>().ResetTrigger("begin");
                m_notYourTurn.GetComponent<Animator>().SetTrigger("end");
            }
        }

        public void ShowInconsistentWithRules()
        {
            StopCoroutine("hideInconsistentWithRulesImp");

            if (null == m_inconsistentWithRules)
            {
                m_inconsistentWithRules = ThemeManager.Instance.GetPrefabFromCommon("YourTurn/InconsistentWithRules");
                m_inconsistentWithRules.transform.parent = m_yourTurnPlace.transform;
                m_inconsistentWithRules.transform.localPosition = Vector3.zero;
                m_inconsistentWithRules.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_inconsistentWithRules.transform.localScale = new Vector3(Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale, Util.ScreenWidthAdaptorScale);
            }
            m_inconsistentWithRules.GetComponent<Animator>().ResetTrigger("begin");
            m_inconsistentWithRules.GetComponent<Animator>().ResetTrigger("end");
            m_inconsistentWithRules.GetComponent<Animator>().SetTrigger("start");
            if (GetInstance().IsTutorial())
            {
                m_inconsistentWithRules.transform.Find("YourTurnLabel").GetComponent<UILabel>().depth = 7;
            }
            StartCoroutine("hideInconsistentWithRulesImp");
        }

        IEnumerator hideInconsistentWithRulesImp()
        {
            yield return new WaitForSeconds(0.5f);
            hideInconsistentWithRules();
        }

        private void hideInconsistentWithRules()
        {
            if (null != m_inconsistentWithRules)
            {
                m_inconsistentWithRules.GetComponent<Animator>().ResetTrigger("start");
                m_inconsistentWithRules.GetComponent<Animator>().ResetTrigger("begin");
                m_inconsistentWithRules.GetComponent<Animator>().SetTrigger("end");
            }
        }

        public void StartDeviceVibrate(int _vibrateCount = 3)
        {
            m_vibrateCount = _vibrateCount;
            m_vibrateInterval = 0.0f;
        }

        public void StopDeviceVibrate()
        {
            m_vibrateCount = 0;
            m_vibrateInterval = 0.0f;
        }

        private void updateDeviceVibrate()
        {
            if (m_vibrateCount != 0)
            {
                m_vibrateInterval -= Time.fixedDeltaTime;
                if (m_vibrateInterval <= 0.0f)
                {
                    if (m_vibrateCount > 0)
                    {
                        m_vibrateCount--;
                    }
                    m_vibrateInterval += VIBRATE_INTERVAL_MAX;
                    #if !UNITY_EDITOR
                    Handheld.Vibrate();
                    #endif
                    
                }
            }
        }

        public void ShowOrHideThemeDescPage(string _themeAction)
        {
            if (string.IsNullOrEmpty(_themeAction))
            {
                HideThemeDescPage();
            }
            else
            {
                ShowThemeDescPage(_themeAction);
            }
        }
        public void ShowThemeDescPage(string _themeAction)
        {
            if (null == m_themeDescPage)
            {
                m_themeDescPage = ThemeManager.Instance.GetPrefabFromCommon("ThemeDesc/ThemeCardDescPage");
                m_themeDescPage.transform.parent = m_themeCardDescPlace.transform;
                m_themeDescPage.transform.localPosition = Vector3.zero;
                m_themeDescPage.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_themeDescPage.transform.localScale = new Vector3(1, 1, 1);
            }
            if (_themeAction == GamePlay.eJustDanceFunction.alien.ToString())
            {
                m_themeDescPage.GetComponent<ThemeCardDescPage>().Hide();
            }
            else
            {
                m_themeDescPage.GetComponent<ThemeCardDescPage>().Show(_themeAction);
            }
        }
        public void HideThemeDescPage()
        {
            if (null != m_themeDescPage)
            {
                m_themeDescPage.GetComponent<ThemeCardDescPage>().Hide();
            }
        }
        public void OnClick(GameTouchAction _touchAction)
        {
            if (!IsTouchEnabled)
            {
                return;
            }

            if (m_partnerPlayerBtn.name == _touchAction.gameObject.name)
            {
                setShowPartnerPlayer(true);
            }
            else if (m_mainPlayerBtn.name == _touchAction.gameObject.name)
            {
                setShowPartnerPlayer(false);
            }
            else if (m_cardHintButton.gameObject == _touchAction.gameObject)
            {
                Player _player = MainPlayer();
                if (null != _player)
                {
                    _player.ProcessSelectHighestPriorityCard();
                }
            }
            else
            {
                if (m_drawCardBtn == _touchAction.gameObject)
                {
                    if (m_isShowCardDeck)
                    {
                        Player _player = MainPlayer();
                        if (null != _player)
                        {
                            _player.ChooseDrawCard();
                            ForceHideCallUno();
                        }
                    }
                }
                else if (!m_isShowPartnerPlayer)
                {
                    Player _player = MainPlayer();
                    if (null != _player)
                    {
                        if (m_callUnoCollider.gameObject == _touchAction.gameObject)
                        {
                            _player.CallUno();
                        }
                        else if (m_challengeUnoCollider.gameObject == _touchAction.gameObject)
                        {
                            _player.ChallengeUno();
                        }
                        else if (m_stackDraw2Keep == _touchAction.gameObject)
                        {
                            _player.ChooseStackDraw2Keep();
                        }
                        else if (m_stackDraw4Keep == _touchAction.gameObject)
                        {
                            _player.ChooseStackDraw4Keep();
                        }
                    }
                }
            }
        }

        public void OnPauseGame()
        {
            GameMessageManager.Instance().ShowGameOption();
            ShowOption(null);
        }

        private bool isFadeOut = false;
        private bool isInFade = false;
        private Color drawDeckColor;
        private Color drawDeckShadowColor;
        public void UpdateDrawDeck()
        {
            if (CardManager.Instance.IsDeckEmpty())
            {
                if (isInFade)
                {
                    completeFade();
                }
                FadeOutEmptyDeck();
            }
            else
            {
                if (isInFade)
                {
                    completeFade();
                }

                if (isFadeOut)
                {
                    FadeInEmptyDeck();
                }
            }

        }

        void DrawDeckEntrance()
        {
            StartCoroutine(DrawDeckEntranceImpl());
        }

        private IEnumerator DrawDeckEntranceImpl()
        {
            GameObject DeckSFXIns = null;
            if (!IsLoadGame())
            {
                DeckSFXIns = ThemeManager.Instance.GetPrefab(DECK_SFX_URL);
            }
            Renderer render = m_drawDeck.GetComponent<MeshRenderer>();
            Material material = render.material;
            material.DOFade(1f, "_Color", 0.2f);

            m_drawDeck.transform.Find("CardeckShadow").gameObject.SetActive(true);
            int layer = LayerMask.NameToLayer("Cards");
            Util.SetLayerRecursively(this.m_drawDeck, layer);
            yield return new WaitForSeconds(2f);
            drawDeckColor = material.GetColor("_Color");
            drawDeckShadowColor = m_drawDeck.transform.Find("CardeckShadow").GetComponent<MeshRenderer>().material.GetColor("_TintColor");
            if (DeckSFXIns != null)
            {
                DeckSFXIns.Recycle();
                DeckSFXIns = null;
            }
        }

        #region entrance
        public void FadeOutEmptyDeck()
        {
            isInFade = true;
            Renderer render = m_drawDeck.transform.Find("DrawCard").Find("DrawCard").GetComponent<MeshRenderer>();
            Material material = render.material;
            material.DOFade(0f, "_Color", 2f).OnComplete(fadeOutCompleted);
            m_drawDeck.transform.Find("DrawCard").Find("Finger").gameObject.SetActive(false);
        }

        public void FadeInEmptyDeck()
        {
            isInFade = true;
            Renderer render = m_drawDeck.transform.Find("DrawCard").Find("DrawCard").GetComponent<MeshRenderer>();
            Material material = render.material;
            material.DOFade(1f, "_Color", 2f).OnComplete(fadeInCompleted);
            m_drawDeck.transform.Find("DrawCard").Find("Finger").gameObject.SetActive(true);
        }

        #endregion

        #region GameOperation

        public void ShowOption(ConsoleShowGameOption _showGameOption)
        {
            if (null != NewPauseMenuController.Instance)
            {
                NewPauseMenuController.Instance.OpenPauseMenu();
                IsTouchEnabled = false;
            }
        }

        public void BackFromPauseMenu()
        {
            IsTouchEnabled = true;
        }

        public void RoundEnd()
        {
            foreach (Player player in m_players)
            {
                player.RoundEnd();
            }

            resetButtonActive();
            SimpleSingleton<MenuPlayLinkWrapper>.Instance.AddReviewPlayMatchTimes();
        }

        public void NextRound()
        {
            int _seed = (int)Time.realtimeSinceStartup;
            foreach (Player player in m_players)
            {
                player.NextRound(_seed);
            }

            showMainPlayer();
            resetButtonActive();
        }

        #region Back From LoadingSceneBack if drop out
        public void QuitGameToMainMenu(object _msg)
        {
            Debug.Log("QuitGameToMainMenu-"+_msg);
            if (_msg is string)
            {
                UIManager.Instance.ClosePage(eUIViewName.GameResultsTransitionView);
                MenuManager.startupMenuNode = _msg as string;
                BackToMenuLoading.NextScene = "MainScene";
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingSceneBack", UnityEngine.SceneManagement.LoadSceneMode.Single);
            }
        }
        #endregion
        #endregion
        #endregion

        public void ProcessGameResults(object _msg)
        {
            if (null != NewPauseMenuController.Instance)
            {
                NewPauseMenuController.Instance.ClosePauseMenu();
            }

            bool _isEndOfMatch = (bool)_msg;
            if (!_isEndOfMatch)
            {
                ShowEndOfRoundLookUpToTV();
            }
            else
            {
                UIManager.Instance.OpenPage(eUIViewName.GameResultsTransitionView);
            }
        }

        public void ShowCardScorePopup()
        {
            TutorialCardScorePopupContext _popupCtx = UIPopupManager.Instance.OpenPopup(eUIViewName.TutorialCardScorePopupView, (int)LayerType.Popup) as TutorialCardScorePopupContext;
            _popupCtx.OnCloseCallBack += OnCloseTutorialCardScorePopup;
        }

        private void OnCloseTutorialCardScorePopup()
        {
            ShowTutroialEndLookUpToTV();
            PL_MessageBase _msg = new PL_MessageBase(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None);
            SimpleSingleton<NetworksManager>.Instance.SendData((int)PL_MessageType.notifyInput, _msg);
        }

        public void ProcessContinueRound()
        {
            UIManager.Instance.ClosePage(eUIViewName.GameResultsTransitionView);
        }

        public void ConfirmQuitMatch()
        {
            SimpleSingleton<NetworksManager>.Instance.SendData((int)PL_MessageType.eQuitMatch, SimpleSingleton<NetworksManager>.Instance.SelfUId);
            UIManager.Instance.ClosePage(eUIViewName.GameResultsTransitionView);
        }

        public void CancelQuitMatch()
        {
            Debug.Log("Do nothing for Cancel Quit Match.");
        }
        #region input
        private void registerEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape);
        }

        private void unregisterEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape);
        }
        protected virtual void inputEscape(bool _isInputDown)
        {
            if (!_isInputDown && m_mainPlayerView.activeSelf)
            {
                OnPauseGame();
            }
        }
        #endregion
        #region Gameflow will obsolete
        private GameSetting m_gameSetting;
        public GameSetting Setting
        {
            get
            {
                return m_gameSetting;
            }
            set
            {
                m_gameSetting = value;
            }
        }

        #region Default Animation

        public void DealerPickAnimation()
        {
        }

        public void DealingCardsAnimation()
        {
        }

        #endregion

        #region init
        public void StartRound()
        {
        }

        public void StartGame()
        {
        }

        void InitStateMachine()
        {
        }
        #endregion
        public void ContiuneInitStateMachine(bool flag)
        {
        }

        #region completed data

        public void DoneAnimation()
        {
            if (OnAnimationDone != null)
                OnAnimationDone();
        }
        
        public void PadDisconnect()
        {
        }

        #endregion
        #endregion


        #region Swap Hand Cards

        public void SwapHand(List<Player> _players)
        {
        }

        private void SwapCards(List<Player> _players)
        {
        }

        private IEnumerator SwapHandImpl(List<Player> _players)
        {

            yield return null;
        }
        public void TipOnSwapHand(FUNCTIONAL _func, string _title)
        {
            StartCoroutine(TipSwapHand(_func, _title));
        }
        private IEnumerator TipSwapHand(FUNCTIONAL _func, string _title = "")
        {
            GameObject _tip = null;
            if (_func == FUNCTIONAL.seven)
            {
                _tip = GameObject.Find("Canvas").transform.Find("SwapHandCard0").gameObject;
            }
            else if (_func == FUNCTIONAL.zero)
            {
                _tip = GameObject.Find("Canvas").transform.Find("SwapHandCard7").gameObject;
            }

            if (null != _tip)
            {
                Color _originTextColor = _tip.GetComponent<Text>().color;
                Color _originOutlineColor = _tip.GetComponent<Outline>().effectColor;
                Color _originShadowColor = _tip.GetComponent<Shadow>().effectColor;

                _originTextColor.a = 1;
                _originOutlineColor.a = 1;
                _originShadowColor.a = 1;

                _tip.GetComponent<Text>().color = _originTextColor;
                _tip.GetComponent<Text>().text = _title;
                _tip.GetComponent<Outline>().effectColor = _originOutlineColor;
                _tip.GetComponent<Shadow>().effectColor = _originShadowColor;

                _tip.SetActive(true);
                yield return new WaitForSeconds(0.5f);

                TweenScale sTick = TweenScale.Begin(_tip, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
                sTick.method = UITweener.Method.Linear;
                yield return new WaitForSeconds(0.05f);
                sTick = TweenScale.Begin(_tip, 0.1f, new Vector3(1f, 1f, 1f));

                yield return new WaitForSeconds(0.5f);

                while (_originTextColor.a > 0)
                {
                    _tip.GetComponent<Text>().color = _originTextColor;
                    if (_originOutlineColor.a > 0 && _originShadowColor.a > 0)
                    {
                        _tip.GetComponent<Outline>().effectColor = _originOutlineColor;
                        _tip.GetComponent<Shadow>().effectColor = _originShadowColor;
                        _originOutlineColor.a -= 0.2f;
                        _originShadowColor.a -= 0.2f;
                    }
                    yield return new WaitForSeconds(0.05f);
                    _originTextColor.a -= 0.05f;
                }

                _tip.GetComponent<Text>().text = _title;
                _tip.SetActive(false);
            }
        }
        #endregion

        #region Initialize

        List<CardDef> m_dealerCards;
        public List<ushort> m_choice;
        public List<CardDef> DealerCards
        {
            get { return m_dealerCards; }
            set { m_dealerCards = value; }
        }

        public void InitLoadLocalPlayerList(List<PlayerDef> _playerList)
        {
        }

        private void InitLocalPlayers()
        {
        }

        #endregion
        #region custom update

        public void AfterTVTSplash()
        {
        }


        public void AutomaticText(string _id, List<float> _interval, bool _autoHide)
        {
            StartCoroutine(ShowText(_id, _interval, _autoHide));
        }

        public void AutomaticHide(string _id)
        {
            StartCoroutine(FadeText(_id));
        }

        IEnumerator FadeText(string _id)
        {
            Transform _canvasTransform = GameObject.Find("Canvas").transform;
            if (null != _canvasTransform)
            {
                GameObject _goFade = _canvasTransform.Find(_id).gameObject;
                Color _originColor = _goFade.GetComponent<Text>().color;
                Color _originOutlineColor = _goFade.GetComponent<Outline>().effectColor;
                Color _originShadowColor = _goFade.GetComponent<Shadow>().effectColor;

                _originColor.a = 1;
                _originOutlineColor.a = 1;
                _originShadowColor.a = 1;

                _goFade.GetComponent<Text>().color = _originColor;
                _goFade.GetComponent<Outline>().effectColor = _originOutlineColor;
                _goFade.GetComponent<Shadow>().effectColor = _originShadowColor;

                while (_originColor.a > 0)
                {
                    _goFade.GetComponent<Text>().color = _originColor;
                    if (_originOutlineColor.a > 0 && _originShadowColor.a > 0)
                    {
                        _goFade.GetComponent<Outline>().effectColor = _originOutlineColor;
                        _goFade.GetComponent<Shadow>().effectColor = _originShadowColor;
                        _originOutlineColor.a -= 0.2f;
                        _originShadowColor.a -= 0.2f;
                    }
                    yield return new WaitForSeconds(0.05f);
                    _originColor.a -= 0.05f;
                }
                _goFade.SetActive(false);
            }
        }

        IEnumerator ShowText(string _id, List<float> _delay, bool _autoHide)
        {
            Transform _canvasTransform = GameObject.Find("Canvas").transform;

            if (null != _canvasTransform)
            {
                GameObject _go = _canvasTransform.Find(_id).gameObject;
                Color _originColor = _go.GetComponent<Text>().color;
                Color _originOutlineColor = _go.GetComponent<Outline>().effectColor;
                Color _originShadowColor = _go.GetComponent<Shadow>().effectColor;

                _originColor.a = 1;
                _originOutlineColor.a = 1;
                _originShadowColor.a = 1;

                _go.GetComponent<Text>().color = _originColor;
                _go.GetComponent<Outline>().effectColor = _originOutlineColor;
                _go.GetComponent<Shadow>().effectColor = _originShadowColor;

                _go.SetActive(true);

                float _interval = 0.5f;
                if (null != _delay && _delay.Count > 0)
                {
                    _interval = _delay[0];
                }

                yield return new WaitForSeconds(_interval);

                float _scaleInterval = 0.05f;

                TweenScale _scale = TweenScale.Begin(_go, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
                _scale.method = UITweener.Method.Linear;
                yield return new WaitForSeconds(_scaleInterval);
                _scale = TweenScale.Begin(_go, 0.1f, new Vector3(1f, 1f, 1f));

                if (null != _delay && _delay.Count > 1)
                {
                    _interval = _delay[1];
                }
                else
                {
                    _interval = 0.5f;
                }
                yield return new WaitForSeconds(_interval);

                if (_autoHide)
                {
                    while (_originColor.a > 0)
                    {
                        _go.GetComponent<Text>().color = _originColor;
                        if (_originOutlineColor.a > 0 && _originShadowColor.a > 0)
                        {
                            _go.GetComponent<Outline>().effectColor = _originOutlineColor;
                            _go.GetComponent<Shadow>().effectColor = _originShadowColor;
                            _originOutlineColor.a -= 0.2f;
                            _originShadowColor.a -= 0.2f;
                        }
                        yield return new WaitForSeconds(0.05f);
                        _originColor.a -= 0.05f;
                    }
                    _go.SetActive(false);
                }
            }
        }
        #endregion
        #region logic
        public bool IsTutorial()
        {
            if (this.GetType() == typeof(TutorialImpl))
            {
                return true;
            }

            return false;
        }

        public bool IsLoadGame()
        {
			return true;
         }

        public int PositionToIndex(Deck_Enum _position)
        {
            return 0;
        }
        #endregion
        #region PL

        public void QuitMatch(string _desc)
        {
        }

        private void EnableHostMigrationAndDropOut()
        {

        }

        public void DisableHostMigrationAndDropInOut()
        {

        }

        protected void RegisterInvitationEvent()
        {

        }

        protected void UnregisterInvitationEvent()
        {

        }
        protected void RegisterSystemEvent()
        {

        }

        protected void UnregisterSystemEvent()
        {

        }

        private void onNetworkDisconnected()
        {

        }

        private void onConfirmNetworkDisconnect()
        {
        }
        #endregion


        #region init
        private void Start()
        {
            if (Setting == null)
            {
                Setting = MSAdapter.Instance.GetGameSetting();
            }

            initDepthCamera();

            gameFlowBegin();
            GameStartTime = DateTime.Now;

            SimpleSingleton<EventManager>.Instance.Subscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);

            registerEscapeListener();

        }
        public void OnStart()
        {
            Start();
        }
        void OnDestroy()
        {
            unregisterEscapeListener();

            SimpleSingleton<EventManager>.Instance.Unsubscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
            #region cross scene window
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new PreloadReadyEvent(), assetsReadyHandler);
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new GameStartEvent(), doStartGameHandler);
            #endregion
        }



        protected void enterGame()
        {
            GameMessageManager.Instance().EnterGameRequest();
        }

        /// <summary>
        /// Start is called once after the scene and game object creation between lobby and game
        /// </summary>
        protected virtual void gameFlowBegin()
        {
            ThemeManager.Instance.Initialize(IsTutorial());
            initGameObject();
            initPlayers();
            #region cross scene window
            SimpleSingleton<EventManager>.Instance.Subscribe(new PreloadReadyEvent(), assetsReadyHandler);
            #endregion
            ProcessAssetsPreload();

            #region notify room controller the scene init success.
            enterGame();
            #endregion
        }

        protected void Initialize()
        {
        }
        protected void ProcessAssetsPreload()
        {
            if (IsTutorial())
            {
                SimpleSingleton<PreloadSystem>.Instance.UpdateThePreUrl("Prefabs/Tutorial/");
                SimpleSingleton<PreloadSystem>.Instance.Register("TutorialCardsScore");
                SimpleSingleton<PreloadSystem>.Instance.Register("Tutorial_Root");
            }
            SimpleSingleton<PreloadSystem>.Instance.UpdateThePreUrl("Theme/" + ThemeManager.Instance.CurrentTheme.ToString() + "/");
            SimpleSingleton<PreloadSystem>.Instance.Register(DECK_SFX_URL);

            SimpleSingleton<PreloadSystem>.Instance.Register(FORGROUND_FULL_SCREEN_IMAGE_SFX_URL);

            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Theme/Common/PrepareCallUNO/PrepareCallUNO");

            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Prefabs/InGame/PauseMenuScene");
            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Prefabs/InGame/Player");

            SimpleSingleton<PreloadSystem>.Instance.PreloadCard();
            SimpleSingleton<PreloadSystem>.Instance.PreloadPauseMenu();

            if (SimpleSingleton<PreloadSystem>.Instance.CheckPreloadNothingNeed())//Ready to start
            {
                StartCoroutine(AnimationController.DelayToInvokeDo(() => { assetsReadyHandler(null); }, 1, false));
            }
        }
        protected virtual void assetsReadyHandler(Valdemex.Components.EventBase _event)
        {
            #region cross scene window
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new PreloadReadyEvent(), assetsReadyHandler);
            #endregion

            initEnvironment();
        }

        protected virtual void initEnvironment()
        {
            ThemeManager.Instance.ChangeSkyBox();
            m_preloadSuccess = true;
            Debug.Log("GameStartManager : loading game ready");
            if (SimpleSingleton<DropInHandler>.Instance.IsDropIn)
            {
                GameMessageManager.Instance().DropInLoadingReady();
            }
            else
            {
                GameMessageManager.Instance().LoadingGameReady();
            }
            TryGameReady();
        }
		private bool m_preloadSuccess=false;
		private bool m_reciveStartGame=false;
		private float m_sendLoadingGameReadyTime=0.0f;

		private void updateLoadingOver()
		{
			if (m_preloadSuccess && !m_reciveStartGame)
			{
				m_sendLoadingGameReadyTime+= Time.fixedDeltaTime;
				if (m_sendLoadingGameReadyTime>1)
				{
					m_sendLoadingGameReadyTime=0;
					GameMessageManager.Instance().LoadingGameReady();
				}

				if (!SimpleSingleton<DropInHandler>.Instance.IsInMatch)
				{
					BackToMenuLoading.NextScene = "MainScene";
					UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingSceneBack", UnityEngine.SceneManagement.LoadSceneMode.Single);
				}
			}
		}
        public void TryGameReady()
        {
            if (m_preloadSuccess && m_reciveStartGame)
            {
                #region to fix the cicular received in room data when started.
                SimpleSingleton<EventManager>.Instance.Unsubscribe(new GameStartEvent(), doStartGameHandler);
                SimpleSingleton<EventManager>.Instance.Subscribe(new GameStartEvent(), doStartGameHandler);
                #endregion
                SimpleSingleton<EventManager>.Instance.SendEvent(new GameReadyEvent());
            }
        }

        protected virtual void doStartGameHandler(EventBase _evt)
        {
            #region to fix the cicular received in room data when started.
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new GameStartEvent(), doStartGameHandler);
            #endregion

            #region game option
            initPlaylinkGameOptionsController();

            string isShowRulebook = SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsShowedRulebook, "false") as string;
            if (null != NewPauseMenuController.Instance&&isShowRulebook.Equals("false"))
            {
                NewPauseMenuController.Instance.OpenPauseMenu();
                NewPauseMenuController.Instance.ShowRuleBook(true);
            }
            #endregion
        }

        protected virtual void onHostPlayerChangedHandler(EventBase _evt)
        {
            resetPauseButton();
        }
        private void initGameObject()
        {
            #region place holder
            if (Util.IsUsePhoneScreen)
            {
                card_deck = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.deck]);
                var _pad_card_deck = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.deck] + "_pad");
            }
            else
            {
                var _card_deck = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.deck]);
                card_deck = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.deck] + "_pad");
            }

            card_bottom = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.bottom]);
            card_center = initPlaceHolderCard(CardDef.DeckDictionary[Deck_Enum.center]);
            card_anchor = initPlaceHolderCard("anchor");
            effect_wild = initPlaceHolderObject("effect_wild");
            effect_seven = initPlaceHolderObject("effect_seven");
            card_draw_keep = initPlaceHolderCard("draw_keep");
            game_popup = initPlaceHolderObject("game_popup");
            card_distance = initPlaceHolderCard("distance");
            card_challenge_draw4 = initPlaceHolderCard("challenge_draw4");
            card_effect = initPlaceHolderCard("effect");

            mainDeck = Util.CloneTransform(card_center.transform);
            #endregion
            #region draw deck
            initDeck();
            #endregion
            #region ui
            initMainPlayerUi();
            #endregion
            #region mainPlayerInfo View

            m_playerTurnInfoView = initBackUi("PlayerTurnInfo");

            m_mainPlayerView = initBackUi("MainPlayerInfo");
            m_callUNOSuccessAnimator = initBackUi("CallUNOSuccess").GetComponent<Animator>();
            m_mainPlayerInfo = m_mainPlayerView.GetComponent<MainPlayerInfo>();
            m_mainPlayerBtn = initMiddleUi("ShowMainPlayer");
            m_partnerPlayerBtn = initMiddleUi("ShowPartnerPlayer");

            m_lookUpToTV = initTopUi("LookUpToTV").GetComponent<LookUpToTV>();
            m_yourTurnPlace = initTopUi("YourTurnPlace");
            m_CountDownPlace = initTopUi("CountDownPlace");
            resetButtonActive();
            #endregion
        }

        private void resetButtonActive()
        {
            resetPauseButton();

            m_mainPlayerMiddleUIAnimator.SetTrigger("begin");
            m_drawCardBtn.SetActive(false);
            m_stackDraw2Keep.SetActive(false);
            m_stackDraw4Keep.SetActive(false);
            m_mainPlayerBtn.SetActive(false);
            m_partnerPlayerBtn.SetActive(false);

            m_cardDeck.HideDrawCardTips();

            m_playerTurnInfoView.SetActive(false);
            m_mainPlayerView.SetActive(false);
            m_callUNOSuccessAnimator.SetTrigger("begin");

            m_cardHintButton.Hide();

            m_lookUpToTV.Hide();
            m_turnDirectionArrow.Hide();
        }

        void resetPauseButton()
        {
        }
        private GameObject initPlaceHolderCard(string tag)
        {
            return initPlaceHolderObject("card_" + tag);
        }

        private GameObject initPlaceHolderObject(string tag)
        {
            GameObject go = transform.Find("PlaceHolders").transform.Find(tag).gameObject;
            go.SetActive(false);
            return go;
        }

        private GameObject initBackUi(string tag)
        {
            GameObject go = transform.Find("GameBackUI").transform.Find(tag).gameObject;
            return go;
        }

        private GameObject initMiddleUi(string tag)
        {
            GameObject go = transform.Find("GameMiddleUI").transform.Find(tag).gameObject;
            return go;
        }
        private GameObject initTopUi(string tag)
        {
            GameObject go = transform.Find("GameTopUI").transform.Find(tag).gameObject;
            return go;
        }
        private void initMainPlayerUi()
        {
            m_mainPlayerUi = transform.Find("MainPlayerUI").gameObject;

            m_cardHintButton = m_mainPlayerUi.transform.Find("CardHint").GetComponent<CardHintButton>();
            m_cardHintButton.IsCanShowCardHint = Setting.IsCanShowCardHint();

            m_turnDirectionArrow = transform.Find("TurnDirectionArrow").GetComponent<TurnDirectionArrow>();

            m_mainPlayerMiddleUI = transform.Find("MainPlayerMiddleUI").gameObject;
            m_mainPlayerMiddleUIAnimator = m_mainPlayerMiddleUI.GetComponent<Animator>();
            m_callUnoCollider = m_mainPlayerMiddleUI.transform.Find("CallUNO").Find("CallUNO").GetComponent<Collider>();
            m_challengeUnoCollider = m_mainPlayerMiddleUI.transform.Find("ChallengeUNO").Find("ChallengeUNO").GetComponent<Collider>();
            m_waitingCallUNO = m_mainPlayerMiddleUI.transform.Find("WaitingCallUNO").gameObject;

            m_middleBgMaskView = m_mainPlayerMiddleUI.transform.Find("BgMask").GetComponent<BgMask>();


            m_mainPlayerTopUi = transform.Find("MainPlayerTopUI").gameObject;
            m_topBgMaskView = m_mainPlayerTopUi.transform.Find("BgMask").GetComponent<BgMask>();
            m_themeCardDescPlace = m_mainPlayerTopUi.transform.Find("ThemeCardDescPlace").gameObject;
        }

        private void initDeck()
        {
            if (Util.IsUsePhoneScreen)
            {
                m_drawCardBtn = initBackUi("DrawCard");
                m_stackDraw2Keep = initBackUi("StackDraw2Keep");
                m_stackDraw4Keep = initBackUi("StackDraw4Keep");

                initBackUi("DrawCardPad").SetActive(false);
                initBackUi("StackDraw2KeepPad").SetActive(false);
                initBackUi("StackDraw4KeepPad").SetActive(false);
            }
            else
            {
                initBackUi("DrawCard").SetActive(false);
                initBackUi("StackDraw2Keep").SetActive(false);
                initBackUi("StackDraw4Keep").SetActive(false);

                m_drawCardBtn = initBackUi("DrawCardPad");
                m_stackDraw2Keep = initBackUi("StackDraw2KeepPad");
                m_stackDraw4Keep = initBackUi("StackDraw4KeepPad");
            }

            m_drawDeck = ThemeManager.Instance.GetPrefabFromCommon("CardDeck/DrawCard");
            m_drawDeck.transform.SetParent(this.transform);
            m_cardDeck = m_drawDeck.GetComponent<CardDeck>();
            m_cardDeck.HideDrawCardTips();
            m_drawDeck.transform.position = this.card_deck.transform.position;
            m_drawDeck.transform.rotation = this.card_deck.transform.rotation;
        }

        private void initPlaylinkGameOptionsController()
        {
            GameObject _playlinkGameOptions = null;
            _playlinkGameOptions = ThemeManager.Instance.GetPrefabByFullUrl("Prefabs/InGame/NewPauseMenuScene");
        }

        private void initDepthCamera()
        {
            m_depthCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        }
        private void initPlayers()
        {
            if (null == m_players)
            {
                m_players = new List<Player>();

                for (int i = 0; i < 4; ++i)
                {
                    PlayerDef _playerDef = new PlayerDef();
                    _playerDef.PlayerActualName = "name";
                    _playerDef.AITextureName = "name";
                    _playerDef.Position = CardDef.GetDeckDirectByOrder(i);

                    GameObject _playerGo = ThemeManager.Instance.getGameObject("Prefabs/InGame/Player");
                    _playerGo.transform.SetParent(this.transform);
                    var _player = _playerGo.GetComponent<Player>();
                    _player.InitPlayer(this, _playerDef);
                    _player.gameObject.SetActive(false);
                    m_players.Add(_player);
                }
                NextRound();
            }
            else
            {
                foreach (Player _player in m_players)
                {
                    _player.InitPlayerData();
                }
            }
        }


        public void InitReconnectPlayer(Player _player, List<byte> _indexOfGuids, List<byte> _pileIndexOfGuids, COLORS _lastColor)
        {
            if (null != _player)
            {
                _player.ReconnectRestore(_indexOfGuids, _pileIndexOfGuids, _lastColor);
            }
        }
        public void CheckReconnectPlayer(Deck_Enum _position, List<byte> _indexOfGuids, List<byte> _pileIndexOfGuids, COLORS _lastColor)
        {
            Player _player = getPlayer(_position);
            if (null != _player)
            {
                _player.ReconnectComplete(_indexOfGuids, _pileIndexOfGuids, _lastColor);
            }
        }

        public int GetPlayerGroup(string _name)
        {
            foreach( Player player in m_players)
            {
                if (player.Def.PlayerActualName == _name)
                {
                    return ((int)player.Position) % 2;
                }
            }
            return 0;
        }

        public void EnterGameSuccess(ConsoleEnterGame _enterGame)
        {

        }
        public void DropInGameRestore(ConsoleRestoreDropIn _enterGame)
        {
            ResetAllPlayersType();
            InitPlayerInfos(_enterGame.PlayerInfos);
            NextRound();
            InitReconnectPlayer(SetMainPlayer((Deck_Enum)_enterGame.Position), _enterGame.IndexOfGuids, _enterGame.IndexOfPileGuids, (COLORS)_enterGame.Color);
            InitReconnectPlayer(SetPartnerPlayer((Deck_Enum)_enterGame.PartnerPlayerPosition), _enterGame.PartnerPlayerIndexOfGuids, _enterGame.IndexOfPileGuids, (COLORS)_enterGame.Color);
            ShowMainPlayerInfo(MainPlayer());

            StartMatch();
            ShowWaitingDropInLookUpToTV();
		}

        public void DropInGameComplete(ConsoleRestoreDropIn _enterGame)
        {
            CheckReconnectPlayer((Deck_Enum)_enterGame.Position, _enterGame.IndexOfGuids, _enterGame.IndexOfPileGuids, (COLORS)_enterGame.Color);
            CheckReconnectPlayer((Deck_Enum)_enterGame.PartnerPlayerPosition, _enterGame.PartnerPlayerIndexOfGuids, _enterGame.IndexOfPileGuids, (COLORS)_enterGame.Color);
            if (_enterGame.TurnPlayerPosition == _enterGame.Position)
            {
                SetPlayerCanPlayCard((Deck_Enum)_enterGame.TurnPlayerPosition, (COLORS)_enterGame.Color, GameMessageManager.MakePlayCardRuleDic(_enterGame.IndexOfGuids, _enterGame.Playable));
            }
        }

        public void StartMatch()
        {
            Debug.Log("GameStartManager : recive start match");
            m_reciveStartGame = true;
            TryGameReady();
        }
        #endregion
    }
}
