using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A view of a list back to front: item i is OriginalList[Count - 1 - i]. Writes, inserts and
	/// removals go to the original list, so a descending order is kept without copying the
	/// ascending one.
	/// </summary>
	public class ReverseOrderedList<T> : IList<T> {
		readonly IList<T> originalList;
		public IList<T> OriginalList { get { return originalList; } }
		public ReverseOrderedList(IList<T> originalList) {
			this.originalList = originalList;
		}
		int ToOriginalIndex(int index) {
			return originalList.Count - 1 - index;
		}
		public T this[int index] {
			get {
				if(index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				return originalList[ToOriginalIndex(index)];
			}
			set {
				if(index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");
				originalList[ToOriginalIndex(index)] = value;
			}
		}
		public int Count { get { return originalList.Count; } }
		public bool IsReadOnly { get { return originalList.IsReadOnly; } }
		public int IndexOf(T item) {
			int index = -1;
			for(int i = 0; i < originalList.Count; i++) {
				if(EqualityComparer<T>.Default.Equals(originalList[i], item))
					index = i;
			}
			return index < 0 ? -1 : ToOriginalIndex(index);
		}
		/// <summary>
		/// The new item lands at index of this view, that is before the item that was there.
		/// </summary>
		public void Insert(int index, T item) {
			originalList.Insert(originalList.Count - index, item);
		}
		public void RemoveAt(int index) {
			originalList.RemoveAt(ToOriginalIndex(index));
		}
		public void Add(T item) {
			originalList.Insert(0, item);
		}
		public void Clear() {
			originalList.Clear();
		}
		public bool Contains(T item) {
			return originalList.Contains(item);
		}
		public void CopyTo(T[] array, int arrayIndex) {
			for(int i = 0; i < Count; i++)
				array[arrayIndex + i] = this[i];
		}
		public bool Remove(T item) {
			int index = IndexOf(item);
			if(index < 0)
				return false;
			RemoveAt(index);
			return true;
		}
		public IEnumerator<T> GetEnumerator() {
			for(int i = 0; i < Count; i++)
				yield return this[i];
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		/// <summary>
		/// Binary search of [index, index + count) of this view, which is in descending order of
		/// comparer. Returns the position found, or the complement of the insertion point, both in
		/// this view's indices.
		/// </summary>
		public int BinarySearchOriginalComparer(int index, int count, T item, IComparer<T> comparer) {
			int lo = Count - index - count;
			int hi = Count - index - 1;
			while(lo <= hi) {
				int i = lo + ((hi - lo) >> 1);
				int c = comparer.Compare(item, originalList[i]);
				if(c == 0)
					return ToOriginalIndex(i);
				if(c > 0)
					lo = i + 1;
				else
					hi = i - 1;
			}
			return ~(Count - lo);
		}
	}
}
