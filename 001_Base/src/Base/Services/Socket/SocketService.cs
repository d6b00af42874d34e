/*
 * Base class for socket clients that connect to a server, send byte requests and collect the
 * replies into one growing buffer. Execute stores the completion callback and sends on a
 * background task, connecting first if needed, either by searching the server list through
 * SwitchIP or by reconnecting to the last resolved address. Each received chunk is appended to
 * AllDataReceived under lock(this), and once the buffered bytes reach the 4-byte length prefix,
 * OnData is relayed to the subclass, which reads through the FlatBuffers helpers and frees
 * consumed bytes with RemoveData. The m_bDisconnectRequest flag is shared by all of these paths:
 * while it is set, connect loops stop, incoming data is dropped and completion reports are
 * suppressed.
 */
using Base.Service.Socket;
using Base.Services.Socket.Historic;
using Base.Services.Web.Login;
using Ionic.Zlib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

using FlatBuffers;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;

namespace Base.Services.Socket
{
    abstract class SocketService
    {
        /// <summary>
        /// Static, so it is shared by every instance; after the first non-null exception is
        /// reported, later ones are swallowed, and nothing in this class clears it.
        /// </summary>
        public static bool ExceptionReported = false;
        public static event EventHandler<System.Exception> FeedException;
        /// <summary>
        /// Seeded from the current second, so there are only 60 possible seeds; it picks the random
        /// starting server in SwitchIP.
        /// </summary>
        private Random randomer = new Random(DateTime.Now.Second);
        
        internal DateTime LastTime;
        internal TimeSpan ConnectTime = TimeSpan.FromSeconds(40);
        /// <summary>
        /// This field initializer runs before the constructor, so the factory in SocketHub must
        /// already be set.
        /// </summary>
        protected ITransportResource transport = SocketHub._socketFactory.Create();
        /// <summary>
        /// Set by Pause and Destroy and cleared by Resume, Startup and ExecuteAsyn.
        /// </summary>
        protected bool m_bDisconnectRequest = false;
        
        protected bool isLoginSocket = false;
        protected bool isConnected = false;
        public static string twoLetterISOLanguageName = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// Besides receiving the result, a non-null callback makes Connect search the full server
        /// list instead of reconnecting to the last address.
        /// </summary>
        protected Action<System.Exception> finish = null;

        #region 公共基础方法
        public SocketService()
        {
            this.Startup();
            this.isLoginSocket = false;
        }

        void Transport_ConnectionError(ITransportResource i)
        {
            OnDisconnected(StockItemBase.NetworkDisconnected);
        }

        protected virtual void OnDisconnected(string message)
        {
            this.isConnected = false;
        }
        /// <summary>
        /// Scratch buffers for DecompressBuffer that are reused, so each call overwrites the
        /// previous contents.
        /// </summary>
        byte[] working = new byte[1024];
        MemoryStream output = new MemoryStream(10240);
        MemoryStream input = new MemoryStream(10240);
        /// <summary>
        /// Also called after SwitchIP swaps in a new transport, so the handlers and the cleared
        /// flag follow the adopted connection.
        /// </summary>
        void Startup()
        {
            //开启监听数据
            transport.DataReceived += Transport_DataReceived;
            transport.ConnectionError += Transport_ConnectionError;
            this.m_bDisconnectRequest = false;
        }

        /* 关闭服务*/
        public virtual void Pause()
        {
            // Only marks the request and disconnects; Resume just clears the flag, so reconnection
            // waits for the next ExecuteAsyn.
            if (transport != null)
            {
                this.m_bDisconnectRequest = true;
                transport.DisconnectAsync();
                this.isConnected = false;
            }
        }
        public virtual void Resume()
        {
            this.m_bDisconnectRequest = false;
        }

