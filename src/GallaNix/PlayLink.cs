/*
 * Finds consoles on the local network over UDP, then keeps a TCP link to one of them and moves
 * received data onto Unity's main thread. InitUdpSoket starts a broadcast thread and an enumerate
 * thread. The broadcast thread sends the game name to the subnet broadcast address on port 4777.
 * The enumerate thread turns each reply into a ConsoleSystemInfo and collects it under lockObj.
 * When Broadcast ends the round, Update joins both threads and hands the sorted list to OnListPS4.
 * InitTcpSocket connects on a worker thread that then receives into m_recvData while a send thread
 * drains m_sendData, and the UpdateTcp coroutine delivers batches, runs heartbeats and reports
 * disconnects. Both phases share m_socket, m_socketCoroutine and m_disconnectd, so only one phase
 * can be active at a time.
 */
using System;
using System.Net;
using System.Linq;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection.Emit;
using Valdemex.Util;
using System.Runtime.Serialization.Formatters;

namespace GallaNix{
    public class PlayLink : SimpleSingleton<PlayLink>{
        private const string PALYLINK_GAME_NAME = "playlink_uno";

        protected override void OnAwake()
        {
            base.OnAwake();
            ClassNameTag = "PlayLink";
            Singleton<RootScript>.Instance.Register(ClassNameTag, this);
            // Fills the mask, SSID and signal-strength fields by reference; updateUdp refreshes
            // them every two seconds while discovery runs.
            PlayLinkUtils.ObtainWiFiInfo(ref m_mask, ref m_ssid, ref m_rssi);
            SetLocalIPAddress();
        }

        public override void Update()
        {
            // Polled every frame so that discovery results are collected on the main thread once
            // both worker threads have finished.
            updateUdpStop();
        }

        public override void Start()
        {
            base.Start();
            // Only logging handlers are attached here; with no OnListPS4 subscriber, updateUdpStop
            // still stores the list but neither sorts it nor raises anything.
            OnRecvMessage += TestRecvMessage;
            OnConnectPS4 += TestPS4Connected;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnListPS4 -= TestConnectPS4;
            OnRecvMessage -= TestRecvMessage;
            OnPS4Disconnected -= TestPS4Disconnect;
            OnConnectPS4 -= TestPS4Connected;
            // Both flags are set before the Stop calls so the loops in Enumerate, ConnectToPS4 and
            // SendToPS4 end; StopTcp then closes the socket and joins the TCP threads.
            m_stopTcp = true;
            m_stopUdp = true;
            StopTcp();
            StopUdp();
        }

        #region 事件
        /// <summary>
        /// Every delegate below is invoked from Update or a coroutine, so handlers run on Unity's
        /// main thread and never on the socket threads.
        /// </summary>
        public delegate void ListPS4(List<ConsoleSystemInfo> ps4List);
        public ListPS4 OnListPS4;

        public delegate void DisconnectPS4();
        public DisconnectPS4 OnPS4Disconnected;

        /// <summary>
        /// Each array holds the bytes of one Receive call, at most 1500, not a framed message.
        /// </summary>
        public delegate void RecvMessaeg(List<byte[]> messageList);
        public RecvMessaeg OnRecvMessage;

        public delegate void PS4Connected();
        public PS4Connected OnConnectPS4;

        public delegate void PS4ConnectTimeout(ConsoleSystemInfo ps4);
        public PS4ConnectTimeout OnConnectPS4Timeout;
        #endregion

        #region UDP
        /// <summary>
        /// The enumerate thread adds to this list under lockObj; updateUdpStop copies it into
        /// m_ps4List and clears it after joining that thread.
        /// </summary>
        List<ConsoleSystemInfo> m_ps4ListPending = new List<ConsoleSystemInfo>();
        public List<ConsoleSystemInfo> m_ps4List;

        /// <summary>
        /// Holds either the updateUdp or the UpdateTcp coroutine; each Init method stops the
        /// previous one before storing the new one.
        /// </summary>
        Coroutine m_socketCoroutine = null;
        private const int kPort = 4777;
        private IPEndPoint m_clientEnd;
        /// <summary>
        /// Passed by ref to ReceiveFrom, which overwrites it with the sender of each reply.
        /// </summary>
        private EndPoint m_ps4End;

