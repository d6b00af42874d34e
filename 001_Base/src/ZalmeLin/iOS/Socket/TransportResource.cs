/*
 * Keeps one TCP connection at a time. ConnectAsync closes any earlier connection, connects with a
 * ten-second timeout, and starts a background loop that hands each chunk it reads to DataReceived.
 * The read loop and SendData both claim _client by compare-exchange, so only the winner disposes
 * the client and raises ConnectionError. Close takes _client first, so a deliberate disconnect
 * raises nothing. IsConnected follows _stream, which each teardown path clears.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Base.Service.Socket;

namespace ZalmeLin.iOS.Socket
{
    /// <summary>
    /// A TCP client for the socket services. Each ConnectAsync opens a new connection, so the
    /// same transport reconnects after a DisconnectAsync.
    /// </summary>
    public class TransportResource : ITransportResource
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);
        private TcpClient _client;
        private NetworkStream _stream;
        private string _ip;

        public event Action<ITransportResource> ConnectionError;
        public event Action<byte[], int> DataReceived;

        public string ip { get { return _ip; } }

        public bool IsConnected { get { return _stream != null; } }

        /// <summary>
        /// Never throws: a failed attempt leaves IsConnected false.
        /// </summary>
        public async Task ConnectAsync(string IpAdress, int Port)
        {
            // Drops the current connection first; its read loop then finds _client changed and
            // stays silent.
            Close();
            TcpClient client = new TcpClient();
            try
            {
                // The token cancels the attempt after ConnectTimeout, and that cancellation lands
                // in the catch like any other failure.
                using (var cts = new CancellationTokenSource(ConnectTimeout))
                    await client.ConnectAsync(IpAdress, Port, cts.Token).ConfigureAwait(false);
                client.NoDelay = true;
                _client = client;
                _ip = IpAdress;
                _stream = client.GetStream();
                // The loop receives this client and stream as arguments, so after a reconnect it
                // still compares against its own connection.
                var reading = Task.Run(() => ReadLoop(client, _stream));
            }
            catch (Exception)
            {
                client.Dispose();
            }
        }

        private async Task ReadLoop(TcpClient client, NetworkStream stream)
        {
            byte[] buffer = new byte[8192];
            try
            {
                while (true)
                {
                    int n = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                    if (n <= 0)
                        break;
                    // The same buffer is reused by the next read, so a handler must use or copy
                    // the first n bytes before returning.
                    DataReceived?.Invoke(buffer, n);
                }
            }
            catch (Exception)
            {
            }
            // Only a connection still in use reports its loss; one closed here says nothing.
            if (Interlocked.CompareExchange(ref _client, null, client) == client)
            {
                _stream = null;
                client.Dispose();
                ConnectionError?.Invoke(this);
            }
        }

        /// <summary>
        /// Returns a literal address unchanged. Otherwise it returns the first IPv4 address DNS
        /// gives, or the input itself when lookup fails or yields only IPv6.
        /// </summary>
        public string GetAddresses(string web)
        {
            IPAddress address;
            if (IPAddress.TryParse(web, out address))
                return address.ToString();
            try
            {
                foreach (IPAddress a in Dns.GetHostAddresses(web))
                {
                    if (a.AddressFamily == AddressFamily.InterNetwork)
                        return a.ToString();
                }
            }
            catch (Exception)
            {
            }
            return web;
        }

        public void SendData(byte[] data)
        {
            // Reads the field once, so a concurrent teardown cannot null it between the check and
            // the write.
            NetworkStream stream = _stream;
            if (stream == null)
                return;
            try
            {
                stream.Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                TcpClient client = _client;
                if (client != null && Interlocked.CompareExchange(ref _client, null, client) == client)
                {
                    _stream = null;
                    client.Dispose();
                    ConnectionError?.Invoke(this);
                }
            }
        }

        public Task DisconnectAsync()
        {
            Close();
            return Task.CompletedTask;
        }

        private void Close()
        {
            TcpClient client = Interlocked.Exchange(ref _client, null);
            _stream = null;
            if (client != null)
                client.Dispose();
        }
    }
}
