using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Job 34: cheats the console sends in a match (entered as the README lists, every seat named): the hand redealt
    // without a removed card, any card drawn, and a card played for the phone.
    [Collection("Port4777")]
    public class CheatTests
    {
        /// <summary>
        /// Dump path used by every wait on the phone's hand.
        /// </summary>
        const string Hand = "GameScene/GameManager/Player(Clone)";

        static string[] Cards(string dump)
        {
            // Each match captures the text between "card_bottom_" and " depth="; the ordinal sort
            // puts capitalised names such as NOColor_wild before lowercase ones, which is the
            // order of the expected arrays below.
            return Regex.Matches(dump, "card_bottom_(\\S+) depth=").Select(m => m.Groups[1].Value).OrderBy(c => c, System.StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void CheatsRedealDrawAndPlayOnThePhonesHand()
        {
            using var s = new MainMenuSession();
            // Four seats, with the phone at position 2 (Type 1, Uid 0) and AI seats with uid -1;
            // the same list goes into the start-match and reorder messages.
            string seats = "\"PlayerInfos\":[{\"Position\":0,\"Type\":0,\"Uid\":-1,\"Name\":\"AI_1\"},{\"Position\":1,\"Type\":0,\"Uid\":-1,\"Name\":\"AI_2\"}," +
                "{\"Position\":2,\"Type\":1,\"Uid\":0,\"Name\":\"Ada\"},{\"Position\":3,\"Type\":0,\"Uid\":-1,\"Name\":\"AI_3\"}]";
            s.Choose("LocalPlay", "LocalPlay_ClassicMatch(Clone)", MainMenuSession.Cards);
            s.Player.Send("wait 0.5");
            s.Choose("LocalPlay_ClassicMatch", "GameManager");
            // The match messages go out only after the phone reports that its loading is ready.
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_LoadingGameReady "));
            s.Console.Send("send ConsoleSend_SyncIsInMatch ConsoleSyncIsInMatch {\"IsInMatch\":true,\"OnlineMode\":4}");
            s.Console.Send("send InGame_ConsoleSend_StartMatch ConsoleStartMatch {\"Position\":2,\"PartnerPlayerPosition\":255," + seats + "}");
            s.Console.Send("send InGame_ConsoleSend_Reorder ConsoleReorder {\"Position\":2,\"Cards\":[75,9,52,100,30,19,60],\"PartnerPlayerPosition\":255,\"PartnerPlayerCards\":[]," + seats + "}");
            // The cheats are sent only once the hand dump shows depth=7.
            s.Player.WaitFor(d => d.Contains("depth=7"), path: Hand);

            // The kept list is the dealt list without 9, and the expected hand is six names.
            s.Console.Send("send ConsoleSend_CheatRemoveOneCard PL_MessageCheatRemoveOneCard {\"TargetPlayerUid\":0,\"AllCardsIndexOfGuidExceptRemoveCard\":[75,52,100,30,19,60]}");
            s.Player.WaitFor(d => Cards(d).SequenceEqual(new[] { "NOColor_wild", "blue_0", "green_3", "red_skip", "yellow_1", "yellow_5" }), path: Hand);

            // Playable has one flag per entry of CurrentAllCardsIndexOfGuids, in the same order;
            // the list is the six kept cards plus 80.
            s.Console.Send("send ConsoleSend_CheatDrawAnyCard PL_MessageCheatDrawAnyCard {\"PlayerPosition\":2,\"CheatCardIndexOfGuid\":80," +
                "\"CurrentAllCardsIndexOfGuids\":[75,52,100,30,19,60,80],\"Playable\":[false,false,true,false,true,false,false],\"LastPlayedCardColor\":0}");
            s.Player.WaitFor(d => Cards(d).Contains("blue_3") && Cards(d).Length == 7, path: Hand);

            // The list no longer holds 19; the test passes when the phone tells the console it
            // played index 19.
            s.Console.Send("send ConsoleSend_CheatPlayCard PL_MessageCheatPlayCard {\"PlayerPosition\":2,\"CheatPlayCardIndexOfGuid\":19,\"CurrentCheatPlayType\":1," +
                "\"CurrentAllCardsIndexOfGuids\":[75,52,100,30,60,80],\"Playable\":[false,false,true,false,false,false],\"LastPlayedCardColor\":0}");
            s.Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_PlayCard MobilePlayCard {\"IndexOfGuid\":19}"));
        }
    }
}
