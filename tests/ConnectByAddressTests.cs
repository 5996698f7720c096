using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using GallaNix;
using Xunit;

namespace Tests
{
    // Job 4: connect by a typed address, from the connection list's Advanced button through the help popup and the
    // address entry; a malformed address is refused; the address is offered again next time; an address nobody
    // answers leads to a search of the network and the console picker.
    [Collection("Port4777")]
    public class ConnectByAddressTests
    {
        /// <summary>
        /// With no dataPath the player keeps its default data path; giving two runs the same
        /// directory lets them share saved settings.
        /// </summary>
        internal static PlayerProcess StartPlayer(string dataPath = null)
        {
            var env = new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English" };
            if (dataPath != null) env["ENGINE_PERSISTENT_DATA_PATH"] = dataPath;
            return new PlayerProcess(env);
        }

        // Play (and the first run's tips), then the connection list's search to its end, then Advanced.
        internal static string OpenConnectionHelp(PlayerProcess player, bool firstRun = true)
        {
            player.WaitFor(d => d.Contains("PlayGameBtn"));
            player.Send("tap PlayGameBtn");
            // Pass false when the data path already holds an earlier run's state; then no tap is
            // sent for the tips.
            if (firstRun) player.Send("tap SingleConfirmBtn");
            // OkBtn or NoGameFound means the search has ended with a console listed or with none,
            // so Advanced is tapped on a settled list.
            player.WaitFor(d => d.Contains("OkBtn") || d.Contains("NoGameFound"), path: "ConnectionListEmbeddedView(Clone)");
            player.Send("tap AdvancedBtn");
            return player.Dump("ConnectionHelpPopupView(Clone)");
        }

        [Fact]
        public void TypedAddressConnectsAndIsOfferedAgainNextTime()
        {
            using var console = new ConsoleProcess();
            // A fresh directory per run keeps saved addresses from other runs out; the finally
            // block deletes it.
            string data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (PlayerProcess player = StartPlayer(data))
                {
                    string help = OpenConnectionHelp(player);
                    Assert.Contains("TitleLabel label=\"Can't find your console?\"", help);
                    // In a dump a child sits on an indented line under its parent, so the newline
                    // and spaces pin the label to this button.
                    Assert.Contains("HotspotButton sprite=\"\"\n    Label label=\"Connect through the console's hotspot\"", help);
                    Assert.Contains("EnterIpButton sprite=\"\"\n    Label label=\"Enter the IP address\"", help);

                    player.Send("tap EnterIpButton");
                    Assert.Contains("Label label=\"Enter the IP address\"", player.Dump("EnterIpPopupView(Clone)/IpInput"));
                    player.Send("type IpInput 127.0.0.1");
                    player.Send("tap EnterIpPopupView(Clone)/DoneButton");

                    // The first connect asks for the player info first, as the list does.
                    player.WaitFor(d => d.Contains("ChooseAvaChangeNamePopupView"), path: "UIManager/Views");
                    // While the name popup is up, no login has reached the console yet.
                    Assert.DoesNotContain("recv MobileSend_RequestLogin ", string.Join("\n", console.Lines));
                    player.Send("type NameInput Bo");
                    player.Send("tap ChooseAvaChangeNamePopupView(Clone)/Background/DoneBtn");
                    console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin ") && l.Contains("\"PlayerName\":\"Bo\""));
                    string screen = player.WaitFor(d => d.Contains("MainMenuView"), path: "UIManager/Views");
                    // After the login the main menu shows with neither the list nor any popup left
                    // over.
                    Assert.DoesNotContain("ConnectionListEmbeddedView", screen);
                    Assert.DoesNotContain("PopupView", screen);
                    Assert.DoesNotContain("Exception", player.Errors);
                }

