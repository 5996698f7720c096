// Stand-in for UnityEngine.WWW: fetches a URL for a coroutine to wait on (yield return www).
//   file://<path>               the file's bytes;
//   jar:file://<apk>!/<entry>   an entry of the app package: <apk> is a zip file, or a folder holding the entries;
//   http(s)://<loopback host>   fetched with an HTTP GET (only 127.0.0.0/8 and localhost: nothing leaves this machine);
// anything else ends at once with an error. A failed fetch sets error and leaves bytes empty.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Http = new HttpClient();

        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("jar:file://"))
                {
                    Finish(ReadJarEntry(url.Substring("jar:file://".Length)), null);
                    return;
                }
                Uri uri = new Uri(url);
                if (uri.IsFile) Finish(File.ReadAllBytes(uri.LocalPath), null);
                else if ((uri.Scheme == "http" || uri.Scheme == "https") && IsLoopback(uri.Host))
                    s_Http.GetByteArrayAsync(uri).ContinueWith(Fetched);
                else Finish(null, "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        static bool IsLoopback(string host)
        {
            IPAddress address;
            return host == "localhost" || (IPAddress.TryParse(host, out address) && IPAddress.IsLoopback(address));
        }

        static byte[] ReadJarEntry(string path)
        {
            int bang = path.IndexOf('!');
            string package = path.Substring(0, bang);
            string entry = path.Substring(bang + 1).TrimStart('/').Replace("//", "/");
            if (Directory.Exists(package)) return File.ReadAllBytes(Path.Combine(package, entry));
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                ZipArchiveEntry e = zip.GetEntry(entry);
                if (e == null) throw new FileNotFoundException("No entry " + entry + " in " + package);
                using (Stream s = e.Open())
                using (MemoryStream m = new MemoryStream())
                {
                    s.CopyTo(m);
                    return m.ToArray();
                }
            }
        }

        void Fetched(Task<byte[]> task)
        {
            if (task.Status == TaskStatus.RanToCompletion) Finish(task.Result, null);
            else Finish(null, task.Exception != null ? task.Exception.GetBaseException().Message : "Request canceled");
        }

        void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        public override bool keepWaiting { get { return !m_Done; } }

        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
    }
}
