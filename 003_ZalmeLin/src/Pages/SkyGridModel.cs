/*
 * Plot models and Xamarin.Forms views that draw DevExpress grid cells by handing drawing to a
 * StockItem. Each view creates its model in its constructor. When the view's BindingContext
 * changes, it gives the bound CellData to the model, and the model takes the cell's Source as its
 * StockItem. SkyGridModel registers with that item through addView and redraws when Update is
 * called on it; SkyGridModel2 only holds the item and passes the cell's field ID when drawing.
 * SkyGridModel3 picks DrawLeft or DrawRight by FieldID.
 */
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Theme;
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using OxyPlot.Xamarin.Forms;

namespace ZalmeLin.Pages
{
	// 标题表格单元格
	internal class SkyGridModel : SkyPlotModel, IViewer
	{
		/// <summary>
		/// Shared by every SkyGridModel instance and incremented once per constructor call.
		/// </summary>
		private static int ListModelCount = 0;
		private bool isHeader = false;
		public CellData cell;

		public StockItem Item;

		public void InvalidatePlot(bool updateData = false)
		{
			if (!isHeader)
			{
				base.InvalidatePlot(updateData);
				return;
			}
			base.InvalidatePlot(updateData);
		}

		public static OxyColor ColorBack = DevExpress.Mobile.DataGrid.Theme.ThemeManager.Theme.BackColor.ToOxyColor();
		public static OxyColor ColorFore = DevExpress.Mobile.DataGrid.Theme.ThemeManager.Theme.FontColor.ToOxyColor();

		/// <summary>
		/// A header model gets its own StockItem(true). If the header's first bound context is not
		/// CellData, the Cell setter receives null and keeps this item.
		/// </summary>
		public SkyGridModel(bool isHeader = false)
		{
			ListModelCount++;
			noAction = true;
			this.isHeader = isHeader;
			if (isHeader)
			{
				Item = new StockItem(true);
			}
		}

		public CellData Cell
		{
			get
			{
				return cell;
			}
			// The old item and old cell are released before the new cell is taken, so the old item
			// stops holding this model and old Source changes no longer move Item. For a recycled
			// cell moving from row A to row B, removeView runs on A's item and then addView runs
			// on B's item.
			set
			{
				if (cell != null)
				{
					if (Item != null)
					{
						Item.removeView(this);
						Item = null;
					}
					cell.PropertyChanged -= Cell_PropertyChanged;
				}
				cell = value;
				if (cell != null)
				{
					Item = cell.Source as StockItem;
					if (Item != null)
					{
						Item.addView(this);
					}
					cell.PropertyChanged += Cell_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// A cell can keep its identity while its Source changes. The registration therefore moves
		/// to the new item; a Source that is not a StockItem leaves Item null, and Draw then draws
		/// nothing.
		/// </summary>
		void Cell_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Source")
			{
				if (Item != null)
				{
					Item.removeView(this);
				}
				Item = cell.Source as StockItem;
				if (Item != null)
				{
					Item.addView(this);
					return;
				}
			}
		}

		/// <summary>
		/// Redraws the plot without updating data.
		/// </summary>
		void IViewer.Update()
		{
			this.InvalidatePlot(false);
		}

		/// <summary>
		/// A cell with no StockItem renders nothing.
		/// </summary>
		protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
		{
			if (Item != null)
			{
				Item.Draw(rc, width, height, DrawFlag);
			}
		}
	}

	// 标题表格单元格
	internal class SkyGridModel2 : SkyPlotModel, IViewer
	{
		private static int ListModelCount = 0;
		private bool isHeader = false;
		public CellData cell;

		public StockItem Item;

		public void InvalidatePlot(bool updateData = false)
		{
			if (!isHeader)
			{
				base.InvalidatePlot(updateData);
				return;
			}
			base.InvalidatePlot(updateData);
		}

		public static OxyColor ColorBack = DevExpress.Mobile.DataGrid.Theme.ThemeManager.Theme.BackColor.ToOxyColor();
		public static OxyColor ColorFore = DevExpress.Mobile.DataGrid.Theme.ThemeManager.Theme.FontColor.ToOxyColor();

		public SkyGridModel2(bool isHeader = false)
		{
			ListModelCount++;
			noAction = true;
			this.isHeader = isHeader;
			if (isHeader)
			{
				Item = new StockItem(true);
			}
		}
		/// <summary>
		/// Unlike SkyGridModel, this does not register with the item. Like it, it leaves the
		/// previous cell and its item first.
		/// </summary>
		public CellData Cell
		{
			set
			{
				if (cell != null)
				{
					Item = null;
					cell.PropertyChanged -= Cell_PropertyChanged;
				}
				cell = value;
				if (cell != null)
				{
					Item = cell.Source as StockItem;
					cell.PropertyChanged += Cell_PropertyChanged;
				}
			}
		}

		void Cell_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Source")
			{
				Item = cell.Source as StockItem;
			}
		}

		void IViewer.Update()
		{
			this.InvalidatePlot(false);
		}

		/// <summary>
		/// The field ID tells the shared item which column this cell shows.
		/// </summary>
		protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
		{
			if (Item != null)
			{
				Item.Draw(rc, width, height, DrawFlag, cell.Index.FieldID);
			}
		}
	}

