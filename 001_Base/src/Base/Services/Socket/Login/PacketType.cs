/*
 * Packet kinds, each given an explicit number from 0 to 11. Renumbering changes the values that
 * any code converting them sees.
 */
using Base.DataSet;
using FlatBuffers;
using Base.Board.Core;

namespace Base.Services.Socket.Login
{
    enum PacketType
    {
        LoginPacket = 0,
        RegisterPacket = 1,
        HistoryPacket = 2,
        RemiderPacket = 3,
        NewsPacket = 4,
        PricePacket = 5,
        IPPacket = 6,
        ReLoginPacket = 7,
        TestPacket = 8,
        HistoryPacketEx = 9,
        MessagePacket = 10,
        InfoPacket = 11
    }
}
