/*
 * Runs the login and live-price socket: it logs in, loads the global stock, exchange, field and
 * page tables from the login reply, and then keeps stock prices current. BeginLogin hashes the
 * password and sends a login packet. OnData splits length-prefixed packets and dispatches them by
 * type: login replies fill the globals and set LoginOK, price packets update stock values and
 * views, IP packets may switch server before logging in, and message packets become prompts.
 * UpdateStock is meant to be called periodically; it sends subscribe and unsubscribe lists, or a
 * keepalive test packet after 20 quiet seconds. After a successful login, a dropped connection or
 * exception leads to Pause and Relogin, which resend a cached relogin packet up to five times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Base.Services.Web;
using Base.Services.Web.Login;
using FlatBuffers;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using Base.Context;
namespace Base.Services.Socket.Login
{
    class SocketLoginService : SocketService
    {
        /// <summary>
        /// Built once and shared by every instance, since the test packet has no variable fields.
        /// </summary>
        private static byte[] TestCommand = null;
        /// <summary>
        /// Pool of StockItem objects reused when the stock table is parsed; row i of each table
        /// writes into entry i.
        /// </summary>
        private static List<StockItem> AllStockItem = new List<StockItem>();
        /// <summary>
        /// UpdateStock sends the subscription packet only while this is true.
        /// </summary>
        private static bool canAsk = true;
        public LoginInfo Info;
        /// <summary>
        /// The language code and device string joined by a semicolon, sent in every login packet.
        /// </summary>
        private string LoginString { get { return twoLetterISOLanguageName + ";" + StockItem.deviceString; } }
        private string Username;
        private string Password;
        private byte[] byPassword;
        private List<byte[]> commandList = new List<byte[]>();
        /// <summary>
        /// SendCommandDirect resets this, so the test packet goes out only after TestSpan passes
        /// with nothing sent.
        /// </summary>
        private DateTime LastTestTime = DateTime.Now;
        private TimeSpan TestSpan = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Scratch list in UpdateStock holding items with no users, which are removed from the
        /// shared active list after the loop.
        /// </summary>
        private IList<StockItem> ActiveList = new List<StockItem>();
        /// <summary>
        /// Caps automatic relogins at five; a successful login resets it to 0.
        /// </summary>
        private int ReloginCount;
        /// <summary>
        /// Startup flag from the server's login reply, echoed back as the first field of the next
        /// login packet.
        /// </summary>
        byte byStartup;
        /// <summary>
        /// True after a successful login; Pause, Resume and OnException use it to choose a silent
        /// relogin over the base behaviour.
        /// </summary>
        bool SaveLoginOK;
        /// <summary>
        /// Built once after the first successful login and resent by Relogin, so later relogins do
        /// not need the stored user name and password.
        /// </summary>
        byte[] ReloginPacket;
        internal SocketLoginService()
        {
            isLoginSocket = true;
        }
        /// <summary>
        /// base.DoFinish runs on a separate task, so OnData continues without waiting for the
        /// completion callback.
        /// </summary>
        void DoFinish(string message)
        {
            new Task(() => { base.DoFinish(message); }).Start();
        }
        /// <summary>
        /// An unrequested drop after login, with fewer than five relogins made, pauses and relogs
        /// in and keeps the login state. Otherwise an unrequested drop is reported through
        /// DoFinish, and in every case the login state is then cleared.
        /// </summary>
        protected override void OnDisconnected(string message)
        {
            base.OnDisconnected(message);

            if (!m_bDisconnectRequest)
            {
                if (StockItem.LoginOK && ReloginCount < 5)
                {
                    Pause();
                    Relogin();
                    return;
                }
                else
                    DoFinish(message);
            }
            UserDisconnected();
        }
        /// <summary>
        /// Cycles the connection once ConnectTime has passed since LastTime; because SaveLoginOK is
        /// set after login, Resume then logs in again.
        /// </summary>
        public void IdleTestConnection()
        {
            if (isConnected && !m_bDisconnectRequest) if (StockItem.LoginOK)
                {
                    if (DateTime.Now - LastTime > ConnectTime)
                    {
                        Pause();
                        LastTime = DateTime.Now;
                        Resume();
                    }
                }
        }
        private byte[] GetTestPacketData()
        {
            if (TestCommand == null) { TestCommand = GetSimplePacketData(PacketType.TestPacket); }
            return TestCommand;
        }
        private byte[] GetSimplePacketData(PacketType packet)
        {
            builderThis.Clear(); builderThis.AddUshort((ushort)packet); builderThis.Finish(); return builderThis.SizedByteArray();
        }
        /// <summary>
        /// Reads a discarded ushort, then sum, current and count, and appends count server entries
        /// to Globals.IPList. If sum - current is below 1024 and ConnectTime.Seconds is above 1,
        /// the server is switched on a task before logging in. Otherwise, including when count is
        /// 0, the login goes out on the current connection.
        /// </summary>
        private void SerializeIPPacket(FlatBufferReader reader)
        {
            int r = reader.GetUshort();
            ushort sum = reader.GetUshort();
            ushort current = reader.GetUshort();
            ushort count = reader.GetUshort();
            if (count > 0)
            {
                for (int j = 0; j < count; j++)
                {
                    CIPInfo info = new CIPInfo()
                    {
                        MaxCount = reader.GetUshort(),
                        OnLineCount = reader.GetUshort(),
                        IP = reader.GetByteString()
                    };
                    Globals.IPList.Add(info);
                }
                if (sum - current < 1024 && ConnectTime.Seconds > 1)
                {
                    // The login packet is built on this thread before the task starts, because
                    // builderThis is shared by every packet builder here.
                    var cmd = GetLoginData();
                    new Task(() =>
                    {
                        SwitchIP();
                        SendCommandDirect(cmd);
                    }).Start();
                    return;
                }
            }
            SendCommandDirect(GetLoginData());
        }
        /// <summary>
        /// A non-zero startup byte means success. The protocol version is capped at 3. From version
        /// 3 the server client version and four user-info values follow, and the history requests
        /// later send three of these values. A fresh login then reads the tables; a relogin skips
        /// them.
        /// </summary>
        void SerializeLoginPacket(FlatBufferReader reader, bool isRelogin)
        {
            ushort version = reader.GetUshort();
            if (version > 3) { version = 3; }
            byStartup = reader.GetByte();
            bool br = byStartup != 0;
            string ticket = reader.GetByteString();
            if (br)
            {
                if (version > 2)
                {
                    Settings.ServerClientVersion = reader.GetUshort();
                    for (int i = 0; i < 4; i++)
                    {
                        Globals.UserInfo[i] = reader.GetUint();
                    }
                    Settings.ServerProtocolVersion = version;
                }
                ReloginCount = 0;
                Info = new LoginInfo();
                Info["ticket"] = ticket;
                Info["status"] = "ok";
                if (!isRelogin)
                {
                    // The tables follow one another: each starts with a row count, a type byte and
                    // a version byte, and a count of 0 ends the list.
                    while (true)
                    {
                        ushort count = reader.GetUshort();
                        if (count == 0)
                        {
                            break;
                        }
                        byte type = reader.GetByte();
                        byte version1 = reader.GetByte();

                        // The pool only grows, so stock items from a longer earlier list stay
                        // allocated and are overwritten row by row.
                        if (AllStockItem.Count < count)
                        {
                            for (int k = AllStockItem.Count; k < count; k++)
                            {
                                AllStockItem.Add(new StockItem());
                            }
                        }
                        for (int i = 0; i < count; i++)
                        {
                            switch (type)
                            {
                                // Stock row: stored in VarIDDict by ID, which is how price and
                                // history packets find the stock and its decimals.
                                case 0x00:
                                    {
                                        var item = AllStockItem[i];
                                        item.ID = reader.GetUshort();
                                        item.Code = reader.GetByteString();
                                        item.InternalCode = reader.GetByteString();
                                        item.Name = reader.GetByteString();
                                        item.exchange = reader.GetByte();
                                        item.exchange2 = reader.GetByte();
                                        item.Dec = reader.GetSByte();
                                        item.Init();
                                        //2013-05-06, compatible
                                        if (string.IsNullOrEmpty(item.InternalCode)) { item.InternalCode = item.Code; }
                                        Globals.VarIDDict[item.ID] = item;
                                        break;
                                    }
                                case 0x01:
                                    {
                                        // Bit 0 of the uint gives SpanWeekEnd. TimePeriod pairs of
                                        // start and end values follow the fixed fields.
                                        var item = new ExchangeInfo()
                                        {
                                            Name = reader.GetByteString(),
                                            ID = reader.GetByte(),
                                            Market = reader.GetUshort(),
                                            SpanWeekEnd = (reader.GetUint() & 1) != 0,
                                            TimePeriod = reader.GetByte(),
                                            BidAskCount = reader.GetByte(),
                                            ExchangeType = reader.GetByte(),
                                        };
                                        item.Start = new ushort[item.TimePeriod];
                                        item.End = new ushort[item.TimePeriod];
                                        for (byte k = 0; k < item.TimePeriod; k++)
                                        {
                                            item.Start[k] = reader.GetUshort();
                                            item.End[k] = reader.GetUshort();
                                        }
                                        item.Init();
                                        Globals.ExchDict[item.ID] = item;

                                        break;
                                    }
                                case 0x28: //40
                                    {
                                        // Block row: a code followed by a ushort count of ushort
                                        // stock IDs.
                                        var item = new CBlock();
                                        item.Code = reader.GetByteString();
                                        var co = reader.GetUshort();
                                        item.vStock = new List<int>();
                                        for (ushort k = 0; k < co; k++)
                                        {
                                            item.vStock.Add(reader.GetUshort());
                                        }
                                        Globals.BlockList.Add(item);
                                        break;
                                    }
                                case 0x02:
                                    {
                                        var item = new FieldInfo()
                                        {
                                            ID = reader.GetByte(),
                                            Name = reader.GetByteString(),
                                            Type = (FieldType)reader.GetByte(),
                                            Increase = reader.GetByte() != 0
                                        };
                                        Globals.FieldList[item.ID] = item;
                                        break;
                                    }
                                // Rows are position-dependent: row 0 sets the home page when its
                                // URL is non-empty, row 2 gives the company name and phone number,
                                // and all other rows are read only to advance the reader.
                                case 0x29: //41
                                    {
                                        var item = reader.GetByteString();
                                        var title = reader.GetByteString();
                                        if (i == 0)
                                        {
                                            if (item.Length > 0)
                                            {
                                                Globals.HomePage.URL = item;
                                                Globals.HomePage.Name = title;
                                            }
                                        }
                                        else if (i == 2)
                                        {
                                            Settings.Company = title;
                                            Settings.Tel = item;
                                        }
                                        break;
                                    }
                                case 0x2a: //42
                                case 0x2b:
                                case 0x2c:
                                case 0x2d:
                                    {
                                        var item = new UrlPages()
                                        {
                                            URL = reader.GetByteString(),
                                            Name = reader.GetByteString(),
                                            Markets = reader.GetByteString(),
                                        };
                                        // Types 42 to 45 map to CommandList slots 0 to 3; for
                                        // example 0x2c (44) goes to slot 2.
                                        Globals.CommandList[type - 42].Add(item);
                                        break;
                                    }
                                case 0x14: //20
                                    {
                                        // Unlike the other page rows, the URL is read with
                                        // GetString, and the received name is replaced by the
                                        // login message text.
                                        var item = new UrlPages()
                                        {
                                            URL = reader.GetString(),
                                            Name = reader.GetByteString(),
                                            Markets = reader.GetByteString(),
                                        };
                                        item.Name = StockItem.LoginMessage;
                                        Globals.AddPrompt(item);
                                        break;
                                    }
                                case 0x20: //32
                                    {
                                        var item = reader.GetArray();
                                        // Only the first row of a settings table is applied.
                                        if (i == 0)
                                        {
                                            Settings.LoadSettings(item);
                                        }

                                        break;
                                    }
                                // Types 51 to 55 are read and thrown away; the reads still have to
                                // happen so the reader stays aligned with the rows after them.
                                case 55:
                                    {
                                        var item = reader.GetByteArray();
                                        break;
                                    }
                                case 52:
                                    {
                                        var item = reader.GetByte();
                                        break;
                                    }
                                case 51:
                                    {
                                        var item = reader.GetUshort();
                                        break;
                                    }
                                case 53:
                                    {
                                        var item = reader.GetByteString();
                                        break;
                                    }
                                case 54:
                                    {
                                        var item = reader.GetString();
                                        // Only the first row becomes a login prompt.
                                        if (i == 0)
                                        {
                                            var url = new UrlPages()
                                            {
                                                URL = item,
                                                Name = StockItem.LoginMessage
                                            };
                                            Globals.AddPrompt(url);
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
                if (ReloginPacket == null)
                {
                    // The relogin packet must be built before Username is cleared, because
                    // GetLoginData writes Username into the packet.
                    ReloginPacket = GetLoginData(PacketType.ReLoginPacket);
                    Username = null; 
                    Password = null;
                }
                {
                    SaveLoginOK =StockItem.LoginOK= true;
                }
                // The globals are initialized before pending commands go out on the new session.
                Globals.InitSelf();
                DoPendingCommand();
            }
            else
            {
                // On failure the ticket string carries the server's message and is passed on as
                // the disconnect reason.
                SaveLoginOK=StockItem.LoginOK= false;
                OnDisconnected(ticket);
            }
        }

        /// <summary>
        /// Records follow one another until the reader is empty: a stock ID, a pair count, then
        /// count pairs of field index and float value. Indexes below 48 are stored in Value. For
        /// stocks that already have data each index sets its ChangeFlag bit, and the price index
        /// also sets bits 6 and 7. A stock without data gets every bit set instead.
        /// </summary>
        void SerializePricePacket(FlatBufferReader reader)
        {
            while (reader.hasData())
            {
                StockItem item;
                int id = reader.GetInt();
                Globals.VarIDDict.TryGetValue(id, out item);

                if (item != null)
                {
                    byte count = reader.GetByte();
                    var change = new StockItemChangeInfo();
                    change.Item = item;

                    for (int j = 0; j < count; j++)
                    {
                        byte index = reader.GetByte();
                        float value = reader.GetFloat();
                        if (index < 48)
                        {
                            item.Value[index] = value;
                        }
                        if (item.hasData)
                        {
                            // A ulong shift uses only the low six bits of the count, so an index
                            // of 64 or more sets bit index - 64.
                            change.ChangeFlag |= ((ulong)1L << index);
                            if (index == (byte)VCPIndex.PriceIndex)
                            {
                                change.ChangeFlag |= (ulong)1 << 6;
                                change.ChangeFlag |= (ulong)1 << 7;
                            }

                        }
                    }
                    if (item.hasData) { StockItemBase.g_UpdatedList.Add(change); item.ChangeFlag = change.ChangeFlag; }
                    else { item.ChangeFlag = ulong.MaxValue; }
                    item.PriceChange();
                }
                else
                {
                    // Pairs for unknown IDs are still consumed so the next record starts at the
                    // right offset.
                    byte count = reader.GetByte();
                    for (int j = 0; j < count; j++)
                    {
                        byte index = reader.GetByte();
                        float value = reader.GetFloat();
                    }
                }
            }
            Update();
        }
        /// <summary>
        /// Runs under StockItemBase.locker: each active stock flagged needUpdate refreshes its view
        /// once and the flag is cleared.
        /// </summary>
        void Update()
        {
            if (StockItem.CanUpdatePrice)
            {
                lock (StockItemBase.locker)
                {
                    foreach (StockItem current in StockItemBase.ActiveList)
                        if (current.needUpdate)
                        {
                            current.UpdateView();
                            current.needUpdate = false;
                        }
                }
            }
        }
        /// <summary>
        /// Uses the same framing as the history socket, with a limit of 0x80000. A bad length or
        /// any parse exception ends the session with SocketDataError and returns without removing
        /// the consumed bytes.
        /// </summary>
        protected override void OnData()
        {
            PrepareBufferAll();
            int pos = 0;
            while (pos < m_AllDataCount - 6)
            {
                int pktLength = bbAll.GetInt(pos);
                if (pktLength > 0x80000 || pktLength <= 0)
                {
                    DoFinish(StockItem.SocketDataError);
                    return;
                }
                if (pktLength > m_AllDataCount - pos)
                {
                    break;
                }
                if (AllDataReceived[pos + 4] != 0)
                    readerThis = DecompressBuffer(AllDataReceived, pos, pktLength);
                else
                    readerThis = GetReader(bbAll, pos + 5, pos + pktLength);
                try
                {
                    PacketType type = (PacketType)readerThis.GetUshort();
                    switch (type)
                    {
                        case PacketType.LoginPacket:
                            SerializeLoginPacket(readerThis, false);
                            // Only a successful first login completes BeginLogin's callback;
                            // relogins stay silent.
                            if(StockItem.LoginOK)
                            {
                                DoFinish(null);
                            }
                            break;
                        case PacketType.ReLoginPacket:
                            SerializeLoginPacket(readerThis, true);
                            break;
                        case PacketType.PricePacket:
                            SerializePricePacket(readerThis);
                            break;
                        case PacketType.IPPacket:
                            SerializeIPPacket(readerThis);
                            break;
                        case PacketType.MessagePacket:
                            var url = new UrlPages()
                            {
                                URL = readerThis.GetString(),
                                Name = readerThis.GetByteString(),
                                Markets = readerThis.GetByteString(),
                            };
                            // Server-side marker names are replaced with the local login-message
                            // and notice titles; OnMessage fires only when AddPrompt accepts the
                            // page.
                            if (url.Name == StockItem.LoginMessageI) { url.Name = StockItem.LoginMessage; }
                            else if (url.Name == StockItem.PublicNoticeI) { url.Name = StockItem.PublicNotice; }
                            if (Globals.AddPrompt(url))
                            {
                                OnMessage(url);
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    DoFinish(StockItem.SocketDataError);
                    return;
                }
                pos += pktLength;
            }
            if (pos > 0) { RemoveData(pos); }
        }
        /// <summary>
        /// With NeedSend set, builds one InfoPacket of (1, ID) for each used stock not yet sent and
        /// (0, ID) for each unused stock that was sent, with the count added after the entries.
        /// Example: A used and unsent, B unused and sent, C unused and unsent gives (1, A), (0, B),
        /// count 2, and B and C leave the active list. With nothing to send, a test packet goes out
        /// after 20 quiet seconds.
        /// </summary>
        public void UpdateStock()
        {
            if (StockItem.LoginOK)
            {
                if (StockItem.NeedSend)
                {
                    lock (StockItemBase.locker)
                    {
                        builderThis.Clear();
                        ushort count = 0;
                        ActiveList.Clear();
                        var slist = StockItem.ActiveList;
                        foreach (StockItem item in slist)
                        {
                            if (item.useCount > 0 && !item.Sended)
                            {
                                item.Sended = true;
                                builderThis.AddByte(1);
                                builderThis.AddInt(item.ID);
                                count++;
                            }
                            else if (item.useCount == 0)
                            {
                                if (item.Sended)
                                {
                                    item.Sended = false;
                                    builderThis.AddByte(0);
                                    builderThis.AddInt(item.ID);
                                    count++;
                                }
                                ActiveList.Add(item);
                            }
                        }
                        // Removal happens after the foreach because the list cannot change while
                        // it is being enumerated.
                        foreach (StockItem item in ActiveList)
                        {
                            slist.Remove(item);
                        }

                        if (canAsk)
                        {
                            if (count > 0)
                            {
                                builderThis.AddUshort(count);
                                builderThis.AddUshort((ushort)PacketType.InfoPacket);
                                builderThis.Finish();
                                SendCommandDirect(builderThis.SizedByteArray());
                            }
                        }
                        // NeedSend is cleared even when count is 0 or canAsk is false.
                        StockItem.NeedSend = false;
                    }
                }
                else


                    if (DateTime.Now - LastTestTime > TestSpan)
                    {
                        SendCommandDirect(GetTestPacketData());
                    }
            }
            IdleTestConnection();
        }
        /// <summary>
        /// Field order: startup flag, login string, password hash, user name, client protocol 3 and
        /// the packet type.
        /// </summary>
        byte[] GetLoginData(PacketType packet = PacketType.LoginPacket)
        {
            builderThis.Clear();
            builderThis.AddUshort(byStartup);
            builderThis.CreateByteString(LoginString);
            builderThis.CreateByteArray(byPassword); 
            builderThis.CreateByteString(Username);
            builderThis.AddUshort(3);
            builderThis.AddUshort((ushort)(packet));
            builderThis.Finish();
            return builderThis.SizedByteArray();
        }
        /// <summary>
        /// Runs the UTF-8 bytes of the input through the MD5 class; only the resulting bytes are
        /// sent, never the plain password.
        /// </summary>
        public static byte[] GetHash(string input)
        {
            MD5 md5 = new MD5();
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] message = utf8.GetBytes(input);
            md5.SetSrc(message);
            return md5.MD5Byte();
        }

        public void BeginLogin(string user, string password, Action<Exception> finished)
        {
            // Clears all global tables, adds selfStock as the first block and sets protocol
            // version 1 until the login reply raises it.
            Globals.ClearAll();
            Globals.BlockList.Add(Globals.selfStock);
            Settings.arrIP = Settings.IPS.Split(';');
            Settings.ServerProtocolVersion = 1;
            Username = user;
            Password = password;
            byPassword = GetHash(password);

            ReloginCount = 0;
            ExceptionReported = false;
            SaveLoginOK = false;
            Execute(GetLoginData(), finished);
        }
        /// <summary>
        /// Sends straight through the transport, without SendCommandDirect's connected check and
        /// without updating LastTestTime.
        /// </summary>
        void DoPendingCommand()
        {
            if (commandList.Count > 0)
            {
                for (int i = 0; i < commandList.Count; i++)
                {
                    transport.SendData(commandList[i]);
                }
                commandList.Clear();
            }
        }
        /// <summary>
        /// A command is dropped, not queued, when the transport is down.
        /// </summary>
        void SendCommandDirect(byte[] cmd)
        {
            if (transport.IsConnected)
            {
                transport.SendData(cmd);
                LastTestTime = DateTime.Now;
            }
        }
        /// <summary>
        /// Protocol version 1 also makes history requests leave out the user-info fields.
        /// </summary>
        void UserDisconnected()
        {
            StockItem.LoginOK = false;
            Settings.ServerProtocolVersion = 1;
            Globals.UserInfo[0] = Globals.UserInfo[1] = Globals.UserInfo[2] = Globals.UserInfo[3] = 0;
        }
        /// <summary>
        /// After a login, marks the disconnect as requested and drops the connection. Every active
        /// stock is then marked unsent with NeedSend set, so UpdateStock resubscribes all of them
        /// once logged in again. SaveLoginOK is left set, so Relogin can still proceed.
        /// </summary>
        public override void Pause()
        {
            if (SaveLoginOK)
            {
                UserDisconnected();
                m_bDisconnectRequest = true;
                if (transport != null)
                {
                    transport.DisconnectAsync();
                }
                lock (StockItemBase.locker)
                {
                    foreach (StockItem item in StockItemBase.ActiveList)
                    {
                        item.Sended = false;
                    }
                    StockItemBase.NeedSend = true;
                }
            }
            else base.Pause();
        }
        void Relogin()
        {
            LastTime = DateTime.Now;
            ExceptionReported = false;
            // Blocks the calling thread for one second before the cached relogin packet is sent.
            Task.Delay(1000).Wait();
            if (SaveLoginOK)
            {
                ReloginCount++;
                Execute(ReloginPacket, null);
            }
        }
        public override void Resume()
        {
            base.Resume();
            if (SaveLoginOK)
            {
                Relogin();
            }
        }
        /// <summary>
        /// While logged in and under the relogin cap, an exception is handled by relogging in;
        /// otherwise the base handler reports it.
        /// </summary>
        protected override void OnException(Exception e)
        {
            if (SaveLoginOK && ReloginCount < 5)
            {
                if (StockItem.LoginOK) { Pause(); }
                Relogin();
            }
            else
                base.OnException(e);
        }
    }
}