        IPAddress m_localAddr = null;
        private const float kUpdateUdpInterval = 2;

        System.Net.Sockets.Socket m_socket;
        /// <summary>
        /// Set by worker threads, HeartBeatDetect or the pause handler; the running coroutine
        /// (updateUdp or UpdateTcp) consumes it, raises OnPS4Disconnected once and clears it.
        /// </summary>
        bool m_disconnectd = false;

        private float m_DeactiveTime = -1;
        /// <summary>
        /// A pause longer than this many seconds counts as a disconnect on resume.
        /// </summary>
        private const float MAX_DeactiveTimeout = 25;

        private Thread m_broadcastThread;
        private Thread m_enumerateThread;
        object lockObj = new object();
        private byte[] Broad_cast_Message = System.Text.Encoding.UTF8.GetBytes(PALYLINK_GAME_NAME);
        /// <summary>
        /// Starts true, so updateUdpStop and the loops stay idle until InitUdpSoket clears it.
        /// </summary>
        bool m_stopUdp = true;

        private void updateUdpStop()
        {
            // These conditions together mean a round has run and finished: Broadcast sets the flag
            // and nulls the socket, and the thread fields are non-null only until this cleanup, so
            // the list is published once per round.
            if (m_stopUdp && m_socket == null && m_broadcastThread != null && m_enumerateThread != null)
            {
                if (m_socketCoroutine != null)
                {
                    StopCoroutine(m_socketCoroutine);
                    m_socketCoroutine = null;
                }
                // Broadcast has already closed the socket, so a pending ReceiveFrom in Enumerate
                // fails, the loop rechecks m_stopUdp and the join returns.
                m_broadcastThread.Join();
                m_broadcastThread = null;
                m_enumerateThread.Join();
                m_enumerateThread = null;

                // A new list is published so that handlers holding the previous m_ps4List are not
                // affected by the Clear that follows.
                m_ps4List = new List<ConsoleSystemInfo>(m_ps4ListPending);
                m_ps4ListPending.Clear();
                if (OnListPS4 != null)
                {
                    m_ps4List.Sort((s0, s1) => s0.ConsoleSystemName.CompareTo(s1.ConsoleSystemName));
                    OnListPS4(m_ps4List);
                }
            }
        }

        public void InitUdpSoket()
        {
            m_disconnectd = false;
            SetLocalIPAddress();
            PlayLinkUtils.GetSubnetAllHostsIpAddress();
            IPAddress localIP = PlayLinkUtils.GetLocalIPAddress();

            string ip = localIP.ToString();
            m_ps4End = new IPEndPoint(localIP, kPort);

            IPEndPoint localEnd = new IPEndPoint(localIP, kPort);

            m_clientEnd = new IPEndPoint(localIP, kPort);
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Must be cleared before the threads start, or Enumerate would see the stop flag and
            // return at once.
            m_stopUdp = false;

            m_broadcastThread = new Thread(new ThreadStart(Broadcast));
            m_broadcastThread.Start();

            m_enumerateThread = new Thread(new ThreadStart(Enumerate));
            m_enumerateThread.Start();

            if (m_socketCoroutine != null)
                StopCoroutine(m_socketCoroutine);
            m_socketCoroutine = StartCoroutine(updateUdp());
        }

        /// <summary>
        /// Runs on its own thread. It sends one datagram to the subnet's broadcast address and
        /// allows two seconds for replies. It then ends the round by setting the stop flag and
        /// closing and clearing the shared socket.
        /// </summary>
        void Broadcast() {
            int recv = 0;

            IPAddress localIP = PlayLinkUtils.GetLocalIPAddress();
            UnityEngine.Debug.Log("Playlink local1 ip :" + localIP.ToString());
            IPAddress subnetMask = PlayLinkUtils.localSubnetMaskTemp;
            UnityEngine.Debug.Log("Playlink subnet1 mask :" + subnetMask.ToString());
            IPAddress broadcastAddress = localIP.GetBroadcastAddress(subnetMask);
            UnityEngine.Debug.Log("Playlink broadcast1 address :" + broadcastAddress.ToString());
            IPEndPoint broadcastIPEndPoint = new IPEndPoint(broadcastAddress, kPort);

            try
            {
                // Broadcast must be enabled before SendTo targets a broadcast address, otherwise
                // the send raises a socket error.
                m_socket.EnableBroadcast = true;
                recv = m_socket.SendTo(Broad_cast_Message, 0, Broad_cast_Message.Length, SocketFlags.None, broadcastIPEndPoint);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }

            // This sleep is the whole listening window; Enumerate collects replies during it.
            Thread.Sleep(2000);
            UnityEngine.Debug.Log("Playlink stop UDP");
            StopUdp();
            m_socket.Close();
            m_socket = null;
        }

