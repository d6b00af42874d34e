using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Orders rows by GroupBy, then by Comparer, and splits them into groups of rows that GroupBy
	/// finds equal. Data rows keep handles 0..RowCount-1 in that order; group i has handle ~i and
	/// spans FirstRowHandle..LastRowHandle. Collapsing a group only marks it: handles stay. A
	/// group keeps its collapsed state while its value exists, across re-sorts and row changes.
	/// </summary>
	public class GroupedGridDataSource : SortedGridDataSourceBase {
		GroupDescriptor<IRowData> groupBy;
		List<InnerGroupInfo> groups;
		IList<GridColumnSummary> groupSummaries = new GridColumnSummary[0];
		readonly Dictionary<object, bool> collapsedStates = new Dictionary<object, bool>();
		static readonly object NullGroupValue = new object();
		public event RowAllowEventHandler GroupRowCollapsing;
		public event RowAllowEventHandler GroupRowExpanding;
		public event RowEventHandler GroupRowCollapsed;
		public event RowEventHandler GroupRowExpanded;
		public bool AreGroupsInitiallyCollapsed { get; set; }
		public GroupDescriptor<IRowData> GroupBy {
			get { return groupBy; }
			set {
				if(groupBy == value)
					return;
				groupBy = value;
				collapsedStates.Clear();
				ResetIndexMap();
			}
		}
		public override int GroupCount {
			get { return Groups.Count; }
		}
		protected override bool SupportsFastSorting { get { return false; } }
		List<InnerGroupInfo> Groups {
			get {
				EnsureIndexMapReady();
				if(groups == null)
					groups = CreateGroups(IndexMap);
				return groups;
			}
		}
		protected internal override void ResetIndexMap() {
			groups = null;
			base.ResetIndexMap();
		}
		protected internal override IComparer<int> CreateComparer(bool compareRowHandles) {
			if(DataSource == null || GroupBy == null)
				return null;
			return new RowComparer() { DataSource = DataSource, Comparer = new GroupRowComparer(GroupBy, Comparer == null ? null : Comparer.Comparer) };
		}
		/// <summary>
		/// The index map changes in place on a row change, so the groups are made again from it.
		/// </summary>
		protected override int OnDataSourceCollectionChangedCore(object sender, NotifyCollectionChangedEventArgs e) {
			groups = null;
			return base.OnDataSourceCollectionChangedCore(sender, e);
		}
		List<InnerGroupInfo> CreateGroups(IList<int> indexMap) {
			var result = new List<InnerGroupInfo>();
			if(indexMap == null || GroupBy == null || DataSource == null)
				return result;
			IRowData row = null, previousRow = null;
			InnerGroupInfo group = null;
			for(int i = 0; i < indexMap.Count; i++) {
				// Two row objects take turns, so the previous row stays readable.
				IRowData reuse = previousRow;
				previousRow = row;
				row = DataSource.GetRow(indexMap[i], reuse);
				if(group == null || GroupBy.Compare(previousRow, row) != 0) {
					group = new InnerGroupInfo() {
						FieldName = GroupBy.FieldName,
						Value = GroupBy.GetGroupValue(row),
						GroupRowHandle = ~result.Count,
						FirstRowHandle = i
					};
					group.IsCollapsed = GetCollapsedState(group.Value);
					result.Add(group);
				}
				group.LastRowHandle = i;
			}
			IGridDataController controller = Locker as IGridDataController;
			foreach(InnerGroupInfo info in result)
				info.SetSummaries(groupSummaries, controller);
			return result;
		}
		bool GetCollapsedState(object value) {
			bool collapsed;
			if(collapsedStates.TryGetValue(value ?? NullGroupValue, out collapsed))
				return collapsed;
			return AreGroupsInitiallyCollapsed;
		}
		public bool IsGroupRow(int rowHandle) {
			return rowHandle < 0 && ~rowHandle < GroupCount;
		}
		public bool IsGroupRowCollapsed(int rowHandle) {
			return IsGroupRow(rowHandle) && Groups[~rowHandle].IsCollapsed;
		}
		/// <summary>
		/// A group handle gives that group; a data row handle gives the group the row is in;
		/// anything else gives null.
		/// </summary>
		public IGroupInfo GetGroupInfo(int rowHandle) {
			List<InnerGroupInfo> list = Groups;
			if(rowHandle < 0)
				return ~rowHandle < list.Count ? list[~rowHandle] : null;
			int lo = 0, hi = list.Count - 1;
			while(lo <= hi) {
				int i = lo + ((hi - lo) >> 1);
				if(rowHandle < list[i].FirstRowHandle)
					hi = i - 1;
				else if(rowHandle > list[i].LastRowHandle)
					lo = i + 1;
				else
					return list[i];
			}
			return null;
		}
		public void CollapseGroup(int rowHandle) {
			SetGroupCollapsed(GetGroupInfo(rowHandle) as InnerGroupInfo, true);
		}
		public void ExpandGroup(int rowHandle) {
			SetGroupCollapsed(GetGroupInfo(rowHandle) as InnerGroupInfo, false);
		}
		public void CollapseAllGroups() {
			foreach(InnerGroupInfo group in Groups)
				SetGroupCollapsed(group, true);
		}
		public void ExpandAllGroups() {
			foreach(InnerGroupInfo group in Groups)
				SetGroupCollapsed(group, false);
		}
		/// <summary>
		/// The ...ing handler may refuse the change through Allow; the ...ed event follows a
		/// change only.
		/// </summary>
		void SetGroupCollapsed(InnerGroupInfo group, bool collapse) {
			if(group == null || group.IsCollapsed == collapse)
				return;
			var args = new RowAllowEventArgs(group.GroupRowHandle);
			RowAllowEventHandler changing = collapse ? GroupRowCollapsing : GroupRowExpanding;
			if(changing != null) {
				changing(this, args);
				if(!args.Allow)
					return;
			}
			group.IsCollapsed = collapse;
			collapsedStates[group.Value ?? NullGroupValue] = collapse;
			RowEventHandler changed = collapse ? GroupRowCollapsed : GroupRowExpanded;
			if(changed != null)
				changed(this, new RowEventArgs(group.GroupRowHandle));
		}
		/// <summary>
		/// Every group gets its own copies of the summary definitions.
		/// </summary>
		public void OnGroupSummariesChanged(IList<GridColumnSummary> summaries) {
			groupSummaries = summaries == null ? new GridColumnSummary[0] : (IList<GridColumnSummary>)new List<GridColumnSummary>(summaries);
			if(groups == null)
				return;
			IGridDataController controller = Locker as IGridDataController;
			foreach(InnerGroupInfo group in groups)
				group.SetSummaries(groupSummaries, controller);
		}
		public void ResetGroupSummaries() {
			if(groups == null)
				return;
			foreach(InnerGroupInfo group in groups) {
				foreach(GridColumnSummary summary in group.Summaries)
					summary.Reset();
			}
		}
		class GroupRowComparer : IComparer<IRowData> {
			readonly GroupDescriptor<IRowData> groupBy;
			readonly IComparer<IRowData> sortComparer;
			public GroupRowComparer(GroupDescriptor<IRowData> groupBy, IComparer<IRowData> sortComparer) {
				this.groupBy = groupBy;
				this.sortComparer = sortComparer;
			}
			public int Compare(IRowData x, IRowData y) {
				int result = groupBy.Compare(x, y);
				if(result != 0 || sortComparer == null)
					return result;
				return sortComparer.Compare(x, y);
			}
		}
	}
}
