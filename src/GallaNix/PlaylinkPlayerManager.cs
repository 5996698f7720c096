/*
 * Keeps a fixed table of four Playlink player slots, where the list index equals the player uid,
 * along with a ready flag per slot, the host's name, platform id and picture, and a cache of
 * remote avatars. Incoming network messages feed this state. The login response fills the host
 * data and every slot, update messages refresh one slot, ready-sync messages set flags, and
 * texture messages add avatars. Each change is announced through EventManager events so that views
 * can redraw. The local login request is sent when PlayLink raises OnConnectPS4. Pictures travel
 * between devices as PNG bytes plus a width and height.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;
using Valdemex.Components;
using GallaNix;
using GallaNix.Localization;
using UNOSave;

namespace GallaNix
{
    /// <summary>
    /// Serializable data for one player slot, received as the body of player-info messages and
    /// copied field by field into the manager's slots.
    /// </summary>
    [System.Serializable]
    public class PlaylinkPlayerInfo
    {
        /// <summary>
        /// Slot number and index into the manager's lists; the constructor replaces the -1 default.
        /// </summary>
        public int Uid = -1;
        public string PlatformId = string.Empty;
        public string ActualName = string.Empty;
        public string ActualNameOnline = string.Empty;
        public string PlaylinkTexturePrefix = string.Empty;
        /// <summary>
        /// Copied by UpdatePlayerInfo but not set by ResetData; the login request sends the device
        /// identifier under the same name.
        /// </summary>
        public string mid = string.Empty;
        public int PlaylinkTextureIndex = -1;

        /// <summary>
        /// ResetData fills placeholders from the uid: uid 2 gives PlatformId "client_2", ActualName
        /// "Player2" and texture "playlink_icon_2".
        /// </summary>
        public PlaylinkPlayerInfo( int _uid)
        {
            Uid = _uid;
            ResetData();
        }


        /// <summary>
        /// Compares against the wrapper's current host id, so the answer can change when the host
        /// changes even though the slot itself does not.
        /// </summary>
        public bool IsHost()
        {
            bool isHost = false;
            if(Uid == MenuPlayLinkWrapper.Instance.HostPlayerId)
            {
                isHost = true;
            }
            return isHost;
        }

        /// <summary>
        /// For the host slot, the platform id comes from the manager (set by the login response),
        /// and this slot's own field is ignored.
        /// </summary>
        public string GetPlatformId()
        {
            string platformId = string.Empty;
            if(IsHost())
            {
                platformId = PlaylinkPlayerManager.Instance.PlatformId;
            }
            else
            {
                platformId = PlatformId;
            }
            return platformId;
        }

        /// <summary>
        /// ActualNameOnline is not set by ResetData, so in online mode this is empty until an
        /// update message fills it.
        /// </summary>
        public string GetActualName()
        {
            string playerName = string.Empty;
            if(GameSetting.IsOnline())
            {
                playerName = ActualNameOnline;
            }
            else
            {
                playerName = ActualName;
            }
            return playerName;
        }

        /// <summary>
        /// Prefix and index are joined directly, e.g. "playlink_icon_" and 3 give
        /// "playlink_icon_3".
        /// </summary>
        public string GetPlaylinkTexture()
        {
            string textureName = string.Empty;
            textureName = PlaylinkTexturePrefix + PlaylinkTextureIndex.ToString();
            return textureName;
        }

        /// <summary>
        /// Only the host slot in online mode gets a texture here; every other case returns null.
        /// </summary>
        public Texture2D GetTexture()
        {
            Texture2D texture = null;
            if(GameSetting.IsOnline() && IsHost() )
            {
                texture = PlaylinkPlayerManager.Instance.HostPlayerTexture;
            }
            return texture;
        }

        /// <summary>
        /// Leaves ActualNameOnline and mid as they are.
        /// </summary>
        public void ResetData()
        {
            PlatformId = "client_" + Uid.ToString();
            ActualName = "Player" + Uid.ToString(); ;
            PlaylinkTexturePrefix = "playlink_icon_";
            PlaylinkTextureIndex = Uid;
        }


        /// <summary>
        /// Comma-joined in this order: platform id, name, online name, uid, texture index.
        /// </summary>
        public string ToLog
        {
            get
            {
                return string.Format("{0},{1},{2},{3},{4}", PlatformId, ActualName, ActualNameOnline, Uid, PlaylinkTextureIndex);
            }
        }
    }

    /// <summary>
    /// Serializable carrier for a picture as PNG bytes with its width and height.
    /// </summary>
    [System.Serializable]
    public class PlaylinkTexture2DInfo
    {
        public int TextureWidth;
        public int TextureHeight;
        public byte[] TextureData;
        /// <summary>
        /// A null texture leaves width and height at 0 and the data null, which GetTexture2D treats
        /// as no picture.
        /// </summary>
        public PlaylinkTexture2DInfo(Texture2D _texture)
        {
            if (null != _texture)
            {
                TextureWidth = _texture.width;
                TextureHeight = _texture.height;
                TextureData = PlaylinkTexture2DInfo.GetRenderTextureToPNG(_texture);
            }
        }
        /// <summary>
        /// Returns null for a null texture rather than an empty carrier.
        /// </summary>
        public static PlaylinkTexture2DInfo Create(Texture2D _texture)
        {
            if(null != _texture)
            {
                return new PlaylinkTexture2DInfo(_texture);
            }
            return null;
        }


        /// <summary>
        /// Requires non-empty data and positive sizes, otherwise returns null. LoadImage decodes
        /// the PNG and resizes the texture to the decoded image.
        /// </summary>
        public Texture2D GetTexture2D()
        {
            Texture2D texture = null;
            if (null != TextureData && TextureData.Length > 0 && TextureWidth > 0 && TextureHeight > 0)
            {
                texture = new Texture2D(TextureWidth, TextureHeight);
                texture.LoadImage(TextureData);
            }
            return texture;
        }

        /// <summary>
        /// Copies the source through a temporary render texture so that its pixels can be read back
        /// even if the source texture itself is not readable, then encodes the copy as PNG.
        /// </summary>
        public static byte[] GetRenderTextureToPNG(Texture2D inputTex)
        {
            RenderTexture renderTexture = RenderTexture.GetTemporary(inputTex.width, inputTex.height, 0, RenderTextureFormat.ARGB32);
            UnityEngine.Graphics.Blit(inputTex, renderTexture);
            RenderTexture previous = RenderTexture.active;
            // ReadPixels reads from the active render texture, so the temporary one is made active
            // only for the read.
            RenderTexture.active = renderTexture;
            Texture2D readableTextCopy = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
            readableTextCopy.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            // The previous active target is restored before the temporary texture is released.
            RenderTexture.active = previous;
            RenderTexture.ReleaseTemporary(renderTexture);
            byte[] png = readableTextCopy.EncodeToPNG();
            return png;
        }
    }


    /// <summary>
    /// Singleton that owns the slot table and connects network messages to UI events for the
    /// Playlink lobby.
    /// </summary>
    public class PlaylinkPlayerManager : SimpleSingleton<PlaylinkPlayerManager> {

        /// <summary>
        /// Slot count. Uids 0 to 3 index the lists, and AddRemoteAvatar's upper bound of 3 matches
        /// it.
        /// </summary>
        private const int PLAYER_COUNT_MAX = 4;
        /// <summary>
        /// Replaced only through SetHostTexture.
        /// </summary>
        private Texture2D m_hostPlayerTexture;
        private string m_hostPlayerName = string.Empty;
        private string m_platformId = string.Empty;
        private bool m_isOpenHotspot;

        public Texture2D HostPlayerTexture
        {
            get{ return m_hostPlayerTexture; }
        }

        public string HostPlayerName
        {

            get { return m_hostPlayerName; }
            set { m_hostPlayerName = value; }
        }

        public string PlatformId
        {
            get { return m_platformId; }
            set { m_platformId = value; }
        }

        /// <summary>
        /// Set from ready-sync messages and cleared by ResetAllPlayersReadyStatus.
        /// </summary>
        public bool IsHostCanStartMatch { get; set; }

        /// <summary>
        /// Every assignment raises HotspotStatusChangedEvent, even when the value is unchanged.
        /// </summary>
        public bool IsOpenHotspot {
            get{ return m_isOpenHotspot;}
            set {
                m_isOpenHotspot = value;
                EventManager.Instance.SendEvent(new HotspotStatusChangedEvent());
            }
        }

        /// <summary>
        /// Index equals uid. init fills it, and lookups before that find nothing.
        /// </summary>
        private List<PlaylinkPlayerInfo> m_playlinkPlayerInfos = new List<PlaylinkPlayerInfo>();
        /// <summary>
        /// Parallel to the slot list. It is indexed directly by uid, so a uid outside 0 to 3
        /// throws.
        /// </summary>
        private List<bool> m_playlinkPlayerReadyStatus = new List<bool>();
        
        /// <summary>
        /// Outer key is the online or platform id; the inner key is the slot uid.
        /// </summary>
        private Dictionary<string, Dictionary<int,Texture2D>> m_remoteAvatar = new Dictionary<string, Dictionary<int,Texture2D>>();

        /// <summary>
        /// init creates the slots and listeners, so slot lookups work only after this runs.
        /// </summary>
        protected override void OnAwake ()
        {
            base.OnAwake ();
            ClassNameTag = "PlaylinkPlayerManager";
            RootScript.Instance.Register(ClassNameTag, this);
            init();
        }

        /// <summary>
        /// Unregisters the listeners before the base teardown.
        /// </summary>
        protected override void OnDestroy ()
        {
            clear();
            base.OnDestroy();
        }


        /// <summary>
        /// Creates slots 0 to 3 with placeholder data and not-ready flags, then subscribes to
        /// messages.
        /// </summary>
        private void init()
        {
            for(int i=0;i<PLAYER_COUNT_MAX;i++)
            {
                m_playlinkPlayerInfos.Add(new PlaylinkPlayerInfo (i));
                m_playlinkPlayerReadyStatus.Add(false);
            }
            registerMessages ();
        }

        private void clear()
        {
            unregisterMessages();
            m_playlinkPlayerInfos.Clear();
        }

        /// <summary>
        /// GAME_STATE_MODIFY_NOTICE carries the host picture. The PS4 connect event starts the
        /// local login.
        /// </summary>
        private void registerMessages()
        {
            NetworksManager.Instance.AddMessageListener((int)GAME_MESSAGE.GAME_STATE_MODIFY_NOTICE, onReceiveHostTexture);
            NetworksManager.Instance.AddMessageListener((int)GAME_MESSAGE.GAME_STATE_UPDATE_PLAYER_INFO, onUpdatePlayerInfo);
            NetworksManager.Instance.AddMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_PLAYLINK_RESPONSE_LOGIN, onResponseLogin);
            NetworksManager.Instance.AddMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_SYNC_READY_STATUS, onSyncReadyStatus);
            NetworksManager.Instance.AddMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_SYNC_REMOTE_PLAYER_TEXTURE, onSyncRemotePlayerTexture);
            PlayLink.Instance.OnConnectPS4 += new PlayLink.PS4Connected(playerLogin);
        }

        /// <summary>
        /// A new delegate for the same method and target compares equal, so -= removes the one
        /// added earlier.
        /// </summary>
        private void unregisterMessages()
        {
            PlayLink.Instance.OnConnectPS4 -= new PlayLink.PS4Connected(playerLogin);
            NetworksManager.Instance.RemoveMessageListener((int)GAME_MESSAGE.GAME_STATE_MODIFY_NOTICE, onReceiveHostTexture);
            NetworksManager.Instance.RemoveMessageListener((int)GAME_MESSAGE.GAME_STATE_UPDATE_PLAYER_INFO, onUpdatePlayerInfo);
            NetworksManager.Instance.RemoveMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_PLAYLINK_RESPONSE_LOGIN, onResponseLogin);
            NetworksManager.Instance.RemoveMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_SYNC_READY_STATUS, onSyncReadyStatus);
            NetworksManager.Instance.RemoveMessageListener((int)GAME_MESSAGE.GAME_STATE_CONSOLE_SYNC_REMOTE_PLAYER_TEXTURE, onSyncRemotePlayerTexture);
        }

        /// <summary>
        /// If the body is not a texture carrier, the cast yields null and SetHostTexture ignores
        /// it, but the host slot is still told to refresh.
        /// </summary>
        private void onReceiveHostTexture(object _body)
        {
            PlaylinkTexture2DInfo texture2DInfo = _body as PlaylinkTexture2DInfo;
            SetHostTexture(texture2DInfo);

            UnityEngine.Debug.Log("SendPlayerInfoChangedEvent-onReceiveHostTexture");
            SendPlayerInfoChangedEvent(MenuPlayLinkWrapper.Instance.HostPlayerId);
        }

        private void onUpdatePlayerInfo(object _body)
        {
            PlaylinkPlayerInfo playerInfo = _body as PlaylinkPlayerInfo;
            if(null != playerInfo)
            {
                UpdatePlayerInfo(playerInfo);
            }
        }

        /// <summary>
        /// Applies host name, platform id and picture first, then copies all slots without per-slot
        /// events, updates languages, and finally sends one refresh for every slot. The popup
        /// appears only when setAudioLanguage reports true.
        /// </summary>
        private void onResponseLogin(object _msg)
        {
            ConsolePlaylinkResponseLogin message = _msg as ConsolePlaylinkResponseLogin;
            if(null != message)
            {
                HostPlayerName = message.HostPlayerName;
                PlatformId = message.PlatformId;
                SetHostTexture(message.TextureInfo);
                // false suppresses per-slot events, because SendAllPlayerInfoChangedEvent below
                // covers all four.
                UpdatePlayerInfos(message.PlayerInfos,false);
                HOAdaptor.Instance.SetAllLocalizationLanguages( message.AllLocalizationLanguages );
                if(HOAdaptor.Instance.setAudioLanguage( message.Language ))
                    UIPopupManager.Instance.OpenSingleBtnCommonPopup( LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NOTIFICATION"), LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_GAME_LANGUAGE_CHANGE_TIPS_CONTENT"), LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"), null ).SetMaskEnabled(true);
                SendAllPlayerInfoChangedEvent();
            }
        }
			
        /// <summary>
        /// Runs on PlayLink's PS4 connect. It sends the saved name, avatar index, device id and
        /// device details as the login request.
        /// </summary>
        private void playerLogin()
        {
            string playerName = GetMyName ();
            int playerAvatarIndex = GetMyAvatarIndex ();
            string mid = GetMyDeviceUID ();

			// Keeps the text before the first '/', e.g. "Android OS 9 / API-28" becomes "Android
			// OS 9 ".
			string osVersion = SystemInfo.operatingSystem.Split('/')[ 0 ];
			string deviceModel = SystemInfo.deviceModel;
			string appVersion = Application.version;
			string mobilePlatfrom = string.Empty;
			// Case-insensitive. Android is checked first, "iPhone" or "ios" gives "IOS", and
			// anything else leaves the platform empty.
			if( osVersion.IndexOf( "Android", System.StringComparison.OrdinalIgnoreCase ) >= 0 )
			{
				mobilePlatfrom = "Android";
			}
			else if( osVersion.IndexOf( "iPhone", System.StringComparison.OrdinalIgnoreCase ) >= 0 || osVersion.IndexOf( "ios", System.StringComparison.OrdinalIgnoreCase ) >= 0 )
			{
				mobilePlatfrom = "IOS";
			}

			string mobileInfo = "--- mid:" + mid + "; platform:" + mobilePlatfrom + "; osVer:" + osVersion + "; hardware:" + deviceModel + "; appVersion:" + appVersion;
			UnityEngine.Debug.LogWarning( mobileInfo );
            NetworksManager.Instance.SendData((int)GAME_MESSAGE.GAME_STATE_CONSOLE_PLAYLINK_REQUEST_LOGIN, new MobilePlaylinkRequestLogin(playerName, playerAvatarIndex, mid, mobilePlatfrom, osVersion, deviceModel, appVersion));
        }
		
        public void SendPlayerInfoChangedEvent(int _uid)
        {
            PlayerInfoChangedEvent e = new PlayerInfoChangedEvent();
            e.PlayerUid = _uid;
            EventManager.Instance.SendEvent(e);
        }

        /// <summary>
        /// Sends one event for each of uids 0 to 3.
        /// </summary>
        public void SendAllPlayerInfoChangedEvent()
        {
            for(int i = 0;i < PLAYER_COUNT_MAX;i++)
            {
                UnityEngine.Debug.Log("SendPlayerInfoChangedEvent-SendAllPlayerInfoChangedEvent");
                SendPlayerInfoChangedEvent(i);
            }
        }

        public bool SelfPlayerIsReady()
        {
          return PlayerIsReady( NetworksManager.Instance.SelfUId );
        }

        /// <summary>
        /// _uid must be 0 to 3; there is no bounds check.
        /// </summary>
        public bool PlayerIsReady(int _uid)
        {
            return m_playlinkPlayerReadyStatus[_uid];
        }

        /// <summary>
        /// Updates the local flag and event first, then tells the console.
        /// </summary>
        public void SelfPlayerReady()
        {
            setPlayerReadyStatus(NetworksManager.Instance.SelfUId, true);
            syncSelfReadyStatus(true);
        }

        public void SelfPlayerCancelReady()
        {
            setPlayerReadyStatus(NetworksManager.Instance.SelfUId, false);
            syncSelfReadyStatus(false);
        }

        /// <summary>
        /// Re-sends the current local flag without changing it.
        /// </summary>
        public void SyncSelfReadyStatus()
        {
            syncSelfReadyStatus(m_playlinkPlayerReadyStatus[NetworksManager.Instance.SelfUId]);
        }


        /// <summary>
        /// Clears the flags without raising ready events.
        /// </summary>
        public void ResetAllPlayersReadyStatus()
        {
            for(int i = 0;i < m_playlinkPlayerReadyStatus.Count;i++)
            {
                m_playlinkPlayerReadyStatus[i] = false;
            }
            IsHostCanStartMatch = false;
        }

        private void syncSelfReadyStatus(bool _isReady)
        {
            NetworksManager.Instance.SendData((int)GAME_MESSAGE.GAME_STATE_PS4_CONTROLLER_READY_STATUS, _isReady);
        }

        /// <summary>
        /// When a lobby menu exists, HostCanStartMatch is taken only if the sender's uid maps to a
        /// lobby item (index not -1); without a lobby it is always taken. The ready flag and its
        /// event are applied in both cases.
        /// </summary>
        private void onSyncReadyStatus(object _body)
        {
            ConsoleSyncReadyStatus message = _body as ConsoleSyncReadyStatus;
            if(null != message)
            {
                if(null != LobbyMenuManager.Instance)
                {
                    int index = LobbyMenuManager.Instance.getLobbyItemIndexByPlayerUid(message.PlayerUid);
                    if(index != -1)
                    {
                        IsHostCanStartMatch = message.HostCanStartMatch;
                    }
                }
                else
                {
                    IsHostCanStartMatch = message.HostCanStartMatch;
                }
                setPlayerReadyStatus(message.PlayerUid, message.ReadyStatus);
            }
        }

        /// <summary>
        /// The event is sent even when the flag already had this value.
        /// </summary>
        private void setPlayerReadyStatus(int _uid, bool _readyStatus)
        {
            if (m_playlinkPlayerReadyStatus[_uid] != _readyStatus)
            {
                m_playlinkPlayerReadyStatus[_uid] = _readyStatus;
            }
            sendPlayerReadyStatusChangedEvent(_uid, _readyStatus);
        }

        private void sendPlayerReadyStatusChangedEvent(int _uid, bool _readyStatus)
        {
            PlaylinkReadyStatusChangedEvent e = new PlaylinkReadyStatusChangedEvent();
            e.PlayerUid = _uid;
            e.ReadyStatus = _readyStatus;
            EventManager.Instance.SendEvent(e);
        }

        /// <summary>
        /// A null carrier keeps the current picture. A carrier with no usable data sets the picture
        /// to null.
        /// </summary>
        public void SetHostTexture(PlaylinkTexture2DInfo _texture2DInfo)
        {
            if (null != _texture2DInfo)
            {
                m_hostPlayerTexture = _texture2DInfo.GetTexture2D();
            }
        }


        /// <summary>
        /// Copies fields into the existing slot with the same uid, so references held elsewhere see
        /// the new values; a uid outside 0 to 3 is ignored. Newlines are stripped from ActualName.
        /// </summary>
        public void UpdatePlayerInfo( PlaylinkPlayerInfo _playerInfo, bool _needSendEvent = true)
        {
            PlaylinkPlayerInfo playerInfo = GetPlaylinkPlayerInfo(_playerInfo.Uid);
            if (null != playerInfo)
            {
                playerInfo.PlatformId = _playerInfo.PlatformId;
                playerInfo.ActualName = _playerInfo.ActualName.Replace("\n", string.Empty);
                playerInfo.ActualNameOnline = _playerInfo.ActualNameOnline;
                playerInfo.PlaylinkTexturePrefix = _playerInfo.PlaylinkTexturePrefix;
                playerInfo.PlaylinkTextureIndex = _playerInfo.PlaylinkTextureIndex;
                playerInfo.mid = _playerInfo.mid;

                if(_needSendEvent)
                {
                    UnityEngine.Debug.Log("SendPlayerInfoChangedEvent-UpdatePlayerInfo:" + playerInfo.PlatformId + "," + playerInfo.Uid);
                    SendPlayerInfoChangedEvent(_playerInfo.Uid);
                }
            }
        }

        /// <summary>
        /// A null or empty list does nothing.
        /// </summary>
        public void UpdatePlayerInfos(List<PlaylinkPlayerInfo> _playerInfos, bool _needSendEvent = true)
        {
            if(null != _playerInfos && _playerInfos.Count > 0)
            {
                foreach(PlaylinkPlayerInfo playerInfo in _playerInfos)
                {
                    UpdatePlayerInfo(playerInfo, _needSendEvent);
                }
            }
        }

        /// <summary>
        /// Returns null for a uid outside the slot range.
        /// </summary>
        public PlaylinkPlayerInfo GetPlaylinkPlayerInfo( int _uid)
        {
            PlaylinkPlayerInfo playerInfo = null;
            if( _uid >= 0 && _uid < m_playlinkPlayerInfos.Count)
            {
                playerInfo = m_playlinkPlayerInfos[_uid];
            }
            return playerInfo;
        }

        /// <summary>
        /// Returns null unless both the id and the uid are cached.
        /// </summary>
        public Texture2D GetRemoteAvatar(string _onlineId, int _uid)
        {
            Texture2D tetxure = null;
            if(m_remoteAvatar.ContainsKey(_onlineId) && m_remoteAvatar[_onlineId].ContainsKey(_uid))
            {
                tetxure = m_remoteAvatar[_onlineId][_uid];
            }
            return tetxure;
        }

        /// <summary>
        /// Stores only for uid 0 to 3, a non-null texture and a non-empty id, and replaces any
        /// earlier entry. The change event is sent whether or not anything was stored.
        /// </summary>
        public void AddRemoteAvatar(string _onlineId, int _uid, Texture2D _texture)
        {
            UnityEngine.Debug.Log("AddRemoteAvatar-" + _onlineId +"," + _uid);
            if(_uid >= 0 && _uid <= 3 && null != _texture && !string.IsNullOrEmpty(_onlineId) )
            {
                if(m_remoteAvatar.ContainsKey(_onlineId))
                {
                    if(m_remoteAvatar[_onlineId].ContainsKey(_uid))
                    {
                        m_remoteAvatar[_onlineId][_uid] = _texture;
                    }
                    else
                    {
                        m_remoteAvatar[_onlineId].Add(_uid,_texture);
                    }
                }
                else
                {
                    Dictionary<int,Texture2D> texture = new Dictionary<int, Texture2D>();
                    texture.Add(_uid,_texture);
                    m_remoteAvatar.Add(_onlineId, texture);
                }
            }
            UnityEngine.Debug.Log("SendPlayerInfoChangedEvent-AddRemoteAvatar:" + _onlineId + "," + _uid);
            SendPlayerInfoChangedEvent(_uid);
        }

        /// <summary>
        /// Finds the entry through the slot's current PlatformId, so this must run before that
        /// slot's PlatformId changes. An inner table left empty is removed, and the event is always
        /// sent.
        /// </summary>
        public void RemoveRemoteAvatar(int _uid)
        {
            PlaylinkPlayerInfo playerInfo = GetPlaylinkPlayerInfo(_uid);
            if(null != playerInfo)
            {
                if(m_remoteAvatar.ContainsKey(playerInfo.PlatformId))
                {
                    if(m_remoteAvatar[playerInfo.PlatformId].ContainsKey(_uid))
                    {
                        m_remoteAvatar[playerInfo.PlatformId].Remove(_uid);
                        if(m_remoteAvatar[playerInfo.PlatformId].Count <= 0)
                        {
                            m_remoteAvatar.Remove(playerInfo.PlatformId);
                        }
                    }
                }
            }
            UnityEngine.Debug.Log("SendPlayerInfoChangedEvent-RemoveRemoteAvatar:" + _uid);
            SendPlayerInfoChangedEvent(_uid);
        }

        /// <summary>
        /// Drops every cached avatar, then refreshes all four slots.
        /// </summary>
        public void ClearRemoteAvatar()
        {
            m_remoteAvatar.Clear();
            SendAllPlayerInfoChangedEvent();
        }

        /// <summary>
        /// An empty picture makes GetTexture2D return null, so AddRemoteAvatar stores nothing but
        /// still sends the event.
        /// </summary>
        private void onSyncRemotePlayerTexture(object _body)
        {
            ConsoleSyncRemotePlayerTexture message = _body as ConsoleSyncRemotePlayerTexture;
            if(null != message)
            {
                AddRemoteAvatar(message.OnlineId, message.PlayerUid,message.Texture2DInfo.GetTexture2D());
            }
        }

        /// <summary>
        /// Saved entered name, empty if none was saved; `as` gives null for a non-string value.
        /// </summary>
        public static string GetMyName ()
        {
            string name = SaveData.Instance.GetValue (SaveDataKeys.PlayerEnterName, string.Empty) as string;
            return name;
        }

        /// <summary>
        /// Defaults to the own uid, so without a saved choice the avatar index equals the uid. The
        /// stored value is unboxed, so it must be an int.
        /// </summary>
        public static int GetMyAvatarIndex ()
        {
            int defaultUid = NetworksManager.Instance.SelfUId;
            int avatarIndex = (int) SaveData.Instance.GetValue (SaveDataKeys.PlayerChosenAvatarIndex, defaultUid);
            return avatarIndex;
        }

        public static string GetMyDeviceUID ()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

}
