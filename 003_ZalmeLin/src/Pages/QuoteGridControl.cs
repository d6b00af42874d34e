using System;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using ZalmeLin.Chart.Pages.Models;

namespace ZalmeLin.Pages
{
	/// <summary>
	/// The quote grid. A shown row's stock item holds the grid as its updater (StockItem.SetUpdater)
	/// and tells it of new prices, so the row's cells are read and formatted again; a row scrolled
	/// out is left alone.
	/// </summary>
	internal class QuoteGridControl : GridControl, IUpdater
	{
		/// <summary>
		/// Formats again the cells whose field is in Flag: fields below 64 by their own bit, the
		/// others by FieldMask.鼠标.
		/// </summary>
		public void Update(int Row, ulong Flag)
		{
			VirtualRowContainer row = GetVisibleRow(Row);
			if (row == null)
			{
				return;
			}
			for (int i = 0; i < Columns.Count; i++)
			{
				int id = Columns[i].FieldID;
				if (((id < 64 ? 1UL << id : (ulong)FieldMask.鼠标) & Flag) != 0)
				{
					row.UpdateCell(i);
				}
			}
		}

		public void Update(int Row)
		{
			Update(Row, UInt64.MaxValue);
		}
	}
}
