// Stand-in: part of the QuoteServer stand-in. Loads the plain-text data files of data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuoteServer
{
    public class Exchange
    {
        public byte Id;
        public string Name;
        public string Market;
        public byte Type;
        public byte BidAskCount;
        public uint Flags;
        public List<(ushort Start, ushort End)> Sessions = new List<(ushort, ushort)>();
    }

    public class Field
    {
        public byte Id;
        public byte Type;
        public bool Increase;
        public string Name;
    }

    public class Stock
    {
        public ushort Id;
        public string Code;
        public byte Exchange;
        public sbyte Decimals;
        public double BasePrice;
        public string Name;
    }

    public class Link
    {
        public int List;
        public string Url;
        public string Name;
        public string Markets;
    }

    public class MarketData
    {
        public Dictionary<string, string> Users = new Dictionary<string, string>();
        public List<Exchange> Exchanges = new List<Exchange>();
        public List<Field> Fields = new List<Field>();
        public List<Stock> Stocks = new List<Stock>();
        public List<(string Code, List<ushort> Stocks)> Blocks = new List<(string, List<ushort>)>();
        public List<Link> Links = new List<Link>();
        public List<Link> Commands = new List<Link>();
        public List<Link> Notices = new List<Link>();
        public byte[] SettingsXml;

        public static string DefaultDirectory
        {
            get { return Path.Combine(AppContext.BaseDirectory, "data"); }
        }

        public static MarketData Load(string dir)
        {
            var d = new MarketData();
            foreach (var f in Lines(dir, "users.txt", ' '))
                d.Users[f[0]] = f[1];
            foreach (var f in Lines(dir, "exchanges.txt", '|'))
            {
                var e = new Exchange
                {
                    Id = byte.Parse(f[0]), Name = f[1], Market = f[2], Type = byte.Parse(f[3]),
                    BidAskCount = byte.Parse(f[4]), Flags = uint.Parse(f[5])
                };
                foreach (string s in f[6].Split(','))
                {
                    string[] p = s.Split('-');
                    e.Sessions.Add((ushort.Parse(p[0]), ushort.Parse(p[1])));
                }
                d.Exchanges.Add(e);
            }
            foreach (var f in Lines(dir, "fields.txt", '|'))
                d.Fields.Add(new Field { Id = byte.Parse(f[0]), Type = byte.Parse(f[1]), Increase = f[2] != "0", Name = f[3] });
            foreach (var f in Lines(dir, "stocks.txt", '|'))
                d.Stocks.Add(new Stock
                {
                    Id = ushort.Parse(f[0]), Code = f[1], Exchange = byte.Parse(f[2]), Decimals = sbyte.Parse(f[3]),
                    BasePrice = double.Parse(f[4], System.Globalization.CultureInfo.InvariantCulture), Name = f[5]
                });
            foreach (var f in Lines(dir, "blocks.txt", '|'))
                d.Blocks.Add((f[0], f[1].Split(',').Select(ushort.Parse).ToList()));
            foreach (var f in Lines(dir, "links.txt", '|'))
                d.Links.Add(new Link { Url = f[0], Name = f[1] });
            foreach (var f in Lines(dir, "commands.txt", '|'))
                d.Commands.Add(new Link { List = int.Parse(f[0]), Url = f[1], Name = f[2], Markets = f[3] });
            foreach (var f in Lines(dir, "notice.txt", '|'))
                d.Notices.Add(new Link { Url = f[0], Name = f[1], Markets = f[2] });
            d.SettingsXml = File.ReadAllBytes(Path.Combine(dir, "settings.xml"));
            return d;
        }

        public Exchange ExchangeOf(Stock s)
        {
            return Exchanges.First(e => e.Id == s.Exchange);
        }

        private static IEnumerable<string[]> Lines(string dir, string file, char separator)
        {
            return File.ReadAllLines(Path.Combine(dir, file))
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(separator));
        }
    }
}