	// 标题表格单元格
	internal class SkyGridCell : SkyPlotView
	{
		public SkyGridCell() : base(new SkyGridModel())
		{
		}

		/// <summary>
		/// A BindingContext that is not CellData becomes null, which detaches the model from its
		/// previous cell and item.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var model = (SkyGridModel)this.Model;
			model.Cell = this.BindingContext as CellData;
		}
	}

	// 普通表格单元格
	internal class SkyGridCell2 : SkyPlotView
	{
		public SkyGridCell2() : base(new SkyGridModel2())
		{
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var model = (SkyGridModel2)this.Model;
			model.Cell = this.BindingContext as CellData;
		}
	}

	// 标题表格单元格
	internal class SkyGridCellHeader : SkyPlotView
	{
		public SkyGridCellHeader() : base(new SkyGridModel(true))
		{
			this.HeightRequest = 28;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var model = (SkyGridModel)this.Model;
			model.Cell = this.BindingContext as CellData;
		}
	}

	// 卖单簿表格
	internal class SkyGridModel3 : SkyGridModel
	{
		public SkyGridModel3(bool isHeader = false) : base(isHeader)
		{
		}

		/// <summary>
		/// 0 selects the left half of the book; any other value selects the right.
		/// </summary>
		public int FieldID;
		protected override void Draw(IRenderContext rc, double width, double height, int DrawFlag)
		{
			if (Item != null)
			{
				// While price updates are disabled, the cell is left undrawn.
				if (!StockItemBase.CanUpdatePrice)
				{
					return;
				}
				if (FieldID == 0)
				{
					Item.DrawLeft(rc, width, height, DrawFlag);
				}
				else
				{
					Item.DrawRight(rc, width, height, DrawFlag);
				}
			}
		}
	}

	// 卖单簿表格
	internal class SkyGridCell3 : SkyPlotView
	{
		public SkyGridCell3() : base(new SkyGridModel3())
		{
		}

		/// <summary>
		/// FieldID is copied from the bound cell's column on each rebind. A null cell keeps the
		/// previous side.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var model = (SkyGridModel3)this.Model;
			model.Cell = this.BindingContext as CellData;
			if (model.Cell != null)
			{
				model.FieldID = model.Cell.Index.FieldID;
			}
		}
	}

	// 卖单簿表格标题
	internal class SkyGridCellHeader3 : SkyPlotView
	{
		public SkyGridCellHeader3() : base(new SkyGridModel3(true))
		{
			this.HeightRequest = 24;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			var model = (SkyGridModel3)this.Model;
			// The header is bound to column data, not CellData, so the side comes from the
			// column's FieldID; without it (a header taken out of the grid) the side stays.
			var columnData = this.BindingContext as DevExpress.Mobile.DataGrid.Internal.GridColumnData;
			if (columnData != null)
			{
				model.FieldID = columnData.Column.FieldID;
			}
			// Redraws so a changed side is shown at once.
			model.InvalidatePlot(false);
		}
	}
}
