/*
 * Reads and writes the dataset list of one board.
 */
using System.Collections.Generic;
using System.Xml;

namespace Base.Xml
{
	internal class WrapDatasets : Wrap
	{
		private int count;
		internal int TargetBoardId;
		public IList<WrapDataset> Items = new List<WrapDataset>();

		internal WrapDatasets() : base("Datasets")
		{
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				// The count restarts at each Datasets start tag, so indexes run 0, 1, 2 within a
				// board.
				count = 0;
			}
			else if (IsTag("Dataset", reader))
			{
				// Each dataset gets the next index together with the board Id that WrapBoard set
				// before reading.
				var wrapDataset = new WrapDataset(count++, TargetBoardId);
				wrapDataset.ReadXml(reader.ReadSubtree());
				Items.Add(wrapDataset);
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			foreach (var dataset in Items)
			{
				dataset.WriteXml(writer);
			}
		}
	}
}
