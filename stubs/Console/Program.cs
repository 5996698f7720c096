// Stand-in for the console game the phone controls (a game's server is not rebuilt). It speaks the phone's own
// protocol with the phone's own message classes and ids (GallaNix.MessageId), serialized with BinaryFormatter:
//   - discovery: each datagram on UDP 4777 (the phone broadcasts to its subnet's broadcast address) is answered
//     with a ConsoleSystemInfo, sent from port 4777 to the sender;
//   - the phone's TCP connection on 4777, each message a big-endian uint32 length and a MessageHead;
//   - on the login request (MobileSend_RequestLogin) it sends what the phone waits for before its main menu:
//     ReturnMobileSelfUId (ConsoleReturnMobileSelfUId), ConsoleSend_ResponseLogin (ConsolePlaylinkResponseLogin),
//     the connection confirm NotifyConnectPlayersExceedMax (int: the player count) and ConsoleLoadingEnd (true);
//     after the login response, the last ConsoleSend_SyncIsInMatch typed (a phone arriving learns a match runs);
//   - each HeartBeat is answered with a HeartBeat;
//   - everything else is typed on stdin. It never reports a purchase as paid by itself.
//
// Loopback only: it binds a loopback address and the broadcast address of its /8 (127.255.255.255), checks the
// bound addresses are loopback ones before it serves, refuses to start otherwise, and answers only loopback senders.
//
// Settings (environment variables):
//   CONSOLE_NAME      name in the discovery answer; default Console
//   CONSOLE_ADDRESS   loopback address to bind (TCP and UDP 4777); default 127.0.0.1
//   CONSOLE_PLAYERS   player count sent in the connection confirm (more than 4: the phone's too-many-players
//                     notice); default the number of phones connected
//   CONSOLE_LANGUAGE  the console's language, a language name (English, French, Simplified Chinese...); the login
//                     response names it and its language list holds it; default English
//   CONSOLE_HOTSPOT   "1"/"true": the uid message tells the phone the console's hotspot is open; default off
//
// stdin, one command a line:
//   send <MessageId name or number> [<body type> [<JSON of its fields>]]   to every connected phone; body type is
//        bool, int, float, string... or a type name of the script assembly (e.g. PL_MessageHelpOption); without
//        JSON the body is a new object of the type (its default value for a number)
//   quit
// stdout, one line per event, flushed:
//   listening <address>:4777 | discovery <from> | connected | disconnected | recv <id name> <body type> <JSON>
//   sent <id name> <body type> <JSON> | error <what>
// JSON of a body: its fields by name (see Json.cs); "null" for no body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using GallaNix;

namespace ConsoleStandIn
{
    static class Program
    {
        const int kPort = 4777;
        static readonly object s_Lock = new object();
        static readonly List<Phone> s_Phones = new List<Phone>();
        static object s_InMatch;

        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        static int Main()
        {
            IPAddress address;
            if (!IPAddress.TryParse(Setting("CONSOLE_ADDRESS", "127.0.0.1"), out address) || address.AddressFamily != AddressFamily.InterNetwork || !IPAddress.IsLoopback(address))
            {
                Print("error CONSOLE_ADDRESS must be an IPv4 loopback address (127.x.x.x)");
                return 2;
            }
            IPAddress broadcast = new IPAddress(new byte[] { address.GetAddressBytes()[0], 255, 255, 255 });

            Socket udpReply = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            Socket udpBroadcast = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            TcpListener listener = new TcpListener(address, kPort);
            try
            {
                udpReply.Bind(new IPEndPoint(address, kPort));
                udpBroadcast.Bind(new IPEndPoint(broadcast, kPort));
                listener.Start();
            }
            catch (SocketException e)
            {
                Print("error cannot bind port " + kPort + ": " + e.Message);
                return 3;
            }
            foreach (EndPoint bound in new[] { udpReply.LocalEndPoint, udpBroadcast.LocalEndPoint, listener.LocalEndpoint })
            {
                if (!IPAddress.IsLoopback(((IPEndPoint)bound).Address))
                {
                    Print("error bound to " + bound + ", not a loopback address: refused");
                    return 2;
                }
            }

            StartThread(() => AnswerDiscovery(udpBroadcast, udpReply));
            StartThread(() => AnswerDiscovery(udpReply, udpReply));
            StartThread(() => Accept(listener));
            Print("listening " + address + ":" + kPort);

            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit") break;
                if (line.Length == 0) continue;
                try { Command(line); }
                catch (Exception e) { Print("error " + e.Message.Replace('\n', ' ')); }
            }
            // Without stdin (end of input) it keeps serving until it is stopped.
            if (line == null) Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void StartThread(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        internal static void Print(string line)
        {
            lock (s_Lock)
            {
                System.Console.Out.WriteLine(line);
                System.Console.Out.Flush();
            }
        }

        #region Discovery
        static void AnswerDiscovery(Socket listen, Socket reply)
        {
            byte[] buffer = new byte[1500];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try { listen.ReceiveFrom(buffer, ref from); }
                catch (SocketException) { continue; }
                IPEndPoint sender = (IPEndPoint)from;
                if (!IPAddress.IsLoopback(sender.Address)) continue;
                Print("discovery " + sender);

                ConsoleSystemInfo info = new ConsoleSystemInfo();
                info.ConsoleSystemName = Setting("CONSOLE_NAME", "Console");
                MemoryStream stream = new MemoryStream();
                new BinaryFormatter().Serialize(stream, info);
                reply.SendTo(stream.ToArray(), sender);
            }
        }
        #endregion