                // The next run's address entry shows the saved address; Done on it connects again.
                using (PlayerProcess player = StartPlayer(data))
                {
                    OpenConnectionHelp(player, false);
                    player.Send("tap EnterIpButton");
                    // The second run's entry is prefilled from what the first run saved.
                    Assert.Contains("Label label=\"127.0.0.1\"", player.Dump("EnterIpPopupView(Clone)/IpInput"));
                    // The console process keeps the first run's lines, so the wait is for the
                    // login count to grow past this number.
                    int logins = console.Lines.FindAll(l => l.StartsWith("recv MobileSend_RequestLogin ")).Count;
                    player.Send("tap EnterIpPopupView(Clone)/DoneButton");
                    console.WaitFor(l => console.Lines.FindAll(x => x.StartsWith("recv MobileSend_RequestLogin ")).Count > logins);
                    player.WaitFor(d => d.Contains("MainMenuView"), path: "UIManager/Views");
                }
            }
            finally
            {
                // Runs even if an assertion fails, so no temp directory is left behind.
                if (Directory.Exists(data)) Directory.Delete(data, true);
            }
        }

        [Fact]
        public void MalformedAddressIsRefusedAndBackReturnsToTheHelp()
        {
            using PlayerProcess player = StartPlayer();
            OpenConnectionHelp(player);
            player.Send("tap EnterIpButton");

            // An out-of-range part, three parts, a host name, a port suffix and empty text; each
            // must leave the entry popup open without starting a connect.
            foreach (string bad in new[] { "127.0.0.256", "127.0.0", "localhost", "127.0.0.1:4777", "" })
            {
                player.Send("type IpInput " + bad);
                player.Send("tap EnterIpPopupView(Clone)/DoneButton");
                string views = player.Dump("UIManager/Views");
                Assert.Contains("EnterIpPopupView", views);
                Assert.DoesNotContain("ConnectingSystemPopupView", views);
            }

            // Back closes only the entry popup and leaves the help popup.
            player.Send("tap EnterIpPopupView(Clone)/BackButton");
            string back = player.Dump("UIManager/Views");
            Assert.DoesNotContain("EnterIpPopupView", back);
            Assert.Contains("ConnectionHelpPopupView", back);
            Assert.DoesNotContain("Exception", player.Errors);
        }

        // Answers the phone's next discovery datagram (the one after the console's first `seen` "discovery" lines) as
        // more consoles, each from its own loopback address.
        static void AnswerDiscoveryAs(ConsoleProcess console, int seen, params string[] names)
        {
            // Waits until the console has logged more than seen discovery lines; line number seen
            // (zero-based) is the next datagram, and the text after its prefix is parsed as the
            // sender's endpoint.
            console.WaitFor(l => console.Lines.Count(x => x.StartsWith("discovery ")) > seen);
            string from = console.Lines.Where(l => l.StartsWith("discovery ")).ElementAt(seen).Substring("discovery ".Length);
            for (int i = 0; i < names.Length; i++)
            {
                using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Each fake console binds 127.0.0.(2+i) on port 4777, so the phone gets each
                // answer from a different address: with three names, .2, .3 and .4.
                socket.Bind(new IPEndPoint(IPAddress.Parse("127.0.0." + (2 + i)), 4777));
                MemoryStream stream = new MemoryStream();
                // The answer is a ConsoleSystemInfo serialized with BinaryFormatter that carries
                // only the name.
                new BinaryFormatter().Serialize(stream, new ConsoleSystemInfo { ConsoleSystemName = names[i] });
                socket.SendTo(stream.ToArray(), IPEndPoint.Parse(from));
            }
        }

        // Nobody answers at the typed address: after the connect timeout the notice names it; its OK searches the
        // network, the picker pages through the consoles found three at a time, and the one picked is connected.
        [Fact]
        public void UnansweredAddressLeadsToTheSearchAndThePagedPicker()
        {
            // The one real console, named Den, which is the one that gets the login at the end.
            using var console = new ConsoleProcess(new Dictionary<string, string> { ["CONSOLE_NAME"] = "Den" });
            using PlayerProcess player = StartPlayer();
            OpenConnectionHelp(player);
            player.Send("tap EnterIpButton");
            player.Send("type IpInput 127.0.0.9");
            player.Send("tap EnterIpPopupView(Clone)/DoneButton");
            player.WaitFor(d => d.Contains("ChooseAvaChangeNamePopupView"), path: "UIManager/Views");
            player.Send("type NameInput Bo");
            player.Send("tap ChooseAvaChangeNamePopupView(Clone)/Background/DoneBtn");
            // The connecting popup names the typed address.
            Assert.Contains("ConnectTipsLabel label=\"Connecting to 127.0.0.9", player.Dump("ConnectingSystemPopupView(Clone)"));

            string notice = player.WaitFor(d => d.Contains("CommonPopupView"), path: "UIManager/Views");
            Assert.DoesNotContain("ConnectingSystemPopupView", notice);
            Assert.Contains("TitleLabel label=\"Unable to connect\"\n      MsgLabel label=\"127.0.0.9\"", notice);

            // Counting the discovery lines before OK makes AnswerDiscoveryAs answer the search
            // that OK starts, not an earlier one.
            int seen = console.Lines.Count(l => l.StartsWith("discovery "));
            player.Send("tap SingleConfirmBtn");
            Assert.Contains("SearchTipsLabel label=\"Searching", player.Dump("SearchPs4PopupView(Clone)"));
            // Three fakes plus Den make four consoles, one more than a page holds.
            AnswerDiscoveryAs(console, seen, "Cellar", "Attic", "Bedroom");

            string picker = player.WaitFor(d => d.Contains("SelectSystemPopupView"), path: "UIManager/Views");
            // The first page lists Attic, Bedroom and Cellar, with the first one selected; Den
            // falls to the next page.
            Assert.Contains("SystemButton0 sprite=\"\"\n      Label label=\"Attic\"\n      Selected sprite=\"\"", picker);
            Assert.Contains("SystemButton1 sprite=\"\"\n      Label label=\"Bedroom\"\n    SystemButton2", picker);
            Assert.Contains("SystemButton2 sprite=\"\"\n      Label label=\"Cellar\"\n    TurnLeftButton", picker);

            player.Send("tap TurnRightButton");
            string page2 = player.Dump("SelectSystemPopupView(Clone)");
            // The second page holds Den alone, so there is no SystemButton1.
            Assert.Contains("SystemButton0 sprite=\"\"\n    Label label=\"Den\"\n  TurnLeftButton", page2);
            Assert.DoesNotContain("SystemButton1", page2);

            player.Send("tap SystemButton0");
            // The tap moves the Selected mark under Den.
            Assert.Contains("Label label=\"Den\"\n    Selected", player.Dump("SelectSystemPopupView(Clone)"));
            player.Send("tap SelectSystemPopupView(Clone)/DoneButton");
            // Done connects to the picked console; the login reaching this process shows the pick
            // was Den.
            console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin "));
            player.WaitFor(d => d.Contains("MainMenuView"), path: "UIManager/Views");
        }
    }
}
