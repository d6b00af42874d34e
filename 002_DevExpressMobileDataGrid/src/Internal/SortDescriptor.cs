/*
 * Builds and caches the comparer that orders rows. A single-field descriptor wraps its ascending
 * comparer in a reversing one when SortOrder is Descending, while a multi-field descriptor chains
 * its parts' comparers and asks each in turn until one finds a difference. Comparer is built on
 * first read and dropped whenever SortOrder or AscendingComparer is set, so the next read builds
 * it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// How rows are ordered: by one field (AscendingComparer plus SortOrder), or by several
	/// descriptors in turn. Comparer applies the order; AscendingComparer does not, except for
	/// several descriptors, where each one keeps its own order.
	/// </summary>
	public class SortDescriptor<T> {
		IComparer<T> ascendingComparer;
		IComparer<T> comparer;
		ColumnSortOrder sortOrder = ColumnSortOrder.Ascending;
		readonly SortDescriptor<T>[] descriptors;
		public SortDescriptor() {
		}
		public SortDescriptor(IEnumerable<SortDescriptor<T>> descriptors) {
			this.descriptors = descriptors.ToArray();
			// Each part's Comparer is read once, here, so the chain keeps those comparer objects;
			// a later change to a part's SortOrder or AscendingComparer makes that part build a
			// new comparer that this chain never sees.
			this.ascendingComparer = new ChainComparer(this.descriptors.Select(d => d.Comparer).ToArray());
			// An empty list leaves FieldName null and gives a chain that calls every pair equal.
			if(this.descriptors.Length > 0)
				FieldName = this.descriptors[0].FieldName;
		}
		public string FieldName { get; set; }
		public Type FieldType { get; set; }
		public ColumnSortMode SortMode { get; set; }
		public IFieldValueVisitor FieldValueVisitor { get; set; }
		public ColumnSortOrder SortOrder {
			get { return sortOrder; }
			set {
				sortOrder = value;
				comparer = null;
			}
		}
		public IComparer<T> AscendingComparer {
			get { return ascendingComparer; }
			set {
				ascendingComparer = value;
				comparer = null;
			}
		}
		public IReadOnlyList<SortDescriptor<T>> Descriptors { get { return descriptors; } }
		/// <summary>
		/// Only the parameterless constructor leaves descriptors null.
		/// </summary>
		public virtual bool IsSingleColumn { get { return descriptors == null; } }
		public IComparer<T> Comparer {
			get {
				if(comparer == null)
					comparer = CreateComparer();
				return comparer;
			}
		}
		protected virtual IComparer<T> CreateComparer() {
			if(AscendingComparer == null)
				return null;
			// A chain is returned as is, whatever SortOrder says, because each part has already
			// applied its own order.
			if(IsSingleColumn && SortOrder == ColumnSortOrder.Descending)
				return new DescendingComparer(AscendingComparer);
			return AscendingComparer;
		}
		public override bool Equals(object obj) {
			SortDescriptor<T> other = obj as SortDescriptor<T>;
			if(other == null || other.GetType() != GetType())
				return false;
			// A chain never equals a single-field descriptor; two chains are equal when their
			// parts are equal pairwise, in order.
			if(descriptors != null || other.descriptors != null)
				return descriptors != null && other.descriptors != null && descriptors.SequenceEqual(other.descriptors);
			return FieldName == other.FieldName && FieldType == other.FieldType && SortOrder == other.SortOrder &&
				SortMode == other.SortMode && object.Equals(FieldValueVisitor, other.FieldValueVisitor) &&
				object.Equals(AscendingComparer, other.AscendingComparer);
		}
		public override int GetHashCode() {
			if(descriptors != null)
				return descriptors.Aggregate(descriptors.Length, (hash, d) => hash * 31 ^ d.GetHashCode());
			return (FieldName == null ? 0 : FieldName.GetHashCode()) ^ SortOrder.GetHashCode() ^ SortMode.GetHashCode();
		}
		class DescendingComparer : IComparer<T> {
			readonly IComparer<T> ascending;
			public DescendingComparer(IComparer<T> ascending) {
				this.ascending = ascending;
			}
			public int Compare(T x, T y) {
				// Swapping the arguments flips the sign: if ascending gives Compare(3, 5) < 0,
				// this gives Compare(3, 5) > 0.
				return ascending.Compare(y, x);
			}
		}
		class ChainComparer : IComparer<T> {
			readonly IComparer<T>[] comparers;
			public ChainComparer(IComparer<T>[] comparers) {
				this.comparers = comparers;
			}
			public int Compare(T x, T y) {
				for(int i = 0; i < comparers.Length; i++) {
					// A null comparer counts as a tie, so the next one decides.
					int result = comparers[i] == null ? 0 : comparers[i].Compare(x, y);
					if(result != 0)
						return result;
				}
				return 0;
			}
		}
	}
}
