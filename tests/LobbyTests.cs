using Xunit;

namespace Tests
{
    // Job 15: the local lobby (the Multiplayers card, once the console has let it through) and the online lobby (a
    // card of the online menu), their seats filled from the console's lobby messages, ready and cancel sent to the
    // console; and a phone whose host is another player waiting for that host until it becomes host itself.
    [Collection("Port4777")]
    public class LobbyTests
    {
        const string Local = "SpawnManager/LocalLobby(Clone)/Seats";
        const string Online = "SpawnManager/OnlineLobby(Clone)/Seats";
        const string Buttons = "MainMenu3DEmbeddedView(Clone)/CommonBtnGrid";
        const string Waiting = "GlobalWaitingHostPopupView(Clone)";

        static string LocalPlayers(string players)
        {
            return "{\"IsHostInLocalLobby\":true,\"PlayersInLocalLobby\":[" + players + "]}";
        }

        static string LocalPlayer(int id, bool host, string name)
        {
            return "{\"PlayerId\":" + id + ",\"IsHost\":" + (host ? "true" : "false") + ",\"PlayerDisplayName\":\"" + name + "\"}";
        }

        [Fact]
        public void TheLocalLobbySeatsFillFromTheConsoleAndReadyReachesIt()
        {
            using var s = new MainMenuSession();
            s.Player.Send("wait 0.5"); // the cards settle before they take taps
            s.Player.Send("tap " + MainMenuSession.Cards + "/Multiplayers(Clone)");
            s.Player.Send("tap " + MainMenuSession.Cards + "/Multiplayers(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard ") && l.Contains("\"CurrentBtn\":\"A\""));
            s.Console.Send("send MainMenuCardPreValidate string \"Script_MainMenu_Multiplayers\"");
            s.Console.Send("send MenuGoValidateResult bool true");
            string seats = s.Player.WaitFor(d => d.Contains("LocalLobbyItem(Clone)"), path: Local);
            Assert.DoesNotContain("LobbyInfo", seats);

            s.Console.Send("send ConsoleSend_SyncPlayerInfo PlaylinkPlayerInfo {\"Uid\":1,\"ActualName\":\"Bob\",\"PlatformId\":\"client_1\",\"PlaylinkTexturePrefix\":\"playlink_icon_\",\"PlaylinkTextureIndex\":3}");
            s.Console.Send("send SelfJoinLocalLobby PL_MessageJoinLocalLobby " + LocalPlayers(LocalPlayer(0, true, "Ada")));
            s.Console.Send("send MemberJoinLocalLobby PL_MessageJoinLocalLobby " + LocalPlayers(LocalPlayer(0, true, "Ada") + "," + LocalPlayer(1, false, "Bob")));
            seats = s.Player.WaitFor(d => d.Contains("Name label=\"Bob\""), path: Local);
            Assert.Contains("Name label=\"Ada\"\n      Type label=\"Host\"\n    LobbyStatus label=\"Waiting\"\n    SelfGlow", seats);
            Assert.Contains("Name label=\"Bob\"\n    LobbyStatus label=\"Waiting\"", seats);
            Assert.Equal(2, seats.Split("LobbyStatus label=\"Invite a friend\"").Length - 1);

            // Next switches this player's ready state on the console; the console reports the other player's.
            s.Player.Send("tap " + Buttons + "/Next");
            s.Console.WaitFor(l => l == "recv MobileSend_SyncReadyStatus Boolean true");
            s.Console.Send("send ConsoleSend_SyncReadyStatus ConsoleSyncReadyStatus {\"PlayerUid\":1,\"ReadyStatus\":true}");
            seats = s.Player.WaitFor(d => d.Split("ReadyIcon").Length == 3, path: Local);
            Assert.DoesNotContain("label=\"Waiting\"", seats);
            s.Player.Send("tap " + Buttons + "/Next");
            s.Console.WaitFor(l => l == "recv MobileSend_SyncReadyStatus Boolean false");
            s.Player.WaitFor(d => d.Split("ReadyIcon").Length == 2, path: Local);

            // Bob leaves: his seat invites again. The host leaves: the lobby closes and the phone goes back with it.
            s.Console.Send("send PlayerLeaveLocalLobby PL_MessageLeaveLocalLobby {\"LeavePlayer\":" + LocalPlayer(1, false, "Bob") + "}");
            seats = s.Player.WaitFor(d => !d.Contains("Bob"), path: Local);
            Assert.Equal(3, seats.Split("LobbyStatus label=\"Invite a friend\"").Length - 1);
            s.Console.Send("send PlayerLeaveLocalLobby PL_MessageLeaveLocalLobby {\"LeavePlayer\":" + LocalPlayer(0, true, "Ada") + "}");
            s.Player.WaitFor(d => d.Contains("Multiplayers(Clone)"), path: MainMenuSession.Cards);
            Assert.DoesNotContain("LocalLobby", s.Player.Dump("SpawnManager"));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // The online lobby lists the console's players by their online names; one leaving empties that seat.
        [Fact]
        public void TheOnlineLobbyFollowsTheConsolesListAndAPlayerLeavingEmptiesTheSeat()
        {
            using var s = new MainMenuSession();
            s.Player.Send("wait 0.5"); // the cards settle before they take taps
            s.Choose("Online", "MultiPlayer_ClassicMatch(Clone)", MainMenuSession.Cards);
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
            s.Player.Send("tap " + MainMenuSession.Cards + "/MultiPlayer_ClassicMatch(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard ") && l.Contains("\"CurrentBtn\":\"A\""));
            s.Console.Send("send MenuGoValidateResult bool true");
            s.Player.WaitFor(d => d.Contains("LobbyItem(Clone)"), path: Online);

