using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Job 8: the main menu's cards mirrored from the console. A tap on another card moves the fan and sends its index,
    // a tap on the selected card sends the A press and opens its submenu, Back sends B and returns to the card that
    // was selected. Then the rules underneath: a card that waits for the console's pre-validation and go, the waiting
    // circle that ends on the console's acknowledgement or after its timeout, and a card with no cards behind it.
    [Collection("Port4777")]
    public class MainMenuTests
    {
        const string Cards = MainMenuSession.Cards;
        const string Desc = "MenuManager/Desktop";
        const string Menu3D = "MainMenu3DEmbeddedView(Clone)";

        // The console's line for the card message with this index and button.
        static string CardClick(MainMenuSession s, int index, string button)
        {
            return s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard ")
                && l.Contains("\"CurrentSelectCardIndex\":" + index + ",") && l.Contains("\"CurrentBtn\":\"" + button + "\""));
        }

        // The session, once the cards have risen into the fan (they take no taps while they move).
        static MainMenuSession Start()
        {
            var s = new MainMenuSession();
            s.Player.Send("wait 0.5");
            return s;
        }

        static string Syn(string line)
        {
            return Regex.Match(line, "\"CurrentSyn\":([-0-9.Ee+]+)").Groups[1].Value;
        }

        [Fact]
        public void APickSendsItsIndexOpensItsSubmenuAndBackReturnsToTheCardThatWasSelected()
        {
            using var s = Start();
            string cards = s.Player.Dump(Cards);
            string[] shown = { "LocalPlay", "Multiplayers", "Online", "DLC", "Medals", "Leaderboards", "Options", "Uplay", "SwitchAccount" };
            var at = shown.Select(c => cards.IndexOf(c + "(Clone)")).ToList();
            Assert.DoesNotContain(-1, at);
            Assert.Equal(at.OrderBy(i => i), at);
            Assert.Contains("text label=\"Play a match on this console.\"", s.Player.Dump(Desc));
            Assert.Contains("DescLv1 label=\"Main menu\"", s.Player.Dump("MenuHeader"));
            Assert.Contains("Label label=\"Next\"", s.Player.Dump(Menu3D));

            s.Player.Send("tap " + Cards + "/Online(Clone)");
            CardClick(s, 2, "None");
            Assert.Contains("text label=\"Play online against players around the world.\"", s.Player.Dump(Desc));

            s.Player.Send("tap " + Cards + "/Online(Clone)");
            CardClick(s, 2, "A");
            string online = s.Player.WaitFor(d => d.Contains("MultiPlayer_ClassicMatch(Clone)"), path: Cards);
            Assert.DoesNotContain("LocalPlay(Clone)", online);
            Assert.Contains("DescLv1 label=\"Online\"", s.Player.Dump("MenuHeader"));

            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: Menu3D);
            s.Player.Send("tap " + Menu3D + "/BackBtn");
            s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"B\""));
            s.Player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: Cards);
            Assert.Contains("text label=\"Play online against players around the world.\"", s.Player.Dump(Desc));
            Assert.DoesNotContain("BackBtn", s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Menu3D));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // Multiplayers goes on only after the console names it (MainMenuCardPreValidate) and then says go
        // (MenuGoValidateResult true); a refusal keeps the menu. The A press's circle ends on the console's SyncResponse
        // for that press only, or by itself after its timeout.
        [Fact]
        public void TheMultiplayersCardWaitsForTheConsolesGoAndTheCircleForItsAckOrTimeout()
        {
            using var s = Start();
            s.Player.Send("tap " + Cards + "/Multiplayers(Clone)");
            s.Player.Send("tap " + Cards + "/Multiplayers(Clone)");
            string syn = Syn(CardClick(s, 1, "A"));
            Assert.Contains("WaitingCircle", s.Player.Dump(Menu3D));
            s.Console.Send("send SyncResponse PL_MessageConsoleResponse {\"CurrentAck\":1}");
            s.Player.WaitFor(d => s.Player.Errors.Contains("recive message (SyncResponse)"), path: Menu3D);
            Assert.Contains("WaitingCircle", s.Player.Dump(Menu3D));
            s.Console.Send("send SyncResponse PL_MessageConsoleResponse {\"CurrentAck\":" + syn + "}");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), timeoutSeconds: 1.5, path: Menu3D);
            Assert.Contains("Multiplayers(Clone)", s.Player.Dump(Cards));

            s.Console.Send("send MainMenuCardPreValidate string \"Script_MainMenu_Multiplayers\"");
            s.Player.WaitFor(d => d.Contains("WaitingCircle"), path: Menu3D);
            s.Console.Send("send MenuGoValidateResult bool false");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Menu3D);
            Assert.Contains("Multiplayers(Clone)", s.Player.Dump(Cards));

            // Unanswered, the circle goes after its few seconds.
            s.Player.Send("tap " + Cards + "/Multiplayers(Clone)");
            CardClick(s, 1, "A");
            Assert.Contains("WaitingCircle", s.Player.Dump(Menu3D));
            s.Player.Send("wait 2");
            Assert.Contains("WaitingCircle", s.Player.Dump(Menu3D));
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), timeoutSeconds: 10, path: Menu3D);

            s.Console.Send("send MainMenuCardPreValidate string \"Script_MainMenu_Multiplayers\"");
            s.Player.WaitFor(d => d.Contains("WaitingCircle"), path: Menu3D);
            s.Console.Send("send MenuGoValidateResult bool true");
            s.Player.WaitFor(d => !d.Contains("Multiplayers(Clone)"), path: Cards);
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // A card the console answers on the TV (the account cards, Leaderboards) leaves Back on the phone, and the
        // console's own way back to its main menu brings the cards back too.
        [Fact]
        public void ACardWithNoCardsBehindItLeavesAWayBack()
        {
            using var s = Start();
            s.Player.Send("tap " + Cards + "/SwitchAccount(Clone)");
            s.Player.Send("tap " + Cards + "/SwitchAccount(Clone)");
            CardClick(s, 8, "A");
            s.Player.WaitFor(d => !d.Contains("LocalPlay(Clone)"), path: Cards);
            Assert.Contains("DescLv1 label=\"Switch account\"", s.Player.Dump("MenuHeader"));
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: Menu3D);

            s.Player.Send("tap " + Menu3D + "/BackBtn");
            s.Player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: Cards);
            Assert.Contains("text label=\"Switch the account in use.\"", s.Player.Dump(Desc));

            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Menu3D);
            s.Player.Send("tap " + Cards + "/SwitchAccount(Clone)");
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: Menu3D);
            s.Console.Send("send NotifyBackMainMenu");
            s.Player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: Cards);
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }
    }
}
