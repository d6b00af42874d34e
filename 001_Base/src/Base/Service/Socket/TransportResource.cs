/*
 * A factory creates transport resources. Each resource connects to an IP address and port, sends
 * byte arrays, reports incoming data as a byte array with an int, and raises ConnectionError with
 * itself as the argument.
 */
using System;
using System.Threading.Tasks;

namespace Base.Service.Socket
{
    public interface ITransPortFactory
    {
        ITransportResource Create();
    }
    public interface ITransportResource
    {
        Task ConnectAsync(string IpAdress,int Port);
        string GetAddresses(string web);
        Task DisconnectAsync();
        event Action<ITransportResource> ConnectionError;

        event Action<byte[], int> DataReceived;
        void SendData(byte[] data);
        string ip { get; }
        bool IsConnected { get; }
    }
}
