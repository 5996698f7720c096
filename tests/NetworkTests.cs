using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using GallaNix;
using UnityEngine;
using UNOSave;
using Valdemex.Util;
using Xunit;

namespace Tests
{
    // The console stand-in (stubs/Console) run as a child process: its stdout lines read back, commands on its stdin.
    public sealed class ConsoleProcess : IDisposable
    {
        readonly Process m_Process;
        readonly List<string> m_Lines = new List<string>();

        public ConsoleProcess(IDictionary<string, string> env = null)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(DllPath());
            if (env != null) foreach (var kv in env) info.Environment[kv.Key] = kv.Value;
            m_Process = new Process { StartInfo = info };
            m_Process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_Lines) m_Lines.Add(e.Data); };
            m_Process.Start();
            m_Process.BeginOutputReadLine();
            WaitFor(l => l.StartsWith("listening "), 30);
        }

        // Console.dll beside the tests when the test project references stubs/Console, else where that project builds it.
        static string DllPath()
        {
            string beside = Path.Combine(AppContext.BaseDirectory, "Console.dll");
            if (File.Exists(Path.Combine(AppContext.BaseDirectory, "Console.runtimeconfig.json"))) return beside;
            DirectoryInfo framework = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
            return Path.Combine(framework.Parent.Parent.Parent.Parent.FullName, "stubs", "Console", "bin", framework.Parent.Name, framework.Name, "Console.dll");
        }

        public List<string> Lines { get { lock (m_Lines) return new List<string>(m_Lines); } }

        public void Send(string command)
        {
            m_Process.StandardInput.WriteLine(command);
            m_Process.StandardInput.Flush();
        }

        /// <summary>The first line (printed so far or within the timeout) that the predicate holds on.</summary>
        public string WaitFor(Func<string, bool> predicate, double timeoutSeconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                string line = Lines.FirstOrDefault(predicate);
                if (line != null) return line;
                if (DateTime.UtcNow > end || m_Process.HasExited)
                    throw new TimeoutException("console: no such line; printed:\n" + string.Join("\n", Lines));
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            try { if (!m_Process.HasExited) m_Process.Kill(true); m_Process.WaitForExit(); }
            catch (InvalidOperationException) { }
            m_Process.Dispose();
        }
    }

    // Jobs 2 and 3 underneath the screens: discovery, connect and login, heartbeats, and the error paths they rest on
    // (framing across TCP chunks, a lost console, the connect timeout, too many players). The phone's network
    // singletons run in-process on the engine stand-in; the console is the console stand-in or a raw socket.
    [Collection("Port4777")]
    public class NetworkTests : IDisposable
    {
        static readonly IPEndPoint s_ConsoleEnd = new IPEndPoint(IPAddress.Loopback, 4777);

        public NetworkTests()
        {
            // Loopback only: stop before anything is sent if the phone would broadcast off this machine.
            Type utils = typeof(PlayLink).Assembly.GetType("GallaNix.PlayLinkUtils");
            IPAddress local = (IPAddress)utils.GetMethod("GetLocalIPAddress").Invoke(null, null);
            IPAddress mask = (IPAddress)utils.GetMethod("GetLocalSubnetMask").Invoke(null, null);
            IPAddress broadcast = local.GetBroadcastAddress(mask);
            Assert.True(IPAddress.IsLoopback(local) && IPAddress.IsLoopback(broadcast), "discovery would broadcast to " + broadcast);

            // The singletons outlive EngineLoop.Reset: a fresh set per test. PlaylinkPlayerManager comes first, so it
            // makes NetworksManager itself: its login must still go out after NetworksManager knows it is connected.
            EngineLoop.Reset();
            foreach (Type t in new[] { typeof(MenuPlayLinkWrapper), typeof(PlaylinkPlayerManager), typeof(PlayLink), typeof(NetworksManager) })
                typeof(SimpleSingleton<>).MakeGenericType(t).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            RootScript.Attach();
            PlaylinkPlayerManager.Instance.Attach();
            MenuPlayLinkWrapper.Instance.Attach();
            PlayLink.Instance.Attach();
            NetworksManager.Instance.Attach();
        }

        public void Dispose()
        {
            // Disposes the singletons: PlayLink closes its sockets and joins its threads.
            EngineLoop.Reset();
        }

        static bool StepUntil(Func<bool> done, double realSeconds = 15)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(realSeconds);
            while (!done())
            {
                if (DateTime.UtcNow > end) return false;
                EngineLoop.Step();
                Thread.Sleep(2);
            }
            return true;
        }

        static void StepFor(float simulatedSeconds)
        {
            for (int i = 0; i < (int)(simulatedSeconds * 60); i++)
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }
        }

        static ConsoleSystemInfo ConsoleAt(IPEndPoint end)
        {
            ConsoleSystemInfo info = new ConsoleSystemInfo();
            info.ConsoleSystemName = "raw";
            info.ConsoleSystemIP = end;
            return info;
        }

        static byte[] Frame(MessageId id, object body)
        {
            MessageHead head = new MessageHead();
            head.m_MsgId = (ushort)id;
            head.m_MsgBody = body;
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, head);
            byte[] data = stream.ToArray();
            byte[] framed = new byte[data.Length + 4];
            framed[0] = (byte)(data.Length >> 24);
            framed[1] = (byte)(data.Length >> 16);
            framed[2] = (byte)(data.Length >> 8);
            framed[3] = (byte)data.Length;
            Array.Copy(data, 0, framed, 4, data.Length);
            return framed;
        }

        // Job 3: found by discovery, connected, logged in with the saved name and avatar; the uid kept, the confirm
        // and loading end received; heartbeats every 2 s keep an answering console connected.
        [Fact]
        public void DiscoveryFindsConsoleAndLoginGetsUidConfirmAndLoadingEnd()
        {
            using var console = new ConsoleProcess(new Dictionary<string, string> { { "CONSOLE_NAME", "Living Room" } });
            SaveData.Instance.SetValue(SaveDataKeys.PlayerEnterName, "Ada");
            SaveData.Instance.SetValue(SaveDataKeys.PlayerChosenAvatarIndex, 3);

            List<ConsoleSystemInfo> found = null;
            PlayLink.Instance.OnListPS4 += list => found = list;
            PlayLink.Instance.InitUdpSoket();
            Assert.True(StepUntil(() => found != null), "discovery never ended");
            ConsoleSystemInfo living = Assert.Single(found);
            Assert.Equal("Living Room", living.ConsoleSystemName);
            Assert.Equal(s_ConsoleEnd, living.ConsoleSystemIP);

            var received = new List<object>();
            NetworksManager.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsolegMsg_ConnectionConfirm, b => received.Add(b));
            NetworksManager.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_ConsoleFinishLoading, b => received.Add(b));
            bool disconnected = false;
            PlayLink.Instance.OnPS4Disconnected += () => disconnected = true;
            PlayLink.Instance.InitTcpSocket(living);
            Assert.True(StepUntil(() => received.Count == 2), "no confirm and loading end; console printed:\n" + string.Join("\n", console.Lines));

            string login = console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin "));
            Assert.StartsWith("recv MobileSend_RequestLogin MobilePlaylinkRequestLogin {\"PlayerName\":\"Ada\",\"PlayerAvatarIndex\":3,", login);
            Assert.Equal(0, NetworksManager.Instance.SelfUId);
            Assert.Equal(new object[] { 1, true }, received);

            int Heartbeats() { return console.Lines.Count(l => l.StartsWith("recv HeartBeat ")); }
            int before = Heartbeats();
            StepFor(40);
            Thread.Sleep(300);
            Assert.InRange(Heartbeats() - before, 19, 21);
            Assert.False(disconnected);
            Assert.True(NetworksManager.Instance.IsConnected);
        }

        // The length-prefixed framing holds when a message comes in pieces and when several come in one chunk.
        [Fact]
        public void FramingHoldsAcrossSplitAndJoinedChunks()
        {
            using var listener = new TcpListener(s_ConsoleEnd);
            listener.Start();
            var received = new List<object>();
            NetworksManager.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsolegMsg_ConnectionConfirm, b => received.Add(b));
            NetworksManager.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_ConsoleFinishLoading, b => received.Add(b));
            PlayLink.Instance.InitTcpSocket(ConsoleAt(s_ConsoleEnd));
            Socket console = null;
            Assert.True(StepUntil(() => (console ??= listener.Pending() ? listener.AcceptSocket() : null) != null && NetworksManager.Instance.IsConnected));
            console.NoDelay = true;

            ConsoleReturnMobileSelfUId uid = new ConsoleReturnMobileSelfUId();
            uid.PlayerUid = 2;
            byte[] first = Frame(MessageId.ReturnMobileSelfUId, uid);
            // Part of the length, the rest of it with the head's start, then the rest: nothing before the last piece.
            console.Send(first, 0, 2, SocketFlags.None);
            StepFor(0.2f);
            console.Send(first, 2, 5, SocketFlags.None);
            StepFor(0.2f);
            Assert.Equal(-1, NetworksManager.Instance.SelfUId);
            console.Send(first, 7, first.Length - 7, SocketFlags.None);
            Assert.True(StepUntil(() => NetworksManager.Instance.SelfUId == 2));

            // A body of a type no message holds is not built: that message is dropped, the next ones are handled.
            console.Send(Frame(MessageId.ConsoleLoadingEnd, new Version(1, 0)));
            console.Send(Frame(MessageId.NotifyConnectPlayersExceedMax, 3).Concat(Frame(MessageId.ConsoleLoadingEnd, true)).ToArray());
            Assert.True(StepUntil(() => received.Count == 2));
            StepFor(0.2f);
            Assert.Equal(new object[] { 3, true }, received);
            console.Close();
        }

        // A console that closes the connection is noticed at once; one that goes silent is noticed by the heartbeat
        // check (every 16 s: no data since the last check), so after more than 16 s and at most 32 s.
        [Fact]
        public void LostConsoleIsNoticed()
        {
            using var listener = new TcpListener(s_ConsoleEnd);
            listener.Start();
            bool lost = false;
            NetworksManager.Instance.OnDisconnected += () => lost = true;

            PlayLink.Instance.InitTcpSocket(ConsoleAt(s_ConsoleEnd));
            Socket closing = null;
            Assert.True(StepUntil(() => (closing ??= listener.Pending() ? listener.AcceptSocket() : null) != null && NetworksManager.Instance.IsConnected));
            closing.Close();
            Assert.True(StepUntil(() => lost, 5), "closed connection not noticed");
            Assert.False(NetworksManager.Instance.IsConnected);

            lost = false;
            PlayLink.Instance.InitTcpSocket(ConsoleAt(s_ConsoleEnd));
            Socket silent = null;
            Assert.True(StepUntil(() => (silent ??= listener.Pending() ? listener.AcceptSocket() : null) != null && NetworksManager.Instance.IsConnected));
            float connectedAt = Time.realtimeSinceStartup;
            Assert.True(StepUntil(() => lost, 30), "silent console not noticed");
            Assert.InRange(Time.realtimeSinceStartup - connectedAt, 16f, 33f);
            Assert.False(NetworksManager.Instance.IsConnected);
            silent.Close();
        }

        // Nobody answers the connect: after 5 s the timeout is reported (the screens show their error panel then).
        // A later attempt (e.g. the typed address again) connects and stays connected.
        [Fact]
        public void ConnectTimeoutIsReportedAndALaterAttemptConnects()
        {
            ConsoleSystemInfo timedOut = null;
            bool connected = false, lost = false;
            PlayLink.Instance.OnConnectPS4Timeout += ps4 => timedOut = ps4;
            PlayLink.Instance.OnConnectPS4 += () => connected = true;
            PlayLink.Instance.OnPS4Disconnected += () => lost = true;
            ConsoleSystemInfo nobody = ConsoleAt(s_ConsoleEnd);
            PlayLink.Instance.InitTcpSocket(nobody);
            StepFor(4.5f);
            Assert.Null(timedOut);
            StepFor(1f);
            Assert.Same(nobody, timedOut);
            Assert.False(connected);

            using var listener = new TcpListener(s_ConsoleEnd);
            listener.Start();
            PlayLink.Instance.InitTcpSocket(ConsoleAt(s_ConsoleEnd));
            Assert.True(StepUntil(() => connected));
            using Socket console = listener.AcceptSocket();
            StepFor(1f);
            Assert.False(lost);
            Assert.True(NetworksManager.Instance.IsConnected);
        }
    }
}
