// Stand-in: part of the QuoteServer stand-in. Makes each stock's daily and one-minute bars
// deterministically from a seed per stock, and aggregates them into the periods the client asks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuoteServer
{
    public class Bar
    {
        /// <summary>time_t of China wall-clock time (the client adds 8 h).</summary>
        public uint Time;
        public double Open, High, Low, Close, Volume, Amount;
    }

    /// <summary>A small deterministic generator (xorshift), uniform in [-1, 1].</summary>
    public class Rng
    {
        private ulong _s;
        public Rng(ulong seed) { _s = seed * 0x9E3779B97F4A7C15UL + 0x2545F4914F6CDD1DUL; if (_s == 0) _s = 1; }
        public double Next()
        {
            _s ^= _s << 13; _s ^= _s >> 7; _s ^= _s << 17;
            return (_s >> 11) * (2.0 / (1UL << 53)) - 1.0;
        }
    }

    public class Bars
    {
        public static readonly DateTime FirstDay = new DateTime(2024, 1, 2);
        public const int MinuteDays = 20;
        private readonly MarketData _data;
        private readonly DateTime _today;
        private readonly Dictionary<ushort, List<Bar>> _daily = new Dictionary<ushort, List<Bar>>();
        private readonly Dictionary<(ushort, uint), List<Bar>> _minutes = new Dictionary<(ushort, uint), List<Bar>>();

        /// <param name="today">The China date whose bars come last (a week end falls back to Friday).</param>
        public Bars(MarketData data, DateTime today)
        {
            _data = data;
            _today = today.Date;
        }

        public static DateTime ChinaNow { get { return DateTime.UtcNow.AddHours(8); } }

        public static uint ToTime(DateTime china)
        {
            return (uint)((china - new DateTime(1970, 1, 1)).Ticks / TimeSpan.TicksPerSecond - 28800);
        }

        public static DateTime ToChina(uint t)
        {
            return new DateTime(1970, 1, 1).AddSeconds(t + 28800.0);
        }

        private static ulong Seed(Stock s)
        {
            ulong h = 1469598103934665603UL;
            foreach (char c in s.Code + "@" + s.Exchange)
                h = (h ^ c) * 1099511628211UL;
            return h;
        }

        private static double Round(double v, Stock s)
        {
            return Math.Round(v, s.Decimals);
        }

        public List<Bar> Daily(Stock s)
        {
            lock (_daily)
            {
                List<Bar> list;
                if (_daily.TryGetValue(s.Id, out list))
                    return list;
                list = new List<Bar>();
                var rng = new Rng(Seed(s));
                double close = s.BasePrice;
                double baseVolume = 2e9 / s.BasePrice;
                for (DateTime d = FirstDay; d <= _today; d = d.AddDays(1))
                {
                    if (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday)
                        continue;
                    double open = Round(close * (1 + 0.005 * rng.Next()), s);
                    double c = Round(open * (1 + 0.02 * rng.Next() - 0.05 * Math.Log(open / s.BasePrice)), s);
                    double high = Round(Math.Max(open, c) * (1 + 0.01 * Math.Abs(rng.Next())), s);
                    double low = Round(Math.Min(open, c) * (1 - 0.01 * Math.Abs(rng.Next())), s);
                    double volume = Math.Round(baseVolume * (1 + 0.5 * rng.Next()) / 100) * 100;
                    list.Add(new Bar
                    {
                        Time = ToTime(d), Open = open, High = high, Low = low, Close = c,
                        Volume = volume, Amount = Math.Round(volume * (open + high + low + c) / 4)
                    });
                    close = c;
                }
                _daily[s.Id] = list;
                return list;
            }
        }

        /// <summary>
        /// The one-minute bars of a day: a walk from the day's open to its close inside its high
        /// and low, one bar for each minute of the sessions (both ends included), the day's
        /// volume and amount shared out among them.
        /// </summary>
        public List<Bar> Minutes(Stock s, Bar day)
        {
            lock (_minutes)
            {
                List<Bar> list;
                if (_minutes.TryGetValue((s.Id, day.Time), out list))
                    return list;
                var minutes = new List<int>();
                foreach (var p in _data.ExchangeOf(s).Sessions)
                    for (int m = p.Start; m <= p.End; m++)
                        minutes.Add(m);
                int n = minutes.Count;
                var rng = new Rng(Seed(s) ^ day.Time);
                var path = new double[n];
                double v = day.Open;
                for (int i = 0; i < n; i++)
                    path[i] = v = v * (1 + 0.002 * rng.Next());
                double drift = day.Close - path[n - 1];
                var weights = new double[n];
                for (int i = 0; i < n; i++)
                {
                    path[i] = Math.Min(day.High, Math.Max(day.Low, path[i] + drift * (i + 1) / n));
                    weights[i] = 0.5 + Math.Abs(rng.Next());
                }
                double wsum = weights.Sum();
                int highAt = (int)(Math.Abs(rng.Next()) * (n - 1)), lowAt = (int)(Math.Abs(rng.Next()) * (n - 1));
                list = new List<Bar>(n);
                double volumeLeft = day.Volume, amountLeft = day.Amount;
                double prev = day.Open;
                for (int i = 0; i < n; i++)
                {
                    double close = Round(path[i], s);
                    double high = Math.Max(prev, close), low = Math.Min(prev, close);
                    if (i == highAt) high = day.High;
                    if (i == lowAt) low = day.Low;
                    double volume = i == n - 1 ? volumeLeft : Math.Floor(day.Volume * weights[i] / wsum / 100) * 100;
                    double amount = i == n - 1 ? amountLeft : Math.Round(day.Amount * volume / day.Volume);
                    volumeLeft -= volume;
                    amountLeft -= amount;
                    list.Add(new Bar
                    {
                        Time = day.Time + (uint)minutes[i] * 60, Open = prev, High = high, Low = low, Close = close,
                        Volume = volume, Amount = amount
                    });
                    prev = close;
                }
                _minutes[(s.Id, day.Time)] = list;
                return list;
            }
        }

        /// <summary>
        /// The one-minute bars of a day that have begun by the current China time (a bar is
        /// stamped with the minute it ends, so the one in progress is the last), at least the first.
        /// </summary>
        public List<Bar> MinutesToNow(Stock s, Bar day)
        {
            uint now = ToTime(ChinaNow);
            return Minutes(s, day).Where((b, i) => i == 0 || b.Time < now + 60).ToList();
        }

        /// <summary>
        /// The bars of a period: dataType 1 Tick / 2 Minute (compUnits minutes; 0xFFFF the last
        /// day's one-minute bars), 3 Day (compUnits days), 4 Week, 5 Month, 6 Year. For the longer
        /// periods, today (when given) stands in place of the last day's bar.
        /// </summary>
        public List<Bar> Period(Stock s, ushort dataType, ushort compUnits, Bar today = null)
        {
            List<Bar> daily = Daily(s);
            if (dataType <= 2)
            {
                if (compUnits == 0xFFFF)
                    return MinutesToNow(s, daily[daily.Count - 1]);
                int units = Math.Max(1, (int)compUnits);
                var result = new List<Bar>();
                foreach (Bar day in daily.Skip(Math.Max(0, daily.Count - MinuteDays)))
                {
                    List<Bar> m = MinutesToNow(s, day);
                    for (int i = 0; i < m.Count; i += units)
                        result.Add(Merge(m.Skip(i).Take(units)));
                }
                return result;
            }
            if (today != null)
                daily = daily.Take(daily.Count - 1).Append(today).ToList();
            Func<Bar, int, int> key;
            switch (dataType)
            {
                case 4: key = (b, i) => { DateTime d = ToChina(b.Time); return (int)(d.AddDays(-(((int)d.DayOfWeek + 6) % 7)) - FirstDay).TotalDays; }; break;
                case 5: key = (b, i) => { DateTime d = ToChina(b.Time); return d.Year * 12 + d.Month; }; break;
                case 6: key = (b, i) => ToChina(b.Time).Year; break;
                default: key = (b, i) => i / Math.Max(1, (int)compUnits); break;
            }
            return daily.Select((b, i) => (b, k: key(b, i))).GroupBy(x => x.k).Select(g => Merge(g.Select(x => x.b))).ToList();
        }

        /// <summary>One bar of several: first open, last close and time, extremes, sums.</summary>
        private static Bar Merge(IEnumerable<Bar> bars)
        {
            Bar r = null;
            foreach (Bar b in bars)
            {
                if (r == null)
                {
                    r = new Bar { Time = b.Time, Open = b.Open, High = b.High, Low = b.Low, Close = b.Close, Volume = b.Volume, Amount = b.Amount };
                    continue;
                }
                r.Time = b.Time;
                r.High = Math.Max(r.High, b.High);
                r.Low = Math.Min(r.Low, b.Low);
                r.Close = b.Close;
                r.Volume += b.Volume;
                r.Amount += b.Amount;
            }
            return r;
        }
    }
}
