using System.Linq;
using Xunit;

namespace Tests
{
    // Jobs 30 and 31, in a match entered as MatchTests does (the first match opens the rule book; Continue closes
    // it): a round's end with its quit prompt, the next round dealt, the match's results with their Quit; the pause
    // menu opened by the back key and by the console, for the host and for another player, its buttons sent.
    [Collection("Port4777")]
    public class PauseAndRoundTests
    {
        static MainMenuSession Enter()
        {
            var s = MatchTests.Enter();
            s.Player.WaitFor(d => d.Contains("ContinueBtn"), path: "H&OMenu(Clone)");
            s.Player.Send("tap ContinueBtn");
            s.Player.WaitFor(d => !d.Contains("H&OMenu(Clone)"));
            return s;
        }

        static int Sent(MainMenuSession s, string line)
        {
            return s.Console.Lines.Count(l => l.StartsWith("recv " + line));
        }

        // The quit prompts put Cancel on ConfirmBtn and Quit on CancelBtn (the results' own prompt: Yes, No).
        [Fact]
        public void ARoundEndsWithItsQuitPromptThenTheNextRoundIsDealtAndTheMatchEndsOnTheResults()
        {
            using var s = Enter();
            s.Console.Send("send InGame_ConsoleSend_EndRound bool false");
            s.Player.WaitFor(d => d.Contains("QuitButton"), path: "GameTopUI/LookUpToTV");
            s.Player.Send("tap LookUpToTV/QuitButton");
            s.Player.WaitFor(d => d.Contains("Quit the match and return to the menu?"), path: "CommonPopupView(Clone)");
            s.Player.Send("tap ConfirmBtn");
            s.Player.Send("key Escape");
            s.Player.WaitFor(d => d.Contains("CancelBtn"), path: "CommonPopupView(Clone)");
            s.Player.Send("tap CancelBtn");
            s.Console.WaitFor(l => l.StartsWith("recv SyncPlayerConfirmQuitMatch Int32 0"));
            Assert.Equal(1, Sent(s, "SyncPlayerConfirmQuitMatch "));

            s.Console.Send("send InGame_ConsoleSend_StartRound bool false");
            s.Console.Send("send InGame_ConsoleSend_Reorder ConsoleReorder {\"Position\":2,\"Cards\":[3,28,103],\"PartnerPlayerPosition\":255,"
                + "\"PartnerPlayerCards\":[],\"PlayerInfos\":[{\"Position\":2,\"Type\":1,\"Uid\":0,\"Name\":\"Ada\"}]}");
            string hand = s.Player.WaitFor(d => MatchTests.Cards(d).Count == 3 && MatchTests.Cards(d).All(c => c.Depth > 0), path: MatchTests.Hand);
            Assert.Equal(new[] { "NOColor_wild", "green_2", "red_2" }, MatchTests.Cards(hand).Select(c => c.Face).OrderBy(f => f, System.StringComparer.Ordinal));
            Assert.DoesNotContain("LookUpToTV", s.Player.Dump("GameTopUI"));

            s.Console.Send("send InGame_ConsoleSend_EndRound bool true");
            string results = s.Player.WaitFor(d => d.Contains("GameResultsTransitionView(Clone)"), path: MainMenuSession.Views);
            Assert.Contains("Name label=\"AI_1\"", results);
            Assert.Contains("Name label=\"Ada\"", results);
            s.Player.Send("tap QuitBtn");
            s.Player.WaitFor(d => d.Contains("ConfirmBtn"), path: "CommonPopupView(Clone)");
            s.Player.Send("tap ConfirmBtn");
            s.Console.WaitFor(l => Sent(s, "SyncPlayerConfirmQuitMatch ") == 2);
            s.Player.WaitFor(d => !d.Contains("GameResultsTransitionView(Clone)"), path: MainMenuSession.Views);
        }

        // The host's menu (back key) has Options, Restart and the local game's Quit and End; the console's answer to
        // the Restart sent closes it. Another player's menu (opened by the console) has neither Options nor Restart.
        [Fact]
        public void ThePauseMenuOpensForHostAndOtherPlayerAndItsRestartAndQuitReachTheConsole()
        {
            using var s = Enter();
            s.Player.Send("key Escape");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_ShowGameOption "));
            string menu = s.Player.WaitFor(d => d.Contains("HostView"), path: "PauseMenuView(Clone)");
            Assert.Contains("OptionsButton", menu);
            Assert.Contains("QuitButtons\n        QuitButton\n        EndButton", menu);
            s.Player.Send("wait 0.3");
            s.Player.Send("tap RestartButton");
            s.Player.WaitFor(d => d.Contains("Restart the match from the beginning?"), path: "CommonPopupView(Clone)");
            s.Player.Send("tap CancelBtn");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eRestart\"}"));
            s.Console.Send("send InGame_ConsoleSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eRestart\"}");
            s.Player.WaitFor(d => !d.Contains("PauseMenuView(Clone)"), path: "NewPauseMenuScene(Clone)");

            s.Console.Send("send SyncHostPlayerId int 1");
            s.Console.Send("send InGame_ConsoleSend_ShowGameOption ConsoleShowGameOption {}");
            menu = s.Player.WaitFor(d => d.Contains("NonHostView"), path: "PauseMenuView(Clone)");
            Assert.DoesNotContain("OptionsButton", menu);
            Assert.DoesNotContain("RestartButton", menu);
            s.Player.Send("wait 0.3");
            s.Player.Send("tap NonHostView/QuitButton");
            s.Player.WaitFor(d => d.Contains("CancelBtn"), path: "CommonPopupView(Clone)");
            s.Player.Send("tap CancelBtn");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eQuit\"}"));
            s.Player.WaitFor(d => !d.Contains("PauseMenuView(Clone)"), path: "NewPauseMenuScene(Clone)");
        }
    }
}
