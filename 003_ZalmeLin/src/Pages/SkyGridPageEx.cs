/*
 * Live quote grid page, exposed as one shared instance. InitGrid builds the columns once from
 * FieldIDs. RowChanged attaches or detaches the grid as each row's updater, and FormatCell
 * converts each cell's value to text and colours it.
 */
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using ZalmeLin.Chart.Main;
using DevExpress.Data;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZalmeLin.Chart.Pages.Models;
using Xamarin.Forms.Internals;

namespace ZalmeLin.Pages
{
	// 实盘报价表
	internal class SkyGridPageEx : SkyGridPage
	{
		/// <summary>
		/// Built on first access and stored in the shared _Current, which later calls return as is.
		/// </summary>
		new public static SkyGridPage Current
		{
			get
			{
				if (_Current == null)
				{
					_Current = new SkyGridPageEx();
				}
				return _Current;
			}
		}

		public SkyGridPageEx()
		{
			quoteGrid.RowChanged += List_RowChanged;
			quoteGrid.FormatCell += List_FormatCell;
		}

		/// <summary>
		/// SetGridData runs on every call, but columns are added only while the grid has none, so
		/// repeated calls add no duplicate columns. The first two columns stay fixed on the left.
		/// </summary>
		public override void InitGrid()
		{
			SetGridData();
			var columns = quoteGrid.Columns;
			if (columns.Count > 0)
			{
				return;
			}
			quoteGrid.ColumnSpacing = 0;
			for (int x = 0; x < FieldIDs.Length; x++)
			{
				byte id = FieldIDs[x];
				var item = Globals.FieldList[id];
				columns.Add(new NumberColumn
				{
					FixedStyle = x < 2 ? FixedStyle.Left : FixedStyle.None,
					Width = 80,
					FieldID = id,
					FieldName = item.Name
				});
			}
		}

		/// <summary>
		/// RowHandle indexes ItemsSource directly. A row coming into view gets the grid as updater,
		/// and a row leaving view gets null.
		/// </summary>
		void List_RowChanged(object obj, int RowHandle, bool bShow)
		{
			IList<StockItem> iList = quoteGrid.ItemsSource as IList<StockItem>;
			StockItem item = iList[RowHandle];
			item.SetUpdater(bShow ? quoteGrid : null, RowHandle);
		}

		void List_FormatCell(CellView e)
		{
			//BindingContext类型为CellData;
			var cellData = e.BindingContext as CellData;
			var item = cellData.Source as StockItem;
			if (item != null)
			{
				IBaseEdit editor = e.Editor as IBaseEdit;
				OxyColor color = OxyTheme.ForeColor;
				// color starts as the theme foreground and GetString may replace it through ref.
				cellData.Value = item.GetString((byte)cellData.Index.FieldID, ref color);//转为字符串
				// Fields below 64 test bit 1<<id, so field 5 tests 0x20; higher IDs test
				// FieldMask.鼠标. The 名称 column never swaps.
				bool bSwap = cellData.Index.FieldID != SID.名称 && item.GetSwap(cellData.Index.FieldID < 64 ? ((UInt64)1) << cellData.Index.FieldID : (UInt64)FieldMask.鼠标);
				// Swapped cells show the value colour as background with the theme background as
				// text colour; other cells use that colour as text colour on a transparent
				// background.
				if (bSwap)
				{
					editor.FontColor = OxyTheme.BackColor.ToXamarinForms();
					editor.UseFormEditorsFont = true;
					editor.BackgroundColor = color.ToXamarinForms();
				}
				else
				{
					editor.BackgroundColor = Xamarin.Forms.Color.Transparent;
					editor.FontColor = color.ToXamarinForms();
				}
			}
		}
	}
}
