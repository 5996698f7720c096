// Stand-in for UnityEngine.CrashReport: crash reports left by earlier runs. Each report is a file
// <Application.persistentDataPath>/CrashReports/<ticks>.txt holding the report text; its time is the ticks in the
// name (a test or the player program leaves one there to stand for a crash of an earlier run).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class CrashReport
    {
        readonly string m_File;

        public readonly DateTime time;
        public readonly string text;

        CrashReport(string file, DateTime time, string text)
        {
            m_File = file;
            this.time = time;
            this.text = text;
        }

        static string Folder { get { return Path.Combine(Application.persistentDataPath, "CrashReports"); } }

        // Oldest first.
        public static CrashReport[] reports
        {
            get
            {
                var list = new List<CrashReport>();
                if (!Directory.Exists(Folder)) return list.ToArray();
                foreach (string file in Directory.GetFiles(Folder, "*.txt"))
                {
                    long ticks;
                    if (!long.TryParse(Path.GetFileNameWithoutExtension(file), out ticks)) continue;
                    list.Add(new CrashReport(file, new DateTime(ticks), File.ReadAllText(file)));
                }
                list.Sort((a, b) => a.time.CompareTo(b.time));
                return list.ToArray();
            }
        }

        public static CrashReport lastReport
        {
            get
            {
                CrashReport[] all = reports;
                return all.Length > 0 ? all[all.Length - 1] : null;
            }
        }

        public static void RemoveAll()
        {
            foreach (CrashReport r in reports) r.Remove();
        }

        public void Remove()
        {
            if (File.Exists(m_File)) File.Delete(m_File);
        }

        public override string ToString() { return time + ": " + text; }
    }
}
