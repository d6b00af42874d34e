/*
 * Wrapper for a board element holding its HeightRatio attribute, a datasets list and a geometries
 * block.
 */
using System.Xml;
using System.Xml.Serialization;
using Base.Util;

namespace Base.Xml
{
	// Classes reserved for XML exporting
	internal class WrapBoard : Wrap
	{
		public int Id;
		public WrapDatasets Datasets = new WrapDatasets();
		public WrapGeometries Geometries = new WrapGeometries();
		public double HeightRatio;

		public WrapBoard(int id) : base("Board")
		{
			Id = id;
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			if (IsMainTag(reader))
			{
				string value = reader.GetAttribute("HeightRatio");
				// A missing HeightRatio attribute gives null, which converts to 0.
				HeightRatio = InvariantUtility.ToDouble(value);
			}
			else if (IsTag("Datasets", reader))
			{
				// The board's Id is passed down before reading, so each dataset created below
				// records the board it came from.
				Datasets.TargetBoardId = Id;
				Datasets.ReadXml(reader);
			}
			else if (IsTag("Geometries", reader))
			{
				Geometries.TargetBoardId = Id;
				Geometries.ReadXml(reader);
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			// The ratio is written in the invariant culture, so reading it back with
			// InvariantUtility gives the same value.
			writer.WriteAttributeString("HeightRatio", InvariantUtility.ToString(HeightRatio));
			Datasets.WriteXml(writer);
			Geometries.WriteXml(writer);
		}
	}
}
