/*
 * Drives the player and the console through a shared MainMenuSession, tapping top-bar and menu
 * items by object path and checking both the console's received lines and the player's dumped
 * object tree. Each step sends from one side and then waits for the reaction on the other, so a
 * wait must come before any assertion that depends on it. The Port4777 collection keeps these
 * tests from running alongside other tests in that collection. Every test but the last ends by
 * checking that the player logged no exception.
 */
using Xunit;

namespace Tests
{
    // Job 9: the main menu's top bar; the player card opens when the console answers the LeftShoulder press with
    // ShowPlayerCard, and the contact popup from the mail icon. Job 16: "look at the TV" for the news page and the
    // Leaderboards card, its close button once the console has opened the page, closed from either side.
    [Collection("Port4777")]
    public class TopBarTests
    {
        const string Bar = "TopBarEmbeddedView(Clone)";
        const string LookUp = "MainMenu3DEmbeddedView(Clone)/LookUpToTV";
        /// <summary>
        /// This is the player card sent with ShowPlayerCard, and the asserted labels come from it:
        /// Level 14, MatchWinCount 12, TitleProgression 0.456 shown as 45, and FavorHouseRule
        /// PC_TITLE_CLASSIC shown as Classic.
        /// </summary>
        const string Card = "{\"playerUID\":0,\"onlineId\":\"\",\"displayName\":\"Ada\",\"playerPos\":0,\"playerType\":0," +
            "\"TitlePicURL\":\"\",\"XPRequirement\":1000,\"playerCardData\":{\"TitleProgression\":0.456,\"ClassicProgression\":0.5," +
            "\"SocialProgression\":0.1,\"FunProgression\":0,\"MatchWinCount\":12,\"LifeTimeScore\":3456,\"JokerCount\":3," +
            "\"IsUnoMaster\":false,\"LevelProgression\":500,\"PlayerName\":\"Ada\",\"Level\":14,\"FavorHouseRule\":\"PC_TITLE_CLASSIC\"," +
            "\"TitleName\":\"\",\"ProfileId\":\"\"}}";

        /// <summary>
        /// True while a WaitingCircle appears anywhere in the dump of the 3D menu view, which is
        /// where the tests expect the press-and-wait indicator.
        /// </summary>
        static bool Waiting(MainMenuSession s)
        {
            return s.Player.Dump("MainMenu3DEmbeddedView(Clone)").Contains("WaitingCircle");
        }

        [Fact]
        public void ThePlayerCardOpensFromTheConsolesAnswerAndTheContactPopupFromTheMailIcon()
        {
            using var s = new MainMenuSession();
            // At start the bar has no Friends entry.
            Assert.DoesNotContain("Friends", s.Player.Dump(Bar));

            // The console answering the press with an acknowledgement (the card is off) ends the wait with no card.
            s.Player.Send("tap " + Bar + "/PlayerCard");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"LeftShoulder\""));
            // The tap alone must show the waiting circle, and only the console's answer clears it.
            Assert.True(Waiting(s));
            s.Console.Send("send SyncResponse PL_MessageConsoleResponse {\"CurrentAck\":1}");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
            Assert.DoesNotContain("PlayerCardPopupView", s.Player.Dump(MainMenuSession.Views));

            // The card is sent right after the second tap, without waiting for its LeftShoulder
            // line, because the ShowPlayerCard message is what opens the card.
            s.Player.Send("tap " + Bar + "/PlayerCard");
            s.Console.Send("send ShowPlayerCard PL_MessagePlayerCardPopup " + Card);
            string card = s.Player.WaitFor(d => d.Contains("CloseButton"), path: "PlayerCardPopupView(Clone)");
            Assert.Contains("LabelName label=\"Ada\"", card);
            Assert.Contains("IconLevel_20 sprite=\"\"\n        Label label=\"14\"", card);
            // A progression of 0.456 is expected to show as 45, so the fraction is dropped rather
            // than rounded up to 46.
            Assert.Contains("LabelTotal label=\"45\"", card);
            Assert.Contains("LabelWins label=\"12\"", card);
            Assert.Contains("LabelHouseRule label=\"Classic\"", card);
            // Receiving the card also ends the wait.
            Assert.False(Waiting(s));
            s.Player.Send("tap PlayerCardPopupView(Clone)/Background/ButtonPanel/CloseButton");
            // Closing the card tells the console ShowPlayerCard with false.
            s.Console.WaitFor(l => l == "recv ShowPlayerCard Boolean false");
            s.Player.WaitFor(d => !d.Contains("PlayerCardPopupView"), path: MainMenuSession.Views);

