namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A closed range of doubles.
	/// </summary>
	public struct RangeD {
		readonly double min;
		readonly double max;
		public double Min { get { return min; } }
		public double Max { get { return max; } }
		public RangeD(double min, double max) {
			this.min = min;
			this.max = max;
		}
	}
}
