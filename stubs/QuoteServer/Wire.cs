// Stand-in: part of the QuoteServer stand-in (a small market-data server for the app's protocol).
// Wire forms of the app's protocol: little-endian, unaligned; strings and arrays as
// FlatBufferReader reads them; each packet framed as int32 total length, byte flag (1: zlib), payload.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace QuoteServer
{
    public class PacketWriter
    {
        public const int CompressAbove = 1024;
        private readonly MemoryStream _ms = new MemoryStream();
        private readonly byte[] _tmp = new byte[4];

        public PacketWriter(ushort type) { U16(type); }

        public PacketWriter U8(byte v) { _ms.WriteByte(v); return this; }
        public PacketWriter U16(ushort v) { BinaryPrimitives.WriteUInt16LittleEndian(_tmp, v); _ms.Write(_tmp, 0, 2); return this; }
        public PacketWriter I32(int v) { BinaryPrimitives.WriteInt32LittleEndian(_tmp, v); _ms.Write(_tmp, 0, 4); return this; }
        public PacketWriter U32(uint v) { BinaryPrimitives.WriteUInt32LittleEndian(_tmp, v); _ms.Write(_tmp, 0, 4); return this; }
        public PacketWriter F32(float v) { BinaryPrimitives.WriteSingleLittleEndian(_tmp, v); _ms.Write(_tmp, 0, 4); return this; }

        /// <summary>uint8 n, n UTF-8 bytes, one zero byte.</summary>
        public PacketWriter BStr(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            U8((byte)b.Length); _ms.Write(b, 0, b.Length); return U8(0);
        }

        /// <summary>int32 n, n UTF-8 bytes, one zero byte.</summary>
        public PacketWriter Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            I32(b.Length); _ms.Write(b, 0, b.Length); return U8(0);
        }

        /// <summary>int32 n, n bytes.</summary>
        public PacketWriter Arr(byte[] b)
        {
            I32(b.Length); _ms.Write(b, 0, b.Length); return this;
        }

        /// <summary>The framed packet; a payload above CompressAbove goes as a zlib stream, flag 1.</summary>
        public byte[] ToPacket()
        {
            byte[] payload = _ms.ToArray();
            byte flag = 0;
            if (payload.Length > CompressAbove)
            {
                var z = new MemoryStream();
                using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                    zs.Write(payload, 0, payload.Length);
                payload = z.ToArray();
                flag = 1;
            }
            byte[] packet = new byte[payload.Length + 5];
            BinaryPrimitives.WriteInt32LittleEndian(packet, packet.Length);
            packet[4] = flag;
            Buffer.BlockCopy(payload, 0, packet, 5, payload.Length);
            return packet;
        }
    }

    public class PacketReader
    {
        private readonly byte[] _b;
        private int _pos;

        public PacketReader(byte[] payload) { _b = payload; }

        public int Left { get { return _b.Length - _pos; } }
        public byte U8() { return _b[_pos++]; }
        public ushort U16() { _pos += 2; return BinaryPrimitives.ReadUInt16LittleEndian(_b.AsSpan(_pos - 2)); }
        public int I32() { _pos += 4; return BinaryPrimitives.ReadInt32LittleEndian(_b.AsSpan(_pos - 4)); }
        public uint U32() { _pos += 4; return BinaryPrimitives.ReadUInt32LittleEndian(_b.AsSpan(_pos - 4)); }

        public string BStr()
        {
            int n = U8();
            string s = Encoding.UTF8.GetString(_b, _pos, n);
            _pos += n + 1;
            return s;
        }

        public byte[] BArr()
        {
            int n = U8();
            byte[] r = _b.AsSpan(_pos, n).ToArray();
            _pos += n;
            return r;
        }

        /// <summary>The payload of a framed packet (header stripped, inflated when flagged).</summary>
        public static byte[] Payload(byte[] buffer, int offset, int length)
        {
            if (buffer[offset + 4] == 0)
                return buffer.AsSpan(offset + 5, length - 5).ToArray();
            using (var zs = new ZLibStream(new MemoryStream(buffer, offset + 5, length - 5), CompressionMode.Decompress))
            {
                var output = new MemoryStream();
                zs.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
