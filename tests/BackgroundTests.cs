using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GallaNix;
using UnityEngine;
using Valdemex.Util;
using Xunit;

namespace Tests
{
    // Job 37: the app sent to the background and back. The phone tells the console whether it is active, and a
    // phone away for longer than the connection's away timeout (25 s) drops the connection when it comes back.
    [Collection("Port4777")]
    public class BackgroundTests
    {
        [Fact]
        public void PauseAndResumeReachTheConsole()
        {
            using var session = new MainMenuSession();
            session.Player.Send("pause");
            session.Console.WaitFor(l => l == "recv MobileSend_GameActiveChange Boolean false");
            session.Player.Send("resume");
            session.Console.WaitFor(l => l == "recv MobileSend_GameActiveChange Boolean true");
            Assert.Contains("LocalPlay(Clone)", session.Player.Dump(MainMenuSession.Cards));
        }

        // In-process on simulated time: the clock goes on while the app is paused, so the away time is stepped.
        [Fact]
        public void ComingBackAfterMoreThanTheAwayTimeoutDropsTheConnection()
        {
            EngineLoop.Reset();
            foreach (Type t in new[] { typeof(MenuPlayLinkWrapper), typeof(PlaylinkPlayerManager), typeof(PlayLink), typeof(NetworksManager) })
                typeof(SimpleSingleton<>).MakeGenericType(t).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            RootScript.Attach();
            PlayLink.Instance.Attach();
            NetworksManager.Instance.Attach();
            new GameObject("PlaylinkGameActiveManager").AddComponent<PlaylinkGameActiveManager>();
            bool lost = false;
            NetworksManager.Instance.OnDisconnected += () => lost = true;

            using var listener = new TcpListener(IPAddress.Loopback, 4777);
            listener.Start();
            ConsoleSystemInfo console = new ConsoleSystemInfo();
            console.ConsoleSystemIP = new IPEndPoint(IPAddress.Loopback, 4777);
            PlayLink.Instance.InitTcpSocket(console);
            using Socket accepted = listener.AcceptSocket();
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!NetworksManager.Instance.IsConnected && DateTime.UtcNow < end) { EngineLoop.Step(); Thread.Sleep(2); }
            Assert.True(NetworksManager.Instance.IsConnected);

            void Away(float seconds)
            {
                EngineLoop.SetPaused(true);
                EngineLoop.Run(seconds);
                EngineLoop.SetPaused(false);
                for (int i = 0; i < 30; i++) { EngineLoop.Step(); Thread.Sleep(2); }
            }
            Away(20f);
            Assert.False(lost);
            Away(26f);
            Assert.True(lost);
            Assert.False(NetworksManager.Instance.IsConnected);
            EngineLoop.Reset();
        }
    }
}