        /// <summary>
        /// Reply loop: each datagram from port 4777 is deserialized, with types limited by
        /// KnownTypesBinder, into a ConsoleSystemInfo, then stamped with its sender endpoint. It is
        /// added unless that endpoint is already listed, and all errors are swallowed so the loop
        /// continues.
        /// </summary>
        void Enumerate()
        {    
            while (!m_stopUdp )
            {
                byte[] recvData = new byte[1024];
                int recv = 0;
                try
                {
                    recv = m_socket.ReceiveFrom(recvData, ref m_ps4End);
                    if (recv > 0)
                    {
                        IPEndPoint endPoint = m_ps4End as IPEndPoint;
                        if (endPoint != null && endPoint.Port == kPort)
                        {
                            IFormatter formatter = new BinaryFormatter();
                            formatter.Binder = KnownTypesBinder.Instance;
                            MemoryStream serializerStream = new MemoryStream(recvData, 0, recv);
                            ConsoleSystemInfo ps4Info1 = (ConsoleSystemInfo)formatter.Deserialize(serializerStream);
                            serializerStream.Flush();
                            serializerStream.Close();
                            // The stored endpoint comes from the datagram's source, not from the
                            // payload.
                            ps4Info1.ConsoleSystemIP = endPoint;

                            lock (lockObj)
                            {
                                // Duplicates are judged by endpoint equality (address and port),
                                // so a console that replies twice in one round appears once and
                                // its first reply is kept.
                                ConsoleSystemInfo find = m_ps4ListPending.Find(s => s.ConsoleSystemIP.Equals(endPoint));
                                if (find == null)
                                    m_ps4ListPending.Add(ps4Info1);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only sets the flag; Enumerate and updateUdp exit when they next check it, and
        /// updateUdpStop does the rest.
        /// </summary>
        public void StopUdp() {
            UnityEngine.Debug.Log("StopUdp");
            m_stopUdp = true;
        }

        IEnumerator updateUdp()
        {
            while (!m_stopUdp)
            {
                // Real-time waits keep the two-second cadence independent of Time.timeScale.
                yield return new WaitForSecondsRealtime(2);

                PlayLinkUtils.ObtainWiFiInfo(ref m_mask, ref m_ssid, ref m_rssi);
                SetLocalIPAddress();
                obtainPingTime();
                // A pending disconnect ends discovery and is reported exactly once before the flag
                // is cleared.
                if (m_disconnectd)
                {
                    StopUdp();
                    if (OnPS4Disconnected != null)
                        OnPS4Disconnected();
                    m_disconnectd = false;
                }
            }
        }
        #endregion

        #region TCP
        /// <summary>
        /// Reset by each InitTcpSocket. UpdateTcp sets it on its first connected frame, when it
        /// raises OnConnectPS4 and starts the heartbeats.
        /// </summary>
        private bool m_tcpNotified = false;
        private const float kTcpTimeout = 5;
        /// <summary>
        /// HeartBeatDetect requires data at least once per 16 s, while HeartBeat sends every 2 s.
        /// </summary>
        private const float kHeatbeatInterval = 16f;
        private Coroutine m_tcpTimer = null;
        private Coroutine m_heartbeatCoroutine = null;
        private Coroutine m_heartbeatDetectCortoutine = null;
        private Thread m_recvThread;
        private Thread m_sendThread;
        /// <summary>
        /// Starts true. ConnectToPS4 clears it only after Connect succeeds, which releases
        /// UpdateTcp's waiting loop.
        /// </summary>
        private bool m_stopTcp = true;
        /// <summary>
        /// UpdateTcp sets this whenever a batch arrives and HeartBeatDetect clears it each
        /// interval, so one full interval without data counts as a timeout.
        /// </summary>
        bool m_ps4Active = false;
        float m_heartbeatStamp = 0;

        /// <summary>
        /// lockRecv pairs the receive thread with UpdateTcp over m_recvData; lockSend pairs
        /// PushMessage with the send thread over m_sendData.
        /// </summary>
        object lockRecv = new object();
        object lockSend = new object();
        List<byte[]> m_recvData = new List<byte[]>();
        List<byte[]> m_sendData = new List<byte[]>();

        HeartBeatMessage m_heartbeatBody = new HeartBeatMessage();
        private string m_lastHeartbeatLog = string.Empty;
        private string m_mask = string.Empty;
        private string m_ssid = string.Empty;

        private int m_rssi;
        private int m_pingTime = 0;

        /// <summary>
        /// Fires 5 s after InitTcpSocket unless UpdateTcp stops it on its first connected frame; it
        /// then reports the console, passes a message to Error and tears down the TCP side.
        /// </summary>
        IEnumerator TcpTimer(ConsoleSystemInfo ps4)
        {
            yield return new WaitForSecondsRealtime(kTcpTimeout);
            if(OnConnectPS4Timeout != null) {
                OnConnectPS4Timeout(ps4);
            }
            Error("TcpTimer timeout - " + ps4.ConsoleSystemIP.ToString());
            StopTcp();
        }

        IEnumerator HeartBeat() {
            while(!m_stopTcp) {
                uint idx = Valdemex.Util.SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.HeartBeat, m_heartbeatBody);
                UnityEngine.Debug.Log("HeartBeat - send:" + idx + "," + (Time.realtimeSinceStartup - m_heartbeatStamp));
                m_lastHeartbeatLog = idx + "," + (Time.realtimeSinceStartup - m_heartbeatStamp);
                // The stamp is updated after logging, so the logged gap is the time since the
                // previous heartbeat, e.g. "7,2.01".
                m_heartbeatStamp = Time.realtimeSinceStartup;
                yield return new WaitForSecondsRealtime(kUpdateUdpInterval);
            }
        }

        /// <summary>
        /// On pause, records the time and stops the liveness check. On resume, a pause longer than
        /// 25 s flags a disconnect, e.g. paused at 100 s and resumed at 130 s gives 30 &gt; 25, and
        /// the check restarts either way.
        /// </summary>
        public void OnGameActiveUpdated(bool _paused)
        {
            float activeTime = Time.realtimeSinceStartup;
            if (_paused)
            {
                m_DeactiveTime = activeTime;
                StopCoroutine(m_heartbeatDetectCortoutine);
            }
            else
            {
                if (activeTime - m_DeactiveTime > MAX_DeactiveTimeout)
                {
                    m_disconnectd = true;
                }

                m_heartbeatDetectCortoutine = StartCoroutine(HeartBeatDetect());
            }
        }

        /// <summary>
        /// Wakes every 16 s. If UpdateTcp saw no data since the last check it flags a disconnect
        /// and ends, otherwise it clears the flag for the next window.
        /// </summary>
        IEnumerator HeartBeatDetect()
        {
            while (!m_stopTcp)
            {
                yield return new WaitForSecondsRealtime(kHeatbeatInterval);
                if (!m_ps4Active)
                {
                    UnityEngine.Debug.LogError("HeartBeat - timeout");
                    m_disconnectd = true;
                    yield break;
                }
                else
                {
                    // Each window needs its own data: data at 10 s satisfies the check at 16 s but
                    // not the one at 32 s.
                    m_ps4Active = false;
                }
            }
        }

        IEnumerator UpdateTcp() {
            // A failed Connect leaves m_stopTcp true, so this wait ends only when a StopTcp, such
            // as TcpTimer's, stops the coroutine.
            while(m_stopTcp) {
                yield return new WaitForEndOfFrame();
            }

            while(!m_stopTcp) {
                List<byte[]> messageList = null;
                if(m_recvData.Count > 0) {
                    // The list is copied and cleared under the lock so the receive thread can keep
                    // adding while handlers work on the copy.
                    lock(lockRecv) {
                        messageList = new List<byte[]>(m_recvData);
                        m_recvData.Clear();
                    }
                    if(OnRecvMessage != null) {
                        OnRecvMessage(messageList);
                    }
                    UnityEngine.Debug.Log("HeartBeat - stop");
                    m_ps4Active = true;
                }
                if(m_disconnectd) {
                    // StopTcp stops this same coroutine, but execution continues to the next
                    // yield, so the event below is still raised and the flag cleared.
                    StopTcp();
                    if(OnPS4Disconnected != null) {
                        OnPS4Disconnected();
                    }
                    m_disconnectd = false;
                }

                if(!m_tcpNotified) {
                    m_tcpNotified = true;
                    if(OnConnectPS4 != null) {
                        OnConnectPS4();
                    }
                    if(m_tcpTimer != null) {
                        StopCoroutine(m_tcpTimer);
                    }

                    m_heartbeatCoroutine = StartCoroutine(HeartBeat());
                    // Counting the connect as activity gives the console a full 16 s window before
                    // its first data is required.
                    m_ps4Active = true;
                    m_heartbeatDetectCortoutine = StartCoroutine(HeartBeatDetect());
                }

                yield return new WaitForEndOfFrame();
            }
        }

        public void InitTcpSocket(ConsoleSystemInfo ps4) {
            m_tcpNotified = false;
            m_disconnectd = false;
            // Overwrites the shared m_socket, so discovery must already have ended, or its
            // Broadcast thread would later close this socket.
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_recvThread = new Thread(new ThreadStart(() => {
                ConnectToPS4(ps4.ConsoleSystemIP);
            }));
            m_recvThread.Start();

            m_ping = new Ping(ps4.ConsoleSystemIP.Address.ToString());
            m_tcpTimer = StartCoroutine(TcpTimer(ps4));

            if (m_socketCoroutine != null)
                StopCoroutine(m_socketCoroutine);
            m_socketCoroutine = StartCoroutine(UpdateTcp());
        }

        /// <summary>
        /// Receive-thread body: a failed Connect only flags a disconnect. On success it clears
        /// m_stopTcp, starts the send thread, and queues each received chunk until the peer closes
        /// or an error occurs.
        /// </summary>
        void ConnectToPS4(IPEndPoint ps4) {
            try {
                m_socket.Connect(ps4);
            }
            catch(Exception e) {
                UnityEngine.Debug.LogException(e);
                UnityEngine.Debug.LogError("ConnectToPS4 exception when connect to PS4");
                m_disconnectd = true;
                return;
            }

            // Must be cleared before the send thread starts, since SendToPS4 returns at once while
            // it is true.
            m_stopTcp = false;

            m_sendThread = new Thread(new ThreadStart(() => {
                SendToPS4(ps4);
            }));
            m_sendThread.Start();

            while(!m_stopTcp) {
                byte[] recvData = new byte[1500];
                try {
                    int recv = m_socket.Receive(recvData);
                    // A zero-byte Receive means the console closed the connection.
                    if(recv == 0) {
                        m_disconnectd = true;
                        UnityEngine.Debug.LogError("ConnectToPS4 recv data from PS4-empty");
                        break;
                    }

                    UnityEngine.Debug.Log("ConnectToPS4 recv data from PS4-" + recv);
                    // Only the received bytes are kept: a 120-byte read yields a 120-byte array,
                    // not the 1500-byte buffer.
                    byte[] recvData2 = new byte[recv];
                    Array.Copy(recvData, recvData2, recv);
                    lock(lockRecv) {
                        m_recvData.Add(recvData2);
                    }
                }
                catch(Exception e) {
                    UnityEngine.Debug.LogException(e);
                    UnityEngine.Debug.LogError("ConnectToPS4 exception when recv data from PS4");
                    m_disconnectd = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Send-thread body. It polls every 10 ms; when messages are queued, it sends them in order
        /// and clears the queue while holding lockSend, so PushMessage waits during the sends.
        /// </summary>
        void SendToPS4(IPEndPoint ps4) {
            while(!m_stopTcp) {
                if(m_sendData.Count == 0) {
                    Thread.Sleep(10);
                    continue;
                }

                try {
                    lock(lockSend) {
                        foreach(byte[] message in m_sendData) {
                            int send = m_socket.Send(message);
                            UnityEngine.Debug.Log("SendToPS4-" + send);
                        }
                        m_sendData.Clear();
                    }
                }
                catch(Exception e) {
                    UnityEngine.Debug.LogException(e);
                    m_disconnectd = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Teardown order matters: the flag is set first so the loops end, then the coroutines
        /// stop. Closing the socket unblocks a pending Connect or Receive, and the threads are
        /// joined last on the calling thread.
        /// </summary>
        public void StopTcp() {
            UnityEngine.Debug.Log("StopTcp");
            m_stopTcp = true;

            if(m_socketCoroutine != null) {
                StopCoroutine(m_socketCoroutine);
            }
            m_socketCoroutine = null;

            if(m_heartbeatDetectCortoutine != null) {
                StopCoroutine(m_heartbeatDetectCortoutine);
            }
            m_heartbeatDetectCortoutine = null;

            if(m_heartbeatCoroutine != null) {
                StopCoroutine(m_heartbeatCoroutine);
            }
            m_heartbeatCoroutine = null;

            if(m_socket != null) {
                m_socket.Close();
                m_socket = null;
            }
            if(m_recvThread != null) {
                m_recvThread.Join();
                m_recvThread = null;
            }
            if(m_sendThread != null) {
                m_sendThread.Join();
                m_sendThread = null;
            }
        }

        /// <summary>
        /// Messages pushed before the connection is up stay queued until SendToPS4 starts.
        /// </summary>
        public void PushMessage(byte[] message) {
            lock(lockSend) {
                m_sendData.Add(message);
            }
        }
        #endregion

        Ping m_ping = null;
        /// <summary>
        /// Non-blocking: once the current ping finishes, stores its time and starts a new ping to
        /// the same address; otherwise it waits for the next tick.
        /// </summary>
        private void obtainPingTime() {
            if(m_ping != null) {
                if(m_ping.isDone) {
                    m_pingTime = m_ping.time;
                    string ip = m_ping.ip;
                    m_ping.DestroyPing();
                    m_ping = new Ping(ip);
                }
            }
        }

        private void SetLocalIPAddress()
        {
            m_localAddr = PlayLinkUtils.GetLocalIPAddress();
        }

        /// <summary>
        /// Stops discovery before connecting to the first console of a non-empty list, then
        /// unsubscribes so later rounds do not reconnect.
        /// </summary>
        void TestConnectPS4(List<ConsoleSystemInfo> ps4) {
            if (ps4.Count > 0)
            {
                StopUdp();
                InitTcpSocket(ps4[0]);
                OnListPS4 -= TestConnectPS4;
            }
        }

        void TestRecvMessage(List<byte[]> message) {
            UnityEngine.Debug.Log("TestRecvMessage:" + message.Count);
        }

        void TestPS4Disconnect() {
            UnityEngine.Debug.Log("TestPS4Disconnect");
        }

        void TestPS4Connected() {
            UnityEngine.Debug.Log("TestPS4Connected");
        }

        void TestPS4ConnectTimeout(ConsoleSystemInfo ps4) {
            UnityEngine.Debug.LogError("TestPS4ConnectTimeout - " + ps4.ConsoleSystemIP.Address);
        }

        /// <summary>
        /// With no target, returns the first console, which throws on an empty list. With a target,
        /// it parses the string, which throws on a bad format, and returns the first entry whose
        /// Equals accepts the parsed address, or null.
        /// </summary>
        ConsoleSystemInfo ForceConnectTo(List<ConsoleSystemInfo> ps4, string targetIp = null)
        {
            if (!string.IsNullOrEmpty(targetIp))
            {
                IPAddress iPAddress = IPAddress.Parse(targetIp);
                foreach (var p in ps4)
                {
                    if (p.Equals(iPAddress))
                    {
                        return p;
                    }
                }
                return null;
            }
            else
                return ps4[0];
        }
    }
}
