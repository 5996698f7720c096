using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Jobs 18 to 22: a match chosen in the main menu (Local play, Classic match) and run by the console's messages in
    // the order the README lists: the hand dealt and sorted, a card played by two taps or by a drag, a draw kept, the
    // card hint, a wild's colour. Then the rules underneath: the hint's ranking and the taps the turn refuses.
    [Collection("Port4777")]
    public class MatchTests
    {
        internal const string Hand = "GameScene/GameManager/Player(Clone)";
        const string Seats = "\"PlayerInfos\":[{\"Position\":0,\"Type\":0,\"Uid\":-1,\"Name\":\"AI_1\"},{\"Position\":2,\"Type\":1,\"Uid\":0,\"Name\":\"Ada\"}]";

        // The hand dealt, by deck index: blue 0, red 5, yellow 1, a wild, green 3, a red skip, yellow 5.
        internal static readonly int[] Dealt = { 75, 9, 52, 100, 30, 19, 60 };

        // Logged in, the rules sent, Local play and Classic match (or another card of Local play) chosen, then the
        // console's start and deal: the phone at the bottom seat with its seven cards in hand.
        internal static MainMenuSession Enter(string rules = "{\"IsCanShowCardHint\":true}", string card = "LocalPlay_ClassicMatch")
        {
            var s = new MainMenuSession();
            s.Console.Send("send SyncMatchSetupData PL_MessageMatchSetup " + rules);
            s.Player.Send("wait 0.5");
            s.Choose("LocalPlay", "LocalPlay_ClassicMatch(Clone)", MainMenuSession.Cards);
            s.Player.Send("wait 0.5");
            s.Choose(card, "GameManager");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_LoadingGameReady "));
            s.Console.Send("send ConsoleSend_SyncIsInMatch ConsoleSyncIsInMatch {\"IsInMatch\":true,\"OnlineMode\":4}");
            s.Console.Send("send InGame_ConsoleSend_StartMatch ConsoleStartMatch {\"Position\":2,\"PartnerPlayerPosition\":255," + Seats + "}");
            s.Console.Send("send InGame_ConsoleSend_Reorder ConsoleReorder {\"Position\":2,\"Cards\":[" + string.Join(",", Dealt)
                + "],\"PartnerPlayerPosition\":255,\"PartnerPlayerCards\":[]," + Seats + "}");
            s.Player.WaitFor(d => Cards(d).Count == 7 && Cards(d).All(c => c.Depth > 0), path: Hand);
            return s;
        }

        // Another seat's turn, then the phone's with the cards it may play on the last colour played (0 red, 2 yellow).
        internal static void Turn(MainMenuSession s, int[] hand, int[] playable, int lastColour = 0)
        {
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":3,\"NextPosition\":0}");
            s.Player.WaitFor(d => !d.Contains("DrawCard"), path: "GameBackUI");
            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":2,\"NextPosition\":3}");
            s.Console.Send("send InGame_ConsoleSend_PlayerTurn ConsolePlayerTurn {\"TurnPlayerPosition\":2,\"Punishment\":\"eNone\",\"IndexOfGuids\":["
                + string.Join(",", hand) + "],\"Playable\":[" + string.Join(",", hand.Select(i => playable.Contains(i) ? "true" : "false"))
                + "],\"LastPlayedCardColor\":" + lastColour + "}");
            s.Player.WaitFor(d => d.Contains("DrawCard"), path: "GameBackUI");
        }

        // The cards in a dump of the hand: name, drawing depth, face, and whether it glows (lifted on the turn).
        internal static List<(string Name, int Depth, string Face, bool Glows)> Cards(string dump)
        {
            var cards = new List<(string Name, int Depth, string Face, bool Glows)>();
            foreach (string line in dump.Split('\n'))
            {
                Match card = Regex.Match(line, "^  (card_bottom_\\S+) depth=(\\d+)");
                if (card.Success) cards.Add((card.Groups[1].Value, int.Parse(card.Groups[2].Value), "", false));
                else if (cards.Count > 0 && line.StartsWith("    "))
                {
                    var c = cards[cards.Count - 1];
                    Match face = Regex.Match(line, "CardMesh mesh=\"(.*)\"");
                    if (face.Success) c.Face = face.Groups[1].Value;
                    if (line == "    glow") c.Glows = true;
                    cards[cards.Count - 1] = c;
                }
            }
            return cards;
        }

        static bool Sent(MainMenuSession s, string id)
        {
            return s.Console.Lines.Any(l => l.StartsWith("recv " + id + " "));
        }

        [Fact]
        public void AMatchChosenInTheMenuIsEnteredAndTheHandIsDealtSorted()
        {
            using var s = Enter();
            Assert.True(Sent(s, "InGame_MobileSend_EnterGame"));
            var hand = Cards(s.Player.Dump(Hand)).OrderBy(c => c.Depth).ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, hand.Select(c => c.Depth));
            Assert.Equal(new[] { "red_5", "red_skip", "green_3", "yellow_1", "yellow_5", "blue_0", "NOColor_wild" }, hand.Select(c => c.Face));
            Assert.Contains("Name label=\"Ada\"", s.Player.Dump("GameBackUI/MainPlayerInfo"));
        }

        [Fact]
        public void ACardIsPlayedByTwoTapsOrADragAndTheConsolesPlayPutsItOnThePile()
        {
            using var s = Enter();
            Turn(s, Dealt, new[] { 9, 100, 19 });
            s.Player.Send("tap card_bottom_red_5");
            Assert.True(Cards(s.Player.Dump(Hand)).Single(c => c.Face == "red_5").Glows);
            Assert.False(Sent(s, "InGame_MobileSend_PlayCard"));
            s.Player.Send("tap card_bottom_red_5");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":9}"));

            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":9,\"PlayerPosition\":2,\"PlayType\":\"eNormal\"}");
            s.Player.WaitFor(d => Cards(d).Single(c => c.Face == "NOColor_wild").Depth == 6, path: Hand);
            Assert.Contains("can't be touched", string.Join("\n", s.Player.Send("tap card_bottom_red_5")));

            int[] left = { 75, 52, 100, 30, 19, 60 };
            Turn(s, left, new[] { 100, 19 });
            s.Player.Send("tap card_bottom_red_skip");
            s.Player.Send("drag card_bottom_red_skip 0 500");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":19}"));
        }

        [Fact]
        public void ADrawnCardIsKeptThroughThePlayOrKeepPopupAndJoinsTheSortedHand()
        {
            using var s = Enter();
            Turn(s, Dealt, new[] { 9, 100, 19 });
            s.Player.Send("tap GameBackUI/DrawCard");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_DrawCard "));
            s.Console.Send("send InGame_ConsoleSend_DrawCard ConsoleDrawCard {\"CardStatus\":\"eKeepOrPlay\",\"Position\":2,\"IndexOfGuid\":80}");
            string popup = s.Player.WaitFor(d => d.Contains("PlayOrKeep(Clone)"), path: "MainPlayerMiddleUI");
            Assert.Matches("Confirm[^\\n]*\\n *Label label=\"Play\"", popup);
            Assert.Matches("Cancel[^\\n]*\\n *Label label=\"Keep\"", popup);

            s.Player.Send("tap PlayOrKeep(Clone)/Bg/Cancel");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayOrKeep ") && l.Contains("\"Position\":2,\"IsPlayCard\":false"));
            s.Console.Send("send InGame_ConsoleSend_PlayOrKeep BothSidePlayOrKeep {\"PlayOrKeepType\":\"eNormal\",\"Position\":2,\"IsPlayCard\":false}");
            string hand = s.Player.WaitFor(d => Cards(d).Any(c => c.Face == "blue_3" && c.Depth == 7), path: Hand);
            Assert.Equal(new[] { "red_5", "red_skip", "green_3", "yellow_1", "yellow_5", "blue_0", "blue_3", "NOColor_wild" },
                Cards(hand).OrderBy(c => c.Depth).Select(c => c.Face));
            Assert.DoesNotContain("PlayOrKeep(Clone)", s.Player.Dump("MainPlayerMiddleUI"));
        }

        // The hint lifts, of the playable cards, one of the last colour played before any other (a skip, then a draw
        // two, then a reverse, then the higher number), and of the other colours a wild only when nothing else is left.
        [Fact]
        public void TheHintLiftsThePlayableCardItRanksFirst()
        {
            using var s = Enter();
            var cases = new (int[] Playable, int Colour, string Lifted)[]
            {
                (new[] { 75, 9, 100, 19 }, 0, "red_skip"),
                (new[] { 75, 9, 100 }, 0, "red_5"),
                (new[] { 75, 100 }, 0, "blue_0"),
                (new[] { 52, 60, 100 }, 2, "yellow_5"),
            };
            foreach (var c in cases)
            {
                Turn(s, Dealt, c.Playable, c.Colour);
                s.Player.WaitFor(d => d.Contains("Label label=\"Hint\""), path: "MainPlayerUI");
                s.Player.Send("tap CardHint");
                s.Player.WaitFor(d => Cards(d).Where(x => x.Glows).Select(x => x.Face).SequenceEqual(new[] { c.Lifted }), path: Hand);
            }
            Assert.False(Sent(s, "InGame_MobileSend_PlayCard"));
        }

        [Fact]
        public void AWildsColourIsSentAndTheConsolesResultRecoloursThePileCard()
        {
            using var s = Enter();
            Turn(s, Dealt, new[] { 9, 100, 19 });
            s.Player.Send("tap card_bottom_NOColor_wild");
            s.Player.Send("tap card_bottom_NOColor_wild");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":100}"));
            s.Console.Send("send InGame_ConsoleSend_PlayCard ConsolePlayCard {\"PlayCardIndexOfGuid\":100,\"PlayerPosition\":2,\"PlayType\":\"eNormal\"}");
            s.Console.Send("send InGame_ConsoleSend_ChooseWild ConsoleChooseWild {\"Type\":\"eWild\"}");
            string colours = s.Player.WaitFor(d => d.Contains("Wild(Clone)"), path: Hand);
            Assert.Contains("Yellow", colours);

            s.Player.Send("wait 1.1");
            s.Player.Send("tap Wild(Clone)/Yellow");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_ChooseWild MobileChooseWild {\"Color\":2,\"Type\":\"eWild\"}"));
            s.Console.Send("send InGame_ConsoleSend_ChooseWildResult ConsoleChooseWildResult {\"Type\":\"eWild\",\"Color\":2}");
            s.Player.WaitFor(d => Cards(d).Any(c => c.Name == "card_bottom_NOColor_wild" && c.Face == "yellow_wild") && !d.Contains("Wild(Clone)"), path: Hand);
        }

        // On the turn a card not in the playable list shakes with the rule notice; out of turn any card's second tap
        // shakes with the not-your-turn notice. Neither is sent.
        [Fact]
        public void ACardTheTurnDoesNotAllowIsRefusedWithItsNotice()
        {
            using var s = Enter();
            Turn(s, Dealt, new[] { 9, 100, 19 });
            s.Player.Send("tap card_bottom_blue_0");
            s.Player.Send("tap card_bottom_blue_0");
            s.Player.WaitFor(d => d.Contains("InconsistentWithRules(Clone)"), path: "GameTopUI");
            Assert.DoesNotContain("NotYourTurn(Clone)", s.Player.Dump("GameTopUI"));

            s.Console.Send("send InGame_ConsoleSend_CurrentTurnPlayer ConsoleCurrentTurnPlayer {\"IsClockwiseDirection\":true,\"Position\":3,\"NextPosition\":0}");
            s.Player.WaitFor(d => !d.Contains("DrawCard"), path: "GameBackUI");
            s.Player.Send("tap card_bottom_red_5");
            Assert.False(Cards(s.Player.Dump(Hand)).Single(c => c.Face == "red_5").Glows);
            s.Player.Send("tap card_bottom_red_5");
            s.Player.WaitFor(d => d.Contains("NotYourTurn(Clone)"), path: "GameTopUI");
            s.Player.Send("wait 0.5");
            Assert.False(Sent(s, "InGame_MobileSend_PlayCard"));
        }
    }
}
