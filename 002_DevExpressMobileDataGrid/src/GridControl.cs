using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.Core.Services;
using DevExpress.Mobile.DataGrid.Commands;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Services;
using DevExpress.Mobile.DataGrid.Services.Implementation;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Utils.Commands;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// The data grid. It owns the data controller over ItemsSource, the columns and their sorting
	/// manager, and builds the view: headers, the scrolled rows (a virtualizer reusing row
	/// containers in a rows layout, with the edit row above them), the new-item row, the total
	/// summaries and an adorner for popup menus. Gestures on its parts come in through
	/// IGestureRecognizerDelegate and become grid commands.
	/// </summary>
	public class GridControl : Grid, ISelectedRowHandleProvider, IHorizontalScrollingData, IAndroidThemeChanger, IGestureRecognizerDelegate {
		const int RowRangeInflation = 2;
		public static bool PlatformInitialized { get; internal set; }

		readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
		readonly ActionDispatcher actionDispatcher;
		readonly GridDataController dataController;
		readonly GridColumnCollection columns;
		readonly SortingColumnManager sortingManager;
		readonly RowContentProvider rowContentProvider;
		readonly EditRowContentProvider editRowContentProvider;
		readonly HeaderContentProvider headerContentProvider;
		readonly NewItemRowContentProvider newItemRowContentProvider;
		readonly TotalSummaryContentProvider totalSummaryContentProvider;
		readonly RowsLayout rowsLayout;
		readonly EditRowLayout editRowLayout;
		readonly RowVirtualizer rowVirtualizer;
		readonly ScrollContentLayout scrollContentLayout;
		readonly ExtendedScrollView scrollView;
		readonly HeadersContainer headers;
		readonly NewItemRowContainer newItemRow;
		readonly TotalSummaryContainer totalSummary;
		readonly SaveCancelEditingRowControl saveCancelPanel;
		readonly AdornerView adorner;
		readonly GridPopupMenuView popupMenu;
		readonly GridGestureHandler gestureHandler;
		readonly ObservableCollection<SwipeButtonInfo> leftSwipeButtons = new ObservableCollection<SwipeButtonInfo>();
		readonly ObservableCollection<SwipeButtonInfo> rightSwipeButtons = new ObservableCollection<SwipeButtonInfo>();
		IReadOnlyList<GridColumn> visibleColumns = new List<GridColumn>();
		object itemsSource;
		int selectedRowHandle = int.MinValue;
		double rowHeight = 40;
		double columnHeadersHeight = 40;
		double horizontalScrollOffset;
		bool columnsAutoWidth;
		bool isTotalSummaryVisible;
		bool isThemeChanged;
		bool isLoadedInVisualTree;
		GridPopupMenuView pendingMenu;
		PopupMenuView openedMenu;
		IEditableRowData editingRow;
		bool isNewItemEditing;
		EditValuesContainer editValues;
		SwipeButtonsStategy swipeStrategy;
		VirtualRowContainer swipeRow;

		public event RowTapEventHandler RowTap;
		public event SwipeButtonEventHandler SwipeButtonClick;
		public event SwipeButtonShowingEventHandler SwipeButtonShowing;
		public event PopupMenuEventHandler PopupMenuCustomization;
		public event RowVirtualizer.RowChangedHandler RowChanged;
		public event FormatCellEventHandler FormatCell;
		public event AutoGeneratingColumnEventHandler AutoGeneratingColumn;

		public GridControl() {
			RowSpacing = 0;
			ColumnSpacing = 0;
			BackgroundColor = ThemeManager.Theme.GridControlCustomizer.BackgroundColor;

			actionDispatcher = new ActionDispatcher();
			dataController = new GridDataController();
			columns = new GridColumnCollection();
			columns.CollectionChanged += OnColumnsCollectionChanged;
			columns.ColumnPropertyChanged += OnColumnPropertyChanged;

			rowContentProvider = new RowContentProvider(dataController, rowHeight, this);
			rowContentProvider.FormatCell += RaiseFormatCell;
			editRowContentProvider = new EditRowContentProvider(dataController, rowHeight, this);
			headerContentProvider = new HeaderContentProvider(dataController, columnHeadersHeight, this);
			newItemRowContentProvider = new NewItemRowContentProvider(dataController, rowHeight, this);
			totalSummaryContentProvider = new TotalSummaryContentProvider(dataController, rowHeight, this);

			rowsLayout = new RowsLayout(actionDispatcher);
			rowVirtualizer = new RowVirtualizer(actionDispatcher, rowContentProvider, rowsLayout, this, RowRangeInflation);
			rowVirtualizer.RowChanged += OnRowChanged;
			editRowLayout = new EditRowLayout(editRowContentProvider, this);
			scrollView = new ExtendedScrollView();
			scrollContentLayout = new ScrollContentLayout(scrollView, rowsLayout, editRowLayout, rowVirtualizer, rowHeight);
			scrollView.Content = scrollContentLayout;
			scrollView.Delegate = scrollContentLayout;
			headers = new HeadersContainer(headerContentProvider);
			newItemRow = new NewItemRowContainer(newItemRowContentProvider) { IsVisible = false };
			totalSummary = new TotalSummaryContainer(totalSummaryContentProvider) { IsVisible = false };
			totalSummaryContentProvider.SetTotalSummariesCollection(dataController.TotalSummaries);
			dataController.TotalSummaries.CollectionChanged += OnTotalSummariesChanged;
			dataController.GroupSummaries.CollectionChanged += (sender, e) => rowVirtualizer.Invalidate(false, true);
			dataController.SelectionChanged += (sender, e) => SelectedRowHandle = dataController.SelectedRow;
			saveCancelPanel = new SaveCancelEditingRowControl { IsVisible = false };
			saveCancelPanel.SaveClicked += (sender, e) => CloseEditor(true);
			saveCancelPanel.CancelClicked += (sender, e) => CloseEditor(false);
			adorner = new AdornerView { InputTransparent = true };
			popupMenu = new GridPopupMenuView();

			// A changed definition lays the grid out at once, so the parts must exist first.
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(columnHeadersHeight) });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
			// One column, so a view laid over the whole grid (a page's popup overlay) spans 1.
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			Children.Add(headers, 0, 0);
			Children.Add(newItemRow, 0, 1);
			Children.Add(scrollView, 0, 2);
			Children.Add(totalSummary, 0, 3);
			Children.Add(saveCancelPanel, 0, 4);
			Children.Add(adorner, 0, 0);
			Grid.SetRowSpan(adorner, 5);

			AddService<IGridCommandFactoryService>(new GridCommandFactoryService(this));
			AddService<IGestureHandlerService>(new GridGestureHandlerService(this));
			gestureHandler = new GridGestureHandler(this);
			sortingManager = SortingColumnManager.Create(columns, dataController, GridSortMode.Single, true);
			RegisterGestures();
		}

		#region services
		void AddService<T>(T service) where T : class {
			services[typeof(T)] = service;
		}
		/// <summary>
		/// The grid's own services first, then the process-wide ones.
		/// </summary>
		public T GetService<T>() where T : class {
			object service;
			if(services.TryGetValue(typeof(T), out service))
				return (T)service;
			return GlobalServices.Instance.GetService<T>();
		}
		internal GridCommand CreateCommand(GridCommandId id) {
			return GetService<IGridCommandFactoryService>().CreateCommand(id);
		}
		void RegisterGestures() {
			IGestureRecognizerService service = GetService<IGestureRecognizerService>();
			if(service == null)
				return;
			Gesture all = Gesture.Tap | Gesture.Scale | Gesture.SwipeLeft | Gesture.SwipeRight | Gesture.HorisontalDrag;
			service.Register(headers, this, all);
			service.Register(scrollView, this, all);
			service.Register(totalSummary, this, Gesture.Tap);
			service.Register(newItemRow, this, Gesture.Tap);
			service.Register(saveCancelPanel, this, Gesture.Tap);
		}
		bool IGestureRecognizerDelegate.GestureRecognized(Gesture gesture, GestureData data) {
			return GestureHandler.HandleGesture(gesture, data);
		}
		public GridGestureHandler GestureHandler { get { return gestureHandler; } }
		#endregion

		#region data
		/// <summary>
		/// A list (or an IGridDataSource) of the rows. Columns are generated from it as
		/// AutoGenerateColumnsMode says, and the columns' accessors are looked up again.
		/// </summary>
		public object ItemsSource {
			get { return itemsSource; }
			set {
				if(itemsSource == value)
					return;
				itemsSource = value;
				CloseEditor(false);
				IGridDataSourceFactoryService factory = GetService<IGridDataSourceFactoryService>();
				IGridDataSource dataSource = factory != null ? factory.TryCreateDataSource(value) : null;
				dataController.DataSource = dataSource ?? GridDataSourceFactory.Instance.Create(value);
				GenerateColumns();
				sortingManager.SetColumnsCollection(columns, true);
				OnPropertyChanged("ItemsSource");
			}
		}
		public AutoGenerateColumnsMode AutoGenerateColumnsMode { get; set; }
		void GenerateColumns() {
			if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.None || dataController.DataSource == null)
				return;
			if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.Auto && columns.Count > 0)
				return;
			if(AutoGenerateColumnsMode == AutoGenerateColumnsMode.Replace)
				columns.Clear();
			IList<GridColumn> generated = dataController.GenerateColumns();
			if(generated == null)
				return;
			foreach(GridColumn column in generated) {
				if(FindColumn(column.FieldName) != null)
					continue;
				AutoGeneratingColumnEventArgs args = new AutoGeneratingColumnEventArgs(column);
				if(AutoGeneratingColumn != null)
					AutoGeneratingColumn(this, args);
				if(!args.Cancel)
					columns.Add(column);
			}
		}
		GridColumn FindColumn(string fieldName) {
			foreach(GridColumn column in columns)
				if(!string.IsNullOrEmpty(fieldName) && column.FieldName == fieldName)
					return column;
			return null;
		}
		public int RowCount { get { return dataController.RowCount; } }
		public IRowData GetRow(int rowHandle) {
			return dataController.GetRow(rowHandle, null);
		}
		public int GetSourceRowIndex(int rowHandle) {
			return dataController.GetSourceRowIndex(rowHandle);
		}
		/// <summary>
		/// Reads the rows again (for example after the list was changed in place) and rebuilds the
		/// shown rows.
		/// </summary>
		public void RefreshData() {
			dataController.RefreshData();
			rowContentProvider.ResetCachedRow();
			rowContentProvider.DelegateInvalidateContent(true, false);
		}
		public GridColumnSummaryCollection TotalSummaries { get { return dataController.TotalSummaries; } }
		public GridColumnSummaryCollection GroupSummaries { get { return dataController.GroupSummaries; } }
		void OnTotalSummariesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			totalSummaryContentProvider.SetTotalSummariesCollection(dataController.TotalSummaries);
			if(dataController.TotalSummaries.Count > 0)
				IsTotalSummaryVisible = true;
		}
		#endregion

		#region selection
		/// <summary>
		/// int.MinValue while no row is selected.
		/// </summary>
		public int SelectedRowHandle {
			get { return selectedRowHandle; }
			set {
				if(selectedRowHandle == value)
					return;
				selectedRowHandle = value;
				if(value != int.MinValue)
					dataController.SelectedRow = value;
				foreach(VirtualRowContainer row in rowVirtualizer.VisibleRows)
					row.UpdateRowSelection();
				OnPropertyChanged("SelectedRowHandle");
			}
		}
		/// <summary>
		/// A tap on a data row selects it and raises RowTap with the tapped column's field.
		/// </summary>
		internal void TapIntoRowToSelect(int rowHandle, string fieldName) {
			HideSwipeButtons();
			if(rowHandle == NewItemRowContentProvider.NewItemRowHandle) {
				OpenNewItemRow();
				return;
			}
			SelectedRowHandle = rowHandle;
			if(RowTap != null)
				RowTap(this, new RowTapEventArgs(rowHandle, fieldName));
		}
		/// <summary>
		/// The container showing the row, or null while the row is scrolled out.
		/// </summary>
		public VirtualRowContainer GetVisibleRow(int rowHandle) {
			return rowVirtualizer.GetVisibleRow(rowHandle);
		}
		public void ScrollToRowInit(int rowHandle) {
			rowVirtualizer.ScrollToRowInit(rowHandle);
		}
		void OnRowChanged(object obj, int rowHandle, bool show) {
			if(RowChanged != null)
				RowChanged(obj, rowHandle, show);
		}
		void RaiseFormatCell(CellView cellView) {
			if(FormatCell != null)
				FormatCell(cellView);
		}
		#endregion

		#region columns
		public GridColumnCollection Columns { get { return columns; } }
		public IReadOnlyList<GridColumn> VisibleColumns { get { return visibleColumns; } }
		/// <summary>
		/// The column and row the running command acts on; a gesture sets them from its hit.
		/// </summary>
		public GridColumn CommandColumn { get; set; }
		public int CommandRowIndex { get; set; }
		public bool AllowSort { get; set; } = true;
		public bool AllowGroup { get; set; } = true;
		public bool AllowEditRows { get; set; } = true;
		public bool AllowDeleteRows { get; set; } = true;
		public bool AllowResizeColumns { get; set; } = true;
		public bool IsReadOnly { get; set; }
		public bool IsColumnChooserEnabled { get; set; } = true;
		public bool IsColumnMenuEnabled { get; set; } = true;
		public bool IsRowCellMenuEnabled { get; set; } = true;
		public bool IsGroupRowMenuEnabled { get; set; } = true;
		public bool IsTotalSummaryMenuEnabled { get; set; } = true;
		public bool IsPullToRefreshEnabled { get; set; }
		public bool AllowGroupCollapse {
			get { return rowVirtualizer.AllowGroupCollapse; }
			set { rowVirtualizer.AllowGroupCollapse = value; }
		}
		/// <summary>
		/// Only a column bound to a field can group the rows.
		/// </summary>
		public bool CanGroupByColumn(GridColumn column) {
			return column != null && !string.IsNullOrEmpty(column.FieldName);
		}
		void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateVisibleColumns();
		}
		void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			switch(e.PropertyName) {
				case "IsVisible":
				case "FixedStyle":
				case "FieldName":
				case "FieldID":
					UpdateVisibleColumns();
					break;
				case "Width":
				case "MinWidth":
					UpdateColumnsWidth();
					ArrangeContent();
					break;
				case "Caption":
				case "SortOrder":
					headerContentProvider.DelegateInvalidateContent(true, false);
					break;
			}
		}
		void UpdateVisibleColumns() {
			List<GridColumn> visible = new List<GridColumn>();
			foreach(GridColumn column in columns)
				if(column.IsVisible)
					visible.Add(column);
			visibleColumns = visible;
			UpdateColumnsWidth();
			rowContentProvider.SetVisibleColumns(visible);
			editRowContentProvider.SetVisibleColumns(visible);
			headerContentProvider.SetVisibleColumns(visible);
			newItemRowContentProvider.SetVisibleColumns(visible);
			totalSummaryContentProvider.SetVisibleColumns(visible);
		}
		void UpdateColumnsWidth() {
			foreach(ILayoutCalculatorItem column in visibleColumns)
				column.ActualWidth = ColumnsAutoWidth ? 0 : column.Width;
			if(ColumnsAutoWidth && VisibleRowWidth > 0)
				ColumnsLayoutCalculator.CalculateColumnsWidth(visibleColumns, VisibleRowWidth);
		}
		void ArrangeContent() {
			rowContentProvider.DelegateArrangeContent();
			headerContentProvider.DelegateArrangeContent();
			newItemRowContentProvider.DelegateArrangeContent();
			totalSummaryContentProvider.DelegateArrangeContent();
			rowVirtualizer.UpdateRowsLayout();
		}
		/// <summary>
		/// Shows the columns as a menu of check items; picking one shows or hides that column.
		/// </summary>
		public void ShowColumnChooser() {
			GridPopupMenuView menu = new GridPopupMenuView();
			foreach(GridColumn column in columns)
				menu.AddItem(new PopupMenuItem { Caption = column.ActualCaption, Tag = column, IsCheckable = true });
			menu.MenuItemClick += OnColumnChooserItemClick;
			OpenPopupMenu(menu, Rectangle.Zero);
		}
		void OnColumnChooserItemClick(object sender, PopupMenuItemClickEventArgs e) {
			GridColumn column = e.Item.Tag as GridColumn;
			if(column != null)
				column.IsVisible = !column.IsVisible;
		}
		#endregion

		#region horizontal scrolling
		public double HorizontalScrollOffset { get { return horizontalScrollOffset; } }
		public double VisibleRowWidth { get { return Width > 0 ? Width : 0; } }
		/// <summary>
		/// When set, the visible columns are fitted into the grid's width instead of scrolling.
		/// </summary>
		public bool ColumnsAutoWidth {
			get { return columnsAutoWidth; }
			set {
				if(columnsAutoWidth == value)
					return;
				columnsAutoWidth = value;
				UpdateColumnsWidth();
				ArrangeContent();
			}
		}
		bool IHorizontalScrollingData.AllowHorizontalScrollingVirtualization { get { return false; } }
		/// <summary>
		/// A horizontal drag scrolls the non-fixed columns, within their total width; a drag that
		/// starts on a fixed column does not move them.
		/// </summary>
		internal void DragRow(int rowHandle, double distance, DevExpress.Mobile.Core.GestureState state, bool isMovable) {
			if(!isMovable)
				return;
			double scrolledWidth = 0;
			foreach(GridColumn column in visibleColumns)
				scrolledWidth += column.ActualWidth;
			double max = Math.Max(0, scrolledWidth - VisibleRowWidth);
			double offset = Math.Max(0, Math.Min(max, horizontalScrollOffset - distance));
			if(offset == horizontalScrollOffset)
				return;
			horizontalScrollOffset = offset;
			ArrangeContent();
		}
		protected override void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);
			UpdateColumnsWidth();
			ArrangeContent();
			rowVirtualizer.Invalidate(false, false);
		}
		#endregion

		#region heights and parts
		public double RowHeight {
			get { return rowHeight; }
			set {
				if(rowHeight == value)
					return;
				rowHeight = value;
				rowContentProvider.SetRowHeight(value);
				editRowContentProvider.SetRowHeight(value);
				newItemRowContentProvider.SetRowHeight(value);
				totalSummaryContentProvider.SetRowHeight(value);
				if(newItemRow.IsVisible)
					RowDefinitions[1].Height = new GridLength(value);
				if(totalSummary.IsVisible)
					RowDefinitions[3].Height = new GridLength(value);
				rowVirtualizer.Invalidate(true, false);
			}
		}
		public double ColumnHeadersHeight {
			get { return columnHeadersHeight; }
			set {
				if(columnHeadersHeight == value)
					return;
				columnHeadersHeight = value;
				headerContentProvider.SetRowHeight(value);
				RowDefinitions[0].Height = new GridLength(value);
				headerContentProvider.DelegateArrangeContent();
			}
		}
		public bool IsTotalSummaryVisible {
			get { return isTotalSummaryVisible; }
			set {
				isTotalSummaryVisible = value;
				totalSummary.IsVisible = value;
				RowDefinitions[3].Height = new GridLength(value ? rowHeight : 0);
			}
		}
		/// <summary>
		/// The row above the data rows that a tap turns into editors for a new row.
		/// </summary>
		public bool IsNewItemRowVisible {
			get { return newItemRow.IsVisible; }
			set {
				newItemRow.IsVisible = value;
				RowDefinitions[1].Height = new GridLength(value ? rowHeight : 0);
			}
		}
		public HeadersContainer Headers { get { return headers; } }
		public View Adorner { get { return adorner; } }
		/// <summary>
		/// The hit-test of the part a gesture landed on: the headers, the total summaries, or the
		/// rows (in the scroll view's units, so the scroll offset is added).
		/// </summary>
		internal IHitTestAccess FindHitTestAccessor(View view) {
			if(view == headers)
				return headers;
			if(view == totalSummary)
				return totalSummary;
			if(view == newItemRow)
				return newItemRow;
			if(view == saveCancelPanel)
				return saveCancelPanel;
			if(view == scrollView)
				return new ScrollHitTestAccessor(new ScrolledRowsHitTestAccessor(rowVirtualizer, scrollView), headers);
			if(view == scrollContentLayout || view == rowsLayout)
				return new ScrollHitTestAccessor(rowVirtualizer, headers);
			return null;
		}
		class ScrolledRowsHitTestAccessor : IHitTestAccess {
			readonly IHitTestAccess rows;
			readonly ExtendedScrollView scrollView;
			public ScrolledRowsHitTestAccessor(IHitTestAccess rows, ExtendedScrollView scrollView) {
				this.rows = rows;
				this.scrollView = scrollView;
			}
			public GridHitInfo HitTest(Point location) {
				return rows.HitTest(new Point(location.X + scrollView.Offset.X, location.Y + scrollView.Offset.Y));
			}
		}
		#endregion

		#region groups
		public void ToggleGroupRowCollapsed(int rowHandle) {
			dataController.CollapseGroup(rowHandle, !dataController.IsGroupCollapsed(rowHandle));
			rowVirtualizer.Invalidate(false, true);
		}
		public void CollapseAllGroups() {
			dataController.CollapseAllGroups(true);
			rowVirtualizer.Invalidate(false, true);
		}
		public void ExpandAllGroups() {
			dataController.CollapseAllGroups(false);
			rowVirtualizer.Invalidate(false, true);
		}
		#endregion

		#region editing
		public bool IsEditingRowOpened { get { return editingRow != null; } }
		/// <summary>
		/// Opens the edit row over the cell's row with the cell's column focused.
		/// </summary>
		public void OpenEditor(CellIndex cellIndex) {
			if(IsReadOnly || !AllowEditRows || cellIndex == null)
				return;
			CloseEditor(false);
			IEditableRowData row = dataController.BeginEditRow(cellIndex.RowHandle);
			if(row == null)
				return;
			int columnIndex = 0;
			for(int i = 0; i < visibleColumns.Count; i++)
				if(visibleColumns[i].FieldName == cellIndex.FieldName) {
					columnIndex = i;
					break;
				}
			editingRow = row;
			editValues = new EditValuesContainer(row);
			VirtualRowContainer container = rowVirtualizer.GetVisibleRow(cellIndex.RowHandle);
			editRowLayout.SetEditRowBounds(container != null ? container.Bounds : new Rectangle(0, 0, VisibleRowWidth, rowHeight));
			editRowLayout.OpenEditRow(cellIndex.RowHandle, columnIndex, editValues);
			ShowSaveCancelPanel(true);
		}
		/// <summary>
		/// Turns the new-item row into editors for a new row of the source's item type; Apply adds it.
		/// </summary>
		void OpenNewItemRow() {
			if(IsReadOnly || !AllowEditRows)
				return;
			CloseEditor(false);
			IEditableRowData row = dataController.AddNewRow();
			if(row == null)
				return;
			editingRow = row;
			isNewItemEditing = true;
			editValues = new EditValuesContainer(row);
			newItemRowContentProvider.ValuesContainer = editValues;
			newItemRowContentProvider.ActivateRow();
			ShowSaveCancelPanel(true);
		}
		/// <summary>
		/// The Apply/Cancel panel under the rows is shown while a row is edited.
		/// </summary>
		void ShowSaveCancelPanel(bool show) {
			saveCancelPanel.IsVisible = show;
			RowDefinitions[4].Height = new GridLength(show ? rowHeight : 0);
		}
		/// <summary>
		/// Closes the edit row; with apply the edited values are written to the row first.
		/// </summary>
		public void CloseEditor(bool apply) {
			if(editingRow == null)
				return;
			if(apply) {
				editValues.ApplyValues();
				if(isNewItemEditing)
					dataController.EndEditNewRow(editingRow);
				else
					dataController.EndEditRow(editingRow);
			}
			if(isNewItemEditing)
				newItemRowContentProvider.CloseRow();
			else
				editRowLayout.CloseEditRow();
			isNewItemEditing = false;
			editingRow = null;
			editValues = null;
			ShowSaveCancelPanel(false);
		}
		public void DeleteRow(int rowHandle) {
			CloseEditor(false);
			dataController.DeleteRow(rowHandle);
		}
		#endregion

		#region popup menus
		/// <summary>
		/// The menu shown for a data row instead of the grid's own when it has items.
		/// </summary>
		public GridPopupMenuView PopupMenu { get { return popupMenu; } }
		/// <summary>
		/// Starts a new menu; the items added next are shown by ShowPopupMenu.
		/// </summary>
		public GridPopupMenuView GetEmptyPopupMenu() {
			pendingMenu = new GridPopupMenuView();
			return pendingMenu;
		}
		public void AddButtonItem(GridPopupMenuView menu, GridCommandId commandId) {
			AddCommandItem(menu, commandId, false);
		}
		public void AddCheckItem(GridPopupMenuView menu, GridCommandId commandId) {
			AddCommandItem(menu, commandId, true);
		}
		/// <summary>
		/// The item is added only when the command is visible for the current column and row.
		/// </summary>
		void AddCommandItem(GridPopupMenuView menu, GridCommandId commandId, bool isCheckable) {
			GridCommand command = CreateCommand(commandId);
			ICommandUIState state = command.CreateDefaultCommandUIState();
			command.UpdateUIState(state);
			if(!state.Visible)
				return;
			menu.AddItem(new GridPopupMenuItem { Caption = command.MenuCaption, CommandId = commandId, IsCheckable = isCheckable });
		}
		public void AddCancelButton(GridPopupMenuView menu) {
			menu.AddItem(new GridPopupMenuItem { Caption = CreateCommand(GridCommandId.CloseMenu).MenuCaption, CommandId = GridCommandId.CloseMenu });
		}
		/// <summary>
		/// Raises PopupMenuCustomization, then opens the menu at the first context bounds unless it
		/// ended up empty.
		/// </summary>
		public void ShowPopupMenu(GridHitInfo hitInfo, GridPopupMenuType menuType, params Rectangle[] contextBounds) {
			GridPopupMenuView menu = pendingMenu ?? new GridPopupMenuView();
			pendingMenu = null;
			if(menuType == GridPopupMenuType.DataRow && popupMenu.Items.Count > 0)
				menu = popupMenu;
			if(PopupMenuCustomization != null)
				PopupMenuCustomization(this, new PopupMenuEventArgs(menu, menuType, hitInfo == null ? int.MinValue : hitInfo.RowHandle, CommandColumn));
			if(menu.Items.Count == 0)
				return;
			OpenPopupMenu(menu, contextBounds != null && contextBounds.Length > 0 ? contextBounds[0] : Rectangle.Zero);
		}
		void OpenPopupMenu(PopupMenuView menu, Rectangle bounds) {
			ClosePopupMenu();
			openedMenu = menu;
			menu.MenuItemClick += OnMenuItemClick;
			menu.UpdateUI += OnMenuUpdateUI;
			adorner.Children.Add(menu);
			adorner.SetInputTransparent(false);
			menu.Layout(bounds);
			menu.Show();
		}
		public void ClosePopupMenu() {
			PopupMenuView menu = openedMenu;
			if(menu == null)
				return;
			openedMenu = null;
			menu.MenuItemClick -= OnMenuItemClick;
			menu.UpdateUI -= OnMenuUpdateUI;
			menu.Close();
			adorner.Children.Remove(menu);
			adorner.SetInputTransparent(true);
		}
		/// <summary>
		/// Any pick closes the menu; a grid item runs its command first.
		/// </summary>
		void OnMenuItemClick(object sender, PopupMenuItemClickEventArgs e) {
			ClosePopupMenu();
			GridPopupMenuItem item = e.Item as GridPopupMenuItem;
			if(item != null)
				CreateCommand(item.CommandId).Execute();
		}
		void OnMenuUpdateUI(object sender, MenuItemUpdateUIEventArgs e) {
			GridPopupMenuItem item = e.Item as GridPopupMenuItem;
			if(item != null)
				CreateCommand(item.CommandId).UpdateUIState(e.State);
		}
		#endregion

		#region swipe buttons
		public ObservableCollection<SwipeButtonInfo> LeftSwipeButtons { get { return leftSwipeButtons; } }
		public ObservableCollection<SwipeButtonInfo> RightSwipeButtons { get { return rightSwipeButtons; } }
		internal void RaiseSwipeButtonShowing(SwipeButtonShowingEventArgs args) {
			if(SwipeButtonShowing != null)
				SwipeButtonShowing(this, args);
		}
		/// <summary>
		/// A swipe to the left slides the row's content left and shows LeftSwipeButtons at the
		/// right edge; a swipe to the right shows RightSwipeButtons at the left edge.
		/// </summary>
		internal void ShowSwipeButtons(VirtualRowContainer row, bool swipeLeft) {
			HideSwipeButtons();
			ObservableCollection<SwipeButtonInfo> buttons = swipeLeft ? leftSwipeButtons : rightSwipeButtons;
			if(row == null || buttons.Count == 0)
				return;
			swipeStrategy = swipeLeft ? (SwipeButtonsStategy)new LeftSwipeButtonsStategy(this, buttons, row) : new RightSwipeButtonsStategy(this, buttons, row);
			swipeRow = row;
			swipeStrategy.ButtonClick += OnSwipeButtonClick;
			swipeStrategy.LayoutButtons(swipeStrategy.MaxButtonsWidth, row.Height, row.Width);
			row.MoveRowToDistance(swipeLeft ? -swipeStrategy.MaxButtonsWidth : swipeStrategy.MaxButtonsWidth);
		}
		internal void HideSwipeButtons() {
			if(swipeStrategy == null)
				return;
			swipeStrategy.ButtonClick -= OnSwipeButtonClick;
			swipeStrategy.RemoveButtons();
			swipeRow.MoveRowToStart();
			swipeStrategy = null;
			swipeRow = null;
		}
		void OnSwipeButtonClick(object sender, EventArgs e) {
			SwipeButton button = (SwipeButton)sender;
			int rowHandle = swipeRow.RowHandle;
			if(SwipeButtonClick != null)
				SwipeButtonClick(this, new SwipeButtonEventArgs(button.ButtonInfo, rowHandle, GetSourceRowIndex(rowHandle)));
			if(button.ButtonInfo.AutoCloseOnTap)
				HideSwipeButtons();
		}
		#endregion

		#region life cycle and theme
		public bool IsLoadedInVisualTree { get { return isLoadedInVisualTree; } }
		/// <summary>
		/// Called when the grid's native view is attached: the rows are built again.
		/// </summary>
		public void LoadInVisualTree() {
			isLoadedInVisualTree = true;
			rowVirtualizer.Invalidate(true, false);
		}
		/// <summary>
		/// Called when the native view goes away: open menus, editors and swipe buttons close. The
		/// grid stays usable and LoadInVisualTree shows it again.
		/// </summary>
		public void Dispose() {
			ClosePopupMenu();
			CloseEditor(false);
			HideSwipeButtons();
		}
		public bool IsThemeChanged { get { return isThemeChanged; } }
		public void RefreshTheme() {
			isThemeChanged = true;
			BackgroundColor = ThemeManager.Theme.GridControlCustomizer.BackgroundColor;
			headers.UpdateTheme();
			rowsLayout.UpdateTheme();
			newItemRow.UpdateTheme();
			totalSummary.UpdateTheme();
		}
		#endregion
	}
}
