/*
 * Describes an exchange: its trading periods, quote depth and a two-byte market code, which
 * MarketString shows as two characters, low byte first. Init totals the inclusive minutes of all
 * periods and forces at least one bid/ask level.
 */
using System;

namespace ZalmeLin.Chart.Pages.Models
{
	class ExchangeInfo
	{
		public string Name;
		public byte ID;
		public UInt16 Market;
		public byte TimePeriod;
		public byte BidAskCount;
		public byte ExchangeType;
		public UInt16[] Start, End;
		public int TotalCount;
		public bool SpanWeekEnd;

		public string MarketString
		{
			get
			{
				string s = ((char)(Market % 256)).ToString();
				return s + ((char)(Market / 256)).ToString();
			}
		}

		public bool IsChinaStock
		{
			get
			{
				return Market == 0x4853 || Market == 0x5a53;
			}
		}

		public bool isIndex(string code)
		{
			return Market == 0x4853 && code.Substring(0, 3) == "000" || Market == 0x5a53 && code.Substring(0, 3) == "399";
		}

		public void Init()
		{
			TotalCount = 0;
			for (byte i = 0; i < TimePeriod; i++)
			{
				// A period whose end comes before its start wraps around the end of the day. For
				// example, Start 1380 and End 59 count 1440 - 1380 + 59 + 1 = 120.
				if (End[i] >= Start[i])
					TotalCount += End[i] - Start[i] + 1;
				else
					TotalCount += 60 * 24 - Start[i] + End[i] + 1;
			}
			if (BidAskCount == 0)
				BidAskCount = 1;
		}
	}
}
