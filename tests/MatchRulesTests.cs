/*
 * Each test plays the console's side of a match by sending its messages, then reads the phone's
 * side from dumped object trees and from the console's received lines. Every test starts from
 * Enter, which reuses MatchTests.Enter and waits for the end of the deal, so turn messages never
 * reach a hand that is still being dealt. Count checks how many times a message was sent, which
 * proves that the phone sent nothing at all or sent only once. Faces reduces a hand dump to a
 * comma-joined string of card faces, so one equality checks both the cards and their order.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    // Jobs 23 to 29: the special turns of a match entered as MatchTests does, each run by the console's messages: a
    // draw four challenged and a draw two stacked, the last-card call and its challenge, a jump-in, a seven's swap,
    // a theme card's page and escape choice, turns, skips, reverses, penalties and the hurry-up timer, and the
    // partner's hand in two against two. With them the branches they rest on: a choice the console closes itself
    // sends nothing, an empty hand still puts its skip and reverse icons away.
    [Collection("Port4777")]
    public class MatchRulesTests
    {
        /// <summary>
        /// The phone's own hand as MatchTests locates it; most waits below read this subtree only.
        /// </summary>
        const string Hand = MatchTests.Hand;
        /// <summary>
        /// The whole table, which also holds the other seats' hands and the penalty counters.
        /// </summary>
        const string Game = "GameScene/GameManager";

        // A match entered as MatchTests does, once the deal is over (its end shows the direction arrow).
        static MainMenuSession Enter(string rules = "{\"IsCanShowCardHint\":true}")
        {
            // An empty JSON string is not a default here: rules always carries at least
            // IsCanShowCardHint, and the theme test adds its own fields.
            MainMenuSession s = MatchTests.Enter(rules);
            s.Player.WaitFor(d => d.Contains("Arrows_01(Clone)"), path: "TurnDirectionArrow");
            return s;
        }

        static int Count(MainMenuSession s, string sent)
        {
            // Every recv line the console has logged so far with this prefix counts, so callers
            // must let the phone settle first if they want to prove that nothing was sent.
            return s.Console.Lines.Count(l => l.StartsWith("recv " + sent));
        }

        static string Faces(string dump)
        {
            // Only cards with a positive Depth are kept, and they are ordered by it. For example,
            // a three-card hand dumps as "red_1,red_1,red_2", whatever order the objects sit in.
            return string.Join(",", MatchTests.Cards(dump).Where(c => c.Depth > 0).OrderBy(c => c.Depth).Select(c => c.Face));
        }

        [Fact]
        public void ADrawFourIsChallengedAndADrawTwoIsStacked()
        {
            using var s = Enter();
            // Seat 3 plays, then the phone's seat 2 gets a turn that opens the challenge choice.
            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":105,\"PlayerPosition\":3,\"PlayType\":\"eNormal\"}");
            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eChallengeDraw4Select\",\"ChallengeDraw4Color\":1}");
            string popup = s.Player.WaitFor(d => d.Contains("ChallengeDraw4(Clone)"), path: "MainPlayerMiddleUI");
            Assert.Contains("Label label=\"Challenge\"", popup);
            s.Player.Send("tap ChallengeDraw4(Clone)/Bg/Confirm");
            // Confirm sends the challenge-only type with Param true, and the line is matched by
            // its prefix so that any later fields do not matter.
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_ChallengeDraw4 MobileChallengeDraw4 {\"Type\":\"eChallengeDraw4Only\",\"Param\":true"));

            // The left seat's hand is shown, then the failed challenge and the phone's penalty of six with its count.
            s.Console.Send("send InGame_ConsoleSend_ChallengeDraw4Card ConsoleChallengeDraw4Card {\"ChallengePosition\":2,\"ChallengedPosition\":3,\"IndexOfGuid\":[26,27,28],\"JokerResultGuid\":-1}");
            // The challenged hand must first appear on the table, then vanish along with the
            // Failed state, so both waits are needed to prove it was shown at all.
            s.Player.WaitFor(d => d.Contains("card_bottom_green_1"), path: Game);
            s.Player.WaitFor(d => d.Contains("Challenge_01(Clone) state=\"Failed\"") && !d.Contains("green_1"), path: Game);
            s.Console.Send("send InGame_ConsoleSend_PunishDrawCards ConsolePlayerPunishDrawCards {\"Position\":2,\"PunishCards\":[1,2,3,4,5,23]}");
            // The penalty array at 512 holds six cards, and the counter's mesh must read 6 to
            // match it.
            s.Player.WaitFor(d => d.Contains("Number(Clone)\n    Number\n      1 mesh=\"6\""), path: Game);
            // Thirteen cards in hand means that all six penalty cards joined the hand the phone
            // already held.
            s.Player.WaitFor(d => MatchTests.Cards(d).Count(c => c.Depth > 0) == 13, path: Hand);

            // A draw two on the pile: the phone's draw two is lifted with the stack mark, which stacks it.
            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":48,\"PlayerPosition\":3,\"PlayType\":\"eNormal\"}");
            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eStackDraw2Select\"}");
            // The Stack mark appears in the phone's hand, and StackDraw2Keep appears in the back
            // UI at the same time.
            s.Player.WaitFor(d => d.Contains("Stack(Clone)"), path: Hand);
            Assert.Contains("StackDraw2Keep", s.Player.Dump("GameBackUI"));
            s.Player.Send("tap Stack(Clone)");
            // Card 23 is the only guid in the stack message, and it reached the phone in the
            // penalty sent at 512.
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_ChallengeDraw4 MobileChallengeDraw4 {\"Type\":\"eStackDraw2Only\",\"Param\":true,\"IndexOfGuid\":23}"));
        }

        // The call button, once tapped, takes no second tap.
        [Fact]
        public void TheLastCardCallIsSentOnceAndItsSuccessShownAndAMissedCallIsChallenged()
        {
            using var s = Enter();
            s.Console.Send("send InGame_ConsoleSend_TurnTransition ConsoleTurnTransition {\"Op\":\"eCallUno\",\"Enabled\":true}");
            // The middle UI's state switches to call when the console enables the call op.
            s.Player.WaitFor(d => d.Contains("MainPlayerMiddleUI state=\"call\""), path: "MainPlayerMiddleUI");
            s.Player.Send("tap CallUNO/CallUNO");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_TurnTransition MobileTurnTransition {\"Op\":\"eCallUno\""));
            // Send returns the player's reply lines, and the second tap is refused because the
            // button no longer accepts touches.
            Assert.Contains("can't be touched", string.Join("\n", s.Player.Send("tap CallUNO/CallUNO")));
            s.Console.Send("send InGame_ConsoleSend_SyncCallUNOStatus bool true");
            // The console's true status is what starts the success animation, not the tap.
            s.Player.WaitFor(d => d.Contains("CallUNOSuccess state=\"start\""), path: "GameBackUI");

            s.Console.Send("send InGame_ConsoleSend_TurnTransition ConsoleTurnTransition {\"Op\":\"eChallengeUno\",\"Enabled\":true}");
            s.Player.WaitFor(d => d.Contains("MainPlayerMiddleUI state=\"challenge\""), path: "MainPlayerMiddleUI");
            s.Player.Send("tap ChallengeUNO/ChallengeUNO");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_TurnTransition MobileTurnTransition {\"Op\":\"eChallengeUno\""));
            // After two taps and a challenge, the call message must have been logged exactly once.
            Assert.Equal(1, Count(s, "InGame_MobileSend_TurnTransition MobileTurnTransition {\"Op\":\"eCallUno\""));
        }

        // Both wilds may jump in on the left seat's wild: the one tapped is sent, not the last one offered.
        [Fact]
        public void AJumpInSendsTheCardTapped()
        {
            using var s = Enter();
            s.Console.Send("send InGame_ConsoleSend_DrawCard ConsoleDrawCard {\"CardStatus\":\"eKeep\",\"Position\":2,\"IndexOfGuid\":101}");
            // The draw at 550 gives the phone a second wild, so it now holds two cards with the
            // same name.
            s.Player.WaitFor(d => MatchTests.Cards(d).Count(c => c.Face == "NOColor_wild" && c.Depth > 0) == 2, path: Hand);
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":3,\"NextPosition\":0}");
            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":102,\"PlayerPosition\":3,\"PlayType\":\"eNormal\"}");
            s.Console.Send("send InGame_ConsoleSend_TurnTransition ConsoleTurnTransition {\"Op\":\"eJumpin\",\"Enabled\":true,\"IndexOfGuid\":100}");
            // Two jump-in offers arrive, 100 first and then 101, so sending the last offer would
            // send 101.
            s.Console.Send("send InGame_ConsoleSend_TurnTransition ConsoleTurnTransition {\"Op\":\"eJumpin\",\"Enabled\":true,\"IndexOfGuid\":101}");
            s.Player.WaitFor(d => d.Contains("Jump_in(Clone)"), path: Hand);

            s.Player.Send("tap card_bottom_NOColor_wild[0]");
            // The first tap lifts the first wild and the second tap plays it, and the expected
            // guid is 100, not 101.
            s.Player.Send("tap card_bottom_NOColor_wild[0]");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_TurnTransition MobileTurnTransition {\"Op\":\"eJumpin\",\"IndexOfGuid\":100}"));
            // Exactly one card glows while the jump-in waits for its result.
            Assert.Equal("card_bottom_NOColor_wild", MatchTests.Cards(s.Player.Dump(Hand)).Single(c => c.Glows).Name);
            s.Console.Send("send InGame_ConsoleSend_PlayCardResult ConsolePlayCardResult {\"Type\":\"eJumpIn\",\"PlayCardSucceed\":true}");
            // A successful PlayCardResult clears the glow.
            s.Player.WaitFor(d => !MatchTests.Cards(d).Any(c => c.Glows), path: Hand);
        }

        // A choice the console closes itself sends nothing; the seat the phone taps is sent, then the hands swap.
        [Fact]
        public void ASeatChosenForASevenIsSentAndTheHandsSwap()
        {
            using var s = Enter();
            s.Console.Send("send InGame_ConsoleSend_ChooseSeven ConsoleChooseSeven {\"Color\":0}");
            s.Player.WaitFor(d => d.Contains("ChooseSevenNew(Clone)"), path: Hand);
            s.Console.Send("send InGame_ConsoleSend_ChooseSevenResult ConsoleChooseSevenResult {\"ChosenPlayerPosition\":0}");
            // The console's result closes the seat choice before any tap is made.
            s.Player.WaitFor(d => !d.Contains("ChooseSevenNew(Clone)"), path: Hand);
            // The wait gives the phone time to send anything it would send, so the zero count that
            // follows means something.
            s.Player.Send("wait 0.5");
            Assert.Equal(0, Count(s, "InGame_MobileSend_ChooseSeven "));

            s.Console.Send("send InGame_ConsoleSend_ChooseSeven ConsoleChooseSeven {\"Color\":0}");
            string seats = s.Player.WaitFor(d => d.Contains("ChooseSevenNew(Clone)"), path: Hand);
            // The top cursor names AI_1, the player in seat 0.
            Assert.Contains("Seven_Cursor_Top\n          Name label=\"AI_1\"", seats);
            s.Player.Send("tap Seven_Cursor_Top/Seven_Cursor_Top");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_ChooseSeven MobileChooseSeven {\"Position\":0}"));
            s.Console.Send("send InGame_ConsoleSend_SwapHandCards ConsoleSwapHandCards {\"Position\":2,\"SwitchHandCards\":[1,2,3]}");
            // After the swap the hand holds exactly the three cards named in SwitchHandCards,
            // compared by face and count.
            s.Player.WaitFor(d => Faces(d) == "red_1,red_1,red_2" && MatchTests.Cards(d).Count == 3, path: Hand);
            // Across both sevens only the tapped choice was sent.
            Assert.Equal(1, Count(s, "InGame_MobileSend_ChooseSeven "));
        }

        // A Rayman match (theme 2, its four theme cards): the escape card's face and page, the seat chosen and the
        // hand shown; an escape choice the console closes itself sends nothing.
        [Fact]
        public void AThemeCardShowsItsPageAndItsEscapeShowsTheChosenHand()
        {
            using var s = Enter("{\"IsCanShowCardHint\":true,\"CurrentSelectedTheme\":2,\"CurrentThemeCardIdx\":15}");
            s.Console.Send("send InGame_ConsoleSend_DrawCard ConsoleDrawCard {\"CardStatus\":\"eKeep\",\"Position\":2,\"IndexOfGuid\":108}");
            s.Player.WaitFor(d => MatchTests.Cards(d).Any(c => c.Name == "card_bottom_NOColor_escape" && c.Face == "Card_Rayman_Escape" && c.Depth > 0), path: Hand);
            // MatchTests.Turn is given the dealt cards plus 108, and 108 again in its second
            // array; the two taps below depend on that turn.
            MatchTests.Turn(s, MatchTests.Dealt.Concat(new[] { 108 }).ToArray(), new[] { 108 });
            s.Player.Send("tap card_bottom_NOColor_escape");
            string page = s.Player.WaitFor(d => d.Contains("ThemeCardDescPage(Clone)"), path: "MainPlayerTopUI");
            Assert.Contains("Title label=\"Escape\"", page);
            Assert.Contains("Desc label=\"Choose a player and look at their hand.\"", page);
            // The first tap only opened the page, and the second tap sends the play.
            s.Player.Send("tap card_bottom_NOColor_escape");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":108}"));
            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":108,\"PlayerPosition\":2,\"PlayType\":\"eNormal\"}");
            // The page closes once the console confirms the play, not when the phone sends it.
            s.Player.WaitFor(d => !d.Contains("ThemeCardDescPage(Clone)"), path: "MainPlayerTopUI");

            const string Result = "send InGame_ConsoleSend_ThemeCardResult ConsoleThemeCardResult {\"ThemeCardResultType\":\"eRaymanEscape\",\"PlayerPosition\":2,\"OtherPlayerPosition\":0,\"IndexOfGuids\":[80,81,82]}";
            s.Console.Send("send InGame_ConsoleSend_RaymanEscape");
            s.Player.WaitFor(d => d.Contains("ChooseEscape(Clone)"), path: Hand);
            s.Player.Send("tap Seven_Cursor_Top/Seven_Cursor_Top");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_RaymanEscape BothSideRaymanEscape {\"Position\":0}"));
            s.Console.Send(Result);
            // Seat 0's hand shows the three cards named in IndexOfGuids, ordered by Depth.
            s.Player.WaitFor(d => Faces(d) == "blue_3,blue_3,blue_4", path: Game + "/Player(Clone)[0]");
            // The shown hand is then put away again.
            s.Player.WaitFor(d => !d.Contains("blue_4"), path: Game);

            s.Console.Send("send InGame_ConsoleSend_RaymanEscape");
            s.Player.WaitFor(d => d.Contains("ChooseEscape(Clone)"), path: Hand);
            // The same result closes a choice the phone never answered, and the count at 619 must
            // stay at 1.
            s.Console.Send(Result);
            s.Player.WaitFor(d => !d.Contains("ChooseEscape(Clone)") && !d.Contains("blue_4"), path: Game);
            Assert.Equal(1, Count(s, "InGame_MobileSend_RaymanEscape "));
        }

        // The turn panel and the arrow follow the console; an emptied hand (a dragon took it) puts its icons away too.
        [Fact]
        public void ASkipAReverseAndAPenaltyShowAndTheHurryUpTimerStartsAndEnds()
        {
            using var s = Enter();
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":0,\"NextPosition\":1}");
            // Position 0 is shown in the turn panel as AI_1.
            s.Player.WaitFor(d => d.Contains("Name label=\"AI_1\""), path: "PlayerTurnInfo/CurrentPlayer");
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":false,\"Position\":2,\"NextPosition\":1}");
            // Moving counterclockwise to seat 2 shows the reverse icon in the hand and swaps
            // Arrows_01 for Arrows_02.
            s.Player.WaitFor(d => d.Contains("ReverseIcon(Clone)"), path: Hand);
            s.Player.WaitFor(d => d.Contains("Arrows_02(Clone)") && !d.Contains("Arrows_01(Clone)"), path: "TurnDirectionArrow");
            Assert.Contains("Name label=\"Ada\"", s.Player.Dump("PlayerTurnInfo/CurrentPlayer"));

            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eSkip\"}");
            s.Player.WaitFor(d => d.Contains("Skip_Icon_Hand(Clone)"), path: Hand);
            s.Console.Send("send InGame_ConsoleSend_PunishDrawCards ConsolePlayerPunishDrawCards {\"Position\":2,\"PunishCards\":[1,2]}");
            // A two-card penalty shows 2 on the counter, and both cards are sorted into the hand.
            s.Player.WaitFor(d => d.Contains("Number(Clone)\n    Number\n      1 mesh=\"2\""), path: Game);
            s.Player.WaitFor(d => Faces(d).StartsWith("red_1,red_1,red_5,"), path: Hand);

            s.Console.Send("send InGame_ConsoleSend_ThemeCardEffect PL_MessageThemeEffect {\"effect\":\"eCountDown\",\"effectOper\":\"eStart\"}");
            // The hurry-up timer lives under CountDownPlace, and the end message removes the whole
            // place.
            s.Player.WaitFor(d => d.Contains("CountDownPlace\n    Hurryup_Timer"), path: "GameTopUI");
            s.Console.Send("send InGame_ConsoleSend_ThemeCardEffect PL_MessageThemeEffect {\"effect\":\"eCountDown\",\"effectOper\":\"eEnd\"}");
            s.Player.WaitFor(d => !d.Contains("CountDownPlace"), path: "GameTopUI");

            // Both icons are gone before the emptied-hand case starts, so the next two waits see
            // them appear and then leave again.
            s.Player.WaitFor(d => !d.Contains("Skip_Icon_Hand(Clone)") && !d.Contains("ReverseIcon(Clone)"), path: Hand);
            // An empty IndexOfGuids leaves the phone with no cards at all.
            s.Console.Send("send InGame_ConsoleSend_ThemeCardResult ConsoleThemeCardResult {\"ThemeCardResultType\":\"eRaymanDragonRemove\",\"PlayerPosition\":2,\"IndexOfGuids\":[]}");
            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eSkip\"}");
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":3,\"NextPosition\":0}");
            s.Player.WaitFor(d => d.Contains("Skip_Icon_Hand(Clone)") && d.Contains("ReverseIcon(Clone)"), path: Hand);
            // The icons still go away even though no hand is left.
            s.Player.WaitFor(d => !d.Contains("Skip_Icon_Hand(Clone)") && !d.Contains("ReverseIcon(Clone)"), path: Hand);
        }

        // A second deal names the top seat the partner, with its own hand; the console's update replaces it.
        [Fact]
        public void ThePartnersHandIsShownAndFollowsTheConsole()
        {
            using var s = Enter();
            // The second deal names seat 0 as partner with three cards and gives the names AI_2
            // and Ada to seats 0 and 2.
            s.Console.Send("send InGame_ConsoleSend_Reorder ConsoleReorder {\"Position\":2,\"Cards\":[" + string.Join(",", MatchTests.Dealt)
                + "],\"PartnerPlayerPosition\":0,\"PartnerPlayerCards\":[26,27,28],\"PlayerInfos\":[{\"Position\":0,\"Type\":0,\"Uid\":-1,\"Name\":\"AI_2\"},{\"Position\":2,\"Type\":1,\"Uid\":0,\"Name\":\"Ada\"}]}");
            s.Player.WaitFor(d => Faces(d) == "green_1,green_1,green_2", path: Game + "/Player(Clone)[0]");
            // The button offers to switch to the phone's own hand, labelled with Ada's name.
            Assert.Contains("ShowPartnerPlayer\n    Label label=\"Ada's hand\"", s.Player.Dump("GameMiddleUI"));

            s.Player.Send("tap ShowPartnerPlayer");
            string buttons = s.Player.WaitFor(d => d.Contains("ShowMainPlayer"), path: "GameMiddleUI");
            Assert.Contains("Label label=\"AI_2's hand\"", buttons);
            // After the tap, ShowMainPlayer replaces ShowPartnerPlayer and is labelled with the
            // partner's name.
            Assert.DoesNotContain("ShowPartnerPlayer", buttons);
            s.Console.Send("send InGame_ConsoleSend_CollaboratePlayerCards ConsoleCollaboratePlayerCards {\"Position\":0,\"IndexOfGuids\":[26,28,80]}");
            // The partner's hand is fully replaced by the update's three guids, not merged with
            // the old ones.
            s.Player.WaitFor(d => Faces(d) == "green_1,green_2,blue_3", path: Game + "/Player(Clone)[0]");
            // Seat 1's seven cards are untouched by both partner messages.
            Assert.Equal(7, MatchTests.Cards(s.Player.Dump(Game + "/Player(Clone)[1]")).Count);
        }
    }
}
