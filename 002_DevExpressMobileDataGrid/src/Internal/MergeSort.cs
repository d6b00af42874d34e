/*
 * A top-down merge sort that copies the range into an array, sorts it there with one shared
 * buffer, and writes it back. Stability comes from the merge step: on a tie, the left half's item
 * is taken first.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Stable sort of list[left..right] (both inclusive): equal items keep their order.
	/// </summary>
	public static class MergeSort {
		public static void Sort<T>(IList<T> list, int left, int right, IComparer<T> comparer) {
			if(right <= left)
				return;
			T[] items = new T[right - left + 1];
			for(int i = 0; i < items.Length; i++)
				items[i] = list[left + i];
			T[] buffer = new T[items.Length];
			SortCore(items, buffer, 0, items.Length - 1, comparer);
			for(int i = 0; i < items.Length; i++)
				list[left + i] = items[i];
		}
		static void SortCore<T>(T[] items, T[] buffer, int left, int right, IComparer<T> comparer) {
			if(right <= left)
				return;
			int middle = left + ((right - left) >> 1);
			SortCore(items, buffer, left, middle, comparer);
			SortCore(items, buffer, middle + 1, right, comparer);
			// Already in order: the two halves need no merge.
			if(comparer.Compare(items[middle], items[middle + 1]) <= 0)
				return;
			int l = left, r = middle + 1, n = left;
			// The right item is taken only when it is strictly smaller, so equal items keep their
			// order. For example, merging [2a, 5] with [2b, 3] gives 2a, 2b, 3, 5.
			while(l <= middle && r <= right)
				buffer[n++] = comparer.Compare(items[r], items[l]) < 0 ? items[r++] : items[l++];
			while(l <= middle)
				buffer[n++] = items[l++];
			while(r <= right)
				buffer[n++] = items[r++];
			// The merged run sits at the same indexes in the buffer, so it is copied back in
			// place.
			for(int i = left; i <= right; i++)
				items[i] = buffer[i];
		}
	}
}
