using System;
using System.Buffers.Binary;
using System.Text;

namespace FlatBuffers
{
    /// <summary>
    /// Builds a buffer back to front with no padding: the value added last comes first on the
    /// wire, so callers add the fields in reverse order. The string and array forms are those
    /// FlatBufferReader reads.
    /// </summary>
    class FlatBufferBuilder
    {
        private byte[] _buffer;
        // Start of the written bytes; they run from _space to the end of the buffer.
        private int _space;

        public FlatBufferBuilder(int initialSize)
        {
            _buffer = new byte[Math.Max(initialSize, 16)];
            _space = _buffer.Length;
        }

        public void Clear()
        {
            _space = _buffer.Length;
        }

        private int Offset { get { return _buffer.Length - _space; } }

        /// <summary>
        /// Makes room for size more bytes in front, growing the buffer and keeping the written
        /// bytes at its end.
        /// </summary>
        private Span<byte> Prep(int size)
        {
            if (_space < size)
            {
                int used = Offset;
                int newLength = _buffer.Length;
                while (newLength - used < size)
                    newLength *= 2;
                byte[] grown = new byte[newLength];
                Buffer.BlockCopy(_buffer, _space, grown, newLength - used, used);
                _buffer = grown;
                _space = newLength - used;
            }
            _space -= size;
            return new Span<byte>(_buffer, _space, size);
        }

        public void PutByte(byte x) { Prep(1)[0] = x; }
        public void PutBool(bool x) { PutByte(x ? (byte)1 : (byte)0); }
        public void PutUshort(ushort x) { BinaryPrimitives.WriteUInt16LittleEndian(Prep(2), x); }
        public void PutInt(int x) { BinaryPrimitives.WriteInt32LittleEndian(Prep(4), x); }
        public void PutUint(uint x) { BinaryPrimitives.WriteUInt32LittleEndian(Prep(4), x); }

        public void AddByte(byte x) { PutByte(x); }
        public void AddUshort(ushort x) { PutUshort(x); }
        public void AddInt(int x) { PutInt(x); }
        public void AddUint(uint x) { PutUint(x); }

        private void PutBytes(byte[] bytes)
        {
            bytes.CopyTo(Prep(bytes.Length));
        }

        /// <summary>
        /// int32 length, the UTF-8 bytes, one zero byte (FlatBufferReader.GetString).
        /// </summary>
        public void CreateString(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s ?? "");
            PutByte(0);
            PutBytes(bytes);
            PutInt(bytes.Length);
        }

        /// <summary>
        /// uint8 length, the UTF-8 bytes, one zero byte (FlatBufferReader.GetByteString).
        /// </summary>
        public void CreateByteString(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s ?? "");
            PutByte(0);
            PutBytes(bytes);
            PutByte((byte)bytes.Length);
        }

        /// <summary>
        /// uint8 length and the bytes (FlatBufferReader.GetByteArray).
        /// </summary>
        public void CreateByteArray(byte[] bytes)
        {
            PutBytes(bytes);
            PutByte((byte)bytes.Length);
        }

        /// <summary>
        /// Ends a packet: adds the 5-byte header, int32 total length (header included) and a zero
        /// flag byte (not compressed).
        /// </summary>
        public void Finish()
        {
            PutByte(0);
            PutInt(Offset + 4);
        }

        /// <summary>
        /// Ends a buffer that is no packet (the settings file): no header.
        /// </summary>
        public void Finish0()
        {
        }

        public byte[] SizedByteArray()
        {
            byte[] result = new byte[Offset];
            Buffer.BlockCopy(_buffer, _space, result, 0, result.Length);
            return result;
        }
    }
}
