using System.Collections.Generic;
using Xunit;

namespace Tests
{
    // Jobs 1 and 7: start through BootCtrl in the boot scene to the title screen, and the back key there.
    public class StartTests
    {
        static PlayerProcess StartPlayer()
        {
            return new PlayerProcess(new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English" });
        }

        static void WaitForTitle(PlayerProcess player)
        {
            player.WaitFor(d => d.Contains("TitleScreenView"));
        }

        [Fact]
        public void StartShowsTheSplashThenTheTitleScreenWithItsPlayButton()
        {
            using PlayerProcess player = StartPlayer();
            Assert.Contains("SplashScreenView", player.WaitFor(d => d.Contains("SplashScreenView")));

            WaitForTitle(player);
            string screen = player.Dump();
            Assert.DoesNotContain("SplashScreenView", screen);
            Assert.Contains("TitleScreenManager", screen);
            Assert.Contains("Label label=\"Play\"", player.Dump("TitleScreenView(Clone)/PlayGameBtn"));

            // The splash items built in the boot scene outlive the load of TitleScene; the boot object does not.
            foreach (string item in new[] { "UIManager", "UIAudioClipManager", "UIToastManager", "TouchFeedBack" })
                Assert.Contains("\n" + item + "\n", "\n" + screen + "\n");
            Assert.DoesNotContain("BootCtrl", screen);
            Assert.DoesNotContain("Exception", player.Errors);
        }

        [Fact]
        public void BackKeyOnTheTitleScreenAsksBeforeQuitting()
        {
            using PlayerProcess player = StartPlayer();
            WaitForTitle(player);

            player.Send("key Escape");
            string prompt = player.Dump("CommonPopupView(Clone)");
            Assert.Contains("TitleLabel label=\"Quit game\"", prompt);
            Assert.Contains("ConfirmBtn sprite=\"\"\n      Label label=\"No\"", prompt);
            Assert.Contains("CancelBtn sprite=\"\"\n      Label label=\"Yes\"", prompt);
            Assert.DoesNotContain("SingleConfirmBtn", prompt);

            // "No" closes the prompt and stays on the title screen; so does the back key while it is shown.
            player.Send("tap ConfirmBtn");
            Assert.DoesNotContain("CommonPopupView", player.Dump("UIManager/Views"));
            player.Send("key Escape");
            player.Send("key Escape");
            string title = player.Dump("UIManager/Views");
            Assert.DoesNotContain("CommonPopupView", title);
            Assert.Contains("PlayGameBtn", title);

            // "Yes" quits the player.
            player.Send("key Escape");
            player.Send("tap CancelBtn");
            Assert.True(player.WaitForExit(10));
            Assert.Equal(0, player.ExitCode);
            Assert.DoesNotContain("Exception", player.Errors);
        }
    }
}
