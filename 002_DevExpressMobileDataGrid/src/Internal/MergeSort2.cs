using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Stable sort of keys[left..right] (both inclusive) that moves items[] the same way, so an
	/// index map can be sorted by values read once into an array. The class declares one method
	/// named Sort: callers find it by name through reflection.
	/// </summary>
	public static class MergeSort2 {
		public static void Sort<T>(T[] keys, int left, int right, IComparer<T> comparer, IList<int> items) {
			if(right <= left)
				return;
			int[] positions = new int[right - left + 1];
			for(int i = 0; i < positions.Length; i++)
				positions[i] = left + i;
			int[] buffer = new int[positions.Length];
			SortPositions(keys, positions, buffer, 0, positions.Length - 1, comparer);
			T[] sortedKeys = new T[positions.Length];
			int[] sortedItems = new int[positions.Length];
			for(int i = 0; i < positions.Length; i++) {
				sortedKeys[i] = keys[positions[i]];
				sortedItems[i] = items[positions[i]];
			}
			for(int i = 0; i < positions.Length; i++) {
				keys[left + i] = sortedKeys[i];
				items[left + i] = sortedItems[i];
			}
		}
		static void SortPositions<T>(T[] keys, int[] positions, int[] buffer, int left, int right, IComparer<T> comparer) {
			if(right <= left)
				return;
			int middle = left + ((right - left) >> 1);
			SortPositions(keys, positions, buffer, left, middle, comparer);
			SortPositions(keys, positions, buffer, middle + 1, right, comparer);
			if(comparer.Compare(keys[positions[middle]], keys[positions[middle + 1]]) <= 0)
				return;
			int l = left, r = middle + 1, n = left;
			while(l <= middle && r <= right)
				buffer[n++] = comparer.Compare(keys[positions[r]], keys[positions[l]]) < 0 ? positions[r++] : positions[l++];
			while(l <= middle)
				buffer[n++] = positions[l++];
			while(r <= right)
				buffer[n++] = positions[r++];
			for(int i = left; i <= right; i++)
				positions[i] = buffer[i];
		}
	}
}
