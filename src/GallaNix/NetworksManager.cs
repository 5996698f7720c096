/*
 * Frames, queues and dispatches messages exchanged with a console through PlayLink. Outgoing
 * bodies are wrapped in a MessageHead, serialized with BinaryFormatter and prefixed with a
 * four-byte big-endian length before PlayLink pushes them. Incoming byte chunks arrive through
 * onRecvData, are appended to a ring buffer and cut into whole messages under a static mutex.
 * Update then drains that queue, deserializes each message and calls the delegates registered for
 * its id. PlayLink's connect and disconnect events set the connection state, and a disconnect
 * drops all buffered data and resets SelfUId.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using System.Collections.Generic;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Valdemex.Util;
using MySharedFunc;

namespace GallaNix
{
    /// <summary>
    /// The envelope for every message in both directions. It must stay serializable for
    /// BinaryFormatter, and so must any object placed in m_MsgBody.
    /// </summary>
    [Serializable]
    public class MessageHead
    {
        public UInt16 m_MsgId;
        public UInt32 m_MsgIndex;
        public object m_MsgBody;
    }


    public class NetworksManager : SimpleSingleton<NetworksManager>
    {
        /// <summary>
        /// Static, so one lock is shared by every instance. It guards m_streamBuffer and
        /// m_DataBuffers between receive callbacks and Update.
        /// </summary>
        private static Mutex m_UpdateBufferMutex = new Mutex();


        public delegate void Disconnected();
        public Disconnected OnDisconnected = null;

        public bool IsConnected = false;
        /// <summary>
        /// Stays -1 until the console answers with ReturnMobileSelfUId, and returns to -1 on
        /// disconnect or destroy.
        /// </summary>
        public int SelfUId { get; private set; }

        public delegate void HandleMessage(object _body);

        /// <summary>
        /// Message ids of the title screen and the top bar, by their MessageId numbers (the one
        /// numbering phone and console share).
        /// </summary>
        public static class E_MESSAGE_DEF
        {
            public const UInt16 eMobileMsg_VirtualGamepad = (UInt16)MessageId.SimulationControllerInput;
            public const UInt16 eConsoleMsg_ConsoleFinishLoading = (UInt16)MessageId.ConsoleLoadingEnd;
            public const UInt16 eConsoleMsg_LobbyStatus = (UInt16)MessageId.CheckConsoleLocalLobbyState;
            public const UInt16 eConsolegMsg_ConnectionConfirm = (UInt16)MessageId.NotifyConnectPlayersExceedMax;
            /// <summary>
            /// This constant and eMobileMsg_PlayerCardPopup have the same value, so a listener
            /// added under either name fires for both.
            /// </summary>
            public const UInt16 eConsoleMsg_PlayerCard_Popup = (UInt16)MessageId.ShowPlayerCard;
            public const UInt16 eMobileMsg_PlayerCardPopup = (UInt16)MessageId.ShowPlayerCard;
            public const UInt16 eConsoleMsg_GoPlayerCardDisabled = (UInt16)MessageId.SyncResponse;
            public const UInt16 eMobileMsg_SyncNewsOperation = (UInt16)MessageId.SyncNewsOperation;
            public const UInt16 eMobileMsg_HotspotInfo = (UInt16)MessageId.MobileSend_SyncHotspotInfo;
            public const UInt16 eMobileMsg_MobileEnterTitleScreen = (UInt16)MessageId.InGame_MobileSend_EnterTitleScreen;
        }

        /// <summary>
        /// A controller input sent to every device is the simulated controller input.
        /// </summary>
        public enum eDestInstance
        {
            All = MessageId.SimulationControllerInput,
        }

        public enum MessageTpye
        {
            MobileChoice = MessageId.InGame_MobileSend_EnterTitleScreen,
        }


        protected override void OnAwake()
        {
            base.OnAwake();

            ClassNameTag = "NetworksManager";
            RootScript.Instance.Register(ClassNameTag, this);

            PlayLink.Instance.OnRecvMessage += onRecvData;
            PlayLink.Instance.OnConnectPS4 += onConsoleConnected;
            PlayLink.Instance.OnPS4Disconnected += onConsoleDisconnected;

            // -1 marks the player id as not yet known.
            SelfUId = -1;

            AddMessageListener((ushort)MessageId.ReturnMobileSelfUId, OnRecvSelfUId);

        }
        

        /// <summary>
        /// Runs each frame and dispatches every message that is fully received so far.
        /// </summary>
        public override void Update()
        {
            base.Update();

            handleNextMessage();
        }

        protected override void OnDestroy()
        {
            SelfUId = -1;

            // Passing no handler drops every listener on this id, including any other code
            // registered for it.
            RemoveMessageListener((UInt16)MessageId.ReturnMobileSelfUId);
            
            base.OnDestroy();
        }


        /// <summary>
        /// Handlers for one id are chained into a single multicast delegate. Adding the same
        /// handler twice makes it run twice per message.
        /// </summary>
        public void AddMessageListener( UInt16 _msgId, HandleMessage _handleMessage )
        {
            if (m_MessageListeners.ContainsKey(_msgId))
            {
                HandleMessage _handleTemple = m_MessageListeners[_msgId];
                _handleTemple += _handleMessage;
                m_MessageListeners[_msgId] = _handleTemple;
            }
            else
            {
                m_MessageListeners.Add(_msgId, _handleMessage);
            }
        }

        /// <summary>
        /// With a handler, delegate subtraction removes its last added occurrence, and the key goes
        /// once no handler is left. With null, the whole entry is removed.
        /// </summary>
        public void RemoveMessageListener(UInt16 _msgId, HandleMessage _handleMessage = null)
        {
            if (m_MessageListeners.ContainsKey(_msgId))
            {
                if(_handleMessage != null)
                {
                    HandleMessage _handleTemple = m_MessageListeners[_msgId];
                    _handleTemple -= _handleMessage;
                    m_MessageListeners[_msgId] = _handleTemple;
                    if(_handleTemple == null)
                    {
                        m_MessageListeners.Remove(_msgId);
                    }
                }
                else
                {
                    m_MessageListeners.Remove(_msgId);
                }
            }

            
        }

        /// <summary>
        /// Returns the index stamped on the message. A result of 0 may mean "not connected, nothing
        /// sent" or the first message ever sent.
        /// </summary>
        public UInt32 SendData(UInt16 _msgId, object _messageBodyObject = null)
        {
            UInt32 _currentMsgIndex = 0;

            if(!IsConnected)
            {
                return _currentMsgIndex;
            }     

            byte[] _messageBuffer = buildMessage(_msgId, _messageBodyObject, out _currentMsgIndex);
            PlayLink.Instance.PushMessage(_messageBuffer);

            return _currentMsgIndex;

        }

        public void OnGameActiveUpdated(bool _paused)
        {
            // The message carries whether the game is active, i.e. not paused.
            SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.MobileSend_GameActiveChange, !_paused);
            // The game state is sent to the console before PlayLink is told. When not connected,
            // the send is silently skipped.
            SimpleSingleton<PlayLink>.Instance.OnGameActiveUpdated(_paused);
        }


        protected void onRecvData(List<byte[]> _msgBuffers)
        {
            foreach (byte[] _buffer in _msgBuffers)
            {
                addMessageData(_buffer);
            }
        }

        protected void onConsoleConnected()
        {
            IsConnected = true;
        }

        protected void onConsoleDisconnected()
        {
            IsConnected = false;

            // Clearing under the lock keeps a receive call from adding half-framed data to a
            // buffer that is being emptied. OnDisconnected also runs while the lock is held.
            m_UpdateBufferMutex.WaitOne();
            m_streamBuffer.Clear();
            m_DataBuffers.Clear();
            SelfUId = -1;
			
            if (OnDisconnected != null)
            {
                OnDisconnected();
            }


            m_UpdateBufferMutex.ReleaseMutex();
        }

        #region Stream Handle Message


        /// <summary>
        /// Data can arrive split or merged across calls. Bytes stay in the ring buffer until a
        /// whole length-prefixed message is there, and each complete one is copied into
        /// m_DataBuffers.
        /// </summary>
        private void addMessageData(byte[] _msgBuffer)
        {
            m_UpdateBufferMutex.WaitOne();

            m_streamBuffer.WriteBuffer(_msgBuffer);

            // The loop needs more than the four prefix bytes before it tries to frame a message.
            while (m_streamBuffer.DataCount > sizeof(UInt32))
            {
                // The size is read, but it is cleared from the buffer only after the full body is
                // known to be present. A partial message therefore stays intact for the next call.
                Int32 _messageSize = (Int32)m_streamBuffer.ReadUInt();

                // For example, a prefix of 120 needs 124 buffered bytes: 4 for the prefix and 120
                // for the body.
                if (m_streamBuffer.DataCount >= _messageSize + sizeof(UInt32))
                {
                    m_streamBuffer.Clear(sizeof(UInt32));
                    byte[] _messageBuffer = new byte[_messageSize];
                    m_streamBuffer.ReadBuffer(_messageBuffer,0, _messageSize);
                    m_streamBuffer.Clear(_messageSize);
                    m_DataBuffers.Add(_messageBuffer);
                }
                else
                {
                    break;
                }
            }

            m_UpdateBufferMutex.ReleaseMutex();
        }

        /// <summary>
        /// Takes messages in arrival order (FIFO) and returns null when the queue is empty. The
        /// lock is held only for the removal.
        /// </summary>
        private byte[] getNextMessageData()
        {
            byte[] _messageBuffers = null;

            m_UpdateBufferMutex.WaitOne();

            if (m_DataBuffers.Count > 0)
            {
                _messageBuffers = m_DataBuffers[0];
                m_DataBuffers.RemoveAt(0);
            }

            m_UpdateBufferMutex.ReleaseMutex();

            return _messageBuffers;

        }
        #endregion

        /// <summary>
        /// Drains the whole queue in one call. The listener table is looked up per message, so a
        /// handler that adds or removes listeners affects the messages after it. If deserializing
        /// throws, the current message is already dequeued and the rest wait for the next Update.
        /// </summary>
        private void handleNextMessage()
        {
            while (true)
            {

                byte[] _msgBuffer = getNextMessageData();

                if (_msgBuffer == null)
                {
                    break;
                }

                MessageHead _msgHead = analysisMessage(_msgBuffer);

                if (_msgHead != null)
                {
                    UInt16 _msgId = _msgHead.m_MsgId;
                    UnityEngine.Debug.Log("NetWorkManager : recive message (" + (MessageId)_msgId + ")");

                    // Ids with no listener are logged and dropped.
                    if (m_MessageListeners.ContainsKey(_msgId))
                    {
                        HandleMessage _handleMessage = m_MessageListeners[_msgId];
                        if (_handleMessage != null)
                            _handleMessage(_msgHead.m_MsgBody);
                    }
                }


            }

        }

        /// <summary>
        /// Each call takes the next value of m_MessageIndex, so messages are numbered 0, 1, 2 and
        /// so on in send order.
        /// </summary>
        private byte[] buildMessage(UInt16 _msgId, object _messageBodyObject, out UInt32 _currentMsgIndex)
        {

            MessageHead _messageHead = new MessageHead();
            _messageHead.m_MsgId = _msgId;
            _messageHead.m_MsgIndex = m_MessageIndex;
            _messageHead.m_MsgBody = _messageBodyObject;

            _currentMsgIndex = _messageHead.m_MsgIndex;
            m_MessageIndex++;

            IFormatter _binaryFormatter = new BinaryFormatter();
            MemoryStream _messageBuffer = new MemoryStream();
            _binaryFormatter.Serialize(_messageBuffer, _messageHead);
            _messageBuffer.Position = 0;

            // The prefix counts only the serialized bytes, not itself. For example, a 120-byte
            // serialization gives a 124-byte array whose first bytes are 00 00 00 78.
            byte[] _msgBufferBytes = new byte[(_messageBuffer.Length + sizeof(UInt32))];

            writeUint((UInt32)_messageBuffer.Length, _msgBufferBytes, 0);
            _messageBuffer.Read(_msgBufferBytes, sizeof(UInt32), (int)_messageBuffer.Length);
            _messageBuffer.Flush();
            _messageBuffer.Close();

            return _msgBufferBytes;
        }

        /// <summary>
        /// Expects one length prefix already stripped. The binder decides which types may be read
        /// back, and the result is cast to MessageHead.
        /// </summary>
        private MessageHead analysisMessage(byte[] _msgBuffer)
        {
            IFormatter _binaryFormatter = new BinaryFormatter();
            _binaryFormatter.Binder = KnownTypesBinder.Instance;
            MemoryStream _messageBuffer = new MemoryStream(_msgBuffer);
            MessageHead _msgHead = (MessageHead)_binaryFormatter.Deserialize(_messageBuffer);
            _messageBuffer.Flush();
            _messageBuffer.Close();

            return _msgHead;
          
        }


        /// <summary>
        /// Writes big-endian, high byte first. For example, 300 (0x012C) gives 01 2C.
        /// </summary>
        private void writeUshort(UInt16 _num, byte[] _buffer, int _offset)
        {
            _buffer[_offset] = (byte)(((_num) & 0xFF00) >> 8);
            _buffer[_offset + 1] = (byte)((_num) & 0x00FF);
        }

        /// <summary>
        /// Big-endian, matching the order in which addMessageData reads the length. For example,
        /// 0x01020304 becomes 01 02 03 04.
        /// </summary>
        private void writeUint(UInt32 _num, byte[] _buffer, int _offset)
        {
            _buffer[_offset] = (byte)(((_num) & 0xFF000000) >> 24);
            _buffer[_offset + 1] = (byte)(((_num) & 0x00FF0000) >> 16);
            _buffer[_offset + 2] = (byte)(((_num) & 0x0000FF00) >> 8);
            _buffer[_offset + 3] = (byte)((_num) & 0x000000FF);
        }

        #region Message handle


        /// <summary>
        /// Bodies of any other type fail the cast and are ignored. A valid reply also sets the
        /// hotspot flag on the player manager.
        /// </summary>
        private void OnRecvSelfUId(object _msg)
        {
            ConsoleReturnMobileSelfUId _selfUIdMsg = _msg as ConsoleReturnMobileSelfUId;

            if (_selfUIdMsg != null)
            {
                SelfUId = _selfUIdMsg.PlayerUid;
                SimpleSingleton<PlaylinkPlayerManager>.Instance.IsOpenHotspot = _selfUIdMsg.IsOpenHotspot;
            }

        }
        #endregion

        #region  Stream buffer
        /// <summary>
        /// The ring buffer holds up to 1 MiB of unframed incoming bytes.
        /// </summary>
        private const int                   StreamBufferMaxSize = 1024 * 1024;
        private RingBuffer                  m_streamBuffer = new RingBuffer( StreamBufferMaxSize);
        private List<byte[]>                m_DataBuffers = new List<byte[]>();
        /// <summary>
        /// Counts up by one per built message and is never reset by a disconnect.
        /// </summary>
        private UInt32                      m_MessageIndex = 0;
        #endregion

        private Dictionary<UInt16, HandleMessage> m_MessageListeners = new Dictionary<UInt16, HandleMessage>();
    }
}
