using System;
using System.Linq;
using Xunit;

namespace Tests
{
    // Job 13: the theme store opened from the store card. It asks the console for the themes until it answers, lists
    // them with their locks, previews the tapped theme and tells the console, and Buy is the A press. A theme stays
    // locked until the console itself reports it paid.
    [Collection("Port4777")]
    public class StoreTests
    {
        const string Store = "SpawnManager/DLCStore(Clone)";
        const string Items = Store + "/ScrollView/ScrollItem(Clone)";

        static MainMenuSession OpenStore()
        {
            var session = new MainMenuSession();
            session.Player.Send("wait 0.5");
            session.Choose("DLC", "DLCStore(Clone)", "SpawnManager");
            session.Console.WaitFor(l => l.StartsWith("recv SyncDLCItemInfo "));
            return session;
        }

        // The item showing the theme's bar sprite.
        static string Item(string store, string theme)
        {
            string[] lines = store.Split('\n');
            int i = Array.FindIndex(lines, l => l.Contains("ScrollItem(Clone) sprite=\"" + theme + "_Bar"));
            return string.Join("\n", lines.Skip(i).TakeWhile((l, n) => n == 0 || !l.Contains("ScrollItem(Clone)")));
        }

        [Fact]
        public void TheStoreListsPreviewsAndAsksToBuyAndAThemeStaysLockedUntilTheConsoleReportsItPaid()
        {
            using MainMenuSession session = OpenStore();
            PlayerProcess player = session.Player;
            ConsoleProcess console = session.Console;

            console.Send("send SyncDLCItemInfo PL_MessageSyncDLCItemInfo {\"ActiveThemes\":{\"Classic\":true,\"Rabbids\":true,\"Rayman\":true,"
                + "\"JustDance\":true,\"Winter\":true},\"ThemeLicensed\":{\"Classic\":true},\"DLCThemeViewStats\":{\"Classic\":true}}");
            string store = player.WaitFor(d => d.Contains("Classic_Bar_Selected"), path: Store);
            Assert.DoesNotContain("ScrollItemLock", Item(store, "Classic"));
            Assert.Contains("ScrollItemLock", Item(store, "Rabbids"));
            Assert.Contains("PreViewText label=\"The classic deck.\"", store);

            // The second item sits above the selected one; a tap brings it to the middle.
            player.Send("tap \"" + Items + "[1]\"");
            console.WaitFor(l => l == "recv MobileSend_SyncSelectedDLCItem Int32 1");
            store = player.WaitFor(d => d.Contains("PreViewItem sprite=\"Rabbids_Preview\""), path: Store);
            Assert.Contains("Rabbids_Bar_Selected", store);
            Assert.Contains("Label label=\"Buy\"", player.Dump("CommonBtnGrid"));

            player.Send("tap CommonBtnGrid/Next");
            console.WaitFor(l => l.StartsWith("recv SimulationControllerInput ") && l.Contains("\"CurrentBtn\":\"A\""));
            player.Send("wait 1");
            Assert.Contains("ScrollItemLock", Item(player.Dump(Store), "Rabbids"));

            console.Send("send SyncStorePaySucess Theme_Enum \"Rabbids\"");
            store = player.WaitFor(d => !Item(d, "Rabbids").Contains("ScrollItemLock"), path: Store);
            player.WaitFor(d => !d.Contains("WaitingCircle") && !d.Contains("label=\"Buy\""), path: "MainMenu3DEmbeddedView(Clone)");
            Assert.DoesNotContain("Exception", player.Errors);
        }

        // A theme the console reports inactive is not listed.
        [Fact]
        public void AThemeTheConsoleReportsInactiveIsNotListed()
        {
            using MainMenuSession session = OpenStore();
            session.Console.Send("send SyncDLCItemInfo PL_MessageSyncDLCItemInfo {\"ActiveThemes\":{\"Classic\":true,\"Rabbids\":true,\"Rayman\":true,"
                + "\"JustDance\":true,\"Winter\":false},\"ThemeLicensed\":{\"Classic\":true},\"DLCThemeViewStats\":{\"Classic\":true}}");
            string store = session.Player.WaitFor(d => d.Contains("Classic_Bar_Selected"), path: Store);
            Assert.DoesNotContain("Winter_", store);
        }

        // The console answers without item info: the store stops asking and lists every theme locked.
        [Fact]
        public void AnAnswerWithoutItemInfoListsEveryThemeLocked()
        {
            using MainMenuSession session = OpenStore();
            session.Console.Send("send SyncDLCItemInfo");
            string store = session.Player.WaitFor(d => d.Contains("Classic_Bar_Selected"), path: Store);
            Assert.Equal(5, store.Split('\n').Count(l => l.Contains("ScrollItemLock")));
            Assert.Contains("Label label=\"Buy\"", session.Player.Dump("CommonBtnGrid"));
        }
    }
}
