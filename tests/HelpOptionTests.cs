using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    // Jobs 10 and 11: the Options card's help and options screen (H&OMenu) showing the console's settings
    // (SyncHelpOptionData) and sending the player's changes, the credits with the look-up-to-TV panel, and the rule
    // books turned on the phone and on the TV (ClickHelpOption).
    [Collection("Port4777")]
    public class HelpOptionTests
    {
        const string Screen = "SpawnManager/H&OMenu(Clone)";
        const string Settings = Screen + "/SettingContainer/Settings";
        const string Buttons = "MainMenu3DEmbeddedView(Clone)";

        // The console's option values: its languages (localisation keys by value), the current one and the rest.
        static string Sync(string languages, int language, string music)
        {
            return "send SyncHelpOptionData PL_MessageHelpOption {\"AllLocalizationLanguages\":{" + languages + "},\"CurrentLanguageValue\":" + language +
                ",\"CurretnMusicValue\":" + music + ",\"CurrentSoundValue\":0.8,\"CurrentUNOVoiceValue\":0,\"CurrentUNOCardHintValue\":1," +
                "\"CurrentVoiceChatValue\":0,\"CurretnCameraChatValue\":0,\"IsEnableCameraChat\":true,\"IsEnableVoiceChat\":true}";
        }

        static string Row(MainMenuSession s, string row)
        {
            return s.Player.Dump(Settings + "/" + row);
        }

        // Chooses a card (select, choose), waits for the screen to show the given text and for the phone to take taps
        // again (the menu has settled).
        static string Choose(MainMenuSession s, string card, string shows, string path)
        {
            string screen = s.Choose(card, shows, path);
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Buttons);
            return screen;
        }

        // Options, then one of its cards.
        static string Open(MainMenuSession s, string card, string shows, string path)
        {
            Choose(s, "Options", "Options_Tutorial(Clone)", MainMenuSession.Cards);
            return Choose(s, card, shows, path);
        }

        // The console's acknowledgement of a controller input, which ends the phone's wait for it.
        static void Ack(MainMenuSession s, string recv)
        {
            string syn = Regex.Match(recv, "\"CurrentSyn\":([^,}]+)").Groups[1].Value;
            s.Console.Send("send SyncResponse PL_MessageConsoleResponse {\"CurrentAck\":" + syn + "}");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Buttons);
        }

        // Waits until the console has received count messages the predicate holds on.
        static void WaitForCount(MainMenuSession s, Func<string, bool> predicate, int count)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (s.Console.Lines.Count(predicate) < count)
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("console: fewer than " + count + " such messages");
                Thread.Sleep(20);
            }
        }

        // Back from the screen (B on the console): its menu's cards again, taking taps once settled.
        static void Back(MainMenuSession s, int backs, string card)
        {
            s.Player.Send("tap " + Buttons + "/BackBtn");
            WaitForCount(s, IsBack, backs);
            s.Player.WaitFor(d => d.Contains(card) && !d.Contains("H&OMenu"), path: "MenuManager");
            s.Player.WaitFor(d => !d.Contains("WaitingCircle"), path: Buttons);
        }

        static bool IsBack(string l) { return l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"B\""); }

        static bool IsTurnRight(string l) { return l.StartsWith("recv ClickHelpOption ") && l.Contains("\"CurrentOperation\":1,"); }

        // Job 10: the settings show the console's values; a volume tap, the language switch (every label follows) and
        // Default reach the console; then the credits: look at the TV, speed up, close.
        [Fact]
        public void TheSettingsShowTheConsolesValuesAndTheChangesReachTheConsole()
        {
            using var s = new MainMenuSession();
            Open(s, "Options_Display", "Settings", Screen);
            s.Console.Send(Sync("\"0\":\"UI_HELPOPTION_03_LAN_SWITCH_ENGLISH\",\"1\":\"UI_HELPOPTION_03_LAN_SWITCH_SIMPLIFIED_CHINESE\"", 0, "0.3"));
            s.Player.WaitFor(d => d.Contains("Label label=\"30\""), path: Settings + "/Music");
            Assert.Contains("Label label=\"80\"", Row(s, "Sound"));
            Assert.Contains("Text label=\"On\"", Row(s, "CardHint"));
            Assert.Contains("Text label=\"English\"", Row(s, "Language"));
            s.Player.WaitFor(d => d.Contains("DefaultSetting") && !d.Contains("WaitingCircle"), path: Buttons);

            // A tap in the middle of the music bar: the step there, sent with the bar's name.
            s.Player.Send("tap " + Settings + "/Music/ProgressBar");
            s.Console.WaitFor(l => l.StartsWith("recv ClickHelpOption ") && l.Contains("\"CurrentOperateObjName\":\"Music\",\"CurrentProgressBarValue\":0.6,"));
            Assert.Contains("Label label=\"60\"", Row(s, "Music"));

            // The language's right arrow: a D-pad right on the console, the phone in Chinese.
            s.Player.Send("tap " + Settings + "/Language/GeneralArrowSwitcher/Arrows/RightArrow");
            Ack(s, s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentAxis\":\"Dpad\",\"CurrentAxisXOffset\":0.5,")));
            Assert.Contains("Text label=\"简体中文\"", Row(s, "Language"));
            Assert.Contains("Text label=\"开\"", Row(s, "CardHint"));
            Assert.Contains("Label label=\"返回\"", s.Player.Dump(Buttons + "/BackBtn"));

            // Default (Y): every setting back to its default, the button gone.
            s.Player.Send("tap " + Buttons + "/CommonBtnGrid/DefaultSetting");
            Ack(s, s.Console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"Y\"")));
            Assert.Contains("Text label=\"English\"", Row(s, "Language"));
            Assert.Contains("Label label=\"100\"", Row(s, "Music"));
            Assert.Contains("Text label=\"Off\"", Row(s, "CardHint"));
            Assert.DoesNotContain("DefaultSetting", s.Player.Dump(Buttons));

            Back(s, 1, "Options_Credits(Clone)");

            // Credits: look at the TV; when the TV shows them, speed up and close.
            Choose(s, "Options_Credits", "Look at the TV to watch the credits.", Buttons);
            s.Console.Send("send SyncConsoleOpenCreditsFinished");
            s.Player.WaitFor(d => d.Contains("SpeedUpCreditsButton"), path: Buttons + "/LookUpToTV");
            s.Player.Send("tap SpeedUpCreditsButton");
            s.Console.WaitFor(l => l.StartsWith("recv SyncCreditsOperation ") && l.Contains("\"CurrentCreditsOperation\":\"eSpeedup\""));
            Assert.Contains("Label label=\"Normal speed\"", s.Player.Dump(Buttons + "/LookUpToTV/SpeedUpCreditsButton"));
            s.Player.Send("tap CloseCreditsButton");
            WaitForCount(s, IsBack, 2);
            s.Player.WaitFor(d => d.Contains("Options_Credits(Clone)") && !d.Contains("H&OMenu"), path: "MenuManager");
            Assert.DoesNotContain("LookUpToTV", s.Player.Dump(Buttons));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // A language the phone doesn't have: the phone keeps its own, the other values are taken.
        [Fact]
        public void ASyncWithALanguageThePhoneLacksKeepsThePhonesLanguage()
        {
            using var s = new MainMenuSession();
            s.Console.Send(Sync("\"0\":\"UI_HELPOPTION_03_LAN_SWITCH_ENGLISH\",\"1\":\"UI_HELPOPTION_03_LAN_SWITCH_FRENCH\"", 1, "0.3"));
            Open(s, "Options_Display", "Label label=\"30\"", Settings + "/Music");
            Assert.Contains("Text label=\"On\"", Row(s, "CardHint"));
            Assert.Contains("Label label=\"Back\"", s.Player.Dump(Buttons + "/BackBtn"));
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }

        // Job 11: the rule book opens on page 1; the right arrow turns to page 2 on the phone and sends the turn to the
        // TV. The house rules do the same (their turn is sent by the touch, the page turned by the arrow).
        [Fact]
        public void TheRuleBooksTurnTheirPagesOnThePhoneAndTheTV()
        {
            using var s = new MainMenuSession();
            Open(s, "Options_Tutorial", "HelpOption_RuleBook(Clone)", MainMenuSession.Cards);
            string rules = Screen + "/TutorialContainer/ClassicRuleContainer/TutorialClassicRule";
            string book = Choose(s, "HelpOption_RuleBook", "TutorialClassicRulePage1(Clone)", rules);
            Assert.Contains("Title label=\"How to win\"", book);

            s.Player.Send("tap " + rules + "/Content/RightArrow");
            book = s.Player.WaitFor(d => d.Contains("TutorialClassicRulePage2(Clone)"), path: rules);
            Assert.Contains("Title label=\"Your turn\"", book);
            Assert.Contains("PageTurnTips\n    Dot(Clone) sprite=\"dot\"\n    DotSelected(Clone)", book);
            WaitForCount(s, IsTurnRight, 1);

            Back(s, 1, "HelpOption_HouseRule(Clone)");
            rules = Screen + "/TutorialContainer/HouseRuleContainer/TutorialHouseRule";
            Choose(s, "HelpOption_HouseRule", "TutorialWelcomPage(Clone)", rules);
            s.Player.Send("tap " + rules + "/Content/RightArrow");
            book = s.Player.WaitFor(d => d.Contains("TutorialHouseRulePage(Clone)"), path: rules);
            Assert.Contains("LabelTitle label=\"Stacking\"", book);
            WaitForCount(s, IsTurnRight, 2);
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }
    }
}
