// Stand-in for the maker's shared MySharedFunc.RingBuffer: a fixed-size circular byte queue. Reads only
// look at the front; Clear(n) drops n bytes from it.
using System;

namespace MySharedFunc
{
    public class RingBuffer
    {
        readonly byte[] m_buffer;
        int m_head;
        int m_count;

        public RingBuffer(int _capacity) { m_buffer = new byte[_capacity]; }

        public int DataCount { get { return m_count; } }

        // Appends the bytes at the back; more than the free space is an error.
        public void WriteBuffer(byte[] _data)
        {
            if (_data.Length > m_buffer.Length - m_count) throw new InvalidOperationException("RingBuffer: not enough free space");
            int tail = (m_head + m_count) % m_buffer.Length;
            int first = Math.Min(_data.Length, m_buffer.Length - tail);
            Array.Copy(_data, 0, m_buffer, tail, first);
            Array.Copy(_data, first, m_buffer, 0, _data.Length - first);
            m_count += _data.Length;
        }

        // Copies the first _count bytes into _dest at _offset, leaving them in the buffer.
        public void ReadBuffer(byte[] _dest, int _offset, int _count)
        {
            if (_count > m_count) throw new InvalidOperationException("RingBuffer: not enough data");
            int first = Math.Min(_count, m_buffer.Length - m_head);
            Array.Copy(m_buffer, m_head, _dest, _offset, first);
            Array.Copy(m_buffer, 0, _dest, _offset + first, _count - first);
        }

        // The first four bytes as a big-endian uint (the network order of the message lengths), left in the buffer.
        public uint ReadUInt()
        {
            byte[] b = new byte[4];
            ReadBuffer(b, 0, 4);
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }

        public void Clear()
        {
            m_head = 0;
            m_count = 0;
        }

        // Drops the first _count bytes.
        public void Clear(int _count)
        {
            _count = Math.Min(_count, m_count);
            m_head = (m_head + _count) % m_buffer.Length;
            m_count -= _count;
        }
    }
}
