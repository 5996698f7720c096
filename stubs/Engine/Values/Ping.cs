// Stand-in for UnityEngine.Ping: an ICMP echo to an IPv4 address. Only loopback addresses (127.0.0.0/8) are really
// pinged; any other address is never sent to and its ping never completes (isDone stays false). A ping that
// fails completes with time -1.
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        volatile bool m_Done;
        int m_Time = -1;
        System.Net.NetworkInformation.Ping m_Ping;

        public Ping(string address)
        {
            ip = address;
            IPAddress parsed;
            if (!IPAddress.TryParse(address, out parsed) || !IPAddress.IsLoopback(parsed)) return;
            m_Ping = new System.Net.NetworkInformation.Ping();
            m_Ping.SendPingAsync(parsed, 1000).ContinueWith(Finished);
        }

        void Finished(Task<System.Net.NetworkInformation.PingReply> task)
        {
            if (task.Status == TaskStatus.RanToCompletion && task.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
                m_Time = (int)task.Result.RoundtripTime;
            m_Done = true;
        }

        public string ip { get; private set; }
        public bool isDone { get { return m_Done; } }
        public int time { get { return m_Done ? m_Time : -1; } }

        public void DestroyPing()
        {
            if (m_Ping != null) m_Ping.Dispose();
            m_Ping = null;
        }
    }
}