            string two = "{\"onlineId\":[\"ada-psn\",\"kim-psn\"],\"memberId\":[0,1],\"npId\":[null,null],\"playerName\":[\"Ada\",\"Kim\"]," +
                "\"isHost\":[true,false],\"isReady\":[false,true],\"isSelf\":[true,false],\"type\":[1,2],\"playlinkUid\":[0,-1],\"isCreate\":true}";
            string one = "{\"onlineId\":[\"ada-psn\"],\"memberId\":[0],\"npId\":[null],\"playerName\":[\"Ada\"]," +
                "\"isHost\":[true],\"isReady\":[false],\"isSelf\":[true],\"type\":[1],\"playlinkUid\":[0],\"isCreate\":true}";
            s.Console.Send("send InGame_ConsoleSend_JoinOnlineLobby ConsoleSelfJoinOnlineLobby " + two);
            string seats = s.Player.WaitFor(d => d.Contains("Name label=\"Kim\""), path: Online);
            Assert.Contains("Name label=\"Ada\"\n      Type label=\"Host\"\n    LobbyStatus label=\"Waiting\"", seats);
            Assert.Contains("Name label=\"Kim\"\n      ReadyIconFlag sprite=\"\"\n    LobbyStatus label=\"\"", seats);

            s.Console.Send("send InGame_ConsoleSend_UpdateOnlineLobby ConsoleSelfJoinOnlineLobby " + one);
            seats = s.Player.WaitFor(d => !d.Contains("Kim"), path: Online);
            Assert.Contains("Name label=\"Ada\"", seats);
            Assert.Equal(3, seats.Split("LobbyStatus label=\"Invite a friend\"").Length - 1);
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // The console names another player host: the phone waits for that host, readies up and changes its name
        // meanwhile; named host itself, the popups close and the new-host toast shows.
        [Fact]
        public void APhoneWaitsForAnotherHostUntilItBecomesHost()
        {
            using var s = new MainMenuSession();
            s.Console.Send("send SyncHostPlayerId int 1");
            string popup = s.Player.WaitFor(d => d.Contains("ReadyBtn"), path: Waiting);
            Assert.Contains("Title label=\"Waiting for the host\"", popup);
            Assert.Contains("Name label=\"Ada\"", popup);
            Assert.DoesNotContain("CancelReadyBtn", popup);

            s.Player.Send("tap " + Waiting + "/Background/ReadyBtn");
            s.Console.WaitFor(l => l == "recv MobileSend_SyncReadyStatus Boolean true");
            popup = s.Player.Dump(Waiting);
            Assert.Contains("CancelReadyBtn", popup);
            Assert.DoesNotContain("ReadyBtn sprite", popup.Replace("CancelReadyBtn", ""));
            s.Player.Send("tap " + Waiting + "/Background/CancelReadyBtn");
            s.Console.WaitFor(l => l == "recv MobileSend_SyncReadyStatus Boolean false");

            s.Player.Send("tap " + Waiting + "/Background/CustomizationBtn");
            s.Player.WaitFor(d => d.Contains("ChooseAvaChangeNamePopupView"), path: MainMenuSession.Views);
            s.Player.Send("type NameInput Zed");
            s.Player.Send("tap ChooseAvaChangeNamePopupView(Clone)/Background/DoneBtn");
            s.Console.WaitFor(l => l == "recv MobileSend_SyncPlayerName String \"Zed\"");

            // Named host while customising again: the waiting popup and the one it opened close.
            s.Player.Send("tap " + Waiting + "/Background/CustomizationBtn");
            s.Player.WaitFor(d => d.Contains("ChooseAvaChangeNamePopupView"), path: MainMenuSession.Views);
            s.Console.Send("send SyncHostPlayerId int 0");
            s.Player.WaitFor(d => !d.Contains("WaitingHostPopupView") && !d.Contains("ChooseAvaChangeNamePopupView"), path: MainMenuSession.Views);
            s.Player.WaitFor(d => d.Contains("Label label=\"Zed, the game has a new host.\""), path: "UIToastManager");
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }
    }
}
