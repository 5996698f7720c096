/*
 * Checks the match-setup screen by driving the phone and console processes side by side.
 * OpenMatchSetup taps through the Local play cards to reach the screen. Each test then sends a
 * SyncMatchSetupData payload from the console and waits for the phone's dump to show it. After
 * that it taps tiles, arrows or Next and checks what the console received. WaitForNth counts every
 * matching console line so far, so a later A press can be told apart from an earlier one.
 * WaitForInput holds the next tap until the previous input's waiting circle has gone.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    // Job 12: the match-setup screen opened from the custom-match card. The console's setup sync sets the rule tiles,
    // the score limit and the focused rule's description; a tap on a rule sends its index and the A press, the score
    // arrows the D-pad, Next the A press. The console's jump-in lock reaches the Jump-In tile.
    [Collection("Port4777")]
    public class MatchSetupTests
    {
        const string Screen = "SpawnManager/MatchSetup(Clone)";
        /// <summary>
        /// Ends in a slash so a tile name such as Stacking can be appended directly.
        /// </summary>
        const string Rules = Screen + "/Container/Houserules/";
        /// <summary>
        /// The JSON payload is appended after the trailing space.
        /// </summary>
        const string Sync = "send SyncMatchSetupData PL_MessageMatchSetup ";

        static MainMenuSession OpenMatchSetup()
        {
            var session = new MainMenuSession();
            session.Player.Send("wait 0.5");
            session.Choose("LocalPlay", "LocalPlay_CustomMatch(Clone)", MainMenuSession.Cards);
            session.Player.Send("wait 0.5");
            session.Choose("LocalPlay_CustomMatch", "MatchSetup(Clone)", "SpawnManager");
            session.Player.Send("wait 0.5");
            return session;
        }

        // The n-th console line (from 1) the predicate holds on.
        static void WaitForNth(ConsoleProcess console, Func<string, bool> predicate, int n)
        {
            // Fixed 15-second deadline, polled every 20 ms; the timeout message lists every
            // console line to show what did arrive.
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            // Counts over the whole log, so n = 2 passes only once a second matching line exists,
            // not on the first again.
            while (console.Lines.Count(predicate) < n)
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("console: fewer than " + n + " such lines:\n" + string.Join("\n", console.Lines));
                Thread.Sleep(20);
            }
        }

        static bool IsPress(string line, string button)
        {
            // Matches the exact compact JSON form "CurrentBtn":"A", with no space after the colon.
            return line.StartsWith("recv SimulationControllerInput ") && line.Contains("\"CurrentBtn\":\"" + button + "\"");
        }

        // The waiting circle of a tap that waits for the console has gone.
        static void WaitForInput(PlayerProcess player)
        {
            player.WaitFor(d => !d.Contains("WaitingCircle"), path: "MainMenu3DEmbeddedView(Clone)");
        }

        [Fact]
        public void TheConsoleSyncSetsTheTilesAndTapsSendTheRuleTheScoreAndNext()
        {
            using MainMenuSession session = OpenMatchSetup();
            PlayerProcess player = session.Player;
            ConsoleProcess console = session.Console;

            console.Send(Sync + "{\"IsJumpInLock\":false,\"CurrentScoreLimitData\":200,\"CurrentStackingData\":1,\"CurrentSevenZeroData\":0,"
                + "\"CurrentJumpInData\":0,\"CurrentForcePlayData\":0,\"CurrentWildDraw4Data\":0,\"CurrentDraw2MatchData\":0,\"CurrentSelectHouseRuleIndex\":1}");
            // Waiting for the 200 label confirms the sync has been applied before the tiles are
            // checked.
            string screen = player.WaitFor(d => d.Contains("Text label=\"200\""), path: Screen);
            Assert.Contains("Check", player.Dump(Rules + "Stacking"));
            Assert.DoesNotContain("Check", player.Dump(Rules + "ForcePlay"));
            Assert.DoesNotContain("Lock", player.Dump(Rules + "Jump-In"));
            // The payload selects rule index 1, and the 7-0 description is the one expected for
            // it.
            Assert.Contains("Label label=\"7-0: a 7 swaps hands", screen);

            player.Send("tap " + Rules + "ForcePlay");
            // Tapping ForcePlay sends its index, 3, before the A press.
            console.WaitFor(l => l.StartsWith("recv SyncMatchSetupData ") && l.Contains("\"CurrentSelectHouseRuleIndex\":3"));
            WaitForNth(console, l => IsPress(l, "A"), 1);
            Assert.Contains("Check", player.WaitFor(d => d.Contains("Check"), path: Rules + "ForcePlay"));
            Assert.Contains("Label label=\"Force play:", player.Dump(Screen + "/HouseruleDescription"));

            WaitForInput(player);
            player.Send("tap ScoreLimit/GeneralArrowSwitcher/Arrows/right");
            // The right arrow arrives as a D-pad X offset of 0.5, and the limit steps from 200 to
            // 300.
            console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentAxis\":\"Dpad\"") && l.Contains("\"CurrentAxisXOffset\":0.5"));
            Assert.Contains("Text label=\"300\"", player.Dump(Screen + "/Container/ScoreLimit"));

            WaitForInput(player);
            player.Send("tap CommonBtnGrid/Next");
            // Count 2, because the ForcePlay tap already produced the first A press.
            WaitForNth(console, l => IsPress(l, "A"), 2);
            Assert.DoesNotContain("Exception", player.Errors);
        }

        // A locked Jump-In tile takes no toggle; the console's unlock reaches the tile.
        [Fact]
        public void TheJumpInTileStaysLockedUntilTheConsoleUnlocksIt()
        {
            using MainMenuSession session = OpenMatchSetup();
            PlayerProcess player = session.Player;
            ConsoleProcess console = session.Console;
            // Shared by both syncs, so the lock flag is the only field that differs between them.
            const string Values = "\"CurrentScoreLimitData\":0,\"CurrentStackingData\":0,\"CurrentSevenZeroData\":0,\"CurrentJumpInData\":0,"
                + "\"CurrentForcePlayData\":0,\"CurrentWildDraw4Data\":0,\"CurrentDraw2MatchData\":0,\"CurrentSelectHouseRuleIndex\":2";

            console.Send(Sync + "{\"IsJumpInLock\":true," + Values + "}");
            player.WaitFor(d => d.Contains("Label label=\"Jump-In:"), path: Screen + "/HouseruleDescription");
            player.Send("tap " + Rules + "Jump-In");
            // Even the locked tile sends an A press; the half-second wait then lets the phone
            // settle before the tile is dumped.
            WaitForNth(console, l => IsPress(l, "A"), 1);
            player.Send("wait 0.5");
            string tile = player.Dump(Rules + "Jump-In");
            Assert.Contains("Lock", tile);
            Assert.DoesNotContain("Check", tile);

            console.Send(Sync + "{\"IsJumpInLock\":false," + Values + "}");
            // The tile is tapped only after Lock has left its dump.
            player.WaitFor(d => !d.Contains("Lock"), path: Rules + "Jump-In");
            player.Send("tap " + Rules + "Jump-In");
            Assert.Contains("Check", player.WaitFor(d => d.Contains("Check"), path: Rules + "Jump-In"));
        }
    }
}
