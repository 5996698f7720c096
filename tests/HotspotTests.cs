/*
 * Drives a player process from the connection help to the hotspot screen, its steps popup and back
 * to the console search, reading each screen from dumped object trees. A second test starts the
 * console with CONSOLE_HOTSPOT at 1 or 0 and checks the top bar's hotspot icon.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    // Job 6: the Wi-Fi hotspot help from the connection list's Advanced button, its steps popup, Back to the search;
    // the hotspot icon of the main menu follows the console's hotspot flag.
    [Collection("Port4777")]
    public class HotspotTests
    {
        [Fact]
        public void HotspotHelpOpensShowsItsStepsAndBackReturnsToTheSearch()
        {
            using PlayerProcess player = ConnectByAddressTests.StartPlayer();
            ConnectByAddressTests.OpenConnectionHelp(player);
            player.Send("tap HotspotButton");

            string title = player.Dump("TitleScreenView(Clone)");
            Assert.DoesNotContain("ConnectionListEmbeddedView", title);
            // Dumps indent each child under its parent, so the newline and four spaces tie this
            // label to MenuDesc rather than to some other label.
            Assert.Contains("MenuDesc\n    Label label=\"Connect to Wi-Fi or the console's hotspot.\"", title);
            Assert.Contains("WifiHotspotEmbeddedView(Clone)", title);

            player.Send("tap WifiHotspotButton");
            string steps = player.Dump("WifiHotspotPopupView(Clone)");
            Assert.Contains("RightContent2 label=\"- Open your phone's Wi-Fi settings.\"", steps);
            Assert.Contains("RightContent3 label=\"- Choose the hotspot shown on the TV.\"", steps);
            Assert.Contains("RightContent4 label=\"- Enter the password shown on the TV.\"", steps);
            player.Send("tap WifiHotspotPopupView(Clone)/OKButton");
            // The popup counts as closed only when its object is gone from the views list.
            Assert.DoesNotContain("WifiHotspotPopupView", player.Dump("UIManager/Views"));

            player.Send("tap WifiHotspotEmbeddedView(Clone)/BackButton");
            string search = player.Dump("TitleScreenView(Clone)");
            Assert.DoesNotContain("WifiHotspotEmbeddedView", search);
            Assert.Contains("MenuDesc\n    Label label=\"Choose a console\"", search);
            // Only the start of the text is matched, so whatever follows Searching does not
            // matter.
            Assert.Contains("SearchingSystemLabel label=\"Searching", search);
            Assert.DoesNotContain("Exception", player.Errors);
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        public void MainMenuShowsTheHotspotIconWhenTheConsoleSaysItsHotspotIsOpen(string hotspot, bool shown)
        {
            using var session = new MainMenuSession(consoleEnv: new Dictionary<string, string> { ["CONSOLE_HOTSPOT"] = hotspot });
            string topBar = session.Player.Dump("MainMenuView(Clone)/TopBarEmbeddedView(Clone)");
            // One assertion covers both rows: the icon must be present for 1 and absent for 0.
            Assert.Equal(shown, topBar.Contains("HotspotInfoButton"));
        }
    }
}
