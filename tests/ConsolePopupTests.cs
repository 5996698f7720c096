/*
 * Drives the console and phone of a MainMenuSession to check console popups. The console sends a
 * popup as JSON, the phone's view dump is polled until the popup's clone appears, and a tap or key
 * press goes to the phone. The console's received lines are then searched for the response. Answer
 * counts responses before it acts and waits for the popup to close, so several popups can run in
 * one session in turn without one answer being taken for another.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    // Job 17: a popup the console sends (SyncConsolePopups) shows on the phone, the common one or a custom one named
    // by the console (the teasers, the account popup), and the button the player taps goes back as
    // SyncConsolePopupResponse with the selection its callback names (0 confirmed, 1 cancelled, 2 retry).
    [Collection("Port4777")]
    public class ConsolePopupTests
    {
        /// <summary>
        /// The trailing space makes the prefix match this message name only when its payload
        /// follows.
        /// </summary>
        const string Recv = "recv SyncConsolePopupResponse ";

        static void Show(MainMenuSession s, string json)
        {
            // The JSON is appended without escaping, so callers pass it already quoted as the
            // console expects.
            s.Console.Send("send SyncConsolePopups PL_MessageConsolePopup " + json);
        }

        // Once the popup shows, the command is given; the popup closes and the console's next answer is returned.
        static string Answer(MainMenuSession s, string popup, string command)
        {
            // The count is taken before the popup is acted on. For example, after one earlier
            // answer it is 1, and the wait further down ends only when a second response arrives.
            int before = s.Console.Lines.Count(l => l.StartsWith(Recv));
            // Waiting for the "(Clone)" instance means the command is given only once the popup
            // exists in the views.
            s.Player.WaitFor(d => d.Contains(popup + "(Clone)"), path: MainMenuSession.Views);
            s.Player.Send(command);
            s.Console.WaitFor(l => s.Console.Lines.Count(x => x.StartsWith(Recv)) > before);
            // The popup must be gone from the views before the next Show. Otherwise the next wait
            // could match this popup.
            s.Player.WaitFor(d => !d.Contains(popup), path: MainMenuSession.Views);
            // The newest response is the one that pushed the count past the value taken before.
            return s.Console.Lines.Last(l => l.StartsWith(Recv));
        }

        [Fact]
        public void AConsolePopupShowsAndItsAnswerReachesTheConsole()
        {
            using var s = new MainMenuSession();
            s.Console.Send("send SyncConsolePopups PL_MessageConsolePopup {\"Title\":\"UI_MOBILE_JOIN_THE_GAME_TITLE\"," +
                "\"Content\":\"UI_MOBILE_JOIN_THE_GAME_CONTENT\",\"ConfirmBtn\":\"UI_OPTION_YES\",\"CancelBtn\":\"UI_OPTION_NO\"," +
                "\"ConfirmBtnCallBack\":\"CommonConfirm\",\"CancelBtnCallBack\":\"CommonCancel\"}");

            // The wait is scoped to the popup's own path. The dump it returns is the one the label
            // checks read.
            string popup = s.Player.WaitFor(d => d.Contains("ConfirmBtn"), path: "CommonPopupView(Clone)");
            // The localisation keys in the JSON appear as their display text.
            Assert.Contains("TitleLabel label=\"Join the game\"", popup);
            Assert.Contains("MsgLabel label=\"Join the match in progress?\"", popup);
            // The common popup's buttons have an empty sprite, and each label sits one level
            // deeper in the dump.
            Assert.Contains("ConfirmBtn sprite=\"\"\n      Label label=\"Yes\"", popup);
            Assert.Contains("CancelBtn sprite=\"\"\n      Label label=\"No\"", popup);

            s.Player.Send("tap CommonPopupView(Clone)/Background/ConfirmBtn");
            // No response has been received yet in this session, so the first matching line is
            // this popup's answer.
            string answer = s.Console.WaitFor(l => l.StartsWith(Recv));
            Assert.Contains("\"IsCustomPopup\":false,\"PlayerSelection\":0", answer);
            Assert.DoesNotContain("CommonPopupView", s.Player.Dump(MainMenuSession.Views));
        }

        [Fact]
        public void EachButtonOfTheCommonAndCustomPopupsAnswersWithItsCallbacksSelection()
        {
            using var s = new MainMenuSession();

            Show(s, "{\"Content\":\"UI_MOBILE_NOTIFICATION\",\"ConfirmBtn\":\"UI_OPTION_OK\",\"CancelBtn\":\"UI_OPTION_CANCEL\"," +
                "\"ConfirmBtnCallBack\":\"CommonConfirm\",\"CancelBtnCallBack\":\"CommonCancel\"}");
            // The cancel button of the common popup answers with selection 1.
            Assert.Contains("\"IsCustomPopup\":false,\"PlayerSelection\":1", Answer(s, "CommonPopupView", "tap CommonPopupView(Clone)/Background/CancelBtn"));

            // Only a cancel button: the single button shows its text and answers with its callback.
            Show(s, "{\"Content\":\"UI_MOBILE_NOTIFICATION\",\"CancelBtn\":\"UI_OPTION_CANCEL\",\"CancelBtnCallBack\":\"RetryTRCMsg\"}");
            // When the JSON gives only a cancel button, the common popup shows SingleConfirmBtn
            // and no CancelBtn.
            string single = s.Player.WaitFor(d => d.Contains("SingleConfirmBtn"), path: "CommonPopupView(Clone)");
            Assert.Contains("SingleConfirmBtn sprite=\"\"\n      Label label=\"Cancel\"", single);
            Assert.DoesNotContain("CancelBtn sprite", single);
            // The RetryTRCMsg callback gives selection 2.
            Assert.Contains("\"PlayerSelection\":2", Answer(s, "CommonPopupView", "tap SingleConfirmBtn"));

            // A teaser's Buy closes it as its Cancel does; the back key cancels.
            Show(s, "{\"IsCustomPopup\":true,\"CustomPopupName\":\"TeaserJustDancePopupView\",\"ConfirmBtnCallBack\":\"CommonConfirm\"," +
                "\"CancelBtnCallBack\":\"TeaserBack\",\"IsNeedPauseGame\":true}");
            Assert.Contains("\"IsCustomPopup\":true,\"PlayerSelection\":0", Answer(s, "TeaserJustDancePopupView", "tap BuyButton"));
            Show(s, "{\"IsCustomPopup\":true,\"CustomPopupName\":\"TeaserRaymanPopupView\",\"ConfirmBtnCallBack\":\"CommonConfirm\"," +
                "\"CancelBtnCallBack\":\"TeaserBack\",\"IsNeedPauseGame\":true}");
            Assert.Contains("\"IsCustomPopup\":true,\"PlayerSelection\":1", Answer(s, "TeaserRaymanPopupView", "key Escape"));

            Show(s, "{\"IsCustomPopup\":true,\"CustomPopupName\":\"UplayPopupView\",\"Content\":\"UI_MAIN_MENU_UPLAY_DES\"," +
                "\"ConfirmBtn\":\"UI_OPTION_OK\",\"CancelBtn\":\"UI_OPTION_CANCEL\",\"ConfirmBtnCallBack\":\"CommonConfirm\",\"CancelBtnCallBack\":\"CommonCancel\"}");
            string account = s.Player.WaitFor(d => d.Contains("ConfirmBtn"), path: "UplayPopupView(Clone)");
            Assert.Contains("Content label=\"Your account rewards.\"", account);
            // The custom popup's buttons use the "big" sprite and a nested Text, not Label, at a
            // deeper indent.
            Assert.Contains("CancelBtn sprite=\"big\"\n        Text label=\"Cancel\"", account);
            Assert.Contains("ConfirmBtn sprite=\"big\"\n        Text label=\"OK\"", account);
            Assert.Contains("\"IsCustomPopup\":true,\"PlayerSelection\":1", Answer(s, "UplayPopupView", "tap CancelBtn"));
            // This is checked once, after all five popups, so it covers errors from any of them.
            Assert.DoesNotContain("Exception", s.Player.Errors);
        }
    }
}
