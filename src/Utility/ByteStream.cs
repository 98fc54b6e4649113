/*
 * Reads and writes primitive values in one fixed-size byte buffer through separate write and read
 * cursors, so data written at wCursor reads back in the same order from rCursor. Ints and floats
 * take four bytes in BitConverter's machine byte order, strings are ASCII with one zero
 * terminator, and vectors and quaternions are their float components in sequence. Writes never
 * grow the buffer, and the typed StreamIn and StreamOut overloads return the stream so calls can
 * be chained.
 */
using System;
using UnityEngine;

namespace Utility
{
    internal class ByteStream
    {
        private byte[] m_data;
        private int m_size;
        private int m_wCur;
        private int m_rCur;

        public byte[] data
        {
            get { return m_data; }
        }

        public int size
        {
            get { return m_size; }
        }

        /// <summary>
        /// This is measured against m_size, not against the write cursor, so it can count bytes
        /// that were never written.
        /// </summary>
        public int readLeft
        {
            get { return m_size - m_rCur; }
        }

        public int writeLeft
        {
            get { return m_size - m_wCur; }
        }

        public int wCursor
        {
            get
            {
                return m_wCur;
            }
            set
            {
                m_wCur = value;
            }
        }

        public int rCursor
        {
            get
            {
                return m_rCur;
            }
        }

        public bool good
        {
            get
            {
                return true;
            }
        }

        public ByteStream(int size)
        {
            m_data = new byte[size];
            m_size = size;
            m_wCur = 0;
            m_rCur = 0;
        }

        /// <summary>
        /// The array is shared rather than copied, so writes through this stream change the
        /// caller's buf.
        /// </summary>
        public ByteStream(byte[] buf)
        {
            m_data = buf;
            m_size = buf.Length;
            m_wCur = 0;
            m_rCur = 0;
        }

        /// <summary>
        /// Lets a caller resume on a buffer with known cursors; size may be smaller than buf.Length
        /// to limit the usable region.
        /// </summary>
        public ByteStream(byte[] buf, int size, int writed, int readed)
        {
            m_data = buf;
            m_size = size;
            m_wCur = writed;
            m_rCur = readed;
        }

        public void SetW(int loc)
        {
            m_wCur = loc;
        }

        public void SetR(int loc)
        {
            m_rCur = loc;
        }

        public ByteStream StreamIn(int i)
        {
            TryStreamIn(BitConverter.GetBytes(i), 0, 4);
            return this;
        }

        public ByteStream StreamIn(float f)
        {
            TryStreamIn(BitConverter.GetBytes(f), 0, 4);
            return this;
        }

        public ByteStream StreamIn(byte[] data)
        {
            TryStreamIn(data, 0, data.Length);
            return this;
        }

        public ByteStream StreamIn(byte[] data, int offset, int len)
        {
            TryStreamIn(data, offset, len);
            return this;
        }

        /// <summary>
        /// "ab" becomes the three bytes 'a', 'b', 0, and characters outside ASCII are encoded as
        /// '?'.
        /// </summary>
        public ByteStream StreamIn(string str)
        {
            int len = System.Text.Encoding.ASCII.GetByteCount(str);
            byte[] b = new byte[len + 1];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(str), b, len);
            b[len] = 0;
            return StreamIn(b);
        }

        public ByteStream StreamIn(Vector3 v3)
        {
            // x, y and z take 12 bytes in that order.
            StreamIn(v3.x).StreamIn(v3.y).StreamIn(v3.z);
            return this;
        }

        public ByteStream StreamIn(Quaternion quat)
        {
            // The components go in x, y, z, w order and take 16 bytes.
            StreamIn(quat.x).StreamIn(quat.y).StreamIn(quat.z).StreamIn(quat.w);
            return this;
        }

        /// <summary>
        /// Both bounds are checked before any copy, so a rejected write leaves the buffer and
        /// cursor unchanged, and the StreamIn overloads ignore the result. Example: with size 8 and
        /// wCursor 6, writing 4 bytes fails because 10 &gt; 8.
        /// </summary>
        public bool TryStreamIn(byte[] data, int offset, int len)
        {
            if (offset + len > data.Length)
                return false;

            if (m_wCur + len > m_size)
                return false;

            Array.Copy(data, offset, m_data, m_wCur, len);
            m_wCur += len;
            return true;
        }

        public int ReadInt32()
        {
            int ret = -1;
            StreamOut(ref ret);
            return ret;
        }

        public float ReadFloat32()
        {
            float ret = 0;
            StreamOut(ref ret);
            return ret;
        }

        public string ReadString()
        {
            string ret = "";
            StreamOut(ref ret);
            return ret;
        }

        public byte[] ReadBytes(int len)
        {
            byte[] ret = new byte[len];
            // Unlike TryStreamOut, there is no readLeft check here; a len past the end of the
            // array makes Array.Copy throw.
            Array.Copy(m_data, m_rCur, ret, 0, len);
            m_rCur += len;
            return ret;
        }

        public ByteStream StreamOut(ref int i)
        {
            byte[] b = StreamOut(4);
            i = BitConverter.ToInt32(b, 0);
            return this;
        }

        public ByteStream StreamOut(ref float f)
        {
            byte[] b = StreamOut(4);
            f = BitConverter.ToSingle(b, 0);
            return this;
        }

        public ByteStream StreamOut(ref string str)
        {
            int len = 0;
            // Scans from the read cursor to the first zero byte. len includes the terminator, so
            // the string takes len - 1 bytes and the cursor skips past the zero. Example: 'a',
            // 'b', 0 give len 3, the string "ab" and a cursor advance of 3.
            for (int i = rCursor; i < m_size; ++i)
            {
                ++len;
                if (m_data[i] == 0)
                {
                    break;
                }
            }

            str = System.Text.Encoding.ASCII.GetString(m_data, m_rCur, len - 1);
            m_rCur += len;
            return this;
        }

        public ByteStream StreamOut(ref Vector3 v3)
        {
            byte[] bytes = null;
            // With fewer than 12 readable bytes, v3 and the cursor are both left unchanged.
            if (TryStreamOut(out bytes, 12))
            {
                v3.x = BitConverter.ToSingle(bytes, 0);
                v3.y = BitConverter.ToSingle(bytes, 4);
                v3.z = BitConverter.ToSingle(bytes, 8);
            }
            return this;
        }

        public byte[] StreamOut(int len)
        {
            byte[] ret = null;
            TryStreamOut(out ret, len);
            return ret;
        }

        public bool TryStreamOut(out byte[] data, int len)
        {
            // The cursor moves only on success; on a shortfall data is null and the read position
            // stays where it was.
            if (len > readLeft)
            {
                data = null;
                return false;
            }

            data = new byte[len];
            Array.Copy(m_data, m_rCur, data, 0, len);
            m_rCur += len;
            return true;
        }

        public enum StreamLoc
        {
            Begin = 0,
            End,
        }
    }
}
