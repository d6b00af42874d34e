/*
 * Holds the shared state of a quoted stock item and the path its changes take to the views. Static
 * fields hold platform and login flags and default English UI labels. Each item counts its users
 * under one shared lock, joining ActiveList on first use and raising NeedSend when the watched set
 * changes. Change records queue in g_UpdatedList. UpdateList later flushes the records up to a
 * given time, merges each item's flags and calls UpdateView, which notifies the row updater, the
 * historic set and every attached viewer.
 */
using NPinyin;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZalmeLin.Chart.Pages.Models
{
	/// <summary>
	/// A queued change: the item, the bits of the fields that changed, and the time the record was
	/// created, stamped in the constructor.
	/// </summary>
	internal class StockItemChangeInfo
	{
		public UInt64 ChangeFlag;
		public DateTime updateTime;
		public Object Item;

		public StockItemChangeInfo()
		{
			ChangeFlag = 0;
			updateTime = DateTime.Now;
		}
	}

	public class StockItemBase
	{
		public StockItemBase()
		{
		}

		public static TargetPlatformSky OS;

		public static bool IsMicrosoft = false;
		public static string deviceString = string.Empty;

		public static bool isPhone = false;
		public static bool UseSoftKeyboard = false;
		public static bool isMasterDetail = false;

		public static bool LoginOK = false;
		public static bool CanUpdatePrice = false;
		public static bool CanUpdate = false;

		public static bool IsEnglish = true;
		public static string openString = "O";
		public static string highString = "H";
		public static string lowString = "L";
		public static string closeString = "C";
		public static string volumnString = "V";
		public static string amountString = "A";
		public static string oiString = "OI";


		public static string bidString = "Bid";
		public static string askString = "Ask";
		public static string timeString = "Time";
		public static string priceString = "Price";
		public static string volString = "Vol";

		public static string Tick = "Tick";
		public static string Min = "MIN";
		public static string Minutes = "min";
		public static string Minutes1 = "min";
		public static string Day = "Day";
		public static string Week = "Week";
		public static string Month = "Month";
		public static string Year = "Year";
		public static string periodTitle = "Span";
		public static string indicatorTitle = "Indicator";

		public static string symbolTitle = "Symbol";
		public static string symbolTitleChart = "Symbol/Formula/Span";
		public static string marketTitle = "Market";
		public static string loginString = "Login";

		public static string autoLoginString = "Auto Login";
		public static string savePassword = "Save ";
		public static string Title = "Sky";
		public static string OK = "OK";
		public static string Cancel = "Cancel";
		public static string messageTitle = "Message";
		public static string NetworkError = "Network Error!";
		public static string SocketDataError = "Socket Data Error!";

		public static string NetworkDisconnected = "Network Disconnected!";
		public static string addToSelf = "Add To Favorite";
		public static string deleteFromSelf = "Delete From Favorite";
		public static string ChartCommandList = "Indicator;Span";
		public static string setup = "Setup";
		public static string indicator = "RSI";
		public static string period = "Span";
		public static string symbol = "Symbol";
		public static string market = "Market";
		public static string ClearFavorites = "Clear Favorites";
		public static string Favorites = "Favorites";
		public static string Detail = "Deltail";
		public static string BidAsk = "BidAsk";
		public static string News = "News";
		public static string Day1 = "Day";
		public static string HomePage = "www";
		public static string Quote = "Quote";
		public static string Chart = "Chart";
		public static string MoveUp = "Move Up";
		public static string MoveDown = "Move Down";
		public static string UserPassEmpty = "User/Password can't be empty!";

		public static bool quoteWndVisible = true;

		public static string LoginMessageI = "LoginMessageI";
		public static string PublicNoticeI = "PublicNoticeI";
		public static string LoginMessage = "Login Notice";
		public static string PublicNotice = "Public Notice";
		public static string NoPublicNotice = "No public notice now.";

		public static string UserName = "UserName";
		public static string Password = "Password";
		public static string SystemInfo = "System Info";
		public static string Version = "Version:";
		public static string IP = "IP";
		public static string IPReal = "Real IP";
		public static string Port = "Port";
		public static string BlockCount = "Block Count";
		public static string StockCount = "Stock Count";
		public static string ProtoVer = "Protocol Version";
		public static string AppUpdated = "Press [OK] to update.";
		public static string Update = "Update";
		public static string ScreenOn = "ScreenOn";

		public static object locker = new Object();

		public static string[] FormatArray = new string[10];

		public sbyte Dec;

		public static bool NeedSend;

		/// <summary>
		/// Sentinel with an empty code. addView and removeView ignore it, and Now starts out
		/// pointing at it.
		/// </summary>
		public static StockItem Empty = new StockItem()
		{
			Code = String.Empty
		};

		public static StockItem Now = Empty;


		/// <summary>
		/// Pending change records in the order they were added. GetSwap reads them and UpdateList
		/// drains them.
		/// </summary>
		internal static List<StockItemChangeInfo> g_UpdatedList = new List<StockItemChangeInfo>();

		/// <summary>
		/// Items gain their place here through use, on the step from zero to one reference.
		/// </summary>
		public static IList<StockItemBase> ActiveList = new List<StockItemBase>();

		/// <summary>
		/// Init fills this from Name through NPinyin, and Match checks it alongside Code.
		/// </summary>
		public string Spell;

		public string Code { get; set; }

		internal List<IViewer> listViewer;

		internal IUpdater objUpdater;

		internal List<TradeDetail> DetailList = new List<TradeDetail>();

		public short useCount;

		public string Format;

		public string Id;

		/// <summary>
		/// Row index passed to objUpdater; it is -1 once the updater is removed.
		/// </summary>
		private int Row;

		// The amount this stock of Last
		public float LastV;

		// The amount of the stock Last Amt

		public float LastA;

		// Number of recent agency (market one or five)
		public byte BidAskCount;

		// Whether to include compressed data closing information
		public bool CloseChange;

		public byte FuturesType;

		// Update No
		public UInt64 ChangeFlag;

		/// <summary>
		/// Holds flags merged during UpdateList and is reset after each refresh.
		/// </summary>
		public UInt64 ChangeFlag2;

		public string Name { get; set; }

		public void Init()
		{
			FuturesType = 		1;
			Spell = PyCode.String2Spell(Name);
		}

		/// <summary>
		/// True when any queued change for this item shares a bit with Flag.
		/// </summary>
		public bool GetSwap(UInt64 Flag)
		{
			foreach (StockItemChangeInfo change in g_UpdatedList)
			{
				if (change.Item.Equals(this) && (change.ChangeFlag & Flag) != 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// An Index below 64 maps to a single bit; Index 5 gives 0x20. The listed VCPIndex values
		/// at 64 or above either map to FieldMask.鼠标 or always report no change. Any other such
		/// index leaves Flag at 0, so no record can match and the result is false.
		/// </summary>
		public bool GetSwap(byte Index)
		{
			UInt64 Flag = 0;
			if (Index < 64)
			{
				Flag = (1UL << Index);
			}
			else switch (Index)
				{
					case (byte)VCPIndex.UpDownIndex:
					case (byte)VCPIndex.UpDownRateIndex:
						Flag = (ulong)FieldMask.鼠标; break;

					case (byte)VCPIndex.QuakeIndex:
					case (byte)VCPIndex.BidAskDiffIndex:
					case (byte)VCPIndex.BidAskDiffPercentIndex:
						return false;
				}
			foreach (StockItemChangeInfo change in g_UpdatedList)
			{
				if (change.Item.Equals(this) && (change.ChangeFlag & Flag) != 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the up color for positive values, the down color for negative values and the
		/// fore color for zero.
		/// </summary>
		public OxyColor GetUpdownColor(float V)
		{
			if (V > 0) return OxyTheme.UpColor;
			if (V < 0) return OxyTheme.DownColor;
			return OxyTheme.ForeColor;
		}

		public OxyColor GetUpdownColor(double V)
		{
			if (V > 0) return OxyTheme.UpColor;
			if (V < 0) return OxyTheme.DownColor;
			return OxyTheme.ForeColor;
		}

		/// <summary>
		/// Attaching an updater counts as one use and refreshes its row at once. Passing null
		/// releases one use and sets the row to -1.
		/// </summary>
		public void SetUpdater(IUpdater updater, int Row)
		{
			objUpdater = updater;
			if (updater != null)
			{
				use();
				this.Row = Row;
				objUpdater.Update(Row);
			}
			else
			{
				unuse();
				this.Row = -1;
			}
		}

		/// <summary>
		/// Reference count kept under the shared locker. Only the step from 0 to 1 adds the item to
		/// ActiveList and raises NeedSend.
		/// </summary>
		public void use()
		{
			lock (locker)
			{
				this.useCount++;
				if (this.useCount == 1)
				{
					ActiveList.Add(this);
					NeedSend = true;
				}
			}
		}

		/// <summary>
		/// The count never goes below zero, and reaching zero only raises NeedSend.
		/// </summary>
		public void unuse()
		{
			lock (locker)
			{
				if (this.useCount > 0)
				{
					this.useCount--;
					if (this.useCount == 0)
					{
						NeedSend = true;
					}
				}
			}
		}

		/// <summary>
		/// Drops the updater and all viewers, then calls unuse until the count is zero, releasing
		/// every use taken by addView or SetUpdater.
		/// </summary>
		public void ClearView()
		{
			this.objUpdater = null;
			if (this.listViewer != null)
			{
				this.listViewer.Clear();
			}

			while (this.useCount > 0)
			{
				this.unuse();
			}

			NeedSend = true;
		}

		/// <summary>
		/// Each viewer added takes one use. The viewer list is created on first need.
		/// </summary>
		public void addView(IViewer viwer)
		{
			if (this == StockItemBase.Empty)
				return;
			this.use();

			if (this.listViewer == null)
			{
				this.listViewer = new List<IViewer>();
			}

			this.listViewer.Add(viwer);
		}

		/// <summary>
		/// Releases one use and removes the viewer from the list if it is there.
		/// </summary>
		public void removeView(IViewer viwer)
		{
			if (this == StockItemBase.Empty)
				return;
			this.unuse();

			if (this.listViewer != null)
			{
				this.listViewer.Remove(viwer);
			}
		}

		/// <summary>
		/// Sends the given flags to the updater whether or not the quote window is visible, then
		/// refreshes every viewer. ChangeFlag is left as it is.
		/// </summary>
		public void UpdateView(UInt64 Flag)
		{
			if (this.objUpdater != null)
			{
				this.objUpdater.Update(this.Row, Flag);
			}

			if (this.listViewer != null)
			{
				foreach (IViewer viwer in this.listViewer)
				{
					viwer.Update();
				}
			}
		}


		/// <summary>
		/// A price is valid only when its magnitude exceeds float.Epsilon, so 0 is invalid. The
		/// double overload uses the same float threshold.
		/// </summary>
		public bool isValidPrice(float f)
		{
			return f > float.Epsilon || f < -float.Epsilon;
		}

		public bool isValidPrice(double f)
		{
			return f > float.Epsilon || f < -float.Epsilon;
		}

		/// <summary>
		/// Sends the item's own ChangeFlag only while the quote window is visible, then resets it
		/// to 0 whether or not it was sent. When updates are allowed and a historic set is loaded,
		/// the item is also fed to that set, preceded by a close change when CloseChange is set.
		/// </summary>
		public void UpdateView()
		{
			if (objUpdater != null && quoteWndVisible)
			{
				this.objUpdater.Update(this.Row, this.ChangeFlag);
			}

			ChangeFlag = 0;

			if (CanUpdate && ZalmeLin.Models.DatamodelsManager.Current.HstManager.HistoricSet != null)
			{
				if (CloseChange)
					ZalmeLin.Models.DatamodelsManager.Current.HstManager.CloseChange();
				ZalmeLin.Models.DatamodelsManager.Current.HstManager.HistoricSet.UpdateHistory(this as StockItem);
			}

			if (this.listViewer != null)
			{
				foreach (IViewer viwer in this.listViewer)
				{
					viwer.Update();
				}
			}
		}

		/// <summary>
		/// Empties the active list and the pending changes and clears NeedSend. Each item's use
		/// count is not touched.
		/// </summary>
		public static void ClearList()
		{
			ActiveList.Clear();
			NeedSend = false;
			g_UpdatedList.Clear();
		}

		/// <summary>
		/// Searches from the newest record for the last one stamped at or before Time, then flushes
		/// every record up to that position. Example: with records at 10:00, 10:01 and 10:02 and
		/// Time 10:01, the first two are merged and removed and the third stays. Flags from several
		/// records for one item are ORed into ChangeFlag2, so each item refreshes once; ChangeFlag2
		/// is then reset. Nothing happens unless CanUpdatePrice is set.
		/// </summary>
		public static void UpdateList(DateTime Time)
		{
			if (CanUpdatePrice)
			{
				for (int i = g_UpdatedList.Count - 1; i >= 0; i--)
				{
					if (g_UpdatedList[i].updateTime <= Time)
					{
						List<StockItem> items = new List<StockItem>(i);
						for (int j = 0; j <= i; j++)
						{
							StockItemChangeInfo change = g_UpdatedList[j];
							((StockItem)change.Item).ChangeFlag2 |= change.ChangeFlag;
							if (items.IndexOf((StockItem)change.Item) < 0)
								items.Add((StockItem)change.Item);
						}

						g_UpdatedList.RemoveRange(0, i + 1);

						{
							foreach (StockItem item in items)
							{
								item.UpdateView(item.ChangeFlag2);
								item.ChangeFlag2 = 0;
							}
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Compares the first s.Length characters of Code or Spell with s, case-sensitively, as a
		/// prefix match. With Code '600519', '600' matches and '601' does not.
		/// </summary>
		public bool Match(string s)
		{
			if (string.Compare(Code, 0, s, 0, s.Length) == 0 ||
				string.Compare(Spell, 0, s, 0, s.Length) == 0)
			{
				return true;
			}

			return false;
		}
	}

	internal class TradeDetail
	{
		public string Time;
		public float Price;
		public float Volume;
		public sbyte upDown;
	}
}