        /// <summary>
        /// The handlers are detached before disconnecting so late events cannot reach this
        /// instance, and nulling transport makes later Execute calls return at once.
        /// </summary>
        public void Destroy()
        {
            lock (this)
                if (transport != null)
                {
                    this.m_bDisconnectRequest = true;
                    transport.DataReceived -= Transport_DataReceived;
                    transport.ConnectionError -= Transport_ConnectionError;
                    transport.DisconnectAsync();
                    OnDisconnected(null);
                    transport = null;
                }
        }
        private bool IsNumericAddress(string ip)
        {
            bool r=true;
            for (int i = 0; i < ip.Length; i++)
            {
                if (ip[i] != '.')
                {
                    if (ip[i] > '9' || ip[i] < '0')
                    {
                        r = false;
                    }
                }
            }
            return r;
        }
        /// <summary>
        /// Splits the first IPCount entries into numeric addresses (slot 0) and host names (slot
        /// 1). It tries the host names one by one first, then races all numeric addresses in
        /// parallel.
        /// </summary>
        protected void SwitchIP(string[] ipSave,int IPCount)
        {
            List<string>[] ipS=new List<string>[2]{new List<string>(),new List<string>()};
            for (int i = 0; i < IPCount; i++)
            {
                ipS[IsNumericAddress(ipSave[i])?0:1].Add(ipSave[i]);
            }
            //优先连接字符类IP
            if (!transport.IsConnected)
                {
                    IPCount = ipS[1].Count;
                    // With no host names, Next(0) returns 0 and the loop below runs zero times.
                    int startOffset = randomer.Next(IPCount);
                    for (int i = 0; i < IPCount; i++)
                    {
                        // Rotates the order, e.g. with 3 hosts and an offset of 2 the tries go 2,
                        // 0, 1.
                        int index = (i + startOffset) % IPCount;
                        transport.ConnectAsync(ipS[1][index], Context.Settings.Port).Wait();
                        if (transport.IsConnected)
                        {
                            Context.Settings.IP = transport.ip;
                            // IPReal is what Connect later reconnects to directly.
                            Context.Settings.IPReal = transport.GetAddresses(Context.Settings.IP);
                            break;
                        }
                    }
                }
            //当字符IP连接不成功，连接数字IP
                if (!transport.IsConnected && ipS[0].Count > 0)
                {
                    IPCount = ipS[0].Count;
                    int startOffset = randomer.Next(IPCount);
                    List<Task> t = new List<Task>();
                    List<ITransportResource> transports = new List<ITransportResource>();
                    try
                    {
                        startOffset = randomer.Next(IPCount);
                        for (int i = 0; i < IPCount; i++)
                        {
                            // Each candidate gets its own fresh transport, so the connects can
                            // race without touching the current one.
                            transports.Add(SocketHub._socketFactory.Create());
                            int index = (i + startOffset) % IPCount;
                            t.Add(transports[i].ConnectAsync(ipS[0][index],Context.Settings.Port));
                        }
                    }
                    catch (Exception) { }
                    try
                    {
                        Task[] ar = t.ToArray();
                        while (!m_bDisconnectRequest)
                        {
                            // WaitAny returns the first task to finish, whether it connected or
                            // failed.
                            int item=Task.WaitAny(ar);
                            if (item>= 0 && transports[item].IsConnected)
                            {
                                // Destroy sets m_bDisconnectRequest, and the Startup call that
                                // follows clears it again, so this order keeps the loop and data
                                // handling working on the new transport.
                                Destroy();
                                transport = transports[item];
                                Context.Settings.IP = transport.ip;
                                // A numeric address needs no resolving, so it is used as IPReal
                                // directly.
                                Context.Settings.IPReal = transport.ip;
                                Startup();
                                foreach (ITransportResource i in transports)
                                {
                                    if (i!= null && !i.Equals(transport))
                                    {
                                        i.DisconnectAsync();
                                    }
                                }
                                break;
                            }
                            // A failed candidate is removed from both lists so their indices stay
                            // aligned with the array given to the next WaitAny.
                            transports[item].DisconnectAsync();
                            transports.RemoveAt(item);
                            t.RemoveAt(item);
                            if (t.Count <= 0)
                                break;
                            ar = t.ToArray();
                        }
                    }
                    catch
                    {

                    }
                }
                    UpdateConnectStatus();
        }
        /// <summary>
        /// Keeps only servers with more than 128 free slots, e.g. MaxCount 1000 and OnLineCount 900
        /// leaves 100, so that server is skipped. The array is sized for the whole list, and ipi
        /// tells SwitchIP how many entries are filled.
        /// </summary>
        protected void SwitchIP()
        {
            int ipi=0;
            string[] tempIPList = new string[Globals.IPList.Count];
            foreach (var item in Globals.IPList)
            {
                if (item.MaxCount - item.OnLineCount > 128)
                    tempIPList[ipi++] = item.IP;
            }
            SwitchIP(tempIPList, ipi);
        }

