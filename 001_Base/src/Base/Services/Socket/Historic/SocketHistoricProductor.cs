/*
 * Requests historic bar data for one query over a socket, parses the replies into record
 * collections and hands them to the historic data set. StartQuery stores the query and calls
 * Requery. Requery, QueryUpdate and RequeryMore build a request with GetHistoryData and pass it to
 * ExecuteLast. ExecuteLast sends it at once, or holds it in lastCommand while a reply is still
 * awaited, or connects on a background task when the transport is down. OnData splits the received
 * buffer into length-prefixed packets and clears isWaiting on each history reply. It parses the
 * reply, then sends any held command. The parsed first and last record times feed the time fields
 * of the next request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Base.Context;
using Base.DataSet;
using static Base.DataSet.OperationInfo;
using Base.DataSet.Historic;
using Base.Services.Socket.Login;
using FlatBuffers;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Models;

namespace Base.Services.Socket.Historic
{
    class SocketHistoricProductor : SocketService
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        public static SocketHistoricProductor Current;


        #region wait block
        /// <summary>
        /// Set by Requery, QueryUpdate and RequeryMore, and copied into every OperationInfo so the
        /// consumer can tell an initial load from an update.
        /// </summary>
        PrimaryProductorState FeedState;
        HistoricQueryInfo _Info;
        /// <summary>
        /// Only the newest pending request is kept; a second request made while waiting overwrites
        /// the first.
        /// </summary>
        protected byte[] lastCommand;
        /// <summary>
        /// True from the moment a request is sent until a history packet arrives, a disconnect
        /// happens or Resume runs.
        /// </summary>
        protected bool isWaiting;
        /// <summary>
        /// True while a background connect task started by ExecuteLast is running, so only one such
        /// task exists at a time.
        /// </summary>
        bool hasTask;
        void ExecuteLastReal(byte[] bytesData)
        {
            // The waiting flag is raised before sending, and lastCommand is cleared because this
            // command is the one going out.
            isWaiting = true;
            lastCommand = null;
            transport.SendData(bytesData);
        }
        /// <summary>
        /// ExecuteLast reads and writes the wait fields, so callers outside OnData go through this
        /// lock.
        /// </summary>
        protected void LockExecuteLast(byte[] bytesData)
        {
            lock (this)
            {
                ExecuteLast(bytesData);
            }
        }
        protected void ExecuteLast(byte[] bytesData)
        {
            if (transport.IsConnected)
            {
                if (isWaiting)
                {
                    lastCommand = bytesData;
                }
                else
                {
                    ExecuteLastReal(bytesData);
                }
            }
            else
            {
                if (hasTask)
                {
                    lastCommand = bytesData;
                }
                else
                {
                    lastCommand = null;
                    isWaiting = true;
                    hasTask = true;
                    // The task's ExecuteAsyn result decides the state: on false isWaiting is
                    // cleared so the next request can go out; on true it stays set until the reply
                    // arrives. hasTask is released under the same lock.
                    new Task(() =>
                    {

                        bool b = ExecuteAsyn(bytesData);
                        lock (this)
                        {
                            if (!b) isWaiting = false;
                            hasTask = false;
                        }
                    }).Start();
                }
            }
        }
        #endregion

        /// <summary>
        /// Sentinels chosen so the first UpdateLastDateTime call replaces both bounds.
        /// </summary>
        DateTime _LastDateTime = DateTime.MinValue;
        DateTime _FirstDateTime = DateTime.MaxValue;
        /// <summary>
        /// Pool of HistoricRecord objects reused by both parsers; the same instances go into every
        /// new collection, so their values are rewritten when the next packet is parsed.
        /// </summary>
        List<HistoricRecord> historyList = new List<HistoricRecord>();
        public SocketHistoricProductor()
        {
            Current = this;
        }
        protected override void OnDisconnected(string message)
        {
            base.OnDisconnected(message);
            // Without this, a request made after a dropped connection would be parked in
            // lastCommand with no reply ever coming to release it.
            isWaiting = false;
        }
        public void IdleTestConnection()
        {
            if (isConnected && !m_bDisconnectRequest)
                if (isWaiting)
                {
                    // Once ConnectTime has passed since LastTime while still waiting, the
                    // connection is cycled and a full initial load is requested again; Resume also
                    // discards any held command.
                    if (DateTime.Now - LastTime > ConnectTime)
                    {
                        Pause();
                        LastTime = DateTime.Now;
                        Resume();
                        Requery();
                    }
                }
        }
        /// <summary>
        /// Builds the history request from _Info. With protocol version above 2 three user-info
        /// values come first. The two time fields select the range: Requery sends 0 and 0;
        /// QueryUpdate sends 0 and the last loaded time; RequeryMore sends the earliest loaded time
        /// and 0.
        /// </summary>
        byte[] GetHistoryData(bool isInit, bool LoadMore = false)
        {
            builderThis.Clear();
            if (Settings.ServerProtocolVersion > 2)
            {
                builderThis.AddUint(Globals.UserInfo[2]);
                builderThis.AddUint(Globals.UserInfo[1]);
                builderThis.AddUint(Globals.UserInfo[0]);
            }
            builderThis.AddUint(LoadMore ? StockItem.DateTimeToTime_t(_FirstDateTime) : 0);
            builderThis.AddUint(isInit ? 0 : StockItem.DateTimeToTime_t(_LastDateTime));
            builderThis.AddUshort((ushort)_Info.CompUnits);
            builderThis.AddUshort((ushort)_Info.DataType);
            builderThis.AddInt(_Info.stockItem.ID);
            builderThis.AddUshort((ushort)1);
            builderThis.AddUshort((ushort)PacketType.HistoryPacketEx);
            builderThis.Finish();
            return builderThis.SizedByteArray();
        }
        /// <summary>
        /// _Info is replaced under the lock; the parsers copy it first and compare again after
        /// parsing, so replies for a replaced query are dropped.
        /// </summary>
        public void StartQuery(HistoricQueryInfo info)
        {
            lock (this)
            {
                _Info = info;
            }
            Requery();
        }
        public void QueryUpdate()
        {
            FeedState = PrimaryProductorState.RealtimeUpdate;
            LockExecuteLast(GetHistoryData(false, false));
        }
        /// <summary>
        /// _Info must already be set by StartQuery. No request goes out when the stock code is
        /// empty, but the time bounds are still reset.
        /// </summary>
        public void Requery()
        {
            FeedState = PrimaryProductorState.InitialLoad;
            _LastDateTime = DateTime.MinValue;
            _FirstDateTime = DateTime.MaxValue;
            if (_Info.stockItem.Code.Length > 0)
            {
                LockExecuteLast(GetHistoryData(true, false));
            }
        }
        public void RequeryMore()
        {
            // Loading older bars is reported to the consumer with the same state as a live update.
            FeedState = PrimaryProductorState.RealtimeUpdate;
            LockExecuteLast(GetHistoryData(true, true));
        }
        /// <summary>
        /// Each packet is a 4-byte length that includes the header, a compression flag byte at
        /// offset 4 and the payload from offset 5. A length of 0 or less, or above 0x20000, pauses
        /// the service. A partly received packet stops the loop and stays buffered. Example: 100
        /// bytes holding packets of 40 and 80 parse the first; 80 exceeds the remaining 60, so
        /// RemoveData(40) keeps 60 bytes.
        /// </summary>
        protected override void OnData()
        {
            if (m_bDisconnectRequest) { return; }
            int pos = 0;
            PrepareBufferAll();
            while (pos < m_AllDataCount - 6)
            {
                int pktLength = bbAll.GetInt(pos);
                if (pktLength <= 0 || pktLength > 0x20000)
                {
                    Pause();
                    break;
                }
                if (pktLength > m_AllDataCount - pos)
                {
                    break;
                }
                FlatBufferReader reader;
                if (AllDataReceived[pos + 4] != 0)
                    reader = DecompressBuffer(AllDataReceived, pos, pktLength);
                else
                    reader = GetReader(bbAll, pos + 5, pos + pktLength);
                try
                {

                    // Only the two history packet types release the wait; any other type is
                    // skipped.
                    switch ((PacketType)reader.GetUshort())
                    {
                        case PacketType.HistoryPacket:
                            isWaiting = false;
                            SerializeHistoryPacket(reader);
                            break;
                        case PacketType.HistoryPacketEx:
                            isWaiting = false;
                            SerializeHistoryPacketEx(reader);
                            break;
                    }
                }
                catch (Exception)
                {

                }
                pos += pktLength;
            }
            if (pos > 0) { RemoveData(pos); }
            // A request held while waiting is sent now that the reply has been consumed.
            if (!m_bDisconnectRequest && !isWaiting && lastCommand != null) { ExecuteLast(lastCommand); }
        }

        #region parse
        /// <summary>
        /// The reply is applied only if its ID, data type and comp units match the current query
        /// and the stock is known. After the two floats LastA and LastV, each record takes 32
        /// bytes: a uint time and seven floats. Example: 8 + 32 * 5 = 168 bytes left gives block =
        /// 5, because integer division drops the 8-byte prefix.
        /// </summary>
        void SerializeHistoryPacket(FlatBufferReader reader)
        {
            HistoricQueryInfo localInfo = _Info;
            int id = reader.GetInt();
            ushort dataType = reader.GetUshort();
            short compUnits = reader.GetShort();

            if (id != localInfo.stockItem.ID || dataType != (ushort)localInfo.DataType || compUnits != localInfo.CompUnits)
            {
                return;
            }
            StockItem stock;
            Globals.VarIDDict.TryGetValue(id, out stock);
            if (stock != null)
            {
                int block = reader.SizeLeft / (8 * 4);
                if (block == 0) { return; }

                HistoricRecordCollection records = new HistoricRecordCollection();
                records.Capacity = block;
                stock.LastA = reader.GetFloat();
                stock.LastV = reader.GetFloat();
                if (block > historyList.Count)
                {
                    historyList.Capacity = block;
                    for (int i = historyList.Count; i < block; i++)
                    {
                        historyList.Add(new HistoricRecord());
                    }
                }
                for (int i = 0; i < block; i++)
                {
                    var rd = historyList[i];
                    rd.dateTime = reader.GetUint();
                    float s1;
                    s1 = reader.GetFloat();
                    rd.Open = s1;
                    s1 = reader.GetFloat();
                    rd.High = s1;
                    s1 = reader.GetFloat();
                    rd.Low = s1;
                    s1 = reader.GetFloat();
                    rd.Close = s1;
                    s1 = reader.GetFloat();
                    rd.Volume = s1;
                    s1 = reader.GetFloat();
                    rd.Amount = s1;
                    s1 = reader.GetFloat();
                    rd.Oi = s1;
                    records.Add(rd);
                }
                // _Info is compared again because StartQuery may have replaced it while this
                // packet was being parsed.
                if (StockItemBase.CanUpdate)
                {
                    if (localInfo.Equals(_Info))
                    {
                        ProcessRealTimeResponse(records, localInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Compact form of the history reply: times are delta-coded in units of timeScale, and
        /// prices are integers scaled by the stock's decimals. The header match, stock lookup and
        /// 32-byte block sizing are the same as in SerializeHistoryPacket.
        /// </summary>
        void SerializeHistoryPacketEx(FlatBufferReader reader)
        {
            HistoricQueryInfo localInfo = _Info;
            int id = reader.GetInt();
            ushort dataType = reader.GetUshort();
            short compUnits = reader.GetShort();
            int timeScale = reader.GetInt();

            if (id != localInfo.stockItem.ID || dataType != (ushort)localInfo.DataType || compUnits != localInfo.CompUnits)
            {
                return;
            }
            StockItem stock;
            Globals.VarIDDict.TryGetValue(id, out stock);
            if (stock != null)
            {
                int block = reader.SizeLeft / (8 * 4);
                if (block == 0) { return; }
                HistoricRecordCollection records = new HistoricRecordCollection();
                records.Capacity = block;
                stock.LastA = reader.GetFloat();
                stock.LastV = reader.GetFloat();
                if (block > historyList.Count)
                {
                    historyList.Capacity = block;
                    for (int i = historyList.Count; i < block; i++)
                    {
                        historyList.Add(new HistoricRecord());
                    }
                }
                // Example: Dec = 2 gives priceScale 100, so a raw 12345 becomes 123.45.
                float priceScale = (float)Math.Pow(10, stock.Dec);
                uint lastDateTime = 0;
                for (int i = 0; i < block; i++)
                {
                    var rd = historyList[i];
                    var p = reader.GetUint();
                    // Running sum starting at 0. With timeScale 60 and deltas 1000, 1, 1 the times
                    // are 60000, 60060 and 60120.
                    lastDateTime += p * (uint)timeScale;
                    rd.dateTime = lastDateTime;
                    int s1;
                    s1 = reader.GetInt();
                    rd.Open = s1 / priceScale;
                    s1 = reader.GetInt();
                    rd.High = s1 / priceScale;
                    s1 = reader.GetInt();
                    rd.Low = s1 / priceScale;
                    s1 = reader.GetInt();
                    rd.Close = s1 / priceScale;

                    float s2;
                    s2 = reader.GetFloat();
                    rd.Volume = s2;
                    s2 = reader.GetFloat();
                    rd.Amount = s2;
                    // Open interest arrives as an unsigned integer and is stored as a float.
                    s2 = reader.GetUint();
                    rd.Oi = s2;
                    rd.Increase();
                    records.Add(rd);
                }
                if (StockItemBase.CanUpdate)
                {
                    if (localInfo.Equals(_Info))
                    {
                        ProcessRealTimeResponse(records, localInfo);
                    }
                }


            }
        }
        /// <summary>
        /// The time bounds are updated before the event is raised, so a request made from the
        /// handler already sees the new range.
        /// </summary>
        void ProcessRealTimeResponse(HistoricRecordCollection records, HistoricQueryInfo info)
        {
            if (info.Equals( _Info))
            {
                OperationInfo operationInfo = new OperationInfo(null);
                operationInfo.ProductorState = FeedState;
                operationInfo.Data = records;
                UpdateLastDateTime(records);
                DatamodelsManager.Current.HstManager.HistoricSet.ProductorDataEvent(null, operationInfo);
            }
        }
        /// <summary>
        /// Both callers pass a non-empty collection. The first record can only lower _FirstDateTime
        /// and the last can only raise _LastDateTime.
        /// </summary>
        void UpdateLastDateTime(HistoricRecordCollection records)
        {
            DateTime d = records[0].DateTime;
            if (d < _FirstDateTime) { _FirstDateTime = d; }
            d = records[records.Count - 1].DateTime;
            if (d > _LastDateTime) { _LastDateTime = d; }
        }
        #endregion

        /// <summary>
        /// Clears all wait state, so a command held before the pause is discarded rather than
        /// resent.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            isWaiting = false;
            hasTask = false;
            lastCommand = null;
        }
    }
}
