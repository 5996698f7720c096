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
            Assert.DoesNotContain("MatchInfo", results);
            Assert.DoesNotContain("Score label", results);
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

        // The host's Options, answered by the console, open the help menu at its display settings (without the
        // language and card hint rows) in place of the pause menu; its Back hands the console a B press and brings
        // the pause menu back.
        [Fact]
        public void TheHostsOptionsOpenTheHelpMenuAtTheDisplaySettingsAndBackReturnsToThePauseMenu()
        {
            using var s = Enter();
            s.Player.Send("key Escape");
            s.Player.WaitFor(d => d.Contains("HostView"), path: "PauseMenuView(Clone)");
            s.Player.Send("wait 0.3");
            s.Player.Send("tap OptionsButton");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eOptions\"}"));
            s.Console.Send("send InGame_ConsoleSend_GameOptionHandle BothSideGameOptionHandle {\"Handle\":\"eOptions\"}");
            string options = s.Player.WaitFor(d => d.Contains("H&OMenu(Clone)"), path: "NewPauseMenuScene(Clone)/OptionsSub");
            Assert.Contains("Music", options);
            Assert.DoesNotContain("Language", options);
            Assert.DoesNotContain("PauseMenuView(Clone)", s.Player.Dump("NewPauseMenuScene(Clone)"));
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
            s.Player.Send("tap MainMenu3DEmbeddedView(Clone)/BackBtn");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"B\""));
            string menu = s.Player.WaitFor(d => d.Contains("HostView") && !d.Contains("OptionsSub"), path: "NewPauseMenuScene(Clone)");
            Assert.Contains("RestartButton", menu);
        }

        // The rule book button opens the selector; a book chosen opens over it and its Back returns to it, the back
        // key returns to the pause menu. The avatar and name chosen from the pause menu are sent to the console.
        [Fact]
        public void TheRuleBookSelectorOpensABookAndTheAvatarAndNameChosenReachTheConsole()
        {
            using var s = Enter();
            s.Player.Send("key Escape");
            s.Player.WaitFor(d => d.Contains("HostView"), path: "PauseMenuView(Clone)");
            s.Player.Send("wait 0.3");
            s.Player.Send("tap RuleBookButton");
            s.Player.WaitFor(d => d.Contains("HouseRuleBookBtn"), path: "RuleBookSelector(Clone)");
            s.Player.Send("tap HouseRuleBookBtn");
            s.Player.WaitFor(d => d.Contains("TitleLable label=\"House rules\""), path: "H&OMenu(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv MobileSend_TrackEvent ") && l.Contains("\"Target\":\"HouseRule\""));
            s.Player.Send("tap TutorialHouseRule/Content/BackBtn");
            s.Player.WaitFor(d => d.Contains("ClassicRuleBookBtn") && !d.Contains("H&OMenu(Clone)"));
            s.Player.Send("key Escape");
            s.Player.WaitFor(d => d.Contains("HostView") && !d.Contains("RuleBookSelector(Clone)"));

            const string Host = "NewPauseMenuScene(Clone)/PauseMenuView(Clone)/Bg/HostView/";
            s.Player.Send("wait 0.3");
            s.Player.Send("tap " + Host + "ChooseAvatarButton");
            s.Player.WaitFor(d => d.Contains("Avatar2"), path: "ChooseAvatarPopupView(Clone)");
            s.Player.Send("tap Avatars/Avatar2");
            s.Player.Send("tap ChooseAvatarPopupView(Clone)/Background/DoneBtn");
            s.Console.WaitFor(l => l.StartsWith("recv MobileSend_SyncPlayerAvatar Int32 2"));
            s.Player.Send("tap " + Host + "ChangeNameButton");
            s.Player.WaitFor(d => d.Contains("NameInput"), path: "EnterNamePopupView(Clone)");
            s.Player.Send("type EnterNamePopupView(Clone)/Background/NameInput Bob");
            s.Console.WaitFor(l => l.StartsWith("recv MobileSend_SyncPlayerName String \"Bob\""));
        }

        // The back key in the menu after a tutorial left while its rule book showed: the rule book went with the
        // game scene and takes the key no more.
        [Fact]
        public void TheBackKeyInTheMenuAfterATutorialLeftWithItsRuleBookOpenReachesNoGoneRuleBook()
        {
            using var s = MatchTests.Enter(card: "LocalPlay_PlayTutorial");
            s.Player.WaitFor(d => d.Contains("ContinueBtn"), path: "H&OMenu(Clone)");
            s.Console.Send("send NotifyBackMainMenu string \"mainmenu\"");
            s.Player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: MainMenuSession.Cards);
            s.Player.Send("key Escape");
            s.Player.Send("wait 0.5");
            Assert.DoesNotContain("HOMenuManager", s.Player.Errors);
        }
    }
}