        /// <summary>
        /// Resetting the byte count drops any partial packet from the previous connection, so
        /// framing starts fresh.
        /// </summary>
        void UpdateConnectStatus()
        {
            LastTime = DateTime.Now;
            isConnected = transport.IsConnected;
            m_AllDataCount = 0;
        }

        /// <summary>
        /// A null exception always passes through; a non-null one is relayed only once per process
        /// because of ExceptionReported. Handlers receive it with a null sender.
        /// </summary>
        protected virtual void OnException(System.Exception e)
        {
            lock (StockItemBase.locker)
            {
                if (e != null)
                {
                    if (ExceptionReported)
                        return;
                    else
                        ExceptionReported = true;
                }

                GlobalRelayer.Relay(() =>
                {
                    if (FeedException != null)
                    {
                        FeedException(null, e);
                    }
                });
            }
        }
        /// <summary>
        /// This uses the same event as errors, with a sender and a null exception, so handlers tell
        /// messages from errors by which argument is null.
        /// </summary>
        protected void OnMessage(object sender)
        {
            lock (StockItemBase.locker)
            {
                GlobalRelayer.Relay(() =>
                {
                    if (FeedException != null)
                    {
                        FeedException(sender, null);
                    }
                });
            }
        }
        /// <summary>
        /// With a callback, a null message means success and the callback receives null; otherwise
        /// the message is wrapped in an Exception. With no callback, the message goes to
        /// FeedException, but only while nothing has been reported yet.
        /// </summary>
        protected void DoFinish(string e)
        {
            if (m_bDisconnectRequest)
                return;
            if (finish != null)
            {
                GlobalRelayer.Relay(() =>
                {
                    finish(e == null ? null : new Exception(e));
                });
                return;
            }

            if (!ExceptionReported)
                OnException(new Exception(e));
        }

        #endregion
        /// <summary>
        /// Without a callback, it waits up to 12 × 500 ms = 6 s for the reconnect and checks the
        /// disconnect flag between the waits.
        /// </summary>
        private void Connect()
        {
            if (transport.IsConnected)
                return;
            try
            {
                if (this.finish != null)
                    this.SwitchIP(Context.Settings.arrIP, Context.Settings.arrIP.Length);
                else
                {
                    Task x = transport.ConnectAsync(Context.Settings.IPReal, Context.Settings.Port);
                    for (int i = 0; i < 12; ++i)
                    {
                        if (x.Wait(500) || m_bDisconnectRequest)
                            break;
                    }
                }
            }
            catch { }
            UpdateConnectStatus();
        }

        #region 连接与发送

        protected bool ExecuteAsyn(byte[] bytesData)
        {
            try
            {
                // Clearing the flag here lets a new request run after an earlier Pause.
                m_bDisconnectRequest = false;

                //防止堵塞，尝试不超过三次连接
                if (!transport.IsConnected) for (int i = 0; i < 3; i++)
                    {
                        if (m_bDisconnectRequest)
                            break;
                        Connect();
                        if (transport.IsConnected)
                            break;
                    }
                
                //连接成功的情况下
                lock (this)
                {
                    if (!m_bDisconnectRequest && transport.IsConnected)
                    {
                        transport.SendData(bytesData);
                        return true;
                    }
                }
            }
            catch { }
            // Login sockets report a failure: NetworkError when a callback is waiting,
            // NetworkDisconnected otherwise.
            if (isLoginSocket)
                DoFinish(finish != null ? StockItemBase.NetworkError : StockItemBase.NetworkDisconnected);
            return false;
        }

        /// <summary>
        /// 底层通讯函数
        /// </summary>
        /// <param name="bytesData"></param>
        protected void Execute(byte[] bytesData,Action<System.Exception> finishedAction)
        {
            // Once Destroy has run, no send happens and no callback fires.
            if (transport == null)
                return;
            finish = finishedAction;
            // Runs on a pool task, so the caller is not blocked by connect waits of up to several
            // seconds per attempt.
            new Task(() => ExecuteAsyn(bytesData)).Start();
        }
        #endregion

        #region 消息合并逻辑
        /// <summary>
        /// Builds an int from the first four buffered bytes; on a little-endian host, bytes 14 00
        /// 00 00 give 20.
        /// </summary>
        protected int ReadLittleEndian()
        {
            int i = 0;
            if (BitConverter.IsLittleEndian)
            {
                for (int index = 0; index < 4; index++)
                    i |= AllDataReceived[index] << (index * 8);
            }
            else
            {
                for (int index = 0; index < 4; index++)
                    i |= AllDataReceived[3 - index] << (index * 8);
            }
            return i;
        }

