using System;
using System.Collections.Generic;

namespace Tests
{
    // The phone logged in to the console stand-in and showing the main menu's cards, the way a user gets there:
    // Play, OK on the tips, OK on the listed console, a name in the player-info popup. The start of every test of
    // the menus and of a match; tests using it belong to the "Port4777" collection.
    public sealed class MainMenuSession : IDisposable
    {
        public const string Cards = "MenuManager/MenuItemRoot";
        public const string Views = "UIManager/Views";

        public ConsoleProcess Console { get; }
        public PlayerProcess Player { get; }

        public MainMenuSession(IDictionary<string, string> playerEnv = null, IDictionary<string, string> consoleEnv = null)
        {
            Console = new ConsoleProcess(consoleEnv ?? new Dictionary<string, string> { ["CONSOLE_NAME"] = "Living room" });
            var env = new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English" };
            if (playerEnv != null) foreach (var kv in playerEnv) env[kv.Key] = kv.Value;
            try
            {
                Player = new PlayerProcess(env);
                LogIn(Player, "Ada");
                Console.WaitFor(l => l.StartsWith("recv InGame_MobileSend_EnterTitleScreen "));
            }
            catch
            {
                // No test gets the session to dispose: end the console here, or it keeps port 4777 from the next test.
                Dispose();
                throw;
            }
            // The cards take taps once they have risen into the fan.
            Player.Send("wait 0.5");
        }

        /// <summary>A phone on its first run logs in to the running console (e.g. a second phone, a member).</summary>
        public static void LogIn(PlayerProcess player, string name)
        {
            player.WaitFor(d => d.Contains("PlayGameBtn"));
            player.Send("tap PlayGameBtn");
            player.Send("tap SingleConfirmBtn");
            player.WaitFor(d => d.Contains("OkBtn") && d.Contains("PSName"), path: "ConnectionListEmbeddedView(Clone)");
            player.Send("tap OkBtn");
            player.WaitFor(d => d.Contains("ChooseAvaChangeNamePopupView"), path: Views);
            player.Send("type NameInput " + name);
            player.Send("tap ChooseAvaChangeNamePopupView(Clone)/Background/DoneBtn");
            player.WaitFor(d => d.Contains("LocalPlay(Clone)"), path: Cards);
        }

        /// <summary>Taps a card twice (select, then choose) and waits for the menu it opens to show the given object.</summary>
        public string Choose(string card, string shows, string path = null)
        {
            Player.Send("tap " + Cards + "/" + card + "(Clone)");
            Player.Send("tap " + Cards + "/" + card + "(Clone)");
            return Player.WaitFor(d => d.Contains(shows), path: path);
        }

        public void Dispose()
        {
            Player?.Dispose();
            Console.Dispose();
        }
    }
}
