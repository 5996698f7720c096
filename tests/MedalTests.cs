using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Job 14: the Medals card, its category cards with their badges filled from the console's titles (SyncMedalData,
    // one a title, sent when the card is chosen), the medal screen of a category with its title wheel and missions,
    // setting a favourite title, and leaving the screen.
    [Collection("Port4777")]
    public class MedalTests
    {
        const string Screen = "SpawnManager/MedalSystemManager(Clone)";
        const string Buttons = "MainMenu3DEmbeddedView(Clone)";

        static string Title(int num, string name, string type, bool unlocked, bool favourite, string missions)
        {
            return "{\"TotalTitleDataCount\":3,\"CurrentTitleDataNum\":" + num + ",\"ConsoleTitleData\":{\"MissionRequirements\":[" + missions +
                "],\"TitlePicURL\":\"medal_" + num + "\",\"Unlocked\":" + (unlocked ? "true" : "false") + ",\"Type\":\"" + type +
                "\",\"TitleName\":\"" + name + "\",\"IsFavourite\":" + (favourite ? "true" : "false") + "}}";
        }

        static string Mission(string desc, int xp, int required, int obtained)
        {
            string unlocked = obtained >= required ? "true" : "false";
            return "{\"ID\":\"" + desc + "\",\"MissionPicURL\":\"icon\",\"Descrition\":\"" + desc + "\",\"XPReward\":" + xp + ",\"Unlocked\":" + unlocked +
                ",\"Requirements\":[{\"Required\":" + required + ",\"Obtained\":" + obtained + ",\"Unlocked\":" + unlocked + "}]}";
        }

        // Taps the Medals card twice (select, choose); the console answers the choice with its titles, if any.
        static void OpenMedals(MainMenuSession s, params string[] titles)
        {
            s.Player.Send("tap " + MainMenuSession.Cards + "/Medals(Clone)");
            s.Player.Send("tap " + MainMenuSession.Cards + "/Medals(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard ") && l.Contains("\"CurrentBtn\":\"A\""));
            foreach (string title in titles) s.Console.Send("send SyncMedalData PL_MessageMedal " + title);
            s.Player.WaitFor(d => d.Contains("MedalSystem_Social(Clone)"), path: MainMenuSession.Cards);
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: Buttons);
        }

        // The console's acknowledgement of a controller input, which ends the phone's wait for it.
        static void Ack(MainMenuSession s, string recv)
        {
            string syn = Regex.Match(recv, "\"CurrentSyn\":([^,}]+)").Groups[1].Value;
            s.Console.Send("send SyncResponse PL_MessageConsoleResponse {\"CurrentAck\":" + syn + "}");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Buttons);
        }

        [Fact]
        public void TheCategoriesShowTheConsolesTitlesAndAFavouriteTitleIsSet()
        {
            using var s = new MainMenuSession();
            s.Player.Send("wait 0.5"); // the cards settle before they take taps
            OpenMedals(s,
                Title(0, "Rookie", "Classic", true, false, Mission("Win %d matches", 100, 3, 3)),
                Title(1, "Veteran", "Classic", true, true, Mission("Play %d cards", 50, 10, 10) + "," + Mission("Win %d rounds", 200, 4, 1)),
                Title(2, "Friendly", "Social", false, false, Mission("Play with %d friends", 80, 5, 2)));
            string cards = s.Player.WaitFor(d => d.Contains("ProgressLabel label=\"66\""), path: MainMenuSession.Cards);
            Assert.Contains("MedalSystem_Action(Clone)\n    MedalTypeState(Clone)\n      LockState", cards);

            // The Classic card is the selected one: one tap chooses it.
            s.Player.Send("tap " + MainMenuSession.Cards + "/MedalSystem_Classic(Clone)");
            string screen = s.Player.WaitFor(d => d.Contains("MissionItem(Clone)"), path: Screen);
            Assert.Contains("TypeProgress label=\"66\"", screen);
            Assert.Contains("CurrentLine sprite=\"\"\n      Name label=\"Rookie\"", screen);
            Assert.Contains("Description label=\"Win 3 matches\"", screen);
            s.Player.WaitFor(d => d.Contains("DefaultSetting") && !d.Contains("WaitingCircle"), path: Buttons);

            // Set favourite (Y on the console): the heart moves from Veteran to Rookie.
            s.Player.Send("tap " + Buttons + "/CommonBtnGrid/DefaultSetting");
            Ack(s, s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"Y\"")));
            screen = s.Player.Dump(Screen);
            Assert.Contains("Name label=\"Rookie\"\n      AmountContainer\n      Favourite", screen);
            Assert.DoesNotContain("Name label=\"Veteran\"\n      AmountContainer\n      Favourite", screen);

            // Down the wheel (the D-pad on the console): Veteran's missions, one still to do; no longer the
            // favourite, it can be set again.
            s.Player.Send("tap " + Screen + "/Arrows/ArrowDown");
            Ack(s, s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentAxisYOffset\":-0.5")));
            screen = s.Player.WaitFor(d => d.Contains("Score label=\"200 XP\""), path: Screen);
            Assert.Contains("Progress label=\"1/4\"", screen);
            Assert.Contains("Description label=\"Play 10 cards\"", screen);
            Assert.Contains("DefaultSetting", s.Player.Dump(Buttons));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // With no titles every badge is locked and the screen's wheel is empty; after leaving the screen the cards
        // take taps again.
        [Fact]
        public void WithoutTitlesTheBadgesAreLockedAndTheMenuAnswersAfterTheScreen()
        {
            using var s = new MainMenuSession();
            s.Player.Send("wait 0.5"); // the cards settle before they take taps
            OpenMedals(s);
            string cards = s.Player.WaitFor(d => d.Contains("LockState"), path: MainMenuSession.Cards);
            Assert.DoesNotContain("UnlockState", cards);

            s.Player.Send("tap " + MainMenuSession.Cards + "/MedalSystem_Classic(Clone)");
            string screen = s.Player.WaitFor(d => d.Contains("TypeProgress label=\"0\""), path: Screen);
            Assert.DoesNotContain("TitleItem", screen);
            s.Player.WaitFor(d => d.Contains("BackBtn") && !d.Contains("WaitingCircle"), path: Buttons);

            s.Player.Send("tap " + Buttons + "/BackBtn");
            Ack(s, s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"B\"")));
            s.Player.WaitFor(d => !d.Contains("MedalSystemManager"), path: "SpawnManager");
            s.Player.WaitFor(d => d.Contains("MedalSystem_Social(Clone)"), path: MainMenuSession.Cards);
            s.Player.Send("wait 0.5"); // the cards settle before they take taps
            s.Player.Send("tap " + MainMenuSession.Cards + "/MedalSystem_Social(Clone)");
            s.Console.WaitFor(l => l.StartsWith("recv ClickMainMenuCard ") && l.Contains("\"CurrentSelectCardIndex\":2"));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }
    }
}
