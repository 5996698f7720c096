using System.Linq;
using Xunit;

namespace Tests
{
    // Job 33: the guided tutorial, chosen on Local play's Play-tutorial card and entered as MatchTests enters a match.
    // Each step the console sends shows its hint and lets only the step's cards be played; step 9 shows the card-score
    // popup, whose OK hands the console an A press and leaves the Continue button, which hands it a B press.
    [Collection("Port4777")]
    public class TutorialTests
    {
        [Fact]
        public void AStepShowsItsHintAndLetsOnlyItsCardsBePlayedAndStepNineShowsTheScorePopup()
        {
            using var s = MatchTests.Enter(card: "LocalPlay_PlayTutorial");
            // Step 1 allows the red 5 (card id 80) only, though the turn allows the wild as well.
            s.Console.Send("send InGame_ConsoleSend_TutorialPlayableCards PL_MessageTutorialStep {\"curStep\":1,\"delay\":0,\"choiceCards\":[80]}");
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":2,\"NextPosition\":3}");
            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eNone\",\"IndexOfGuids\":["
                + string.Join(",", MatchTests.Dealt) + "],\"Playable\":[false,true,false,true,false,false,false],\"LastPlayedCardColor\":0}");
            s.Player.WaitFor(d => d.Contains("Step_1\n    Label label=\"Play a card of the same colour or number.\""), path: "TutorialUIManager");
            s.Player.WaitFor(d => d.Contains("YourTurnLabel"), path: "GameTopUI");

            s.Player.Send("tap card_bottom_NOColor_wild");
            s.Player.Send("tap card_bottom_NOColor_wild");
            Assert.Contains("Step_1", s.Player.Dump("TutorialUIManager"));
            s.Player.Send("tap card_bottom_red_5");
            s.Player.Send("tap card_bottom_red_5");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard "));
            Assert.Equal(new[] { "recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":9}" },
                s.Console.Lines.Where(l => l.StartsWith("recv InGame_MobileSend_PlayCard ")));
            Assert.DoesNotContain("Step_", s.Player.Dump("TutorialUIManager"));

            s.Console.Send("send InGame_ConsoleSend_TutorialPlayableCards PL_MessageTutorialStep {\"curStep\":9,\"delay\":0,\"choiceCards\":[]}");
            s.Player.WaitFor(d => d.Contains("TutorialCardScorePopupView(Clone)"), path: MainMenuSession.Views);
            s.Player.Send("tap TutorialCardScorePopupView(Clone)/Background/CloseButton");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"A\""));
            s.Player.WaitFor(d => d.Contains("QuitButton\n    Label label=\"Continue\""), path: "GameTopUI/LookUpToTV");
            s.Player.Send("tap LookUpToTV/QuitButton");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"B\""));
        }
    }
}
