/*
 * Writes crash report files into a temporary persistent-data directory and starts phones that
 * point at it through ENGINE_PERSISTENT_DATA_PATH. The tests then check the console's track events
 * and which files remain. Each test instance has its own directory, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Job 38: crash reports left by earlier runs (CrashReports/<ticks>.txt in the persistent data) go to the console as
    // track events once the login is through, and are removed. The host sends the last report; a member, whose login
    // also counts as the console having loaded, sends them all.
    [Collection("Port4777")]
    public class CrashReportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a fresh, unique directory.
        /// </summary>
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "crash-" + Guid.NewGuid().ToString("N"));

        string[] SaveReports(string dir, params string[] texts)
        {
            Directory.CreateDirectory(Path.Combine(dir, "CrashReports"));
            for (int i = 0; i < texts.Length; i++)
                File.WriteAllText(Path.Combine(dir, "CrashReports", (638000000000000000L + i).ToString() + ".txt"), texts[i]);
            // The sorted paths line up with texts, so files[1] is the last report.
            return Directory.GetFiles(Path.Combine(dir, "CrashReports")).OrderBy(f => f).ToArray();
        }

        static string[] TrackEvents(ConsoleProcess console)
        {
            return console.Lines.Where(l => l.StartsWith("recv MobileSend_TrackEvent PL_MessageTrackEvent ")).ToArray();
        }

        [Fact]
        public void TheHostsLoginSendsTheLastReportAndRemovesIt()
        {
            string[] files = SaveReports(m_Data, "NullReferenceException in Card", "OutOfMemory in Deck");
            using var session = new MainMenuSession(new Dictionary<string, string> { ["ENGINE_PERSISTENT_DATA_PATH"] = m_Data });
            string sent = session.Console.WaitFor(l => l.StartsWith("recv MobileSend_TrackEvent "));
            Assert.Contains("OutOfMemory in Deck", sent);
            // Only the newest report is sent and deleted. The earlier one stays on disk.
            Assert.False(File.Exists(files[1]));
            Assert.True(File.Exists(files[0]));
            Assert.Single(TrackEvents(session.Console));
        }

        [Fact]
        public void AMembersLoginSendsEveryReportRemovesThemAndOpensTheMenu()
        {
            using var session = new MainMenuSession();
            // The member's directory sits inside m_Data, so Dispose removes it too.
            string memberData = Path.Combine(m_Data, "member");
            string[] files = SaveReports(memberData, "NullReferenceException in Card", "OutOfMemory in Deck");
            using var member = new PlayerProcess(new Dictionary<string, string> { ["ENGINE_SYSTEM_LANGUAGE"] = "English", ["ENGINE_PERSISTENT_DATA_PATH"] = memberData });
            MainMenuSession.LogIn(member, "Bo");
            // The predicate ignores the line and recounts until both events have arrived.
            session.Console.WaitFor(l => TrackEvents(session.Console).Length == 2);
            string[] sent = TrackEvents(session.Console);
            // The reports arrive in file-name order.
            Assert.Contains("NullReferenceException in Card", sent[0]);
            Assert.Contains("OutOfMemory in Deck", sent[1]);
            Assert.All(files, f => Assert.False(File.Exists(f)));
        }

        public void Dispose()
        {
            if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
        }
    }
}