        private bool hasPacket()
        {
            // At least 5 bytes must be buffered before the prefix is trusted; e.g. with a prefix
            // of 20, 12 buffered bytes give false and 20 give true.
            if (m_AllDataCount > 4 && m_AllDataCount >= ReadLittleEndian())
                return true;
            return false;
        }
        /// <summary>
        /// Grows as needed and never shrinks; PrepareBufferAll must rebind after growth, because
        /// the array is replaced.
        /// </summary>
        protected byte[] AllDataReceived = new byte[8192];
        protected int m_AllDataCount = 0;
        private void Transport_DataReceived(byte[] obj, int len)
        {
            if (m_bDisconnectRequest)
                return;
            if (obj.Length == 0)
                return;
            lock (this)
            {
                // Grows to exactly the size needed, e.g. 8000 buffered plus 500 new gives an
                // 8500-byte array with the old bytes copied over.
                if (AllDataReceived.Length < m_AllDataCount + len)
                {
                    byte[] newAllData = new byte[m_AllDataCount + len];
                    if (m_AllDataCount > 0)
                        Array.Copy(AllDataReceived, newAllData, m_AllDataCount);
                    AllDataReceived = newAllData;
                }

                Array.Copy(obj, 0, AllDataReceived, m_AllDataCount, len);
                m_AllDataCount += len;
                // This is checked once per chunk, so OnData must handle every complete packet
                // present and remove it with RemoveData; LastTime advances only when a full packet
                // is available.
                if (hasPacket())
                {
                    LastTime = DateTime.Now;
                    GlobalRelayer.Relay(() =>
                    {
                        lock (this)
                        {
                            OnData();
                        }
                    });
                }
            }
        }
        protected virtual void OnData()
        {

        }
        #endregion

        FlatBuffers.ByteBuffer bbThis;
        protected FlatBuffers.ByteBuffer bbAll;
        protected FlatBuffers.FlatBufferBuilder builderThis = new FlatBufferBuilder(128);
        protected FlatBuffers.FlatBufferReader readerThis;
        protected void PrepareBufferAll()
        {
            if (bbAll == null)
                bbAll = new FlatBuffers.ByteBuffer(AllDataReceived);
            else
                bbAll.SetBuffer(AllDataReceived);
        }
        /// <summary>
        /// A single reader instance is repointed on each call, so a reader returned earlier also
        /// moves to the new buffer.
        /// </summary>
        protected FlatBufferReader GetReader(FlatBuffers.ByteBuffer bb, int off,int endPos)
        {
            if (readerThis == null)
                readerThis = new FlatBufferReader(bb, off, endPos);
            else
                readerThis.SetBuffer(bb, off, endPos);
            return readerThis;
        }
        /// <summary>
        /// Skips the first 5 bytes of the given range and inflates the rest as a zlib stream, so
        /// count includes those 5 bytes.
        /// </summary>
        protected FlatBufferReader DecompressBuffer(byte[] inBuffer,int offset, int count)
        {
            input.SetLength(0);
            input.Write(inBuffer, offset + 5, count - 5);
            input.Position = 0;
            Stream sw = new ZlibStream(input, CompressionMode.Decompress);
            output.SetLength(0);
            output.Position = 0;
            int n;
            while ((n = sw.Read(working, 0, working.Length)) != 0)
            {
                output.Write(working, 0, n);
            }
            byte[] a = output.ToArray();
                        
            
            if (bbThis == null)
                bbThis = new FlatBuffers.ByteBuffer(a);
            else
                bbThis.SetBuffer(a);
            return GetReader(bbThis, 0, a.Length);

        }
        /// <summary>
        /// Shifts the unread bytes to the front, e.g. with 30 buffered, RemoveData(20) moves bytes
        /// 20–29 to 0–9 and leaves a count of 10; len must not exceed the count.
        /// </summary>
        public void RemoveData(int len)
        {
            lock (this)
            {
                Buffer.BlockCopy(AllDataReceived, len, AllDataReceived, 0, m_AllDataCount - len);
                m_AllDataCount -= len;
            }
        }
    }
}
