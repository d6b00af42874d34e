/*
 * Binary search over a range of an IList that falls back to the default comparer.
 * ReverseOrderedList instances do the search through their own method.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	public static class IListExtensions {
		public static int BinarySearch<T>(this IList<T> list, int index, int count, T item, IComparer<T> comparer) {
			if(comparer == null) comparer = Comparer<T>.Default;
			ReverseOrderedList<T> reversedList = list as ReverseOrderedList<T>;
			if(reversedList == null) return BinarySearchCore(list, index, count, item, comparer);
			return reversedList.BinarySearchOriginalComparer(index, count, item, comparer);
		}
		static int BinarySearchCore<T>(IList<T> list, int index, int count, T item, IComparer<T> comparer) {
			int lo = index;
			// The bound is inclusive, so a count of zero gives hi below lo and returns ~index at
			// once.
			int hi = lo + count - 1;
			while(lo <= hi) {
				// This takes the midpoint without adding lo and hi together.
				int i = lo + ((hi - lo) >> 1);
				int c = comparer.Compare(item, list[i]);
				if(c == 0) return i;
				if(c > 0)
					lo = i + 1;
				else hi = i - 1;
			}
			// A miss returns the complement of the insertion point. For example, searching 4 in
			// [1,3,5] goes to lo=2 then hi=1 and returns ~2 = -3.
			return ~lo;
		}
	}
}
