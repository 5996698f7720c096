using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Tests
{
    // The player program (stubs/Player) run as a child process, the way a user runs the app: commands on its
    // stdin, what it prints read back. Each instance has its own persistent-data folder (deleted on Dispose)
    // unless the test passes ENGINE_PERSISTENT_DATA_PATH itself (e.g. to run the app twice on the same data).
    public sealed class PlayerProcess : IDisposable
    {
        public const string EndMarker = "> done";

        readonly Process m_Process;
        readonly BlockingCollection<string> m_Lines = new BlockingCollection<string>();
        readonly StringBuilder m_Errors = new StringBuilder();
        readonly bool m_OwnDataPath;

        public string DataPath { get; }

        public PlayerProcess(IDictionary<string, string> env = null)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardInputEncoding = new UTF8Encoding(false),
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            if (env != null && env.TryGetValue("ENGINE_PERSISTENT_DATA_PATH", out string given)) DataPath = given;
            else
            {
                DataPath = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
                m_OwnDataPath = true;
            }
            info.Environment["ENGINE_PERSISTENT_DATA_PATH"] = DataPath;
            if (env != null) foreach (var kv in env) info.Environment[kv.Key] = kv.Value;

            m_Process = new Process { StartInfo = info };
            m_Process.OutputDataReceived += (s, e) => { if (e.Data == null) m_Lines.CompleteAdding(); else m_Lines.Add(e.Data); };
            m_Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_Errors) m_Errors.AppendLine(e.Data); };
            m_Process.Start();
            m_Process.BeginOutputReadLine();
            m_Process.BeginErrorReadLine();
        }

        /// <summary>What the player wrote to stderr so far (the app's log, script exceptions).</summary>
        public string Errors { get { lock (m_Errors) return m_Errors.ToString(); } }

        public bool HasExited { get { return m_Process.HasExited; } }
        public int ExitCode { get { return m_Process.ExitCode; } }

        /// <summary>Sends one command; the lines printed up to the end marker (lines printed since the last
        /// command come first). Returns early with what was read if the program ends.</summary>
        public List<string> Send(string command, double timeoutSeconds = 30)
        {
            m_Process.StandardInput.WriteLine(command);
            m_Process.StandardInput.Flush();
            return ReadToMarker(command, timeoutSeconds);
        }

        List<string> ReadToMarker(string command, double timeoutSeconds)
        {
            var lines = new List<string>();
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                int left = (int)Math.Max(0, (end - DateTime.UtcNow).TotalMilliseconds);
                string line;
                try
                {
                    if (!m_Lines.TryTake(out line, left))
                        throw new TimeoutException("player: no end marker after '" + command + "' within " + timeoutSeconds + "s; read:\n" +
                            string.Join("\n", lines) + "\nstderr:\n" + Errors);
                }
                catch (InvalidOperationException) { return lines; }
                if (line == EndMarker) return lines;
                lines.Add(line);
            }
        }

        /// <summary>The screen as text (the dump command's lines, joined with newlines).</summary>
        public string Dump(string path = null)
        {
            return string.Join("\n", Send(path == null ? "dump" : "dump \"" + path + "\""));
        }

        /// <summary>Dumps until the predicate holds on the dump; returns that dump.</summary>
        public string WaitFor(Func<string, bool> predicate, double timeoutSeconds = 30, string path = null)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                string dump = Dump(path);
                if (predicate(dump)) return dump;
                if (DateTime.UtcNow > end) throw new TimeoutException("player: the screen didn't get there in " + timeoutSeconds + "s; last dump:\n" + dump + "\nstderr:\n" + Errors);
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits for the program to end by itself (e.g. Application.Quit); false on timeout.</summary>
        public bool WaitForExit(double timeoutSeconds = 30)
        {
            if (!m_Process.WaitForExit((int)(timeoutSeconds * 1000))) return false;
            m_Process.WaitForExit();
            return true;
        }

        /// <summary>The lines printed and not yet returned by Send (e.g. after the program ended).</summary>
        public List<string> TakeLines()
        {
            var lines = new List<string>();
            while (m_Lines.TryTake(out string line)) if (line != EndMarker) lines.Add(line);
            return lines;
        }

        public void Dispose()
        {
            try { if (!m_Process.HasExited) m_Process.Kill(true); m_Process.WaitForExit(); }
            catch (InvalidOperationException) { }
            m_Process.Dispose();
            if (m_OwnDataPath && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
