using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    // Job 32: a second phone (not the host) arriving while the console says a match runs is asked to join it and drops
    // in with its hand restored; a player kicked from a match sees the notice back in the menu, where the console sent
    // everyone; a match that ends while the join prompt is open leaves the phone in the menu.
    [Collection("Port4777")]
    public class DropInTests
    {
        const string Prompt = "CommonPopupView(Clone)";
        const string Seats = "\"PlayerInfos\":[{\"Position\":0,\"Type\":1,\"Uid\":0,\"Name\":\"Ada\"},{\"Position\":1,\"Type\":1,\"Uid\":1,\"Name\":\"Bo\"}]";

        // The host in the menu, the console in a match, then Bo logging in: the join prompt (Cancel on ConfirmBtn,
        // Confirm on CancelBtn).
        static PlayerProcess Arrive(MainMenuSession s)
        {
            s.Console.Send("send ConsoleSend_SyncIsInMatch ConsoleSyncIsInMatch {\"IsInMatch\":true,\"OnlineMode\":4}");
            var bo = new PlayerProcess(new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English" });
            MainMenuSession.LogIn(bo, "Bo");
            string prompt = bo.WaitFor(d => d.Contains("Join the game"), path: Prompt);
            Assert.Contains("Join the match in progress?", prompt);
            return bo;
        }

        static string Restore(string id, int turn)
        {
            return "send " + id + " ConsoleRestoreDropIn {\"TurnPlayerPosition\":" + turn + ",\"IndexOfGuids\":[75,9,52,100],\"IndexOfPileGuids\":[],"
                + "\"Playable\":[false,true,false,true],\"Color\":0,\"Position\":1,\"PartnerPlayerPosition\":255,\"PartnerPlayerIndexOfGuids\":[]," + Seats + "}";
        }

        [Fact]
        public void ANonHostArrivingWhileAMatchRunsJoinsItAndGetsItsHandBack()
        {
            using var s = new MainMenuSession();
            using var bo = Arrive(s);
            bo.Send("tap " + Prompt + "/Background/CancelBtn");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_DropInLoaded "));

            s.Console.Send(Restore("InGame_ConsoleSend_RestoreDropIn", 0));
            string hand = bo.WaitFor(d => MatchTests.Cards(d).Count == 4 && MatchTests.Cards(d).All(c => c.Depth > 0), path: MatchTests.Hand);
            Assert.Equal(new[] { "NOColor_wild", "blue_0", "red_5", "yellow_1" }, MatchTests.Cards(hand).Select(c => c.Face).OrderBy(f => f, System.StringComparer.Ordinal));
            Assert.Contains("Name label=\"Bo\"", bo.Dump("GameBackUI/MainPlayerInfo"));

            s.Console.Send(Restore("InGame_ConsoleSend_CompleteDropIn", 1));
            bo.WaitFor(d => d.Contains("DrawCard"), path: "GameBackUI");
        }

        // A body-less back-to-menu is ignored; the kick quits the match, and the console's back-to-menu takes the phone
        // through the loading scene to the main menu, where the notice is shown; its OK (the host's) presses A.
        [Fact]
        public void AKickedPlayerIsSentBackToTheMenuAndSeesTheNotice()
        {
            using var s = MatchTests.Enter();
            s.Console.Send("send NotifyBackMainMenu");
            s.Player.Send("wait 0.5");
            Assert.Contains("card_bottom_", s.Player.Dump(MatchTests.Hand));
            Assert.DoesNotContain("NullReferenceException", s.Player.Errors);

            s.Console.Send("send InGame_ConsoleSend_KickPlayer");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eQuit\"}"));
            s.Console.Send("send NotifyBackMainMenu string \"mainmenu\"");
            s.Player.WaitFor(d => d.Contains("BackToMenuLoading"));
            string notice = s.Player.WaitFor(d => d.Contains("Removed"), path: Prompt);
            Assert.Contains("You were removed from the game.", notice);
            Assert.Contains("LocalPlay(Clone)", s.Player.Dump(MainMenuSession.Cards));
            s.Player.Send("tap " + Prompt + "/Background/SingleConfirmBtn");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"A\""));
            s.Player.WaitFor(d => !d.Contains(Prompt), path: MainMenuSession.Views);
        }

        // The match over while the prompt is open: its Confirm only closes it, no game is loaded.
        [Fact]
        public void AMatchEndingWhileTheJoinPromptIsOpenLeavesThePhoneInTheMenu()
        {
            using var s = new MainMenuSession();
            using var bo = Arrive(s);
            s.Console.Send("send ConsoleSend_SyncIsInMatch ConsoleSyncIsInMatch {\"IsInMatch\":false,\"OnlineMode\":4}");
            bo.Send("wait 0.5");
            bo.Send("tap " + Prompt + "/Background/CancelBtn");
            bo.WaitFor(d => !d.Contains(Prompt), path: MainMenuSession.Views);
            bo.Send("wait 1");
            Assert.Contains("LocalPlay(Clone)", bo.Dump(MainMenuSession.Cards));
            Assert.DoesNotContain(s.Console.Lines, l => l.StartsWith("recv InGame_MobileSend_EnterGame "));
        }
    }
}
