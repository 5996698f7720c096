using System.Collections.Generic;
using Xunit;

namespace Tests
{
    // Jobs 2, 3 and 5 on the phone's screens: the title's Play button, the connection tips, the console search and
    // list, the player-info popup on the first connect, and the connect and login that open the main menu page. The
    // player program is the phone, the console stand-in the console, both on loopback.
    [Collection("Port4777")]
    public class ConnectTests
    {
        const string List = "ConnectionListEmbeddedView(Clone)";
        const string Views = "UIManager/Views";
        const string Popup = "ChooseAvaChangeNamePopupView(Clone)";
        const string Done = Popup + "/Background/DoneBtn";

        static PlayerProcess StartPlayer(string wifi = "1")
        {
            return new PlayerProcess(new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English", ["ENGINE_WIFI_ENABLED"] = wifi });
        }

        static ConsoleProcess StartConsole(string players = "")
        {
            return new ConsoleProcess(new Dictionary<string, string> { ["CONSOLE_NAME"] = "Living room", ["CONSOLE_PLAYERS"] = players });
        }

        // Play, then OK on the tips popup shown the first time: the search starts.
        static void OpenConnectionList(PlayerProcess player)
        {
            player.WaitFor(d => d.Contains("PlayGameBtn"));
            player.Send("tap PlayGameBtn");
            Assert.Contains("TitleLabel label=\"Before you play\"", player.Dump("CommonPopupView(Clone)"));
            player.Send("tap SingleConfirmBtn");
        }

        // The list with its OK button (the rows of an earlier search stay, moved aside, while searching).
        static string WaitForList(PlayerProcess player)
        {
            return player.WaitFor(d => d.Contains("OkBtn") && d.Contains("PSName"), path: List);
        }

        // OK on the listed console; the first time the player-info popup asks for a name.
        static void ChooseConsole(PlayerProcess player, string name)
        {
            Assert.Contains("PSName label=\"Living room\"", WaitForList(player));
            player.Send("tap OkBtn");
            player.WaitFor(d => d.Contains(Popup), path: Views);
            player.Send("type NameInput " + name);
            player.Send("tap " + Done);
        }

        // Job 2: nothing answers (no-game tip), the console starts, search again: it is listed by its name.
        [Fact]
        public void TheSearchListsTheConsoleByNameAndSaysSoWhenNoneAnswers()
        {
            using PlayerProcess player = StartPlayer();
            OpenConnectionList(player);
            string list = player.WaitFor(d => d.Contains("NoGameFound"), path: List);
            Assert.Contains("NoGameFound label=\"No console found.\"", list);
            Assert.DoesNotContain("ConnectionListCell", list);

            using ConsoleProcess console = StartConsole();
            player.Send("tap RightRefreshBtn");
            list = WaitForList(player);
            Assert.Contains("PSName label=\"Living room\"", list);
            Assert.DoesNotContain("NoGameFound", list);
            console.WaitFor(l => l.StartsWith("discovery 127."));
            Assert.DoesNotContain("Exception", player.Errors);
        }

        [Fact]
        public void WithoutWifiThePhoneShowsTheNoWifiTipInsteadOfSearching()
        {
            using PlayerProcess player = StartPlayer(wifi: "0");
            OpenConnectionList(player);
            string list = player.Dump(List);
            Assert.Contains("NoWifi label=\"No Wi-Fi connection.\"", list);
            Assert.DoesNotContain("SearchingSystemLabel", list);
        }

        // Job 3: the chosen console gets the login with the saved name; with its uid the phone (the host) sends its
        // enter-title-screen message, loads MainScene and the main menu page replaces the title screen.
        [Fact]
        public void ChoosingTheConsoleLogsInAndOpensTheMainMenuPage()
        {
            using ConsoleProcess console = StartConsole();
            using PlayerProcess player = StartPlayer();
            OpenConnectionList(player);
            ChooseConsole(player, "Ada");

            string views = player.WaitFor(d => d.Contains("MainMenuView") && !d.Contains("TitleScreenView"), path: Views);
            Assert.Contains("TopBarEmbeddedView(Clone)", views);
            Assert.Contains("MainMenu3DEmbeddedView(Clone)", views);
            Assert.Contains("\nMenuManager\n", player.Dump());
            Assert.StartsWith("recv MobileSend_RequestLogin MobilePlaylinkRequestLogin {\"PlayerName\":\"Ada\",",
                console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin ")));
            console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_EnterTitleScreen MobileEnterTitleScreen "));
            console.WaitFor(l => l.StartsWith("recv HeartBeat "));
            Assert.DoesNotContain("Exception", player.Errors);
        }

        [Fact]
        public void AConfirmOfMoreThanFourPlayersShowsTheNoticeInsteadOfTheMenu()
        {
            using ConsoleProcess console = StartConsole(players: "5");
            using PlayerProcess player = StartPlayer();
            OpenConnectionList(player);
            ChooseConsole(player, "Ada");

            string notice = player.WaitFor(d => d.Contains("CommonPopupView"), path: Views);
            Assert.Contains("TitleLabel label=\"Unable to connect\"", notice);
            Assert.Contains("MsgLabel label=\"Too many controllers are connected.\"", notice);
            console.WaitFor(l => l == "recv NotifyConnectPlayersExceedMax Boolean true");
            player.Send("tap SingleConfirmBtn");
            Assert.DoesNotContain("MainMenuView", player.Dump(Views));
            Assert.DoesNotContain("InGame_MobileSend_EnterTitleScreen", string.Join("\n", console.Lines));
        }

        [Fact]
        public void AConsoleGoneBeforeTheConnectShowsTheErrorPanelAfterTheTimeout()
        {
            using PlayerProcess player = StartPlayer();
            using (ConsoleProcess console = StartConsole())
            {
                OpenConnectionList(player);
                WaitForList(player);
            }
            ChooseConsole(player, "Ada");

            Assert.Contains("ConnectingSystemLabel label=\"Connecting to Living room", player.Dump(List));
            string list = player.WaitFor(d => d.Contains("ConnectedError"), path: List);
            Assert.Contains("ConnectedError label=\"Unable to connect\"", list);
            Assert.Contains("RightRefreshBtn", list);
        }

        // Job 5: the first choice of a console asks for avatar and name. A filtered name is cleared and the popup
        // stays; Cancel searches again without saving; OK saves name and avatar and connects, and the login (which
        // reads the saved name and avatar) brings them to the console.
        [Fact]
        public void FirstConnectRefusesAFilteredNameAndSendsTheSavedNameAndAvatar()
        {
            using ConsoleProcess console = StartConsole();
            using PlayerProcess player = StartPlayer();
            OpenConnectionList(player);
            ChooseConsole(player, "Killer99");

            Assert.Contains("MsgLabel label=\"This name is not allowed.\"", player.Dump("CommonPopupView(Clone)"));
            player.Send("tap SingleConfirmBtn");
            string popup = player.Dump(Popup);
            Assert.Contains("NameInput sprite=\"\" input=\"\"\n      Label label=\"Enter your name\"", popup);
            Assert.DoesNotContain("connected", console.Lines);

            player.Send("tap " + Popup + "/Background/CloseBtn");
            string views = player.Dump(Views);
            Assert.DoesNotContain(Popup, views);
            Assert.Contains("SearchingSystemLabel", views);

            WaitForList(player);
            player.Send("tap OkBtn");
            player.WaitFor(d => d.Contains(Popup), path: Views);
            player.Send("type NameInput Ada Lovelace");
            player.Send("tap ChooseAvatarItem(Clone)");
            Assert.Contains("ChosenAvatar sprite=\"playlink_icon_0\"", player.Dump(Popup));
            player.Send("tap " + Done);

            string login = console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin "));
            Assert.StartsWith("recv MobileSend_RequestLogin MobilePlaylinkRequestLogin {\"PlayerName\":\"Ada Lovelace\",\"PlayerAvatarIndex\":0,", login);
            Assert.Single(console.Lines, l => l.StartsWith("recv MobileSend_RequestLogin "));
            Assert.DoesNotContain("Exception", player.Errors);
        }

        // Done without typing a name saves none: the placeholder does not reach the console as the player's name.
        [Fact]
        public void DoneWithoutANameDoesNotSendThePlaceholderAsTheName()
        {
            using ConsoleProcess console = StartConsole();
            using PlayerProcess player = StartPlayer();
            OpenConnectionList(player);
            WaitForList(player);
            player.Send("tap OkBtn");
            player.WaitFor(d => d.Contains(Popup), path: Views);
            player.Send("tap " + Done);

            string login = console.WaitFor(l => l.StartsWith("recv MobileSend_RequestLogin "));
            Assert.DoesNotContain("Enter your name", login);
        }
    }
}
