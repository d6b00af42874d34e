/*
 * Builds and refreshes the single full-width cell of a grid group row. GetCellView creates a grid
 * holding a theme arrow image, a label showing the grouping column caption with the group value,
 * and a summary label at the right edge. SetRowContent reads the group data for the current
 * RowHandle. It subscribes to the data's PropertyChanged before asking it to generate summary
 * text, and the handler writes the summary once and then unsubscribes. The allowCollapse and
 * isCollapsed fields decide the arrow's visibility and rotation. UpdateArrow and SetRowContent run
 * again on reuse, on a row index change and in UpdateContent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class GroupRowContainer : VirtualRowContainer {
		/// <summary>
		/// A single view spans the whole row, and GetCellSize gives it the visible row width and
		/// this row's height whatever cellIndex is passed.
		/// </summary>
		protected override int ViewsCount { 
			get {
				return	1;
			}
		}
		Label groupValueLabel;
		Label summaryValueLabel;
		Image arrowImage;
		Grid grid;
		bool allowCollapse;
		bool isCollapsed; 
		SimplyCellView rowContentView;
		public GroupRowContainer(IRowContentProvider contentProvider, int rowHandle, ISelectedRowHandleProvider selectedRowHandleProvider, bool allowCollapse, bool isCollapse) : base(contentProvider, rowHandle, selectedRowHandleProvider) {
			IsClippedToBounds = true;
			this.isCollapsed = isCollapse;
			this.allowCollapse = allowCollapse;
			// UpdateArrow does nothing here while arrowImage is still null, that is, before
			// GetCellView has built the views.
			UpdateArrow(true);
		}
		protected override Size GetCellSize(int cellIndex) {
			return new Size(RowContentProvider.VisibleRowWidth, RowContentProvider.GetRowHeight(RowHandle));
		}
		protected override BaseCellView GetCellView(int cellIndex) {
			rowContentView = new SimplyCellView();
			arrowImage = new Image {
				Source = CurrentTheme.GroupCustomizer.CreateArrowRightImageSource(),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
			};
			groupValueLabel = new Label {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			summaryValueLabel = new Label {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			CurrentTheme.GroupCustomizer.Font.ApplyToLabel(summaryValueLabel);
			grid = new Grid {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// Columns are arrow (auto), group text (auto), an empty star spacer and summary
			// (auto), so the spacer pushes the summary to the right edge.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.Children.Add(arrowImage, 0, 0);
			grid.Children.Add(groupValueLabel, 1, 0);
			grid.Children.Add(summaryValueLabel, 3, 0);
			grid.Padding = CurrentTheme.GroupCustomizer.Padding;
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.VerticalOptions = LayoutOptions.FillAndExpand;
			rowContentView.Content = grid;
			// Content is filled only after the labels exist, because SetRowContent returns early
			// while groupValueLabel is null.
			SetRowContent();
			return rowContentView;
		}
		/// <summary>
		/// Left empty because the text is refreshed through SetRowContent instead.
		/// </summary>
		protected override void UpdateCellData(BaseCellView cellView, int cellIndex) { }
		protected override void CustomizeAndLocateItem(View item, Rectangle itemRect, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			IGroupCustomizer groupCustomizer = CurrentTheme.GroupCustomizer;
			// Theme colors and fonts are reapplied on every layout pass, so theme changes reach
			// reused rows.
			rowContentView.BackgroundColor = groupCustomizer.BackgroundColor; 
			groupCustomizer.Font.ApplyToLabel(groupValueLabel);
			summaryValueLabel.TextColor = groupCustomizer.Font.Color;
			groupCustomizer.LocateViewInRow(item, itemRect);
		}
		protected override System.Collections.Generic.List<BaseCellView> CreateLeftFixedCells() { return new System.Collections.Generic.List<BaseCellView>(); }
		protected override System.Collections.Generic.List<BaseCellView> CreateRightFixedCells() {
			return new System.Collections.Generic.List<BaseCellView>();
		}
		protected override double GetStartPosition() {
			return 0;
		}
		protected override void AwakeForReuse() {
			UpdateArrow(true);
			SetRowContent();
		}
		protected override void OnRowIndexChanged() {
			UpdateArrow(true);
			SetRowContent();
		}
		public override void UpdateRowSelection() { }
		void UpdateArrow(bool instantly) {
			if(arrowImage != null) { 
				arrowImage.IsVisible = allowCollapse;
				if(allowCollapse) {
					// The 1 ms duration makes a snap for instant updates, and 100 ms gives a
					// visible turn when the user toggles the group.
					uint animationTime = (uint)(instantly ? 1 : 100);
					// The right-pointing arrow stays at 0 degrees when collapsed and turns 90
					// degrees when expanded.
					double value = isCollapsed ? 0 : 90;
					if(Device.OS != TargetPlatform.Other)
						arrowImage.RotateTo(value, animationTime); 
				}
			}
		}
		void SetRowContent() {
			if(groupValueLabel != null) {
				GroupData groupData = RowContentProvider.GetGroupData(RowHandle);
				// Missing group data or a null value shows the localized null-group text and
				// leaves the summary label as it was.
				if(groupData != null && groupData.Value != null) {
					GridColumn col = groupData.Column;
					// A null column gives an empty caption and format, so the label reads ": "
					// followed by the value's display text.
					string columnText = col == null ? string.Empty : col.ActualCaption, columnFormat = col == null ? string.Empty : col.DisplayFormat;
					groupValueLabel.Text = string.Format("{0}: {1}", columnText, DisplayTextHelper.Instance.GetDisplayText(columnFormat, groupData.Value)); 
					// The subscription comes first so that a change raised while
					// GenerateGroupSummaryText runs reaches OnGroupSummaryTextChanged.
					groupData.PropertyChanged += new PropertyChangedEventHandler(OnGroupSummaryTextChanged);
					groupData.GenerateGroupSummaryText(); 
				} else {
					groupValueLabel.Text = GridLocalizer.GetString(GridStringId.GroupNameNull);
				}
			}
		}
		void OnGroupSummaryTextChanged(object sender, PropertyChangedEventArgs e) {
			GroupData groupData = (GroupData)sender;
			summaryValueLabel.Text = groupData.SummaryText;
			// The handler detaches after its first call, so each SetRowContent takes exactly one
			// summary update.
			groupData.PropertyChanged -= new PropertyChangedEventHandler(OnGroupSummaryTextChanged);
			// The summary sits in an auto-width column, so new text needs a fresh layout.
			grid.ForceLayout();
		}
		public void UpdateContent(bool allowCollapse, bool groupCollapsed) {
			// The arrow moves, with animation, only when one of the two flags really changes, but
			// the text is refreshed on every call.
			if(this.allowCollapse != allowCollapse || isCollapsed != groupCollapsed) {
				this.allowCollapse = allowCollapse;
				isCollapsed = groupCollapsed;
				UpdateArrow(false);
			}
			SetRowContent();
		}
	}
}
