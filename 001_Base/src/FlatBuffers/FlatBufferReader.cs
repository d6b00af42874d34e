using System;
using System.Text;

namespace FlatBuffers
{

    /// <summary>
    /// Responsible for reading all the Data Types from FlatBuffer
    /// </summary>
    class FlatBufferReader
    {
        protected int bb_pos;
        protected int bb_size;
        protected ByteBuffer bb;


        public FlatBufferReader(ByteBuffer b, int pos, int endPos)
        {
            SetBuffer(b, pos, endPos);
        }


        public void SetBuffer(ByteBuffer b, int pos, int endPos)
        {
            this.bb = b;
            // bb_size holds the absolute end position in the buffer, not a length, so the
            // remaining space is always bb_size minus bb_pos.
            this.bb_size = endPos;
            this.bb_pos = pos;
        }


        public bool hasData()
        {
            return bb_pos < bb_size;
        }

        public int SizeLeft
        {
            get { return bb_size - bb_pos; }
        }

        private void CheckSize(int size)
        {
            // The size must lie between zero and the bytes left before the end position. When this
            // throws, the length prefix has already been consumed, so the position stays past it.
            if (size < 0 || size > bb_size - bb_pos)
                throw new ArgumentOutOfRangeException("size");
        }

        /// <summary>
        /// Get a string which was written with a 4byte Size
        /// </summary>
        /// <returns>string</returns>
        public string GetString()
        {
            int size = GetInt();
            CheckSize(size);
            // The text takes size bytes followed by one terminator byte, and both are skipped. For
            // example, size 5 with text starting at 10 moves the position to 16 and decodes bytes
            // 10 to 14.
            bb_pos = bb_pos + size + 1; // Remove the null character
            return Encoding.UTF8.GetString(bb.Data, bb_pos - size - 1, size);
        }


        /// <summary>
        /// Get a byte array which was written with a 4byte Size
        /// </summary>
        /// <returns>byte array</returns>
        public byte[] GetArray()
        {
            int size = GetInt();
            CheckSize(size);
            byte[] result = new byte[size];
            Array.Copy(bb.Data, bb_pos, result, 0, size);
            bb_pos = bb_pos + size;

            return result;
        }


        /// <summary>
        /// Get a byte array which was written with a 1byte Size
        /// </summary>
        /// <returns>byte array</returns>
        public byte[] GetByteArray()
        {
            // A one-byte prefix limits the array to 0 to 255 bytes, so only the upper bound can
            // fail.
            byte size = GetByte();
            CheckSize(size);
            byte[] result = new byte[size];
            Array.Copy(bb.Data, bb_pos, result, 0, size);
            bb_pos = bb_pos + size;

            return result;
        }
        

        /// <summary>
        /// Get a string which was written as 1byte Size
        /// </summary>
        /// <returns>string</returns>
        public string GetByteString()
        {
            byte size = GetByte();
            CheckSize(size);
            // This uses the same layout as GetString, with one extra terminator byte after the
            // text.
            bb_pos = bb_pos + size + 1; // Remove the null character
            return Encoding.UTF8.GetString(bb.Data, bb_pos - size - 1, size);
        }


        /// <summary>
        /// Gets single byte
        /// </summary>
        /// <returns></returns>
        public byte GetByte()
        {
            // Each getter advances first and then reads at the position it had on entry.
            bb_pos++;
            return bb.GetByte(bb_pos - 1);
        }

        /// <summary>
        /// Gets Sbyte
        /// </summary>
        /// <returns></returns>
        public sbyte GetSByte()
        {
            bb_pos++;
            return bb.GetSbyte(bb_pos - 1);
        }


        /// <summary>
        /// Gets Short
        /// </summary>
        /// <returns>Short</returns>
        public short GetShort()
        {
            bb_pos += 2;
            return bb.GetShort(bb_pos - 2);
        }


        /// <summary>
        /// Gets Ushort
        /// </summary>
        /// <returns></returns>
        public ushort GetUshort()
        {
            bb_pos += 2;
            return bb.GetUshort(bb_pos - 2);
        }


        /// <summary>
        /// Gets Int
        /// </summary>
        /// <returns></returns>
        public int GetInt()
        {
            bb_pos += 4;
            return bb.GetInt(bb_pos - 4);
        }


        /// <summary>
        /// Gets Uint
        /// </summary>
        /// <returns></returns>
        public uint GetUint()
        {
            bb_pos += 4;
            return bb.GetUint(bb_pos - 4);
        }


        /// <summary>
        /// Gets Float
        /// </summary>
        /// <returns></returns>
        public float GetFloat()
        {
            bb_pos += 4;
            return bb.GetFloat(bb_pos - 4);
        }
    }
}
