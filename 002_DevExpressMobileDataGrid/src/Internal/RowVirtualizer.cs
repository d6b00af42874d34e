/*
 * Virtualizes grid rows: from the scroll offset and view size it works out which data rows and
 * group headers fall inside a padded viewport, and binds only those to row containers, recycling
 * off-screen containers through two stacks. A ContentStrategy, flat or grouped depending on the
 * provider's group count, turns the viewport into ItemLayout slots with a list position and
 * fixed-height bounds. ViewportWasUpdated then matches existing containers to slots by row handle,
 * reuses or creates the rest, and lays them all out in one batch. Offset, size and provider
 * changes do not rebuild at once but queue work on the ActionDispatcher, with flags that coalesce
 * updates and block reentrancy; scroll requests are answered by raising ScrolledTo with a target
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class RowVirtualizer : IScrollViewDelegate, IRowContentProviderDelegate, IHitTestAccess {
		public event EventHandler<ScrolledToEventArgs> ScrolledTo;

		public delegate void RowChangedHandler(object obj, int RowHandle, bool bShow);
		/// <summary>
		/// Raised with the selected-row provider as sender: true when a container is bound to a
		/// handle during a rebuild, false when a container is retired to a cache.
		/// </summary>
		public event RowChangedHandler RowChanged;
						
		#region content strategy

		/// <summary>
		/// One slot in a strategy's buffer; slots are reused across updates rather than recreated,
		/// and int.MinValue in VisibleIndex marks a slot with no item.
		/// </summary>
		public class ItemLayout {
			private int rowHandle;
			private int visibleIndex;

			private bool isGroup;
			private bool isCollapsed;
			
			private Rectangle bounds;
			
			private VirtualRowContainer rowContainer;

			public int RowHandle {
				get { return rowHandle; }
				set { rowHandle = value; }
			}

			public int VisibleIndex {
				get { return visibleIndex; }
				set { visibleIndex = value; }
			}

			public Rectangle Bounds {
				get { return bounds; }
				set { bounds = value; }
			}

			public bool IsValid {
				get { return visibleIndex != int.MinValue; }
			}

			public bool IsGroup {
				get { return isGroup; }
				set { isGroup = value; }
			}

			public bool IsCollapsed {
				get { return isCollapsed; }
				set { isCollapsed = value; }
			}

			/// <summary>
			/// Set only by ViewportWasUpdated and cleared by Invalidate, so during a rebuild a
			/// non-null value means the container was kept from the previous pass.
			/// </summary>
			public VirtualRowContainer RowContainer {
				get { return rowContainer; }
				set { rowContainer = value; }
			}

			public ItemLayout() {
				bounds = Rectangle.Zero;
				visibleIndex = int.MinValue;
				rowHandle = int.MinValue;
				isGroup = false;
			}

			public static bool IsNullOrInvalid(ItemLayout item) {
				return item == null || !item.IsValid;
			}

			/// <summary>
			/// ItemLayout declares no == operator, so this is reference identity: two slots with
			/// equal fields are still unequal.
			/// </summary>
			public override bool Equals(object obj) {
				if (obj != null && obj.GetType() == GetType()) {
					ItemLayout item = (ItemLayout)obj;
					return item == this;
				}
				return false;
			}

			public override int GetHashCode() {
				return rowHandle.GetHashCode() ^ bounds.GetHashCode();
			}

			public override string ToString() {
				return string.Format("[ItemLayout: RowHandle={0}, VisibleIndex={1}, Bounds={2}, IsValid={3}, IsGroup={4}]", RowHandle, VisibleIndex, Bounds, IsValid, IsGroup);
			}

			/// <summary>
			/// Run on every slot at the start of Update, so slots that the strategy does not refill
			/// stay invalid; IsCollapsed is left as it was.
			/// </summary>
			public void Invalidate() {
				visibleIndex = int.MinValue;
				rowHandle = int.MinValue;
				bounds = Rectangle.Zero;
				isGroup = false;
				rowContainer = null;
			}
		}

		/// <summary>
		/// Subclasses fill the first N slots in top-to-bottom order and leave the rest invalid,
		/// which is what SetItemsBounds and ViewportWasUpdated rely on to find the end of the list.
		/// </summary>
		public abstract class ContentStrategy {
			private readonly List<ItemLayout> visibleItems;

			private readonly IRowContentProvider rowContentProvider;
			/// <summary>
			/// Number of extra rows to include above and below the visible range.
			/// </summary>
			private readonly int rangeInflation;


			public ContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) {
				this.visibleItems = new List<ItemLayout>(30);
				this.rowContentProvider = rowContentProvider;
				this.rangeInflation = rangeInflation;
			}

			protected IRowContentProvider RowContentProvider { get { return rowContentProvider; } }
			
			public IReadOnlyList<ItemLayout> VisibleItems { get { return visibleItems; } }


			/// <summary>
			/// Example: viewport [100, 600], row height 40, inflation 3 gives [max(0, -20),
			/// min(count*40, 720)] = [0, 720] when the content is long enough.
			/// </summary>
			private RangeD InflateViewport(RangeD viewport) {
				double rowHeight = GetRowHeight();

				// Group headers are counted as rows, so the upper clamp equals the content end
				// when every group is expanded.
				int rowCount = rowContentProvider.RowCount + rowContentProvider.GroupCount;

				return new RangeD(System.Math.Max(0, viewport.Min - rangeInflation*rowHeight),
				                 System.Math.Min(rowCount*rowHeight, viewport.Max + rangeInflation*rowHeight));
			}

			/// <summary>
			/// Every row is given the height of row 0; the minimum of 1 keeps divisions and slot
			/// counts finite when the provider reports zero or less.
			/// </summary>
			protected double GetRowHeight() {
				double rowHeight = rowContentProvider.GetRowHeight(0);
				return rowHeight >= 1 ? rowHeight : 1;
			}
						
			protected abstract void UpdateItems(RangeD viewport);


			/// <summary>
			/// Order matters: invalidate all slots, refill from the inflated range, then compute
			/// bounds for the refilled slots.
			/// </summary>
			public void Update(RangeD viewport) {
				RangeD inflatedViewport = InflateViewport(viewport);

				foreach (ItemLayout item in visibleItems)
					item.Invalidate();

				UpdateItems(inflatedViewport);

				SetItemsBounds();
			}

			public abstract Size EstimateContentSize();

			/// <summary>
			/// Example: view height 500, row height 40, inflation 3 gives ceil(12.5) + 6 = 19
			/// slots; at construction the view size is empty, so only 6 slots exist until a real
			/// size arrives.
			/// </summary>
			public void ReallocBuffers(Size viewSize) {
				int itemCount = (int)System.Math.Ceiling(viewSize.Height/GetRowHeight()) + rangeInflation*2;

				if (itemCount > visibleItems.Capacity)
					visibleItems.Capacity = itemCount;

				// The buffer only grows; slots are never removed when the view shrinks.
				for (int delta = itemCount - visibleItems.Count; delta > 0; delta--)
					visibleItems.Add(new ItemLayout());
			}

			/// <summary>
			/// Bounds are stacked by list position: y = VisibleIndex * rowHeight, full row width;
			/// the loop stops at the first invalid slot.
			/// </summary>
			public void SetItemsBounds() {
				double rowHeight = GetRowHeight();

				for (int i = 0; i < visibleItems.Count; i++) {
					ItemLayout layout = visibleItems[i];
					if (!layout.IsValid)
						break;

					layout.Bounds = new Rectangle(0, rowHeight*layout.VisibleIndex, rowContentProvider.RowWidth, rowHeight);
				}
			}

			/// <summary>
			/// Linear search; returns the first slot with that handle, or null.
			/// </summary>
			public ItemLayout FindLayoutByHandle(int rowHandle) {
				return visibleItems.Find(it => it.RowHandle == rowHandle);
			}

			public abstract double GetRowLocation(int rowHandle);
		}

		/// <summary>
		/// Without groups, a row's handle, its list position and its VisibleIndex are the same
		/// number.
		/// </summary>
		public class FlatContentStrategy : ContentStrategy {
			/// <summary>
			/// Uses the provider height directly, without the minimum of 1 that GetRowHeight
			/// applies.
			/// </summary>
			double FlatRowHeight { get { return RowContentProvider.GetRowHeight(0); } }

			public FlatContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) : base(rowContentProvider, rangeInflation) { }

			protected override void UpdateItems(RangeD viewport) {
				int rowCount = RowContentProvider.RowCount;

				double rowHeight = GetRowHeight();
				int visibleCounter = 0;

				IReadOnlyList<ItemLayout> items = VisibleItems;

				// Example: viewport [80, 280), height 40: rows 0 and 1 are skipped, rows 2 to 6
				// (tops 80 to 240) go into slots 0 to 4, and row 7 at top 280 ends the scan.
				for (int i = 0; i < rowCount; ++i) {
					double top = i * rowHeight;

					if (top >= viewport.Max)
						break;

					if (top >= viewport.Min) {
						ItemLayout item = items[visibleCounter++];
						item.RowHandle = i;
						item.VisibleIndex = i;
						item.IsGroup = false;
					}
				}
			}

			public override Size EstimateContentSize() {
				return new Size(RowContentProvider.RowWidth, RowContentProvider.RowCount*FlatRowHeight);
			}

			public override double GetRowLocation(int rowHandle) {
				return rowHandle*FlatRowHeight;
			}
		}

		/// <summary>
		/// Lays out each group as a header followed, when expanded, by its rows FirstRowHandle to
		/// LastRowHandle; the header of group i has handle ~i, so -1, -2 and so on.
		/// </summary>
		public class GroupedContentStrategy : ContentStrategy {
			public GroupedContentStrategy(IRowContentProvider rowContentProvider, int rangeInflation) : base(rowContentProvider, rangeInflation) { }

			void SetVisibleItem(int itemIndex, int rowHandle, int visibleIndex, bool isGroup, bool isCollapsed) {
				ItemLayout item = VisibleItems[itemIndex];

				item.RowHandle = rowHandle;
				item.VisibleIndex = visibleIndex;
				item.IsGroup = isGroup;
				item.IsCollapsed = isCollapsed;
			}

			/// <summary>
			/// totalCounter is the position in the whole list, off-screen items included, and
			/// becomes VisibleIndex; visibleCounter is the next free slot. Example: height 40,
			/// viewport [40, 160), first group expanded: the header at 0 is skipped, rows 0, 1, 2
			/// get positions 1, 2, 3 in slots 0 to 2, and row 3 at top 160 stops.
			/// </summary>
			protected override void UpdateItems(RangeD viewport) {
				int groupCount = RowContentProvider.GroupCount;
				double rowHeight = GetRowHeight();

				int visibleCounter = 0;
				int totalCounter = 0;

				IReadOnlyList<ItemLayout> items = VisibleItems;

				for (int i = 0; i < groupCount; ++i) {
					IGroupInfo group = RowContentProvider.GetGroup(~i);

					double top = totalCounter*rowHeight;

					if (top >= viewport.Max)
						break;

					if (top >= viewport.Min) 
						SetVisibleItem(visibleCounter++, group.GroupRowHandle, totalCounter++, true, group.IsCollapsed);
					else 
						totalCounter++;
										
					// A collapsed group contributes only its header; the inner break ends just
					// this group, and the next header's check then ends the outer loop.
					if (!group.IsCollapsed) {
						for (int j = group.FirstRowHandle; j <= group.LastRowHandle; ++j) {
							top = totalCounter * rowHeight;

							if (top >= viewport.Max)
								break;

							if (top >= viewport.Min) 
								SetVisibleItem(visibleCounter++, j, totalCounter++, false, false);
							else 
								totalCounter++;
						}
					}
				}
			}

			/// <summary>
			/// One item per header plus the RowCount of each expanded group.
			/// </summary>
			public override Size EstimateContentSize() {
				int itemCounter = 0;

				for (int i = 0; i < RowContentProvider.GroupCount; i++) {
					IGroupInfo group = RowContentProvider.GetGroup(~i);
					itemCounter += 1 + (group.IsCollapsed ? 0 : group.RowCount);
				}

				return new Size(RowContentProvider.RowWidth, itemCounter * GetRowHeight());
			}

			/// <summary>
			/// Counts the items before the target. Example: group 0 expanded with rows 0 to 2,
			/// group 1 collapsed with rows 3 and 4: handle 1 yields 2 (header, row 0), handle 4
			/// yields 4, the position of group 1's header; an unknown handle yields NaN.
			/// </summary>
			public override double GetRowLocation(int rowHandle) {
				int counter = 0;
				bool found = false;
				
				for (int i = 0; i < RowContentProvider.GroupCount; i++) {

					int groupHanlde = ~i;
					IGroupInfo group = RowContentProvider.GetGroup(groupHanlde);

					if (groupHanlde == rowHandle) {
						found = true;
						break;
					}

					if (!group.IsCollapsed)
						counter++;

					for (int j = group.FirstRowHandle; j <= group.LastRowHandle; j++) {
						if (j == rowHandle) {
							found = true;
							break;
						}
						if (!group.IsCollapsed)
							counter++;
					}

					if (found)
						break;

					// A collapsed header is counted only after its rows were scanned, so a row
					// hidden in a collapsed group resolves to its header's position.
					if (group.IsCollapsed) counter++;
				}

				if (!found)
					return double.NaN;

				return counter * GetRowHeight();
			}
		}
		#endregion


		private readonly IRowContentProvider rowContentProvider;
		private readonly IRowsLayout rowsLayout;

		/// <summary>
		/// Containers bound in the last rebuild, in slot order, so visibleRows[i] pairs with
		/// VisibleItems[i] until the next rebuild.
		/// </summary>
		private readonly List<VirtualRowContainer> visibleRows;
		/// <summary>
		/// Separate stacks because group and data containers are different types and are only
		/// rebound to slots of the same kind.
		/// </summary>
		private readonly RowVirtualizerCache rowCache;
		private readonly RowVirtualizerCache groupRowCache;
		
		private ContentStrategy contentStrategy;

		private Size viewSize;
		private Size contentSize;
		private Point viewOffset;
		
		/// <summary>
		/// True while ViewportWasUpdated rebinds containers; viewport and content callbacks
		/// arriving meanwhile return at once.
		/// </summary>
		private bool blockUpdateReentrancy;
		/// <summary>
		/// True from the moment a full rebuild is queued until it runs; it blocks viewport updates,
		/// soft refreshes and further invalidations, and defers ScrollToRowInit.
		/// </summary>
		private bool contentInvalidated;
		/// <summary>
		/// Keeps at most one soft update queued at a time.
		/// </summary>
		private bool updateEnqueued;

		private int rangeInlfateFactor;
		private ISelectedRowHandleProvider selectedRowHandleProvider;
		private ActionDispatcher actionDispatcher;

		public EventHandler ViewOffsetChanged;
				
		bool allowGroupCollapse = true;
		int realScrollTo = int.MinValue;
		/// <summary>
		/// Scroll target deferred by ScrollToRowInit while a rebuild is pending; int.MinValue means
		/// none.
		/// </summary>
		int ScrollToRowInitHandle = int.MinValue;
				
		double Top { get { return viewOffset.Y; } }

		double Bottom { get { return viewOffset.Y + viewSize.Height; } }
		
		public Size ViewSize {
			set {
				// Empty or unchanged sizes are ignored; a pending full rebuild runs
				// ViewportWasUpdated itself, so nothing is queued then.
				if(value.Width > 0 && value.Height > 0 && viewSize != value) {
					viewSize = value;
					contentStrategy.ReallocBuffers(viewSize);
					UpdateContentSize();
					if(!contentInvalidated) {
						actionDispatcher.Equeue(() => ViewportWasUpdated(false));
					}
				}
			}
		}

		public Point ViewOffset {
			get { return viewOffset; }
			set {
				if (viewOffset != value) {
					viewOffset = value;
					// Soft update only: caches kept and groups not refreshed; the event below
					// fires before the queued rebuild runs.
					Invalidate(false, false);
					RaiseViewOffsetChanged();
				}
			}
		}

		public IReadOnlyList<VirtualRowContainer> VisibleRows { get { return visibleRows; } }

		public bool AllowGroupCollapse {
			get { return allowGroupCollapse; }
			set {
				if (allowGroupCollapse != value) {
					allowGroupCollapse = value;
					// Refreshes group rows so kept headers pick up the new collapse setting.
					Invalidate(false, true);
				}
			}
		}

		public RowVirtualizer(ActionDispatcher dispatcher, 
		                      IRowContentProvider rowContentProvider, 
		                      IRowsLayout rowsLayout, 
		                      ISelectedRowHandleProvider selectedRowHandleProvider, 
		                      int expandVisibleRange) {
			visibleRows = new List<VirtualRowContainer>();
			rowCache = new RowVirtualizerCache();
			groupRowCache = new RowVirtualizerCache();
			this.rowContentProvider = rowContentProvider;
			// Registers for content callbacks before the strategy exists; the strategy must be
			// created before UpdateContentSize, which reads it.
			this.rowContentProvider.RegisterDelegate(this);

			this.rowsLayout = rowsLayout;
			this.selectedRowHandleProvider = selectedRowHandleProvider;
			this.rangeInlfateFactor = expandVisibleRange;
			this.actionDispatcher = dispatcher;

			CreateContentStrategy();
			UpdateContentSize();
		}		

		void IScrollViewDelegate.SetOffset(Point offset) {
			ViewOffset = offset;
		}

		void IScrollViewDelegate.SetSize(Size size) {
			ViewSize = size;
		}

		/// <summary>
		/// A hard drop queues a full rebuild; otherwise, unless a rebuild is pending, visible
		/// containers refresh their content in place without any re-layout.
		/// </summary>
		void IRowContentProviderDelegate.ContentInvalidated(bool hardDropCaches, bool softDropCaches) {
			if (hardDropCaches) {
				Invalidate(hardDropCaches, false);
			} else if(!contentInvalidated) {
				for (int i = 0; i < visibleRows.Count; i++) {
					((IVirtualizerAccess)visibleRows[i]).AwakeForReuse();
				}
			}
		}

		void IRowContentProviderDelegate.ContentArranged() {
			// Repositions existing containers without rebinding them, pairing visibleRows[i] with
			// slot i as ViewportWasUpdated built them.
			if (rowsLayout.IsLocked || blockUpdateReentrancy) {
				return;
			}
			UpdateContentSize();
			contentStrategy.SetItemsBounds();
			IReadOnlyList<ItemLayout> newLayout = contentStrategy.VisibleItems;
			if (visibleRows != null) {
				for (int i = 0; i < visibleRows.Count; i++) {
					rowsLayout.LayoutRow(visibleRows[i], newLayout[i].Bounds);
					((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
				}
			}
		}

		void IRowContentProviderDelegate.ContentUpdated() {
			// Same steps as ContentArranged.
			if (rowsLayout.IsLocked || blockUpdateReentrancy) {
				return;
			}
			UpdateContentSize();
			contentStrategy.SetItemsBounds();
			IReadOnlyList<ItemLayout> newLayout = contentStrategy.VisibleItems;
			if (visibleRows != null) {
				for (int i = 0; i < visibleRows.Count; i++) {
					rowsLayout.LayoutRow(visibleRows[i], newLayout[i].Bounds);
					((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
				}
			}
		}

		GridHitInfo IHitTestAccess.HitTest(Point location) {
			// Location is in content coordinates.
			if (location.Y < 0 || location.X < 0 || location.X >= contentSize.Width || location.Y >= contentSize.Height)
				return null;

			if (visibleRows.Count <= 0)
				return null;
			// Row index is taken relative to the first visible row and assumes fixed-height rows
			// in top-to-bottom order. Example: first row at Y 400, height 40, location Y 530 gives
			// index 3.
			int rowIndex = (int)((location.Y - visibleRows[0].Y) / GetRowHeight());
			if (VisibleRows.Count <= rowIndex || rowIndex < 0)
				return null;			
			VirtualRowContainer rowContainer = VisibleRows[rowIndex];
			return new GridHitInfo(rowsLayout.ContentView, location, rowContainer.RowHandle, rowContainer.GetCellInfoByPosition(location.X), rowContainer,
				rowContainer is GroupRowContainer ? GridElementType.GroupRow : GridElementType.Row);	
		}

		/// <summary>
		/// The strategy is replaced only when the grouping mode changes; a new one starts with an
		/// empty buffer, so it needs ReallocBuffers with the current view size.
		/// </summary>
		void CreateContentStrategy() {
			if (rowContentProvider.GroupCount > 0) {
				if (!(contentStrategy is GroupedContentStrategy)) {
					contentStrategy = new GroupedContentStrategy(rowContentProvider, rangeInlfateFactor);
					contentStrategy.ReallocBuffers(viewSize);
					UpdateContentSize();
				} 
			} else {
				if (!(contentStrategy is FlatContentStrategy)) {
					contentStrategy = new FlatContentStrategy(rowContentProvider, rangeInlfateFactor);
					contentStrategy.ReallocBuffers(viewSize);
					UpdateContentSize();
				}
			}
		}

		void RaiseScrolledTo(Point offset) {
			if (ScrolledTo != null)
				ScrolledTo(this, new ScrolledToEventArgs(offset));
		}

		void RaiseViewOffsetChanged() {
			if (ViewOffsetChanged != null)
				ViewOffsetChanged(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Clears only recycled containers; visible rows stay bound.
		/// </summary>
		public void DrapCache() {
			rowCache.Clear();
			groupRowCache.Clear();
		}

		/// <summary>
		/// Unlike DrapCache, this also forgets the visible rows and empties the rows layout, so the
		/// next rebuild creates or reuses everything from scratch.
		/// </summary>
		void DropAll() {
			rowCache.Clear();
			groupRowCache.Clear();
			visibleRows.Clear();
			rowsLayout.Clear();
		}

		void UpdateContentSize() {
			contentSize = contentStrategy.EstimateContentSize();
			rowsLayout.ContentSize = contentSize;
		}

		double GetRowHeight() {
			double rowHeight = rowContentProvider.GetRowHeight(0);
			return rowHeight >= 1 ? rowHeight : 1;
		}

		void FireRowChanged(object obj, int Row, bool bShow) {
			if (RowChanged != null) RowChanged(obj, Row, bShow);
		}

		/// <summary>
		/// Rebuild step. First pass: containers whose handle no longer has a slot are retired to a
		/// cache, the rest are attached to their slot. Second pass: slots in order keep their
		/// container, reuse one from the cache, or get a new one, and each is laid out inside one
		/// batch.
		/// </summary>
		void ViewportWasUpdated(bool refreshGroups) {																																								 
			if (rowsLayout.IsLocked || blockUpdateReentrancy || contentInvalidated) {
				return;
			}
			// Nothing to show and nothing shown, so there is no work.
			if (rowContentProvider.RowCount == 0 && visibleRows.Count == 0) {
				return;
			}
			contentStrategy.Update(new RangeD(Top, Bottom));
			// Set after Update so layout callbacks raised while rebinding are ignored.
			blockUpdateReentrancy = true;

			for (int i = 0; i < visibleRows.Count; ++i) {
				VirtualRowContainer rowContainer = visibleRows[i];
				// Group handles are negative and data handles are not, so a data row and a header
				// never match the same slot.
				ItemLayout item = contentStrategy.FindLayoutByHandle(rowContainer.RowHandle);

				if (ItemLayout.IsNullOrInvalid(item)) {
					IVirtualizerAccess rc = rowContainer;

					rc.DisposeForReuse();
					FireRowChanged(selectedRowHandleProvider, rowContainer.RowHandle, false);
					rc.IsDisposed = true;

					if (rowContainer is GroupRowContainer)
						groupRowCache.Push(rowContainer);
					else
						rowCache.Push(rowContainer);
				} else {
					item.RowContainer = rowContainer;
				}
			}
			// Every kept container is now referenced by its slot, so the list can be rebuilt in
			// slot order.
			visibleRows.Clear();
			rowsLayout.OpenBatch();

			IReadOnlyList<ItemLayout> newLayout = contentStrategy.VisibleItems;
			for (int i = 0; i < newLayout.Count; ++i) {
				ItemLayout r = newLayout[i];

				// Refilled slots are contiguous, so the first invalid one ends the list.
				if (!r.IsValid) {
					break;
				}
				if (r.RowContainer != null) {
					visibleRows.Add(r.RowContainer);
					
					GroupRowContainer groupRow = r.RowContainer as GroupRowContainer;
					// Kept group rows refresh only when requested; reused or new ones always get
					// the current collapse state.
					if (groupRow != null && refreshGroups) {
						groupRow.UpdateContent(AllowGroupCollapse, r.IsCollapsed);
					}
				} else {
					VirtualRowContainer container;

					if (r.IsGroup) {
						container = groupRowCache.Pop();
					} else {
						container = rowCache.Pop();
					}

					if (container != null) {
						// A cached container is rebound to the slot's handle and woken, so no new
						// view is created.
						container.RowHandle = r.RowHandle;

						IVirtualizerAccess rc = container;

						if (r.IsGroup) {
							((GroupRowContainer)container).UpdateContent(AllowGroupCollapse, r.IsCollapsed);
						}

						rc.AwakeForReuse();
						rc.IsDisposed = false;
					} else {
						if (r.IsGroup) {
							container = new GroupRowContainer(rowContentProvider, r.RowHandle, selectedRowHandleProvider, AllowGroupCollapse, r.IsCollapsed);
						} else {
							container = new RowContainer(rowContentProvider, r.RowHandle, selectedRowHandleProvider);
						}
					}
					r.RowContainer = container;
					// Fired only for newly bound containers, not for kept ones.
					FireRowChanged(selectedRowHandleProvider, container.RowHandle, true);
					visibleRows.Add(container);
				}
				rowsLayout.LayoutRow(r.RowContainer, r.Bounds);
			}
			rowsLayout.CommitBatch();

			blockUpdateReentrancy = false;
			// Runs after the flag is cleared so a scroll deferred during the rebuild can now be
			// resolved.
			ScrollToInitRow();
		}

		bool ScrollToInitRow() {
			// Both branches clear the pending handle; a scroll is scheduled only when the target's
			// top differs from the current offset.
			if (ScrollToRowInitHandle != int.MinValue && contentStrategy.GetRowLocation(ScrollToRowInitHandle) != viewOffset.Y) {
				realScrollTo = ScrollToRowInitHandle;
				// Waits 200 ms on a worker, then scrolls on the main thread.
				Task.Run(async () => {
					await Task.Delay(200);
					Xamarin.Forms.Device.BeginInvokeOnMainThread(() => ScrollToRowInit(realScrollTo));
				});
				ScrollToRowInitHandle = int.MinValue;
				return true;
			} else {
				ScrollToRowInitHandle = int.MinValue;
				return false;
			}
		}

		/// <summary>
		/// Linear search over bound containers; null when the row is not bound.
		/// </summary>
		internal VirtualRowContainer GetRowByRowHandle(int rowHandle) {
			foreach (var item in visibleRows)
				if (item.RowHandle == rowHandle)
					return item;
			return null;
		}

		/// <summary>
		/// dropCaches queues a full rebuild: content size, drop everything, pick the strategy,
		/// clear the flag, rebuild. Without it, soft updates are merged into one queued rebuild.
		/// While a full rebuild is pending every call is ignored.
		/// </summary>
		public void Invalidate(bool dropCaches, bool refreshGroups) {
			if (!contentInvalidated) {
                if (dropCaches) {
                    contentInvalidated = true;
                    actionDispatcher.Equeue(() => {
                        UpdateContentSize();
                        DropAll();
                        CreateContentStrategy();
						// Cleared before the rebuild, because ViewportWasUpdated returns early
						// while it is set.
						contentInvalidated = false;
                        ViewportWasUpdated(refreshGroups);
                    });
                } else {
                    if (!updateEnqueued) {
                        updateEnqueued = true;
                        actionDispatcher.Equeue(() => {
                            UpdateContentSize();
                            ViewportWasUpdated(refreshGroups);
                            // Reset only after the rebuild, so calls made during it do not queue
                            // another.
                            updateEnqueued = false;
                        });
                    }
                }
            }
        }

		public void ScrollToRowInit(int rowHandle) {
			if (contentInvalidated) {
				// Resolved by ScrollToInitRow at the end of the next rebuild.
				ScrollToRowInitHandle = rowHandle;
				return;
			}
			RaiseScrolledTo(new Point(0, contentStrategy.GetRowLocation(rowHandle)));
		}

		public void ScrollToRow(int rowHandle) {
			// Scrolls the least distance that shows the whole row. Example: view 200 to 600,
			// height 40: a row at 620 shifts the offset by 60, a row at 120 shifts it by -80; a
			// visible row or a NaN location raises nothing.
			double rowTop = contentStrategy.GetRowLocation(rowHandle);
			double rowBottom = rowTop + GetRowHeight();

			double offsetDelta = double.NaN;

			if (rowTop < Top)
				offsetDelta = rowTop - Top;
			else if (rowBottom > Bottom)
				offsetDelta = rowBottom - Bottom;

			if (!double.IsNaN(offsetDelta))
				RaiseScrolledTo(ViewOffset.Offset(0, offsetDelta));
		}

		/// <summary>
		/// Refreshes each bound container's internal layout without moving it.
		/// </summary>
		public void UpdateRowsLayout() {
			if (visibleRows != null) {
				for (int i = 0; i < visibleRows.Count; i++) {
					((IVirtualizerAccess)visibleRows[i]).UpdateLayout();
				}
			}
		}

		public VirtualRowContainer GetVisibleRow(int row) {
			if (visibleRows != null) {
				for (int i = 0; i < visibleRows.Count; i++) {
					if (visibleRows[i].RowHandle == row) {
						return visibleRows[i];
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Pool of retired containers; Push, Pop and Clear hide the Stack members, so they apply only
	/// through a RowVirtualizerCache reference.
	/// </summary>
	public class RowVirtualizerCache : Stack<VirtualRowContainer> {

		public RowVirtualizerCache()
			: base() {
		}
		/// <summary>
		/// Skips a container already in the pool, so one container cannot be handed out twice;
		/// Contains is a linear scan.
		/// </summary>
		public new void Push(VirtualRowContainer rowContainer) {
			if (!Contains(rowContainer))
				base.Push(rowContainer);
		}

		/// <summary>
		/// Returns null when empty, which callers treat as the cue to create a new container.
		/// </summary>
		public new VirtualRowContainer Pop() {
			if (Count > 0)
				return base.Pop();
			return null;
		}

		public new void Clear() {
			base.Clear();
		}
	}
}
