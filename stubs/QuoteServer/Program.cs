// Stand-in: entry point of the QuoteServer stand-in (a small market-data server for the app's
// protocol). Usage: QuoteServer [port] [data directory]; port 8810 by default.
using System;
using System.Threading;

namespace QuoteServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8810;
            string dir = args.Length > 1 ? args[1] : MarketData.DefaultDirectory;
            var server = new Server(MarketData.Load(dir), Bars.ChinaNow);
            server.Start(port);
            Console.WriteLine("QuoteServer (stand-in) listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
