/*
 * Reads fixed-size little-endian integers and floats from a byte array at absolute offsets,
 * decoding through BinaryPrimitives so results match on any host byte order. The array is held by
 * reference: SetBuffer swaps it without copying, and Data returns that same array.
 */
using System;
using System.Buffers.Binary;

namespace FlatBuffers
{
    /// <summary>
    /// Wraps a byte array and reads little-endian values at absolute offsets, unaligned.
    /// </summary>
    class ByteBuffer
    {
        private byte[] _buffer;

        public ByteBuffer(byte[] buffer)
        {
            SetBuffer(buffer);
        }

        public void SetBuffer(byte[] buffer)
        {
            _buffer = buffer;
        }

        public byte[] Data { get { return _buffer; } }

        public byte GetByte(int index)
        {
            return _buffer[index];
        }

        public sbyte GetSbyte(int index)
        {
            // Reinterprets the bits, so byte 0xFF reads as -1.
            return (sbyte)_buffer[index];
        }

        public short GetShort(int index)
        {
            // The span constructor throws ArgumentOutOfRangeException when fewer than two bytes
            // remain, for example index 9 in a 10-byte buffer.
            return BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(_buffer, index, 2));
        }

        public ushort GetUshort(int index)
        {
            return BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(_buffer, index, 2));
        }

        public int GetInt(int index)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(_buffer, index, 4));
        }

        public uint GetUint(int index)
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(_buffer, index, 4));
        }

        public float GetFloat(int index)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(_buffer, index, 4));
        }
    }
}
