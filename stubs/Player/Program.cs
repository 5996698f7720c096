// Stand-in for the engine's player program: checks that the discovery broadcast stays on loopback, loads the
// boot scene, then runs frames paced in real time (one 1/60 s frame per 1/60 s of wall time, since the app talks
// to real sockets and uses timeouts). Commands are read from stdin on another thread, one a line, and applied
// between frames on the frame thread; each command's output ends with the line "> done" (see Commands.cs).
// The program ends on "quit", at the end of stdin, or when the app calls Application.Quit().
// Script exceptions are logged to stderr by the engine stand-in and the program goes on.
using System;
using System.Collections.Concurrent;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Net;
using System.Threading;
using GallaNix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EnginePlayer
{
    static class Program
    {
        // The engine stand-in's fixed frame step.
        const double FrameSeconds = 1.0 / 60.0;
        // Frames behind wall time beyond which the lag is dropped instead of caught up.
        const int MaxCatchUpFrames = 30;

        static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string>();
        static volatile bool s_InputClosed;

        static int Main(string[] args)
        {
            string why = BroadcastNotLoopback();
            if (why != null)
            {
                Console.Error.WriteLine("player: refusing to start: " + why);
                return 1;
            }

            Scenes.Register();
            SceneManager.LoadSceneNow(Scenes.Boot);
            Console.WriteLine("player: scene " + Scenes.Boot + " loaded");

            var reader = new Thread(ReadInput) { IsBackground = true, Name = "stdin" };
            reader.Start();

            var commands = new Commands();
            var clock = Stopwatch.StartNew();
            long frames = 0;
            while (true)
            {
                while (commands.Ready(clock.Elapsed.TotalSeconds) && s_Lines.TryDequeue(out string line))
                {
                    if (!commands.Run(line, clock.Elapsed.TotalSeconds)) Exit(0);
                    CheckQuit();
                }
                if (s_InputClosed && s_Lines.IsEmpty && commands.Ready(clock.Elapsed.TotalSeconds))
                {
                    Console.WriteLine("player: end of input, quitting");
                    Exit(0);
                }

                long due = (long)(clock.Elapsed.TotalSeconds / FrameSeconds);
                if (due - frames > MaxCatchUpFrames) frames = due - 1;
                if (frames >= due)
                {
                    Thread.Sleep(Math.Max(1, (int)(((frames + 1) * FrameSeconds - clock.Elapsed.TotalSeconds) * 1000)));
                    continue;
                }
                frames++;
                try { EngineLoop.Step(); }
                catch (Exception e) { Debug.LogException(e); }
                commands.FrameDone();
                CheckQuit();
            }
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) s_Lines.Enqueue(line);
            s_InputClosed = true;
        }

        static void CheckQuit()
        {
            if (!Application.HasQuit) return;
            Console.WriteLine("player: the application quit (Application.Quit)");
            Exit(0);
        }

        static void Exit(int code)
        {
            Console.Out.Flush();
            Console.Error.Flush();
            // The app's socket threads are foreground threads: end the process rather than wait for them.
            Environment.Exit(code);
        }

        // The app broadcasts discovery to its address (from the host name) with the Wi-Fi subnet mask (from the
        // Android bridge, i.e. the ENGINE_WIFI_* settings); both are read here by the app's own PlayLinkUtils.
        // Null when that broadcast address is on 127.0.0.0/8, else why not.
        static string BroadcastNotLoopback()
        {
            try
            {
                Type utils = typeof(IPAddressExtensions).Assembly.GetType("GallaNix.PlayLinkUtils", true);
                var ip = (IPAddress)utils.GetMethod("GetLocalIPAddress").Invoke(null, null);
                var mask = (IPAddress)utils.GetMethod("GetLocalSubnetMask").Invoke(null, null);
                if (ip == null) return "the host name " + Dns.GetHostName() + " has no IPv4 address";
                IPAddress broadcast = ip.GetBroadcastAddress(mask);
                if (broadcast.GetAddressBytes()[0] != 127)
                    return "the discovery broadcast address " + broadcast + " (address " + ip + " of host " + Dns.GetHostName() +
                        ", subnet mask " + mask + ") is not on loopback 127.0.0.0/8; make the host name resolve to 127.x.x.x" +
                        " and set ENGINE_WIFI_NETMASK to a mask of at least 255.0.0.0";
                Console.WriteLine("player: discovery broadcast address " + broadcast + " (loopback)");
                return null;
            }
            catch (Exception e)
            {
                return "the discovery broadcast address can't be worked out: " + (e.InnerException ?? e).Message;
            }
        }
    }
}
