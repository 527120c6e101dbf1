/*
 * A growable byte buffer whose queued bytes always start at index 0: Append adds at the end,
 * RemoveBytes and Pop take from the front and slide the rest down, and Peek and PeekRange read
 * without removing. Capacity doubles when needed, and m_lockObject guards the array copies.
 */
using System;

namespace AlmeLix.Utilities
{
    internal class ByteQueue
    {
        private const int DEFAULT_CAPACITY = 1024;
        /// <summary>
        /// Only the first m_count bytes are meaningful; the rest is spare capacity that Flush and
        /// removals leave in place.
        /// </summary>
        protected byte[] m_bytes;
        private int m_capacity;
        private int m_count = 0;

        public ByteQueue() : this(DEFAULT_CAPACITY)
        {
        }

        private readonly object m_lockObject = new object();

        public ByteQueue(int capacity)
        {
            m_bytes = new byte[capacity];
            m_capacity = capacity;
        }

        public byte ComputeChecksum(int index, int count)
        {
            return CByteArray.ComputeChecksum(m_bytes, index, count);
        }

        public void Flush()
        {
            m_count = 0;
        }

        public int Capacity
        {
            get { return m_capacity; }
        }

        public int Count
        {
            get { return m_count; }
        }

        /// <summary>
        /// Copies at most m_count bytes into the front of bytes, then shifts what is left to index
        /// 0; with 10 queued and count 4, 4 are returned and 6 remain. Returns 0 for a non-positive
        /// count or an empty queue.
        /// </summary>
        public int RemoveBytes(byte[] bytes, int count)
        {
            if (count <= 0 || m_count == 0)
                return 0;

            int toCopy = Math.Min(m_count, count);

            lock (m_lockObject)
            {
                // copy out
                Array.Copy(m_bytes, 0, bytes, 0, toCopy);

                // slide the data down
                int countRemaining = m_count - toCopy;
                if (countRemaining == 0)
                {
                    // nothing left
                    m_count = 0;
                }
                else
                {
                    // The remainder is staged in a temporary array before being written back over
                    // the front.
                    byte[] temp = new byte[countRemaining];
                    Array.Copy(m_bytes, toCopy, temp, 0, countRemaining);

                    // copy back, shifting
                    Array.Copy(temp, 0, m_bytes, 0, countRemaining);
                    m_count -= toCopy;
                }
            }
            return toCopy;
        }

        /// <summary>
        /// Discards up to count front bytes by removing them into a scratch array; the return is
        /// how many actually left the queue.
        /// </summary>
        public int Pop(int count)
        {
            if (count == 0)
                return 0;

            byte[] bytes = new byte[count];
            return RemoveBytes(bytes, count);
        }

        public void Append(byte[] bytes, int len)
        {
            if (bytes == null || bytes.Length == 0)
                return;

            // Grows for the whole length of bytes even when len is smaller.
            EnsureCapacity(m_count + bytes.Length);

            // Only the smaller of len and the array length is appended.
            int lenToCopy = Math.Min(len, bytes.Length);
            lock (m_lockObject)
            {
                Array.Copy(bytes, 0, m_bytes, m_count, lenToCopy);
            }
            m_count += lenToCopy;
        }

        public bool Peek(int index, out byte b)
        {
            b = 0;
            // An index at or past Count reports false and leaves b at 0, so reads never see spare
            // capacity.
            if (index >= Count)
                return false;

            b = m_bytes[index];
            return true;
        }

        public int PeekRange(CByteArray dest, int index, int count)
        {
            return PeekRange(dest.Data, index, count);
        }

        public int PeekRange(byte[] dest, int index, int count)
        {
            int copied = 0;

            // Stops at the first index past the queued bytes, so the return can be less than
            // count.
            for (int i = 0; i < count; i++)
            {
                byte b;
                if (Peek(index + i, out b))
                {
                    dest[i] = b;
                    copied++;
                }
                else
                {
                    break;
                }
            }

            return copied;
        }

        private void EnsureCapacity(int capacity)
        {
            if (m_capacity >= capacity)
                return;

            // find the next largest power of 2
            int newCapacity = m_capacity;
            // Doubles from the current capacity until the request fits: 1024 asked to hold 1500
            // becomes 2048.
            while (newCapacity < capacity)
            {
                newCapacity = newCapacity*2;
            }

            lock (m_lockObject)
            {
                byte[] newBytes = new byte[newCapacity];

                // copy the old data
                Array.Copy(m_bytes, 0, newBytes, 0, m_count);
                m_bytes = newBytes;
                m_capacity = newCapacity;
            }
        }

        public override string ToString()
        {
            // Only the queued bytes are shown, not the spare capacity.
            return HexConverter.ToHexString(m_bytes, 0, m_count);
        }
    }
}