            // The contact popup needs no console message to open or to close.
            s.Player.Send("tap " + Bar + "/EmailInfoButton");
            string contact = s.Player.WaitFor(d => d.Contains("ContactBtn"), path: "ContactInformationPopupView(Clone)");
            Assert.Contains("Label label=\"Contact support\"", contact);
            s.Player.Send("tap ContactInformationPopupView(Clone)/Background/ConfirmBtn");
            s.Player.WaitFor(d => !d.Contains("ContactInformationPopupView"), path: MainMenuSession.Views);
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        [Fact]
        public void TheNewsPromptShowsItsCloseButtonOnceTheConsoleOpenedThePageAndClosesFromEitherSide()
        {
            using var s = new MainMenuSession();
            s.Player.Send("tap " + Bar + "/News");
            s.Console.WaitFor(l => l.StartsWith("recv SyncNewsOperation ") && l.Contains("\"IsOpenNewsPage\":true"));
            string prompt = s.Player.Dump(LookUp);
            Assert.Contains("MessageLabel label=\"Look at the TV.\"", prompt);
            // The close button stays hidden until the console reports that its page has opened.
            Assert.DoesNotContain("CloseNewsPageButton", prompt);

            s.Console.Send("send SyncConsoleOpenNewsPageFinished");
            s.Player.WaitFor(d => d.Contains("CloseNewsPageButton"), path: LookUp);
            s.Player.Send("tap " + LookUp + "/CloseNewsPageButton");
            s.Console.WaitFor(l => l.StartsWith("recv SyncNewsOperation ") && l.Contains("\"IsOpenNewsPage\":false"));
            // Closing from the player removes the prompt and leaves no waiting circle behind.
            Assert.DoesNotContain("LookUpToTV", s.Player.Dump("MainMenu3DEmbeddedView(Clone)"));
            Assert.False(Waiting(s));

            // Closed on the console: its close-news message hides the prompt.
            s.Player.Send("tap " + Bar + "/News");
            // The prompt must be showing before the console closes it, so the test checks a real
            // hide and not a prompt that never appeared.
            s.Player.WaitFor(d => d.Contains("LookUpToTV"), path: "MainMenu3DEmbeddedView(Clone)");
            s.Console.Send("send SyncNewsOperation PL_MessageSyncNewsOperation {\"IsOpenNewsPage\":false}");
            s.Player.WaitFor(d => !d.Contains("LookUpToTV"), path: "MainMenu3DEmbeddedView(Clone)");
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        [Fact]
        public void TheLeaderboardPromptClosesBackToTheMenuCards()
        {
            using var s = new MainMenuSession();
            // The cards have gone (Back shows) before the console opens its leaderboard.
            s.Choose("Leaderboards", "BackBtn", "MainMenu3DEmbeddedView(Clone)");
            s.Console.Send("send SyncConsoleOpenLeaderboardFinished");
            s.Player.WaitFor(d => d.Contains("CloseLeaderboardButton"), path: LookUp);
            s.Player.Send("tap " + LookUp + "/CloseLeaderboardButton");
            // The player's close reaches the console as SyncLeaderboardOperation with both
            // arguments null.
            s.Console.WaitFor(l => l == "recv SyncLeaderboardOperation null null");
            // Waiting for Next with no circle means the menu's buttons are back before the checks
            // run.
            string menu = s.Player.WaitFor(d => d.Contains("Next") && !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
            Assert.DoesNotContain("LookUpToTV", menu);
            Assert.DoesNotContain("BackBtn", menu);
            Assert.Contains("Leaderboards(Clone)", s.Player.Dump(MainMenuSession.Cards));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // Back leaves the leaderboard with its prompt; the console's close afterwards leaves the cards taking taps.
        [Fact]
        public void BackFromTheLeaderboardLeavesTheMenuTakingTaps()
        {
            using var s = new MainMenuSession();
            s.Choose("Leaderboards", "BackBtn", "MainMenu3DEmbeddedView(Clone)");
            // Back is tapped only after the waiting circle has gone.
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
            s.Player.Send("tap MainMenu3DEmbeddedView(Clone)/BackBtn");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput") && l.Contains("\"CurrentBtn\":\"B\""));
            s.Player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: MainMenuSession.Cards);
            // The cards have risen into the fan when the console closes its leaderboard.
            s.Player.Send("wait 1");
            // This is sent with no arguments, unlike the two-null form the player sends in the
            // previous test.
            s.Console.Send("send SyncLeaderboardOperation");
            s.Player.Send("wait 1");
            // The late close must not bring the prompt back, and the LocalPlay card must still
            // send its click with index 0.
            Assert.DoesNotContain("LookUpToTV", s.Player.Dump("MainMenu3DEmbeddedView(Clone)"));
            s.Player.Send("tap " + MainMenuSession.Cards + "/LocalPlay(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard PL_MessageMainMenuCard {\"CurrentSelectCardIndex\":0,"));
        }
    }
}
