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
			var positions = new List<int>(right - left + 1);
			for(int i = left; i <= right; i++)
				positions.Add(i);
			MergeSort.Sort(positions, 0, positions.Count - 1, new KeyComparer<T>(keys, comparer));
			T[] sortedKeys = new T[positions.Count];
			int[] sortedItems = new int[positions.Count];
			for(int i = 0; i < positions.Count; i++) {
				sortedKeys[i] = keys[positions[i]];
				sortedItems[i] = items[positions[i]];
			}
			for(int i = 0; i < positions.Count; i++) {
				keys[left + i] = sortedKeys[i];
				items[left + i] = sortedItems[i];
			}
		}
		class KeyComparer<T> : IComparer<int> {
			readonly T[] keys;
			readonly IComparer<T> comparer;
			public KeyComparer(T[] keys, IComparer<T> comparer) {
				this.keys = keys;
				this.comparer = comparer;
			}
			public int Compare(int x, int y) {
				return comparer.Compare(keys[x], keys[y]);
			}
		}
	}
}