        #region Connection
        static void Accept(TcpListener listener)
        {
            while (true)
            {
                Socket socket = listener.AcceptSocket();
                Phone phone;
                lock (s_Phones)
                {
                    int uid = 0;
                    while (s_Phones.Any(p => p.Uid == uid)) uid++;
                    phone = new Phone(socket, uid);
                    s_Phones.Add(phone);
                }
                Print("connected");
                StartThread(() => Serve(phone));
            }
        }

        static void Serve(Phone phone)
        {
            try
            {
                while (true)
                {
                    MessageHead head = phone.Receive();
                    if (head == null) break;
                    Print("recv " + IdName(head.m_MsgId) + " " + TypeName(head.m_MsgBody) + " " + Json.Write(head.m_MsgBody));
                    Handle(phone, head);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            lock (s_Phones) s_Phones.Remove(phone);
            phone.Close();
            Print("disconnected");
        }

        static void Handle(Phone phone, MessageHead head)
        {
            switch ((MessageId)head.m_MsgId)
            {
                case MessageId.HeartBeat:
                    phone.Send(MessageId.HeartBeat, new HeartBeatMessage());
                    break;
                case MessageId.MobileSend_RequestLogin:
                    Login(phone, head.m_MsgBody as MobilePlaylinkRequestLogin);
                    break;
            }
        }

        static void Login(Phone phone, MobilePlaylinkRequestLogin request)
        {
            if (request == null) return;
            PlaylinkPlayerInfo info = new PlaylinkPlayerInfo(phone.Uid);
            info.ActualName = request.PlayerName;
            info.mid = request.mid;
            if (request.PlayerAvatarIndex >= 0) info.PlaylinkTextureIndex = request.PlayerAvatarIndex;
            phone.Info = info;

            List<PlaylinkPlayerInfo> players;
            int connected;
            lock (s_Phones)
            {
                players = s_Phones.Where(p => p.Info != null).OrderBy(p => p.Uid).Select(p => p.Info).ToList();
                connected = s_Phones.Count;
            }
            PlaylinkPlayerInfo host = players[0];

            ConsoleReturnMobileSelfUId uid = new ConsoleReturnMobileSelfUId();
            uid.PlayerUid = phone.Uid;
            uid.IsOpenHotspot = "1" == Setting("CONSOLE_HOTSPOT", "0") || "true" == Setting("CONSOLE_HOTSPOT", "0").ToLowerInvariant();
            phone.Send(MessageId.ReturnMobileSelfUId, uid);

            string language = Setting("CONSOLE_LANGUAGE", "English");
            ConsolePlaylinkResponseLogin response = new ConsolePlaylinkResponseLogin();
            response.HostPlayerUid = host.Uid;
            response.HostPlayerName = host.ActualName;
            response.PlatformId = host.PlatformId;
            response.Language = 0;
            response.AllLocalizationLanguages = new SortedList<int, string>();
            response.AllLocalizationLanguages.Add(0, "UI_HELPOPTION_03_LAN_SWITCH_" + language.Replace(' ', '_').ToUpper());
            response.PlayerInfos = players;
            phone.Send(MessageId.ConsoleSend_ResponseLogin, response);
            if (s_InMatch != null) phone.Send(MessageId.ConsoleSend_SyncIsInMatch, s_InMatch);

            int count;
            if (!int.TryParse(Setting("CONSOLE_PLAYERS", ""), out count)) count = connected;
            phone.Send(MessageId.NotifyConnectPlayersExceedMax, count);
            phone.Send(MessageId.ConsoleLoadingEnd, true);
        }
        #endregion

        #region Commands
        static void Command(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (parts[0] != "send" || parts.Length < 2)
            {
                Print("error unknown command: " + line + " (send <id> [<body type> [<JSON>]] | quit)");
                return;
            }

            MessageId id;
            ushort number;
            if (ushort.TryParse(parts[1], out number)) id = (MessageId)number;
            else if (!Enum.TryParse(parts[1], true, out id) || !Enum.IsDefined(typeof(MessageId), id)) throw new ArgumentException("no MessageId " + parts[1]);

            object body = null;
            if (parts.Length >= 3)
            {
                Type type = FindType(parts[2]);
                if (type == null) throw new ArgumentException("no body type " + parts[2]);
                if (parts.Length == 4) body = Json.Read(parts[3], type);
                else body = type == typeof(string) ? string.Empty : Activator.CreateInstance(type, true);
            }

            if (id == MessageId.ConsoleSend_SyncIsInMatch) s_InMatch = body;
            List<Phone> phones;
            lock (s_Phones) phones = new List<Phone>(s_Phones);
            if (phones.Count == 0) throw new InvalidOperationException("no phone connected");
            foreach (Phone phone in phones) phone.Send(id, body);
        }

        static readonly Dictionary<string, Type> s_Aliases = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "byte", typeof(byte) }, { "sbyte", typeof(sbyte) }, { "short", typeof(short) },
            { "ushort", typeof(ushort) }, { "int", typeof(int) }, { "uint", typeof(uint) }, { "long", typeof(long) },
            { "ulong", typeof(ulong) }, { "float", typeof(float) }, { "double", typeof(double) }, { "string", typeof(string) },
            { "char", typeof(char) },
        };

