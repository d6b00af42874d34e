// Stand-in: the QuoteServer stand-in, a small market-data server speaking the app's protocol
// (login and sections, live prices on subscribe, keep-alive, history) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace QuoteServer
{
    public class Server
    {
        public const ushort Login = 0, History = 2, Price = 5, ReLogin = 7, Test = 8, HistoryEx = 9, Info = 11;
        public const int MaxBars = 400;
        public const int TimeScale = 60;

        private readonly MarketData _data;
        private readonly Bars _bars;
        private readonly Dictionary<ushort, Stock> _stocks;
        private readonly Dictionary<ushort, Walk> _walks = new Dictionary<ushort, Walk>();
        private readonly List<Session> _sessions = new List<Session>();
        private TcpListener _listener;
        private Timer _timer;
        private int _logins;

        public Server(MarketData data, DateTime today)
        {
            _data = data;
            _bars = new Bars(data, today);
            _stocks = data.Stocks.ToDictionary(s => s.Id);
        }

        public Bars Bars { get { return _bars; } }
        public int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1:port (0: a free port) and pushes prices every tick.</summary>
        public void Start(int port, int tickMilliseconds = 1000)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _timer = new Timer(_ => Tick(), null, tickMilliseconds, tickMilliseconds);
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _listener?.Stop();
            lock (_sessions)
                foreach (Session s in _sessions.ToList())
                    s.Close();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                var session = new Session(this, client);
                lock (_sessions)
                    _sessions.Add(session);
                _ = Task.Run(session.Run);
            }
        }

        private void Remove(Session s)
        {
            lock (_sessions)
                _sessions.Remove(s);
        }

        // ---- live prices: a deterministic walk from each stock's last bar ----

        private class Walk
        {
            public Stock Stock;
            public Rng Rng;
            public uint Day;
            public double PrevClose, Open, High, Low, Last, Volume, Amount;

            /// <summary>Today's daily bar as the prices stand now.</summary>
            public Bar DayBar()
            {
                return new Bar { Time = Day, Open = Open, High = High, Low = Low, Close = Last, Volume = Volume, Amount = Amount };
            }
        }

        private Walk WalkOf(Stock s)
        {
            lock (_walks)
            {
                Walk w;
                if (!_walks.TryGetValue(s.Id, out w))
                {
                    List<Bar> daily = _bars.Daily(s);
                    Bar day = daily[daily.Count - 1];
                    List<Bar> minutes = _bars.MinutesToNow(s, day);
                    w = new Walk
                    {
                        Stock = s, Rng = new Rng(day.Time ^ s.Id), Day = day.Time, PrevClose = daily.Count > 1 ? daily[daily.Count - 2].Close : day.Open,
                        Open = day.Open, High = minutes.Max(b => b.High), Low = minutes.Min(b => b.Low), Last = minutes[minutes.Count - 1].Close,
                        Volume = minutes.Sum(b => b.Volume), Amount = minutes.Sum(b => b.Amount)
                    };
                    _walks[s.Id] = w;
                }
                return w;
            }
        }

        private void Tick()
        {
            lock (_walks)
                foreach (Walk w in _walks.Values)
                {
                    w.Last = Math.Round(w.Last * (1 + 0.001 * w.Rng.Next()), w.Stock.Decimals);
                    w.High = Math.Max(w.High, w.Last);
                    w.Low = Math.Min(w.Low, w.Last);
                    double volume = Math.Round(50 + 50 * Math.Abs(w.Rng.Next())) * 100;
                    w.Volume += volume;
                    w.Amount += Math.Round(volume * w.Last);
                }
            List<Session> sessions;
            lock (_sessions)
                sessions = _sessions.ToList();
            foreach (Session s in sessions)
                s.PushPrices(null);
        }

        /// <summary>A Price packet for the stocks: until the payload ends, int32 id, byte n, n x (byte field, float value).</summary>
        private byte[] PricePacket(IEnumerable<ushort> ids)
        {
            var w = new PacketWriter(Price);
            uint now = Bars.ToTime(Bars.ChinaNow);
            foreach (ushort id in ids)
            {
                Walk p = WalkOf(_stocks[id]);
                double tick = Math.Pow(10, -p.Stock.Decimals);
                var fields = new (byte, float)[]
                {
                    (1, (float)p.Open), (2, (float)p.High), (3, (float)p.Low), (4, (float)p.Last),
                    (5, (float)(p.Last - tick)), (6, 1200), (11, (float)(p.Last + tick)), (12, 800),
                    (17, (float)p.Volume), (18, (float)p.Amount), (19, 0), (22, (float)p.PrevClose),
                    (45, BitConverter.UInt32BitsToSingle(now))
                };
                w.I32(id).U8((byte)fields.Length);
                foreach (var f in fields)
                    w.U8(f.Item1).F32(f.Item2);
            }
            return w.ToPacket();
        }

        // ---- login ----

        private byte[] LoginReply(ushort type, string user, byte[] md5, string loginString, out bool ok)
        {
            string password;
            ok = user != null && _data.Users.TryGetValue(user, out password)
                && MD5.HashData(Encoding.UTF8.GetBytes(password)).AsSpan().SequenceEqual(md5);
            var w = new PacketWriter(type).U16(3);
            if (!ok)
            {
                bool zh = loginString.StartsWith("zh");
                w.U8(0).BStr(zh ? "用户名或密码错误" : "Wrong user name or password");
                return w.ToPacket();
            }
            uint n = (uint)Interlocked.Increment(ref _logins);
            w.U8(1).BStr("T" + n.ToString("X8") + "-" + user);
            w.U16(3);
            w.U32(n).U32((uint)_data.Users.Keys.ToList().IndexOf(user) + 1).U32(Bars.ToTime(Bars.ChinaNow)).U32(0);
            if (type == Login)
                Sections(w);
            return w.ToPacket();
        }

        private static void Section(PacketWriter w, int count, byte type)
        {
            w.U16((ushort)count).U8(type).U8(1);
        }

        /// <summary>The sections of a first login, ended by a count of 0.</summary>
        private void Sections(PacketWriter w)
        {
            Section(w, 1, 0x20);
            w.Arr(_data.SettingsXml);
            Section(w, _data.Exchanges.Count, 0x01);
            foreach (Exchange e in _data.Exchanges)
            {
                w.BStr(e.Name).U8(e.Id).U16((ushort)(e.Market[0] | e.Market[1] << 8)).U32(e.Flags)
                    .U8((byte)e.Sessions.Count).U8(e.BidAskCount).U8(e.Type);
                foreach (var p in e.Sessions)
                    w.U16(p.Start).U16(p.End);
            }
            Section(w, _data.Fields.Count, 0x02);
            foreach (Field f in _data.Fields)
                w.U8(f.Id).BStr(f.Name).U8(f.Type).U8((byte)(f.Increase ? 1 : 0));
            Section(w, _data.Stocks.Count, 0x00);
            foreach (Stock s in _data.Stocks)
                w.U16(s.Id).BStr(s.Code).BStr(s.Code).BStr(s.Name).U8(s.Exchange).U8(s.Exchange).U8((byte)s.Decimals);
            Section(w, _data.Blocks.Count, 0x28);
            foreach (var b in _data.Blocks)
            {
                w.BStr(b.Code).U16((ushort)b.Stocks.Count);
                foreach (ushort id in b.Stocks)
                    w.U16(id);
            }
            Section(w, _data.Links.Count, 0x29);
            foreach (Link l in _data.Links)
                w.BStr(l.Url).BStr(l.Name);
            for (int list = 0; list < 4; list++)
            {
                List<Link> cmds = _data.Commands.Where(c => c.List == list).ToList();
                if (cmds.Count == 0)
                    continue;
                Section(w, cmds.Count, (byte)(0x2A + list));
                foreach (Link c in cmds)
                    w.BStr(c.Url).BStr(c.Name).BStr(c.Markets);
            }
            if (_data.Notices.Count > 0)
            {
                Section(w, _data.Notices.Count, 0x14);
                foreach (Link n in _data.Notices)
                    w.Str(n.Url).BStr(n.Name).BStr(n.Markets);
            }
            w.U16(0);
        }

        // ---- history ----

        /// <summary>
        /// A HistoryEx reply: int32 id, ushort dataType, ushort compUnits (echoed), int32 time
        /// scale, float amount and float volume of today as the price pushes give them (fields 18,
        /// 17), then per bar uint time delta, int32 open-low, high-low, low, close-low (scaled by
        /// 10^decimals), float volume, float amount, uint oi. Bars newer than lastBarTime, or older
        /// than firstBarTime, else the last ones; one reply a request, empty when there are none,
        /// so the download always ends. Day and longer periods of the SH and SZ markets count
        /// volume and amount in hundreds (the client divides the pushed ones by 100 for them).
        /// </summary>
        public byte[] HistoryReply(int id, ushort dataType, ushort compUnits, uint lastBarTime, uint firstBarTime)
        {
            var w = new PacketWriter(HistoryEx).I32(id).U16(dataType).U16(compUnits).I32(TimeScale);
            Stock s;
            List<Bar> bars = new List<Bar>();
            Bar today = null;
            double unit = 1;
            if (_stocks.TryGetValue((ushort)id, out s))
            {
                Walk live = WalkOf(s);
                lock (_walks)
                    today = live.DayBar();
                string market = _data.ExchangeOf(s).Market;
                if (dataType > 2 && (market == "SH" || market == "SZ"))
                    unit = 100;
                List<Bar> all = _bars.Period(s, dataType, compUnits, today);
                IEnumerable<Bar> sel = firstBarTime != 0 ? all.Where(b => b.Time < firstBarTime)
                    : lastBarTime != 0 ? all.Where(b => b.Time > lastBarTime) : all;
                bars = sel.ToList();
                bars = bars.Skip(Math.Max(0, bars.Count - MaxBars)).ToList();
            }
            w.F32(today == null ? 0 : (float)(today.Amount / unit)).F32(today == null ? 0 : (float)(today.Volume / unit));
            double scale = s == null ? 1 : Math.Pow(10, s.Decimals);
            uint t = 0;
            foreach (Bar b in bars)
            {
                int low = (int)Math.Round(b.Low * scale);
                w.U32((b.Time - t) / TimeScale);
                t = b.Time - b.Time % TimeScale;
                w.I32((int)Math.Round(b.Open * scale) - low).I32((int)Math.Round(b.High * scale) - low).I32(low)
                    .I32((int)Math.Round(b.Close * scale) - low).F32((float)(b.Volume / unit)).F32((float)(b.Amount / unit)).U32(0);
            }
            return w.ToPacket();
        }

        // ---- one client ----

        private class Session
        {
            private readonly Server _server;
            private readonly TcpClient _client;
            private readonly NetworkStream _stream;
            private readonly HashSet<ushort> _subscribed = new HashSet<ushort>();
            private bool _loggedIn;

            public Session(Server server, TcpClient client)
            {
                _server = server;
                _client = client;
                _stream = client.GetStream();
            }

            public void Close()
            {
                _client.Dispose();
            }

            private void Send(byte[] packet)
            {
                lock (_stream)
                    _stream.Write(packet, 0, packet.Length);
            }

            public async Task Run()
            {
                byte[] buffer = new byte[65536];
                int count = 0;
                try
                {
                    while (true)
                    {
                        int n = await _stream.ReadAsync(buffer, count, buffer.Length - count);
                        if (n <= 0)
                            break;
                        count += n;
                        int pos = 0;
                        while (count - pos >= 5)
                        {
                            int length = BitConverter.ToInt32(buffer, pos);
                            if (length < 7 || length > buffer.Length)
                                throw new InvalidOperationException("bad packet length " + length);
                            if (count - pos < length)
                                break;
                            Handle(new PacketReader(PacketReader.Payload(buffer, pos, length)));
                            pos += length;
                        }
                        Buffer.BlockCopy(buffer, pos, buffer, 0, count - pos);
                        count -= pos;
                    }
                }
                catch (Exception)
                {
                }
                _server.Remove(this);
                Close();
            }

            private void Handle(PacketReader r)
            {
                ushort type = r.U16();
                switch (type)
                {
                    case Login:
                    case ReLogin:
                        {
                            r.U16();
                            string user = r.BStr();
                            byte[] md5 = r.BArr();
                            string loginString = r.BStr();
                            bool ok;
                            Send(_server.LoginReply(type, user, md5, loginString, out ok));
                            _loggedIn = ok;
                            break;
                        }
                    case Test:
                        Send(new PacketWriter(Test).ToPacket());
                        break;
                    case Info:
                        {
                            ushort count = r.U16();
                            var added = new List<ushort>();
                            lock (_subscribed)
                                for (int i = 0; i < count; i++)
                                {
                                    ushort id = (ushort)r.I32();
                                    bool on = r.U8() != 0;
                                    if (!_server._stocks.ContainsKey(id))
                                        continue;
                                    if (on && _subscribed.Add(id))
                                        added.Add(id);
                                    else if (!on)
                                        _subscribed.Remove(id);
                                }
                            if (_loggedIn && added.Count > 0)
                                PushPrices(added);
                            break;
                        }
                    case HistoryEx:
                    case History:
                        {
                            r.U16();
                            int id = r.I32();
                            ushort dataType = r.U16();
                            ushort compUnits = r.U16();
                            uint lastBarTime = r.U32();
                            uint firstBarTime = r.U32();
                            Send(_server.HistoryReply(id, dataType, compUnits, lastBarTime, firstBarTime));
                            break;
                        }
                }
            }

            /// <summary>Prices of the given stocks, or of all subscribed ones.</summary>
            public void PushPrices(List<ushort> ids)
            {
                if (!_loggedIn)
                    return;
                lock (_subscribed)
                    ids = ids ?? _subscribed.ToList();
                if (ids.Count == 0)
                    return;
                try { Send(_server.PricePacket(ids)); }
                catch (Exception) { }
            }
        }
    }
}
