/*
 * SocketRig wires the app's static services to a TCP port on this machine. It sets a fresh
 * context, in-memory settings storage, a dispatcher that runs relayed work inline, and real
 * transports. It also has blocking helpers to log in, build a chart, start a history query and
 * poll for a condition. SocketServiceTests plays the server with a TcpListener: it reads the raw
 * request packets byte by byte and writes replies built with QuoteServer's PacketWriter.
 * SettingsFileTests saves the settings into an in-memory file table and loads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Base.Context;
using Base.Context.Storage;
using Base.DataSet;
using Base.DataSet.Historic;
using Base.Service.Socket;
using Base.Services.Socket;
using Base.Services.Socket.Historic;
using Base.Services.Web.Login;
using QuoteServer;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Controls;
using Xunit;
using AppContext = Base.Context.AppContext;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The app's side of a TCP connection as the socket services run it.
	/// </summary>
	static class SocketRig
	{
		/// <summary>
		/// Runs relayed work at once on the caller's thread, so Globals are updated before a socket
		/// callback returns. The int argument is ignored.
		/// </summary>
		class InlineDispatcher : ICoreDispatcher
		{
			public void RunAsync(int v, Action p) { p(); }
		}

		class Transports : ITransPortFactory
		{
			/// <summary>
			/// Each connection the hub opens gets its own real transport.
			/// </summary>
			public ITransportResource Create() { return new ZalmeLin.iOS.Socket.TransportResource(); }
		}

		/// <summary>
		/// The settings point at 127.0.0.1:port; connections are real TCP transports.
		/// </summary>
		public static void Init(int port)
		{
			AppContext.Initialize(new Dictionary<string, object>());
			WindowsStoreStorage.Dict = new Dictionary<string, object>();
			Settings.storage = new WindowsStoreStorage();
			// Set before any connection is made, because replies are relayed through it.
			GlobalRelayer.Relayer = new InlineDispatcher();
			SocketHub._socketFactory = new Transports();
			StockItemBase.CanUpdate = true;
			// Both address settings are set, so either one the client reads points at this
			// machine.
			Settings.IPS = Settings.IPReal = "127.0.0.1";
			Settings.Port = port;
		}

		public static LoginInfo Login(string user, string password)
		{
			// The callback may arrive on a socket thread. TrySetResult keeps the first answer and
			// ignores any later one.
			var done = new TaskCompletionSource<LoginInfo>();
			SocketHub.StartLogin(user, password, li => done.TrySetResult(li));
			// If no answer comes within 10 s, the test fails here instead of hanging.
			Assert.True(done.Task.Wait(10000), "no login answer");
			return done.Task.Result;
		}

		/// <summary>
		/// A chart whose history data set takes the records of the given productor: the chart
		/// itself asks for nothing (its symbol has no code).
		/// </summary>
		public static ChartControlModel Chart()
		{
			// An exchange is put at key 0 before the chart is built.
			Globals.ExchDict[0] = new ExchangeInfo();
			var chart = new ChartControlModel();
			chart.Loaded();
			chart.FrameCtx.Study.SetSymbol(new StockItem { Code = "" });
			chart.FrameCtx.SetMasterDimensions(1000, 600);
			return chart;
		}

		public static void Query(SocketHistoricProductor productor, StockItem stock, HistoricDataSetType type, int units)
		{
			var info = new HistoricQueryInfo { stockItem = stock, DataType = type, CompUnits = units };
			productor.StartQuery(info);
		}

		/// <summary>
		/// Up to 200 polls 50 ms apart gives about 10 s. The final check asserts with the message,
		/// so a timeout names what was awaited.
		/// </summary>
		public static void WaitFor(Func<bool> condition, string what)
		{
			for (int i = 0; i < 200 && !condition(); i++)
				Thread.Sleep(50);
			Assert.True(condition(), what);
		}
	}

	/// <summary>
	/// Login and history requests as the socket services build them, read by a peer on
	/// 127.0.0.1, and the peer's replies as the services read them.
	/// </summary>
	[Collection("Statics")]
	public class SocketServiceTests : IDisposable
	{
		/// <summary>
		/// Port 0 gives a free port, which the constructor reads back after Start.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public SocketServiceTests()
		{
			listener.Start();
			SocketRig.Init(((IPEndPoint)listener.LocalEndpoint).Port);
		}

		public void Dispose()
		{
			SocketHub.Stop();
			listener.Stop();
		}

		static byte[] ReadPacket(Stream s)
		{
			var head = new byte[4];
			s.ReadExactly(head);
			// The 4-byte length counts itself, so for a length of 20 the header is copied in and
			// 16 more bytes are read. ReadExactly throws if the peer closes early.
			var packet = new byte[BitConverter.ToInt32(head)];
			head.CopyTo(packet, 0);
			s.ReadExactly(packet, 4, packet.Length - 4);
			return packet;
		}

		static string ByteString(BinaryReader r)
		{
			// A string is one length byte, its UTF-8 bytes, then a zero byte, which caps it at 255
			// bytes.
			string s = Encoding.UTF8.GetString(r.ReadBytes(r.ReadByte()));
			Assert.Equal(0, r.ReadByte());
			return s;
		}

		[Fact]
		public void LoginSendsUserAndPasswordHashAndReadsThePlainReplyIntoGlobals()
		{
			var login = Task.Run(() => SocketRig.Login("demo", "secret"));
			using var peer = listener.AcceptTcpClient();
			var stream = peer.GetStream();
			byte[] request = ReadPacket(stream);

			// Starts after the length. The byte that follows is 0 for this plain request and for
			// the plain login reply, and 1 for the compressed history reply.
			var r = new BinaryReader(new MemoryStream(request, 4, request.Length - 4));
			Assert.Equal(0, r.ReadByte());
			Assert.Equal(Server.Login, r.ReadUInt16());
			Assert.Equal(3, r.ReadUInt16());
			Assert.Equal("demo", ByteString(r));
			// The password travels only as its length-prefixed MD5 hash.
			Assert.Equal(MD5.HashData(Encoding.UTF8.GetBytes("secret")), r.ReadBytes(r.ReadByte()));
			Assert.StartsWith(SocketService.twoLetterISOLanguageName + ";", ByteString(r));
			Assert.Equal(0, r.ReadUInt16());
			Assert.Equal(0, r.BaseStream.Length - r.BaseStream.Position);

			// The protocol version 3 written here comes back as Settings.ServerProtocolVersion,
			// the ticket as LoginInfo.Ticket, and the four words as Globals.UserInfo.
			var w = new PacketWriter(Server.Login).U16(3).U8(1).BStr("T1").U16(3).U32(11).U32(12).U32(13).U32(14);
			// Four records follow, which read back below as exchange SH, field 4, stock 2 and a
			// block holding stock 2. The closing U16(0) ends the list. 'S' | 'H' << 8 packs the
			// two letters into a u16, with 'S' in the low byte.
			w.U16(1).U8(0x01).U8(1).BStr("上海证券交易所").U8(0).U16('S' | 'H' << 8).U32(0).U8(2).U8(5).U8(0)
				.U16(570).U16(690).U16(780).U16(900);
			w.U16(1).U8(0x02).U8(1).U8(4).BStr("最新").U8((byte)FieldType.PriceField).U8(1);
			w.U16(1).U8(0x00).U8(1).U16(2).BStr("600000").BStr("").BStr("浦发银行").U8(0).U8(0).U8(2);
			w.U16(1).U8(0x28).U8(1).BStr("上证A股").U16(1).U16(2);
			w.U16(0);
			byte[] reply = w.ToPacket();
			// Checks that this reply goes out uncompressed, as the test name says.
			Assert.Equal(0, reply[4]);
			stream.Write(reply);

			Assert.True(login.Wait(10000));
			Assert.Equal("T1", login.Result.Ticket);
			Assert.Equal(new uint[] { 11, 12, 13, 14 }, Globals.UserInfo);
			Assert.Equal(3, Settings.ServerProtocolVersion);
			Assert.Equal("SH", Globals.ExchDict[0].MarketString);
			Assert.Equal(242, Globals.ExchDict[0].TotalCount);
			Assert.Equal(FieldType.PriceField, Globals.FieldList[4].Type);
			StockItem stock = Globals.VarIDDict[2];
			Assert.Equal("浦发银行", stock.Name);
			Assert.Equal("600000", stock.InternalCode);
			Assert.Equal("SH", stock.Exchange.MarketString);
			Assert.Contains(Globals.BlockList, b => b.Code == "上证A股" && b.vStock.Count == 1 && b.vStock[0] == 2);
		}

		[Fact]
		public void ServerClosingTheConnectionMakesTheClientReconnectWithReLogin()
		{
			var login = Task.Run(() => SocketRig.Login("demo", "secret"));
			var peer = listener.AcceptTcpClient();
			ReadPacket(peer.GetStream());
			// A minimal login reply with no records, just enough for the login to succeed.
			peer.GetStream().Write(new PacketWriter(Server.Login).U16(3).U8(1).BStr("T1").U16(3).U32(1).U32(2).U32(3).U32(4).U16(0).ToPacket());
			Assert.NotNull(login.Result);

			// Closing the socket from this side must make the client connect again by itself.
			peer.Close();
			var accept = listener.AcceptTcpClientAsync();
			Assert.True(accept.Wait(10000), "no reconnection");
			using var again = accept.Result;
			byte[] request = ReadPacket(again.GetStream());

			// Skips the length and the flag byte.
			var r = new BinaryReader(new MemoryStream(request, 5, request.Length - 5));
			Assert.Equal(Server.ReLogin, r.ReadUInt16());
			Assert.Equal(3, r.ReadUInt16());
			Assert.Equal("demo", ByteString(r));
			Assert.Equal(MD5.HashData(Encoding.UTF8.GetBytes("secret")), r.ReadBytes(r.ReadByte()));
			// The language string is read past without being checked.
			ByteString(r);
			// The word that ends the request is 1 here, where the first login sent 0.
			Assert.Equal(1, r.ReadUInt16());
		}

		[Fact]
		public void HistoryRequestCarriesTheQueryAndTheCompressedReplyBecomesTheChartsRecords()
		{
			// The version and the first three UserInfo words are set so that the request can be
			// checked for echoing them.
			Settings.ServerProtocolVersion = 3;
			Globals.UserInfo[0] = 21; Globals.UserInfo[1] = 22; Globals.UserInfo[2] = 23;
			var stock = new StockItem { ID = 5, Code = "601318", Name = "中国平安", Dec = 2, exchange2 = 0 };
			Globals.VarIDDict[5] = stock;
			var chart = SocketRig.Chart();

			SocketRig.Query(new SocketHistoricProductor(), stock, HistoricDataSetType.Day, 1);
			using var peer = listener.AcceptTcpClient();
			var stream = peer.GetStream();
			byte[] request = ReadPacket(stream);

			var r = new BinaryReader(new MemoryStream(request, 4, request.Length - 4));
			Assert.Equal(0, r.ReadByte());
			Assert.Equal(Server.HistoryEx, r.ReadUInt16());
			Assert.Equal(1, r.ReadUInt16());
			// The stock's ID, not its code, identifies it on the wire.
			Assert.Equal(5, r.ReadInt32());
			Assert.Equal((ushort)HistoricDataSetType.Day, r.ReadUInt16());
			Assert.Equal(1, r.ReadUInt16());
			Assert.Equal(0u, r.ReadUInt32());
			Assert.Equal(0u, r.ReadUInt32());
			Assert.Equal(new uint[] { 21, 22, 23 }, new[] { r.ReadUInt32(), r.ReadUInt32(), r.ReadUInt32() });
			Assert.Equal(0, r.BaseStream.Length - r.BaseStream.Position);

			// 100 bars a day apart from 2025-01-02 (China time), low rising 0.10 a bar.
			uint first = (uint)(new DateTime(2025, 1, 2).AddHours(-8) - new DateTime(1970, 1, 1)).TotalSeconds;
			var w = new PacketWriter(Server.HistoryEx).I32(5).U16((ushort)HistoricDataSetType.Day).U16(1).I32(60).F32(0).F32(0);
			for (int i = 0; i < 100; i++)
				w.U32(i == 0 ? first / 60 : 1440).I32(20).I32(50).I32(1000 + 10 * i).I32(30).F32(1000).F32(10000).U32(0);
			byte[] reply = w.ToPacket();
			// PacketWriter set the flag to 1, marking this reply as compressed.
			Assert.Equal(1, reply[4]);
			stream.Write(reply);

			SocketRig.WaitFor(() => chart.FrameCtx.Proxy.RecordCount == 100, "history records");
			// Bar times come back as China-time midnights, one day apart.
			Assert.Equal(new DateTime(2025, 1, 2), chart.FrameCtx.Proxy.GetDateTime(0));
			Assert.Equal(new DateTime(2025, 1, 3), chart.FrameCtx.Proxy.GetDateTime(1));
			Assert.Equal(10.30, chart.FrameCtx.Proxy[0, 4], 4);
			Assert.Equal(20.40, chart.FrameCtx.Proxy[99, 2], 4);
		}
	}

	/// <summary>
	/// The settings file sky1.dat, written back to front by FlatBufferBuilder and read front to
	/// back by FlatBufferReader.
	/// </summary>
	[Collection("Statics")]
	public class SettingsFileTests
	{
		class MemoryFiles : IFileUtil
		{
			/// <summary>
			/// Keyed by the name as given, since GetAbsolutePath returns it unchanged.
			/// </summary>
			public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
			public string GetAbsolutePath(string FileName) { return FileName; }
			public bool FileExists(string filename) { return Files.ContainsKey(filename); }
			public bool SaveToFile(string FileName, byte[] dat) { Files[FileName] = dat; return true; }
			public byte[] LoadFromFile(string FileName) { return Files.TryGetValue(FileName, out var d) ? d : null; }
		}

		class MemoryStorage : LocalStorage
		{
			readonly Dictionary<string, object> values = new Dictionary<string, object>();
			/// <summary>
			/// Only the setter is overridden; the tests read values through TryGetValue.
			/// </summary>
			public override object this[string key] { set { values[key] = value; } }
			public override bool TryGetValue(string key, out object value) { return values.TryGetValue(key, out value); }
			public override void Save() { }
		}

		[Fact]
		public void SavedSettingsLoadBack()
		{
			var files = new MemoryFiles();
			FileUtils.file = files;
			// Routes the settings' file and key-value access to memory before anything is written.
			Settings.storage = new MemoryStorage();
			Settings.Language = "zh";
			Settings.IPS = "127.0.0.1;localhost";
			Settings.UserName = "张三";
			Settings.Password = "zhang3";
			Settings.Favorite = "SH600000;SZ000001";
			Settings.Title = "行情";
			Settings.Tel = "021-12345678";
			Settings.IsAutoLogin = false;
			Settings.Save();

			// A new, empty storage before Load, so every asserted value must come back from the
			// saved file bytes.
			Settings.storage = new MemoryStorage();
			Settings.Load();

			Assert.Equal("zh", Settings.Language);
			Assert.Equal("127.0.0.1;localhost", Settings.IPS);
			Assert.Equal("张三", Settings.UserName);
			Assert.Equal("zhang3", Settings.Password);
			Assert.Equal("SH600000;SZ000001", Settings.Favorite);
			Assert.Equal("行情", Settings.Title);
			Assert.Equal("021-12345678", Settings.Tel);
			Assert.False(Settings.IsAutoLogin);
			// IsSaveCredentials is never set in this test, yet it loads as true.
			Assert.True(Settings.IsSaveCredentials);
		}
	}
}