        // A C# alias, a System type (Int32...), or a type of the script assembly or the stand-ins, by full name or name.
        static Type FindType(string name)
        {
            Type type;
            if (s_Aliases.TryGetValue(name, out type)) return type;
            type = typeof(object).Assembly.GetType("System." + name) ?? Type.GetType(name);
            if (type != null) return type;
            Assembly[] assemblies = { typeof(MessageHead).Assembly, typeof(UnityEngine.Vector3).Assembly, typeof(MySharedFunc.RingBuffer).Assembly };
            foreach (Assembly assembly in assemblies)
            {
                type = assembly.GetType(name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name);
                if (type != null) return type;
            }
            return null;
        }

        internal static string IdName(ushort id)
        {
            return Enum.IsDefined(typeof(MessageId), (int)id) ? ((MessageId)id).ToString() : id.ToString();
        }

        internal static string TypeName(object body)
        {
            return body == null ? "null" : body.GetType().Name;
        }
        #endregion
    }

    // One connected phone: its socket, the uid the console gives it and, once logged in, its player info.
    sealed class Phone
    {
        readonly Socket m_Socket;
        readonly NetworkStream m_Stream;
        readonly object m_SendLock = new object();
        uint m_MsgIndex;

        public Phone(Socket socket, int uid)
        {
            m_Socket = socket;
            m_Stream = new NetworkStream(socket);
            Uid = uid;
        }

        public int Uid { get; private set; }
        public PlaylinkPlayerInfo Info { get; set; }

        // The next message, or null when the phone closed the connection.
        public MessageHead Receive()
        {
            byte[] length = new byte[4];
            int got = 0;
            while (got < 4)
            {
                int n = m_Stream.Read(length, got, 4 - got);
                if (n == 0) return null;
                got += n;
            }
            int size = (length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3];
            byte[] data = new byte[size];
            m_Stream.ReadExactly(data, 0, size);
            return (MessageHead)new BinaryFormatter().Deserialize(new MemoryStream(data));
        }

        public void Send(MessageId id, object body)
        {
            MessageHead head = new MessageHead();
            head.m_MsgId = (ushort)id;
            head.m_MsgBody = body;
            lock (m_SendLock)
            {
                head.m_MsgIndex = m_MsgIndex++;
                MemoryStream stream = new MemoryStream();
                stream.Write(new byte[4], 0, 4);
                new BinaryFormatter().Serialize(stream, head);
                byte[] data = stream.ToArray();
                uint size = (uint)(data.Length - 4);
                data[0] = (byte)(size >> 24);
                data[1] = (byte)(size >> 16);
                data[2] = (byte)(size >> 8);
                data[3] = (byte)size;
                m_Socket.Send(data);
            }
            Program.Print("sent " + Program.IdName((ushort)id) + " " + Program.TypeName(body) + " " + Json.Write(body));
        }

        public void Close()
        {
            m_Socket.Close();
        }
    }
}
